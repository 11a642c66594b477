/*
 * Modal dialog, built in code, that shows a captcha image and passes the typed text to
 * IValidNumHandle.DoValid when confirmed. It leaves the outcome in ValidRst and ValidMsg for the
 * caller to read after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BtcJL.MarketEngines.ValidNum
{
    /// <summary>
    /// 验证码窗口：显示图片，输入验证码，确定后通过句柄提交
    /// </summary>
    public class ValidNumFrame : Form
    {
        private readonly IValidNumHandle handle;
        private readonly TextBox txtValidNum = new TextBox();

        /// <summary>
        /// 是否验证通过
        /// </summary>
        public bool ValidRst { get; private set; }

        /// <summary>
        /// 未通过的原因
        /// </summary>
        public string ValidMsg { get; private set; }

        public ValidNumFrame(IValidNumHandle handle, string title)
        {
            this.handle = handle;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(260, 110);
            PictureBox picture = new PictureBox { Image = handle.ValidImage, Location = new Point(12, 12), Size = new Size(110, 40), SizeMode = PictureBoxSizeMode.Zoom };
            txtValidNum.Location = new Point(132, 22);
            txtValidNum.Width = 116;
            Button btnOk = new Button { Text = "确定", Location = new Point(92, 70), Size = new Size(75, 26) };
            Button btnCancel = new Button { Text = "取消", Location = new Point(173, 70), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };
            btnOk.Click += new EventHandler(btnOk_Click);
            Controls.AddRange(new Control[] { picture, txtValidNum, btnOk, btnCancel });
            // Enter triggers OK and Esc triggers Cancel; Cancel closes through its DialogResult
            // without calling DoValid, so ValidRst stays false.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // This text stays when the dialog is cancelled or closed, so the caller still gets a
            // reason when no code was submitted.
            ValidMsg = "验证码未提交";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string msg;
            // DoValid runs on the UI thread, so the dialog stays unresponsive until the call
            // returns.
            ValidRst = handle.DoValid(txtValidNum.Text.Trim(), out msg);
            ValidMsg = msg;
            // Closes the dialog with OK whether or not the code was accepted; the caller has to
            // check ValidRst.
            DialogResult = DialogResult.OK;
        }
    }
}
