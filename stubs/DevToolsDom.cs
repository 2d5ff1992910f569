// Stand-in for the WebView2 DevTools DOM library (not served here): the context that the program
// drives over the stand-in WebView2, acting on the page that AngleSharp loaded.
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WebView2.DevTools.Dom
{
    public class WebView2DevToolsContext
    {
        private readonly CoreWebView2 core;

        public WebView2DevToolsContext(CoreWebView2 core)
        {
            this.core = core;
            Runtime = new RuntimeDomain(core);
            Scripts = new ScriptsDomain(core);
            Page = new PageDomain(core);
            NetworkManager = new NetworkManagerDomain(core);
        }

        public RuntimeDomain Runtime { get; }
        public ScriptsDomain Scripts { get; }
        public PageDomain Page { get; }
        public NetworkManagerDomain NetworkManager { get; }

        /// <summary>The first element that the CSS selector finds in the page, or null.</summary>
        public Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            lock (core.Gate)
            {
                var element = core.Document?.QuerySelector(selector);
                return Task.FromResult(element == null ? null : new HtmlElement(core, element));
            }
        }

        /// <summary>Every element that the CSS selector finds in the page.</summary>
        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector)
        {
            lock (core.Gate)
                return Task.FromResult(core.Document?.QuerySelectorAll(selector).Select(e => new HtmlElement(core, e)).ToArray() ?? new HtmlElement[0]);
        }

        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class RuntimeDomain
    {
        private readonly CoreWebView2 core;
        internal RuntimeDomain(CoreWebView2 core) => this.core = core;

        /// <summary>Evaluates the script in the page; a timeout that ends first throws TimeoutException.</summary>
        public async Task<JToken> Evaluate(string expression, bool awaitPromise = false, object executionContextId = null, Task timeout = null)
        {
            // awaitPromise and executionContextId are ignored here, while DevTools'
            // Runtime.evaluate uses them to await a returned promise and to choose the context to
            // run in.
            var evaluation = core.ExecuteScriptAsync(expression);
            if (timeout != null && !timeout.IsCompleted && await Task.WhenAny(evaluation, timeout) == timeout)
                throw new TimeoutException(expression);
            return JToken.Parse(await evaluation);
        }
    }

    public class ScriptsDomain
    {
        private readonly CoreWebView2 core;
        internal ScriptsDomain(CoreWebView2 core) => this.core = core;
        public Task AddOnNewDocumentAsync(string script) => core.AddScriptToExecuteOnDocumentCreatedAsync(script);
    }

    public class NavigationEntry
    {
        public string Url { get; set; }
    }

    public class NavigationHistory
    {
        public int CurrentIndex { get; set; }
        public List<NavigationEntry> Entries { get; set; }
    }

    public class PageDomain
    {
        private readonly CoreWebView2 core;
        internal PageDomain(CoreWebView2 core) => this.core = core;

        public Task<NavigationHistory> GetNavigationHistoryAsync()
        {
            var entries = core.History.Select(url => new NavigationEntry { Url = url }).ToList();
            return Task.FromResult(new NavigationHistory { Entries = entries, CurrentIndex = core.HistoryIndex });
        }
    }

    public class CacheStorage
    {
        public string CacheId { get; set; }
        public string SecurityOrigin { get; set; }
    }

    public class NetworkManagerDomain
    {
        private readonly CoreWebView2 core;
        internal NetworkManagerDomain(CoreWebView2 core) => this.core = core;

        /// <summary>One cache a visited origin.</summary>
        public Task<List<CacheStorage>> GetCacheStorageAsync() =>
            Task.FromResult(core.History.Select(url => new Uri(url).GetLeftPart(UriPartial.Authority)).Distinct()
                .Select(origin => new CacheStorage { CacheId = origin.GetHashCode().ToString("x8"), SecurityOrigin = origin }).ToList());
    }

    public class HtmlElement
    {
        private readonly CoreWebView2 core;
        internal HtmlElement(CoreWebView2 core, IElement element)
        {
            this.core = core;
            Element = element;
        }

        public IElement Element { get; }

        public async Task ClickAsync()
        {
            lock (core.Gate) (Element as IHtmlElement)?.DoClick();
            await core.SettleAsync();
        }

        /// <summary>No layout engine: there is nothing to scroll.</summary>
        public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;
    }
}
