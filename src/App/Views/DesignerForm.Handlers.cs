/*
 * Event handlers for the designer form: grid clicks, scrolls, input edits, trade-pair radio
 * buttons, tab switches and closing. The current market is held in the shared fields marketAgent
 * and selectedTradePair, which SelectMarket sets; it then rebinds the pair panel, refreshes the
 * agent list and control states, and forces a timer tick. The agent grid, market grid, pair web
 * form and depth chart are created lazily in UpdateLayoutState the first time their tab is shown,
 * so any handler that touches them checks for null first. Depth-grid clicks and the ask and bid
 * refresh handlers fill the buy and sell price boxes from the agent's market depth.
 */
namespace App.Views
{
    internal partial class DesignerForm : System.Windows.Forms.Form
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void HandleOrderGridCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            System.Windows.Forms.DataGridView grid = (System.Windows.Forms.DataGridView)this.orderGrid;
            System.Windows.Forms.DataGridViewTextBoxCell typeCell;
            System.Windows.Forms.DataGridViewTextBoxCell idCell;
            string type, orderId;
            BtcJL.MarketEngines.Model.MarketOrder selected;
            BtcJL.MarketEngines.Model.MarketOrder order;

            // Header clicks report index -1; returning here also keeps the Columns and Rows
            // indexers below in range.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            // Clicks in any column other than the one named by lookup 882 are ignored, even within
            // a valid row.
            if (!string.Equals(grid.Columns[e.ColumnIndex].Name, Localization.StringLookup.GetString(882)))
            {
                return;
            }

            // Both cells are looked up by column name rather than position, and the casts require
            // them to be text-box cells.
            typeCell = (System.Windows.Forms.DataGridViewTextBoxCell)grid.Rows[e.RowIndex].Cells[Localization.StringLookup.GetString(1706)];

            idCell = (System.Windows.Forms.DataGridViewTextBoxCell)grid.Rows[e.RowIndex].Cells[Localization.StringLookup.GetString(1766)];

            // An empty cell has a null Value, and the ToString calls below would throw on it.
            if (typeCell.Value == null || idCell.Value == null)
            {
                return;
            }

            type = typeCell.Value.ToString();

            // Only rows whose type equals one of the two lookup strings (1738 or 1750) go on;
            // every other type is skipped.
            if (!type.Equals(Localization.StringLookup.GetString(1738)) && !type.Equals(Localization.StringLookup.GetString(1750)))
            {
                return;
            }

            orderId = idCell.Value.ToString();

            if (string.IsNullOrEmpty(orderId))
            {
                return;
            }

            // The trade pair comes from the CurrentRow's bound item rather than from e.RowIndex,
            // and the cast requires the grid to be bound to MarketOrder objects.
            selected = (BtcJL.MarketEngines.Model.MarketOrder)grid.CurrentRow.DataBoundItem;

            // A fresh order is sent rather than the bound one, so it carries only the id, the pair
            // and the type set below.
            order = new BtcJL.MarketEngines.Model.MarketOrder();

            order.OrderId = orderId;

            order.TradePair = selected.TradePair;

            order.Type = Localization.StringLookup.GetString(1206);

            // ExecuteOrder receives the order as its state argument and runs off the UI thread, so
            // the click returns at once.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.ExecuteOrder), order);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnAsksGridScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Only the latest first-visible-row value from the asks grid is kept; nothing else
            // happens on scroll.
            this.asksFirstRow = e.NewValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBidsGridScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            this.bidsFirstRow = e.NewValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBuyInputChanged(object sender, System.EventArgs e)
        {
            // The buyable amount is recalculated before the buy totals. A sell edit, by contrast,
            // refreshes only the sell totals.
            this.UpdateBuyableAmount();

            this.UpdateBuyTotals();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnSellInputChanged(object sender, System.EventArgs e)
        {
            this.UpdateSellTotals();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnAskDepthCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            BtcJL.MarketEngines.Model.MarketDepthUnit unit;

            if (e.RowIndex < 0)
            {
                return;
            }

            // Clicking an ask copies its price into the buy box and switches buy pricing to
            // manual. Because RefreshAskPrice fills the box only when it is empty, the clicked
            // price then stays in place.
            unit = (BtcJL.MarketEngines.Model.MarketDepthUnit)((System.Windows.Forms.DataGridView)this.asksGrid).CurrentRow.DataBoundItem;

            // A row with no bound item leaves the buy inputs untouched.
            if (unit == null)
            {
                return;
            }

            this.SetControlText(this.buyPriceInput, unit.PriceString);

            this.SetRadioChecked(this.buyManualToggle, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBidDepthCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            BtcJL.MarketEngines.Model.MarketDepthUnit unit;

            if (e.RowIndex < 0)
            {
                return;
            }

            // The mirror of the ask click: a bid's price goes to the sell box and sell pricing
            // switches to manual.
            unit = (BtcJL.MarketEngines.Model.MarketDepthUnit)((System.Windows.Forms.DataGridView)this.bidsGrid).CurrentRow.DataBoundItem;

            if (unit == null)
            {
                return;
            }

            this.SetControlText(this.sellPriceInput, unit.PriceString);

            this.SetRadioChecked(this.sellManualToggle, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnPairButtonChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.RadioButton radio;

            if (sender == null)
            {
                return;
            }

            radio = (System.Windows.Forms.RadioButton)sender;

            // When the selection moves, the button that turns off also raises a change. Only the
            // button now checked acts, so one switch calls SelectMarket once.
            if (radio.Checked)
            {
                // The current agent is kept and only the pair changes; the button's text must be
                // in a form that TradePair.FromString accepts.
                this.SelectMarket((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent, BtcJL.MarketEngines.Model.TradePair.FromString(radio.Text));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SelectMarket(BtcJL.MarketEngines.MarketAgent.IMarketAgent agent, BtcJL.MarketEngines.Model.TradePair tradePair)
        {
            // The old pair's counter has to be released before the fields are overwritten, because
            // these fields are the only record of it. On the first selection, or with a null agent
            // or pair, no counter changes.
            if (this.marketAgent != null && this.selectedTradePair != null)
            {
                this.AddRefreshCounter((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent, (BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair, -1);
            }

            if (agent != null && tradePair != null)
            {
                this.AddRefreshCounter(agent, tradePair, 1);
            }

            // The fields are assigned only after the counters are adjusted, and before the calls
            // below, which read them.
            this.marketAgent = agent;

            this.selectedTradePair = tradePair;

            this.ResetLayout();

            this.RebindMarketMonitor();

            this.UpdateAgentList();

            this.RefreshControlStates();

            // The tick handler is called directly with null sender and arguments, so fresh data is
            // requested without waiting for the timer.
            this.OnTimerTick(null, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RebindMarketMonitor()
        {
            BtcJL.MarketEngines.Model.Market market;

            // pairWebForm stays null until its tab has been opened once. UpdateLayoutState rebinds
            // it then.
            if (this.pairWebForm == null)
            {
                return;
            }

            // With no agent, the panel is bound to a null market, clearing it.
            if (this.marketAgent != null)
            {
                market = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market;
            }
            else
            {
                market = null;
            }

            this.SelectTradePair(this.pairWebForm, market, this.selectedTradePair);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool HasAccountInfo()
        {
            // Dereferences marketAgent without a check, so callers test marketAgent for null
            // first.
            return ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).IsMarketHasAccountInfo();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RefreshControlStates()
        {
            string message;

            // Buy and sell need a pair plus an agent with account info; submit needs only an
            // agent. The && short-circuit keeps HasAccountInfo from running on a null agent.
            this.SetControlEnabled(this.buyButton, this.selectedTradePair != null && this.marketAgent != null && this.HasAccountInfo());

            this.SetControlEnabled(this.sellButton, this.selectedTradePair != null && this.marketAgent != null && this.HasAccountInfo());

            this.SetControlEnabled(this.submitButton, this.marketAgent != null);

            // Both trade buttons share one enable condition, so the buy button's state is read
            // back to choose colors for both. When enabled they are red or green with white text;
            // otherwise they use the default colors.
            this.SetBackColor(this.buyButton, this.IsControlEnabled(this.buyButton) ? this.GetRedColor() : this.GetDefaultBackColor());

            this.SetBackColor(this.sellButton, this.IsControlEnabled(this.buyButton) ? this.GetGreenColor() : this.GetDefaultBackColor());

            this.SetForeColor(this.buyButton, this.IsControlEnabled(this.buyButton) ? this.GetWhiteColor() : this.GetDefaultForeColor());

            this.SetForeColor(this.sellButton, this.IsControlEnabled(this.buyButton) ? this.GetWhiteColor() : this.GetDefaultForeColor());

            // An agent lacking account info gets a warning tooltip (lookup 1790 with the market
            // name) on both labels and a yellow submit button. Otherwise the tooltips are cleared
            // and the color is reset.
            if (this.marketAgent != null && !this.HasAccountInfo())
            {
                message = string.Format(Localization.StringLookup.GetString(1790), ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market.MarketName);

                this.SetToolTipText(this.toolTip, this.accountLabel, message);

                this.SetToolTipText(this.toolTip, this.marketLabel, message);

                this.SetBackColor(this.submitButton, this.GetYellowColor());
            }
            else
            {
                this.SetToolTipText(this.toolTip, this.accountLabel, string.Empty);

                this.SetToolTipText(this.toolTip, this.marketLabel, string.Empty);

                this.SetBackColor(this.submitButton, this.GetDefaultBackColor());
            }

            // Submit's enabled state is set again here along with its text. With no agent it is
            // disabled and shows lookup 1924; otherwise it is enabled and shows the market name
            // formatted into lookup 1904.
            if (this.marketAgent == null)
            {
                this.SetControlEnabled(this.submitButton, false);

                this.SetControlText(this.submitButton, Localization.StringLookup.GetString(1924));

                return;
            }

            this.SetControlEnabled(this.submitButton, true);

            this.SetControlText(this.submitButton, string.Format(Localization.StringLookup.GetString(1904), ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market.MarketName));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReleaseResources(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The refresh timer is stopped first, followed by a 50 ms pause. Only then are the
            // grid refreshes stopped and the child windows closed. Each of those panes is
            // null-checked because its tab may never have been opened.
            this.StopTimer(this.refreshTimer);

            System.Threading.Thread.Sleep(50);

            if (this.marketGridView != null)
            {
                this.StopMarketGridRefresh(this.marketGridView);
            }

            if (this.agentListView != null)
            {
                this.StopBalanceRefresh(this.agentListView);
            }

            if (this.depthChartWindow != null)
            {
                this.CloseForm(this.depthChartWindow);
            }

            if (this.pairWebForm != null)
            {
                this.CloseForm(this.pairWebForm);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void FocusPairPanel(object sender, System.EventArgs e)
        {
            this.FocusControl(this.pairButtonPanel);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void HandleIgnoredEvent(object sender, System.EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void LoadMarketContext(object sender, System.EventArgs e)
        {
            string marketCode;
            BtcJL.MarketEngines.Model.MarketAccount account;
            BtcJL.MarketEngines.Model.MarketSetting setting;

            if (this.marketAreaPresenter == null)
            {
                this.marketAreaPresenter = new MarketSettingsUi.MarketPanel((BtcJL.MarketEngines.TradeMgmt.MarketArea)this.marketArea);
            }

            if (this.settingsDialog == null)
            {
                this.settingsDialog = new Dialogs.MainForm();

                this.AddChildControl(this.GetChildControls(this.settingsDialog), this.marketAreaPresenter);
            }

            // Without an agent, the presenter and dialog are still created, but nothing is filled
            // in or shown.
            if (this.marketAgent == null)
            {
                return;
            }

            this.SetControlText(this.settingsDialog, Localization.StringLookup.GetString(1936) + this.marketAgent.Market.MarketName);

            marketCode = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market.MarketCode;

            // The account and the settings are both read from caches keyed by the market code and
            // the current user's id.
            account = BtcJL.Business.MarketAccountDS.GetMarketAccountFromCache(marketCode, BtcJL.Common.BtcJLContext.CurUser.UserId);

            setting = BtcJL.Business.MarketSettingDS.GetMarketSettingFromCache(marketCode, BtcJL.Common.BtcJLContext.CurUser.UserId);

            this.PopulateSettingsPanel(this.marketAreaPresenter, this.marketAgent.Market, account, setting);

            this.ShowFormDialog(this.settingsDialog);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnPairPanelScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Only the pair panel's latest scroll value is stored.
            this.pairScrollValue = e.NewValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void HandleIdleEvent(object sender, System.EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateLayoutState(object sender, System.EventArgs e)
        {
            object selectedTab = this.GetSelectedTab(this.viewTabs);

            if (selectedTab == this.balancePage)
            {
                if (this.agentListView == null)
                {
                    this.InitializeAgentGrid();

                    // A newly built agent grid is filled at once rather than waiting for the next
                    // market change.
                    this.UpdateAgentList();
                }
            }
            else if (selectedTab == this.marketGridPage)
            {
                if (this.marketGridView == null)
                {
                    this.InitializeMarketGrid();
                }
            }
            else if (selectedTab == this.pairWebPage)
            {
                // RebindMarketMonitor returns early while pairWebForm is null, so a market chosen
                // before this tab was first opened is applied to the panel here.
                if (this.pairWebForm == null)
                {
                    this.InitializePairWebForm();

                    this.RebindMarketMonitor();
                }
            }
            else if (selectedTab == this.depthChartPage)
            {
                if (this.depthChartWindow == null)
                {
                    this.InitializeDepthChart();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdatePriceDifference(System.Windows.Forms.Label amountLabel, System.Windows.Forms.Label unitLabel, System.Windows.Forms.TextBox target)
        {
            double divisor;
            double amount;
            double result;
            string unit;

            // A blank label leaves target unchanged.
            if (string.IsNullOrEmpty(amountLabel.Text.Trim()))
            {
                return;
            }

            divisor = 1d;

            unit = unitLabel.Text;

            if (unit != null)
            {
                if (string.Equals(unit, Localization.StringLookup.GetString(1954)))
                {
                    divisor = 2d;
                }
                else if (string.Equals(unit, Localization.StringLookup.GetString(1964)))
                {
                    divisor = 3d;
                }
                else if (string.Equals(unit, Localization.StringLookup.GetString(1974)))
                {
                    divisor = 4d;
                }
                else if (string.Equals(unit, Localization.StringLookup.GetString(1984)))
                {
                    divisor = 5d;
                }
            }

            amount = 0d;

            result = 0d;

            // Parsing uses the current culture, as does the ToString below, so the decimal
            // separator follows the user's settings. Text that does not parse leaves target
            // unchanged.
            if (!double.TryParse(amountLabel.Text.Trim(), out amount))
            {
                return;
            }

            // Written as !(amount > 0) so that zero, negative values and a parsed NaN are all
            // rejected, since every comparison with NaN is false.
            if (!(amount > 0d))
            {
                return;
            }

            result = amount / divisor;

            target.Text = System.Math.Round(result, 6).ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RefreshAskPrice(object sender, System.EventArgs e)
        {
            BtcJL.MarketEngines.Model.MarketDepth depth;

            // The best ask is filled in only while the box is empty, so a price the user typed or
            // clicked is kept.
            if (string.IsNullOrEmpty((string)this.GetControlText(this.buyPriceInput)))
            {
                if (this.marketAgent == null)
                {
                    return;
                }

                if (this.selectedTradePair == null)
                {
                    return;
                }

                // Checking the key first avoids a KeyNotFoundException when no depth has yet
                // arrived for this pair.
                if (!((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).MarketDepthDic.ContainsKey((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair))
                {
                    return;
                }

                depth = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).MarketDepthDic[(BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair];

                // An empty ask list leaves the buy box empty.
                if (depth.Asks.Count == 0)
                {
                    return;
                }

                // The first entry of Asks is copied, and the buy totals are recomputed from the
                // new price.
                this.SetControlText(this.buyPriceInput, depth.Asks[0].Price.ToString());

                this.UpdateBuyTotals();
            }

            this.UpdatePriceDifference(this.buyableAmountLabel, (System.Windows.Forms.Label)sender, this.buyAmountInput);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RefreshBidPrice(object sender, System.EventArgs e)
        {
            BtcJL.MarketEngines.Model.MarketDepth depth;

            if (string.IsNullOrEmpty((string)this.GetControlText(this.sellPriceInput)))
            {
                if (this.marketAgent == null)
                {
                    return;
                }

                if (this.selectedTradePair == null)
                {
                    return;
                }

                if (!((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).MarketDepthDic.ContainsKey((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair))
                {
                    return;
                }

                depth = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).MarketDepthDic[(BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair];

                // An empty bid list returns early, which also skips the sell amount update.
                if (depth.Bids.Count == 0)
                {
                    return;
                }

                this.SetControlText(this.sellPriceInput, depth.Bids[0].Price.ToString());
            }

            this.UpdatePriceDifference((System.Windows.Forms.Label)this.sellableAmountLabel, (System.Windows.Forms.Label)sender, (System.Windows.Forms.TextBox)this.sellAmountBox);
        }
    }
}
