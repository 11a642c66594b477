/*
 * Shows the balances held with each market agent as a grid. Each currency in an agent's account
 * becomes a row with its free and frozen amounts and its value in a local and a reference
 * currency. Per-agent subtotal rows and per-currency total rows follow. InitializeTable runs once
 * to build the header spans and the backing DataTable. RefreshResults rebuilds every row,
 * recomputes the two grand totals shown in the labels and rebinds the grid. After Load, a
 * one-second timer calls RefreshResults on every second tick until StopRefresh. RowPrePaint shades
 * subtotal and total rows by matching marker strings in their cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BtcJL.MarketEngines.CurrencyExchangeRate;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using Localization;

namespace BalanceViews
{
    internal class MarketBalanceControl : UserControl
    {
        private MarketArea marketArea;
        private DataTable balanceTable;
        private System.Windows.Forms.Timer refreshTimer;
        private IList<IMarketAgent> marketAgents;
        /// <summary>
        /// Grand totals across all agents, reset and re-summed on each refresh; they hold unrounded
        /// values.
        /// </summary>
        private double totalLocalValue;
        private double totalReferValue;
        /// <summary>
        /// Counts timer ticks so that only every second tick triggers a refresh.
        /// </summary>
        private int tickCount;
        private System.ComponentModel.IContainer components = null;
        private Label separatorLabel;
        private Label localCurrencyLabel;
        private Label exchangeRateLabel;
        private Label exchangeRateCaptionLabel;
        private Label referTotalLabel;
        private Label referCurrencyLabel;
        private Label localTotalLabel;
        private Label totalCaptionLabel;
        private CellMerge.MarketGridModel balanceGrid;
        private DataGridViewTextBoxColumn marketColumn;
        private DataGridViewTextBoxColumn currencyColumn;
        private DataGridViewTextBoxColumn freeAmountColumn;
        private DataGridViewTextBoxColumn frozenAmountColumn;
        private DataGridViewTextBoxColumn localValueColumn;
        private DataGridViewTextBoxColumn referValueColumn;

        public MarketBalanceControl(MarketArea area, IList<IMarketAgent> marketAgentList)
        {
            // Runs before InitializeComponent because the designer code reads every name and
            // caption through StringLookup.cpi.
            Services.Startup.EnsureStringsLoaded();
            InitializeComponent();
            marketArea = area;
            marketAgents = marketAgentList;
            InitializeTable();
        }

        private void InitializeTable()
        {
            // Replaces the AutoSize header mode set in InitializeComponent with a fixed 40-pixel
            // header.
            balanceGrid.ColumnHeadersHeight = 40;
            balanceGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Adds to the MergeColumns list that InitializeComponent loaded from resources; it
            // does not replace it.
            balanceGrid.MergeColumns.Add(StringLookup.cpi(38));
            // The AddSpan calls take a start column, a span and a caption, so columns 1–3 and 4–5
            // share the two captions.
            balanceGrid.AddSpan(1, 3, StringLookup.cpi(62));
            balanceGrid.AddSpan(4, 2, StringLookup.cpi(70));
            // The table has eight columns, but the grid shows only the six whose DataPropertyName
            // matches, because Load turns off AutoGenerateColumns.
            balanceTable = new DataTable();
            balanceTable.Columns.Add(StringLookup.cpi(38), Type.GetType(StringLookup.cpi(82)));
            balanceTable.Columns.Add(StringLookup.cpi(112), Type.GetType(StringLookup.cpi(82)));
            balanceTable.Columns.Add(StringLookup.cpi(136), Type.GetType(StringLookup.cpi(82)));
            balanceTable.Columns.Add(StringLookup.cpi(148), Type.GetType(StringLookup.cpi(82)));
            balanceTable.Columns.Add(StringLookup.cpi(166), Type.GetType(StringLookup.cpi(190)));
            balanceTable.Columns.Add(StringLookup.cpi(222), Type.GetType(StringLookup.cpi(190)));
            balanceTable.Columns.Add(StringLookup.cpi(250), Type.GetType(StringLookup.cpi(190)));
            balanceTable.Columns.Add(StringLookup.cpi(274), Type.GetType(StringLookup.cpi(190)));
        }

        /// <summary>
        /// Replaces the agent list and rebuilds at once instead of waiting for the next timer
        /// refresh.
        /// </summary>
        public void SetMarketAgents(IList<IMarketAgent> marketAgentList)
        {
            marketAgents = marketAgentList;
            RefreshResults();
        }

        public void RefreshResults()
        {
            // Clearing rows and totals first keeps repeated timer calls from piling up rows. When
            // the agent list is null, the method returns here, so the labels and data source keep
            // their earlier values.
            balanceTable.Rows.Clear();
            totalLocalValue = 0d;
            totalReferValue = 0d;
            if (marketAgents == null)
            {
                return;
            }

            foreach (IMarketAgent agent in marketAgents)
            {
                // An agent with no account info adds no rows and no subtotal.
                if (agent.AccountInfo == null)
                {
                    continue;
                }

                double agentLocalValue = 0d;
                double agentReferValue = 0d;
                foreach (FinanceDataUnit unit in agent.AccountInfo.Values)
                {
                    DataRow row = balanceTable.NewRow();
                    row[StringLookup.cpi(38)] = agent.Market.MarketCode;
                    row[StringLookup.cpi(112)] = agent.Market.MarketName;
                    row[StringLookup.cpi(136)] = agent.Market.Site;
                    row[StringLookup.cpi(148)] = unit.Currency.ToString();
                    row[StringLookup.cpi(166)] = unit.FreeAmount;
                    row[StringLookup.cpi(222)] = unit.FrozenAmount;
                    double amount = unit.FreeAmount + unit.FrozenAmount;
                    // A currency with nothing free or frozen is dropped. The row filled above is
                    // abandoned because Rows.Add is never reached.
                    if (amount == 0d)
                    {
                        continue;
                    }

                    double localValue = 0d;
                    double referValue = 0d;
                    double localRate = 0d;
                    List<string> localRatePath = new List<string>();
                    // Both rate lookups use the same pattern: any rate that is not positive leaves
                    // the value at 0. For example, an amount of 2.5 at rate 4 gives 10. The row
                    // stores the value rounded to five places.
                    marketArea.supperExchangeRateMgmt.GetSupperExchangeRate(agent, unit.Currency, marketArea.LocalCurrency, out localRate, localRatePath);
                    if (localRate > 0d)
                    {
                        localValue = amount * localRate;
                    }
                    row[StringLookup.cpi(250)] = Math.Round(localValue, 5);

                    double referRate = 0d;
                    List<string> referRatePath = new List<string>();
                    marketArea.supperExchangeRateMgmt.GetSupperExchangeRate(agent, unit.Currency, marketArea.ReferCurrency, out referRate, referRatePath);
                    if (referRate > 0d)
                    {
                        referValue = amount * referRate;
                    }
                    row[StringLookup.cpi(274)] = Math.Round(referValue, 5);

                    // Sums take the unrounded values, so the grand-total labels may differ
                    // slightly from adding up the rounded row cells.
                    agentLocalValue += localValue;
                    agentReferValue += referValue;
                    totalLocalValue += localValue;
                    totalReferValue += referValue;
                    balanceTable.Rows.Add(row);
                }

                if (agentLocalValue != 0d || agentReferValue != 0d)
                {
                    // A subtotal is added only when the list has more than one agent and this
                    // agent's value is non-zero. Its currency cell holds the cpi(298) marker that
                    // RowPrePaint looks for.
                    if (marketAgents.Count > 1)
                    {
                        DataRow subtotalRow = balanceTable.NewRow();
                        subtotalRow[StringLookup.cpi(38)] = agent.Market.MarketCode;
                        subtotalRow[StringLookup.cpi(112)] = agent.Market.MarketName;
                        subtotalRow[StringLookup.cpi(136)] = agent.Market.Site;
                        subtotalRow[StringLookup.cpi(148)] = StringLookup.cpi(298);
                        subtotalRow[StringLookup.cpi(250)] = Math.Round(agentLocalValue, 5);
                        subtotalRow[StringLookup.cpi(274)] = Math.Round(agentReferValue, 5);
                        balanceTable.Rows.Add(subtotalRow);
                    }
                }
            }

            // DataTable.Select returns an array snapshot, so the total rows appended in the loop
            // below are not regrouped. Rows passing the cpi(306) filter are grouped by currency
            // cell and their amount and value columns are summed. The cpi(366) market name marks
            // these rows for RowPrePaint.
            var currencyTotals = balanceTable.Select(StringLookup.cpi(306)).AsEnumerable()
                .GroupBy(r => new { ResType = r[StringLookup.cpi(148)] })
                .Select(g => new
                {
                    MarketCode = StringLookup.cpi(366),
                    MarketName = StringLookup.cpi(366),
                    Site = "",
                    ResType = g.Key.ResType,
                    FrozenAmount = g.Sum(r => r.Field<decimal>(StringLookup.cpi(222))),
                    FreeAmount = g.Sum(r => r.Field<decimal>(StringLookup.cpi(166))),
                    LocalValue = g.Sum(r => r.Field<decimal>(StringLookup.cpi(250))),
                    ReferValue = g.Sum(r => r.Field<decimal>(StringLookup.cpi(274)))
                });

            foreach (var total in currencyTotals)
            {
                DataRow totalRow = balanceTable.NewRow();
                totalRow[StringLookup.cpi(38)] = total.MarketCode;
                totalRow[StringLookup.cpi(112)] = total.MarketName;
                totalRow[StringLookup.cpi(136)] = total.Site;
                totalRow[StringLookup.cpi(148)] = total.ResType;
                totalRow[StringLookup.cpi(222)] = total.FrozenAmount;
                totalRow[StringLookup.cpi(166)] = total.FreeAmount;
                totalRow[StringLookup.cpi(250)] = total.LocalValue;
                totalRow[StringLookup.cpi(274)] = total.ReferValue;
                balanceTable.Rows.Add(totalRow);
            }

            localCurrencyLabel.Text = marketArea.LocalCurrency.ToString();
            referCurrencyLabel.Text = marketArea.ReferCurrency.ToString();
            // The grand totals are shown rounded to two places, while row values keep five.
            localTotalLabel.Text = Math.Round(totalLocalValue, 2).ToString();
            referTotalLabel.Text = Math.Round(totalReferValue, 2).ToString();
            // Looks up the rate from the reference currency to the local currency. When the lookup
            // returns null, the label shows the cpi(358) string instead.
            ExchangeRate exchangeRate = ExchangeRateMgmt.GetExchangeRate(marketArea.ReferCurrency, marketArea.LocalCurrency);
            exchangeRateCaptionLabel.Text = string.Format(StringLookup.cpi(340), marketArea.ReferCurrency, marketArea.LocalCurrency);
            if (exchangeRate == null)
            {
                exchangeRateLabel.Text = StringLookup.cpi(358);
            }
            else
            {
                exchangeRateLabel.Text = Math.Round(exchangeRate.Rate, 5).ToString();
            }
            // Reassigning the data source on each refresh makes the grid rebind to the rebuilt
            // rows.
            balanceGrid.DataSource = balanceTable;
        }

        private void MarketBalanceControl_Load(object sender, EventArgs e)
        {
            // Turning off auto-generation keeps the grid to the six designer columns and hides the
            // other table columns.
            balanceGrid.AutoGenerateColumns = false;
            refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
            // Started before the first RefreshResults, so refreshes then repeat about every two
            // seconds from the Tick handler.
            refreshTimer.Start();
            RefreshResults();
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            tickCount++;
            if (tickCount == 2)
            {
                tickCount = 0;
                RefreshResults();
            }
            // Runs on every tick, including ticks that do not refresh.
            Application.DoEvents();
        }

        public void StopRefresh()
        {
            // The timer is created only in Load, so it is null if StopRefresh is called before the
            // control loads.
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
            }
        }

        private void BalanceGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Guards against a paint event arriving for a row index outside the current row
            // collection.
            if (e.RowIndex >= balanceGrid.Rows.Count)
            {
                return;
            }
            DataGridViewRow row = balanceGrid.Rows[e.RowIndex];
            if (row.DataBoundItem == null)
            {
                return;
            }
            if (!(row.DataBoundItem is DataRowView))
            {
                return;
            }
            DataRowView view = (DataRowView)row.DataBoundItem;
            if (view[StringLookup.cpi(148)].ToString() == StringLookup.cpi(298))
            {
                // For subtotal rows, every cell except the first column gets a Snow background.
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.ColumnIndex > 0)
                    {
                        cell.Style.BackColor = Color.Snow;
                    }
                }
            }
            if (view[StringLookup.cpi(112)].ToString() == StringLookup.cpi(366))
            {
                // Total rows get WhiteSmoke on the whole row through its default style.
                row.DefaultCellStyle.BackColor = Color.WhiteSmoke;
            }
        }

        /// <summary>
        /// Disposes only the designer components container; the refresh timer is not added to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the labels in a single row at y=15 with the grid below at y=44. The grid is
        /// anchored on all four sides so it stretches with the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketBalanceControl));
            separatorLabel = new Label();
            localCurrencyLabel = new Label();
            exchangeRateLabel = new Label();
            exchangeRateCaptionLabel = new Label();
            referTotalLabel = new Label();
            referCurrencyLabel = new Label();
            localTotalLabel = new Label();
            totalCaptionLabel = new Label();
            balanceGrid = new CellMerge.MarketGridModel();
            marketColumn = new DataGridViewTextBoxColumn();
            currencyColumn = new DataGridViewTextBoxColumn();
            freeAmountColumn = new DataGridViewTextBoxColumn();
            frozenAmountColumn = new DataGridViewTextBoxColumn();
            localValueColumn = new DataGridViewTextBoxColumn();
            referValueColumn = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)balanceGrid).BeginInit();
            SuspendLayout();
            // 
            // separatorLabel
            // 
            separatorLabel.AutoSize = true;
            separatorLabel.Location = new Point(180, 15);
            separatorLabel.Name = StringLookup.cpi(374);
            separatorLabel.Size = new Size(17, 12);
            separatorLabel.TabIndex = 27;
            separatorLabel.Text = StringLookup.cpi(390);
            // 
            // localCurrencyLabel
            // 
            localCurrencyLabel.AutoSize = true;
            localCurrencyLabel.Location = new Point(87, 15);
            localCurrencyLabel.Name = StringLookup.cpi(396);
            localCurrencyLabel.Size = new Size(23, 12);
            localCurrencyLabel.TabIndex = 26;
            localCurrencyLabel.Text = StringLookup.cpi(442);
            // 
            // exchangeRateLabel
            // 
            exchangeRateLabel.AutoSize = true;
            exchangeRateLabel.Location = new Point(572, 15);
            exchangeRateLabel.Name = StringLookup.cpi(452);
            exchangeRateLabel.Size = new Size(11, 12);
            exchangeRateLabel.TabIndex = 25;
            exchangeRateLabel.Text = StringLookup.cpi(480);
            // 
            // exchangeRateCaptionLabel
            // 
            exchangeRateCaptionLabel.AutoSize = true;
            exchangeRateCaptionLabel.Location = new Point(519, 15);
            exchangeRateCaptionLabel.Name = StringLookup.cpi(486);
            exchangeRateCaptionLabel.Size = new Size(53, 12);
            exchangeRateCaptionLabel.TabIndex = 24;
            exchangeRateCaptionLabel.Text = StringLookup.cpi(514);
            // 
            // referTotalLabel
            // 
            referTotalLabel.AutoSize = true;
            referTotalLabel.Location = new Point(251, 15);
            referTotalLabel.Name = StringLookup.cpi(534);
            referTotalLabel.Size = new Size(11, 12);
            referTotalLabel.TabIndex = 21;
            referTotalLabel.Text = StringLookup.cpi(480);
            // 
            // referCurrencyLabel
            // 
            referCurrencyLabel.AutoSize = true;
            referCurrencyLabel.Location = new Point(227, 15);
            referCurrencyLabel.Name = StringLookup.cpi(564);
            referCurrencyLabel.Size = new Size(23, 12);
            referCurrencyLabel.TabIndex = 20;
            referCurrencyLabel.Text = StringLookup.cpi(610);
            // 
            // localTotalLabel
            // 
            localTotalLabel.AutoSize = true;
            localTotalLabel.Location = new Point(111, 15);
            localTotalLabel.Name = StringLookup.cpi(620);
            localTotalLabel.Size = new Size(11, 12);
            localTotalLabel.TabIndex = 19;
            localTotalLabel.Text = StringLookup.cpi(480);
            // 
            // totalCaptionLabel
            // 
            totalCaptionLabel.AutoSize = true;
            totalCaptionLabel.Location = new Point(1, 15);
            totalCaptionLabel.Name = StringLookup.cpi(650);
            totalCaptionLabel.Size = new Size(89, 12);
            totalCaptionLabel.TabIndex = 18;
            totalCaptionLabel.Text = StringLookup.cpi(666);
            // 
            // balanceGrid
            // 
            balanceGrid.AllowUserToAddRows = false;
            balanceGrid.AllowUserToDeleteRows = false;
            balanceGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            balanceGrid.BackgroundColor = SystemColors.Control;
            balanceGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            balanceGrid.Columns.AddRange(new DataGridViewColumn[] { marketColumn, currencyColumn, freeAmountColumn, frozenAmountColumn, localValueColumn, referValueColumn });
            balanceGrid.Location = new Point(3, 44);
            balanceGrid.HeaderBackColor = SystemColors.Control;
            balanceGrid.MergeColumns = (List<string>)resources.GetObject(StringLookup.cpi(686));
            balanceGrid.Name = StringLookup.cpi(752);
            balanceGrid.ReadOnly = true;
            balanceGrid.RowTemplate.Height = 23;
            balanceGrid.Size = new Size(742, 387);
            balanceGrid.TabIndex = 22;
            balanceGrid.RowPrePaint += new DataGridViewRowPrePaintEventHandler(BalanceGrid_RowPrePaint);
            // 
            // marketColumn
            // 
            marketColumn.DataPropertyName = StringLookup.cpi(112);
            marketColumn.HeaderText = StringLookup.cpi(784);
            marketColumn.Name = StringLookup.cpi(38);
            marketColumn.ReadOnly = true;
            // 
            // currencyColumn
            // 
            currencyColumn.DataPropertyName = StringLookup.cpi(148);
            currencyColumn.HeaderText = StringLookup.cpi(796);
            currencyColumn.Name = StringLookup.cpi(148);
            currencyColumn.ReadOnly = true;
            // 
            // freeAmountColumn
            // 
            freeAmountColumn.DataPropertyName = StringLookup.cpi(166);
            freeAmountColumn.HeaderText = StringLookup.cpi(804);
            freeAmountColumn.Name = StringLookup.cpi(166);
            freeAmountColumn.ReadOnly = true;
            // 
            // frozenAmountColumn
            // 
            frozenAmountColumn.DataPropertyName = StringLookup.cpi(222);
            frozenAmountColumn.HeaderText = StringLookup.cpi(816);
            frozenAmountColumn.Name = StringLookup.cpi(222);
            frozenAmountColumn.ReadOnly = true;
            // 
            // localValueColumn
            // 
            localValueColumn.DataPropertyName = StringLookup.cpi(250);
            localValueColumn.HeaderText = StringLookup.cpi(442);
            localValueColumn.Name = StringLookup.cpi(250);
            localValueColumn.ReadOnly = true;
            // 
            // referValueColumn
            // 
            referValueColumn.DataPropertyName = StringLookup.cpi(274);
            referValueColumn.HeaderText = StringLookup.cpi(610);
            referValueColumn.Name = StringLookup.cpi(274);
            referValueColumn.ReadOnly = true;
            // 
            // MarketBalanceControl
            // 
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(separatorLabel);
            Controls.Add(localCurrencyLabel);
            Controls.Add(exchangeRateLabel);
            Controls.Add(exchangeRateCaptionLabel);
            Controls.Add(referTotalLabel);
            Controls.Add(referCurrencyLabel);
            Controls.Add(localTotalLabel);
            Controls.Add(totalCaptionLabel);
            Controls.Add(balanceGrid);
            Name = StringLookup.cpi(828);
            Size = new Size(748, 434);
            Load += new EventHandler(MarketBalanceControl_Load);
            ((System.ComponentModel.ISupportInitialize)balanceGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
