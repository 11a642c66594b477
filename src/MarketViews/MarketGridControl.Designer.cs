using Localization;

namespace MarketViews
{
    partial class MarketGridControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketGridControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblCoinExchangeRate = new System.Windows.Forms.Label();
            this.lblLocalExchangeRate = new System.Windows.Forms.Label();
            this.chkOriginalPrice = new System.Windows.Forms.CheckBox();
            this.chkExchangeRateLocalCurrency = new System.Windows.Forms.CheckBox();
            this.chkExchangeRateReferCurrency = new System.Windows.Forms.CheckBox();
            this.cmbMarketTagList = new System.Windows.Forms.ComboBox();
            this.dgvMarketAreaExchangeRate = new CellMerge.MarketGridModel();
            this.col_Code = new System.Windows.Forms.DataGridViewLinkColumn();
            this.col_Last_Local = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Last_Refer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Buy_Local = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Buy_Refer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Sell_Local = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Sell_Refer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_High_Local = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_High_Refer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Low_Local = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Low_Refer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Volume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarketAreaExchangeRate)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCoinExchangeRate
            // 
            this.lblCoinExchangeRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCoinExchangeRate.AutoSize = true;
            this.lblCoinExchangeRate.Location = new System.Drawing.Point(631, 13);
            this.lblCoinExchangeRate.Name = StringLookup.cpi(8500);
            this.lblCoinExchangeRate.Size = new System.Drawing.Size(11, 12);
            this.lblCoinExchangeRate.TabIndex = 21;
            this.lblCoinExchangeRate.Text = StringLookup.cpi(480);
            // 
            // lblLocalExchangeRate
            // 
            this.lblLocalExchangeRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLocalExchangeRate.AutoSize = true;
            this.lblLocalExchangeRate.Location = new System.Drawing.Point(566, 13);
            this.lblLocalExchangeRate.Name = StringLookup.cpi(486);
            this.lblLocalExchangeRate.Size = new System.Drawing.Size(53, 12);
            this.lblLocalExchangeRate.TabIndex = 20;
            this.lblLocalExchangeRate.Text = StringLookup.cpi(514);
            // 
            // chkOriginalPrice
            // 
            this.chkOriginalPrice.AutoSize = true;
            this.chkOriginalPrice.Location = new System.Drawing.Point(117, 12);
            this.chkOriginalPrice.Name = StringLookup.cpi(8518);
            this.chkOriginalPrice.Size = new System.Drawing.Size(48, 16);
            this.chkOriginalPrice.TabIndex = 22;
            this.chkOriginalPrice.Text = StringLookup.cpi(8410);
            this.chkOriginalPrice.UseVisualStyleBackColor = true;
            this.chkOriginalPrice.CheckedChanged += new System.EventHandler(this.allCol_CheckedChanged);
            // 
            // chkExchangeRateLocalCurrency
            // 
            this.chkExchangeRateLocalCurrency.AutoSize = true;
            this.chkExchangeRateLocalCurrency.Checked = true;
            this.chkExchangeRateLocalCurrency.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExchangeRateLocalCurrency.Location = new System.Drawing.Point(184, 12);
            this.chkExchangeRateLocalCurrency.Name = StringLookup.cpi(8548);
            this.chkExchangeRateLocalCurrency.Size = new System.Drawing.Size(42, 16);
            this.chkExchangeRateLocalCurrency.TabIndex = 23;
            this.chkExchangeRateLocalCurrency.Text = StringLookup.cpi(442);
            this.chkExchangeRateLocalCurrency.UseVisualStyleBackColor = true;
            this.chkExchangeRateLocalCurrency.CheckedChanged += new System.EventHandler(this.allCol_CheckedChanged);
            // 
            // chkExchangeRateReferCurrency
            // 
            this.chkExchangeRateReferCurrency.AutoSize = true;
            this.chkExchangeRateReferCurrency.Checked = true;
            this.chkExchangeRateReferCurrency.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExchangeRateReferCurrency.Location = new System.Drawing.Point(246, 12);
            this.chkExchangeRateReferCurrency.Name = StringLookup.cpi(8582);
            this.chkExchangeRateReferCurrency.Size = new System.Drawing.Size(42, 16);
            this.chkExchangeRateReferCurrency.TabIndex = 24;
            this.chkExchangeRateReferCurrency.Text = StringLookup.cpi(610);
            this.chkExchangeRateReferCurrency.UseVisualStyleBackColor = true;
            this.chkExchangeRateReferCurrency.CheckedChanged += new System.EventHandler(this.allCol_CheckedChanged);
            // 
            // cmbMarketTagList
            // 
            this.cmbMarketTagList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMarketTagList.FormattingEnabled = true;
            this.cmbMarketTagList.Location = new System.Drawing.Point(3, 8);
            this.cmbMarketTagList.Name = StringLookup.cpi(8616);
            this.cmbMarketTagList.Size = new System.Drawing.Size(85, 20);
            this.cmbMarketTagList.TabIndex = 25;
            this.cmbMarketTagList.SelectedIndexChanged += new System.EventHandler(this.cmbMarketTagList_SelectedIndexChanged);
            // 
            // dgvMarketAreaExchangeRate
            // 
            this.dgvMarketAreaExchangeRate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMarketAreaExchangeRate.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvMarketAreaExchangeRate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMarketAreaExchangeRate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Code,
            this.col_Last_Local,
            this.col_Last_Refer,
            this.col_Buy_Local,
            this.col_Buy_Refer,
            this.col_Sell_Local,
            this.col_Sell_Refer,
            this.col_High_Local,
            this.col_High_Refer,
            this.col_Low_Local,
            this.col_Low_Refer,
            this.col_Volume});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(StringLookup.cpi(2274), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.InactiveCaption;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMarketAreaExchangeRate.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMarketAreaExchangeRate.Location = new System.Drawing.Point(3, 37);
            this.dgvMarketAreaExchangeRate.HeaderBackColor = System.Drawing.SystemColors.Control;
            this.dgvMarketAreaExchangeRate.MergeColumns = ((System.Collections.Generic.List<string>)(resources.GetObject(StringLookup.cpi(8656))));
            this.dgvMarketAreaExchangeRate.Name = StringLookup.cpi(8710);
            this.dgvMarketAreaExchangeRate.RowHeadersVisible = false;
            this.dgvMarketAreaExchangeRate.RowTemplate.Height = 23;
            this.dgvMarketAreaExchangeRate.Size = new System.Drawing.Size(690, 319);
            this.dgvMarketAreaExchangeRate.TabIndex = 19;
            this.dgvMarketAreaExchangeRate.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMarketAreaExchangeRate_CellContentClick);
            // 
            // col_Code
            // 
            this.col_Code.DataPropertyName = StringLookup.cpi(38);
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Transparent;
            this.col_Code.DefaultCellStyle = dataGridViewCellStyle2;
            this.col_Code.HeaderText = StringLookup.cpi(784);
            this.col_Code.Name = StringLookup.cpi(38);
            this.col_Code.ReadOnly = true;
            this.col_Code.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.col_Code.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.col_Code.Width = 80;
            // 
            // col_Last_Local
            // 
            this.col_Last_Local.DataPropertyName = StringLookup.cpi(8730);
            this.col_Last_Local.HeaderText = StringLookup.cpi(442);
            this.col_Last_Local.Name = StringLookup.cpi(8730);
            this.col_Last_Local.ReadOnly = true;
            this.col_Last_Local.Width = 70;
            // 
            // col_Last_Refer
            // 
            this.col_Last_Refer.DataPropertyName = StringLookup.cpi(8748);
            this.col_Last_Refer.HeaderText = StringLookup.cpi(610);
            this.col_Last_Refer.Name = StringLookup.cpi(8748);
            this.col_Last_Refer.ReadOnly = true;
            this.col_Last_Refer.Width = 70;
            // 
            // col_Buy_Local
            // 
            this.col_Buy_Local.DataPropertyName = StringLookup.cpi(8766);
            this.col_Buy_Local.HeaderText = StringLookup.cpi(442);
            this.col_Buy_Local.Name = StringLookup.cpi(8766);
            this.col_Buy_Local.ReadOnly = true;
            this.col_Buy_Local.Width = 70;
            // 
            // col_Buy_Refer
            // 
            this.col_Buy_Refer.DataPropertyName = StringLookup.cpi(8782);
            this.col_Buy_Refer.HeaderText = StringLookup.cpi(610);
            this.col_Buy_Refer.Name = StringLookup.cpi(8782);
            this.col_Buy_Refer.ReadOnly = true;
            this.col_Buy_Refer.Width = 70;
            // 
            // col_Sell_Local
            // 
            this.col_Sell_Local.DataPropertyName = StringLookup.cpi(8798);
            this.col_Sell_Local.HeaderText = StringLookup.cpi(442);
            this.col_Sell_Local.Name = StringLookup.cpi(8798);
            this.col_Sell_Local.ReadOnly = true;
            this.col_Sell_Local.Width = 70;
            // 
            // col_Sell_Refer
            // 
            this.col_Sell_Refer.DataPropertyName = StringLookup.cpi(8816);
            this.col_Sell_Refer.HeaderText = StringLookup.cpi(610);
            this.col_Sell_Refer.Name = StringLookup.cpi(8816);
            this.col_Sell_Refer.ReadOnly = true;
            this.col_Sell_Refer.Width = 70;
            // 
            // col_High_Local
            // 
            this.col_High_Local.DataPropertyName = StringLookup.cpi(8834);
            this.col_High_Local.HeaderText = StringLookup.cpi(442);
            this.col_High_Local.Name = StringLookup.cpi(8834);
            this.col_High_Local.ReadOnly = true;
            this.col_High_Local.Width = 70;
            // 
            // col_High_Refer
            // 
            this.col_High_Refer.DataPropertyName = StringLookup.cpi(8850);
            this.col_High_Refer.HeaderText = StringLookup.cpi(610);
            this.col_High_Refer.Name = StringLookup.cpi(8850);
            this.col_High_Refer.ReadOnly = true;
            this.col_High_Refer.Width = 70;
            // 
            // col_Low_Local
            // 
            this.col_Low_Local.DataPropertyName = StringLookup.cpi(8866);
            this.col_Low_Local.HeaderText = StringLookup.cpi(442);
            this.col_Low_Local.Name = StringLookup.cpi(8866);
            this.col_Low_Local.ReadOnly = true;
            this.col_Low_Local.Width = 70;
            // 
            // col_Low_Refer
            // 
            this.col_Low_Refer.DataPropertyName = StringLookup.cpi(8884);
            this.col_Low_Refer.HeaderText = StringLookup.cpi(610);
            this.col_Low_Refer.Name = StringLookup.cpi(8884);
            this.col_Low_Refer.ReadOnly = true;
            this.col_Low_Refer.Width = 70;
            // 
            // col_Volume
            // 
            this.col_Volume.DataPropertyName = StringLookup.cpi(8268);
            this.col_Volume.HeaderText = StringLookup.cpi(8384);
            this.col_Volume.Name = StringLookup.cpi(8268);
            this.col_Volume.ReadOnly = true;
            // 
            // MarketGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbMarketTagList);
            this.Controls.Add(this.chkExchangeRateReferCurrency);
            this.Controls.Add(this.chkExchangeRateLocalCurrency);
            this.Controls.Add(this.chkOriginalPrice);
            this.Controls.Add(this.lblCoinExchangeRate);
            this.Controls.Add(this.lblLocalExchangeRate);
            this.Controls.Add(this.dgvMarketAreaExchangeRate);
            this.Name = StringLookup.cpi(8902);
            this.Size = new System.Drawing.Size(697, 360);
            this.Load += new System.EventHandler(this.MarketGridControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarketAreaExchangeRate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCoinExchangeRate;
        private System.Windows.Forms.Label lblLocalExchangeRate;
        private System.Windows.Forms.CheckBox chkOriginalPrice;
        private System.Windows.Forms.CheckBox chkExchangeRateLocalCurrency;
        private System.Windows.Forms.CheckBox chkExchangeRateReferCurrency;
        private System.Windows.Forms.ComboBox cmbMarketTagList;
        private CellMerge.MarketGridModel dgvMarketAreaExchangeRate;
        private System.Windows.Forms.DataGridViewLinkColumn col_Code;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Last_Local;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Last_Refer;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Buy_Local;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Buy_Refer;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Sell_Local;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Sell_Refer;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_High_Local;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_High_Refer;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Low_Local;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Low_Refer;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Volume;
    }
}
