/*
 * A login window for the desktop app: it checks that both fields are filled, sends the encrypted
 * credentials to a web endpoint and parses the JSON reply. On success it records the user in
 * BtcJLContext, may copy account rows from one SQLite store into another, and then shows or reuses
 * a MarketForm. The isHiding flag is shared between the close path after login and FormClosing.
 * Closing the window any other way exits the whole application.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BtcJL.MarketEngines;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;
using BtcJL.Common;
using BtcJL.Business;
using MarketTrading;
using App.Dialogs;
using Localization;
using Services;

namespace Login2
{
    internal partial class ConfirmDialog : Form
    {
        /// <summary>
        /// Null when this dialog was created by the parameterless constructor; ShowMainForm then
        /// creates and shows a new MarketForm.
        /// </summary>
        private MarketForm mainForm;
        /// <summary>
        /// Set to true before every Close that must not end the process. FormClosing checks it to
        /// tell the close after login apart from the user closing the window.
        /// </summary>
        private bool isHiding;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label密码;
        private System.Windows.Forms.Button button登录;
        private System.Windows.Forms.Button button退出;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBox用户名;
        private System.Windows.Forms.Label label用户名;
        private System.Windows.Forms.Button button添加葵花宝典账号;
        private System.Windows.Forms.LinkLabel linkLabelRegister;
        private System.Windows.Forms.LinkLabel linkLabelCustomerService;

        public ConfirmDialog()
        {
            // This must run before InitializeComponent, because the designer code reads control
            // names, texts and the font family through StringLookup.cpi.
            Startup.EnsureStringsLoaded();

            InitializeComponent();
        }

        /// <summary>
        /// 从已打开的主窗口登录：不再打开第二个主窗口，也不显示测试账号按钮
        /// </summary>
        public ConfirmDialog(MarketForm mainForm) : this()
        {
            // With mainForm set, Load hides the extra button and ShowMainForm reuses this form
            // instead of creating another.
            this.mainForm = mainForm;
        }

        private void ConfirmDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The exit button and the title-bar close both arrive here with isHiding false, so
            // either one ends the application.
            if (!isHiding)
            {
                // Application.Exit raises FormClosing again for this form; the flag makes that pass return.
                isHiding = true;
                Application.Exit();
            }
        }

        /// <summary>
        /// Checks the user name first, then the password. The first empty field gets focus and a
        /// message, and the method returns false.
        /// </summary>
        private bool CheckInput()
        {
            if (string.IsNullOrEmpty(this.textBox用户名.Text))
            {
                this.textBox用户名.Focus();
                MessageBox.Show("请填写用户名！");
                return false;
            }

            if (string.IsNullOrEmpty(this.textBoxPassword.Text))
            {
                this.textBoxPassword.Focus();
                MessageBox.Show("请填写密码！");
                return false;
            }

            return true;
        }

        private void button登录_Click(object sender, EventArgs e)
        {
            if (!CheckInput()) return;

            var param = new JObject();
            param.Add("username", this.textBox用户名.Text.Trim());
            param.Add("password", this.textBoxPassword.Text.Trim());

            // The JSON credentials are encrypted and then URL-encoded, so the encrypted text stays
            // intact when it is appended to the request URL.
            var data = HttpUtility.UrlEncode(CryptTool.EncryptString(param.ToString()));
            var url = MarketForm.WebBaseUrl + StringLookup.cpi(5186) + data;

            var result = WebPageGetter.GetWebPage(url, StringLookup.cpi(5250));

            // Nothing here catches errors, so a failed request, a reply that is not JSON or a
            // missing flag propagates out of the click handler.
            var jo = JObject.Parse(result);
            bool loginSucceed = (bool)jo["succed"];

            UserInfo uinfo;
            if (loginSucceed)
            {
                uinfo = new UserInfo();
                uinfo.UserId = this.textBox用户名.Text.Trim();
                // The server's key is decrypted with the trimmed user name as the key.
                uinfo.ClientKey = CryptTool.DecryptString((string)jo["ukey"], this.textBox用户名.Text.Trim());
            }
            else
            {
                bool statusFlag = (bool)jo[StringLookup.cpi(5298)];
                MessageBox.Show((string)jo["msg"]);
                return;
            }
            // Login must come before InitDb, because InitDb encrypts with BtcJLContext.CurUser and
            // uses its UserId to key the rows.
            BtcJLContext.Login(uinfo);

            InitDb();

            ShowMainForm();
        }

        /// <summary>
        /// Returns without doing anything unless the database file exists, both checks return
        /// non-empty values and the account query returns rows. Exceptions are logged and
        /// swallowed, and both connections are always closed, so login always continues to
        /// ShowMainForm.
        /// </summary>
        private void InitDb()
        {
            string dbPath = AppDomain.CurrentDomain.BaseDirectory + StringLookup.cpi(5332);
            if (!File.Exists(dbPath))
            {
                return;
            }

            SqliteDao oldDao = null;
            SqliteDao newDao = null;
            try
            {
                oldDao = new SqliteDao(false, false, StringLookup.cpi(5352));
                newDao = new SqliteDao(false, false, StringLookup.cpi(5424));

                string firstCheck = oldDao.GetValue(StringLookup.cpi(5498));
                if (string.IsNullOrEmpty(firstCheck))
                {
                    return;
                }

                string secondCheck = oldDao.GetValue(StringLookup.cpi(5634));
                if (string.IsNullOrEmpty(secondCheck))
                {
                    return;
                }

                DataTable accounts = oldDao.GetDataTable(StringLookup.cpi(5740));
                if (accounts == null || accounts.Rows.Count == 0)
                {
                    return;
                }

                // Two empty columns are added so that PasswordDialog can fill in a value pair for
                // each account row before those values are encrypted and copied.
                accounts.Columns.Add(StringLookup.cpi(5918));
                accounts.Columns.Add(StringLookup.cpi(5944));

                PasswordDialog dialog = new PasswordDialog(accounts);
                dialog.ShowDialog();
                dialog.Dispose();
                // An empty Status returns before the final statement on the old store runs, so the
                // same migration is offered again at the next login.
                if (dialog.Status == "")
                {
                    return;
                }

                if (dialog.Status == StringLookup.cpi(5970))
                {
                    foreach (DataRow row in accounts.Rows)
                    {
                        string apiKey = row[StringLookup.cpi(5918)].ToString();
                        string apiSecret = row[StringLookup.cpi(5944)].ToString();
                        string encryptedKey = BtcJLContext.CurUser.EnText(apiKey);
                        string encryptedSecret = BtcJLContext.CurUser.EnText(apiSecret);
                        string accountId = row[StringLookup.cpi(38)].ToString();
                        string selectSql = string.Format(StringLookup.cpi(5978), accountId, BtcJLContext.CurUser.UserId);

                        string sql = "";
                        // This works as an upsert keyed on account id and user id. A row that
                        // already exists is updated, so repeating the migration does not add
                        // duplicate rows.
                        if (string.IsNullOrEmpty(newDao.GetValue(selectSql)))
                        {
                            sql = string.Format(StringLookup.cpi(6138), accountId, BtcJLContext.CurUser.UserId, encryptedKey, encryptedSecret);
                        }
                        else
                        {
                            sql = string.Format(StringLookup.cpi(6980), encryptedKey, encryptedSecret, accountId, BtcJLContext.CurUser.UserId);
                        }
                        newDao.ExecuteSql(sql);
                    }
                }

                // This runs for any non-empty Status, including one that skipped the copy loop.
                oldDao.ExecuteSql(StringLookup.cpi(7180));
            }
            catch (Exception ex)
            {
                BtcJLLogger.Error(StringLookup.cpi(7290) + ex.Message + StringLookup.cpi(7328) + ex.StackTrace);
            }
            finally
            {
                if (oldDao != null)
                {
                    oldDao.CloseCon();
                }
                if (newDao != null)
                {
                    newDao.CloseCon();
                }
            }
        }

        /// <summary>
        /// Shared by the server login and the extra button. It creates a MarketForm only when none
        /// was passed in, then closes this dialog.
        /// </summary>
        private void ShowMainForm()
        {
            if (mainForm == null)
            {
                mainForm = new MarketForm();
                mainForm.Show();
            }
            // Setting this before Close stops FormClosing from calling Application.Exit, so the
            // main form stays open.
            isHiding = true;
            this.Close();
        }

        private void button退出_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 加载市场数据
        /// </summary>
        private void LoadMarketData()
        {
            var tabDs = MarketDS.CachedMarketList["tabDs"];
        }

        private void ConfirmDialog_Load(object sender, EventArgs e)
        {
            if (mainForm != null)
            {
                this.button添加葵花宝典账号.Visible = false;
            }
            LoadMarketData();
        }

        private void ConfirmDialog_Shown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enter in the password box goes through PerformClick, so it runs the same validation and
        /// request as a mouse click.
        /// </summary>
        private void textBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                button登录.PerformClick();
            }
        }

        /// <summary>
        /// Logs in with a fixed user id and an empty client key. It skips the server request and
        /// InitDb. Load hides this button when a main form already exists.
        /// </summary>
        private void button添加葵花宝典账号_Click(object sender, EventArgs e)
        {
            //测试账号
            UserInfo uinfo = new UserInfo() { UserId = "test3", ClientKey = "" };
            BtcJLContext.Login(uinfo);

            ShowMainForm();
        }

        private void linkLabelCustomerService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a page under WebBaseUrl through the shell's default handler for that address.
            Process.Start(MarketForm.WebBaseUrl + StringLookup.cpi(7372));
        }

        private void linkLabelRegister_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The form opens modal and owned by this dialog, and the using block disposes it once
            // it closes.
            using (Login3.LoginForm registerForm = new Login3.LoginForm())
            {
                registerForm.ShowDialog(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order runs user name (1), password (3), login (4). Every font uses GDI charset 134
        /// and a family name taken from StringLookup.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmDialog));
            this.label密码 = new System.Windows.Forms.Label();
            this.button登录 = new System.Windows.Forms.Button();
            this.button退出 = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBox用户名 = new System.Windows.Forms.TextBox();
            this.label用户名 = new System.Windows.Forms.Label();
            this.button添加葵花宝典账号 = new System.Windows.Forms.Button();
            this.linkLabelRegister = new System.Windows.Forms.LinkLabel();
            this.linkLabelCustomerService = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label密码
            // 
            this.label密码.AutoSize = true;
            this.label密码.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label密码.Location = new System.Drawing.Point(21, 78);
            this.label密码.Name = StringLookup.cpi(4250);
            this.label密码.Size = new System.Drawing.Size(57, 19);
            this.label密码.TabIndex = 0;
            this.label密码.Text = StringLookup.cpi(7436);
            // 
            // button登录
            // 
            this.button登录.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button登录.Location = new System.Drawing.Point(103, 126);
            this.button登录.Name = StringLookup.cpi(7446);
            this.button登录.Size = new System.Drawing.Size(110, 36);
            this.button登录.TabIndex = 4;
            this.button登录.Text = StringLookup.cpi(7460);
            this.button登录.UseVisualStyleBackColor = true;
            this.button登录.Click += new System.EventHandler(this.button登录_Click);
            // 
            // button退出
            // 
            this.button退出.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button退出.Location = new System.Drawing.Point(351, 126);
            this.button退出.Name = StringLookup.cpi(7468);
            this.button退出.Size = new System.Drawing.Size(98, 36);
            this.button退出.TabIndex = 10;
            this.button退出.Text = StringLookup.cpi(7486);
            this.button退出.UseVisualStyleBackColor = true;
            this.button退出.Click += new System.EventHandler(this.button退出_Click);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxPassword.Location = new System.Drawing.Point(104, 73);
            this.textBoxPassword.MaxLength = 32;
            this.textBoxPassword.Name = StringLookup.cpi(7494);
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(233, 29);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPassword_KeyDown);
            // 
            // textBox用户名
            // 
            this.textBox用户名.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox用户名.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBox用户名.Location = new System.Drawing.Point(103, 22);
            this.textBox用户名.MaxLength = 32;
            this.textBox用户名.Name = StringLookup.cpi(7510);
            this.textBox用户名.Size = new System.Drawing.Size(233, 29);
            this.textBox用户名.TabIndex = 1;
            // 
            // label用户名
            // 
            this.label用户名.AutoSize = true;
            this.label用户名.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label用户名.Location = new System.Drawing.Point(20, 27);
            this.label用户名.Name = StringLookup.cpi(650);
            this.label用户名.Size = new System.Drawing.Size(76, 19);
            this.label用户名.TabIndex = 11;
            this.label用户名.Text = StringLookup.cpi(7532);
            // 
            // button添加葵花宝典账号
            // 
            this.button添加葵花宝典账号.Font = new System.Drawing.Font(StringLookup.cpi(2274), 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button添加葵花宝典账号.Location = new System.Drawing.Point(227, 126);
            this.button添加葵花宝典账号.Name = StringLookup.cpi(7544);
            this.button添加葵花宝典账号.Size = new System.Drawing.Size(110, 36);
            this.button添加葵花宝典账号.TabIndex = 12;
            this.button添加葵花宝典账号.Text = StringLookup.cpi(7580);
            this.button添加葵花宝典账号.UseVisualStyleBackColor = true;
            this.button添加葵花宝典账号.Click += new System.EventHandler(this.button添加葵花宝典账号_Click);
            // 
            // linkLabelRegister
            // 
            this.linkLabelRegister.AutoSize = true;
            this.linkLabelRegister.Font = new System.Drawing.Font(StringLookup.cpi(2274), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabelRegister.Location = new System.Drawing.Point(360, 29);
            this.linkLabelRegister.Name = StringLookup.cpi(7592);
            this.linkLabelRegister.Size = new System.Drawing.Size(72, 16);
            this.linkLabelRegister.TabIndex = 13;
            this.linkLabelRegister.TabStop = true;
            this.linkLabelRegister.Text = StringLookup.cpi(7620);
            this.linkLabelRegister.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRegister_LinkClicked);
            // 
            // linkLabelCustomerService
            // 
            this.linkLabelCustomerService.AutoSize = true;
            this.linkLabelCustomerService.Font = new System.Drawing.Font(StringLookup.cpi(2274), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabelCustomerService.Location = new System.Drawing.Point(360, 80);
            this.linkLabelCustomerService.Name = StringLookup.cpi(7632);
            this.linkLabelCustomerService.Size = new System.Drawing.Size(72, 16);
            this.linkLabelCustomerService.TabIndex = 14;
            this.linkLabelCustomerService.TabStop = true;
            this.linkLabelCustomerService.Text = StringLookup.cpi(7660);
            this.linkLabelCustomerService.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCustomerService_LinkClicked);
            // 
            // ConfirmDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 181);
            this.Controls.Add(this.linkLabelCustomerService);
            this.Controls.Add(this.linkLabelRegister);
            this.Controls.Add(this.button添加葵花宝典账号);
            this.Controls.Add(this.textBox用户名);
            this.Controls.Add(this.label用户名);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.button退出);
            this.Controls.Add(this.button登录);
            this.Controls.Add(this.label密码);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.cpi(7672))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringLookup.cpi(7696);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringLookup.cpi(7716);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmDialog_FormClosing);
            this.Load += new System.EventHandler(this.ConfirmDialog_Load);
            this.Shown += new System.EventHandler(this.ConfirmDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
