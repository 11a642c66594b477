using System;
using System.Windows.Forms;
using Login2;
using Services;

namespace UpdateApp
{
    /// <summary>
    /// The window the program runs first: it hides once shown and opens the sign-in dialog,
    /// which (with the main window after it) ends the program.
    /// </summary>
    internal class UpdateForm : Form
    {
        private readonly string initParam;

        public UpdateForm(string initParam)
        {
            Startup.EnsureStringsLoaded();
            this.initParam = initParam;
            this.ShowInTaskbar = false;
            this.Opacity = 0;
            this.Shown += new EventHandler(UpdateForm_Shown);
        }

        private void UpdateForm_Shown(object sender, EventArgs e)
        {
            this.Hide();
            new ConfirmDialog().Show();
        }
    }
}
