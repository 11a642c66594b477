/*
 * Shows one row per market agent of a market area, holding ticker prices (last, buy, sell, high,
 * low) and volume for a chosen base currency, with the prices also converted into the area's local
 * and reference currencies. Load builds the grid columns from the three checkboxes, builds the
 * backing DataTable, fills the combo box with virtual currencies found in the agents' trade pairs,
 * and starts a timer. RefreshGrid clears and refills the table; it runs when the combo selection
 * changes, when a checkbox changes (after the columns are rebuilt) and on every second timer tick.
 * Grid columns find their data only through DataPropertyName, so the names used in the column
 * builders, the table and RefreshGrid must agree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using BtcJL.Business;
using BtcJL.MarketEngines.CurrencyExchangeRate;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using Localization;
using Services;

namespace MarketViews
{
    internal partial class MarketGridControl : UserControl
    {
        /// <summary>
        /// Supplies the agents, the local and reference currencies and the exchange-rate manager
        /// for every row and header; set once in the constructor.
        /// </summary>
        private MarketArea marketArea;

        /// <summary>
        /// Null until Load calls loadMarketTable, so RefreshGrid needs Load to have run; each
        /// refresh clears its rows and refills them.
        /// </summary>
        private DataTable marketTable;

        /// <summary>
        /// Distinct virtual currencies offered in the combo box, in ascending Priority order once
        /// loadExchangeCurrencyTypeList finishes.
        /// </summary>
        private IList<CurrencyType> currencyTypeList;

        /// <summary>
        /// Created and started in Load; StopRefresh halts it.
        /// </summary>
        private Timer refreshTimer;

        /// <summary>
        /// Counts timer ticks so the rate lookup and grid refresh run only when it reaches 2, after
        /// which it is reset to 0.
        /// </summary>
        private int tickCount = 0;

        #region

        public MarketGridControl(MarketArea marketArea)
        {
            // Strings must be loaded before InitializeComponent, because the designer code takes
            // control names and texts from StringLookup.
            Startup.EnsureStringsLoaded();

            this.currencyTypeList = new List<CurrencyType>();

            InitializeComponent();

            this.marketArea = marketArea;
            // With auto-generation off, binding the DataTable adds no columns of its own; only the
            // columns built in initMarketAreaDataGridView appear.
            this.dgvMarketAreaExchangeRate.AutoGenerateColumns = false;
        }

        #region

        /// <summary>
        /// Gathers every virtual currency that appears on either side of any supported trade pair
        /// of any agent; non-virtual currencies are skipped, and Contains keeps each currency once.
        /// </summary>
        private void loadExchangeCurrencyTypeList()
        {
            //First,GetCurrencyType From MarketTag
            foreach (IMarketAgent marketAgent in this.marketArea.MarketAgentList)
            {
                foreach (TradePair marketTag in marketAgent.SupportedTradePairs)
                {
                    if (marketTag.FirstCurrency.IsVirtual && !this.currencyTypeList.Contains(marketTag.FirstCurrency))
                    {
                        this.currencyTypeList.Add(marketTag.FirstCurrency);
                    }
                    // The continue only skips the second currency; the first was already handled
                    // above.
                    if (!marketTag.SecondCurrency.IsVirtual)
                    {
                        continue;
                    }
                    if (!this.currencyTypeList.Contains(marketTag.SecondCurrency))
                    {
                        this.currencyTypeList.Add(marketTag.SecondCurrency);
                    }
                }
            }

            //Second,Sort By Priority
            this.currencyTypeList = this.currencyTypeList.OrderBy<CurrencyType, int>(item => item.Priority).ToList();
        }

        #endregion

        #region

        /// <summary>
        /// The first three columns receive the market's code, name and site in RefreshGrid; the
        /// rest receive prices and volume. RefreshGrid writes each price under its bare key and
        /// under the key joined with the local or reference suffix, so the names added here must
        /// equal those joined strings, or the DataRow indexer throws.
        /// </summary>
        private void loadMarketTable()
        {
            this.marketTable = new DataTable();
            this.marketTable.Columns.Add(StringLookup.cpi(38), Type.GetType(StringLookup.cpi(82)));
            this.marketTable.Columns.Add(StringLookup.cpi(112), Type.GetType(StringLookup.cpi(82)));
            this.marketTable.Columns.Add(StringLookup.cpi(136), Type.GetType(StringLookup.cpi(82)));
            this.marketTable.Columns.Add(StringLookup.cpi(8000), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8012), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8034), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8056), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8066), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8086), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8106), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8118), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8140), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8162), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8174), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8196), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8218), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8228), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8248), Type.GetType(StringLookup.cpi(190)));
            this.marketTable.Columns.Add(StringLookup.cpi(8268), Type.GetType(StringLookup.cpi(190)));
        }

        #region
        /// <summary>
        /// Rebuilds every column from scratch in a fixed order: the link column, five price groups,
        /// then volume. Spans are cleared first because addPriceColumnGroup records them by column
        /// index, and those indexes change when the checkboxes change.
        /// </summary>
        private void initMarketAreaDataGridView()
        {
            this.dgvMarketAreaExchangeRate.Columns.Clear();
            this.dgvMarketAreaExchangeRate.ClearSpans();
            this.dgvMarketAreaExchangeRate.ColumnHeadersHeight = 40;
            this.dgvMarketAreaExchangeRate.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            // Binds to the same key that RefreshGrid fills with the market name. Its Name is what
            // the click handler checks before it opens a site.
            DataGridViewColumn codeCol = new DataGridViewColumn();
            codeCol.Name = StringLookup.cpi(8284);
            codeCol.CellTemplate = new DataGridViewLinkCell();
            codeCol.Width = 80;
            codeCol.HeaderText = StringLookup.cpi(8314);
            codeCol.DataPropertyName = StringLookup.cpi(112);
            codeCol.ReadOnly = true;
            this.dgvMarketAreaExchangeRate.Columns.Add(codeCol);

            // Each group shows the same sub-columns, chosen by the checkbox states read at the
            // time of the rebuild.
            this.addPriceColumnGroup(StringLookup.cpi(8000), this.chkOriginalPrice.Checked, this.chkExchangeRateLocalCurrency.Checked, this.chkExchangeRateReferCurrency.Checked, StringLookup.cpi(8322));
            this.addPriceColumnGroup(StringLookup.cpi(8056), this.chkOriginalPrice.Checked, this.chkExchangeRateLocalCurrency.Checked, this.chkExchangeRateReferCurrency.Checked, StringLookup.cpi(8330));
            this.addPriceColumnGroup(StringLookup.cpi(8106), this.chkOriginalPrice.Checked, this.chkExchangeRateLocalCurrency.Checked, this.chkExchangeRateReferCurrency.Checked, StringLookup.cpi(8338));
            this.addPriceColumnGroup(StringLookup.cpi(8162), this.chkOriginalPrice.Checked, this.chkExchangeRateLocalCurrency.Checked, this.chkExchangeRateReferCurrency.Checked, StringLookup.cpi(8346));
            this.addPriceColumnGroup(StringLookup.cpi(8218), this.chkOriginalPrice.Checked, this.chkExchangeRateLocalCurrency.Checked, this.chkExchangeRateReferCurrency.Checked, StringLookup.cpi(8354));

            DataGridViewColumn volumeCol = new DataGridViewColumn();
            volumeCol.Name = StringLookup.cpi(8362);
            volumeCol.CellTemplate = new DataGridViewTextBoxCell();
            volumeCol.Width = 80;
            volumeCol.HeaderText = StringLookup.cpi(8384);
            // Binds to the key that RefreshGrid fills with the unconverted ticker volume.
            volumeCol.DataPropertyName = StringLookup.cpi(8268);
            volumeCol.ReadOnly = true;
            this.dgvMarketAreaExchangeRate.Columns.Add(volumeCol);
        }

        /// <summary>
        /// Appends up to three sub-columns for one price key and returns how many were added.
        /// Example: one column already exists and only Local and Refer are checked, so firstIndex
        /// is 1, two columns are added and a span over columns 1–2 carries groupHeader. With one
        /// column, that column's own header becomes groupHeader and no span is made. With none,
        /// nothing is added and 0 is returned.
        /// </summary>
        private int addPriceColumnGroup(string priceKey, bool showOriginal, bool showLocal, bool showRefer, string groupHeader)
        {
            DataGridViewColumnCollection columns = this.dgvMarketAreaExchangeRate.Columns;
            // Taken before any column is added, so it is the index of the group's first new
            // column.
            int firstIndex = columns.Count;
            int addedCount = 0;

            if (showOriginal)
            {
                addedCount++;
                DataGridViewColumn originalCol = new DataGridViewColumn();
                originalCol.Name = priceKey + StringLookup.cpi(8394);
                originalCol.CellTemplate = new DataGridViewTextBoxCell();
                originalCol.Width = 70;
                originalCol.HeaderText = StringLookup.cpi(8410);
                // The original price binds to the bare key, while the local and reference columns
                // bind to the key plus a suffix, matching what RefreshGrid writes.
                originalCol.DataPropertyName = priceKey;
                originalCol.ReadOnly = true;
                columns.Add(originalCol);
            }

            if (showLocal)
            {
                addedCount++;
                DataGridViewColumn localCol = new DataGridViewColumn();
                localCol.Name = priceKey + StringLookup.cpi(8418);
                localCol.CellTemplate = new DataGridViewTextBoxCell();
                localCol.Width = 70;
                // Header text is read from the currency when the columns are built; it only
                // changes when the columns are rebuilt.
                localCol.HeaderText = this.marketArea.LocalCurrency.ToString();
                localCol.DataPropertyName = priceKey + StringLookup.cpi(8438);
                localCol.ReadOnly = true;
                columns.Add(localCol);
            }

            if (showRefer)
            {
                addedCount++;
                DataGridViewColumn referCol = new DataGridViewColumn();
                referCol.Name = priceKey + StringLookup.cpi(8452);
                referCol.CellTemplate = new DataGridViewTextBoxCell();
                referCol.Width = 70;
                referCol.HeaderText = this.marketArea.ReferCurrency.ToString();
                referCol.DataPropertyName = priceKey + StringLookup.cpi(8472);
                referCol.ReadOnly = true;
                columns.Add(referCol);
            }

            if (addedCount == 1)
            {
                columns[columns.Count - 1].HeaderText = groupHeader;
            }
            else if (addedCount > 1)
            {
                this.dgvMarketAreaExchangeRate.AddSpan(firstIndex, addedCount, groupHeader);
            }
            return addedCount;
        }

        #endregion

        #region

        /// <summary>
        /// For each agent, walks every known currency in ascending priority and pairs it, as second
        /// currency, with the currency selected in the combo box. The first pair the agent supports
        /// gives that agent's single row. If that pair has no ticker yet, the inner loop ends, so
        /// the agent gets no row in this refresh.
        /// </summary>
        public void RefreshGrid()
        {
            TradePair tradePair;
            MarketTicker marketTicker;
            DataRow dr;
            string exchangeRateUnit;
            double rate;
            List<string> viaCurrencyCodeList;

            this.marketTable.Rows.Clear();

            foreach (IMarketAgent marketAgent in this.marketArea.MarketAgentList)
            {
                IEnumerable<CurrencyType> currencyTypeValues = CurrencyType.CurrencyTypeList.Values
                    .OrderBy<CurrencyType, int>(currencyType => currencyType.Priority);

                foreach (CurrencyType currencyType in currencyTypeValues)
                {
                    // SelectedItem is read through an as-cast; an item that is not a CurrencyType
                    // becomes null here.
                    tradePair = new TradePair(this.cmbMarketTagList.SelectedItem as CurrencyType, currencyType);
                    if (!marketAgent.SupportedTradePairs.Contains(tradePair))
                    {
                        continue;
                    }
                    if (!marketAgent.MarketTickerDic.ContainsKey(tradePair))
                    {
                        break;
                    }

                    marketTicker = marketAgent.MarketTickerDic[tradePair];
                    dr = this.marketTable.NewRow();
                    dr[StringLookup.cpi(38)] = marketAgent.Market.MarketCode;
                    dr[StringLookup.cpi(112)] = marketAgent.Market.MarketName;
                    dr[StringLookup.cpi(136)] = marketAgent.Market.Site;

                    // The original prices use rate 1 and an empty suffix, so they land in the bare
                    // price-key columns. Each value is rounded to 5 decimals, e.g. 0.123456789
                    // becomes 0.12346.
                    exchangeRateUnit = "";
                    rate = 1d;
                    viaCurrencyCodeList = new List<string>();
                    dr[StringLookup.cpi(8000) + exchangeRateUnit] = Math.Round(marketTicker.Last * rate, 5);
                    dr[StringLookup.cpi(8056) + exchangeRateUnit] = Math.Round(marketTicker.Buy * rate, 5);
                    dr[StringLookup.cpi(8106) + exchangeRateUnit] = Math.Round(marketTicker.Sell * rate, 5);
                    dr[StringLookup.cpi(8162) + exchangeRateUnit] = Math.Round(marketTicker.High * rate, 5);
                    dr[StringLookup.cpi(8218) + exchangeRateUnit] = Math.Round(marketTicker.Low * rate, 5);

                    exchangeRateUnit = StringLookup.cpi(8438);
                    viaCurrencyCodeList = new List<string>();
                    rate = 0d;
                    // Gets the rate from the pair's second currency to the local currency; each
                    // price is multiplied by it, e.g. Last 2.5 at rate 6.8 gives 17.
                    this.marketArea.supperExchangeRateMgmt.GetSupperExchangeRate(
                        marketAgent,
                        marketTicker.TradePair.SecondCurrency,
                        this.marketArea.LocalCurrency,
                        out rate,
                        viaCurrencyCodeList);
                    dr[StringLookup.cpi(8000) + exchangeRateUnit] = Math.Round(marketTicker.Last * rate, 5);
                    dr[StringLookup.cpi(8056) + exchangeRateUnit] = Math.Round(marketTicker.Buy * rate, 5);
                    dr[StringLookup.cpi(8106) + exchangeRateUnit] = Math.Round(marketTicker.Sell * rate, 5);
                    dr[StringLookup.cpi(8162) + exchangeRateUnit] = Math.Round(marketTicker.High * rate, 5);
                    dr[StringLookup.cpi(8218) + exchangeRateUnit] = Math.Round(marketTicker.Low * rate, 5);

                    rate = 0d;
                    exchangeRateUnit = StringLookup.cpi(8472);
                    viaCurrencyCodeList = new List<string>();
                    // The same conversion, this time into the reference currency, stored under the
                    // reference suffix.
                    this.marketArea.supperExchangeRateMgmt.GetSupperExchangeRate(
                        marketAgent,
                        marketTicker.TradePair.SecondCurrency,
                        this.marketArea.ReferCurrency,
                        out rate,
                        viaCurrencyCodeList);
                    dr[StringLookup.cpi(8000) + exchangeRateUnit] = Math.Round(marketTicker.Last * rate, 5);
                    dr[StringLookup.cpi(8056) + exchangeRateUnit] = Math.Round(marketTicker.Buy * rate, 5);
                    dr[StringLookup.cpi(8106) + exchangeRateUnit] = Math.Round(marketTicker.Sell * rate, 5);
                    dr[StringLookup.cpi(8162) + exchangeRateUnit] = Math.Round(marketTicker.High * rate, 5);
                    dr[StringLookup.cpi(8218) + exchangeRateUnit] = Math.Round(marketTicker.Low * rate, 5);

                    // Volume is stored as given, with no conversion or rounding.
                    dr[StringLookup.cpi(8268)] = marketTicker.Volume;
                    this.marketTable.Rows.Add(dr);

                    //One row per market
                    break;
                }
            }

            // Re-assigning the source rebinds the grid to the refilled table; only the columns
            // built earlier are shown.
            this.dgvMarketAreaExchangeRate.DataSource = this.marketTable;
        }

        #endregion

        #endregion

        #region
        /// <summary>
        /// Picking another base currency rebuilds every row for the new pairs.
        /// </summary>
        private void cmbMarketTagList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshGrid();
        }

        #endregion

        #region

        /// <summary>
        /// Updates the currency-pair label on every tick, but fetches the rate and refreshes the
        /// grid only on every second tick: tick one sets the count to 1 and returns, tick two sets
        /// it to 2, resets it and proceeds. With a 1000 ms interval, that is about every two
        /// seconds.
        /// </summary>
        private void refreshLocalCurrencyExchangeRate(object sender, EventArgs e)
        {
            ExchangeRate exchangeRate;

            this.lblLocalExchangeRate.Text = this.marketArea.ReferCurrency.Code
                + StringLookup.cpi(8486)
                + this.marketArea.LocalCurrency.Code;

            this.tickCount++;
            if (this.tickCount != 2)
            {
                return;
            }
            this.tickCount = 0;

            exchangeRate = ExchangeRateMgmt.GetExchangeRate(
                this.marketArea.ReferCurrency,
                this.marketArea.LocalCurrency);

            // A null rate leaves the label's previous text in place; the grid is still refreshed.
            if (exchangeRate != null)
            {
                this.lblCoinExchangeRate.Text = StringLookup.cpi(8492) + Math.Round(exchangeRate.Rate, 5).ToString();
            }
            this.RefreshGrid();
        }

        #endregion

        void MarketGridControl_Load(object sender, EventArgs e)
        {
            // Columns come first; they read the checkboxes and the area's currencies.
            this.initMarketAreaDataGridView();

            // The table must exist before the combo is bound, since binding can raise
            // SelectedIndexChanged, which calls RefreshGrid.
            this.loadMarketTable();

            this.loadExchangeCurrencyTypeList();

            this.cmbMarketTagList.DataSource = this.currencyTypeList;

            //init Timer
            this.refreshTimer = new Timer();
            // One-second ticks; the handler acts on every second one.
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshLocalCurrencyExchangeRate);
            this.refreshTimer.Start();

            // Fills the grid at once rather than waiting for the second timer tick.
            this.RefreshGrid();
        }

        /// <summary>
        /// Shared by all three checkboxes: the columns and spans are rebuilt for the new choice,
        /// then the rows are refilled so the new columns have data.
        /// </summary>
        private void allCol_CheckedChanged(object sender, EventArgs e)
        {
            this.initMarketAreaDataGridView();

            this.RefreshGrid();
        }

        public void StopRefresh()
        {
            // The timer is created only in Load, so this call can come before Load without
            // failing.
            if (this.refreshTimer != null)
            {
                this.refreshTimer.Stop();
            }
        }

        /// <summary>
        /// Opens a market's site when its name link is clicked. Header clicks (row index below 0)
        /// and clicks in any other column are ignored.
        /// </summary>
        private void dgvMarketAreaExchangeRate_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (this.dgvMarketAreaExchangeRate.CurrentCell.OwningColumn.Name != StringLookup.cpi(8284))
            {
                return;
            }
            DataRowView dataRowView = (DataRowView)this.dgvMarketAreaExchangeRate.CurrentRow.DataBoundItem;
            if (dataRowView == null)
            {
                return;
            }
            // The row's code field, filled from MarketCode, is the key for the cache lookup. The
            // Site found there is passed to Process.Start, which hands it to the shell to open.
            Market market = MarketDS.GetMarketFromCache(dataRowView[StringLookup.cpi(38)].ToString());
            Process.Start(market.Site);
        }
        #endregion

    }
}
