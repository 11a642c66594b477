/*
 * Shows a borderless, centered wait dialog while a work method runs asynchronously, then closes
 * itself and keeps the reason for closing. A constructor fixes the fade settings and the timeout,
 * then calls Initialize, which builds the controls and starts the countdown timer. When the dialog
 * is shown, it starts the work with BeginInvoke and begins the fade-in. Each countdown tick adds
 * to the elapsed time and closes the form once the work has completed, failed or run past the
 * timeout, storing the reason for Message() to return. With fading enabled, a close at full
 * opacity is cancelled so the fade timer can lower the opacity and then close again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Notifications
{
    class WaitDialog : Form
    {
        /// <summary>
        /// Timeout in milliseconds. The constructor that takes seconds converts them, and the other
        /// constructors pass 60000, which is 60 s.
        /// </summary>
        private int timeoutMilliseconds;
        /// <summary>
        /// Sum of the countdown tick intervals since Initialize, counted per tick rather than read
        /// from a clock.
        /// </summary>
        private int elapsedMilliseconds;
        private bool cancelVisible;
        /// <summary>
        /// Holds the IAsyncResult from BeginInvoke in WaitDialog_Shown. Each countdown tick polls
        /// it, and EndInvoke consumes it.
        /// </summary>
        private object asyncResult;
        private EventHandler<EventArgs> work;
        /// <summary>
        /// Direction of the fade: true raises the opacity and false lowers it. FadeTimer_Tick flips
        /// it at each end of the range.
        /// </summary>
        private bool fadingIn;
        /// <summary>
        /// The fade runs in fadeSteps ticks spaced fadeDuration / fadeSteps ms apart: 10 steps of
        /// 0.1 opacity every 50 ms, about half a second in all.
        /// </summary>
        private readonly int fadeSteps;
        private readonly int fadeDuration;
        private object fadeTimer;
        private object components;
        private object mainPanel;
        private object loadingPicture;
        private object messageLabel;
        private object cancelPicture;
        private object countdownLabel;
        private object countdownTimer;
        /// <summary>
        /// Reason the dialog closed: empty after success, the exception text, or the looked-up
        /// cancel or timeout text. Callers read it through Message().
        /// </summary>
        private string message;
        private int timerInterval;
        private bool fadeEnabled;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Message()
        {
            return message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMessage(string text)
        {
            this.message = text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TimerInterval()
        {
            return this.timerInterval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTimerInterval(int interval)
        {
            this.timerInterval = interval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FadeEnabled()
        {
            return fadeEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFadeEnabled(bool enabled)
        {
            this.fadeEnabled = enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaitDialog(EventHandler<EventArgs> method, int timeoutSeconds, string text, bool showCancel, bool showCountdown)
        {
            Services.Startup.EnsureStringsLoaded();
            this.fadingIn = true;
            this.fadeSteps = 10;
            this.fadeDuration = 500;
            // Seconds become milliseconds before Initialize, so 30 gives 30000.
            timeoutSeconds = timeoutSeconds * 1000;
            Initialize(method, timeoutSeconds, text, showCancel, showCountdown);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaitDialog(EventHandler<EventArgs> method)
        {
            Services.Startup.EnsureStringsLoaded();
            this.fadingIn = true;
            this.fadeSteps = 10;
            this.fadeDuration = 500;
            int timeout = 60000;
            string text = Localization.StringLookup.cpi(7740);
            bool showCancel = true;
            bool showCountdown = true;
            Initialize(method, timeout, text, showCancel, showCountdown);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaitDialog(EventHandler<EventArgs> method, string text)
        {
            Services.Startup.EnsureStringsLoaded();
            this.fadingIn = true;
            this.fadeSteps = 10;
            this.fadeDuration = 500;
            int timeout = 60000;
            bool showCancel = true;
            bool showCountdown = true;
            Initialize(method, timeout, text, showCancel, showCountdown);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaitDialog(EventHandler<EventArgs> method, bool showCancel, bool showCountdown)
        {
            Services.Startup.EnsureStringsLoaded();
            this.fadingIn = true;
            this.fadeSteps = 10;
            this.fadeDuration = 500;
            int timeout = 60000;
            string text = Localization.StringLookup.cpi(7740);
            Initialize(method, timeout, text, showCancel, showCountdown);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize(EventHandler<EventArgs> method, int timeout, string text, bool showCancel, bool showCountdown)
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            Color[] colors = CreateColors();
            ((Control)this.mainPanel).BackColor = colors[0];
            this.BackColor = colors[1];
            ((Control)this.messageLabel).Text = text;
            this.fadeTimer = new Timer();
            ((Timer)this.fadeTimer).Interval = this.fadeDuration / this.fadeSteps;
            ((Timer)this.fadeTimer).Tick += new EventHandler(FadeTimer_Tick);
            // Starts invisible; Shown either fades the form in or sets it straight to 1.
            this.Opacity = 0;
            this.SetFadeEnabled(true);
            // 500 ms replaces the 1000 set in InitializeComponent. It is both the countdown
            // Interval and the amount each tick adds to elapsedMilliseconds.
            this.SetTimerInterval(500);
            this.SetMessage(string.Empty);
            this.cancelVisible = showCancel;
            this.timeoutMilliseconds = timeout;
            this.elapsedMilliseconds = 0;
            this.work = method;
            ((Control)this.cancelPicture).Visible = this.cancelVisible;
            ((Control)this.countdownLabel).Visible = showCountdown;
            ((Timer)this.countdownTimer).Interval = this.TimerInterval();
            ((Timer)this.countdownTimer).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color[] CreateColors()
        {
            // Next's upper bounds are exclusive, so red is 204–247, green 215–249 and blue
            // 240–249, and adding 5 keeps each value at most 254, inside FromArgb's 0–255 range.
            // For 210, 230, 245 the panel gets that pale blue, and the form, seen only as the
            // 4-pixel padding border, gets 215, 235, 250.
            DateTime now = DateTime.Now;
            Random random = new Random(now.Millisecond);
            int red = random.Next(204, 248);
            int green = random.Next(215, 250);
            int blue = random.Next(240, 250);
            Color[] colors = new Color[2];
            colors[0] = Color.FromArgb(red, green, blue);
            colors[1] = Color.FromArgb(red + 5, green + 5, blue + 5);
            return colors;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelPicture_Click(object sender, EventArgs e)
        {
            // The cancel text is stored first so it is the reason left after Close passes through
            // FormClosing.
            this.SetMessage(Localization.StringLookup.cpi(7770));
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            // Each tick adds 500 ms and the label shows whole seconds, so after three ticks 1500
            // shows as 1.
            this.elapsedMilliseconds += this.TimerInterval();
            ((Control)this.countdownLabel).Text = string.Format(Localization.StringLookup.cpi(7792), this.elapsedMilliseconds / 1000);
            if (((IAsyncResult)this.asyncResult).IsCompleted)
            {
                this.SetMessage(string.Empty);
                // A work method that threw closes the dialog with its error as the message.
                try
                {
                    // EndInvoke finishes the call started in Shown, and any exception thrown by
                    // the work surfaces here.
                    this.work.EndInvoke((IAsyncResult)this.asyncResult);
                }
                catch (Exception ex)
                {
                    this.SetMessage(ex.Message);
                }
                this.Close();
                return;
            }

            // The comparison is strict, so with 60000 the close comes on the tick that reaches
            // 60500, the 121st.
            if (this.elapsedMilliseconds > this.timeoutMilliseconds)
            {
                this.SetMessage(string.Format(Localization.StringLookup.cpi(7804), this.timeoutMilliseconds / 1000));
                this.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitDialog_Shown(object sender, EventArgs e)
        {
            // The delegate runs with a null sender, null arguments and no callback, so completion
            // is seen only by polling in the countdown tick.
            this.asyncResult = this.work.BeginInvoke(null, null, null, null);
            if (this.FadeEnabled())
            {
                ((Timer)this.fadeTimer).Start();
            }
            else
            {
                this.Opacity = 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The countdown ends with the first close, so it cannot overwrite the reason.
            ((Timer)this.countdownTimer).Stop();
            if (!this.FadeEnabled())
                return;
            // At full opacity the close is cancelled and the fade timer, with fadingIn false after
            // the fade-in, lowers the opacity. A form below full opacity, such as one closed in
            // the middle of fading in, is not held open.
            if (this.Opacity >= 1)
            {
                e.Cancel = true;
            }

            ((Timer)this.fadeTimer).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FadeTimer_Tick(object sender, EventArgs e)
        {
            // A disposed form ignores any tick that still arrives.
            if (this.IsDisposed)
                return;
            if (this.fadingIn)
            {
                // Reaching full opacity stops the timer and flips the direction to fading out, the
                // state that FormClosing relies on.
                if (this.Opacity >= 1)
                {
                    ((Timer)this.fadeTimer).Stop();
                    this.fadingIn = false;
                }

                this.Opacity = this.Opacity + 1d / this.fadeSteps;
                return;
            }

            // At 0 the fade-out is done: the timer stops, the flag is reset and Close runs again.
            // This time the opacity is below 1, so FormClosing lets it through.
            if (this.Opacity <= 0)
            {
                ((Timer)this.fadeTimer).Stop();
                this.fadingIn = true;
                this.Close();
            }

            this.Opacity = this.Opacity - 1d / this.fadeSteps;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // fadeTimer is created outside the components container, so it is disposed explicitly
            // next to it.
            if (disposing && this.components != null)
            {
                ((IDisposable)this.components).Dispose();
                ((IDisposable)this.fadeTimer).Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. Initialize then replaces the panel and form colors, the message
        /// text and the countdown interval set here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.mainPanel = new Panel();
            this.countdownLabel = new Label();
            this.cancelPicture = new PictureBox();
            this.loadingPicture = new PictureBox();
            this.messageLabel = new Label();
            this.countdownTimer = new Timer((IContainer)this.components);
            ((Control)this.mainPanel).SuspendLayout();
            ((ISupportInitialize)this.cancelPicture).BeginInit();
            ((ISupportInitialize)this.loadingPicture).BeginInit();
            this.SuspendLayout();

            ((Control)this.mainPanel).BackColor = Color.FromArgb(209, 236, 255);
            ((Control)this.mainPanel).Controls.Add((Control)this.countdownLabel);
            ((Control)this.mainPanel).Controls.Add((Control)this.cancelPicture);
            ((Control)this.mainPanel).Controls.Add((Control)this.loadingPicture);
            ((Control)this.mainPanel).Controls.Add((Control)this.messageLabel);
            ((Control)this.mainPanel).Dock = DockStyle.Fill;
            ((Control)this.mainPanel).Location = new Point(4, 4);
            ((Control)this.mainPanel).Name = Localization.StringLookup.cpi(4902);
            ((Control)this.mainPanel).Size = new Size(345, 148);
            ((Control)this.mainPanel).TabIndex = 0;

            ((Control)this.countdownLabel).AutoSize = true;
            ((Control)this.countdownLabel).Font = new Font(Localization.StringLookup.cpi(7840), 9.5f);
            ((Control)this.countdownLabel).ForeColor = Color.Red;
            ((Control)this.countdownLabel).Location = new Point(155, 77);
            ((Control)this.countdownLabel).Name = Localization.StringLookup.cpi(7856);
            ((Control)this.countdownLabel).Size = new Size(30, 16);
            ((Control)this.countdownLabel).TabIndex = 6;
            ((Control)this.countdownLabel).Text = Localization.StringLookup.cpi(7876);

            ((Control)this.cancelPicture).Cursor = Cursors.Hand;
            ((PictureBox)this.cancelPicture).Image = BtcJL.UI.Properties.Resources.GetCancelBitmap();
            ((Control)this.cancelPicture).Location = new Point(271, 111);
            ((Control)this.cancelPicture).Name = Localization.StringLookup.cpi(7884);
            ((Control)this.cancelPicture).Size = new Size(60, 30);
            ((PictureBox)this.cancelPicture).SizeMode = PictureBoxSizeMode.Zoom;
            ((PictureBox)this.cancelPicture).TabIndex = 5;
            ((PictureBox)this.cancelPicture).TabStop = false;
            ((Control)this.cancelPicture).Click += new EventHandler(CancelPicture_Click);

            ((PictureBox)this.loadingPicture).Image = BtcJL.UI.Properties.Resources.GetLoadingBitmap();
            ((Control)this.loadingPicture).Location = new Point(3, 8);
            ((Control)this.loadingPicture).Name = Localization.StringLookup.cpi(7920);
            ((Control)this.loadingPicture).Size = new Size(143, 133);
            ((PictureBox)this.loadingPicture).TabIndex = 3;
            ((PictureBox)this.loadingPicture).TabStop = false;

            ((Control)this.messageLabel).AutoSize = true;
            ((Control)this.messageLabel).Font = new Font(Localization.StringLookup.cpi(7840), 9.5f);
            ((Control)this.messageLabel).Location = new Point(152, 54);
            ((Control)this.messageLabel).Name = Localization.StringLookup.cpi(7946);
            ((Control)this.messageLabel).Size = new Size(170, 16);
            ((Control)this.messageLabel).TabIndex = 0;
            ((Control)this.messageLabel).Text = Localization.StringLookup.cpi(7740);

            ((Timer)this.countdownTimer).Interval = 1000;
            ((Timer)this.countdownTimer).Tick += new EventHandler(CountdownTimer_Tick);

            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.PaleTurquoise;
            this.ClientSize = new Size(353, 156);
            this.Controls.Add((Control)this.mainPanel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = Localization.StringLookup.cpi(7970);
            this.Padding = new Padding(4);
            this.Text = Localization.StringLookup.cpi(7970);
            this.FormClosing += new FormClosingEventHandler(WaitDialog_FormClosing);
            this.Shown += new EventHandler(WaitDialog_Shown);
            ((Control)this.mainPanel).ResumeLayout(false);
            ((Control)this.mainPanel).PerformLayout();
            ((ISupportInitialize)this.cancelPicture).EndInit();
            ((ISupportInitialize)this.loadingPicture).EndInit();
            this.ResumeLayout(false);
        }
    }
}
