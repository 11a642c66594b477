/*
 * Main window. It builds a trading area that holds one agent per listed market, starts that area
 * on a pool thread once the form is shown, and creates each tab's view only the first time its tab
 * is selected. Every view receives the same MarketArea, so all of them work on one shared set of
 * agents. Calls from worker threads (status text, the verification dialog, the wait dialog) are
 * moved onto the UI thread with Invoke. Closing the form stops the area and whichever views exist,
 * then exits the application. New windows and downloads from the embedded web control are sent to
 * the system browser.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Awesomium.Core;
using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.MarketEngines.ValidNum;

namespace MarketTrading
{
    internal partial class MarketForm : Form, IValidNumViewer
    {
        /// <summary>
        /// Base address for the embedded page. Load appends a path to it to set the browser source.
        /// </summary>
        public static string WebBaseUrl;
        /// <summary>
        /// Static, so it applies to every MarketForm in the process. Once set, later FormClosing
        /// events skip the shutdown sequence.
        /// </summary>
        public static bool closingConfirmed;

        private delegate void MessageAction(string msg);

        /// <summary>
        /// Delegate that SetStatus runs on the UI thread.
        /// </summary>
        private MessageAction statusCallback;

        /// <summary>
        /// Shared by every view and agent. It is created in Load and started from Shown.
        /// </summary>
        private MarketArea tradeArea;
        /// <summary>
        /// Each view field stays null until its tab is first selected. FormClosing and
        /// WaitForTradeSettingStarted rely on that null check.
        /// </summary>
        private Trading.MarketControlForm ucTradeSetting;
        private TradeUi.MarketTradeForm ucMarketTrade;
        private BalanceViews.MarketBalanceControl ucMarketBalance;
        private App.Views.DesignerForm ucDesigner;
        private MarketViews.MarketGridControl ucMarketGrid;
        private Button btnLogin;

        static MarketForm()
        {
            // The static fields below are read through the string lookup, so the strings must be
            // loaded before them.
            Services.Startup.EnsureStringsLoaded();
            WebBaseUrl = Localization.StringLookup.cpi(21644);
            closingConfirmed = false;
        }

        public MarketForm()
        {
            // Repeated here as well as in the static constructor, so lookups in this constructor
            // and in InitializeComponent find the strings loaded.
            Services.Startup.EnsureStringsLoaded();

            WebConfig webConfig = WebCore.Configuration;
            // The plugins path is built from the application base directory. It does not depend on
            // the working directory.
            webConfig.PluginsPath =
                System.AppDomain.CurrentDomain.BaseDirectory + Localization.StringLookup.cpi(21492);
            // The core is configured and initialized before InitializeComponent builds the
            // WebControl. The settings are therefore in place before that control exists.
            WebCore.Initialize(webConfig, false);

            InitializeComponent();

            browser.ShowCreatedWebView += new ShowCreatedWebViewEventHandler(browser_ShowCreatedWebView);
            WebCore.Download += new DownloadEventHandler(WebCore_Download);
        }

        public void SetStatus(String msg)
        {
            // Invoke blocks the calling thread until the UI thread has run the callback. A worker
            // thread can call this directly.
            this.Invoke(statusCallback, new object[] { msg });
        }

        private void MarketForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Application.Exit below raises FormClosing again for open forms. This flag keeps the
            // shutdown from running a second time.
            if (closingConfirmed)
            {
                return;
            }

            closingConfirmed = true;
            MarketArea.IsMainFrameClosed = true;

            if (tradeArea != null)
            {
                // The rate-refresh stop flag is set before Stop is called.
                tradeArea.RefreshRateStopFlag = true;
                tradeArea.Stop(false);
            }
            if (ucTradeSetting != null)
            {
                // Each view is stopped only if its tab was ever opened, because views are created
                // lazily.
                ucTradeSetting.Close();
            }
            if (ucMarketTrade != null)
            {
                ucMarketTrade.Close();
            }
            if (ucDesigner != null)
            {
                ucDesigner.Close();
            }
            if (ucMarketGrid != null)
            {
                ucMarketGrid.StopRefresh();
            }
            if (ucMarketBalance != null)
            {
                ucMarketBalance.StopRefresh();
            }

            Application.Exit();
        }

        private void nbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The views are created lazily. The trade view is the only one that reloads its market
            // on every visit, including the first visit right after it is created. The web and
            // notice tabs need no work here.
            if (this.nbcMain.SelectedTab == this.tabPageTrade)
            {
                if (ucMarketTrade == null)
                {
                    MarketTradeViewShow();
                }
                ucMarketTrade.ReloadMarket();
            }
            else if (this.nbcMain.SelectedTab == this.tabPageDesigner)
            {
                if (ucDesigner == null)
                {
                    DesignerViewShow();
                }
            }
            else if (this.nbcMain.SelectedTab == this.tabPageBalance)
            {
                if (ucMarketBalance == null)
                {
                    MarketBalanceViewShow();
                }
            }
            else if (this.nbcMain.SelectedTab == this.tabPageControl)
            {
                if (ucTradeSetting == null)
                {
                    MarketSettingViewShow();
                }
            }
            else if (this.nbcMain.SelectedTab == this.tabPageGrid)
            {
                if (ucMarketGrid == null)
                {
                    MarketGridViewShow();
                }
            }
        }

        public bool ShowValidWinAndDoValid(IValidNumHandle frm, out string msg)
        {
            bool rst = false;
            msg = "";
            string msgTmp = "";

            // The dialog must be created and shown on the UI thread. An out parameter cannot be
            // used inside a lambda, so the results go through locals that are copied out after
            // Invoke returns.
            this.Invoke(new MethodInvoker(() =>
            {
                ValidNumFrame validWin = new ValidNumFrame(frm, frm.Market.MarketCode + Localization.StringLookup.cpi(22954));
                validWin.ShowDialog();
                rst = validWin.ValidRst;
                msgTmp = validWin.ValidMsg;
                // ShowDialog does not dispose the form when it closes, so the dialog is disposed
                // here.
                validWin.Dispose();
            }));

            msg = msgTmp;
            return rst;
        }

        private void MarketForm_Load(object sender, EventArgs e)
        {
            browser.Source = new Uri(WebBaseUrl + Localization.StringLookup.cpi(21530));

            // The button is added to the form, not to a tab page, and brought to the front. It
            // therefore floats over the tab strip on every tab.
            btnLogin = new Button();
            btnLogin.Name = Localization.StringLookup.cpi(21556);
            btnLogin.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnLogin.Top = 6;
            // The button sits 182 px in from the form's right edge. With a width of 149 this
            // leaves 33 px on the right. The Right anchor keeps it there when the form is resized.
            btnLogin.Left = this.Width - 182;
            btnLogin.Width = 149;
            btnLogin.Height = 34;
            btnLogin.Text = Localization.StringLookup.cpi(21596);
            btnLogin.BackColor = System.Drawing.Color.LightGreen;
            btnLogin.TextAlign = ContentAlignment.MiddleCenter;
            btnLogin.Click += new EventHandler(btnLogin_Click);
            this.Controls.Add(btnLogin);
            btnLogin.BringToFront();

            // The spare pages are built by the designer but removed here before the form is first
            // shown.
            this.nbcMain.TabPages.Remove(this.tabPageSpare2);
            this.nbcMain.TabPages.Remove(this.tabPageSpare3);
            this.nbcMain.TabPages.Remove(this.tabPageSpare1);

            // The agents must exist before the user-change handler is hooked up, because
            // ApplyUserContext walks the agent list.
            AddAllMarketAgent();

            BtcJLContext.UserChanged += new EventHandler(OnUserChanged);

            // This runs after btnLogin is created, so ShowUserName does not take its early return.
            ShowUserName();
        }

        private void MarketForm_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so tradeArea is already filled. Starting it on a pool thread
            // keeps the UI responsive while the area starts.
            System.Threading.ThreadPool.QueueUserWorkItem(
                new System.Threading.WaitCallback(
                StartTradeArea_DoWork));
        }

        private void tabPageTrade_Enter(object sender, EventArgs e)
        {
        }

        private void OnUserChanged(object sender, EventArgs e)
        {
            ShowUserName();
            // Re-binds every agent to the new user's account and settings.
            ApplyUserContext(BtcJLContext.CurUser);
        }

        private void browser_ShowCreatedWebView(object sender, ShowCreatedWebViewEventArgs e)
        {
            // Windows that the page asks to open are passed to the default system browser instead
            // of being shown inside the form.
            if (IsWebAddress(e.TargetURL))
            {
                Process.Start(e.TargetURL.ToString());
            }
        }

        private void WebCore_Download(object sender, DownloadEventArgs e)
        {
            // Downloads are also handed to the system browser, not saved by the web core.
            if (IsWebAddress(e.Url))
            {
                Process.Start(e.Url.ToString());
            }
        }

        private static bool IsWebAddress(Uri url)
        {
            return url != null && url.IsAbsoluteUri
                && (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps);
        }

        private void ShowUserName()
        {
            // Returns if the button has not been created yet, which happens in Load.
            if (this.btnLogin == null)
            {
                return;
            }

            if (!BtcJLContext.HadLogined)
            {
                this.btnLogin.Text = Localization.StringLookup.cpi(21596);
                this.btnLogin.Enabled = true;
            }
            else
            {
                // A logged-in user sees their id on the button, and the button is disabled so it
                // cannot start another login.
                this.btnLogin.Text = BtcJLContext.CurUser.UserId;
                this.btnLogin.Enabled = false;
            }
        }

        public void ApplyUserContext(UserInfo user)
        {
            // A user change before AddAllMarketAgent has run leaves the agents untouched.
            if (tradeArea == null || tradeArea.MarketAgentList == null)
            {
                return;
            }

            foreach (IMarketAgent agent in tradeArea.MarketAgentList)
            {
                Market market = agent.Market;
                string marketCode = market.MarketCode;
                // Each agent keeps its own Market. Only the account and setting are swapped for
                // the given user's cached entries.
                MarketAccount mAccount = MarketAccountDS.GetMarketAccountFromCache(
                    marketCode, user.UserId);
                mAccount.User = user;

                MarketSetting msetting = MarketSettingDS.GetMarketSettingFromCache(
                   marketCode, user.UserId
                  );

                agent.SetMarketContext(tradeArea,
                    market, mAccount, msetting);
            }
        }

        private IMarketAgent CreateMarketAgent(string marketCode)
        {
            Market market = MarketDS.GetMarketFromCache(marketCode);
            // Account and setting are looked up for whoever is the current user at creation time.
            MarketAccount marketAccount = MarketAccountDS.GetMarketAccountFromCache(
                marketCode, BtcJLContext.CurUser.UserId);

            marketAccount.User = BtcJLContext.CurUser;

            MarketSetting marketSetting = MarketSettingDS.GetMarketSettingFromCache(
                    marketCode, BtcJLContext.CurUser.UserId);

            // This form, the class's IValidNumViewer implementation, is passed in as the last
            // argument, together with the shared area.
            return MarketAgentFactory.NewMarketAgent(market, marketAccount, marketSetting
                , tradeArea, this);
        }

        private void AddAllMarketAgent()
        {
            // tradeArea has to be assigned before the CreateMarketAgent calls, because each call
            // passes it to the factory.
            tradeArea = new MarketArea();

            // Ten agents are added in this fixed order, one per market code.
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(7336)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(15248)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(15144)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(21510)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(15264)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(14832)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(15510)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(14922)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(16092)));
            tradeArea.AddMarketAgent(CreateMarketAgent(Localization.StringLookup.cpi(15074)));

            // The rate-refresh thread starts here, in Load. The area itself is started later, from
            // Shown.
            tradeArea.ThreadRefreshRmbUsdRate.Start();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Login2.ConfirmDialog topForm = new Login2.ConfirmDialog(this);
            // The dialog is modal, and ShowDialog does not dispose it, so it is disposed once it
            // closes.
            topForm.ShowDialog();
            topForm.Dispose();
        }

        private void MarketSettingViewShow()
        {
            ucTradeSetting = new Trading.MarketControlForm(tradeArea);

            // A Form can only be added to another control's Controls after TopLevel is turned off.
            // With its border removed and Dock set to Fill, it fills the tab page.
            ucTradeSetting.TopLevel = false;
            ucTradeSetting.Dock = DockStyle.Fill;
            ucTradeSetting.FormBorderStyle = FormBorderStyle.None;
            ucTradeSetting.Show();

            this.tabPageControl.Controls.Add(ucTradeSetting);
        }

        private void MarketTradeViewShow()
        {
            ucMarketTrade = new TradeUi.MarketTradeForm(tradeArea);

            ucMarketTrade.TopLevel = false;
            ucMarketTrade.Dock = DockStyle.Fill;
            ucMarketTrade.FormBorderStyle = FormBorderStyle.None;
            ucMarketTrade.Show();

            this.tabPageTrade.Controls.Add(ucMarketTrade);
        }

        private void DesignerViewShow()
        {
            ucDesigner = new App.Views.DesignerForm(tradeArea);

            ucDesigner.TopLevel = false;
            ucDesigner.Dock = DockStyle.Fill;
            ucDesigner.FormBorderStyle = FormBorderStyle.None;
            ucDesigner.Show();

            this.tabPageDesigner.Controls.Add(ucDesigner);
        }

        private void MarketGridViewShow()
        {
            // The grid and balance views are plain controls, so docking them is enough.
            ucMarketGrid = new MarketViews.MarketGridControl(tradeArea);
            ucMarketGrid.Dock = DockStyle.Fill;

            this.tabPageGrid.Controls.Add(ucMarketGrid);
        }

        private void MarketBalanceViewShow()
        {
            ucMarketBalance = new BalanceViews.MarketBalanceControl(tradeArea, tradeArea.MarketAgentList);
            ucMarketBalance.Dock = DockStyle.Fill;

            this.tabPageBalance.Controls.Add(ucMarketBalance);
        }

        public void ShowWaitDialog()
        {
            // Invoke blocks the caller until the modal wait dialog closes.
            this.Invoke(new MethodInvoker(delegate()
            {
                Notifications.WaitDialog waitDialog = new Notifications.WaitDialog(
                        new EventHandler<EventArgs>(
                        WaitForTradeSettingStarted), 30, Localization.StringLookup.cpi(21614), false, false);

                waitDialog.ShowDialog(this);
            }));
        }

        private void WaitForTradeSettingStarted(object sender, EventArgs e)
        {
            // Polls every 500 ms until the settings view exists and reports HasStarted. That view
            // is created only when its tab is first selected, so the loop keeps waiting until
            // then.
            while (this.ucTradeSetting == null || !this.ucTradeSetting.HasStarted)
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        private void StartTradeArea_DoWork(object state)
        {
            // The thread-pool state argument is not used.
            tradeArea.Start();
        }
    }
}
