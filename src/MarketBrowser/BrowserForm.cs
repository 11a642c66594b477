/*
 * Shows a market's trading page for a chosen market and trade pair in an Awesomium WebControl
 * hosted in a Windows Forms window. NavigateToPair asks RuleRegistry for a pair address, falls
 * back to a start address, and sets the control's Source on the UI thread. When a page finishes
 * loading, its host is matched against each rule's key, and the matching rule runs JavaScript
 * against page elements. RuleRegistry's static constructor creates one instance of each rule class
 * and registers every cached market's pairs on one of them. On load the form installs a resource
 * interceptor that adds a header to requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BtcJL.MarketEngines;
using BtcJL.MarketEngines.Model;
using Awesomium.Core;
using Awesomium.Windows.Forms;
using Newtonsoft.Json;
using Localization;

namespace MarketBrowser
{
    class BrowserForm : Form
    {
        /// <summary>
        /// Container passed to the WebControl's constructor, disposed at the start of Dispose.
        /// </summary>
        private IContainer components;
        private WebControl web_browser_control;

        public BrowserForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
            if (disposing)
            {
                // ParentView is read before the control is disposed, because the Shutdown decision
                // below needs it afterwards.
                bool hasParentView = false;
                if (web_browser_control != null)
                    hasParentView = web_browser_control.ParentView != null;
                if (web_browser_control != null)
                    web_browser_control.Dispose();
                // WebCore is static and shared by every view, so it is shut down only when this
                // control was not a child of another view.
                if (!hasParentView)
                    WebCore.Shutdown();
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.web_browser_control = new WebControl(this.components);
            this.SuspendLayout();
            this.web_browser_control.Dock = DockStyle.Fill;
            this.web_browser_control.Location = new Point(0, 0);
            this.web_browser_control.Size = new Size(672, 447);
            this.web_browser_control.Source = new Uri(StringLookup.cpi(13546), UriKind.Absolute);
            this.web_browser_control.TabIndex = 1;
            this.web_browser_control.DocumentReady += new UrlEventHandler(this.web_browser_control_DocumentReady);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(672, 447);
            this.Controls.Add(this.web_browser_control);
            this.Name = StringLookup.cpi(14772);
            this.Text = StringLookup.cpi(4398);
            this.FormClosing += new FormClosingEventHandler(this.BrowserForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.BrowserForm_FormClosed);
            this.Load += new EventHandler(this.BrowserForm_Load);
            this.ResumeLayout(false);
        }

        public void NavigateToPair(Market market, TradePair tradepair)
        {
            string url = "";
            // With a null market or pair the registry is not asked and the fallback address is
            // used.
            if (market != null && tradepair != null)
                url = RuleRegistry.ResolvePairUrl(market, tradepair);
            // The registry returns "" when no rule has the pair registered, which also selects the
            // fallback.
            if (string.IsNullOrEmpty(url))
                url = StringLookup.cpi(13546);

            try
            {
                // Invoke runs the assignment on the UI thread and rethrows its exceptions, so a
                // malformed url or a form without a window handle ends in the catch below instead
                // of reaching the caller.
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.web_browser_control.Source = new Uri(url);
                }));
            }
            catch (Exception e)
            {
                BtcJL.Utility.BtcJLLogger.Error(e.Message+"\r\n"+e.StackTrace);
            }
        }

        private void web_browser_control_DocumentReady(object sender, UrlEventArgs e)
        {
            // DocumentReady can arrive after the form is disposed or the view is no longer live,
            // and then no script may run.
            if (this.IsDisposed)
                return;
            if (!this.web_browser_control.IsLive)
                return;
            try
            {
                if (this.web_browser_control.Source == null)
                    return;
                string host = this.web_browser_control.Source.Host;
                // FindRule matches the host by substring, so for example any subdomain containing
                // a rule key selects that rule.
                PairRuleBase rule = RuleRegistry.FindRule(host);
                if (rule == null)
                    return;
                // Scripts run before Refresh. Any script or cast failure is logged here, and the
                // rest of the rule's steps are skipped.
                rule.ApplyScripts(this.web_browser_control);
                this.web_browser_control.Refresh();
            }
            catch (Exception ex)
            {
                BtcJL.Utility.BtcJLLogger.Error(ex.Message+"\r\n"+ex.StackTrace);
            }
        }

        private void BrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void BrowserForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void BrowserForm_Load(object sender, EventArgs e)
        {
            HeaderResourceInterceptor interceptor = new HeaderResourceInterceptor();
            // WebCore.ResourceInterceptor is a static setting, so the interceptor applies to every
            // view in the process, and each Load replaces the previous one.
            WebCore.ResourceInterceptor = interceptor;
        }

        /// <summary>
        /// Each subclass supplies a host key, a base address and element ids. The base class keeps
        /// the pairs registered per market, builds pair addresses and runs the element scripts.
        /// </summary>
        private abstract class PairRuleBase
        {
            /// <summary>
            /// Keyed by market code. GetPairUrl answers only for pairs found in these sets, so a
            /// rule knows nothing about markets that were not registered on it.
            /// </summary>
            public Dictionary<string, HashSet<TradePair>> PairsByMarket{get;set;}

            public abstract string RuleKey { get; }

            public abstract string BaseUrl { get; }

            public abstract List<string> ElementIds { get; }

            public PairRuleBase()
            {
                PairsByMarket = new Dictionary<string,HashSet<TradePair>>();
            }

            /// <summary>
            /// Each comma-separated item of pairList is parsed with the given separator. An empty
            /// list still yields one empty item for FromString. Dictionary.Add throws if the same
            /// market code is registered twice on one rule.
            /// </summary>
            public void RegisterPairs(string marketCode, string pairList, string separator)
            {
                string[] ts = pairList.Split(',');
                HashSet<TradePair> pairs = new HashSet<TradePair>();

                for (int i = 0; i < ts.Length; i++)
                {
                    var t = ts[i];
                    pairs.Add(TradePair.FromString(t, separator));
                }

                PairsByMarket.Add(marketCode, pairs);
            }

            /// <summary>
            /// "" means the pair is not handled here, and ResolvePairUrl then tries the next rule.
            /// Otherwise the template is filled with BaseUrl, the market segment and the pair's
            /// text.
            /// </summary>
            virtual public string GetPairUrl(Market market, TradePair tradepair)
            {
                if (!PairsByMarket.ContainsKey(market.MarketCode))
                    return "";
                if (!PairsByMarket[market.MarketCode].Contains(tradepair))
                    return "";
                return string.Format(StringLookup.cpi(14808), BaseUrl, GetMarketSegment(market), tradepair.ToString("",true));
            }

            public string GetMarketSegment(Market market)
            {
                // Only this market code is mapped to a different segment. Every other code is used
                // unchanged.
                if (market.MarketCode=="huobi")
                    return "huobi_btccny";
                return market.MarketCode;
            }

            /// <summary>
            /// Each element id is looked up in list order. A null result is skipped, otherwise a
            /// member of the result is invoked with the result as its argument.
            /// </summary>
            public virtual void ApplyScripts(WebControl control)
            {
                foreach (string id in ElementIds)
                {
                    JSObject element = (JSObject)control.ExecuteJavascriptWithResult(string.Format(StringLookup.cpi(14858), id));
                    if (element != null)
                    {
                        // The member is not checked for null, so an element without it throws, and
                        // the remaining ids are skipped when the caller catches the exception.
                        JSObject target = (JSObject)element[StringLookup.cpi(13474)];
                        target.Invoke(StringLookup.cpi(13448), element);
                    }
                }
            }
        }

        private class RuleRegistry
        {
            /// <summary>
            /// Keyed by RuleKey. The same key serves as a host substring in FindRule and as a
            /// market code in the static constructor and in ResolvePairUrl.
            /// </summary>
            private static Dictionary<string, PairRuleBase> rules;

            /// <summary>
            /// Runs once, on first use of RuleRegistry. Markets added to the cache after that are
            /// never registered, and a duplicate RuleKey makes Add throw inside the type
            /// initializer.
            /// </summary>
            static RuleRegistry()
            {
                rules = new Dictionary<string, PairRuleBase>();
                DefaultPairRule defaultRule = new DefaultPairRule();
                rules.Add(defaultRule.RuleKey, defaultRule);
                MultiScriptRule multiScript = new MultiScriptRule();
                rules.Add(multiScript.RuleKey, multiScript);
                FixedUrlPairRule fixedUrlRule = new FixedUrlPairRule();
                rules.Add(fixedUrlRule.RuleKey, fixedUrlRule);
                SuffixedUrlPairRule suffixedUrlRule = new SuffixedUrlPairRule();
                rules.Add(suffixedUrlRule.RuleKey, suffixedUrlRule);
                // Each market's pairs go to the rule its code keys, every other market to the generic rule.
                foreach (Market market in BtcJL.Business.MarketDS.CachedMarketList.Values)
                    (rules.ContainsKey(market.MarketCode) ? rules[market.MarketCode] : defaultRule).RegisterPairs(market.MarketCode, market.TradePairs, "/");
            }

            public static PairRuleBase FindRule(string host)
            {
                if (string.IsNullOrEmpty(host))
                    return null;
                // Dictionary enumeration order is not specified, so if one key contains another,
                // which rule wins is not fixed.
                foreach (PairRuleBase rule in rules.Values)
                {
                    if (host.Contains(rule.RuleKey))
                        return rule;
                }
                return null;
            }

            public static string ResolvePairUrl(Market market, TradePair tradepair)
            {
                string text = "";
                // The rule keyed by the market's own code is asked first. A market without such a
                // rule had its pairs put on the default rule, so that rule answers in the loop
                // below.
                if (rules.ContainsKey(market.MarketCode))
                    text = rules[market.MarketCode].GetPairUrl(market, tradepair);
                if (!string.IsNullOrEmpty(text))
                    return text;
                // The loop asks every rule again, including the keyed one, and the first non-empty
                // address is returned. "" comes back when no rule knows the pair.
                foreach (PairRuleBase rule in rules.Values)
                {
                    text = rule.GetPairUrl(market, tradepair);
                    if (!string.IsNullOrEmpty(text))
                        return text;
                }
                return "";
            }
        }

        /// <summary>
        /// Generic rule that receives the pairs of every market without a rule keyed by its code.
        /// </summary>
        private class DefaultPairRule : PairRuleBase
        {
            private List<string> elementIds = new List<string>();

            public override string RuleKey
            {
                get { return StringLookup.cpi(15590); }
            }

            public override string BaseUrl
            {
                get { return StringLookup.cpi(15606); }
            }

            public override List<string> ElementIds
            {
                get
                {
                    // The list is filled on the first read only, so repeated reads don't append
                    // the same id again.
                    if (elementIds.Count == 0)
                        elementIds.Add(StringLookup.cpi(15666));
                    return elementIds;
                }
            }

            public override void ApplyScripts(WebControl control)
            {
                base.ApplyScripts(control);
                JSObject page = (JSObject)control.ExecuteJavascriptWithResult(string.Format(StringLookup.cpi(14858), StringLookup.cpi(15696)));
                if (page != null)
                {
                    // items[0] throws if the array is empty. The exception surfaces in the
                    // DocumentReady catch.
                    JSValue[] items = (JSValue[])page[StringLookup.cpi(15712)];
                    page.Invoke(StringLookup.cpi(13448), items[0]);
                }
            }
        }

        private class MultiScriptRule : PairRuleBase
        {
            private List<string> elementIds = new List<string>();

            public override string RuleKey
            {
                get { return StringLookup.cpi(16146); }
            }

            public override string BaseUrl
            {
                get { return StringLookup.cpi(16176); }
            }

            public override List<string> ElementIds
            {
                get
                {
                    // Both ids are added in this order on the first read only. The base class
                    // looks them up in that same order.
                    if (elementIds.Count == 0)
                    {
                        // Two ids are registered, so two elements are looked up before the array
                        // step in ApplyScripts.
                        elementIds.Add(StringLookup.cpi(16248));
                        elementIds.Add(StringLookup.cpi(15666));
                    }
                    return elementIds;
                }
            }

            public override void ApplyScripts(WebControl control)
            {
                base.ApplyScripts(control);
                JSObject page = (JSObject)control.ExecuteJavascriptWithResult(string.Format(StringLookup.cpi(14858), StringLookup.cpi(15696)));
                if (page != null)
                {
                    // The second item is invoked before the first, and the array is read again
                    // after the first call, so the second call uses the array as it stands after
                    // the first.
                    JSValue[] secondItems = (JSValue[])page[StringLookup.cpi(15712)];
                    page.Invoke(StringLookup.cpi(13448), secondItems[1]);
                    JSValue[] firstItems = (JSValue[])page[StringLookup.cpi(15712)];
                    page.Invoke(StringLookup.cpi(13448), firstItems[0]);
                }
            }
        }

        /// <summary>
        /// ElementIds stays empty, so the base ApplyScripts does nothing for pages matched by this
        /// rule.
        /// </summary>
        private class FixedUrlPairRule : PairRuleBase
        {
            private List<string> elementIds = new List<string>();

            public override string RuleKey
            {
                get { return StringLookup.cpi(7336); }
            }

            public override string BaseUrl
            {
                get { return StringLookup.cpi(16278); }
            }

            public override List<string> ElementIds
            {
                get { return elementIds; }
            }

            /// <summary>
            /// This rule returns fixed texts for BTC/CNY and LTC/CNY without using BaseUrl.
            /// Any other registered pair gets "".
            /// </summary>
            public override string GetPairUrl(Market market, TradePair tradepair)
            {
                if (!PairsByMarket.ContainsKey(market.MarketCode))
                    return "";
                if (!PairsByMarket[market.MarketCode].Contains(tradepair))
                    return "";
                // Only two pairs have an address. Other registered pairs return "", so
                // ResolvePairUrl goes on to the next rule.
                if (tradepair.FirstCurrency == CurrencyType.BTC && tradepair.SecondCurrency == CurrencyType.CNY)
                    return StringLookup.cpi(16356);
                if (tradepair.FirstCurrency == CurrencyType.LTC && tradepair.SecondCurrency == CurrencyType.CNY)
                    return StringLookup.cpi(16490);
                return "";
            }
        }

        /// <summary>
        /// Also has an empty ElementIds list, so matched pages get no element scripts.
        /// </summary>
        private class SuffixedUrlPairRule : PairRuleBase
        {
            private List<string> elementIds = new List<string>();

            public override string RuleKey
            {
                get { return StringLookup.cpi(15248); }
            }

            public override string BaseUrl
            {
                get { return StringLookup.cpi(16622); }
            }

            public override List<string> ElementIds
            {
                get { return elementIds; }
            }

            /// <summary>
            /// Unlike FixedUrlPairRule, this rule builds the result as BaseUrl plus a per-pair
            /// suffix.
            /// </summary>
            public override string GetPairUrl(Market market, TradePair tradepair)
            {
                if (!PairsByMarket.ContainsKey(market.MarketCode))
                    return "";
                if (!PairsByMarket[market.MarketCode].Contains(tradepair))
                    return "";
                if (tradepair.FirstCurrency == CurrencyType.BTC && tradepair.SecondCurrency == CurrencyType.CNY)
                    return BaseUrl + StringLookup.cpi(480);
                if (tradepair.FirstCurrency == CurrencyType.LTC && tradepair.SecondCurrency == CurrencyType.CNY)
                    return BaseUrl + StringLookup.cpi(16726);
                return "";
            }
        }

        internal class HeaderResourceInterceptor : IResourceInterceptor
        {
            public ResourceResponse OnRequest(ResourceRequest request)
            {
                // The same header name and value are appended to each request. Returning null
                // supplies no replacement response, so the request proceeds.
                request.AppendExtraHeader(StringLookup.cpi(16732), StringLookup.cpi(16766));
                return null;
            }

            public bool OnFilterNavigation(NavigationRequest request)
            {
                // Returning false leaves every navigation unfiltered.
                return false;
            }
        }
    }
}
