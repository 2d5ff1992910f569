// Stand-in for the WebView2 runtime and its WinForms control: the real one is a renderer that does
// not exist on Linux. Pages are loaded over HTTP by AngleSharp and their scripts run by AngleSharp.Js;
// queries, clicks, script evaluation and navigation act on the loaded document. There is no layout
// engine: the control paints the page's title, address and text.
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Io;
using AngleSharp.Js;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly IBrowsingContext context;
        // No layout engine: scrolling does nothing.
        private readonly List<string> scriptsOnDocumentCreated = new List<string> { "window.scrollTo = function () {};" };
        private readonly FilteringRequester requester = new FilteringRequester();
        private IDocument seen;
        public readonly object Gate = new object();

        internal CoreWebView2()
        {
            var services = new object[] { requester, new Func<IBrowsingContext, AngleSharp.Browser.Dom.IHistory>(_ => new SessionHistory(this)) };
            var config = new Configuration(services.Concat(Configuration.Default.WithDefaultLoader().WithJs().Services));
            context = BrowsingContext.New(config);
        }

        /// <summary>Asked before each request; a request whose address it answers true for is refused.</summary>
        public Func<string, bool> IsBlocked { get => requester.IsBlocked; set => requester.IsBlocked = value; }
        public event EventHandler<string> RequestBlocked { add => requester.Blocked += value; remove => requester.Blocked -= value; }
        public event EventHandler NavigationCompleted;

        public IDocument Document => context.Active;
        public string Source => Document?.Url ?? "";
        public List<string> History { get; } = new List<string>();
        public int HistoryIndex { get; private set; } = -1;
        private bool goingThroughHistory;

        public async Task NavigateAsync(string url)
        {
            await context.OpenAsync(url);
            await SettleAsync();
        }

        public void Navigate(string url) => _ = NavigateAsync(url);
        public void Reload() => Navigate(Source);

        public Task AddScriptToExecuteOnDocumentCreatedAsync(string script)
        {
            lock (Gate) scriptsOnDocumentCreated.Add(script);
            return Task.CompletedTask;
        }

        /// <summary>Runs the script in the page and gives back its result as JSON, as WebView2 does.</summary>
        public async Task<string> ExecuteScriptAsync(string script)
        {
            // The script is passed to eval as a JSON string literal, so quotes and line breaks in
            // it survive, and the result is serialized in the page; undefined comes back as the
            // text null, as in WebView2.
            var result = Evaluate($"JSON.stringify(eval({JsonConvert.ToString(script)}))");
            await SettleAsync();
            return result is string json && json != "undefined" ? json : "null";
        }

        /// <summary>Runs the script in the page and gives back its result as it is.</summary>
        public object Evaluate(string script)
        {
            lock (Gate) return Document?.ExecuteScript(script);
        }

        /// <summary>Waits for a navigation that a script or a click started, then prepares the new page.</summary>
        public async Task SettleAsync()
        {
            await Task.Delay(50);
            for (var i = 0; i < 200 && requester.Pending > 0; i++) await Task.Delay(25);
            var document = Document;
            if (document == null || document == seen) return;
            await document.WaitForReadyAsync();
            lock (Gate)
            {
                seen = document;
                if (!goingThroughHistory)
                {
                    History.RemoveRange(HistoryIndex + 1, History.Count - HistoryIndex - 1);
                    History.Add(document.Url);
                    HistoryIndex = History.Count - 1;
                }
                goingThroughHistory = false;
                foreach (var script in scriptsOnDocumentCreated)
                {
                    try { document.ExecuteScript(script); } catch (Exception) { }
                }
            }
            // Raised with empty arguments once per newly seen document, whereas WebView2 passes
            // navigation-completed arguments that tell whether the navigation succeeded.
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The page's window.history over the addresses that this browser visited.</summary>
        private class SessionHistory : AngleSharp.Browser.Dom.IHistory
        {
            private readonly CoreWebView2 core;
            public SessionHistory(CoreWebView2 core) => this.core = core;

            public int Length => core.History.Count;
            public int Index => core.HistoryIndex;
            public object State => null;
            public AngleSharp.Dom.IDocument this[int index] => null;
            public void Back() => Go(-1);
            public void Forward() => Go(1);

            public void Go(int delta = 0)
            {
                var index = core.HistoryIndex + delta;
                if (index < 0 || index >= core.History.Count) return;
                core.HistoryIndex = index;
                core.goingThroughHistory = true;
                core.Navigate(core.History[index]);
            }

            public void PushState(object data, string title, string url = null) { }
            public void ReplaceState(object data, string title, string url = null) { }
        }

        private class FilteringRequester : BaseRequester
        {
            private readonly DefaultHttpRequester inner = new DefaultHttpRequester();
            public Func<string, bool> IsBlocked;
            public event EventHandler<string> Blocked;
            public int Pending;

            public override bool SupportsProtocol(string protocol) => inner.SupportsProtocol(protocol);

            protected override async Task<IResponse> PerformRequestAsync(Request request, CancellationToken cancel)
            {
                var address = request.Address.Href;
                if (IsBlocked?.Invoke(address) == true)
                {
                    Blocked?.Invoke(this, address);
                    return new DefaultResponse { Address = request.Address, StatusCode = HttpStatusCode.Forbidden, Content = new System.IO.MemoryStream() };
                }
                Interlocked.Increment(ref Pending);
                try { return await inner.RequestAsync(request, cancel); }
                finally { Interlocked.Decrement(ref Pending); }
            }
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public WebView2() { BackColor = Color.White; }

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            get => CoreWebView2 == null || CoreWebView2.Source == "" ? null : new Uri(CoreWebView2.Source);
            set { EnsureCoreWebView2Async().Wait(); CoreWebView2.Navigate(value.AbsoluteUri); }
        }

        /// <summary>
        /// The environment argument is ignored, so no user data folder or browser options apply,
        /// unlike WebView2, which creates its core with that environment's settings.
        /// </summary>
        public Task EnsureCoreWebView2Async(object environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2();
                CoreWebView2.NavigationCompleted += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(Invalidate)); };
            }
            return Task.CompletedTask;
        }

        public void Reload() => CoreWebView2?.Reload();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var document = CoreWebView2?.Document;
            if (document == null) return;
            string text;
            lock (CoreWebView2.Gate) text = $"{document.Title}\n{document.Url}\n\n{document.Body?.TextContent}";
            var lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
            TextRenderer.DrawText(e.Graphics, string.Join(Environment.NewLine, lines), Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
