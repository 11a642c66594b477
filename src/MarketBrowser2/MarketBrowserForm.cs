/*
 * Shows a trading page for a chosen market and currency pair, using a set of page sources to
 * decide which page to load. NavigateToPair asks PageSourceRegistry for a URL, falls back to a
 * lookup string when it gets none, and navigates on the UI thread. When a page finishes loading,
 * its host is matched by substring against each source's store key. A matching source's page is
 * then reloaded, or has scripts run in it first. The registry holds one shared instance of each
 * PageSource subclass, built once in its static constructor; each subclass supplies a store key, a
 * label, script lines and sometimes its own URL rule.
 */
using BtcJL.MarketEngines;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;
using Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Awesomium.Core;

namespace MarketBrowser2
{
    internal partial class MarketBrowserForm : Form
    {
        public MarketBrowserForm()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The registry is asked only when both arguments are non-null, since LookupUrl reads
        /// marketEngine.MarketCode without checking it. An empty result, from null input or from no
        /// match, falls back to a fixed lookup string.
        /// </summary>
        public void NavigateToPair(Market marketEngine, TradePair pair)
        {
            var url = "";
            if (marketEngine != null && pair != null)
            {
                url = PageSourceRegistry.LookupUrl(marketEngine, pair);
            }

            if (string.IsNullOrEmpty(url))
            {
                url = StringLookup.cpi(13546);
            }

            try
            {
                // Invoke runs the navigation synchronously on the thread that owns the form's
                // handle, so callers on worker threads are supported. Invoke throws if the handle
                // isn't created yet; that exception, like any from Navigate, is logged and not
                // rethrown.
                this.Invoke(new MethodInvoker(() =>
                {
                    this.webBrowser.Navigate(url);
                }));
            }
            catch (Exception ex)
            {
                BtcJLLogger.Error(ex.Message + "" + ex.StackTrace);
            }
        }

        /// <summary>
        /// When the current page's host matches a registered source, that source's scripts are run
        /// in the page and the page is then reloaded. Errors are logged and swallowed.
        /// </summary>
        private void webBrowser_FinishDownload(object sender, Awesomium.Core.UrlEventArgs e)
        {

            // Events can still arrive after the form is disposed, and touching the control then
            // would throw, so they are ignored.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (e.Url == null)
                {
                    return;
                }

                // The host is read from the control's current Url; e.Url is only checked for null.
                var host = this.webBrowser.Url.Host;
                PageSource source = PageSourceRegistry.FindPageSourceForUrl(host);

                if (source == null)
                {
                    return;
                }

                source.InjectScripts(this.webBrowser);
                this.webBrowser.Refresh();
            }
            catch (Exception ex)
            {
                BtcJLLogger.Error(ex.Message + "" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Wired to the control in InitializeComponent. A page whose host matches a registered
        /// source is reloaded, and pages on other hosts are left as loaded.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (e.Url == null)
                {
                    return;
                }

                var host = e.Url.Host;
                PageSource source = PageSourceRegistry.FindPageSourceForUrl(host);

                if (source == null)
                {
                    return;
                }

                var browser = (WebBrowser)sender;
                browser.Refresh();
            }
            catch (Exception ex)
            {
                BtcJLLogger.Error(ex.Message + "" + ex.StackTrace);
            }
        }

        private void MarketBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void MarketBrowserForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void MarketBrowserForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Describes one family of trading pages. Its store key serves both as the registry key and
        /// as the host substring, its label is used to build URLs, and its script lines are run in
        /// the loaded page. The pairs for each market code start empty and are filled through
        /// LoadPairs.
        /// </summary>
        abstract class PageSource
        {
            Dictionary<string, HashSet<TradePair>> pairsByMarket;

            public abstract string GetStoreKey();

            public abstract string GetLabel();

            public abstract List<string> GetScriptLines();

            public Dictionary<string, HashSet<TradePair>> GetPairsByMarket()
            {
                return pairsByMarket;
            }

            public void SetPairsByMarket(Dictionary<string, HashSet<TradePair>> value)
            {
                pairsByMarket = value;
            }

            public PageSource()
            {
                SetPairsByMarket(new Dictionary<string, HashSet<TradePair>>());
            }

            /// <summary>
            /// Splits the list on commas and parses each entry with the given separator. For
            /// example, pairs "a_b,c_d" with separator "_" give two entries, and duplicates
            /// collapse in the set. The set is registered under marketCode before parsing, so
            /// Dictionary.Add throws for a code that is already loaded. If FromString throws
            /// partway, the entries parsed so far stay registered.
            /// </summary>
            public void LoadPairs(string marketCode, string pairs, string separator)
            {
                var keys = pairs.Split(',');
                var list = new HashSet<TradePair>();

                GetPairsByMarket().Add(marketCode, list);

                foreach (var key in keys)
                {
                    list.Add(TradePair.FromString(key, separator));
                }
            }

            /// <summary>
            /// Returns an empty string, which callers treat as no match, unless the pair was loaded
            /// for this market code; the set lookup relies on TradePair equality. Otherwise the
            /// result is a lookup format string filled with the label, the market segment and the
            /// pair's string form.
            /// </summary>
            public virtual string GetPairUrl(Market marketEngine, TradePair tradePair)
            {
                if (!GetPairsByMarket().ContainsKey(marketEngine.MarketCode))
                {
                    return "";
                }

                if (!GetPairsByMarket()[marketEngine.MarketCode].Contains(tradePair))
                {
                    return "";
                }

                return string.Format(StringLookup.cpi(14808), GetLabel(), GetMarketSegment(marketEngine), tradePair.ToString("", true));
            }

            /// <summary>
            /// Only one market code is renamed for the URL segment; every other code is used as is.
            /// </summary>
            public string GetMarketSegment(Market market)
            {
                if (market.MarketCode == "OKCoinCn")
                {
                    return "OKCoin";
                }
                return market.MarketCode;
            }

            /// <summary>
            /// All script lines are joined with commas into one argument, so lines x and y become
            /// "x,y". An empty list sends an empty string.
            /// </summary>
            public virtual void InjectScripts(WebBrowser browser)
            {
                RunScript(browser, string.Join(",", GetScriptLines()));
            }

            /// <summary>
            /// Calls a script function defined by the loaded page, and does nothing when there is
            /// no browser or no document yet.
            /// </summary>
            public void RunScript(WebBrowser browser, string content)
            {
                if (browser != null && browser.Document != null)
                {
                    browser.Document.InvokeScript("blockElete", new object[] { content });
                }
            }

            /// <summary>
            /// Appends a style element carrying a lookup attribute and value to the body.
            /// DefaultPageSource and MultiScriptPageSource call this first and then append their
            /// own style, so their pages get two style elements.
            /// </summary>
            public virtual void ClearHeader(WebBrowser browser)
            {
                if (browser == null || browser.Document == null)
                {
                    return;
                }

                var body = browser.Document.Body;

                HtmlElement style = browser.Document.CreateElement("style");
                style.SetAttribute("type", "text/css");
                style.SetAttribute(StringLookup.cpi(17012), StringLookup.cpi(17024));
                body.AppendChild(style);
            }
        }

        /// <summary>
        /// Keys one shared instance of each page source by its store key. The static constructor
        /// runs once, before first use, and Dictionary.Add throws there if two sources return the
        /// same key.
        /// </summary>
        class PageSourceRegistry
        {
            static Dictionary<string, PageSource> sources;

            static PageSourceRegistry()
            {
                sources = new Dictionary<string, PageSource>();

                var defaultSource = new DefaultPageSource();
                sources.Add(defaultSource.GetStoreKey(), defaultSource);
                var multiScriptSource = new MultiScriptPageSource();
                sources.Add(multiScriptSource.GetStoreKey(), multiScriptSource);
                var fixedUrlSource = new FixedUrlPageSource();
                sources.Add(fixedUrlSource.GetStoreKey(), fixedUrlSource);
                var suffixedUrlSource = new SuffixedUrlPageSource();
                sources.Add(suffixedUrlSource.GetStoreKey(), suffixedUrlSource);
            }

            /// <summary>
            /// Matches by substring rather than equality, so any host that contains a key matches
            /// that source. The first match in enumeration order wins, and a null or empty host
            /// returns null.
            /// </summary>
            public static PageSource FindPageSourceForUrl(string host)
            {
                if (string.IsNullOrEmpty(host))
                {
                    return null;
                }

                foreach (var item in sources.Values)
                {
                    if (host.Contains(item.GetStoreKey()))
                    {
                        return item;
                    }
                }

                return null;
            }

            /// <summary>
            /// First asks the source whose store key equals the market code. If that gives nothing,
            /// every source is tried in enumeration order and the first non-empty URL is returned.
            /// A source that ignores the market, such as FixedUrlPageSource for BTC/CNY, can
            /// therefore answer for any market. Returns an empty string when no source matches.
            /// </summary>
            public static string LookupUrl(Market marketEngine, TradePair tradePair)
            {
                var url = "";

                if (sources.ContainsKey(marketEngine.MarketCode))
                {
                    url = sources[marketEngine.MarketCode].GetPairUrl(marketEngine, tradePair);
                }

                if (!string.IsNullOrEmpty(url))
                {
                    return url;
                }

                foreach (var item in sources.Values)
                {
                    url = item.GetPairUrl(marketEngine, tradePair);
                    if (string.IsNullOrEmpty(url))
                    {
                        continue;
                    }
                    return url;
                }

                return "";
            }
        }

        /// <summary>
        /// Sends one script line to the page, appends its own extra style in ClearHeader, and calls
        /// a further page function after injecting.
        /// </summary>
        class DefaultPageSource : PageSource
        {
            List<string> scriptLines = new List<string>();

            public override string GetStoreKey()
            {
                return StringLookup.cpi(15590);
            }

            public override string GetLabel()
            {
                return StringLookup.cpi(15606);
            }

            /// <summary>
            /// Fills the list on the first call only and returns the same instance every time, so a
            /// caller that adds to it changes later injections.
            /// </summary>
            public override List<string> GetScriptLines()
            {
                if (scriptLines.Count == 0)
                {
                    scriptLines.Add(StringLookup.cpi(15666));
                }
                return scriptLines;
            }

            public override void ClearHeader(WebBrowser browser)
            {
                base.ClearHeader(browser);

                if (browser == null || browser.Document == null)
                {
                    return;
                }

                HtmlElement style = browser.Document.CreateElement("style");
                style.SetAttribute("type", "text/css");
                style.SetAttribute(StringLookup.cpi(17012), StringLookup.cpi(17748));
                browser.Document.Body.AppendChild(style);
            }

            /// <summary>
            /// The argument-less page function is called only after the base call has passed in the
            /// joined lines.
            /// </summary>
            public override void InjectScripts(WebBrowser browser)
            {
                base.InjectScripts(browser);
                browser.Document.InvokeScript(StringLookup.cpi(18370), null);
            }
        }

        /// <summary>
        /// Works like DefaultPageSource, but sends two script lines, the second of which is shared
        /// with DefaultPageSource, and appends a different extra style.
        /// </summary>
        class MultiScriptPageSource : PageSource
        {
            List<string> scriptLines = new List<string>();

            public override string GetStoreKey()
            {
                return StringLookup.cpi(16146);
            }

            public override string GetLabel()
            {
                return StringLookup.cpi(16176);
            }

            public override List<string> GetScriptLines()
            {
                // The order sets the joined argument: this source's own line comes first, then the
                // shared one.
                if (scriptLines.Count == 0)
                {
                    scriptLines.Add(StringLookup.cpi(16248));
                    scriptLines.Add(StringLookup.cpi(15666));
                }
                return scriptLines;
            }

            public override void ClearHeader(WebBrowser browser)
            {
                base.ClearHeader(browser);

                if (browser == null || browser.Document == null)
                {
                    return;
                }

                HtmlElement style = browser.Document.CreateElement("style");
                style.SetAttribute("type", "text/css");
                style.SetAttribute(StringLookup.cpi(17012), StringLookup.cpi(18416));
                browser.Document.Body.AppendChild(style);
            }

            public override void InjectScripts(WebBrowser browser)
            {
                base.InjectScripts(browser);
                browser.Document.InvokeScript(StringLookup.cpi(18370), null);
            }
        }

        /// <summary>
        /// Maps only BTC/CNY and LTC/CNY to fixed lookup URLs and ignores both the market and the
        /// loaded pairs. It has no script lines, and its ClearHeader adds nothing.
        /// </summary>
        class FixedUrlPageSource : PageSource
        {
            List<string> scriptLines = new List<string>();

            public override string GetStoreKey()
            {
                return StringLookup.cpi(7336);
            }

            public override string GetLabel()
            {
                return StringLookup.cpi(16278);
            }

            public override List<string> GetScriptLines()
            {
                return scriptLines;
            }

            public override string GetPairUrl(Market marketEngine, TradePair tradePair)
            {
                // Any other pair returns an empty string, which lets LookupUrl move on to the next
                // source.
                if (tradePair.FirstCurrency == CurrencyType.BTC && tradePair.SecondCurrency == CurrencyType.CNY)
                {
                    return StringLookup.cpi(16356);
                }

                if (tradePair.FirstCurrency == CurrencyType.LTC && tradePair.SecondCurrency == CurrencyType.CNY)
                {
                    return StringLookup.cpi(19168);
                }

                return "";
            }

            public override void ClearHeader(WebBrowser browser)
            {
            }
        }

        /// <summary>
        /// Builds a URL by appending a per-pair lookup suffix to its label, for BTC/CNY and LTC/CNY
        /// only; other pairs give an empty string. It keeps the base ClearHeader, and its empty
        /// script list sends an empty argument.
        /// </summary>
        class SuffixedUrlPageSource : PageSource
        {
            List<string> scriptLines = new List<string>();

            public override string GetStoreKey()
            {
                return StringLookup.cpi(15248);
            }

            public override string GetLabel()
            {
                return StringLookup.cpi(16622);
            }

            public override List<string> GetScriptLines()
            {
                return scriptLines;
            }

            public override string GetPairUrl(Market marketEngine, TradePair tradePair)
            {
                if (tradePair.FirstCurrency == CurrencyType.BTC && tradePair.SecondCurrency == CurrencyType.CNY)
                {
                    return GetLabel() + StringLookup.cpi(480);
                }

                if (tradePair.FirstCurrency == CurrencyType.LTC && tradePair.SecondCurrency == CurrencyType.CNY)
                {
                    return GetLabel() + StringLookup.cpi(16726);
                }

                return "";
            }
        }
    }
}
