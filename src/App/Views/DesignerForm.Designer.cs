using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BtcJL.MarketEngines.Model;

namespace App.Views
{
    internal partial class DesignerForm : Form
    {
        #region helpers

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunStartup()
        {
            Services.Startup.EnsureStringsLoaded();
        }

        // The helpers below take their targets as object and cast them, like those in
        // DesignerForm.LayoutHelpers.cs.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTickerSummary(object format, object args)
        {
            ((Control)this.tickerSummaryLabel).Text = string.Format((string)format, (object[])args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFirstDisplayedRow(object grid, int index)
        {
            ((DataGridView)grid).FirstDisplayedScrollingRowIndex = index;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderDepthChart(object panel, object depth, object ticker, object title, object pair)
        {
            ((MarketWebView.MarketWindow)panel).RenderMarketDepth((MarketDepth)depth, (MarketTicker)ticker, (string)title, (TradePair)pair);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCheckedChangedHandler(object radio, object handler)
        {
            ((RadioButton)radio).CheckedChanged += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetSkyBlueColor()
        {
            return Color.SkyBlue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCheckedBackColor(object appearance, Color color)
        {
            ((FlatButtonAppearance)appearance).CheckedBackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMouseOverBackColor(object appearance, Color color)
        {
            ((FlatButtonAppearance)appearance).MouseOverBackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessageBox(object text)
        {
            MessageBox.Show((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSameText(object a, object b)
        {
            return string.Equals((string)a, (string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDifferentText(object a, object b)
        {
            return !string.Equals((string)a, (string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object ConcatText(object a, object b)
        {
            return string.Concat(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object ConcatText(object a, object b, object c)
        {
            return string.Concat(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ParseDouble(object text)
        {
            return double.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsRadioChecked(object radio)
        {
            return ((RadioButton)radio).Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueueWork(object callback, object state)
        {
            ThreadPool.QueueUserWorkItem((WaitCallback)callback, state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueueWork(object callback)
        {
            ThreadPool.QueueUserWorkItem((WaitCallback)callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatText(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTextBoxReadOnly(object textBox, bool value)
        {
            ((TextBox)textBox).ReadOnly = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetFormattingColumnIndex(object e)
        {
            return ((DataGridViewCellFormattingEventArgs)e).ColumnIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetFormattingRowIndex(object e)
        {
            return ((DataGridViewCellFormattingEventArgs)e).RowIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFormattingValue(object e, object value)
        {
            ((DataGridViewCellFormattingEventArgs)e).Value = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetScrollNewValue(object e)
        {
            return ((ScrollEventArgs)e).NewValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetOrderFilter(object filter)
        {
            return ((CheckBox)filter).Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeOnControl(object control, object method, object args)
        {
            // Waits like Invoke; posted so that it runs on the form's thread also while the form
            // is loading, when Mono's Invoke would run it on the calling worker thread.
            ((Control)control).EndInvoke(((Control)control).BeginInvoke((Delegate)method, (object[])args));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetPaintingRowIndex(object e)
        {
            return ((DataGridViewCellPaintingEventArgs)e).RowIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetPaintingColumnIndex(object e)
        {
            return ((DataGridViewCellPaintingEventArgs)e).ColumnIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetGridColumns(object grid)
        {
            return ((DataGridView)grid).Columns;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetColumnAt(object columns, int index)
        {
            return ((DataGridViewColumnCollection)columns)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetColumnName(object column)
        {
            return ((DataGridViewColumn)column).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetGridRows(object grid)
        {
            return ((DataGridView)grid).Rows;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetRowAt(object rows, int index)
        {
            return ((DataGridViewRowCollection)rows)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetRowCells(object row)
        {
            return ((DataGridViewRow)row).Cells;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetCellByName(object cells, object columnName)
        {
            return ((DataGridViewCellCollection)cells)[(string)columnName];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetCellValue(object cell)
        {
            return ((DataGridViewCell)cell).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCellHighlighted(object cell, bool value)
        {
            ((App.Cells.TemplateButtonCell)cell).SetHighlighted(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCellValue(object cell, object value)
        {
            ((DataGridViewCell)cell).Value = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetRadioChecked(object radio, bool value)
        {
            ((RadioButton)radio).Checked = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetControlEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBackColor(object control, Color color)
        {
            ((Control)control).BackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetForeColor(object control, Color color)
        {
            ((Control)control).ForeColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetRedColor()
        {
            return Color.Red;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetGreenColor()
        {
            return Color.Green;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetWhiteColor()
        {
            return Color.White;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetYellowColor()
        {
            return Color.Yellow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetDefaultBackColor()
        {
            return Control.DefaultBackColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetDefaultForeColor()
        {
            return Control.DefaultForeColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetToolTipText(object toolTip, object control, object text)
        {
            ((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopMarketGridRefresh(object gridControl)
        {
            ((MarketViews.MarketGridControl)gridControl).StopRefresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopBalanceRefresh(object balanceControl)
        {
            ((BalanceViews.MarketBalanceControl)balanceControl).StopRefresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FocusControl(object control)
        {
            ((Control)control).Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddChildControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetChildControls(object control)
        {
            return ((Control)control).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulateSettingsPanel(object panel, object market, object account, object setting)
        {
            ((MarketSettingsUi.MarketPanel)panel).PopulateFields((Market)market, (MarketAccount)account, (MarketSetting)setting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowFormDialog(object form)
        {
            ((Form)form).ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetSelectedTab(object tabControl)
        {
            return ((TabControl)tabControl).SelectedTab;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectTradePair(object browser, object market, object pair)
        {
            ((MarketBrowser.BrowserForm)browser).NavigateToPair((Market)market, (TradePair)pair);
        }

        /// <summary>
        /// Creates a control of type T with the given text and bounds inside parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T PlaceControl<T>(object parent, string text, int x, int y, int width, int height) where T : Control, new()
        {
            T control = new T();
            control.Text = text;
            control.SetBounds(x, y, width, height);
            ((Control)parent).Controls.Add(control);
            return control;
        }

        /// <summary>
        /// A read-only grid without row headers or the new-row line, bound through the given
        /// columns only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DataGridView PlaceGrid(object parent, int x, int y, int width, int height, params DataGridViewColumn[] columns)
        {
            DataGridView grid = PlaceControl<DataGridView>(parent, "", x, y, width, height);
            grid.AutoGenerateColumns = false;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            SetDataGridViewRowHeadersVisible(grid, false);
            SetDataGridViewAllowUserToResizeRows(grid, false);
            SetDataGridViewBackgroundColor(grid, GetControlBackColor());
            AddDataGridViewColumns(grid.Columns, columns);
            return grid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DataGridViewColumn NewColumn(string name, string property, string header, int width)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            SetDataGridViewColumnDataPropertyName(column, property);
            column.HeaderText = header;
            column.Width = width;
            return column;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            string[] fractions = { "全部", Localization.StringLookup.cpi(1954), Localization.StringLookup.cpi(1964), Localization.StringLookup.cpi(1974), Localization.StringLookup.cpi(1984) };
            Control topPanel, tickerLine, tradePage, buyBox, sellBox;
            Label fraction;
            int i;

            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            SetContainerControlAutoScaleMode(this, AutoScaleMode.Font);
            SetFormClientSize(this, new Size(1000, 640));

            // The sub-tabs: trading first, then the four pages UpdateLayoutState fills on first use.
            viewTabs = PlaceControl<TabControl>(this, "", 0, 0, 1000, 540);
            ((Control)viewTabs).Dock = DockStyle.Fill;
            tradingPage = tradePage = PlaceControl<TabPage>(viewTabs, "交易", 0, 0, 0, 0);
            balancePage = PlaceControl<TabPage>(viewTabs, "资产", 0, 0, 0, 0);
            marketGridPage = PlaceControl<TabPage>(viewTabs, "行情", 0, 0, 0, 0);
            pairWebPage = PlaceControl<TabPage>(viewTabs, "网页", 0, 0, 0, 0);
            depthChartPage = PlaceControl<TabPage>(viewTabs, "深度图", 0, 0, 0, 0);
            AddTabControlSelectedIndexChangedHandler(viewTabs, new EventHandler(UpdateLayoutState));

            // Docked Top controls added later sit higher: ticker line, pair buttons, market buttons.
            tickerLinePanel = tickerLine = PlaceControl<Panel>(this, "", 0, 0, 1000, 24);
            tickerLine.Dock = DockStyle.Top;
            tickerSummaryLabel = PlaceControl<Label>(tickerLine, "", 5, 4, 780, 18);
            statusLabel = PlaceControl<Label>(tickerLine, "", 790, 4, 200, 18);

            radBoxPanel = PlaceControl<Panel>(this, "", 0, 0, 1000, 50);
            ((Control)radBoxPanel).Dock = DockStyle.Top;
            pairButtonPanel = PlaceControl<FlowLayoutPanel>(radBoxPanel, "", 0, 0, 0, 0);
            ((Control)pairButtonPanel).Dock = DockStyle.Fill;
            SetScrollableControlAutoScroll(pairButtonPanel, true);
            AddScrollableControlScrollHandler(pairButtonPanel, new ScrollEventHandler(OnPairPanelScroll));
            AddControlMouseEnterHandler(pairButtonPanel, new EventHandler(FocusPairPanel));

            marketBarPanel = topPanel = PlaceControl<Panel>(this, "", 0, 0, 1000, 34);
            topPanel.Dock = DockStyle.Top;
            defaultFocusControl = PlaceControl<Button>(topPanel, "", 0, 0, 0, 0);
            marketLabel = PlaceControl<Label>(topPanel, "市场", 5, 9, 40, 18);
            buttonPanel = PlaceControl<FlowLayoutPanel>(topPanel, "", 45, 2, 815, 30);
            submitButton = PlaceControl<Button>(topPanel, "", 865, 4, 130, 26);
            AddControlClickHandler(submitButton, new EventHandler(LoadMarketContext));

            // Trading page: depth and trades on the left, balances, buy, sell and orders on the right.
            asksGrid = PlaceGrid(tradePage, 5, 5, 250, 230, NewColumn("", "", "档", 40), NewColumn("", nameof(MarketDepthUnit.Price), "卖价", 95), NewColumn("", nameof(MarketDepthUnit.Amount), "数量", 90));
            AddDataGridViewCellFormattingHandler(asksGrid, new DataGridViewCellFormattingEventHandler(FormatBuyRowNumber));
            AddDataGridViewScrollHandler(asksGrid, new ScrollEventHandler(OnAsksGridScroll));
            asksGrid.CellClick += new DataGridViewCellEventHandler(OnAskDepthCellClick);
            lastUpdatedLabel = PlaceControl<Label>(tradePage, "", 5, 238, 250, 18);
            bidsGrid = PlaceGrid(tradePage, 5, 258, 250, 230, NewColumn("", "", "档", 40), NewColumn("", nameof(MarketDepthUnit.Price), "买价", 95), NewColumn("", nameof(MarketDepthUnit.Amount), "数量", 90));
            AddDataGridViewCellFormattingHandler(bidsGrid, new DataGridViewCellFormattingEventHandler(FormatSellRowNumber));
            AddDataGridViewScrollHandler(bidsGrid, new ScrollEventHandler(OnBidsGridScroll));
            bidsGrid.CellClick += new DataGridViewCellEventHandler(OnBidDepthCellClick);
            tradesGrid = PlaceGrid(tradePage, 260, 5, 250, 483, NewColumn("", nameof(MarketTradeUnit.Time), "时间", 70), NewColumn("", nameof(MarketTradeUnit.Price), "成交价", 90), NewColumn("", nameof(MarketTradeUnit.Amount), "数量", 80));
            tradesGrid.Columns[0].DefaultCellStyle.Format = "HH:mm:ss";
            AddDataGridViewRowPrePaintHandler(tradesGrid, new DataGridViewRowPrePaintEventHandler(PrePaintTradeRow));
            AddDataGridViewScrollHandler(tradesGrid, new ScrollEventHandler(OnTradesGridScroll));

            accountLabel = PlaceControl<Label>(tradePage, "账户余额（可用 / 冻结）", 515, 5, 300, 18);
            secondCurrencyLabel = PlaceControl<Label>(tradePage, "", 515, 25, 45, 18);
            freeSecondAmountLabel = PlaceControl<Label>(tradePage, "", 560, 25, 100, 18);
            frozenSecondAmountLabel = PlaceControl<Label>(tradePage, "", 660, 25, 90, 18);
            firstCurrencyLabel = PlaceControl<Label>(tradePage, "", 755, 25, 45, 18);
            freeFirstAmountLabel = PlaceControl<Label>(tradePage, "", 800, 25, 100, 18);
            frozenFirstAmountLabel = PlaceControl<Label>(tradePage, "", 900, 25, 90, 18);

            buyGroupBox = buyBox = PlaceControl<GroupBox>(tradePage, "买入", 515, 45, 235, 215);
            buyAutoToggle = PlaceControl<RadioButton>(buyBox, "安全价", 10, 18, 90, 22);
            buyManualToggle = PlaceControl<RadioButton>(buyBox, "手动价", 110, 18, 90, 22);
            SetRadioChecked(buyManualToggle, true);
            AddCheckedChangedHandler(buyAutoToggle, new EventHandler(ToggleBuyControls));
            AddCheckedChangedHandler(buyManualToggle, new EventHandler(ToggleBuyControls));
            PlaceControl<Label>(buyBox, "价格", 10, 48, 50, 18);
            buyPriceInput = PlaceControl<TextBox>(buyBox, "", 60, 45, 160, 22);
            PlaceControl<Label>(buyBox, "数量", 10, 76, 50, 18);
            buyAmountInput = PlaceControl<TextBox>(buyBox, "", 60, 73, 160, 22);
            AddControlTextChangedHandler(buyPriceInput, new EventHandler(OnBuyInputChanged));
            AddControlTextChangedHandler(buyAmountInput, new EventHandler(OnBuyInputChanged));
            PlaceControl<Label>(buyBox, "可买", 10, 122, 50, 18);
            buyableAmountLabel = PlaceControl<Label>(buyBox, "", 60, 122, 160, 18);
            PlaceControl<Label>(buyBox, "金额", 10, 142, 50, 18);
            buyTotalLabel = PlaceControl<Label>(buyBox, "", 60, 142, 160, 18);
            PlaceControl<Label>(buyBox, "手续费", 10, 162, 50, 18);
            buyFeeLabel = PlaceControl<Label>(buyBox, "", 60, 162, 160, 18);
            buyButton = PlaceControl<Button>(buyBox, "买入", 60, 184, 160, 26);
            AddControlClickHandler(buyButton, new EventHandler(OnBuyClick));

            sellGroupBox = sellBox = PlaceControl<GroupBox>(tradePage, "卖出", 755, 45, 235, 215);
            sellAutoToggle = PlaceControl<RadioButton>(sellBox, "安全价", 10, 18, 90, 22);
            sellManualToggle = PlaceControl<RadioButton>(sellBox, "手动价", 110, 18, 90, 22);
            SetRadioChecked(sellManualToggle, true);
            AddCheckedChangedHandler(sellAutoToggle, new EventHandler(ToggleSellControls));
            AddCheckedChangedHandler(sellManualToggle, new EventHandler(ToggleSellControls));
            PlaceControl<Label>(sellBox, "价格", 10, 48, 50, 18);
            sellPriceInput = PlaceControl<TextBox>(sellBox, "", 60, 45, 160, 22);
            PlaceControl<Label>(sellBox, "数量", 10, 76, 50, 18);
            sellAmountBox = PlaceControl<TextBox>(sellBox, "", 60, 73, 160, 22);
            AddControlTextChangedHandler(sellPriceInput, new EventHandler(OnSellInputChanged));
            AddControlTextChangedHandler(sellAmountBox, new EventHandler(OnSellInputChanged));
            PlaceControl<Label>(sellBox, "可卖", 10, 122, 50, 18);
            sellableAmountLabel = PlaceControl<Label>(sellBox, "", 60, 122, 160, 18);
            PlaceControl<Label>(sellBox, "金额", 10, 142, 50, 18);
            sellTotalLabel = PlaceControl<Label>(sellBox, "", 60, 142, 160, 18);
            PlaceControl<Label>(sellBox, "手续费", 10, 162, 50, 18);
            sellFeeLabel = PlaceControl<Label>(sellBox, "", 60, 162, 160, 18);
            sellButton = PlaceControl<Button>(sellBox, "卖出", 60, 184, 160, 26);
            AddControlClickHandler(sellButton, new EventHandler(OnSellClick));

            // Fraction labels: a click fills the amount with that share of what can be bought or sold.
            for (i = 0; i < fractions.Length; i++)
            {
                fraction = PlaceControl<Label>(buyBox, fractions[i], 60 + i * 32, 100, 30, 18);
                SetControlCursor(fraction, GetHandCursor());
                AddControlClickHandler(fraction, new EventHandler(RefreshAskPrice));
                fraction = PlaceControl<Label>(sellBox, fractions[i], 60 + i * 32, 100, 30, 18);
                SetControlCursor(fraction, GetHandCursor());
                AddControlClickHandler(fraction, new EventHandler(RefreshBidPrice));
            }

            orderGrid = PlaceGrid(tradePage, 515, 265, 475, 195,
                NewColumn(Localization.StringLookup.cpi(1766), Localization.StringLookup.cpi(1766), "委托号", 80),
                NewColumn("", nameof(MarketOrder.Type), "类型", 45),
                NewColumn("", nameof(MarketOrder.Price), "价格", 75),
                NewColumn("", nameof(MarketOrder.AmountOriginal), "数量", 70),
                NewColumn("", nameof(MarketOrder.Amount), "未成交", 70),
                NewColumn(Localization.StringLookup.cpi(1706), Localization.StringLookup.cpi(1706), "状态", 60));
            AddDataGridViewCellPaintingHandler(orderGrid, new DataGridViewCellPaintingEventHandler(PaintOrderCell));
            AddDataGridViewCellContentClickHandler(orderGrid, new DataGridViewCellEventHandler(HandleOrderGridCellClick));
            orderFilter = PlaceControl<CheckBox>(tradePage, "只看未成交", 515, 466, 120, 22);
            SetCheckBoxChecked(orderFilter, true);
            refreshOrdersButton = PlaceControl<Button>(tradePage, "刷新委托", 640, 464, 100, 26);
            AddControlClickHandler(refreshOrdersButton, new EventHandler(RequestOrderRefresh));

            AddFormLoadHandler(this, new EventHandler(OnViewLoad));
            AddFormClosingHandler(this, new FormClosingEventHandler(ReleaseResources));
        }
    }
}
