using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Localization;

namespace MarketSettingsUi
{
    partial class MarketPanel
    {
        /// <summary>
        /// 界面元素
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpOther;
        private System.Windows.Forms.Panel pnlOther;
        /// <summary>
        /// Starts disabled inside a hidden group. Its handler sets the user name and password boxes
        /// from the check state alone, ignoring login and market flags.
        /// </summary>
        private System.Windows.Forms.CheckBox chkNoPwd;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPwdConfirm;
        private System.Windows.Forms.TextBox txtPwdConfirm;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.TextBox txtUserNameConfirm;
        private System.Windows.Forms.Label lblUserNameConfirm;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblTradePwdConfirm;
        private System.Windows.Forms.Label lblTradePwd;
        private System.Windows.Forms.TextBox txtTradePwd;
        private System.Windows.Forms.TextBox txtTradePwdConfirm;
        private System.Windows.Forms.GroupBox grpRefreshInterval;
        private System.Windows.Forms.Label lblSessionUnit;
        private System.Windows.Forms.Label lblTickerUnit;
        private System.Windows.Forms.TextBox txtIntervalOfRefreshTicker;
        private System.Windows.Forms.Label lblIntervalOfRefreshTicker;
        private System.Windows.Forms.Label lblTradeDataUnit;
        private System.Windows.Forms.TextBox txtIntervalOfRefreshTradeData;
        private System.Windows.Forms.Label lblIntervalOfRefreshTradeData;
        private System.Windows.Forms.Label lblAccountInfoUnit;
        private System.Windows.Forms.TextBox txtIntervalOfRefreshSession;
        private System.Windows.Forms.Label lblIntervalOfRefreshSession;
        private System.Windows.Forms.TextBox txtIntervalOfRefreshAccountInfo;
        private System.Windows.Forms.Label lblIntervalOfRefreshAccountInfo;
        private System.Windows.Forms.Label lblDepthDataUnit;
        private System.Windows.Forms.TextBox txtIntervalOfRefreshDepthData;
        private System.Windows.Forms.Label lblIntervalOfRefreshDepthData;
        private System.Windows.Forms.GroupBox grpSafety;
        private System.Windows.Forms.Label lblSafeQtyRateUnit;
        private System.Windows.Forms.TextBox txtMinSafeQty;
        private System.Windows.Forms.Label lblMinSafeQty;
        private System.Windows.Forms.TextBox txtSafeQtyRate;
        private System.Windows.Forms.Label lblSafeQtyRate;
        private System.Windows.Forms.Label lblSafeTimeUnit;
        private System.Windows.Forms.TextBox txtSafeTime;
        private System.Windows.Forms.Label lblSafeTime;
        private System.Windows.Forms.GroupBox grpSellFee;
        private System.Windows.Forms.Label lblSellFeePercent;
        private System.Windows.Forms.TextBox txtSellFeeRate;
        private System.Windows.Forms.RadioButton rdPercentOfSell;
        private System.Windows.Forms.RadioButton rdAmountOfSell;
        private System.Windows.Forms.TextBox txtSellFeeAmount;
        private System.Windows.Forms.GroupBox grpBuyFee;
        private System.Windows.Forms.Label lblBuyFeePercent;
        private System.Windows.Forms.TextBox txtBuyFeeRate;
        private System.Windows.Forms.RadioButton rdPercentOfBuy;
        private System.Windows.Forms.RadioButton rdAmountOfBuy;
        /// <summary>
        /// The fee boxes are capped at five characters, which limits the values the fee checks ever
        /// see.
        /// </summary>
        private System.Windows.Forms.TextBox txtBuyFeeAmount;
        private System.Windows.Forms.TextBox txtSecretKeyConfirm;
        private System.Windows.Forms.Label lblSecretKeyConfirm;
        private System.Windows.Forms.TextBox txtSecretKey;
        private System.Windows.Forms.Label lblSecretKey;
        private System.Windows.Forms.TextBox txtAccessKeyConfirm;
        private System.Windows.Forms.Label lblAccessKeyConfirm;
        private System.Windows.Forms.TextBox txtAccessKey;
        private System.Windows.Forms.Label lblAccessKey;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox grpAccount;
        /// <summary>
        /// Created with components as its container, so Dispose releases it.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnTest;

        /// <summary>
        /// Each pair of fee radio buttons shares one CheckedChanged handler. The user name,
        /// password and trade password boxes start disabled until PopulateFields sets them. Every
        /// Name and caption is read through StringLookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpOther = new System.Windows.Forms.GroupBox();
            this.pnlOther = new System.Windows.Forms.Panel();
            this.chkNoPwd = new System.Windows.Forms.CheckBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPwdConfirm = new System.Windows.Forms.Label();
            this.txtPwdConfirm = new System.Windows.Forms.TextBox();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtUserNameConfirm = new System.Windows.Forms.TextBox();
            this.lblUserNameConfirm = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblTradePwdConfirm = new System.Windows.Forms.Label();
            this.lblTradePwd = new System.Windows.Forms.Label();
            this.txtTradePwd = new System.Windows.Forms.TextBox();
            this.txtTradePwdConfirm = new System.Windows.Forms.TextBox();
            this.grpRefreshInterval = new System.Windows.Forms.GroupBox();
            this.lblSessionUnit = new System.Windows.Forms.Label();
            this.lblTickerUnit = new System.Windows.Forms.Label();
            this.txtIntervalOfRefreshTicker = new System.Windows.Forms.TextBox();
            this.lblIntervalOfRefreshTicker = new System.Windows.Forms.Label();
            this.lblTradeDataUnit = new System.Windows.Forms.Label();
            this.txtIntervalOfRefreshTradeData = new System.Windows.Forms.TextBox();
            this.lblIntervalOfRefreshTradeData = new System.Windows.Forms.Label();
            this.lblAccountInfoUnit = new System.Windows.Forms.Label();
            this.txtIntervalOfRefreshSession = new System.Windows.Forms.TextBox();
            this.lblIntervalOfRefreshSession = new System.Windows.Forms.Label();
            this.txtIntervalOfRefreshAccountInfo = new System.Windows.Forms.TextBox();
            this.lblIntervalOfRefreshAccountInfo = new System.Windows.Forms.Label();
            this.lblDepthDataUnit = new System.Windows.Forms.Label();
            this.txtIntervalOfRefreshDepthData = new System.Windows.Forms.TextBox();
            this.lblIntervalOfRefreshDepthData = new System.Windows.Forms.Label();
            this.grpSafety = new System.Windows.Forms.GroupBox();
            this.lblSafeQtyRateUnit = new System.Windows.Forms.Label();
            this.txtMinSafeQty = new System.Windows.Forms.TextBox();
            this.lblMinSafeQty = new System.Windows.Forms.Label();
            this.txtSafeQtyRate = new System.Windows.Forms.TextBox();
            this.lblSafeQtyRate = new System.Windows.Forms.Label();
            this.lblSafeTimeUnit = new System.Windows.Forms.Label();
            this.txtSafeTime = new System.Windows.Forms.TextBox();
            this.lblSafeTime = new System.Windows.Forms.Label();
            this.grpSellFee = new System.Windows.Forms.GroupBox();
            this.lblSellFeePercent = new System.Windows.Forms.Label();
            this.txtSellFeeRate = new System.Windows.Forms.TextBox();
            this.rdPercentOfSell = new System.Windows.Forms.RadioButton();
            this.rdAmountOfSell = new System.Windows.Forms.RadioButton();
            this.txtSellFeeAmount = new System.Windows.Forms.TextBox();
            this.grpBuyFee = new System.Windows.Forms.GroupBox();
            this.lblBuyFeePercent = new System.Windows.Forms.Label();
            this.txtBuyFeeRate = new System.Windows.Forms.TextBox();
            this.rdPercentOfBuy = new System.Windows.Forms.RadioButton();
            this.rdAmountOfBuy = new System.Windows.Forms.RadioButton();
            this.txtBuyFeeAmount = new System.Windows.Forms.TextBox();
            this.txtSecretKeyConfirm = new System.Windows.Forms.TextBox();
            this.lblSecretKeyConfirm = new System.Windows.Forms.Label();
            this.txtSecretKey = new System.Windows.Forms.TextBox();
            this.lblSecretKey = new System.Windows.Forms.Label();
            this.txtAccessKeyConfirm = new System.Windows.Forms.TextBox();
            this.lblAccessKeyConfirm = new System.Windows.Forms.Label();
            this.txtAccessKey = new System.Windows.Forms.TextBox();
            this.lblAccessKey = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpAccount = new System.Windows.Forms.GroupBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpOther.SuspendLayout();
            this.grpRefreshInterval.SuspendLayout();
            this.grpSafety.SuspendLayout();
            this.grpSellFee.SuspendLayout();
            this.grpBuyFee.SuspendLayout();
            this.grpAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOther
            // 
            this.grpOther.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOther.Controls.Add(this.pnlOther);
            this.grpOther.Controls.Add(this.chkNoPwd);
            this.grpOther.Location = new System.Drawing.Point(7, 638);
            this.grpOther.Name = StringLookup.cpi(10234);
            this.grpOther.Size = new System.Drawing.Size(489, 141);
            this.grpOther.TabIndex = 1;
            this.grpOther.TabStop = false;
            this.grpOther.Text = StringLookup.cpi(10256);
            this.grpOther.Visible = false;
            // 
            // pnlOther
            // 
            this.pnlOther.Location = new System.Drawing.Point(6, 20);
            this.pnlOther.Name = StringLookup.cpi(10264);
            this.pnlOther.Size = new System.Drawing.Size(478, 65);
            this.pnlOther.TabIndex = 216;
            // 
            // chkNoPwd
            // 
            this.chkNoPwd.AutoSize = true;
            this.chkNoPwd.Enabled = false;
            this.chkNoPwd.Location = new System.Drawing.Point(301, 100);
            this.chkNoPwd.Name = StringLookup.cpi(10284);
            this.chkNoPwd.Size = new System.Drawing.Size(72, 16);
            this.chkNoPwd.TabIndex = 48;
            this.chkNoPwd.Text = StringLookup.cpi(10314);
            this.chkNoPwd.UseVisualStyleBackColor = true;
            this.chkNoPwd.CheckedChanged += new System.EventHandler(this.chkNoPwd_CheckedChanged);
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 129);
            this.lblUserName.Name = StringLookup.cpi(10326);
            this.lblUserName.Size = new System.Drawing.Size(53, 12);
            this.lblUserName.TabIndex = 31;
            this.lblUserName.Text = StringLookup.cpi(10344);
            // 
            // lblPwdConfirm
            // 
            this.lblPwdConfirm.AutoSize = true;
            this.lblPwdConfirm.Location = new System.Drawing.Point(247, 155);
            this.lblPwdConfirm.Name = StringLookup.cpi(10356);
            this.lblPwdConfirm.Size = new System.Drawing.Size(89, 12);
            this.lblPwdConfirm.TabIndex = 37;
            this.lblPwdConfirm.Text = StringLookup.cpi(10374);
            // 
            // txtPwdConfirm
            // 
            this.txtPwdConfirm.Enabled = false;
            this.txtPwdConfirm.Location = new System.Drawing.Point(335, 151);
            this.txtPwdConfirm.MaxLength = 32;
            this.txtPwdConfirm.Name = StringLookup.cpi(10392);
            this.txtPwdConfirm.PasswordChar = '*';
            this.txtPwdConfirm.Size = new System.Drawing.Size(140, 21);
            this.txtPwdConfirm.TabIndex = 28;
            // 
            // txtPwd
            // 
            this.txtPwd.Enabled = false;
            this.txtPwd.Location = new System.Drawing.Point(105, 151);
            this.txtPwd.MaxLength = 32;
            this.txtPwd.Name = StringLookup.cpi(7494);
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(140, 21);
            this.txtPwd.TabIndex = 26;
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(12, 155);
            this.lblPwd.Name = StringLookup.cpi(10422);
            this.lblPwd.Size = new System.Drawing.Size(65, 12);
            this.lblPwd.TabIndex = 35;
            this.lblPwd.Text = StringLookup.cpi(10440);
            // 
            // txtUserNameConfirm
            // 
            this.txtUserNameConfirm.Enabled = false;
            this.txtUserNameConfirm.Location = new System.Drawing.Point(335, 125);
            this.txtUserNameConfirm.MaxLength = 32;
            this.txtUserNameConfirm.Name = StringLookup.cpi(10454);
            this.txtUserNameConfirm.PasswordChar = '*';
            this.txtUserNameConfirm.Size = new System.Drawing.Size(140, 21);
            this.txtUserNameConfirm.TabIndex = 24;
            // 
            // lblUserNameConfirm
            // 
            this.lblUserNameConfirm.AutoSize = true;
            this.lblUserNameConfirm.Location = new System.Drawing.Point(247, 129);
            this.lblUserNameConfirm.Name = StringLookup.cpi(10494);
            this.lblUserNameConfirm.Size = new System.Drawing.Size(53, 12);
            this.lblUserNameConfirm.TabIndex = 33;
            this.lblUserNameConfirm.Text = StringLookup.cpi(10344);
            // 
            // txtUserName
            // 
            this.txtUserName.Enabled = false;
            this.txtUserName.Location = new System.Drawing.Point(105, 125);
            this.txtUserName.MaxLength = 32;
            this.txtUserName.Name = StringLookup.cpi(10512);
            this.txtUserName.PasswordChar = '*';
            this.txtUserName.Size = new System.Drawing.Size(140, 21);
            this.txtUserName.TabIndex = 22;
            // 
            // lblTradePwdConfirm
            // 
            this.lblTradePwdConfirm.AutoSize = true;
            this.lblTradePwdConfirm.Location = new System.Drawing.Point(247, 182);
            this.lblTradePwdConfirm.Name = StringLookup.cpi(10538);
            this.lblTradePwdConfirm.Size = new System.Drawing.Size(89, 12);
            this.lblTradePwdConfirm.TabIndex = 29;
            this.lblTradePwdConfirm.Text = StringLookup.cpi(10568);
            // 
            // lblTradePwd
            // 
            this.lblTradePwd.AutoSize = true;
            this.lblTradePwd.Location = new System.Drawing.Point(12, 182);
            this.lblTradePwd.Name = StringLookup.cpi(10586);
            this.lblTradePwd.Size = new System.Drawing.Size(65, 12);
            this.lblTradePwd.TabIndex = 0;
            this.lblTradePwd.Text = StringLookup.cpi(10612);
            // 
            // txtTradePwd
            // 
            this.txtTradePwd.Enabled = false;
            this.txtTradePwd.Location = new System.Drawing.Point(105, 178);
            this.txtTradePwd.MaxLength = 32;
            this.txtTradePwd.Name = StringLookup.cpi(10626);
            this.txtTradePwd.PasswordChar = '*';
            this.txtTradePwd.Size = new System.Drawing.Size(140, 21);
            this.txtTradePwd.TabIndex = 30;
            // 
            // txtTradePwdConfirm
            // 
            this.txtTradePwdConfirm.Enabled = false;
            this.txtTradePwdConfirm.Location = new System.Drawing.Point(335, 179);
            this.txtTradePwdConfirm.MaxLength = 32;
            this.txtTradePwdConfirm.Name = StringLookup.cpi(10652);
            this.txtTradePwdConfirm.PasswordChar = '*';
            this.txtTradePwdConfirm.Size = new System.Drawing.Size(140, 21);
            this.txtTradePwdConfirm.TabIndex = 32;
            // 
            // grpRefreshInterval
            // 
            this.grpRefreshInterval.Controls.Add(this.lblSessionUnit);
            this.grpRefreshInterval.Controls.Add(this.lblTickerUnit);
            this.grpRefreshInterval.Controls.Add(this.txtIntervalOfRefreshTicker);
            this.grpRefreshInterval.Controls.Add(this.lblIntervalOfRefreshTicker);
            this.grpRefreshInterval.Controls.Add(this.lblTradeDataUnit);
            this.grpRefreshInterval.Controls.Add(this.txtIntervalOfRefreshTradeData);
            this.grpRefreshInterval.Controls.Add(this.lblIntervalOfRefreshTradeData);
            this.grpRefreshInterval.Controls.Add(this.lblAccountInfoUnit);
            this.grpRefreshInterval.Controls.Add(this.txtIntervalOfRefreshSession);
            this.grpRefreshInterval.Controls.Add(this.lblIntervalOfRefreshSession);
            this.grpRefreshInterval.Controls.Add(this.txtIntervalOfRefreshAccountInfo);
            this.grpRefreshInterval.Controls.Add(this.lblIntervalOfRefreshAccountInfo);
            this.grpRefreshInterval.Controls.Add(this.lblDepthDataUnit);
            this.grpRefreshInterval.Controls.Add(this.txtIntervalOfRefreshDepthData);
            this.grpRefreshInterval.Controls.Add(this.lblIntervalOfRefreshDepthData);
            this.grpRefreshInterval.Location = new System.Drawing.Point(7, 435);
            this.grpRefreshInterval.Name = StringLookup.cpi(10692);
            this.grpRefreshInterval.Size = new System.Drawing.Size(489, 121);
            this.grpRefreshInterval.TabIndex = 213;
            this.grpRefreshInterval.TabStop = false;
            this.grpRefreshInterval.Text = StringLookup.cpi(10714);
            // 
            // lblSessionUnit
            // 
            this.lblSessionUnit.AutoSize = true;
            this.lblSessionUnit.Location = new System.Drawing.Point(443, 56);
            this.lblSessionUnit.Name = StringLookup.cpi(10734);
            this.lblSessionUnit.Size = new System.Drawing.Size(17, 12);
            this.lblSessionUnit.TabIndex = 164;
            this.lblSessionUnit.Text = StringLookup.cpi(10752);
            // 
            // lblTickerUnit
            // 
            this.lblTickerUnit.AutoSize = true;
            this.lblTickerUnit.Location = new System.Drawing.Point(169, 87);
            this.lblTickerUnit.Name = StringLookup.cpi(10758);
            this.lblTickerUnit.Size = new System.Drawing.Size(17, 12);
            this.lblTickerUnit.TabIndex = 161;
            this.lblTickerUnit.Text = StringLookup.cpi(10752);
            // 
            // txtIntervalOfRefreshTicker
            // 
            this.txtIntervalOfRefreshTicker.Location = new System.Drawing.Point(120, 83);
            this.txtIntervalOfRefreshTicker.MaxLength = 50;
            this.txtIntervalOfRefreshTicker.Name = StringLookup.cpi(10776);
            this.txtIntervalOfRefreshTicker.Size = new System.Drawing.Size(42, 21);
            this.txtIntervalOfRefreshTicker.TabIndex = 140;
            // 
            // lblIntervalOfRefreshTicker
            // 
            this.lblIntervalOfRefreshTicker.AutoSize = true;
            this.lblIntervalOfRefreshTicker.Location = new System.Drawing.Point(11, 87);
            this.lblIntervalOfRefreshTicker.Name = StringLookup.cpi(10832);
            this.lblIntervalOfRefreshTicker.Size = new System.Drawing.Size(65, 12);
            this.lblIntervalOfRefreshTicker.TabIndex = 162;
            this.lblIntervalOfRefreshTicker.Text = StringLookup.cpi(10850);
            // 
            // lblTradeDataUnit
            // 
            this.lblTradeDataUnit.AutoSize = true;
            this.lblTradeDataUnit.Location = new System.Drawing.Point(443, 27);
            this.lblTradeDataUnit.Name = StringLookup.cpi(4120);
            this.lblTradeDataUnit.Size = new System.Drawing.Size(17, 12);
            this.lblTradeDataUnit.TabIndex = 158;
            this.lblTradeDataUnit.Text = StringLookup.cpi(10752);
            // 
            // txtIntervalOfRefreshTradeData
            // 
            this.txtIntervalOfRefreshTradeData.Location = new System.Drawing.Point(394, 23);
            this.txtIntervalOfRefreshTradeData.MaxLength = 50;
            this.txtIntervalOfRefreshTradeData.Name = StringLookup.cpi(10864);
            this.txtIntervalOfRefreshTradeData.Size = new System.Drawing.Size(42, 21);
            this.txtIntervalOfRefreshTradeData.TabIndex = 125;
            // 
            // lblIntervalOfRefreshTradeData
            // 
            this.lblIntervalOfRefreshTradeData.AutoSize = true;
            this.lblIntervalOfRefreshTradeData.Location = new System.Drawing.Point(285, 27);
            this.lblIntervalOfRefreshTradeData.Name = StringLookup.cpi(10926);
            this.lblIntervalOfRefreshTradeData.Size = new System.Drawing.Size(65, 12);
            this.lblIntervalOfRefreshTradeData.TabIndex = 159;
            this.lblIntervalOfRefreshTradeData.Text = StringLookup.cpi(10944);
            // 
            // lblAccountInfoUnit
            // 
            this.lblAccountInfoUnit.AutoSize = true;
            this.lblAccountInfoUnit.Location = new System.Drawing.Point(170, 57);
            this.lblAccountInfoUnit.Name = StringLookup.cpi(2768);
            this.lblAccountInfoUnit.Size = new System.Drawing.Size(17, 12);
            this.lblAccountInfoUnit.TabIndex = 60;
            this.lblAccountInfoUnit.Text = StringLookup.cpi(10752);
            // 
            // txtIntervalOfRefreshSession
            // 
            this.txtIntervalOfRefreshSession.Location = new System.Drawing.Point(394, 53);
            this.txtIntervalOfRefreshSession.MaxLength = 50;
            this.txtIntervalOfRefreshSession.Name = StringLookup.cpi(10958);
            this.txtIntervalOfRefreshSession.Size = new System.Drawing.Size(42, 21);
            this.txtIntervalOfRefreshSession.TabIndex = 135;
            // 
            // lblIntervalOfRefreshSession
            // 
            this.lblIntervalOfRefreshSession.AutoSize = true;
            this.lblIntervalOfRefreshSession.Location = new System.Drawing.Point(285, 57);
            this.lblIntervalOfRefreshSession.Name = StringLookup.cpi(3706);
            this.lblIntervalOfRefreshSession.Size = new System.Drawing.Size(41, 12);
            this.lblIntervalOfRefreshSession.TabIndex = 156;
            this.lblIntervalOfRefreshSession.Text = StringLookup.cpi(11016);
            // 
            // txtIntervalOfRefreshAccountInfo
            // 
            this.txtIntervalOfRefreshAccountInfo.Location = new System.Drawing.Point(120, 53);
            this.txtIntervalOfRefreshAccountInfo.MaxLength = 50;
            this.txtIntervalOfRefreshAccountInfo.Name = StringLookup.cpi(11026);
            this.txtIntervalOfRefreshAccountInfo.Size = new System.Drawing.Size(42, 21);
            this.txtIntervalOfRefreshAccountInfo.TabIndex = 130;
            // 
            // lblIntervalOfRefreshAccountInfo
            // 
            this.lblIntervalOfRefreshAccountInfo.AutoSize = true;
            this.lblIntervalOfRefreshAccountInfo.Location = new System.Drawing.Point(11, 57);
            this.lblIntervalOfRefreshAccountInfo.Name = StringLookup.cpi(4918);
            this.lblIntervalOfRefreshAccountInfo.Size = new System.Drawing.Size(65, 12);
            this.lblIntervalOfRefreshAccountInfo.TabIndex = 61;
            this.lblIntervalOfRefreshAccountInfo.Text = StringLookup.cpi(11092);
            // 
            // lblDepthDataUnit
            // 
            this.lblDepthDataUnit.AutoSize = true;
            this.lblDepthDataUnit.Location = new System.Drawing.Point(169, 27);
            this.lblDepthDataUnit.Name = StringLookup.cpi(4084);
            this.lblDepthDataUnit.Size = new System.Drawing.Size(17, 12);
            this.lblDepthDataUnit.TabIndex = 57;
            this.lblDepthDataUnit.Text = StringLookup.cpi(10752);
            // 
            // txtIntervalOfRefreshDepthData
            // 
            this.txtIntervalOfRefreshDepthData.Location = new System.Drawing.Point(120, 23);
            this.txtIntervalOfRefreshDepthData.MaxLength = 50;
            this.txtIntervalOfRefreshDepthData.Name = StringLookup.cpi(11106);
            this.txtIntervalOfRefreshDepthData.Size = new System.Drawing.Size(42, 21);
            this.txtIntervalOfRefreshDepthData.TabIndex = 120;
            // 
            // lblIntervalOfRefreshDepthData
            // 
            this.lblIntervalOfRefreshDepthData.AutoSize = true;
            this.lblIntervalOfRefreshDepthData.Location = new System.Drawing.Point(11, 27);
            this.lblIntervalOfRefreshDepthData.Name = StringLookup.cpi(4102);
            this.lblIntervalOfRefreshDepthData.Size = new System.Drawing.Size(65, 12);
            this.lblIntervalOfRefreshDepthData.TabIndex = 58;
            this.lblIntervalOfRefreshDepthData.Text = StringLookup.cpi(11168);
            // 
            // grpSafety
            // 
            this.grpSafety.Controls.Add(this.lblSafeQtyRateUnit);
            this.grpSafety.Controls.Add(this.txtMinSafeQty);
            this.grpSafety.Controls.Add(this.lblMinSafeQty);
            this.grpSafety.Controls.Add(this.txtSafeQtyRate);
            this.grpSafety.Controls.Add(this.lblSafeQtyRate);
            this.grpSafety.Controls.Add(this.lblSafeTimeUnit);
            this.grpSafety.Controls.Add(this.txtSafeTime);
            this.grpSafety.Controls.Add(this.lblSafeTime);
            this.grpSafety.Location = new System.Drawing.Point(6, 340);
            this.grpSafety.Name = StringLookup.cpi(11182);
            this.grpSafety.Size = new System.Drawing.Size(490, 89);
            this.grpSafety.TabIndex = 212;
            this.grpSafety.TabStop = false;
            this.grpSafety.Text = StringLookup.cpi(11204);
            // 
            // lblSafeQtyRateUnit
            // 
            this.lblSafeQtyRateUnit.AutoSize = true;
            this.lblSafeQtyRateUnit.Location = new System.Drawing.Point(170, 57);
            this.lblSafeQtyRateUnit.Name = StringLookup.cpi(3724);
            this.lblSafeQtyRateUnit.Size = new System.Drawing.Size(11, 12);
            this.lblSafeQtyRateUnit.TabIndex = 60;
            this.lblSafeQtyRateUnit.Text = StringLookup.cpi(11226);
            // 
            // txtMinSafeQty
            // 
            this.txtMinSafeQty.Location = new System.Drawing.Point(395, 53);
            this.txtMinSafeQty.MaxLength = 50;
            this.txtMinSafeQty.Name = StringLookup.cpi(11232);
            this.txtMinSafeQty.Size = new System.Drawing.Size(42, 21);
            this.txtMinSafeQty.TabIndex = 110;
            // 
            // lblMinSafeQty
            // 
            this.lblMinSafeQty.AutoSize = true;
            this.lblMinSafeQty.Location = new System.Drawing.Point(286, 57);
            this.lblMinSafeQty.Name = StringLookup.cpi(2406);
            this.lblMinSafeQty.Size = new System.Drawing.Size(89, 12);
            this.lblMinSafeQty.TabIndex = 156;
            this.lblMinSafeQty.Text = StringLookup.cpi(11262);
            // 
            // txtSafeQtyRate
            // 
            this.txtSafeQtyRate.Location = new System.Drawing.Point(120, 53);
            this.txtSafeQtyRate.MaxLength = 50;
            this.txtSafeQtyRate.Name = StringLookup.cpi(11280);
            this.txtSafeQtyRate.Size = new System.Drawing.Size(42, 21);
            this.txtSafeQtyRate.TabIndex = 105;
            // 
            // lblSafeQtyRate
            // 
            this.lblSafeQtyRate.AutoSize = true;
            this.lblSafeQtyRate.Location = new System.Drawing.Point(11, 57);
            this.lblSafeQtyRate.Name = StringLookup.cpi(2818);
            this.lblSafeQtyRate.Size = new System.Drawing.Size(89, 12);
            this.lblSafeQtyRate.TabIndex = 61;
            this.lblSafeQtyRate.Text = StringLookup.cpi(11312);
            // 
            // lblSafeTimeUnit
            // 
            this.lblSafeTimeUnit.AutoSize = true;
            this.lblSafeTimeUnit.Location = new System.Drawing.Point(169, 27);
            this.lblSafeTimeUnit.Name = StringLookup.cpi(2248);
            this.lblSafeTimeUnit.Size = new System.Drawing.Size(17, 12);
            this.lblSafeTimeUnit.TabIndex = 57;
            this.lblSafeTimeUnit.Text = StringLookup.cpi(10752);
            // 
            // txtSafeTime
            // 
            this.txtSafeTime.Location = new System.Drawing.Point(120, 23);
            this.txtSafeTime.MaxLength = 50;
            this.txtSafeTime.Name = StringLookup.cpi(11330);
            this.txtSafeTime.Size = new System.Drawing.Size(42, 21);
            this.txtSafeTime.TabIndex = 100;
            // 
            // lblSafeTime
            // 
            this.lblSafeTime.AutoSize = true;
            this.lblSafeTime.Location = new System.Drawing.Point(11, 27);
            this.lblSafeTime.Name = StringLookup.cpi(374);
            this.lblSafeTime.Size = new System.Drawing.Size(65, 12);
            this.lblSafeTime.TabIndex = 58;
            this.lblSafeTime.Text = StringLookup.cpi(11356);
            // 
            // grpSellFee
            // 
            this.grpSellFee.Controls.Add(this.lblSellFeePercent);
            this.grpSellFee.Controls.Add(this.txtSellFeeRate);
            this.grpSellFee.Controls.Add(this.rdPercentOfSell);
            this.grpSellFee.Controls.Add(this.rdAmountOfSell);
            this.grpSellFee.Controls.Add(this.txtSellFeeAmount);
            this.grpSellFee.Location = new System.Drawing.Point(282, 268);
            this.grpSellFee.Name = StringLookup.cpi(11370);
            this.grpSellFee.Size = new System.Drawing.Size(214, 66);
            this.grpSellFee.TabIndex = 211;
            this.grpSellFee.TabStop = false;
            this.grpSellFee.Text = StringLookup.cpi(11394);
            // 
            // lblSellFeePercent
            // 
            this.lblSellFeePercent.AutoSize = true;
            this.lblSellFeePercent.Location = new System.Drawing.Point(169, 47);
            this.lblSellFeePercent.Name = StringLookup.cpi(650);
            this.lblSellFeePercent.Size = new System.Drawing.Size(11, 12);
            this.lblSellFeePercent.TabIndex = 21;
            this.lblSellFeePercent.Text = StringLookup.cpi(11226);
            // 
            // txtSellFeeRate
            // 
            this.txtSellFeeRate.Location = new System.Drawing.Point(119, 41);
            this.txtSellFeeRate.MaxLength = 5;
            this.txtSellFeeRate.Name = StringLookup.cpi(11406);
            this.txtSellFeeRate.Size = new System.Drawing.Size(42, 21);
            this.txtSellFeeRate.TabIndex = 85;
            // 
            // rdPercentOfSell
            // 
            this.rdPercentOfSell.AutoSize = true;
            this.rdPercentOfSell.Location = new System.Drawing.Point(12, 45);
            this.rdPercentOfSell.Name = StringLookup.cpi(11452);
            this.rdPercentOfSell.Size = new System.Drawing.Size(59, 16);
            this.rdPercentOfSell.TabIndex = 80;
            this.rdPercentOfSell.TabStop = true;
            this.rdPercentOfSell.Text = StringLookup.cpi(11504);
            this.rdPercentOfSell.UseVisualStyleBackColor = true;
            this.rdPercentOfSell.CheckedChanged += new System.EventHandler(this.rdAmountOfSell_CheckedChanged);
            // 
            // rdAmountOfSell
            // 
            this.rdAmountOfSell.AutoSize = true;
            this.rdAmountOfSell.Location = new System.Drawing.Point(12, 16);
            this.rdAmountOfSell.Name = StringLookup.cpi(11514);
            this.rdAmountOfSell.Size = new System.Drawing.Size(71, 16);
            this.rdAmountOfSell.TabIndex = 70;
            this.rdAmountOfSell.TabStop = true;
            this.rdAmountOfSell.Text = StringLookup.cpi(11564);
            this.rdAmountOfSell.UseVisualStyleBackColor = true;
            this.rdAmountOfSell.CheckedChanged += new System.EventHandler(this.rdAmountOfSell_CheckedChanged);
            // 
            // txtSellFeeAmount
            // 
            this.txtSellFeeAmount.Location = new System.Drawing.Point(119, 13);
            this.txtSellFeeAmount.MaxLength = 5;
            this.txtSellFeeAmount.Name = StringLookup.cpi(11576);
            this.txtSellFeeAmount.Size = new System.Drawing.Size(42, 21);
            this.txtSellFeeAmount.TabIndex = 75;
            // 
            // grpBuyFee
            // 
            this.grpBuyFee.Controls.Add(this.lblBuyFeePercent);
            this.grpBuyFee.Controls.Add(this.txtBuyFeeRate);
            this.grpBuyFee.Controls.Add(this.rdPercentOfBuy);
            this.grpBuyFee.Controls.Add(this.rdAmountOfBuy);
            this.grpBuyFee.Controls.Add(this.txtBuyFeeAmount);
            this.grpBuyFee.Location = new System.Drawing.Point(7, 268);
            this.grpBuyFee.Name = StringLookup.cpi(11620);
            this.grpBuyFee.Size = new System.Drawing.Size(214, 66);
            this.grpBuyFee.TabIndex = 210;
            this.grpBuyFee.TabStop = false;
            this.grpBuyFee.Text = StringLookup.cpi(11642);
            // 
            // lblBuyFeePercent
            // 
            this.lblBuyFeePercent.AutoSize = true;
            this.lblBuyFeePercent.Location = new System.Drawing.Point(169, 47);
            this.lblBuyFeePercent.Name = StringLookup.cpi(2870);
            this.lblBuyFeePercent.Size = new System.Drawing.Size(11, 12);
            this.lblBuyFeePercent.TabIndex = 21;
            this.lblBuyFeePercent.Text = StringLookup.cpi(11226);
            // 
            // txtBuyFeeRate
            // 
            this.txtBuyFeeRate.Location = new System.Drawing.Point(119, 41);
            this.txtBuyFeeRate.MaxLength = 5;
            this.txtBuyFeeRate.Name = StringLookup.cpi(11654);
            this.txtBuyFeeRate.Size = new System.Drawing.Size(42, 21);
            this.txtBuyFeeRate.TabIndex = 65;
            // 
            // rdPercentOfBuy
            // 
            this.rdPercentOfBuy.AutoSize = true;
            this.rdPercentOfBuy.Location = new System.Drawing.Point(12, 45);
            this.rdPercentOfBuy.Name = StringLookup.cpi(11698);
            this.rdPercentOfBuy.Size = new System.Drawing.Size(59, 16);
            this.rdPercentOfBuy.TabIndex = 60;
            this.rdPercentOfBuy.TabStop = true;
            this.rdPercentOfBuy.Text = StringLookup.cpi(11504);
            this.rdPercentOfBuy.UseVisualStyleBackColor = true;
            this.rdPercentOfBuy.CheckedChanged += new System.EventHandler(this.rdAmountOfBuy_CheckedChanged);
            // 
            // rdAmountOfBuy
            // 
            this.rdAmountOfBuy.AutoSize = true;
            this.rdAmountOfBuy.Location = new System.Drawing.Point(12, 16);
            this.rdAmountOfBuy.Name = StringLookup.cpi(11748);
            this.rdAmountOfBuy.Size = new System.Drawing.Size(71, 16);
            this.rdAmountOfBuy.TabIndex = 50;
            this.rdAmountOfBuy.TabStop = true;
            this.rdAmountOfBuy.Text = StringLookup.cpi(11564);
            this.rdAmountOfBuy.UseVisualStyleBackColor = true;
            this.rdAmountOfBuy.CheckedChanged += new System.EventHandler(this.rdAmountOfBuy_CheckedChanged);
            // 
            // txtBuyFeeAmount
            // 
            this.txtBuyFeeAmount.Location = new System.Drawing.Point(119, 13);
            this.txtBuyFeeAmount.MaxLength = 5;
            this.txtBuyFeeAmount.Name = StringLookup.cpi(11796);
            this.txtBuyFeeAmount.Size = new System.Drawing.Size(42, 21);
            this.txtBuyFeeAmount.TabIndex = 55;
            // 
            // txtSecretKeyConfirm
            // 
            this.txtSecretKeyConfirm.Location = new System.Drawing.Point(105, 98);
            this.txtSecretKeyConfirm.MaxLength = 100;
            this.txtSecretKeyConfirm.Name = StringLookup.cpi(11838);
            this.txtSecretKeyConfirm.PasswordChar = '*';
            this.txtSecretKeyConfirm.Size = new System.Drawing.Size(370, 21);
            this.txtSecretKeyConfirm.TabIndex = 20;
            // 
            // lblSecretKeyConfirm
            // 
            this.lblSecretKeyConfirm.AutoSize = true;
            this.lblSecretKeyConfirm.Location = new System.Drawing.Point(12, 101);
            this.lblSecretKeyConfirm.Name = StringLookup.cpi(11880);
            this.lblSecretKeyConfirm.Size = new System.Drawing.Size(95, 12);
            this.lblSecretKeyConfirm.TabIndex = 209;
            this.lblSecretKeyConfirm.Text = StringLookup.cpi(11912);
            // 
            // txtSecretKey
            // 
            this.txtSecretKey.Location = new System.Drawing.Point(105, 71);
            this.txtSecretKey.MaxLength = 100;
            this.txtSecretKey.Name = StringLookup.cpi(11940);
            this.txtSecretKey.PasswordChar = '*';
            this.txtSecretKey.Size = new System.Drawing.Size(370, 21);
            this.txtSecretKey.TabIndex = 15;
            // 
            // lblSecretKey
            // 
            this.lblSecretKey.AutoSize = true;
            this.lblSecretKey.Location = new System.Drawing.Point(12, 74);
            this.lblSecretKey.Name = StringLookup.cpi(11968);
            this.lblSecretKey.Size = new System.Drawing.Size(71, 12);
            this.lblSecretKey.TabIndex = 207;
            this.lblSecretKey.Text = StringLookup.cpi(11996);
            // 
            // txtAccessKeyConfirm
            // 
            this.txtAccessKeyConfirm.Location = new System.Drawing.Point(105, 44);
            this.txtAccessKeyConfirm.MaxLength = 50;
            this.txtAccessKeyConfirm.Name = StringLookup.cpi(12020);
            this.txtAccessKeyConfirm.PasswordChar = '*';
            this.txtAccessKeyConfirm.Size = new System.Drawing.Size(370, 21);
            this.txtAccessKeyConfirm.TabIndex = 10;
            // 
            // lblAccessKeyConfirm
            // 
            this.lblAccessKeyConfirm.AutoSize = true;
            this.lblAccessKeyConfirm.Location = new System.Drawing.Point(12, 47);
            this.lblAccessKeyConfirm.Name = StringLookup.cpi(12062);
            this.lblAccessKeyConfirm.Size = new System.Drawing.Size(95, 12);
            this.lblAccessKeyConfirm.TabIndex = 206;
            this.lblAccessKeyConfirm.Text = StringLookup.cpi(12094);
            // 
            // txtAccessKey
            // 
            this.txtAccessKey.Location = new System.Drawing.Point(105, 17);
            this.txtAccessKey.MaxLength = 50;
            this.txtAccessKey.Name = StringLookup.cpi(12122);
            this.txtAccessKey.PasswordChar = '*';
            this.txtAccessKey.Size = new System.Drawing.Size(370, 21);
            this.txtAccessKey.TabIndex = 5;
            // 
            // lblAccessKey
            // 
            this.lblAccessKey.AutoSize = true;
            this.lblAccessKey.Location = new System.Drawing.Point(12, 20);
            this.lblAccessKey.Name = StringLookup.cpi(12150);
            this.lblAccessKey.Size = new System.Drawing.Size(71, 12);
            this.lblAccessKey.TabIndex = 204;
            this.lblAccessKey.Text = StringLookup.cpi(12178);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(221, 566);
            this.btnApply.Name = StringLookup.cpi(12202);
            this.btnApply.Size = new System.Drawing.Size(93, 36);
            this.btnApply.TabIndex = 145;
            this.btnApply.Text = StringLookup.cpi(12220);
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // grpAccount
            // 
            this.grpAccount.Controls.Add(this.txtTradePwdConfirm);
            this.grpAccount.Controls.Add(this.lblUserName);
            this.grpAccount.Controls.Add(this.btnTest);
            this.grpAccount.Controls.Add(this.txtAccessKey);
            this.grpAccount.Controls.Add(this.lblPwdConfirm);
            this.grpAccount.Controls.Add(this.lblAccessKey);
            this.grpAccount.Controls.Add(this.lblSecretKey);
            this.grpAccount.Controls.Add(this.txtPwdConfirm);
            this.grpAccount.Controls.Add(this.lblSecretKeyConfirm);
            this.grpAccount.Controls.Add(this.lblTradePwdConfirm);
            this.grpAccount.Controls.Add(this.txtPwd);
            this.grpAccount.Controls.Add(this.txtSecretKeyConfirm);
            this.grpAccount.Controls.Add(this.lblAccessKeyConfirm);
            this.grpAccount.Controls.Add(this.lblPwd);
            this.grpAccount.Controls.Add(this.lblTradePwd);
            this.grpAccount.Controls.Add(this.txtAccessKeyConfirm);
            this.grpAccount.Controls.Add(this.txtUserNameConfirm);
            this.grpAccount.Controls.Add(this.txtTradePwd);
            this.grpAccount.Controls.Add(this.txtSecretKey);
            this.grpAccount.Controls.Add(this.lblUserNameConfirm);
            this.grpAccount.Controls.Add(this.txtUserName);
            this.grpAccount.Location = new System.Drawing.Point(7, 4);
            this.grpAccount.Name = StringLookup.cpi(12228);
            this.grpAccount.Size = new System.Drawing.Size(489, 258);
            this.grpAccount.TabIndex = 215;
            this.grpAccount.TabStop = false;
            this.grpAccount.Text = StringLookup.cpi(12256);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(174, 210);
            this.btnTest.Name = StringLookup.cpi(12278);
            this.btnTest.Size = new System.Drawing.Size(159, 35);
            this.btnTest.TabIndex = 35;
            this.btnTest.Text = StringLookup.cpi(8974);
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // MarketPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAccount);
            this.Controls.Add(this.grpRefreshInterval);
            this.Controls.Add(this.grpSafety);
            this.Controls.Add(this.grpSellFee);
            this.Controls.Add(this.grpBuyFee);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.grpOther);
            this.Name = StringLookup.cpi(12306);
            this.Size = new System.Drawing.Size(746, 852);
            this.Load += new System.EventHandler(this.MarketPanel_Load);
            this.grpOther.ResumeLayout(false);
            this.grpOther.PerformLayout();
            this.grpRefreshInterval.ResumeLayout(false);
            this.grpRefreshInterval.PerformLayout();
            this.grpSafety.ResumeLayout(false);
            this.grpSafety.PerformLayout();
            this.grpSellFee.ResumeLayout(false);
            this.grpSellFee.PerformLayout();
            this.grpBuyFee.ResumeLayout(false);
            this.grpBuyFee.PerformLayout();
            this.grpAccount.ResumeLayout(false);
            this.grpAccount.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
