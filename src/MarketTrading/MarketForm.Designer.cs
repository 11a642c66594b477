namespace MarketTrading
{
    partial class MarketForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarketForm));
            this.tabPageTrade = new System.Windows.Forms.TabPage();
            this.nbcMain = new System.Windows.Forms.TabControl();
            this.tabPageWeb = new System.Windows.Forms.TabPage();
            this.browser = new Awesomium.Windows.Forms.WebControl(this.components);
            this.tabPageGrid = new System.Windows.Forms.TabPage();
            this.tabPageDesigner = new System.Windows.Forms.TabPage();
            this.tabPageSpare1 = new System.Windows.Forms.TabPage();
            this.tabPageBalance = new System.Windows.Forms.TabPage();
            this.tabPageControl = new System.Windows.Forms.TabPage();
            this.tabPageSpare2 = new System.Windows.Forms.TabPage();
            this.tabPageSpare3 = new System.Windows.Forms.TabPage();
            this.tabPageNotice = new System.Windows.Forms.TabPage();
            this.txtNotice = new System.Windows.Forms.RichTextBox();
            this.nbcMain.SuspendLayout();
            this.tabPageWeb.SuspendLayout();
            this.tabPageNotice.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageTrade
            // 
            this.tabPageTrade.Location = new System.Drawing.Point(4, 36);
            this.tabPageTrade.Name = Localization.StringLookup.cpi(21044);
            this.tabPageTrade.Size = new System.Drawing.Size(889, 473);
            this.tabPageTrade.TabIndex = 3;
            this.tabPageTrade.Text = Localization.StringLookup.cpi(19300);
            this.tabPageTrade.UseVisualStyleBackColor = true;
            this.tabPageTrade.Enter += new System.EventHandler(this.tabPageTrade_Enter);
            // 
            // nbcMain
            // 
            this.nbcMain.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.nbcMain.Controls.Add(this.tabPageWeb);
            this.nbcMain.Controls.Add(this.tabPageTrade);
            this.nbcMain.Controls.Add(this.tabPageGrid);
            this.nbcMain.Controls.Add(this.tabPageDesigner);
            this.nbcMain.Controls.Add(this.tabPageSpare1);
            this.nbcMain.Controls.Add(this.tabPageBalance);
            this.nbcMain.Controls.Add(this.tabPageControl);
            this.nbcMain.Controls.Add(this.tabPageSpare2);
            this.nbcMain.Controls.Add(this.tabPageSpare3);
            this.nbcMain.Controls.Add(this.tabPageNotice);
            this.nbcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nbcMain.ItemSize = new System.Drawing.Size(120, 32);
            this.nbcMain.Location = new System.Drawing.Point(0, 0);
            this.nbcMain.Name = Localization.StringLookup.cpi(21078);
            this.nbcMain.SelectedIndex = 0;
            this.nbcMain.Size = new System.Drawing.Size(897, 513);
            this.nbcMain.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.nbcMain.TabIndex = 1;
            this.nbcMain.SelectedIndexChanged += new System.EventHandler(this.nbcMain_SelectedIndexChanged);
            // 
            // tabPageWeb
            // 
            this.tabPageWeb.Controls.Add(this.browser);
            this.tabPageWeb.Location = new System.Drawing.Point(4, 36);
            this.tabPageWeb.Name = Localization.StringLookup.cpi(21094);
            this.tabPageWeb.Size = new System.Drawing.Size(889, 473);
            this.tabPageWeb.TabIndex = 13;
            this.tabPageWeb.Text = Localization.StringLookup.cpi(21110);
            this.tabPageWeb.UseVisualStyleBackColor = true;
            // 
            // browser
            // 
            this.browser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browser.Location = new System.Drawing.Point(0, 11);
            this.browser.Size = new System.Drawing.Size(889, 462);
            this.browser.Source = new System.Uri(Localization.StringLookup.cpi(13546), System.UriKind.Absolute);
            this.browser.TabIndex = 2;
            // 
            // tabPageGrid
            // 
            this.tabPageGrid.Location = new System.Drawing.Point(4, 36);
            this.tabPageGrid.Name = Localization.StringLookup.cpi(21122);
            this.tabPageGrid.Size = new System.Drawing.Size(889, 473);
            this.tabPageGrid.TabIndex = 7;
            this.tabPageGrid.Text = Localization.StringLookup.cpi(4490);
            this.tabPageGrid.UseVisualStyleBackColor = true;
            // 
            // tabPageDesigner
            // 
            this.tabPageDesigner.Location = new System.Drawing.Point(4, 36);
            this.tabPageDesigner.Name = Localization.StringLookup.cpi(21140);
            this.tabPageDesigner.Size = new System.Drawing.Size(889, 473);
            this.tabPageDesigner.TabIndex = 8;
            this.tabPageDesigner.Text = Localization.StringLookup.cpi(5110);
            this.tabPageDesigner.UseVisualStyleBackColor = true;
            // 
            // tabPageSpare1
            // 
            this.tabPageSpare1.Location = new System.Drawing.Point(4, 36);
            this.tabPageSpare1.Name = Localization.StringLookup.cpi(21158);
            this.tabPageSpare1.Size = new System.Drawing.Size(889, 473);
            this.tabPageSpare1.TabIndex = 6;
            this.tabPageSpare1.Text = Localization.StringLookup.cpi(21188);
            this.tabPageSpare1.UseVisualStyleBackColor = true;
            // 
            // tabPageBalance
            // 
            this.tabPageBalance.Location = new System.Drawing.Point(4, 36);
            this.tabPageBalance.Name = Localization.StringLookup.cpi(21200);
            this.tabPageBalance.Size = new System.Drawing.Size(889, 473);
            this.tabPageBalance.TabIndex = 9;
            this.tabPageBalance.Text = Localization.StringLookup.cpi(21230);
            this.tabPageBalance.UseVisualStyleBackColor = true;
            // 
            // tabPageControl
            // 
            this.tabPageControl.Location = new System.Drawing.Point(4, 36);
            this.tabPageControl.Name = Localization.StringLookup.cpi(21242);
            this.tabPageControl.Size = new System.Drawing.Size(889, 473);
            this.tabPageControl.TabIndex = 5;
            this.tabPageControl.Text = Localization.StringLookup.cpi(21274);
            this.tabPageControl.UseVisualStyleBackColor = true;
            // 
            // tabPageSpare2
            // 
            this.tabPageSpare2.Location = new System.Drawing.Point(4, 36);
            this.tabPageSpare2.Name = Localization.StringLookup.cpi(21286);
            this.tabPageSpare2.Size = new System.Drawing.Size(889, 473);
            this.tabPageSpare2.TabIndex = 10;
            this.tabPageSpare2.Text = Localization.StringLookup.cpi(21308);
            this.tabPageSpare2.UseVisualStyleBackColor = true;
            // 
            // tabPageSpare3
            // 
            this.tabPageSpare3.Location = new System.Drawing.Point(4, 36);
            this.tabPageSpare3.Name = Localization.StringLookup.cpi(21320);
            this.tabPageSpare3.Size = new System.Drawing.Size(889, 473);
            this.tabPageSpare3.TabIndex = 11;
            this.tabPageSpare3.Text = Localization.StringLookup.cpi(21346);
            this.tabPageSpare3.UseVisualStyleBackColor = true;
            // 
            // tabPageNotice
            // 
            this.tabPageNotice.Controls.Add(this.txtNotice);
            this.tabPageNotice.Location = new System.Drawing.Point(4, 36);
            this.tabPageNotice.Name = Localization.StringLookup.cpi(21358);
            this.tabPageNotice.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageNotice.Size = new System.Drawing.Size(889, 473);
            this.tabPageNotice.TabIndex = 12;
            this.tabPageNotice.Text = Localization.StringLookup.cpi(21376);
            this.tabPageNotice.UseVisualStyleBackColor = true;
            // 
            // txtNotice
            // 
            this.txtNotice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotice.Font = new System.Drawing.Font(Localization.StringLookup.cpi(2274), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNotice.ForeColor = System.Drawing.Color.Blue;
            this.txtNotice.Location = new System.Drawing.Point(3, 3);
            this.txtNotice.Name = Localization.StringLookup.cpi(21390);
            this.txtNotice.Size = new System.Drawing.Size(883, 467);
            this.txtNotice.TabIndex = 0;
            this.txtNotice.Text = resources.GetString(Localization.StringLookup.cpi(21418));
            // 
            // MarketForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(897, 513);
            this.Controls.Add(this.nbcMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Localization.StringLookup.cpi(7672))));
            this.IsMdiContainer = true;
            this.Name = Localization.StringLookup.cpi(21456);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Localization.StringLookup.cpi(21478);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarketForm_FormClosing);
            this.Load += new System.EventHandler(this.MarketForm_Load);
            this.Shown += new System.EventHandler(this.MarketForm_Shown);
            this.nbcMain.ResumeLayout(false);
            this.tabPageWeb.ResumeLayout(false);
            this.tabPageNotice.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabPageTrade;
        private System.Windows.Forms.TabControl nbcMain;
        private System.Windows.Forms.TabPage tabPageControl;
        private System.Windows.Forms.TabPage tabPageSpare1;
        private System.Windows.Forms.TabPage tabPageGrid;
        private System.Windows.Forms.TabPage tabPageDesigner;
        private System.Windows.Forms.TabPage tabPageBalance;
        private System.Windows.Forms.TabPage tabPageSpare3;
        private System.Windows.Forms.TabPage tabPageSpare2;
        private System.Windows.Forms.TabPage tabPageNotice;
        private System.Windows.Forms.RichTextBox txtNotice;
        private System.Windows.Forms.TabPage tabPageWeb;
        private Awesomium.Windows.Forms.WebControl browser;
    }
}
