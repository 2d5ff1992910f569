using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Obsalin.Makinaturkiye.Coms.Entities;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;
using Z.ExtensionMethods;

namespace Obsalin
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        public void ShowWaiting(int inSecond)
        {
            // The countdown runs inside Invoke on the UI thread, one second per step, showing
            // inSecond-1 down to 0; for inSecond 3 it shows 2, 1 and 0.
            Invoke(new Action(() =>
            {
                    for (int i = 1; i <= inSecond; i++)
                    {
                        ShowLoading($"Waiting for {inSecond - i} seconds...");
                        Delay(1000);
                    }
            }));
        }
        public void AddLog(string Message, string Category = "Info", bool AddToDebug = true) => Log?.AddData(ToolName, Message, Category, AddToDebug);
        public void TranslateForm()
        {
            ScrapeTexts CTH = (ScrapeTexts)ScrapeTexts.Current;
            LblCategory.Text = CTH.Category;
            LblLimitResults.Text = CTH.LimitResults;
            LblData.Text = CTH.Data;
            LblSaveToList.Text = CTH.SaveToList;
            LblOptions.Text = CTH.Options;
            IsDebug.Text = CTH.IsDebug;
            IsLoadImages.Text = CTH.IsLoadImages;
            BtnProses.Text = CTH.Start;
            BtnContinue.Text = CTH.Continue;
            BtnExportToExcel.Text = CTH.ExportToExcel;
            BtnOtherOptions.Text = CTH.OtherOptions;
            BtnActions.Text = CTH.Actions;

            MnClearCache.Text = CTH.ClearCache;
            MnTest.Text = CTH.Test;

            TabProcess.Text = CTH.Process;
            TabResult.Text = CTH.Results;
            TabLogs.Text = CTH.Logs;

            Log?.Translate();
            Result?.Translate();
        }
        public async void ScrollAndNextPage()
        {
            // Scrolls to the bottom edge of the rectangle from getRect, then clicks the first
            // next-page element that lacks tw-hidden.
            Rectangle r2 = await swiftAPI.Eval<Rectangle>("getRect('184', 'scr26')");
            await swiftAPI.Eval("window.scrollTo(0, " + r2.bottom + ")");

            await swiftAPI.Eval("$('.next-page-list:not(.tw-hidden)')[0]", x => x.click());
        }
        public async Task<List<HtmlElement>> GetList()
        {
            bool HaveNextPage = true;
            // A limit of zero or unparsable text means no limit; otherwise paging stops once
            // JmlResultLastInsert reaches it.
            if (LimitResults.Text.ParseInt(0) > 0 && Result.JmlResultLastInsert >= LimitResults.Text.ParseInt())
            {
                HaveNextPage = false;
            }

            if(HaveNextPage)
            {
                ScrollAndNextPage();
                // Gives the next page 5 seconds to load before its reports are read.
                Delay(5000);
                Report[] TheReports = await GetReports();

                // An empty page, or one whose first URL equals lastUrl, counts as not having
                // advanced and ends paging.
                if (TheReports.Length > 0 && TheReports[0].URL != Result.lastUrl)
                {
                    Result.lastUrl = TheReports[0].URL;
                }
                else
                {
                    HaveNextPage = false;
                }

                // Reports are still saved when paging ends, on a background task.
                if (TheReports.Length > 0)
                {
                    Task.Run(() => Result.SaveList(TheReports));
                }
            }


            // The returned list is always empty; reports reach Result through SaveList.
            return new List<HtmlElement>();
        }
        public async void GetDetail()
        {
            List<Report> Targets = new List<Report>();
            Targets = Result.GetNotDetailCollettedYet<Report>();

            ShowLoading("Getting Detail Data");

            string cachedDir = ToolName + "/" + Category.Text;
            foreach (Report Target in Targets)
            {
                Report data = await GetDetail(Target.URL);

                ShowLoading("Getting Detail From: " + Target.Title);

                // An empty title skips images and detail saving for this target.
                if (data.Title == "")
                {
                    AddLog("SAYA PUSING : " + Target.Title, "Fatal");

                    WebView2 CurrentWeb = CurrentBrowser(swiftAPI);
                    CurrentWeb.EnsureCoreWebView2Async();
                }
                else if (CheckIfBlocked())
                {
                    AddLog("Terblokir Mas : " + data.Title, "Fatal");
                }
                else
                {
                    Task.Run(() => ImageService.DownloadFromCategory(data.ImageUrl1, cachedDir));
                    Task.Run(() => ImageService.DownloadFromCategory(data.ImageUrl2, cachedDir));

                    data.PostDate = Util.ParsingDateFromInddyinNews(data.PostDate);
                    data.LastLogin = Util.ParsingDateFromInddyinNews(data.LastLogin);
                    Result.DataDetails.AddFromTemp(Target, data);
                    // ResultAll is rebuilt from all DataDetails after each item.
                    Result.ResultAll = JsonConvert.SerializeObject(Result.DataDetails);
                }

                // The 5-second pause applies after every target, including the ones that were
                // skipped.
                Delay(5000);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
