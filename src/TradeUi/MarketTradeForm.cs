/*
 * Shows the cached markets in a list and, for the selected market, a settings panel beside it.
 * Selecting a market, calling ReloadMarket or a user change in BtcJLContext all lead to
 * LoadSelectedMarket. That method reads the market, plus the current user's account and setting
 * for it, from the business caches and passes them to the panel. The panel must exist before the
 * list gets its data source, and the user-change handler added on Load is removed in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BtcJL.Common;
using BtcJL.Business;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using Localization;

namespace TradeUi
{
    /// <summary>
    /// 市场交易面板
    /// </summary>
    internal partial class MarketTradeForm : Form
    {
        /// <summary>
        /// Created in Load and filled by LoadSelectedMarket; it is null until Load runs.
        /// </summary>
        private MarketSettingsUi.MarketPanel marketPanel;
        /// <summary>
        /// Comes from the constructor and is passed to the panel when the panel is built.
        /// </summary>
        private MarketArea marketArea;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpMarketList;
        private System.Windows.Forms.ListBox lbxCurrentMarket;
        private System.Windows.Forms.GroupBox grpCurrentMarket;

        public MarketTradeForm(MarketArea marketArea)
        {
            // Must run before InitializeComponent, which takes control names and captions from
            // StringLookup.
            Services.Startup.EnsureStringsLoaded();
            this.marketArea = marketArea;
            InitializeComponent();
        }

        private void MarketTradeForm_Load(object sender, EventArgs e)
        {
            // Fires on each user change until Dispose removes it. It reloads whichever market
            // is currently selected, using the new user's account and settings.
            BtcJL.Common.BtcJLContext.UserChanged += new EventHandler(OnUserChanged);

            marketPanel = new MarketSettingsUi.MarketPanel(marketArea);
            marketPanel.Dock = DockStyle.Fill;
            this.grpCurrentMarket.Controls.Add(marketPanel);

            this.lbxCurrentMarket.Items.Clear();
            this.lbxCurrentMarket.DisplayMember = StringLookup.cpi(112);
            this.lbxCurrentMarket.ValueMember = StringLookup.cpi(38);
            // Set last, after the display and value members and the panel, because binding can
            // select the first market and raise SelectedIndexChanged, which loads that market into
            // the panel.
            this.lbxCurrentMarket.DataSource = BtcJL.Business.MarketDS.CachedMarketList.Values.ToArray();
        }

        private void LoadSelectedMarket()
        {
            // The value bound through ValueMember is the market code, the key for all three cache
            // lookups below.
            string marketCode = this.lbxCurrentMarket.SelectedValue.ToString();
            Market market = BtcJL.Business.MarketDS.GetMarketFromCache(marketCode);

            // Accounts and settings are per user, so each lookup is keyed by both the market code
            // and the current user's id.
            MarketAccount marketAccount = BtcJL.Business.MarketAccountDS.GetMarketAccountFromCache(marketCode, BtcJLContext.CurUser.UserId);

            MarketSetting marketSetting = BtcJL.Business.MarketSettingDS.GetMarketSettingFromCache(marketCode, BtcJLContext.CurUser.UserId);

            // The caption is a localized prefix followed by the market name.
            this.grpCurrentMarket.Text = StringLookup.cpi(1936) + market.MarketName;

            this.marketPanel.PopulateFields(market, marketAccount, marketSetting);
        }

        private void lbxCurrentMarket_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadSelectedMarket();
        }

        public void ReloadMarket()
        {
            LoadSelectedMarket();
        }

        private void OnUserChanged(object sender, EventArgs e)
        {
            this.ReloadMarket();
        }

        private void MarketTradeForm_MouseEnter(object sender, EventArgs e)
        {
        }

        private void MarketTradeForm_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A new delegate for the same method on the same instance compares equal, so this
            // removes the handler added in Load. Without it, the static event would keep the form
            // alive.
            BtcJL.Common.BtcJLContext.UserChanged -= new EventHandler(OnUserChanged);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpMarketList = new System.Windows.Forms.GroupBox();
            this.lbxCurrentMarket = new System.Windows.Forms.ListBox();
            this.grpCurrentMarket = new System.Windows.Forms.GroupBox();
            this.grpMarketList.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMarketList
            // 
            this.grpMarketList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpMarketList.Controls.Add(this.lbxCurrentMarket);
            this.grpMarketList.Location = new System.Drawing.Point(4, 4);
            this.grpMarketList.Name = StringLookup.cpi(2096);
            this.grpMarketList.Size = new System.Drawing.Size(149, 769);
            this.grpMarketList.TabIndex = 0;
            this.grpMarketList.TabStop = false;
            this.grpMarketList.Text = StringLookup.cpi(784);
            // 
            // lbxCurrentMarket
            // 
            this.lbxCurrentMarket.Font = new System.Drawing.Font(StringLookup.cpi(2274), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbxCurrentMarket.FormattingEnabled = true;
            this.lbxCurrentMarket.ItemHeight = 16;
            this.lbxCurrentMarket.Location = new System.Drawing.Point(6, 14);
            this.lbxCurrentMarket.Name = StringLookup.cpi(19280);
            this.lbxCurrentMarket.Size = new System.Drawing.Size(137, 452);
            this.lbxCurrentMarket.TabIndex = 0;
            this.lbxCurrentMarket.SelectedIndexChanged += new System.EventHandler(this.lbxCurrentMarket_SelectedIndexChanged);
            // 
            // grpCurrentMarket
            // 
            this.grpCurrentMarket.Location = new System.Drawing.Point(159, 4);
            this.grpCurrentMarket.Name = StringLookup.cpi(10234);
            this.grpCurrentMarket.Size = new System.Drawing.Size(575, 635);
            this.grpCurrentMarket.TabIndex = 1;
            this.grpCurrentMarket.TabStop = false;
            this.grpCurrentMarket.Text = StringLookup.cpi(19300);
            // 
            // MarketTradeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(746, 782);
            this.Controls.Add(this.grpCurrentMarket);
            this.Controls.Add(this.grpMarketList);
            this.Name = StringLookup.cpi(19312);
            this.Text = StringLookup.cpi(19300);
            this.Load += new System.EventHandler(this.MarketTradeForm_Load);
            this.Shown += new System.EventHandler(this.MarketTradeForm_Shown);
            this.MouseEnter += new System.EventHandler(this.MarketTradeForm_MouseEnter);
            this.grpMarketList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
