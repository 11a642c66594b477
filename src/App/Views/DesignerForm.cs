/*
 * Builds a trading window over one MarketArea. Checking a market radio button gets that market's
 * IMarketAgent and selects it, then fills a panel with cached trade-pair toggle buttons and checks
 * the first one. OnViewLoad wires the panel mouse events, sets up the grids and the status column,
 * and starts a 500 ms timer; each tick refreshes fees, ticker, order book, trades, balances and
 * buy/sell totals. Many controls sit in object-typed fields and are cast at each use. The agent
 * counts as usable only when IsAgentAvailable finds an available login status.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Templates;
using BalanceViews;
using BtcJL.Common;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using Localization;
using MarketBrowser;
using MarketViews;
using MarketWebView;


namespace App.Views
{
    internal partial class DesignerForm : Form
    {
        #region fields
        /// <summary>
        /// Set in the constructor and passed on to the market grid and balance views, so those must
        /// be created after construction.
        /// </summary>
        private MarketArea marketArea;
        /// <summary>
        /// The currently selected agent; null until a market is chosen, and every refresh path
        /// checks it before use.
        /// </summary>
        private IMarketAgent marketAgent;
        private object depthChartWindow;
        private object pairWebForm;
        private object agentListView;
        private object marketGridView;
        /// <summary>
        /// This field, asksFirstRow and scrollOffset are all set back to zero whenever a different
        /// market is checked.
        /// </summary>
        private int bidsFirstRow;
        private int asksFirstRow;
        private int scrollOffset;
        private object refreshTimer;
        private object settingsDialog;
        /// <summary>
        /// The last value the wheel handler wrote to the pair panel's vertical scroll bar; each
        /// wheel step is added to this value, not to the bar's current position.
        /// </summary>
        private int pairScrollValue;
        /// <summary>
        /// One button per pair, kept across market switches, so a pair seen again reuses its button
        /// and its single CheckedChanged subscription.
        /// </summary>
        private IDictionary<TradePair, RadioButton> tradePairButtons;
        /// <summary>
        /// Starts at DateTime.MinValue, so it is earlier than any real refresh time.
        /// </summary>
        private DateTime lastRefreshTime;
        private StatusMessageHandler messageDialog;
        private object refreshOrdersDelegate;
        private TradePair selectedTradePair;
        private object marketAreaPresenter;
        private System.ComponentModel.IContainer components;
        private object defaultFocusControl;
        private object tickerSummaryLabel;
        private Label frozenSecondAmountLabel;
        private Label freeSecondAmountLabel;
        private object buyGroupBox;
        private object sellGroupBox;
        private Label secondCurrencyLabel;
        private object accountLabel;
        private object refreshOrdersButton;
        private object marketBarPanel;
        private Label buyableAmountLabel;
        private object tickerLinePanel;
        private object buyFeeLabel;
        private object control7;
        private Label buyTotalLabel;
        private object control8;
        private object buyButton;
        private object orderGrid;
        private Label frozenFirstAmountLabel;
        private Label freeFirstAmountLabel;
        private object control9;
        private object control10;
        private Label firstCurrencyLabel;
        private DataGridView tradesGrid;
        private object marketLabel;
        private object sellButton;
        private Label sellTotalLabel;
        private object control11;
        private object sellFeeLabel;
        private object control12;
        private Label sellableAmountLabel;
        private object control13;
        private object control14;
        private object control15;
        private RadioButton buyAutoToggle;
        private object buyManualToggle;
        private RadioButton sellAutoToggle;
        private object sellManualToggle;
        private object control16;
        private object control17;
        private object control18;
        private object control19;
        private object control20;
        private TextBox buyAmountInput;
        private TextBox buyPriceInput;
        private TextBox sellPriceInput;
        private TextBox sellAmountBox;
        private object viewTabs;
        private object tradingPage;
        private object marketGridPage;
        private object orderFilter;
        private object depthChartPage;
        private object control22;
        private object pairWebPage;
        private object balancePage;
        private object radBoxPanel;
        private object pairButtonPanel;
        private object control23;
        private DataGridView bidsGrid;
        private DataGridView asksGrid;
        private object control24;
        private object control25;
        private Label lastUpdatedLabel;
        private object control26;
        private Label statusLabel;
        private object control27;
        private object submitButton;
        private FlowLayoutPanel buttonPanel;
        private object toolTip;
        private object control28;
        private object control29;
        private object control30;
        private object control31;
        private object control32;
        private object control33;
        private object control34;
        private object control35;
        private object control36;
        private object control37;
        private object control38;
        private object control39;
        private object control40;
        private object control41;
        private object control42;
        private object control43;
        private object control44;
        private object control45;
        private object control46;
        private object control47;
        private object control48;
        private object control49;
        private object control50;
        private object control51;
        private object control52;
        private object control53;
        private object control54;
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DesignerForm(MarketArea area)
        {
            // Runs before the fields below are set and before InitializeComponent, so it cannot
            // rely on the dictionary, the designer controls or marketArea.
            RunStartup();
            tradePairButtons = new Dictionary<TradePair, RadioButton>();
            lastRefreshTime = DateTime.MinValue;
            InitializeComponent();
            // Assigned after InitializeComponent, so designer-time code cannot see the area yet.
            marketArea = area;
            // Both handlers are built once and held in fields, so the same delegate instances are
            // reused on every call.
            refreshOrdersDelegate = new MarketOrdersHandler(SetOrderGridSource);
            messageDialog = new StatusMessageHandler(ReportStatus);
        }
        #region event handler
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnMarketButtonChanged(object sender, EventArgs e)
        {
            IMarketAgent agent;
            TradePair pair;
            RadioButton radio = (RadioButton)sender;

            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked; this guard makes the switch run once, for the newly checked button.
            if (radio.Checked)
            {
                // The grids' scroll positions start from zero for the new market.
                bidsFirstRow = 0;
                asksFirstRow = 0;
                scrollOffset = 0;
                // The market code is the button's Name with its prefix removed; see GetMarketCode.
                agent = marketArea.GetMarketAgent( GetMarketCode((RadioButton)sender) );
                pair = null;
                // The agent is selected with no pair. The next call checks the market's first pair
                // button, which picks the pair through that button's CheckedChanged.
                SelectMarket(agent, pair);
                PopulateTradePairButtons(agent);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnViewLoad(object sender, EventArgs e)
        {
            TemplateButtonColumn statusColumn;
            string toolTipText;

            ((Control)radBoxPanel).MouseEnter += new EventHandler(NoOpHandler);
            ((Control)radBoxPanel).MouseLeave += new EventHandler(FocusDefaultControl);
            ((Control)pairButtonPanel).MouseWheel += new MouseEventHandler(OnMouseWheelScroll);
            // Builds the market buttons after the panel events are attached and before the grids
            // are set up.
            RebuildMarketButtons();
            ((DataGridView)bidsGrid).AutoGenerateColumns = false;
            ((DataGridView)asksGrid).AutoGenerateColumns = false;
            ((DataGridView)orderGrid).AutoGenerateColumns = false;
            ((DataGridView)tradesGrid).AutoGenerateColumns = false;

            // Turning off AutoGenerateColumns above means the grids show only their defined
            // columns, so this button column must be added by hand to appear in the order grid.
            statusColumn = new TemplateButtonColumn();
            statusColumn.Name = StringLookup.cpi(882);
            statusColumn.HeaderText = StringLookup.cpi(920);
            statusColumn.Text = StringLookup.cpi(928);
            statusColumn.Width = 70;
            ((DataGridView)orderGrid).Columns.Add(statusColumn);

            toolTipText = StringLookup.cpi(936);
            ((ToolTip)toolTip).SetToolTip(buyAutoToggle, toolTipText);
            ((ToolTip)toolTip).SetToolTip(sellAutoToggle, toolTipText);

            // A Windows Forms Timer ticks on the UI thread, so OnTimerTick can update controls
            // directly. At 500 ms it runs about twice a second for as long as the form lives.
            refreshTimer = new Timer();
            ((Timer)refreshTimer).Interval = 500;
            ((Timer)refreshTimer).Tick += new EventHandler(OnTimerTick);
            ((Timer)refreshTimer).Start();
            // The handler is attached to a static event, so it keeps this form reachable until
            // Dispose removes it.
            BtcJLContext.UserChanged += new EventHandler(OnUserChanged);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnUserChanged(object sender, EventArgs e)
        {
            // Runs whenever the user changes, because OnViewLoad subscribed it to the static
            // UserChanged event.
            RefreshControlStates();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnMouseWheelScroll(object sender, MouseEventArgs e)
        {
            ScrollProperties scroll = ((ScrollableControl)pairButtonPanel).VerticalScroll;
            int value;
            int direction;

            // Does nothing when the pair panel has no visible vertical scroll bar, which happens
            // when every pair button fits.
            if (!scroll.Visible) return;
            // Also ignores the wheel when the system scroll delta is 90 or less. The common value
            // of 120 passes this check.
            if (SystemInformation.MouseWheelScrollDelta <= 90) return;

            // Wheel up (positive Delta) scrolls toward the top. For example, pairScrollValue 50
            // with wheel up gives 50 - 30 = 20.
            direction = e.Delta > 0 ? -1 : 1;
            value = pairScrollValue + 30 * direction;
            // Clamps to the bar's range. For example, 20 with Minimum 0 stays 20, while 10 - 30 =
            // -20 becomes 0.
            if (value <= scroll.Minimum)
            {
                value = scroll.Minimum;
            }
            else if (value >= scroll.Maximum)
            {
                value = scroll.Maximum;
            }
            // Writing the clamped value to both the bar and the field keeps the next wheel step
            // starting from where this one ended.
            scroll.Value = value;
            pairScrollValue = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FocusDefaultControl(object sender, EventArgs e)
        {
            ((Control)defaultFocusControl).Focus();
        }
        /// <summary>
        /// Attached to the radio panel's MouseEnter, so entering the panel does nothing while
        /// leaving it moves focus to the default control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NoOpHandler(object sender, EventArgs e)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Each step reads the agent selected at tick time, so switching markets takes effect
            // on the next tick without restarting the timer.
            UpdateFeeLabels();
            ShowTickerSummary();
            RefreshOrderBook();
            RefreshTrades();
            UpdateBalances();
            UpdateBuyableAmount();
            UpdateBuyTotals();
            UpdateSellTotals();
        }
        #endregion
        #region util methods
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string MakeButtonName(string key)
        {
            // Prefixes the key with the same lookup string that CreateTradePairButton puts in
            // front of pair names, so GetMarketCode can strip it again.
            return (string)String.Concat(StringLookup.cpi(858), key);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetMarketCode(RadioButton radio)
        {
            // Relies on MakeButtonName prefixing Name with exactly two characters; a longer
            // prefix would leave part of it in the key.
            return (string)radio.Name.Substring(2);
        }
        #endregion
        #region methods
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateAgentList()
        {
            // The balance view exists only after InitializeAgentGrid has run; before then this
            // returns without doing anything.
            if (agentListView == null) return;

            // The balance view gets a one-element list holding the current agent, or null when no
            // market is selected.
            if (marketAgent != null)
            {
                ((MarketBalanceControl)agentListView).SetMarketAgents(new List<IMarketAgent>() { (IMarketAgent)marketAgent });
            }
            else
            {
                ((MarketBalanceControl)agentListView).SetMarketAgents(null);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddRefreshCounter(IMarketAgent agent, TradePair pair, int by)
        {
            // Adds by to the Depth, Trade and Ticker counters for the pair; it is a no-op unless
            // both the agent and the pair are non-null.
            if (agent == null || pair == null) return;

            agent.DataRefreshFlagCounterDic.AddCounterValue(pair, DataRefreshFlagCounterDic.FlagCounterType.Depth, by);
            agent.DataRefreshFlagCounterDic.AddCounterValue(pair, DataRefreshFlagCounterDic.FlagCounterType.Trade, by);
            agent.DataRefreshFlagCounterDic.AddCounterValue(pair, DataRefreshFlagCounterDic.FlagCounterType.Ticker, by);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateFeeLabels()
        {
            // A missing agent, an unavailable login or a null Market makes both fee labels show
            // the same placeholder text.
            if (!IsAgentAvailable() || ((IMarketAgent)marketAgent).Market == null)
            {
                ((Control)buyFeeLabel).Text = StringLookup.cpi(480);
                ((Control)sellFeeLabel).Text = StringLookup.cpi(480);
                return;
            }

            // Each side is labelled independently: a Percent rate type gets one suffix and any
            // other type gets a second. Buy and sell can therefore show different units.
            if (((IMarketAgent)marketAgent).MarketSetting.BuyFeeRateType.Equals(MarketSetting.FeeRateType.Percent))
            {
                ((Control)buyFeeLabel).Text = String.Concat(((IMarketAgent)marketAgent).MarketSetting.BuyFeeRate.ToString(), StringLookup.cpi(866));
            }
            else
            {
                ((Control)buyFeeLabel).Text = String.Concat(((IMarketAgent)marketAgent).MarketSetting.BuyFeeRate.ToString(), StringLookup.cpi(874));
            }

            if (((IMarketAgent)marketAgent).MarketSetting.SellFeeRateType.Equals(MarketSetting.FeeRateType.Percent))
            {
                ((Control)sellFeeLabel).Text = String.Concat(((IMarketAgent)marketAgent).MarketSetting.SellFeeRate.ToString(), StringLookup.cpi(866));
            }
            else
            {
                ((Control)sellFeeLabel).Text = String.Concat(((IMarketAgent)marketAgent).MarketSetting.SellFeeRate.ToString(), StringLookup.cpi(874));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializePairWebForm()
        {
            // Setting TopLevel to false is what lets a Form be added to another control's
            // Controls; WinForms rejects a top-level control there. Show is still needed, because
            // a child form stays hidden until shown.
            pairWebForm = new BrowserForm();
            ((Form)pairWebForm).TopLevel = false;
            ((Form)pairWebForm).Dock = DockStyle.Fill;
            ((Form)pairWebForm).FormBorderStyle = FormBorderStyle.None;
            ((Form)pairWebForm).Show();
            ((Control)pairWebPage).Controls.Add((Control)pairWebForm);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeDepthChart()
        {
            // Hosted in the depth chart tab in the same way as the pair browser: a borderless,
            // non-top-level form docked to fill the page.
            depthChartWindow = new MarketWindow();
            ((Form)depthChartWindow).TopLevel = false;
            ((Form)depthChartWindow).Dock = DockStyle.Fill;
            ((Form)depthChartWindow).FormBorderStyle = FormBorderStyle.None;
            ((Form)depthChartWindow).Show();
            ((Control)depthChartPage).Controls.Add((Control)depthChartWindow);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeMarketGrid()
        {
            // Needs marketArea, so it must run after the constructor has assigned it.
            marketGridView = new MarketGridControl(marketArea);
            ((Control)marketGridView).Dock = DockStyle.Fill;
            ((Control)marketGridPage).Controls.Add((Control)marketGridView);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeAgentGrid()
        {
            // Built with the market area and a null second argument; UpdateAgentList later
            // supplies the agent list.
            agentListView = new MarketBalanceControl((MarketArea)marketArea, null);
            ((Control)agentListView).Dock = DockStyle.Fill;
            ((Control)balancePage).Controls.Add((Control)agentListView);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadioButton CreateTradePairButton(TradePair pair)
        {
            RadioButton button;
            RadioButton existing;

            // Only the first request for a pair creates and sets up a button, including its
            // CheckedChanged subscription; later requests return the cached one.
            if (!tradePairButtons.ContainsKey(pair))
            {
                button = new RadioButton();
                button.CheckedChanged += new EventHandler(OnPairButtonChanged);
                button.Text = pair.ToString();
                // Button appearance makes each radio button look like a flat toggle that turns
                // SkyBlue while checked.
                button.Appearance = Appearance.Button;
                button.FlatAppearance.CheckedBackColor = Color.SkyBlue;
                button.FlatAppearance.MouseOverBackColor = Color.SkyBlue;
                button.BackColor = Color.White;
                button.Width = 65;
                // Name carries the same prefix that MakeButtonName adds to a key.
                button.Name = String.Concat(StringLookup.cpi(858), pair.ToString());
                button.FlatStyle = FlatStyle.Flat;
                button.TextAlign = ContentAlignment.MiddleCenter;
                tradePairButtons.Add(pair, button);
            }
            existing = tradePairButtons[pair];
            // Unchecking on every return means a later Checked = true always changes state. If the
            // button was checked, this also raises CheckedChanged.
            existing.Checked = false;
            return existing;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PopulateTradePairButtons(IMarketAgent agent)
        {
            RadioButton firstButton;
            IList<TradePair> pairs;
            RadioButton button;
            int padding, rowHeight;
            double pairsPerRow;
            int rows;

            ((Control)pairButtonPanel).Controls.Clear();
            if (agent == null)
            {
                return;
            }

            firstButton = null;
            pairs = agent.SupportedTradePairs;
            using (IEnumerator<TradePair> enumerator = pairs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    TradePair pair = enumerator.Current;
                    // Both calls return the same cached button for this pair, so the button added
                    // to the panel is the one remembered as firstButton.
                    button = CreateTradePairButton(pair);
                    ((Control)pairButtonPanel).Controls.Add(CreateTradePairButton(pair));
                    if (firstButton == null)
                    {
                        firstButton = button;
                    }
                }
            }
            padding = 20;
            rowHeight = 30;
            pairsPerRow = 7.0;
            // The panel height follows 7 pairs per row, capped at 3 rows. For example, 10 pairs
            // give ceil(1.43) = 2 rows, so 2 * 30 + 20 = 80 pixels. 25 pairs would need 4 rows but
            // get 3, so 110.
            rows = Math.Min(3, (int)Math.Ceiling(pairs.Count / pairsPerRow));
            ((Control)radBoxPanel).Height = rows * rowHeight + padding;
            // Checked is set after every button is added; since each one was just unchecked, this
            // always raises CheckedChanged for the first pair. A market without pairs checks none.
            if (firstButton != null)
            {
                firstButton.Checked = true;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetLayout()
        {
            if (IsAgentAvailable())
            {
                // With an available agent, the orders are requested again through the event-style
                // handler, called with null sender and args.
                RequestOrderRefresh(null, null);
            }
            else
            {
                ((DataGridView)orderGrid).DataSource = null;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsAgentAvailable()
        {
            // The checks run in order and stop early, so a null agent or a null login status gives
            // false without throwing.
            return marketAgent != null && ((IMarketAgent)marketAgent).StatusOfLogin != null && ((IMarketAgent)marketAgent).StatusOfLogin.Available;
        }
        #endregion
    }
}
