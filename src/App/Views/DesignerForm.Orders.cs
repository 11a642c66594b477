/*
 * Runs the form's manual buy, sell and cancel order flow and keeps its order grid up to date. The
 * click handlers validate the input fields, build a MarketOrder, work out its price and check the
 * free balance. They then pass the order to ExecuteOrder through QueueWork as a WaitCallback.
 * ExecuteOrder sends the order to the agent according to its Type, reports success or the agent's
 * last error, and then calls RequestOrderRefresh. RefreshOrders fetches the filtered orders and
 * hands them to refreshOrdersDelegate through InvokeOnControl, unless the agent's market changed
 * during the fetch. The grid handlers number the rows, record the scroll position and style the
 * button cell from a status cell.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace App.Views
{
    internal partial class DesignerForm : System.Windows.Forms.Form
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteOrder(object state)
        {
            // The state must be a MarketOrder, or this cast throws. OnBuyClick and OnSellClick
            // each pass one.
            BtcJL.MarketEngines.Model.MarketOrder order = (BtcJL.MarketEngines.Model.MarketOrder)state;
            BtcJL.MarketEngines.MarketAgent.IMarketAgent agent = (BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent;
            bool success = false;
            string action = "";
            string orderType = order.Type;
            // Orders from OnSellClick carry Type lookup 1186 and go to Sell, and those from
            // OnBuyClick carry 1196 and go to Buy. A null or unmatched Type leaves success false
            // and the action set to lookup 920, so it reaches the failure branch with an empty
            // error.
            if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1186)))
            {
                success = agent.Sell(order);
                action = Localization.StringLookup.cpi(1222);
            }
            else if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1196)))
            {
                success = agent.Buy(order);
                action = Localization.StringLookup.cpi(1234);
            }
            else if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1206)))
            {
                success = agent.Cancel(order);
                action = Localization.StringLookup.cpi(1246);
            }
            else
            {
                action = Localization.StringLookup.cpi(920);
            }

            if (success)
            {
                // The success message is the action text followed by lookup 1258.
                ShowMessage((string)ConcatText(action, Localization.StringLookup.cpi(1258)));
            }
            else
            {
                // The same three-way Type match runs again to choose which status object holds the
                // error. Every link in each chain is null-checked, so a missing status or
                // LastErrorMsg just leaves the error empty.
                string error = "";
                orderType = order.Type;
                if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1186)))
                {
                    if (agent.StatusOfSellOrder != null && agent.StatusOfSellOrder.LastErrorMsg != null)
                    {
                        error = agent.StatusOfSellOrder.LastErrorMsg.Message;
                    }
                }
                else if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1196)))
                {
                    if (agent.StatusOfBuyOrder != null && agent.StatusOfBuyOrder.LastErrorMsg != null)
                    {
                        error = agent.StatusOfBuyOrder.LastErrorMsg.Message;
                    }
                }
                else if (orderType != null && IsSameText(orderType, Localization.StringLookup.cpi(1206)))
                {
                    if (agent.StatusOfCancelOrder != null && agent.StatusOfCancelOrder.LastErrorMsg != null)
                    {
                        error = agent.StatusOfCancelOrder.LastErrorMsg.Message;
                    }
                }
                // A non-empty error gets lookup 1266 put in front of it. An empty one stays empty,
                // so the message is then just the action plus lookup 1272.
                error = IsEmptyText(error) ? "" : (string)ConcatText(Localization.StringLookup.cpi(1266), error);
                ShowMessage((string)ConcatText(action, Localization.StringLookup.cpi(1272), error));
            }
            // A null sender keeps RequestOrderRefresh from showing its warnings, so a finished
            // background order never raises a login prompt. It only queues an order refresh when
            // the agent is running and logged in.
            this.RequestOrderRefresh(null, null);
            // Setting LastUpdatedDate to DateTime.MinValue gives the account info the oldest
            // possible timestamp after every order attempt, whether it succeeded or failed.
            agent.AccountInfo.LastUpdatedDate = DateTime.MinValue;
        }

        /// <summary>
        /// The checks run in a fixed order: agent present and Running, login available, trade pair
        /// selected, then the fields. Only the first failure is shown, as a message box, and the
        /// method returns false at that point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateBuyOrder()
        {
            if (this.marketAgent == null || ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Status != BtcJL.Utility.AutoJobStatus.Running)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1280));
                return false;
            }
            if (((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin == null || !((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin.Available)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1312));
                return false;
            }
            if (this.selectedTradePair == null)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1344));
                return false;
            }
            double num = 0.0;
            // The price field is checked only when the buyManualToggle test passes. The amount is
            // always checked, and the price error takes priority over the amount error.
            if (IsRadioChecked(this.buyManualToggle))
            {
                // The field is parsed with double.TryParse's default style and current culture, so
                // surrounding spaces are accepted. Text that won't parse and a value of zero or
                // below, such as "0" or "-2", both give message 1376.
                if (!double.TryParse((string)GetControlText(this.buyPriceInput), out num))
                {
                    ShowMessageBox(Localization.StringLookup.cpi(1376));
                    return false;
                }
                if (num <= 0.0)
                {
                    ShowMessageBox(Localization.StringLookup.cpi(1376));
                    return false;
                }
            }
            num = 0.0;
            // The amount is validated the same way, with its own message 1416. For example, "0.5"
            // passes and "abc" fails.
            if (!double.TryParse((string)GetControlText(this.buyAmountInput), out num))
            {
                ShowMessageBox(Localization.StringLookup.cpi(1416));
                return false;
            }
            if (num <= 0.0)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1416));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validation runs first, so marketAgent and selectedTradePair are non-null for the casts
        /// below, and the amount text is known to parse.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBuyClick(object sender, EventArgs e)
        {
            if (!this.ValidateBuyOrder())
            {
                return;
            }
            BtcJL.MarketEngines.Model.MarketOrder order = new BtcJL.MarketEngines.Model.MarketOrder();
            order.TradePair = (BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair;
            order.Type = Localization.StringLookup.cpi(1196);
            // The amount is parsed from the trimmed text. Amount starts as the same value as
            // AmountOriginal, held as a nullable.
            order.AmountOriginal = ParseDouble(TrimText(GetControlText(this.buyAmountInput)));
            order.DealPrice = order.Price;
            order.Amount = new double?(order.AmountOriginal);
            // With buyAutoToggle checked, the price is whatever the agent's GetSafeBuyPrice
            // returns for this pair and amount. Otherwise it is parsed from the price box.
            if (IsRadioChecked(this.buyAutoToggle))
            {
                double safePrice = 0.0;
                int depth = 0;
                order.Price = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).GetSafeBuyPrice((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair, order.AmountOriginal, out safePrice, out depth);
            }
            else
            {
                order.Price = ParseDouble(GetControlText(this.buyPriceInput));
            }
            // This check catches a non-positive price from either source, for example 0 returned
            // by GetSafeBuyPrice.
            if (order.Price <= 0.0)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1456));
                return;
            }
            // The cost is amount times price, plus GetBuyFee of that cost, compared with the free
            // balance of the pair's SecondCurrency. For example, amount 2 at price 100 gives 200;
            // with a fee of 0.5 it needs at least 200.5 free. An exact match passes, because the
            // test is strictly greater.
            if (order.AmountOriginal * order.Price + ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).GetBuyFee(order.AmountOriginal * order.Price) > ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).GetCurrencyFreeAmount(((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair).SecondCurrency))
            {
                ShowMessageBox(Localization.StringLookup.cpi(1476));
                return;
            }
            // ExecuteOrder then runs with this order as its state, and the click handler returns
            // without waiting for the outcome.
            QueueWork(new WaitCallback(this.ExecuteOrder), order);
        }

        /// <summary>
        /// Follows the same order of checks as ValidateBuyOrder, but reads the sell fields and
        /// shows messages 1506 for price and 1546 for amount.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateSellOrder()
        {
            if (this.marketAgent == null || ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Status != BtcJL.Utility.AutoJobStatus.Running)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1280));
                return false;
            }
            if (((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin == null || !((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin.Available)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1312));
                return false;
            }
            if (this.selectedTradePair == null)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1344));
                return false;
            }
            double num = 0.0;
            // The price field is checked only when the sellManualToggle test passes. The amount is
            // always checked afterwards.
            if (IsRadioChecked(this.sellManualToggle))
            {
                if (!double.TryParse((string)GetControlText(this.sellPriceInput), out num))
                {
                    ShowMessageBox(Localization.StringLookup.cpi(1506));
                    return false;
                }
                if (num <= 0.0)
                {
                    ShowMessageBox(Localization.StringLookup.cpi(1506));
                    return false;
                }
            }
            num = 0.0;
            if (!double.TryParse((string)GetControlText(this.sellAmountBox), out num))
            {
                ShowMessageBox(Localization.StringLookup.cpi(1546));
                return false;
            }
            if (num <= 0.0)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1546));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a sell order the same way OnBuyClick builds a buy order, but the Type is lookup
        /// 1186 and the price comes from GetSafeSellPrice or the sell price box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSellClick(object sender, EventArgs e)
        {
            if (!this.ValidateSellOrder())
            {
                return;
            }
            BtcJL.MarketEngines.Model.MarketOrder order = new BtcJL.MarketEngines.Model.MarketOrder();
            order.Type = Localization.StringLookup.cpi(1186);
            order.TradePair = (BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair;
            order.AmountOriginal = ParseDouble(TrimText(GetControlText(this.sellAmountBox)));
            order.DealPrice = order.Price;
            order.Amount = new double?(order.AmountOriginal);
            if (IsRadioChecked(this.sellAutoToggle))
            {
                double safePrice = 0.0;
                int depth = 0;
                order.Price = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).GetSafeSellPrice((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair, order.AmountOriginal, out safePrice, out depth);
            }
            else
            {
                order.Price = ParseDouble(GetControlText(this.sellPriceInput));
            }
            if (order.Price <= 0.0)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1456));
                return;
            }
            // Unlike the buy check, only the amount is compared, with no price or fee. It is
            // checked against AccountInfo.GetFreeAmount of the pair's FirstCurrency. For example,
            // 1.5 free allows 1.5 but not 1.6, and the message names that currency.
            if (order.AmountOriginal > ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).AccountInfo.GetFreeAmount(((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair).FirstCurrency))
            {
                ShowMessageBox(FormatText(Localization.StringLookup.cpi(1586), ((BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair).FirstCurrency));
                return;
            }
            QueueWork(new WaitCallback(this.ExecuteOrder), order);
        }

        /// <summary>
        /// The price box is read-only while buyAutoToggle is checked, since the price is then
        /// computed, and editable otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleBuyControls(object sender, EventArgs e)
        {
            SetTextBoxReadOnly(this.buyPriceInput, IsRadioChecked(this.buyAutoToggle));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleSellControls(object sender, EventArgs e)
        {
            // Same rule for the sell side: sellPriceInput is read-only while sellAutoToggle is
            // checked.
            SetTextBoxReadOnly(this.sellPriceInput, IsRadioChecked(this.sellAutoToggle));
        }

        /// <summary>
        /// Only column 0 is changed. Its displayed value becomes lookup 1622 followed by the
        /// 1-based row number, so row index 0 shows the prefix plus "1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormatBuyRowNumber(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (GetFormattingColumnIndex(e) == 0)
            {
                SetFormattingValue(e, ConcatText(Localization.StringLookup.cpi(1622), (GetFormattingRowIndex(e) + 1).ToString()));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormatSellRowNumber(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (GetFormattingColumnIndex(e) == 0)
            {
                // Same numbering for the sell grid, using prefix lookup 1628.
                SetFormattingValue(e, ConcatText(Localization.StringLookup.cpi(1628), (GetFormattingRowIndex(e) + 1).ToString()));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTradesGridScroll(object sender, ScrollEventArgs e)
        {
            // Keeps the latest scroll value from the trades grid in scrollOffset.
            this.scrollOffset = GetScrollNewValue(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetOrderGridSource(IList<BtcJL.MarketEngines.Model.MarketOrder> orderList)
        {
            ((DataGridView)this.orderGrid).DataSource = orderList;
        }

        /// <summary>
        /// The market code is read before and after GetOrders. If the agent switched markets during
        /// the fetch, the result is dropped, so the grid never shows orders from the earlier
        /// market.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshOrders(object state)
        {
            string marketCode = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market.MarketCode;
            IList<BtcJL.MarketEngines.Model.MarketOrder> orders = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).GetOrders(GetOrderFilter(this.orderFilter), (BtcJL.MarketEngines.Model.TradePair)this.selectedTradePair);
            string currentMarketCode = ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Market.MarketCode;
            if (IsDifferentText(marketCode, currentMarketCode))
            {
                return;
            }
            // The orders are passed in a one-element array as the argument for
            // refreshOrdersDelegate.
            InvokeOnControl(this, this.refreshOrdersDelegate, new object[] { orders });
        }

        /// <summary>
        /// A click, which has a non-null sender, gets message 1634 when the agent is missing or not
        /// Running, and 1670 when it is not logged in. Work is queued only when both conditions
        /// hold.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RequestOrderRefresh(object sender, EventArgs e)
        {
            if (this.marketAgent == null || ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).Status != BtcJL.Utility.AutoJobStatus.Running)
            {
                if (sender != null)
                {
                    ShowMessageBox(Localization.StringLookup.cpi(1634));
                }
                return;
            }
            if (((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin != null && ((BtcJL.MarketEngines.MarketAgent.IMarketAgent)this.marketAgent).StatusOfLogin.Available)
            {
                QueueWork(new WaitCallback(this.RefreshOrders));
                return;
            }
            if (sender != null)
            {
                ShowMessageBox(Localization.StringLookup.cpi(1670));
            }
        }

        /// <summary>
        /// Acts only on data cells in the column named by lookup 882.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaintOrderCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // A negative row or column index (a header cell) is skipped before any lookup uses it.
            if (GetPaintingRowIndex(e) < 0 || GetPaintingColumnIndex(e) < 0)
            {
                return;
            }
            if (!IsSameText(GetColumnName(GetColumnAt(GetGridColumns(this.orderGrid), GetPaintingColumnIndex(e))), Localization.StringLookup.cpi(882)))
            {
                return;
            }
            // Both casts throw if the row's cells named by lookups 882 and 1706 are not a
            // TemplateButtonCell and a DataGridViewTextBoxCell.
            App.Cells.TemplateButtonCell buttonCell = (App.Cells.TemplateButtonCell)GetCellByName(GetRowCells(GetRowAt(GetGridRows(this.orderGrid), GetPaintingRowIndex(e))), Localization.StringLookup.cpi(882));
            DataGridViewTextBoxCell statusCell = (DataGridViewTextBoxCell)GetCellByName(GetRowCells(GetRowAt(GetGridRows(this.orderGrid), GetPaintingRowIndex(e))), Localization.StringLookup.cpi(1706));
            // With a null status value, the button cell is left as it is.
            if (GetCellValue(statusCell) == null)
            {
                return;
            }
            // The button is highlighted when the status text equals lookup 1738 or 1750, and
            // un-highlighted for any other status. Its value is set to lookup 928 on every paint.
            SetCellHighlighted(buttonCell, IsSameText(GetCellValue(statusCell).ToString(), Localization.StringLookup.cpi(1738)) || IsSameText(GetCellValue(statusCell).ToString(), Localization.StringLookup.cpi(1750)));
            SetCellValue(buttonCell, Localization.StringLookup.cpi(928));
        }

        #endregion
    }
}
