/*
 * Starts a scrape session and edits its settings from this form. StartClick offers to resume an
 * unfinished session, reusing its saved logs and results; otherwise it resets the session's page,
 * scroll position, flags and lists. Both paths point the log and result views at the session
 * lists, enable the settings save timer and initialize the driver. btnActions opens the settings
 * dialog and, once confirmed, saves the session.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using Z.ExtensionMethods;

namespace Obsalin
{
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        private async void StartClick()
        {
            BtnProses.Enabled = false;
            BtnActions.Enabled = false;
            AddLog(BaseConfig<ScrapeTexts>.Current.ReadyToStart, "ReadyToStart");

            if (IsLastSessionNotCompleted)
            {
                // Cleared before asking so the resume prompt appears only once; declining falls
                // through to a fresh start.
                IsLastSessionNotCompleted = false;

                if (ShowAskDialog(
                        "",
                        BaseConfig<ScrapeTexts>.Current.SessionNotCompleted.Replace("{TASK_NAME}", this.ToolName),
                         UIStyle.Orange))
                {
                    BtnContinue.Visible = true;
                    Log.Datas = Session.Logs;
                    Log.AdaPerubahan = true;

                    Result.Datas = Session.Results;
                    Result.AdaPerubahan = true;

                    // The menu gets the account and the count of restored results.
                    FrmMenu?.InSession(Account, Result.Datas.Count.ToString());
                    timerSaveSetting.Enabled = true;
                    await Browser.InitDriver();

                    return;
                }
            }

            BtnContinue.Visible = false;
            Session.Page = 1;
            Session.ScrollKe = 0;
            Session.IsProcessing = false;
            Session.IsStopScroll = false;

            // New lists discard any earlier targets, logs and results, so the run starts empty.
            Session.Targets = new List<LeadTarget>();
            Session.Logs = new List<Log>();
            Session.Results = new List<Lead>();

            Log.Datas = Session.Logs;
            Log.AdaPerubahan = true;

            Result.Datas = Session.Results;
            Result.AdaPerubahan = true;

            Session.LastUpdate = DateTime.UtcNow;

            timerSaveSetting.Enabled = true;

            await Browser.InitDriver();
        }

        private async void btnActions_ClickAsync(dynamic sender, EventArgs e)
        {
            // Read before the dialog opens so a change can be detected after it closes.
            var urlss = Session.Config.FilterUrls;

            var from = new FrmMakinaturkiyeComSetting(Session);
            from.Render();
            from.ShowDialog();

            if (from.IsOK)
            {
                SaveSession();

                var urlssNew = Session.Config.FilterUrls;

                // The driver and browser are torn down and rebuilt only when the filter URLs
                // differ from the value read before the dialog.
                if (urlss != urlssNew)
                {
                    Driver?.DisposeAsync();
                    Browser?.DisposeBrowser();

                    SetupBrowser();

                    await Browser.InitBrowser();
                }

                urlssNew = null;
            }

            from.Dispose();

            from = null;
        }
    }
}
