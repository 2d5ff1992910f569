/*
 * Scrapes a listing site through the embedded browser in two phases and stores the results in
 * Result. GetList reads each listing page's items through GetReports, saves them with SaveList and
 * clicks through to the next page until a stop condition holds. GetDetail then goes through every
 * saved report that lacks details and fetches its detail page with the URL overload. That overload
 * fills in the contact, date and image fields, and the report is merged back into
 * Result.DataDetails. Both phases read Session.IsProcessing on each round, so clearing it stops
 * the work between pages or between records.
 */
using AngleSharp;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Obsalin.Makinaturkiye.Coms.Entities;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;
using Z.ExtensionMethods;

namespace Obsalin
{
    public partial class FrmMakinaturkiyeCom : FrmWithCallBack
    {
        public void ShowWaiting(int inSecond)
        {
            // The countdown runs on the UI thread via Invoke, one step per second; with inSecond 3
            // it shows 2, 1 and 0 seconds left, and with 0 or less it shows nothing.
            Invoke(new Action(() =>
            {
                    for (int i = 1; i <= inSecond; i++)
                    {
                        ShowLoading($"Waiting for {inSecond - i} seconds...");
                        Delay(1000);
                    }
            }));
        }
        /// <summary>
        /// Each entry is tagged with ToolName; when Log is null the message is dropped.
        /// </summary>
        public void AddLog(string Message, string Category = "Info", bool AddToDebug = true) => Log?.AddData(ToolName, Message, Category, AddToDebug);
        public void TranslateForm()
        {
            // Texts come from the current ScrapeTexts instance, so calling this again after a
            // language change relabels the controls; the Log and Result panels translate
            // themselves.
            ScrapeTexts CTH = ScrapeTexts.Current;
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
            // Scrolls to the bottom of the rectangle returned by the page-side getRect function,
            // then clicks the first next-page-list element not hidden by tw-hidden.
            Rectangle rect = await Browser.Eval<Rectangle>("getRect('184', 'scr26')");
            await Browser.Eval("window.scrollTo(0, " + rect.bottom + ")");

            await Browser.Eval("$('.next-page-list:not(.tw-hidden)')[0]", x => x.click());
        }
        public async Task<List<HtmlElement>> GetList()
        {
            // The loop ends when processing stops, the limit is reached, a page yields no reports,
            // or its first report URL equals Result.lastUrl.
            bool HaveNextPage = true;
            List<HtmlElement> Items = new List<HtmlElement>();
            while (HaveNextPage && Session.IsProcessing)
            {
                // ParseInt(0) treats a blank or non-numeric limit as 0, meaning no limit; with
                // limit 50 and JmlResultLastInsert at 50 no further page is read.
                if (LimitResults.Text.ParseInt(0) > 0 && Result.JmlResultLastInsert >= LimitResults.Text.ParseInt())
                {
                    HaveNextPage = false;
                }

                if(HaveNextPage)
                {
                    Report[] TheReports = await GetReports();
                    Items.AddRange(await Driver.QuerySelectorAllAsync(".product-item"));

                    // A first URL equal to lastUrl means the click did not bring a new page; that
                    // page is still read and saved this round, but the loop ends afterwards.
                    if (TheReports.Length > 0 && TheReports[0].URL != Result.lastUrl)
                    {
                        Result.lastUrl = TheReports[0].URL;
                    }
                    else
                    {
                        HaveNextPage = false;
                    }

                    if (TheReports.Length > 0)
                    {
                        // Saving runs on the thread pool without being awaited, so the next page
                        // is requested meanwhile.
                        Task.Run(() => Result.SaveList(TheReports));
                    }

                    // Also called in the final round, after which the loop exits.
                    ScrollAndNextPage();
                    Delay(5000);
                }
            }

            // The listing items of every page read; their reports reach Result through SaveList.
            return Items;
        }
        public async Task GetDetail()
        {
            // Only reports still missing detail data are visited.
            List<Report> Targets = Result.GetNotDetailCollettedYet<Report>();

            ShowLoading("Getting Detail Data");

            // Downloaded images are grouped under the tool name and the selected category.
            string cachedDir = ToolName + "/" + Category.Text;
            foreach (Report Target in Targets)
            {
                // A stop request ends the work between targets; the current target finishes first.
                if (!Session.IsProcessing) break;
                Report data = await GetDetail(Target.URL);

                ShowLoading("Getting Detail From: " + Target.Title);

                // An empty title marks a detail page that could not be read or had no title; it is
                // logged as fatal and the browser core is asked to initialize.
                if (data.Title == "")
                {
                    AddLog("SAYA PUSING : " + Target.Title, "Fatal");

                    var CurrentWeb = CurrentBrowser(Browser);
                    CurrentWeb.EnsureCoreWebView2Async();
                }
                else if (CheckIfBlocked())
                {
                    // Blocking is judged from the embedded browser's status code (403 or 429), not
                    // from the detail fetch, and such a record is skipped.
                    AddLog("Terblokir Mas : " + data.Title, "Fatal");
                }
                else
                {
                    // Both image downloads start without waiting, so the loop moves on while they
                    // run.
                    Task.Run(() => ImageService.DownloadFromCategory(data.ImageUrl1, cachedDir));
                    Task.Run(() => ImageService.DownloadFromCategory(data.ImageUrl2, cachedDir));

                    // Dates are normalized by the Util helper before the record is merged.
                    data.PostDate = Util.ParsingDateFromInddyinNews(data.PostDate);
                    data.LastLogin = Util.ParsingDateFromInddyinNews(data.LastLogin);
                    // ResultAll is re-serialized after every merge, so it always holds all details
                    // gathered so far.
                    Result.DataDetails.AddFromTemp(Target, data);
                    Result.ResultAll = JsonConvert.SerializeObject(Result.DataDetails);
                }

                // Five seconds pass between detail requests.
                Delay(5000);
            }
        }
        private Microsoft.Web.WebView2.WinForms.WebView2 CurrentBrowser(AxBrowser api) => api.WebView;
        /// <summary>
        /// Outline rule for product items marked with the obsalin-result class.
        /// </summary>
        private string ResultItemStyleString => ".product-item.obsalin-result { outline: 2px solid #00beac; }";
        /// <summary>
        /// Returns JavaScript source for a function reporting the page URL, title and readyState.
        /// </summary>
        private string GetBrowserStatusFunctionMakinaTurkiye() => "function () { return { url: location.href, title: document.title, ready: document.readyState }; }";
        private Task<bool> GetIsReturnDetailsMakinaTurkiye() => Task.FromResult(true);
        private bool CheckIfBlocked()
        {
            // A missing document status makes both comparisons false, so the page counts as not
            // blocked.
            var status = Browser.WebView.CoreWebView2.Document?.StatusCode;
            return status == System.Net.HttpStatusCode.Forbidden || (int?)status == 429;
        }
        /// <summary>Reads the items of the listing page that the browser shows.</summary>
        public async Task<Report[]> GetReports()
        {
            // The current page address is the base that relative links and image sources resolve
            // against.
            var page = new Uri(Browser.WebView.CoreWebView2.Source);
            // HTML is taken from the live DOM, so items rendered by scripts are included, and
            // AngleSharp then parses it.
            var document = Parser.ParseDocument((string)await Driver.Runtime.Evaluate("document.documentElement.outerHTML"));
            // Absent elements yield empty strings; a missing link resolves "" against the page,
            // which gives the page URL itself.
            return document.QuerySelectorAll(".product-item").Select(item => new Report
            {
                Title = item.QuerySelector(".product-title")?.TextContent.Trim() ?? "",
                Company = item.QuerySelector(".company")?.TextContent.Trim() ?? "",
                Phone = item.QuerySelector(".phone")?.TextContent.Trim() ?? "",
                PostDate = item.QuerySelector(".date")?.TextContent.Trim() ?? "",
                URL = new Uri(page, item.QuerySelector("a.product-link")?.GetAttribute("href") ?? "").AbsoluteUri,
                ImageUrl1 = item.QuerySelector("img") is AngleSharp.Dom.IElement img ? new Uri(page, img.GetAttribute("src")).AbsoluteUri : "",
            }).ToArray();
        }
        /// <summary>Reads one detail page; a page that can't be read gives an empty report.</summary>
        public async Task<Report> GetDetail(string url)
        {
            try
            {
                // The detail page is fetched with AngleSharp's own loader, separately from the
                // embedded browser.
                var document = await BrowsingContext.New(Configuration.Default.WithDefaultLoader()).OpenAsync(url);
                // Any status other than 200 gives an empty Report.
                if (document.StatusCode != System.Net.HttpStatusCode.OK) return new Report();
                // Image sources are resolved against the detail URL; only the first two fill
                // ImageUrl1 and ImageUrl2.
                var images = document.QuerySelectorAll(".detail-images img").Select(i => new Uri(new Uri(url), i.GetAttribute("src")).AbsoluteUri).ToList();
                return new Report
                {
                    Title = document.QuerySelector(".detail-title")?.TextContent.Trim() ?? "",
                    Company = document.QuerySelector(".detail-company")?.TextContent.Trim() ?? "",
                    Phone = document.QuerySelector(".detail-phone")?.TextContent.Trim() ?? "",
                    Address = document.QuerySelector(".detail-address")?.TextContent.Trim() ?? "",
                    Description = document.QuerySelector(".detail-description")?.TextContent.Trim() ?? "",
                    PostDate = document.QuerySelector(".detail-date")?.TextContent.Trim() ?? "",
                    LastLogin = document.QuerySelector(".detail-last-login")?.TextContent.Trim() ?? "",
                    ImageUrl1 = images.ElementAtOrDefault(0) ?? "",
                    ImageUrl2 = images.ElementAtOrDefault(1) ?? "",
                    URL = url,
                };
            }
            catch (Exception)
            {
                // Network or URI errors also end in an empty Report instead of stopping GetDetail.
                return new Report();
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, before the base class
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
