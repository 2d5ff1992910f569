/*
 * Wraps a WebView2 control for a scraping page and adds DevTools access to it. The constructor
 * builds the docked control and, if the config asks, starts it at once. InitBrowser prepares the
 * session folder, sets up address blocking, opens the opening page and can then call InitDriver,
 * which attaches the DevTools context that AxFunc's extensions query. The events fire in the order
 * BrowserInitiated, BrowserReady, DriverInitiated, so a handler can hook each stage. AxFunc also
 * registers scripts and style sheets that run on every new document.
 */
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    /// <summary>
    /// Settings read by AxBrowser. The code here reads SessionFolder, OpeningUrl, the three Auto
    /// flags, DeleteFolderBeforeStart and FilterUrls.
    /// </summary>
    public class ObsalinBrowserConfig
    {
        public bool IsDefaultImageDetection { get; set; }
        public string SessionFolder { get; set; }
        public string OpeningUrl { get; set; }
        public bool AutoInitBrowser { get; set; }
        public bool AutoInitDriver { get; set; }
        public bool AutoOpenDevTools { get; set; }
        public bool IsAllowImages { get; set; }
        public bool DeleteFolderBeforeStart { get; set; }
        public bool IsDebug { get; set; }
        /// <summary>
        /// Each non-empty entry blocks any address that contains it. The default empty array keeps
        /// the Any check from meeting null.
        /// </summary>
        public string[] FilterUrls { get; set; } = new string[0];
    }

    /// <summary>The page's browser: the WebView2 control and the DevTools context that drives it.</summary>
    public class AxBrowser
    {
        public class DevTools
        {
            public WebView2DevToolsContext Context { get; internal set; }
        }

        public AxBrowser(ObsalinBrowserConfig cfg)
        {
            Cfg = cfg;
            WebView = new Microsoft.Web.WebView2.WinForms.WebView2 { Dock = System.Windows.Forms.DockStyle.Fill };
            // The task is discarded, so the constructor's caller never awaits InitBrowser and
            // never sees its exceptions.
            if (cfg.AutoInitBrowser) _ = InitBrowser();
        }

        public ObsalinBrowserConfig Cfg { get; }
        public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; }
        public DevTools ChromeDev { get; } = new DevTools();

        public event Action BrowserInitiated;
        public event Action BrowserReady;
        public event Action DriverInitiated;
        public event EventHandler<ObsalinEventArgs> ResponseFiltered;

        /// <summary>Starts the browser, refusing the configured addresses, and opens the opening page.</summary>
        public async Task InitBrowser()
        {
            // Deleting the folder first gives a fresh profile. CreateDirectory then makes sure the
            // folder exists in either case.
            if (Cfg.DeleteFolderBeforeStart && System.IO.Directory.Exists(Cfg.SessionFolder)) System.IO.Directory.Delete(Cfg.SessionFolder, true);
            System.IO.Directory.CreateDirectory(Cfg.SessionFolder);
            await WebView.EnsureCoreWebView2Async();
            BrowserInitiated?.Invoke();
            WebView.CoreWebView2.IsBlocked = url => Cfg.FilterUrls.Any(f => f.Length > 0 && url.Contains(f));
            // Each refused address is passed on as the Message of ResponseFiltered.
            WebView.CoreWebView2.RequestBlocked += (s, url) => ResponseFiltered?.Invoke(this, new ObsalinEventArgs { Message = url });
            await WebView.CoreWebView2.NavigateAsync(Cfg.OpeningUrl);
            BrowserReady?.Invoke();
            // Awaiting here keeps DriverInitiated after BrowserReady.
            if (Cfg.AutoInitDriver) await InitDriver();
        }

        public async Task InitDriver()
        {
            // This lets InitDriver run without InitBrowser. Each call replaces ChromeDev.Context
            // with a new context.
            await WebView.EnsureCoreWebView2Async();
            ChromeDev.Context = new WebView2DevToolsContext(WebView.CoreWebView2);
            DriverInitiated?.Invoke();
        }

        public void DisposeBrowser() => WebView.Dispose();

        /// <summary>Evaluates the script in the current page.</summary>
        public async Task<T> Eval<T>(string script) => JsonConvert.DeserializeObject<T>(await WebView.CoreWebView2.ExecuteScriptAsync(script));

        /// <summary>Evaluates the script in the current page and hands its result to the action.</summary>
        public async Task Eval(string script, Action<dynamic> then = null)
        {
            var core = WebView.CoreWebView2;
            // The callback runs only when the script yields an HTML element and a callback was
            // given. It receives an object whose click member clicks the element while holding
            // core.Gate.
            if (core.Evaluate(script) is AngleSharp.Html.Dom.IHtmlElement element && then != null)
            {
                dynamic found = new System.Dynamic.ExpandoObject();
                found.click = new Action(() => { lock (core.Gate) element.DoClick(); });
                then(found);
            }
            // Reached whether or not the callback ran.
            await WebView.CoreWebView2.SettleAsync();
        }
    }

    /// <summary>
    /// Extension and helper methods used on the page's DevTools context and WebView2 control.
    /// </summary>
    public static class AxFunc
    {
        /// <summary>The first element that the selector finds, or null, also when the selector does not parse.</summary>
        public static async Task<HtmlElement> FindElementSafe(this WebView2DevToolsContext driver, string selector, bool isVisible = false)
        {
            // Any exception, including one from a selector that does not parse, becomes null.
            // isVisible is not read.
            try { return await driver.QuerySelectorAsync(selector); }
            catch (Exception) { return null; }
        }

        /// <summary>Keeps the page's state in window.obsalinState on every page.</summary>
        public static void LoadStateScript(Microsoft.Web.WebView2.WinForms.WebView2 webView) =>
            webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync("window.obsalinState = window.obsalinState || {};");

        /// <summary>Makes the script available on every page as window[name].</summary>
        public static void LoadFunctionScript(Microsoft.Web.WebView2.WinForms.WebView2 webView, string script, string name)
        {
            // A null or empty script registers nothing. The name is JSON-quoted so that it becomes
            // a valid JavaScript string key.
            if (!string.IsNullOrEmpty(script))
                webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync($"window[{JsonConvert.ToString(name)}] = {script};");
        }

        /// <summary>Adds a style sheet to every page.</summary>
        public static void LoadStyleScript(Microsoft.Web.WebView2.WinForms.WebView2 webView, string css = "")
        {
            // The CSS goes through JsonConvert.ToString so its quotes and newlines survive inside
            // a JavaScript string literal.
            if (!string.IsNullOrEmpty(css))
                webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(
                    $"var s = document.createElement('style'); s.textContent = {JsonConvert.ToString(css)}; document.head.appendChild(s);");
        }
    }
}
