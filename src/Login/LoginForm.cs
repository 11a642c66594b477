using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BtcJL.Business;
using Localization;
using MarketTrading;
using Services;

namespace Login
{
    internal partial class LoginForm : Form
    {
        private bool loginSucceeded;

        private object components;

        private object passwordLabel;

        private object okButton;

        private object cancelButton;

        private object passwordTextBox;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginForm()
        {
            // The static start-up work runs before InitializeComponent, so it has finished before
            // any control or string lookup in the designer code is used.
            LoginForm.InitializeApplication();
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeApplication()
        {
            Startup.EnsureStringsLoaded();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_FormClosing(object o, FormClosingEventArgs e)
        {
            // Any close that is not a successful login (the Cancel button, the title-bar close
            // box, Alt+F4) ends the application, so no other window is left running without a
            // login.
            if (!this.loginSucceeded)
            {
                LoginForm.ExitApplication();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateInput()
        {
            // Empty covers both null and the zero-length string; a password of only spaces passes
            // this check.
            if (LoginForm.IsTextEmpty(LoginForm.GetControlText(this.passwordTextBox)))
            {
                LoginForm.FocusControl(this.passwordTextBox);
                LoginForm.ShowMessage(StringLookup.cpi(5146));
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OkButton_Click(object o, EventArgs e)
        {
            if (!this.ValidateInput())
            {
                return;
            }
            // The entered text is passed unchanged; an empty value never reaches this call because
            // ValidateInput returns first.
            if (UserInfoDS.Instance.Login((string)LoginForm.GetControlText(this.passwordTextBox)))
            {
                MarketForm marketForm = new MarketForm();
                // The market window is shown before the login form closes, so at least one form
                // stays open throughout the hand-over.
                LoginForm.ShowControl(marketForm);
                // Must be set before CloseForm: closing raises FormClosing synchronously, and with
                // the flag still false that handler would exit the whole application, taking the
                // market window just shown with it.
                this.loginSucceeded = true;
                LoginForm.CloseForm(this);
            }
            else
            {
                // Clearing the field after a failed attempt means the next attempt starts from an
                // empty box; OK then reports the empty-field message until something is typed.
                LoginForm.SetControlText(this.passwordTextBox, "");
                LoginForm.FocusControl(this.passwordTextBox);
                LoginForm.ShowMessage(StringLookup.cpi(14354));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelButton_Click(object o, EventArgs e)
        {
            // Closing here leaves loginSucceeded false, so the FormClosing handler exits the
            // application.
            LoginForm.CloseForm(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_Load(object o, EventArgs e)
        {
            this.PreloadMarketList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreloadMarketList()
        {
            // The value is read and discarded; only the side effect of touching the cached list on
            // form load matters here, so removing this line changes when that list is first built.
            var cachedMarket = MarketDS.CachedMarketList[StringLookup.cpi(7336)];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_Shown(object o, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PasswordTextBox_KeyDown(object o, KeyEventArgs e)
        {
            // Enter in the password box acts as pressing OK, running the same validation and login
            // path.
            if (LoginForm.GetKeyCode(e) == Keys.Return)
            {
                // PerformClick raises the OK button's Click event, so the Enter key and a mouse
                // click always share one code path.
                LoginForm.ClickButton(this.okButton);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool bDisposing)
        {
            // Only managed components are released when called from Dispose(true); the finalizer
            // path skips them and goes straight to the base class.
            if (bDisposing && this.components != null)
            {
                LoginForm.DisposeObject(this.components);
            }
            base.Dispose(bDisposing);
        }

        /// <summary>
        /// Layout is suspended while the four controls are configured and added, then resumed once
        /// with a single explicit layout pass, so controls are not re-laid out after each property
        /// change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(LoginForm.ResolveType(typeof(LoginForm).TypeHandle));
            this.passwordLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.passwordTextBox = new TextBox();
            LoginForm.SuspendControlLayout(this);

            LoginForm.SetAutoSize(this.passwordLabel, true);
            LoginForm.SetFont(this.passwordLabel, new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134));
            LoginForm.SetLocation(this.passwordLabel, new Point(24, 43));
            LoginForm.SetName(this.passwordLabel, StringLookup.cpi(4250));
            LoginForm.SetSize(this.passwordLabel, new Size(65, 22));
            LoginForm.SetTabIndex(this.passwordLabel, 0);
            LoginForm.SetControlText(this.passwordLabel, StringLookup.cpi(7436));

            LoginForm.SetFont(this.okButton, new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134));
            LoginForm.SetLocation(this.okButton, new Point(104, 101));
            LoginForm.SetName(this.okButton, StringLookup.cpi(7446));
            LoginForm.SetSize(this.okButton, new Size(98, 36));
            LoginForm.SetTabIndex(this.okButton, 4);
            LoginForm.SetControlText(this.okButton, StringLookup.cpi(7460));
            LoginForm.SetUseVisualStyleBackColor(this.okButton, true);
            LoginForm.AddClickHandler(this.okButton, new EventHandler(this.OkButton_Click));

            LoginForm.SetFont(this.cancelButton, new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134));
            LoginForm.SetLocation(this.cancelButton, new Point(238, 101));
            LoginForm.SetName(this.cancelButton, StringLookup.cpi(7468));
            LoginForm.SetSize(this.cancelButton, new Size(98, 36));
            LoginForm.SetTabIndex(this.cancelButton, 10);
            LoginForm.SetControlText(this.cancelButton, StringLookup.cpi(7486));
            LoginForm.SetUseVisualStyleBackColor(this.cancelButton, true);
            LoginForm.AddClickHandler(this.cancelButton, new EventHandler(this.CancelButton_Click));

            LoginForm.SetFont(this.passwordTextBox, new Font(StringLookup.cpi(2274), 16f, FontStyle.Regular, GraphicsUnit.Point, (byte)134));
            LoginForm.SetImeMode(this.passwordTextBox, ImeMode.Disable);
            LoginForm.SetLocation(this.passwordTextBox, new Point(104, 38));
            LoginForm.SetMaxLength(this.passwordTextBox, 20);
            LoginForm.SetName(this.passwordTextBox, StringLookup.cpi(7494));
            LoginForm.SetPasswordChar(this.passwordTextBox, '*');
            LoginForm.SetSize(this.passwordTextBox, new Size(233, 32));
            LoginForm.SetTabIndex(this.passwordTextBox, 1);
            LoginForm.AddKeyDownHandler(this.passwordTextBox, new KeyEventHandler(this.PasswordTextBox_KeyDown));

            LoginForm.SetAutoScaleDimensions(this, new SizeF(6f, 12f));
            LoginForm.SetAutoScaleMode(this, AutoScaleMode.Font);
            LoginForm.SetClientSize(this, new Size(366, 152));
            LoginForm.AddControl(LoginForm.GetControls(this), this.passwordTextBox);
            LoginForm.AddControl(LoginForm.GetControls(this), this.cancelButton);
            LoginForm.AddControl(LoginForm.GetControls(this), this.okButton);
            LoginForm.AddControl(LoginForm.GetControls(this), this.passwordLabel);
            LoginForm.SetIcon(this, (Icon)LoginForm.GetResourceObject(componentResourceManager, StringLookup.cpi(7672)));
            LoginForm.SetMaximizeBox(this, false);
            LoginForm.SetMinimizeBox(this, false);
            LoginForm.SetControlName(this, StringLookup.cpi(22278));
            LoginForm.SetStartPosition(this, FormStartPosition.CenterScreen);
            LoginForm.SetControlText(this, StringLookup.cpi(7716));
            LoginForm.AddFormClosingHandler(this, new FormClosingEventHandler(this.LoginForm_FormClosing));
            LoginForm.AddLoadHandler(this, new EventHandler(this.LoginForm_Load));
            LoginForm.AddShownHandler(this, new EventHandler(this.LoginForm_Shown));
            LoginForm.ResumeControlLayout(this, false);
            LoginForm.PerformControlLayout(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExitApplication()
        {
            // Application.Exit closes all open forms and stops the message loop, not just this
            // window.
            Application.Exit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlText(object object_1)
        {
            return ((Control)object_1).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTextEmpty(object object_1)
        {
            return string.IsNullOrEmpty((string)object_1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FocusControl(object object_1)
        {
            return ((Control)object_1).Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object object_1)
        {
            return MessageBox.Show((string)object_1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object object_1)
        {
            ((Control)object_1).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object object_1)
        {
            ((Form)object_1).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlText(object object_1, object object_2)
        {
            ((Control)object_1).Text = (string)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Keys GetKeyCode(object object_1)
        {
            return ((KeyEventArgs)object_1).KeyCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClickButton(object object_1)
        {
            ((Button)object_1).PerformClick();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object object_1)
        {
            ((IDisposable)object_1).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type ResolveType(RuntimeTypeHandle runtimeTypeHandle_0)
        {
            return Type.GetTypeFromHandle(runtimeTypeHandle_0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object object_1)
        {
            ((Control)object_1).SuspendLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object object_1, bool bool_0)
        {
            ((Control)object_1).AutoSize = bool_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFont(object object_1, object object_2)
        {
            ((Control)object_1).Font = (Font)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocation(object object_1, Point point_0)
        {
            ((Control)object_1).Location = point_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName(object object_1, object object_2)
        {
            ((Control)object_1).Name = (string)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSize(object object_1, Size size_0)
        {
            ((Control)object_1).Size = size_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object object_1, int int_0)
        {
            ((Control)object_1).TabIndex = int_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object object_1, bool bool_0)
        {
            ((ButtonBase)object_1).UseVisualStyleBackColor = bool_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object object_1, object object_2)
        {
            ((Control)object_1).Click += (EventHandler)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetImeMode(object object_1, ImeMode imeMode_0)
        {
            ((Control)object_1).ImeMode = imeMode_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaxLength(object object_1, int int_0)
        {
            ((TextBoxBase)object_1).MaxLength = int_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPasswordChar(object object_1, char char_0)
        {
            ((TextBox)object_1).PasswordChar = char_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddKeyDownHandler(object object_1, object object_2)
        {
            ((Control)object_1).KeyDown += (KeyEventHandler)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object object_1, SizeF sizeF_0)
        {
            ((ContainerControl)object_1).AutoScaleDimensions = sizeF_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object object_1, AutoScaleMode autoScaleMode_0)
        {
            ((ContainerControl)object_1).AutoScaleMode = autoScaleMode_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object object_1, Size size_0)
        {
            ((Form)object_1).ClientSize = size_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object object_1)
        {
            return ((Control)object_1).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object object_1, object object_2)
        {
            ((Control.ControlCollection)object_1).Add((Control)object_2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceObject(object object_1, object object_2)
        {
            return ((ResourceManager)object_1).GetObject((string)object_2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIcon(object object_1, object object_2)
        {
            ((Form)object_1).Icon = (Icon)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object object_1, bool bool_0)
        {
            ((Form)object_1).MaximizeBox = bool_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinimizeBox(object object_1, bool bool_0)
        {
            ((Form)object_1).MinimizeBox = bool_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object object_1, object object_2)
        {
            ((Control)object_1).Name = (string)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object object_1, FormStartPosition formStartPosition_0)
        {
            ((Form)object_1).StartPosition = formStartPosition_0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddFormClosingHandler(object object_1, object object_2)
        {
            ((Form)object_1).FormClosing += (FormClosingEventHandler)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object object_1, object object_2)
        {
            ((Form)object_1).Load += (EventHandler)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddShownHandler(object object_1, object object_2)
        {
            ((Form)object_1).Shown += (EventHandler)object_2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object object_1, bool bool_0)
        {
            ((Control)object_1).ResumeLayout(bool_0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object object_1)
        {
            ((Control)object_1).PerformLayout();
        }
    }
}
