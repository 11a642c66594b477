/*
 * Shows a password prompt that controls access to the rest of the application. The user types a
 * password and presses OK or Enter; the code checks that it is not empty and passes it to
 * UserInfoDS.Instance.Login. On success it shows a MarketForm and closes this form. The
 * loginSucceeded flag links the OK handler to the closing handler: closing before a successful
 * login exits the application, and closing after success leaves the market form running. Control
 * fields are held as object, and every property and event hookup goes through small static helpers
 * that cast to the WinForms type, so a wrong argument type throws InvalidCastException at that
 * call.
 */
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
        /// <summary>
        /// Starts false and is set true only in OkButton_Click, after Login returns true;
        /// LoginForm_FormClosing reads it to decide whether to end the application.
        /// </summary>
        private bool loginSucceeded;

        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private object components;

        /// <summary>
        /// These four control fields are assigned in InitializeComponent and are only used through
        /// the casting helpers below.
        /// </summary>
        private object passwordLabel;

        private object okButton;

        private object cancelButton;

        private object passwordTextBox;

        /// <summary>
        /// InitializeApplication must run first, because InitializeComponent reads every control
        /// name, caption and font family through StringLookup.cpi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginForm()
        {
            LoginForm.InitializeApplication();
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeApplication()
        {
            Startup.EnsureStringsLoaded();
        }

        /// <summary>
        /// Close raises FormClosing synchronously, so the success path must set loginSucceeded
        /// before calling CloseForm. Cancel, the title-bar close button, or any other close before
        /// a successful login takes the exit branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.loginSucceeded)
            {
                LoginForm.ExitApplication();
            }
        }

        /// <summary>
        /// Text that is null or empty fails. Focus moves back to the password box before the
        /// message box opens, so the user can retype as soon as it is dismissed. Any non-empty
        /// text, even whitespace, passes on to Login.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateInput()
        {
            if (LoginForm.IsTextEmpty(LoginForm.GetControlText(this.passwordTextBox)))
            {
                LoginForm.FocusControl(this.passwordTextBox);
                LoginForm.ShowMessage(StringLookup.cpi(5146));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validation runs first, so Login never receives an empty password. The Enter key reaches
        /// this same handler through PerformClick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!this.ValidateInput())
            {
                return;
            }
            if (UserInfoDS.Instance.Login((string)LoginForm.GetControlText(this.passwordTextBox)))
            {
                // The market form is shown without an owner and does not block. It stays open
                // after this form closes, because the flag keeps the closing handler from exiting.
                MarketForm marketForm = new MarketForm();
                LoginForm.ShowControl(marketForm);
                this.loginSucceeded = true;
                LoginForm.CloseForm(this);
            }
            else
            {
                // A failed attempt clears the box, so the next try starts from empty text rather
                // than appending to the rejected password.
                LoginForm.SetControlText(this.passwordTextBox, "");
                LoginForm.FocusControl(this.passwordTextBox);
                LoginForm.ShowMessage(StringLookup.cpi(14354));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelButton_Click(object sender, EventArgs e)
        {
            LoginForm.CloseForm(this);
        }

        /// <summary>
        /// Load runs once, before the form is first displayed, so the market lookup below finishes
        /// before the user can press OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.PreloadMarketList();
        }

        /// <summary>
        /// Reads one entry from MarketDS.CachedMarketList by a looked-up key. The value is not
        /// kept, so only what the indexer itself does has any effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreloadMarketList()
        {
            var cachedMarket = MarketDS.CachedMarketList[StringLookup.cpi(7336)];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginForm_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter in the password box goes through the OK button rather than calling OkButton_Click
        /// directly, so it follows the same click path and validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PasswordTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (LoginForm.GetKeyCode(e) == Keys.Return)
            {
                LoginForm.ClickButton(this.okButton);
            }
        }

        /// <summary>
        /// Managed components are released only on an explicit Dispose (bDisposing true). The base
        /// call runs in both cases so the form's own handle and resources are freed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && this.components != null)
            {
                LoginForm.DisposeObject(this.components);
            }
            base.Dispose(bDisposing);
        }

        /// <summary>
        /// Creates the four controls and sets their properties while layout is suspended, then adds
        /// them to the form, configures the form and resumes layout. The password box takes at most
        /// 20 characters, masks them with '*' and disables the IME. Tab order goes password box
        /// (1), OK (4), Cancel (10). AutoScaleMode.Font with a 6x12 base lets WinForms rescale the
        /// fixed pixel positions when the system font differs.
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

        /// <summary>
        /// Used only from the closing handler, so dismissing the prompt without logging in ends the
        /// whole program and not just this window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExitApplication()
        {
            Application.Exit();
        }

        /// <summary>
        /// Returns the text as object; callers cast it to string, as IsTextEmpty and the Login call
        /// do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        /// <summary>
        /// Treats both null and "" as empty; a non-string argument throws at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTextEmpty(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FocusControl(object control)
        {
            return ((Control)control).Focus();
        }

        /// <summary>
        /// Opens a modal box with only the message text, and returns after the user dismisses it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object text)
        {
            return MessageBox.Show((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object control)
        {
            ((Control)control).Show();
        }

        /// <summary>
        /// Form.Close raises FormClosing before the form closes, which is why loginSucceeded must
        /// already be set on the success path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Keys GetKeyCode(object args)
        {
            return ((KeyEventArgs)args).KeyCode;
        }

        /// <summary>
        /// PerformClick raises Click only when the button can be selected, so a hidden or disabled
        /// OK button ignores Enter as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClickButton(object button)
        {
            ((Button)button).PerformClick();
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement IDisposable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        /// <summary>
        /// Turns the form's type handle into a Type so the resource manager looks up resources
        /// belonging to LoginForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Pairs with ResumeControlLayout at the end of InitializeComponent; layout stays suspended
        /// while properties change, so no layout pass runs per setting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object control, bool value)
        {
            ((Control)control).AutoSize = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFont(object control, object font)
        {
            ((Control)control).Font = (Font)font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocation(object control, Point value)
        {
            ((Control)control).Location = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSize(object control, Size value)
        {
            ((Control)control).Size = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object control, int value)
        {
            ((Control)control).TabIndex = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetImeMode(object control, ImeMode value)
        {
            ((Control)control).ImeMode = value;
        }

        /// <summary>
        /// MaxLength limits typed and pasted input; setting Text from code is not cut to this
        /// length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaxLength(object textBox, int value)
        {
            ((TextBoxBase)textBox).MaxLength = value;
        }

        /// <summary>
        /// Any non-zero character masks the displayed text; Text still returns the real characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPasswordChar(object textBox, char value)
        {
            ((TextBox)textBox).PasswordChar = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddKeyDownHandler(object control, object handler)
        {
            ((Control)control).KeyDown += (KeyEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object container, SizeF value)
        {
            ((ContainerControl)container).AutoScaleDimensions = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object container, AutoScaleMode value)
        {
            ((ContainerControl)container).AutoScaleMode = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object form, Size value)
        {
            ((Form)form).ClientSize = value;
        }

        /// <summary>
        /// Returns the live collection, so AddControl changes the form's children directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        /// <summary>
        /// ResourceManager.GetObject returns null for a missing name, so SetIcon would then receive
        /// null instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceObject(object resources, object name)
        {
            return ((ResourceManager)resources).GetObject((string)name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object form, bool value)
        {
            ((Form)form).MaximizeBox = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinimizeBox(object form, bool value)
        {
            ((Form)form).MinimizeBox = value;
        }

        /// <summary>
        /// Does the same as SetName; InitializeComponent uses it only for the form's own name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object form, FormStartPosition value)
        {
            ((Form)form).StartPosition = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddFormClosingHandler(object form, object handler)
        {
            ((Form)form).FormClosing += (FormClosingEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object form, object handler)
        {
            ((Form)form).Load += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        /// <summary>
        /// InitializeComponent passes false and follows with PerformControlLayout, so exactly one
        /// layout pass runs, after all controls are in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }
    }
}
