/*
 * Hosts an embedded WebView2 browser that scrapes listings from one site by category, shows
 * progress in a log tab and a result tab, keeps the run's state in an AppSession saved as JSON
 * under the account's session folder, and reports finished jobs to a REST service. SetAccount,
 * called from the constructor, loads or creates the session, fills the controls and starts the
 * database timer. Start must then be called: SetupBrowser builds the AxBrowser and subscribes its
 * events, and the driver and ready events inject helper scripts and load the target lists. The
 * process button toggles between StartScrape, which builds a fresh AxLog and AxScrape and hooks
 * their progress events, and StopScrape. Session is shared by UI handlers, timer callbacks and
 * thread-pool tasks, and SaveSession writes it to disk.
 */
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Obsalin.Shared;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using Z.ExtensionMethods;
using Timer = System.Timers.Timer;
namespace Obsalin
{
    /// <seealso cref="Obsalin.FrmWithCallBack" />
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        /// <summary>
        /// Assigned in SetAccount. It supplies the REST base URL and credentials for every
        /// AxRestApi call, and its Code and Id build the session and log folder paths.
        /// </summary>
        public Account Account;
        /// <summary>
        /// Resolved at runtime, so its script members, ExecutionContextId, IsRunning and WorkId are
        /// only checked when they are used. OnBrowserReady also writes StatusFunction back onto it.
        /// </summary>
        public dynamic FrmMenu;

        //Static Info :
        public int ToolId = 1005;
        public string ToolCode = $"";
        public string ToolName = $"";
        public string UrlUtama = $"";

        //Dynamics Info :
        private static string Url;
        /// <summary>
        /// ResetCount sets this back to zero.
        /// </summary>
        public int CountNewMessage = 0;
        private AxLog Log;
        private AxScrape Result;
        private AxBrowser Browser;
        private AppSession Session;
        private WebView2DevToolsContext Driver;
        /// <summary>
        /// Copied from the loaded session's IsProcessing flag, so it is true when the previous run
        /// was saved while still processing.
        /// </summary>
        private bool IsLastSessionNotCompleted = false;
        /// <summary>
        /// Stamped only after both JSON files in SaveSession have been written.
        /// </summary>
        private DateTime LastUpdateSession = DateTime.Now;
        List<string> LstStr = new List<string>();
        private readonly HtmlParser Parser = new HtmlParser();

        /// <summary>
        /// A System.Timers timer raises Elapsed on a thread-pool thread, so its handler in
        /// SetAccount marshals SaveSession(true) to the UI thread with BeginInvoke. It is created
        /// disabled.
        /// </summary>
        readonly Timer timerSaveSetting = new Timer { Interval = 30000, Enabled = false };
        /// <summary>
        /// Started in SetAccount. OnTimerSaveToDb stops it while it runs and restarts it in
        /// finally, so a tick cannot begin while the synchronous part of the previous one is still
        /// running.
        /// </summary>
        readonly Timer timerSaveToDb = new Timer { Interval = 3000, Enabled = false };

        private System.ComponentModel.IContainer components = null;
        private UISplitContainer MainContainer;
        private UITabControl Tab1;
        private TabPage TabProcess;
        private TabPage TabResult;
        private TabPage TabLogs;
        private UIButton BtnProses;
        private UICheckBox IsLoadImages;
        private UIButton BtnExportToExcel;
        private UILabel LblOptions;
        private UILabel LblLimitResults;
        private UITextBox LimitResults;
        private UILabel LblData;
        private UICheckBox IsDebug;
        private UIButton BtnActions;
        private UIProcessBar Progres;
        private UIButton BtnOtherOptions;
        private UIProgressIndicator Waiting;
        private System.Windows.Forms.Timer TimerWaiting;
        private UIComboBox Category;
        private UILabel LblCategory;
        private UIButton BtnContinue;
        private UILabel LblSaveToList;
        private UIComboTreeView SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UIContextMenuStrip MnActions;
        private ToolStripMenuItem MnClearCache;
        private ToolStripMenuItem MnTest;

        public FrmMakinaturkiyeCom(Account account, dynamic frmMenu)
        {
            // InitializeComponent has to run first because SetAccount writes straight into
            // Category, LimitResults and the check boxes. The browser is not created here; Start
            // does that.
            InitializeComponent();
            SetAccount(account, frmMenu);
        }

        #region Event Button
        private void BtnProses_Click(object sender, EventArgs e)
        {
            // Session.IsProcessing decides which way the button acts: it starts a run when idle
            // and stops the current one otherwise.
            if (!Session.IsProcessing)
            {
                StartScrape();
            }
            else
            {
                // StopScrape resets the buttons to their start state, which also clears
                // IsProcessing, and then saves the session.
                StopScrape();
                AddLog(Sunny.UI.BaseConfig<ScrapeTexts>.Current.StopByUser, "کاربر متوقف کرد", true);
            }
        }
        private void BtnContinue_Click(object sender, EventArgs e)
        {
            // ApplyProcessState touches controls and the WebView, so it is marshalled to the UI
            // thread.
            this.Invoke(new Action(ApplyProcessState));
        }
        private async void BtnAddList_Click(object sender, EventArgs e)
        {
            var frm = new FrmNormalForm(Account) { Text = $"ثبت نام گروه/لیست کاری جدید", NormalTitle = $"", Size = new Size(400, 400) };
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // With ListId now empty, SetDataList skips its REST query, so after a new list is
                // registered only the save below takes effect.
                Session.ListId = "";
                await SetDataList(true);
                SaveSession();
            }
        }
        private async void BtnRefreshList_Click(object sender, EventArgs e)
        {
            // Fetches the caller's own lists that have a parent (ParentId above 0).
            var response = await AxRestApi.Get(Account, Account.RestUrl + $"/odata/ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true");
            // The dialog only opens when the response is for the ModulesMyList entity; any other
            // response does nothing.
            if (response.ResponseObject.EntityName == "ModulesMyList")
            {
                var oldList = Session.ListId;
                var newList = oldList;
                //--Ubah istilah label :
                LblSaveToList.Text = SaveToList.Nodes.Count switch
                {
                    > 1 => $"👥 لیست",
                    1 => $"👤 لیست",
                    _ => $"کار های شما",
                };
                var frmMyList = new DlgMyList();
                frmMyList.SetData(response.ResponseList);

                // Only an OK result acts. Cancel keeps the current list.
                switch (frmMyList.ShowDialog(this))
                {
                    case DialogResult.OK:
                        newList = frmMyList.SelectedListID;

                        // Only a different selection reloads the list data and saves. JobId then
                        // becomes the first list entry's ID, or empty when the list has no
                        // entries.
                        if (oldList != newList)
                        {
                            Session.ListId = newList;
                            await SetDataList(true);
                            SaveSession();
                            Session.JobId = Session.List.FirstOrDefault()?.ID ?? "";
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Exports the scraper's current data to its default file name.
        /// </summary>
        private void BtnExportToExcel_Click(object sender, EventArgs e) => Result.ExportData(Result.ExportFileName);
        /// <summary>
        /// Opens the actions menu at the button's bottom-left corner.
        /// </summary>
        private void BtnActions_Click(object sender, EventArgs e) => BtnActions.ShowContextMenuStrip(MnActions, 0, BtnActions.Height);
        private async void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            // Builds a small non-modal options window at runtime. Each open creates new buttons
            // and new handlers.
            var form = new FrmNormalForm2(Account) { Text = "فعالیت های دیگر", NormalTitle = $"", Size = new Size(230, 120) };
            var btnCustomGetInfo = new UIButton { Text = "اطلاعات لیست کاری", Size = new Size(176, 35), Location = new Point(26, 01) };
            var btnShowBrowserConsole = new UIButton { Text = $"نمایش کنسول", Size = new Size(176, 35), Location = new Point(26, 37) };
            var btnCustomFuncJs = new UIButton { Text = "صدا زدن یک تابع جاوااسکریپت", Size = new Size(176, 35), Location = new Point(26, 73) };
            btnCustomGetInfo.Click += async (sender, e) =>
            {
                // Uses the DevTools driver, which is assigned in OnDriverInitiated and again in
                // StartScrape. Each cache storage entry is logged as its cache id with its origin.
                var responds = await Driver.NetworkManager.GetCacheStorageAsync();
                foreach (var item in responds)
                {
                    AddLogSys(item.CacheId, item.SecurityOrigin, false);
                }
            };
            btnCustomFuncJs.Click += async (sender, e) =>
            {
                // A null result means the user cancelled the script input, so nothing is
                // evaluated.
                var result = AppFunc.InputCustomFuncJs(150);
                if (result == null) return;
                if (result.Descriptioon == "Karpi") btnCustomFuncJs.Font = new Font("Sunny Soft Font", 16F, FontStyle.Bold);
                try
                {
                    // The timeout is WaitingTime from the account's ini file multiplied by four,
                    // in milliseconds. For example, 500 gives a 2000 ms delay.
                    var waits = AppFunc.Ini(App.PathAccounts, Account.Code).Read("IsScraping", "WaitingTime").ToSafeInt32() * 4;
                    // Evaluates the script in the execution context held by FrmMenu and waits for
                    // a returned promise. The result text is logged with the script as its
                    // category.
                    AddLog($"{await Driver.Runtime.Evaluate(result.CustomFunc, awaitPromise: true, executionContextId: FrmMenu.ExecutionContextId, timeout: Task.Delay(waits))}", result.CustomFunc);
                }
                catch(Exception ex)
                {
                    // On failure the script becomes the log message and the error text the
                    // category, the reverse of the success case.
                    AddLog(result.CustomFunc, ex.Message);
                }
            };
            form.pnMain.Controls.Add(btnCustomFuncJs);
            form.pnMain.Controls.Add(btnShowBrowserConsole);
            form.pnMain.Controls.Add(btnCustomGetInfo);
            form.pnMain.Controls.Add(new UIDivider() { Width = 176, Height = 10, Location = new Point(26, 111) });

            form.ShowCancelButton = false;
            form.ShowInTaskbar = false;
            form.Show(BtnOtherOptions);
            // Logs only while a debugger is attached.
            if (Debugger.IsAttached) AddLog($"Control Count : {form.pnMain.Controls.Count}", "Other Options");
        }
        private async void MnClearCache_Click(object sender, EventArgs e)
        {
            var result = UIMessageDialog.ShowMessageDialog(this, $"آیا مطمئن هستید که می خواهید پاک سازی ذخیره شکاب اولیه را انجام دهید.{Environment.NewLine}توجه : برای مدت کوتاهی به طور کامل خارج میشوید", "همچنین میخواهید کل پروسه بازگشایی برنامه را نبینید؟", true, false, 38);
            // Only the two result codes below act; any other dialog result does nothing.
            switch (result)
            {
                case 1001:
                    FrmStarter.Starter();
                    break;
                case 1002:
                    FrmStarter.Starter(true, true);
                    break;
            }
        }

        #endregion

        #region Event Controller

        private async void Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The category is saved before navigating so that the session file already holds the
            // new choice.
            Session.Category = Category.Text;
            SaveSession();
            await Driver.Runtime.Evaluate(@"window.history.back()") ;
            // Builds the category address from the shared Url, a decoded path segment and the id
            // from GetCategoryId, matching how SetupBrowser builds OpeningUrl.
            await Driver.Runtime.Evaluate(@$"window.location.href = '{Url}{App.Base32Decode("ZXBvcg")}{GetCategoryId(Session.Category)}'");
        }
        private void LimitResults_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter goes through the same start or stop toggle as the button. Marking it
                // handled keeps the key from being processed further.
                e.Handled = true;
                BtnProses_Click(this, e);
            }
        }
        private void LimitResults_TextChanged(object sender, EventArgs e)
        {
            // Only non-empty numeric text updates TargetLimit, so clearing the box or typing
            // letters keeps the previous limit.
            if (!String.IsNullOrEmpty(LimitResults.Text))
                if (StringHelper.IsNumber(LimitResults.Text))
                    Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
        }
        private void IsDebug_CheckedChanged(object sender, EventArgs e)
        {
            // Before the browser exists only the session is updated. SetupBrowser later reads the
            // check box directly.
            Session.IsDebug = IsDebug.Checked;
            if (Browser != null)
                Browser.Cfg.IsDebug = IsDebug.Checked;
        }
        private void IsLoadImages_CheckedChanged(object sender, EventArgs e)
        {
            Session.IsLoadImage = IsLoadImages.Checked;
            if (Browser != null)
                Browser.Cfg.IsAllowImages = IsLoadImages.Checked;
        }
        private void TimerWaiting_Tick(object sender, EventArgs e)
        {
            // Hides the waiting indicator and stops the timer, so it fires at most once per start.
            this.Invoke(new Action(StopWaitingIndicator));
        }

        #endregion

        #region Event Browser

        /// <summary>
        /// Fires when the browser is created. Filter URLs are applied on the UI thread, and any
        /// failure is ignored.
        /// </summary>
        private void OnBrowserInitiated()
        {
            try
            {
                this.Invoke(new Action(LoadFilterUrls));
            }
            catch { }
        }
        /// <summary>
        /// After the page is ready, a thread-pool task injects the state script, the site status
        /// function, the named helper functions from FrmMenu and two style sheets. StartClick runs
        /// only once all of them are loaded. Exceptions are swallowed.
        /// </summary>
        private async void OnBrowserReady()
        {
            try
            {
                await Task.Run(async () =>
                {
                    #region LoadInitialsScrapFunctions
                    AxFunc.LoadStateScript(Browser.WebView);
                    // Refreshes the shared Url from the address the browser is showing now.
                    Url = AppFunc.MergeUrl(Browser.WebView.CoreWebView2.Source);
                    // Replaces the status function on the shared menu object with this site's
                    // version before injecting it.
                    FrmMenu.StatusFunction = GetBrowserStatusFunctionMakinaTurkiye();
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.StatusFunction, "StatusFunction");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.AddHighLightElementFunction, "AddHighLightElementFunction");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.RemoveHighLightElementFunction, "RemoveHighLightElementFunction");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsValidLoadColumnList_1, "IsValidLoadColumnList_1");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsValidLoadColumnList_2, "IsValidLoadColumnList_2");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsValidLoadColumnList_3, "IsValidLoadColumnList_3");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsValidLoadColumnList_4, "IsValidLoadColumnList_4");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsValidLoadColumnList_5, "IsValidLoadColumnList_5");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.GetTotalRecordScript, "GetTotalRecordScript");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.GetLastPageCountScript, "GetLastPageCountScript");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.OnEventSubmitScript, "OnEventSubmitScript");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.LockScript, "LockScript");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.UnlockScript, "UnlockScript");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.IsLockScript, "IsLockScript");
                    AxFunc.LoadStyleScript(Browser.WebView);
                    AxFunc.LoadStyleScript(Browser.WebView, ResultItemStyleString);
                    #endregion
                });
                StartClick();

            }
            catch { }
        }
        private async void OnDriverInitiated()
        {
            // Taken from the browser's DevTools context so the scripts and history calls below can
            // use it.
            Driver = Browser.ChromeDev.Context;
            try
            {
                await Task.Run(async () =>
                {
                    var response = await AxRestApi.Get(Account, Account.RestUrl + $"/odata/ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true");
                    if (response.ResponseObject.EntityName == "ModulesMyList")
                    {
                        // Picks the first owned list, or null when there is none, in which case
                        // SetDataList does nothing.
                        Session.ListId = response.ResponseObject.Entities.FirstOrDefault()?.ID;
                    }
                    await SetDataList();
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.Login, "Login");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.ClearCookie, "ClearCookie");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.OpenPopUp, "OpenPopUp");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.OpenJOB, "OpenJOB");
                    AxFunc.LoadFunctionScript(Browser.WebView, FrmMenu.OpenOffer, "OpenOffer");
                    // The new-window script is read from the functions folder and registered to
                    // run in every new document before the page's own scripts.
                    await Driver.Scripts.AddOnNewDocumentAsync(await App.ReadFile(App.PathFunctions, FrmMenu.NewWindowScript));
                    var outs = await Driver.Page.GetNavigationHistoryAsync();
                    // The current page is the history entry at CurrentIndex, and its merged
                    // address becomes the shared Url.
                    Url = AppFunc.MergeUrl(outs.Entries[outs.CurrentIndex].Url);
                });

            }
            catch (Exception ex)
            {
                AddLog($"{ex.Message} : {GetMethodInfo()}", $"Exception Error", false);
            }
            // Runs whether or not the background setup succeeded, so the controls always return to
            // their idle state.
            ShowStartState();
        }
        #region Events Response (Task Berat)
        private void OnResponseFiltered(object sender, ObsalinEventArgs e)
        {
        }

        #endregion
        private void OnResultOpenUrl(object sender, string e)
        {
            // Navigates the embedded browser to the given address. System.Uri throws if the string
            // is not a valid absolute URI.
            Browser.WebView.Source = new System.Uri(e);
        }
        private void OnTimerSaveToDb(System.Object source, System.EventArgs e)
        {
            try
            {
                // SaveToMyObsaLin is async void, so this Stop/Start pair only brackets its work up
                // to its first await.
                timerSaveToDb.Stop();
                SaveToMyObsaLin();
            }
            catch { }
            finally { timerSaveToDb.Start(); }
        }
        #endregion

        #region Method

        #region SetUp and Start :

        private void SetupBrowser()
        {
            
            // Records how far setup got (1 building the config, 2 browser built, 3 events wired)
            // so that the logged error shows which stage failed.
            int count = 0;
            try
            {
                count = 1;
                ObsalinBrowserConfig BrowserConfig = new ObsalinBrowserConfig
                {
                    IsDefaultImageDetection = true,
                    SessionFolder = $"{App.PathSessions}{Account.Code}{@$"\"}{$"ﾉ"}{Account.Id}Ɗ",
                    OpeningUrl = $"{UrlUtama}{App.Base32Decode("ZXBvcg")}{GetCategoryId(Session.Category)}",
                    AutoInitBrowser = false,
                    AutoInitDriver = false,
                    AutoOpenDevTools = false,
                    IsAllowImages = IsLoadImages.Checked,
                    DeleteFolderBeforeStart = false,
                    IsDebug = IsDebug.Checked,
                };
                Browser = new AxBrowser(BrowserConfig);
                count = 2;

                //Access Events :
                Browser.BrowserInitiated += OnBrowserInitiated;
                Browser.BrowserReady += OnBrowserReady;
                Browser.DriverInitiated += OnDriverInitiated;
                Browser.ResponseFiltered += OnResponseFiltered;

                count = 3;
                MainContainer.Panel1.Controls.Add(Browser.WebView);

            }
            catch (Exception ex)
            {
                AddLog($"{count} | {ex.Message}", $"Exception Error", true);
            }
        }
        
        public async void Start()
        {
            try
            {
                // SetupBrowser catches its own errors and can leave Browser null. InitBrowser then
                // throws and Stop runs.
                SetupBrowser();
                await Browser.InitBrowser();
            }
            catch { Stop(); }
        }
        public void Stop()
        {
            // All disposals use null-conditional calls, so Stop can run before the browser or
            // driver exist. Session, however, must already be loaded by SetAccount. DisposeAsync
            // is not awaited.
            Session.IsProcessing = false;
            this.Log?.Stop();
            Result?.Stop();
            Driver?.DisposeAsync();
            Browser?.DisposeBrowser();
        }
        public void ResetCount()
        {
            CountNewMessage = 0;
        }
        private async void StartScrape()
        {
            // Set before anything else so that a second button press during startup goes to
            // StopScrape.
            Session.IsProcessing = true;
            Session.IsStopScroll = false;
            // The lambda contains no await, so Invoke returns only after it has fully run on the
            // UI thread.
            this.Invoke(new Action(async () =>
            {
                // Without a category no address can be built, so the page is reloaded and this run
                // is abandoned.
                if (string.IsNullOrEmpty(Session.Category))
                {
                    AddLog($"در یافتن دسته بندی وب سایت مورد نظر مشکل وجود دارد", "خطای سیستمی");
                    Browser.WebView.Reload();
                    return;
                }
                Log = new AxLog();
                Result = new AxScrape();
                // The tabs must show the new Log and Result instances, which replace the previous
                // run's instances.
                ShowLogAndResult();
                Progres.Visible = Waiting.Visible = true;
                SaveSession();
            }));
            // The return inside the invoked lambda only leaves that lambda, so the same check is
            // repeated here to stop this method and clear the flag.
            if (string.IsNullOrEmpty(Session.Category)) { Session.IsProcessing = false; return; }

            Result.ScrapeDetails = (await GetIsReturnDetailsMakinaTurkiye());
            Result.RemoveRecent = Sunny.UI.BaseConfig<ScrapeTexts>.Current.LastRecordRemove;
            // Each progress report switches to the Logs tab and appends an entry whose log folder
            // is built from the account, category and list name.
            Result.ReportProgress += (e) =>
            {
                this.Invoke(new Action(() =>
                {
                    this.Tab1.SelectTab(Convert.ToInt32(TABWORK.LOGS));
                    Log.AddToLog(e.Message, e.Result, $"{App.PathSessions}{Account.Code}{@$"\"}{$"ﾉ"}{Account.Id}Ɗ{@$"ﾉ"}{Session.Category}Ɗ{@$"ﾉ"}{Session.ListName}Ɗ", Session.ListName, Account.Id, Account.Code);
                }));
            };
            Result.ReportProgressError += (e) =>
            {
                if (e.StatusObject is Exception)
                    AddLog((e.StatusObject as Exception).Message, e.Message);
                else
                    AddLog(e.Result.ValueString, e.Message);

            };
            // Debounced by 300 ms, so only the last of a burst of finish events shows the message,
            // exports the data and stops the run.
            Result.ReportProgressFinished += (e) =>
            {
                TimingHelper.Debounce(() =>
                {
                    this.Invoke(new Action(() =>
                    {
                        this.Text = $"Scrapping Has Finished : {e.Result}!?";
                        this.Tab1.SelectTab(Convert.ToInt32(TABWORK.LOGS));
                        this.Progres.Value = 100;
                        MessageBox.Show($"{e.Message}", "پروسه استخراج اطلاعات با موفقیت به پایان رسید", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }));
                    Result.ExportData(Result.ExportFileName);
                    StopScrape();
                }, 300);
            };
            Result.ReportProgressProcess += (e) =>
            {
                // Throttled to once per second under its own context key. ListValueD is locked
                // while the UI reads it, so writers that lock the same dictionary wait.
                TimingHelper.Throttle(() =>
                {
                    lock (e.Result.ListValueD) this.Invoke(new Action(() =>
                    {
                        this.Text = $"{Account.Id} | {Session.Category} | {Session.ListName} - {Session.Page}";
                        // Convert.ToInt32 rounds a fractional double to the nearest integer; for
                        // example, 42.7 shows as 43.
                        this.Progres.Value = Convert.ToInt32(e.Result.ListValueD["Percentage"]);
                        this.Waiting.Text = $"{e.Message}";
                        AddLog($"{e.Message}", $"پروسه استخراج اطلاعات", false);
                    }));

                }, TimeSpan.FromMilliseconds(1000), ManagedTaskContext.ReportProgressProcess);

            };
            Result.ReportProgressCancel += () =>
            {
                this.Invoke(new Action(() =>
                {
                    TimerWaiting.Stop();
                    BtnContinue.Visible = false;
                    Waiting.Visible = false;
                    Session.IsProcessing = false;
                }));
            };
            // Returns 1 at once when a JobId is set. Otherwise it waits WaitingTime seconds (30 if
            // unset) and returns 0 only if JobId is still null, the menu is running and its WorkId
            // equals the current user's id; every other case gives 1.
            Result.CheckIsStopedByUser += async () => 
            {
                var result = 0;
                await Task.Run(() => 
                {
                    var id = Session.JobId;
                    var user = Utils.GetUser();
                    var currentId = (!string.IsNullOrEmpty(Session.JobId) ? Utils.Crypt(Session.JobId) : string.Empty);
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        result = 1;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(new TimeSpan(0, 0, Sunny.UI.BaseConfig<ScrapeTexts>.Current.WaitingTime ?? 30));
                        result = (currentId == Utils.Crypt(Session.JobId) && this.Session.JobId == default(string) && (FrmMenu?.IsRunning ?? false) && FrmMenu?.WorkId == user?.Id) ? 0 : 1;
                    }
                });
                return result;
            };
            // Re-read here so the scrape uses the browser's current DevTools context.
            Driver = Browser.ChromeDev.Context;
            // The scraper calls this for each step and keeps going while the returned IsProcessing
            // stays true.
            Result.Scrape = async () => { await ExecuteScrape(); return Session.IsProcessing; };
            // Parsed with 0 passed as the fallback for text that is not an integer.
            Result.Limit = LimitResults.Text.ParseInt(0);
            // Log and scraper are started on the thread pool before the site scrape begins on the
            // shared Url.
            await Task.Run(() => { Log.Start(); Result.Start(); });
            await Result.ScrapeDataMakinaTurkiye(Url, Driver, Log.LogList, Account.Id);
            await Task.Delay(900);
        }
        private void StopScrape()
        {
            // ShowStartState clears IsProcessing before SaveSession runs, so the saved session is
            // marked as not processing.
            this.Invoke(new Action(ShowStartState));
            this.Invoke(new Action(() => SaveSession()));
        }
        public void SetAccount(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmMenu = frmMenu;
            Utils.User = account;
            var file = Path.Combine(App.PathSessions, Account.Code, App.PathFileSession);
            // Loads the saved session from the account folder if it exists, otherwise starts a new
            // one with default settings.
            Session = File.Exists(file) ? AppFunc.ToObject<AppSession>(File.ReadAllText(file)) : new AppSession(ToolCode, ToolName, new AppSettings());
            IsLastSessionNotCompleted = Session.IsProcessing;
            // The handler is detached while restoring the text because it saves and navigates
            // through Driver, which does not exist yet.
            Category.SelectedIndexChanged -= Category_SelectedIndexChanged;
            Category.Text = Session.Category;
            Category.SelectedIndexChanged += Category_SelectedIndexChanged;
            LimitResults.Text = Session.TargetLimit.ToString();
            IsDebug.Checked = Session.IsDebug;
            IsLoadImages.Checked = Session.IsLoadImage;
            Log = new AxLog();
            Result = new AxScrape();
            ShowLogAndResult();
            TranslateForm();
            // These subscriptions are added on every call, so calling SetAccount again adds a
            // second handler to each event.
            timerSaveSetting.Elapsed += (s, e) => BeginInvoke(new Action(() => SaveSession(true)));
            MnActions.Items.Add(BaseConfig<ScrapeTexts>.Current.Options, null, btnActions_ClickAsync);
            timerSaveToDb.Elapsed += OnTimerSaveToDb;
            timerSaveToDb.Start();
        }
        private void ShowLogAndResult()
        {
            // Clearing and re-adding is needed whenever Log or Result are replaced by new
            // instances.
            TabLogs.Controls.Clear();
            TabLogs.Controls.Add(Log);
            TabResult.Controls.Clear();
            TabResult.Controls.Add(Result);
        }
        private void ShowStartState()
        {
            // The Continue button stays visible only if it was already showing and a run was in
            // progress.
            BtnContinue.Visible = BtnContinue.Visible && Session.IsProcessing;
            Session.IsProcessing = false;
            BtnProses.Text = BaseConfig<ScrapeTexts>.Current.Start;
            BtnProses.Enabled = BtnActions.Enabled = BtnAddList.Enabled = BtnRefreshList.Enabled = true;
            Progres.Visible = Waiting.Visible = false;
            TimerWaiting.Stop();
            // Hidden when Result is null, because a null count does not compare greater than zero.
            BtnExportToExcel.Visible = Result?.Datas.Count > 0;
        }
        /// <summary>Continues the restored session's scrape from its page, with its results and targets.</summary>
        private async void ApplyProcessState()
        {
            // Results and targets are copied before StartScrape because it replaces Result and
            // saves the session, which can overwrite Session.Results with the new, empty data.
            BtnContinue.Visible = false;
            Session.IsStopScroll = false;
            var results = Session.Results;
            var targets = Session.Targets;
            // Navigation is awaited so the resumed scrape starts on the page where the last run
            // stopped.
            if (!string.IsNullOrEmpty(Session.PageUrl)) await Browser.WebView.CoreWebView2.NavigateAsync(Session.PageUrl);
            StartScrape();
            // StartScrape returns at its first await, after the new Result exists, so the restored
            // data lands in that new instance.
            Result.Restore(results, targets);
        }
        private void StopWaitingIndicator()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }
        private void LoadFilterUrls()
        {
            // Splits on CR, LF, semicolon and comma and drops empty entries. For example,
            // "a.com;b.com\r\n" gives two filters, and a null setting gives none.
            Browser.Cfg.FilterUrls = (Session.Config.FilterUrls ?? "").Split(new[] { '\r', '\n', ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// Public entry point for other forms to write to this form's log.
        /// </summary>
        public void AddLogSys(string Message, string Category, bool AddToDebug) => AddLog(Message, Category, AddToDebug);

        #endregion

        #region Save and Load Session

        public async void SaveSession(bool SaveData = false)
        {
            try
            {
                // Window position, size and category are always captured, even when no data is
                // merged.
                Session.Category = Category.Text;
                Session.FrmLocation = new Point(Location.X, Location.Y);
                Session.FrmSize = new Point(Width, Height);

                if (SaveData)
                {
                    TimingHelper.Duration(() =>
                    {

                        try
                        {
                            // Conversion is serialized with any other code that locks the same
                            // list.
                            lock (Result.Datas)
                            {
                                // Blocks on the asynchronous conversion inside the timed delegate.
                                var leadList = Result.Datas.ListToDataTable().Result;
                                var resultList = leadList.FilterR(columnsToFilter: ActConverter.CommonList, columnsToDistinct: ActConverter.CommonList);
                                // Unpacks the previously saved result and unions it with the new
                                // rows by value, so saved rows are not duplicated. For example, 10
                                // saved rows plus 4 new rows, one of them identical, give 13.
                                Session.Result = AppFunc.ToObject<DataTable>(PackHelper.UnPack(Session.ResultPacked)).AsEnumerable().Union(resultList.AsEnumerable(), DataRowComparer.Default).ToDataTable();
                                // The merged table is repacked so that the next merge starts from
                                // it.
                                Session.ResultPacked = PackHelper.Pack(AppFunc.ToJson(Session.Result, Newtonsoft.Json.Formatting.Indented));
                               
                            }

                        }
                        catch (Exception ex)
                        {
                            AddLog($"{ex.Message} : {GetMethodInfo()}", $"Exception Error", false);
                        }

                    }, $"Transform Data Have Done");

                }
                Session.Logs = this.Log == null ? new List<Log>() : this.Log.LogList;
                // Results, targets and page address are replaced only when the scraper has
                // targets, so an idle Result keeps the previously saved resume data.
                if (Result?.Targets != null)
                {
                    Session.Results = Result.Datas;
                    Session.Targets = Result.Targets;
                    Session.PageUrl = Browser?.WebView.CoreWebView2?.Source;
                }
                // The result table and the whole session are written as two separate JSON files
                // under the account code.
                await Task.Run(() => { AppFunc.SaveJson(App.PathResults, Account.Code, $"{App.PathFileResultJson}", AppFunc.ToJson(Session.Result, Newtonsoft.Json.Formatting.Indented)); });
                await Task.Run(() => { AppFunc.SaveJson(App.PathSessions, Account.Code, $"{App.PathFileSession}", AppFunc.ToJson(Session, Newtonsoft.Json.Formatting.Indented)); });
                LastUpdateSession = DateTime.Now;

            }
            catch (Exception ex)
            {
                AddLog($"{ex.Message} : {GetMethodInfo()}", $"Exception Error", false);
            }
        }

        public async void SaveToMyObsaLin()
        {
            try
            {
                // Entries are read by position: 0 is a flag, 1 a display type, 2 the listed object
                // text, 4 the job id, 5 the scrape id, 6 the status and 7 the result.
                if (null != Result && Result.IsFinished.Count != 0)
                {
                    if (!Result.IsFinished.ElementAt(0).Value)
                    {
                        // For this display type the entry is only logged, not sent.
                        if (Result.IsFinished.ElementAt(1).Value == AxLogDisplay.ResultToAx)
                            AddLog($"{Result.IsFinished.ElementAt(2).Value}", $"Send : {Result.IsFinished.ElementAt(1).Value}");
                        else
                        {
                            await Task.Run(async () =>
                            {
                                var user = Utils.GetUser();
                                if (user != null)
                                {

                                    // Looks for an existing activity of this user with the same
                                    // job and scrape ids, asking for a count.
                                    var response = await AxRestApi.Get(Account, Account.RestUrl + $"/odata/CrudCustomActivities?filter=(OwnerID eq '{user.Id}' and JobID eq '{Result.IsFinished.ElementAt(4).Value}' and ScrapeID eq '{Result.IsFinished.ElementAt(5).Value}')&$count=true");
                                    var data = new[] { new CrudCustomActivities() 
                                    { 
                                    ID = App.Base32Encode(default(string)), 
                                    Version = 1, 
                                    EntityDefinition = App.Base32Encode("CrudCustomActivities"),
                                    ModuleKey = App.Base32Encode("MNY"),
                                    JobID = Result.IsFinished.ElementAt(4).Value, 
                                    ScrapeID = Result.IsFinished.ElementAt(5).Value, 
                                    JobTitle = Session.Category, 
                                    ListedTitle = Session.ListName, 
                                    ListedObjectJson = Result.IsFinished.ElementAt(2).Value, 
                                    Result = Result.IsFinished.ElementAt(7).Value, 
                                    Status = Result.IsFinished.ElementAt(6).Value, 
                                    StatusDateTime = AppFunc.GetCurrentDateTime(),
                                    IsParrentAnnouncement = false
                                    } 
                                    };
                                    // No match creates a full record; otherwise only the status,
                                    // result and time of the first match are updated.
                                    if (response.ResponseObject.Count == 0)
                                    {
                                        await AxRestApi.Create(Account, Account.RestUrl + $"/odata/CrudCustomActivities", data);
                                    }
                                    else
                                    {
                                        data = new[]  { new CrudCustomActivities() 
                                    { 
                                    ID = App.Base32Encode(response.ResponseObject.Entities.FirstOrDefault().ID), 
                                    Status = Result.IsFinished.ElementAt(6).Value, 
                                    Result = Result.IsFinished.ElementAt(7).Value, 
                                    StatusDateTime = AppFunc.GetCurrentDateTime() 
                                    } };

                                        await AxRestApi.Update(Account, Account.RestUrl + $"/odata/CrudCustomActivities", data);

                                    }

                                }
                            });
                        }
                    }
                    // If the REST work throws, this clear is skipped and the same entries are sent
                    // again on the next timer tick.
                    Result.IsFinished.Clear();
                }

            }
            catch (Exception ex)
            {
                AddLog($"{ex.Message} : {GetMethodInfo()}", $"Exception Error", false);
            }
        }

        public async Task SetDataList(bool CallFromRefresh = false)
        {
            
            await Task.Run(() =>
            {
                // Does nothing when no list is selected.
                if (!string.IsNullOrEmpty(Session.ListId))
                { 
                    // Blocks on the REST call's Result inside the thread-pool task.
                    var response = AxRestApi.Get(Account, Account.RestUrl + $"/odata/ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true and ListID eq '{Session.ListId}'");
                    if (response.Result.ResponseObject.EntityName == "ModulesMyList")
                    {
                        Session.List = response.Result.ResponseObject.Entities.ToList();
                        if (Session.List.Count >= 1)
                        {
                            // The first entity supplies the list owner code and list name stored
                            // in the session.
                            var selectDefault = Session.List.FirstOrDefault();
                            Session.ListActCode = selectDefault.OwnerID;
                            Session.ListName = selectDefault.Title;
                            this.Invoke(new Action(() =>
                            {
                                // The ID is left-padded to seven characters; for example, ID 42
                                // gets five pad characters in front.
                                var list = $"{selectDefault.ID.ToSafeString().PadLeft(7, 'ސ')}";
                                // The count is read before the tree is cleared, so the label
                                // reflects the previous tree.
                                LblSaveToList.Text = SaveToList.Nodes.Count switch
                                {
                                    > 1 => $"👥 لیست 🠆 {list}",
                                    1 => $"👤 لیست 🠆 {list}",
                                    _ => $"کار های شما 🠆 {list}"
                                };
                                SaveToList.Nodes.Clear();
                                try
                                {
                                    // Nodes are not added once the form is disposed.
                                    if (!this.IsDisposed)
                                    {
                                        foreach (var parent in response.Result.ResponseObject.Entities)
                                        {
                                            // Name holds the list ID and Tag its module key; the
                                            // title is shortened to 35 characters.
                                            TreeNode tn = new() { Text = $"{parent.ID.ToSafeString().PadLeft(7, 'ސ')} {parent.Title.Truncate(35)}", Name = parent.ID, Tag = parent.ModuleKey };
                                            SaveToList.Nodes.Add(tn);
                                        }
                                    }
                                }
                                catch { }
                            }));
                        }
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {
                            // Without a valid response, a list name is generated from the session
                            // name, the category and the current date and time.
                            Session.ListName = $"{Session.Name}_{Session.Category}_{Utils.GetEnUsDatetime(DateTime.Now)}";
                            LblSaveToList.Text = SaveToList.Nodes.Count switch
                            {
                                > 1 => $"👥 لیست",
                                1 => $"👤 لیست",
                                _ => $"کار های شما"
                            };
                            SaveToList.Nodes.Clear();
                        }));
                    }
                }
            });
        }
        #endregion

        #endregion

        private void MnTest_Click(object sender, EventArgs e)
        {

        }
    }

}
