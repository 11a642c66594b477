/*
 * Runs a registration dialog. The register button first checks the inputs with IsInputLegal. Only
 * if they pass, GetRegistrationData packs the user ID, password and email into a Credentials
 * object, serializes it to JSON and encrypts it. RegisterBtn_Click then URL-encodes that payload,
 * appends it to a request URL and fetches the reply. It shows the reply's message and disables the
 * button when the reply's flag is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BtcJL.Utility;
using Localization;
using Newtonsoft.Json.Linq;
using Services;

namespace Login3
{
	internal partial class LoginForm : Form
	{
		private IContainer components = null;

		private Label titleLabel;

		private TextBox confirmPasswordTextBox;

		private Label confirmPasswordLabel;

		private TextBox passwordTextBox;

		private Button cancelButton;

		private Button registerButton;

		private Label passwordLabel;

		private TextBox confirmUserIdTextBox;

		private Label confirmUserIdLabel;

		private TextBox userIdTextBox;

		private Label userIdLabel;

		private TextBox confirmEmailTextBox;

		private Label confirmEmailLabel;

		private TextBox emailTextBox;

		private Label emailLabel;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LoginForm()
		{
			// InitializeComponent reads control names and captions through StringLookup, so the
			// strings must be loaded before it runs.
			Startup.EnsureStringsLoaded();
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			titleLabel = new Label();
			confirmPasswordTextBox = new TextBox();
			confirmPasswordLabel = new Label();
			passwordTextBox = new TextBox();
			cancelButton = new Button();
			registerButton = new Button();
			passwordLabel = new Label();
			confirmUserIdTextBox = new TextBox();
			confirmUserIdLabel = new Label();
			userIdTextBox = new TextBox();
			userIdLabel = new Label();
			confirmEmailTextBox = new TextBox();
			confirmEmailLabel = new Label();
			emailTextBox = new TextBox();
			emailLabel = new Label();
			SuspendLayout();
			titleLabel.BorderStyle = BorderStyle.Fixed3D;
			titleLabel.ForeColor = Color.Blue;
			titleLabel.Location = new Point(18, 17);
			titleLabel.Margin = new Padding(2, 0, 2, 0);
			titleLabel.Name = StringLookup.cpi(2320);
			titleLabel.Padding = new Padding(5);
			titleLabel.Size = new Size(353, 27);
			titleLabel.TabIndex = 17;
			titleLabel.Text = StringLookup.cpi(13622);
			confirmPasswordTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmPasswordTextBox.ImeMode = ImeMode.Disable;
			confirmPasswordTextBox.Location = new Point(137, 210);
			confirmPasswordTextBox.Margin = new Padding(2, 3, 2, 3);
			confirmPasswordTextBox.MaxLength = 20;
			confirmPasswordTextBox.Name = StringLookup.cpi(13646);
			confirmPasswordTextBox.PasswordChar = '*';
			confirmPasswordTextBox.Size = new Size(233, 32);
			confirmPasswordTextBox.TabIndex = 12;
			confirmPasswordLabel.AutoSize = true;
			confirmPasswordLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmPasswordLabel.Location = new Point(14, 215);
			confirmPasswordLabel.Margin = new Padding(2, 0, 2, 0);
			confirmPasswordLabel.Name = StringLookup.cpi(650);
			confirmPasswordLabel.Size = new Size(109, 22);
			confirmPasswordLabel.TabIndex = 16;
			confirmPasswordLabel.Text = StringLookup.cpi(13666);
			passwordTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			passwordTextBox.ImeMode = ImeMode.Disable;
			passwordTextBox.Location = new Point(137, 160);
			passwordTextBox.Margin = new Padding(2, 3, 2, 3);
			passwordTextBox.MaxLength = 20;
			passwordTextBox.Name = StringLookup.cpi(7494);
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new Size(233, 32);
			passwordTextBox.TabIndex = 11;
			cancelButton.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			cancelButton.Location = new Point(272, 365);
			cancelButton.Margin = new Padding(2, 3, 2, 3);
			cancelButton.Name = StringLookup.cpi(7468);
			cancelButton.Size = new Size(98, 36);
			cancelButton.TabIndex = 45;
			cancelButton.Text = StringLookup.cpi(7486);
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			registerButton.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			registerButton.Location = new Point(137, 365);
			registerButton.Margin = new Padding(2, 3, 2, 3);
			registerButton.Name = StringLookup.cpi(7446);
			registerButton.Size = new Size(98, 36);
			registerButton.TabIndex = 40;
			registerButton.Text = StringLookup.cpi(13680);
			registerButton.UseVisualStyleBackColor = true;
			registerButton.Click += new EventHandler(RegisterBtn_Click);
			passwordLabel.AutoSize = true;
			passwordLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			passwordLabel.Location = new Point(14, 165);
			passwordLabel.Margin = new Padding(2, 0, 2, 0);
			passwordLabel.Name = StringLookup.cpi(4250);
			passwordLabel.Size = new Size(65, 22);
			passwordLabel.TabIndex = 13;
			passwordLabel.Text = StringLookup.cpi(7436);
			confirmUserIdTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmUserIdTextBox.ImeMode = ImeMode.Disable;
			confirmUserIdTextBox.Location = new Point(137, 110);
			confirmUserIdTextBox.Margin = new Padding(2, 3, 2, 3);
			confirmUserIdTextBox.MaxLength = 20;
			confirmUserIdTextBox.Name = StringLookup.cpi(13688);
			confirmUserIdTextBox.PasswordChar = '*';
			confirmUserIdTextBox.Size = new Size(233, 32);
			confirmUserIdTextBox.TabIndex = 5;
			confirmUserIdLabel.AutoSize = true;
			confirmUserIdLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmUserIdLabel.Location = new Point(14, 115);
			confirmUserIdLabel.Margin = new Padding(2, 0, 2, 0);
			confirmUserIdLabel.Name = StringLookup.cpi(2870);
			confirmUserIdLabel.Size = new Size(131, 22);
			confirmUserIdLabel.TabIndex = 21;
			confirmUserIdLabel.Text = StringLookup.cpi(13714);
			userIdTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			userIdTextBox.ImeMode = ImeMode.Disable;
			userIdTextBox.Location = new Point(137, 60);
			userIdTextBox.Margin = new Padding(2, 3, 2, 3);
			userIdTextBox.MaxLength = 20;
			userIdTextBox.Name = StringLookup.cpi(7510);
			userIdTextBox.PasswordChar = '*';
			userIdTextBox.Size = new Size(233, 32);
			userIdTextBox.TabIndex = 0;
			userIdLabel.AutoSize = true;
			userIdLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			userIdLabel.Location = new Point(14, 65);
			userIdLabel.Margin = new Padding(2, 0, 2, 0);
			userIdLabel.Name = StringLookup.cpi(2844);
			userIdLabel.Size = new Size(87, 22);
			userIdLabel.TabIndex = 20;
			userIdLabel.Text = StringLookup.cpi(7532);
			confirmEmailTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmEmailTextBox.ImeMode = ImeMode.Disable;
			confirmEmailTextBox.Location = new Point(138, 308);
			confirmEmailTextBox.Margin = new Padding(2, 3, 2, 3);
			confirmEmailTextBox.MaxLength = 30;
			confirmEmailTextBox.Name = StringLookup.cpi(13730);
			confirmEmailTextBox.PasswordChar = '*';
			confirmEmailTextBox.Size = new Size(233, 32);
			confirmEmailTextBox.TabIndex = 23;
			confirmEmailLabel.AutoSize = true;
			confirmEmailLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			confirmEmailLabel.Location = new Point(15, 313);
			confirmEmailLabel.Margin = new Padding(2, 0, 2, 0);
			confirmEmailLabel.Name = StringLookup.cpi(374);
			confirmEmailLabel.Size = new Size(120, 22);
			confirmEmailLabel.TabIndex = 25;
			confirmEmailLabel.Text = StringLookup.cpi(13754);
			emailTextBox.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			emailTextBox.ImeMode = ImeMode.Disable;
			emailTextBox.Location = new Point(138, 258);
			emailTextBox.Margin = new Padding(2, 3, 2, 3);
			emailTextBox.MaxLength = 30;
			emailTextBox.Name = StringLookup.cpi(13774);
			emailTextBox.PasswordChar = '*';
			emailTextBox.Size = new Size(233, 32);
			emailTextBox.TabIndex = 22;
			emailLabel.AutoSize = true;
			emailLabel.Font = new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			emailLabel.Location = new Point(15, 263);
			emailLabel.Margin = new Padding(2, 0, 2, 0);
			emailLabel.Name = StringLookup.cpi(2248);
			emailLabel.Size = new Size(76, 22);
			emailLabel.TabIndex = 24;
			emailLabel.Text = StringLookup.cpi(13794);
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(403, 425);
			Controls.Add(confirmUserIdTextBox);
			Controls.Add(confirmEmailTextBox);
			Controls.Add(confirmEmailLabel);
			Controls.Add(emailTextBox);
			Controls.Add(emailLabel);
			Controls.Add(confirmUserIdLabel);
			Controls.Add(userIdTextBox);
			Controls.Add(userIdLabel);
			Controls.Add(titleLabel);
			Controls.Add(confirmPasswordTextBox);
			Controls.Add(confirmPasswordLabel);
			Controls.Add(passwordTextBox);
			Controls.Add(cancelButton);
			Controls.Add(registerButton);
			Controls.Add(passwordLabel);
			Name = StringLookup.cpi(13810);
			Text = StringLookup.cpi(13830);
			ResumeLayout(false);
			PerformLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RegisterBtn_Click(object sender, EventArgs e)
		{
			if (!IsInputLegal())
			{
				return;
			}
			// The encrypted text is URL-encoded because it is appended directly into the request
			// URL's query.
			string data = System.Web.HttpUtility.UrlEncode(GetRegistrationData());
			string url = MarketTrading.MarketForm.WebBaseUrl + string.Format(StringLookup.cpi(13854), StringLookup.cpi(13970));
			try
			{
				string response = WebPageGetter.GetWebPage(url + StringLookup.cpi(13988) + data, StringLookup.cpi(5250));
				JObject result = JObject.Parse(response);
				MessageBox.Show(result[StringLookup.cpi(14014)].ToString());
				// The flag is cast to bool, so a missing or non-boolean value throws and lands in
				// the catch below. Disabling the button stops this form from submitting the same
				// data again.
				if ((bool)result[StringLookup.cpi(14024)])
				{
					registerButton.Enabled = false;
				}
			}
			catch (Exception)
			{
				// Any failure here, whether network, JSON parsing, a missing key or the cast,
				// shows the same single message.
				MessageBox.Show(StringLookup.cpi(14040));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsInputLegal()
		{
			// The checks run in a fixed order, and the first one that fails shows its message and
			// returns false. The confirmation comparisons are exact and case-sensitive.
			if (string.IsNullOrEmpty(userIdTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(5130));
				return false;
			}
			if (string.IsNullOrEmpty(confirmUserIdTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14060));
				return false;
			}
			if (userIdTextBox.Text != confirmUserIdTextBox.Text)
			{
				MessageBox.Show(StringLookup.cpi(9402));
				return false;
			}
			if (string.IsNullOrEmpty(passwordTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(5146));
				return false;
			}
			if (string.IsNullOrEmpty(confirmPasswordTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14076));
				return false;
			}
			if (passwordTextBox.Text != confirmPasswordTextBox.Text)
			{
				MessageBox.Show(StringLookup.cpi(14090));
				return false;
			}
			if (string.IsNullOrEmpty(emailTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14126));
				return false;
			}
			// Each email must match the regex before the two are compared, so a mismatch is only
			// reported when both addresses are well-formed.
			if (!RegexHelper.CommonEmailRegex.IsMatch(emailTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14146));
				return false;
			}
			if (string.IsNullOrEmpty(confirmEmailTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14180));
				return false;
			}
			if (!RegexHelper.CommonEmailRegex.IsMatch(confirmEmailTextBox.Text))
			{
				MessageBox.Show(StringLookup.cpi(14200));
				return false;
			}
			if (emailTextBox.Text != confirmEmailTextBox.Text)
			{
				MessageBox.Show(StringLookup.cpi(14238));
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetRegistrationData()
		{
			Credentials credentials = new Credentials();
			credentials.UserId = userIdTextBox.Text;
			credentials.Pwd = passwordTextBox.Text;
			// The email goes into the token field, which is serialized through its JsonProperty
			// attribute alongside UserId and Pwd.
			credentials.SetToken(emailTextBox.Text);
			JObject data = JObject.FromObject(credentials);
			return CryptTool.EncryptString(data.ToString());
		}
	}
}
