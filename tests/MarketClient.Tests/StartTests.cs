/*
 * Runs the application's start path twice on an STA thread and checks the log file after each run.
 * In the first run the sign-in confirm dialog's first paint throws. In the second an
 * Application.Idle handler throws while the start is running. TestSupport.DialogHandler sees forms
 * as they are shown, so it is cleared in finally to keep later tests unaffected. Each marker
 * carries a fresh Guid, so the log assertion can only match text written by this run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BtcJL.Utility;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsSignInDialogAndLogsHandlerErrors()
    {
        string marker = "handler error " + Guid.NewGuid();
        Form dialog = null;
        TestSupport.DialogHandler = form =>
        {
            if (!(form is Login2.ConfirmDialog)) return false;
            if (dialog == null)
            {
                dialog = form;
                // An error thrown in a handler reaches Bootstrap's handler, which logs it.
                bool thrown = false;
                // The thrown flag makes only the first paint throw, so the repaints that follow
                // the logged error do not raise it again.
                form.Paint += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException(marker); } };
                form.Invalidate();
                return true;
            }
            // When the dialog is shown again it is closed, so the start can finish.
            form.Close();
            return true;
        };
        try
        {
            TestSupport.RunSta(() => Launcher.Bootstrap.StartApplication(new string[0]));
        }
        finally
        {
            TestSupport.DialogHandler = null;
        }
        Assert.NotNull(dialog);
        Assert.False(string.IsNullOrEmpty(dialog.Text));
        Assert.Contains(marker, File.ReadAllText(BtcJLLogger.LogPath));

        // An error that ends the start itself is logged too.
        string startMarker = "start error " + Guid.NewGuid();
        EventHandler fail = null;
        // The handler removes itself before throwing, so it fires once and not on every idle
        // message.
        fail = (s, e) => { Application.Idle -= fail; throw new InvalidOperationException(startMarker); };
        TestSupport.RunSta(() =>
        {
            Application.Idle += fail;
            Launcher.Bootstrap.StartApplication(new string[0]);
            // Forms the failed start left open are disposed on the STA thread that created them.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
        });
        Assert.Contains(startMarker, File.ReadAllText(BtcJLLogger.LogPath));
    }
}
