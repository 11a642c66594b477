/*
 * Refreshes the trading form's labels, grids and price fields from marketAgent's ticker, depth and
 * trade dictionaries, which are keyed by TradePair. Each method checks that an agent and a
 * selected pair exist and that the needed dictionary holds the pair. If not, it blanks its
 * controls or fills them with the cpi(480) text. Buy and sell totals are an amount times a price
 * that is either typed in or, in auto mode, asked of the agent for that amount.
 * RebuildMarketButtons adds one toggle-style radio button per market agent and checks the first,
 * which raises OnMarketButtonChanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BtcJL.MarketEngines.Model;

namespace App.Views {
	internal partial class DesignerForm : global::System.Windows.Forms.Form {
		// Writes a summary of the selected pair's ticker.
		void ShowTickerSummary() {
			TradePair pair = selectedTradePair;
			// Checking marketAgent first keeps the dictionary lookup off a null agent; with no
			// ticker for the pair nothing is written and the old summary stays.
			if (marketAgent == null || pair == null || !marketAgent.MarketTickerDic.ContainsKey(pair)) {
				return;
			}
			MarketTicker ticker = marketAgent.MarketTickerDic[pair];
			// The eight values go to SetTickerSummary in this order with the cpi(1060) text, so
			// reordering them changes which slot each value fills.
			SetTickerSummary(Localization.StringLookup.cpi(1060), new object[] { marketAgent.Market.MarketCode, ticker.Last, ticker.Low, ticker.High, ticker.Volume, pair.SecondCurrency, pair.FirstCurrency, pair.ToString() });
		}

		// Update balance and freeze labels.
		void UpdateBalances() {
			TradePair pair = selectedTradePair;
			// When a check fails, the else branch fills the amount labels with the cpi(480) text
			// but leaves both currency name labels unchanged.
			if (IsAgentAvailable() && marketAgent.AccountInfo != null && pair != null) {
				secondCurrencyLabel.Text = pair.SecondCurrency.ToString();
				freeSecondAmountLabel.Text = marketAgent.GetCurrencyFreeAmount(pair.SecondCurrency).ToString();
				frozenSecondAmountLabel.Text = marketAgent.GetCurrencyFrozenAmount(pair.SecondCurrency).ToString();
				firstCurrencyLabel.Text = pair.FirstCurrency.ToString();
				freeFirstAmountLabel.Text = marketAgent.GetCurrencyFreeAmount(pair.FirstCurrency).ToString();
				frozenFirstAmountLabel.Text = marketAgent.GetCurrencyFrozenAmount(pair.FirstCurrency).ToString();
				sellableAmountLabel.Text = marketAgent.GetCurrencyFreeAmount(pair.FirstCurrency).ToString();
			} else {
				freeSecondAmountLabel.Text = Localization.StringLookup.cpi(480);
				frozenSecondAmountLabel.Text = Localization.StringLookup.cpi(480);
				freeFirstAmountLabel.Text = Localization.StringLookup.cpi(480);
				frozenFirstAmountLabel.Text = Localization.StringLookup.cpi(480);
				sellableAmountLabel.Text = Localization.StringLookup.cpi(480);
			}
		}

		// Shows how much can be bought with the free balance at the current price.
		void UpdateBuyableAmount() {
			if (!IsAgentAvailable() || marketAgent.AccountInfo == null || selectedTradePair == null || !marketAgent.MarketDepthDic.ContainsKey(selectedTradePair)) {
				buyableAmountLabel.Text = Localization.StringLookup.cpi(480);
				return;
			}
			MarketDepth depth = marketAgent.MarketDepthDic[selectedTradePair];
			double price = 0d;
			if (buyAutoToggle.Checked) {
				// The auto mode uses the best ask; with no asks the price stays 0.
				price = depth.Asks.Count > 0 ? depth.Asks[0].Price : 0d;
			} else {
				// A failed parse leaves price at 0, which the check below turns into an empty
				// label.
				double.TryParse(buyPriceInput.Text.Trim(), out price);
			}
			if (price > 0d) {
				// Free second-currency balance divided by price, rounded to 6 places: 1000 free at
				// a price of 250 gives 4.
				double amount = Math.Round(marketAgent.GetCurrencyFreeAmount(selectedTradePair.SecondCurrency) / price, 6);
				buyableAmountLabel.Text = amount.ToString();
			} else {
				buyableAmountLabel.Text = "";
			}
		}

		// Update recent trades grid.
		void RefreshTrades() {
			TradePair pair = selectedTradePair;
			if (marketAgent == null || pair == null || !marketAgent.MarketTradeDic.ContainsKey(pair)) {
				tradesGrid.DataSource = null;
				return;
			}
			MarketTrade trades = marketAgent.MarketTradeDic[pair];
			// The grid gets a reversed copy of TradeList, so later changes to that list appear
			// only on the next refresh.
			tradesGrid.DataSource = trades.TradeList == null ? null : Enumerable.Reverse(trades.TradeList).ToList();
			if (trades.TradeList == null || trades.TradeList.Count <= 0) {
				return;
			}
			ScrollToRow(tradesGrid, scrollOffset);
		}

		void ScrollToRow(global::System.Windows.Forms.DataGridView o, int n) {
			// Only an index below the row count is passed on: with 5 rows, n of 5 returns without
			// scrolling.
			if (o.Rows.Count <= n) {
				return;
			}
			SetFirstDisplayedRow(o, n);
		}

		// Update depth grids and update labels.
		void RefreshOrderBook() {
			TradePair pair = selectedTradePair;
			if (marketAgent != null && pair != null && marketAgent.MarketDepthDic.ContainsKey(pair)) {
				MarketDepth depth = marketAgent.MarketDepthDic[pair];
				// Age of the depth in whole seconds, using Math.Round's default to-even rule: 3.6
				// becomes 4 and 2.5 becomes 2.
				string updated = string.Concat(Localization.StringLookup.cpi(1164), Math.Round((DateTime.Now - depth.LastUpdatedDate).TotalSeconds, 0).ToString(), Localization.StringLookup.cpi(1176));
				lastUpdatedLabel.Text = updated;
				statusLabel.Text = updated;
				bidsGrid.DataSource = depth.Bids;
				asksGrid.DataSource = depth.Asks;
				if (depth.Bids != null && depth.Bids.Count > 0) {
					ScrollToRow(bidsGrid, bidsFirstRow);
				}
				if (depth.Asks != null && depth.Asks.Count > 0) {
					ScrollToRow(asksGrid, asksFirstRow);
				}
				// The chart is redrawn at most once every 2 seconds; a missing ticker is passed as
				// null.
				if (lastRefreshTime.AddSeconds(2d) < DateTime.Now && depthChartWindow != null) {
					MarketTicker ticker = null;
					if (marketAgent.MarketTickerDic.ContainsKey(pair)) {
						ticker = marketAgent.MarketTickerDic[pair];
					}
					RenderDepthChart(depthChartWindow, depth, ticker, marketAgent.Market.MarketCode, selectedTradePair);
					lastRefreshTime = DateTime.Now;
				}
			} else {
				bidsGrid.DataSource = null;
				asksGrid.DataSource = null;
				lastUpdatedLabel.Text = "";
				statusLabel.Text = "";
				if (depthChartWindow != null) {
					RenderDepthChart(depthChartWindow, null, null, "", null);
				}
				// Resetting to MinValue makes the 2-second check pass on the next refresh that has
				// depth, so the chart redraws at once.
				lastRefreshTime = DateTime.MinValue;
			}
		}

		// Update sell price and total fields.
		void UpdateSellTotals() {
			if (!IsAgentAvailable() || selectedTradePair == null || !marketAgent.MarketDepthDic.ContainsKey(selectedTradePair) || !marketAgent.MarketTradeDic.ContainsKey(selectedTradePair)) {
				if (sellAutoToggle.Checked) {
					sellPriceInput.Text = Localization.StringLookup.cpi(480);
				}
				return;
			}
			double amount = 0d;
			double price = 0d;
			if (sellAutoToggle.Checked) {
				// If the amount doesn't parse in auto mode, price stays 0, the price box keeps its
				// old text and the total shows 0.
				if (double.TryParse(sellAmountBox.Text.Trim(), out amount)) {
					double safeAmount = 0d;
					int level = 0;
					// Only the returned price is used; safeAmount and level are ignored.
					price = marketAgent.GetSafeSellPrice(selectedTradePair, amount, out safeAmount, out level);
					sellPriceInput.Text = price.ToString();
				}
			} else {
				double.TryParse(sellAmountBox.Text, out amount);
				double.TryParse(sellPriceInput.Text, out price);
			}
			// Amount times price, rounded to 6 places: 0.5 at 20000 gives 10000.
			sellTotalLabel.Text = Math.Round(amount * price, 6).ToString();
		}

		// Update buy price and total fields.
		void UpdateBuyTotals() {
			if (!IsAgentAvailable() || selectedTradePair == null || !marketAgent.MarketDepthDic.ContainsKey(selectedTradePair) || !marketAgent.MarketTradeDic.ContainsKey(selectedTradePair)) {
				// Unlike the sell side, a failing guard here also overwrites the total, and only
				// in auto mode.
				if (buyAutoToggle.Checked) {
					buyPriceInput.Text = Localization.StringLookup.cpi(480);
					buyTotalLabel.Text = Localization.StringLookup.cpi(480);
				}
				return;
			}
			double amount = 0d;
			double price = 0d;
			// The buy side mirrors the sell side: the auto price is written into buyPriceInput
			// and the amount is read from buyAmountInput.
			if (buyAutoToggle.Checked) {
				if (double.TryParse(buyAmountInput.Text.Trim(), out amount)) {
					double safeAmount = 0d;
					int level = 0;
					price = marketAgent.GetSafeBuyPrice(selectedTradePair, amount, out safeAmount, out level);
					buyPriceInput.Text = price.ToString();
				}
			} else {
				double.TryParse(buyAmountInput.Text, out amount);
				double.TryParse(buyPriceInput.Text, out price);
			}
			buyTotalLabel.Text = Math.Round(amount * price, 6).ToString();
		}

		// Rebuild market selection buttons.
		void RebuildMarketButtons() {
			RadioButton firstButton = null;
			foreach (var agent in marketArea.MarketAgentList) {
				Market market = agent.Market;
				RadioButton button = new RadioButton();
				// The handler is attached before Checked is set below, so checking the first
				// button raises it.
				AddCheckedChangedHandler(button, new EventHandler(OnMarketButtonChanged));
				button.Text = market.MarketName;
				button.Appearance = Appearance.Button;
				SetCheckedBackColor(button.FlatAppearance, GetSkyBlueColor());
				SetMouseOverBackColor(button.FlatAppearance, GetSkyBlueColor());
				SetBackColor(button, GetWhiteColor());
				button.Width = 75;
				SetControlName(button, MakeButtonName(market.MarketCode));
				button.FlatStyle = FlatStyle.Flat;
				button.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
				buttonPanel.Controls.Add(button);
				if (firstButton == null) {
					firstButton = button;
				}
			}
			// Checking the first button fires its handler and picks the first market; with no
			// agents no market is picked.
			if (firstButton != null) {
				firstButton.Checked = true;
			}
		}

		// Passes a message to the message handler on the UI thread.
		void ShowMessage(string msg) {
			// Control.Invoke runs the messageDialog delegate on the form's thread and blocks the
			// caller until it returns.
			Invoke(messageDialog, new object[] { msg });
		}

		void ReportStatus(string o) {
			// Unlike ShowMessage, this calls ShowMessageBox directly on the calling thread.
			ShowMessageBox(o);
		}
	}
}
