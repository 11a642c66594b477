namespace MarketBrowser2
{
    partial class MarketBrowserForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(672, 447);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // MarketBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 447);
            this.Controls.Add(this.webBrowser);
            this.Name = "MarketBrowserForm";
            this.Text = "综合交易";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarketBrowserForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MarketBrowserForm_FormClosed);
            this.Load += new System.EventHandler(this.MarketBrowserForm_Load);
            this.ResumeLayout(false);

        }
    }
}
