/*
 * Sets a 770 by 600 client area that scrolls when content overflows, centres on its parent, and
 * hides the minimize, maximize and taskbar entries.
 */
using System.Drawing;
using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>
    /// 交易视图显示市场设置面板的对话框：面板和标题由调用者放入；面板比屏幕高，所以可滚动
    /// </summary>
    internal class MainForm : Form
    {
        public MainForm()
        {
            AutoScroll = true;
            ClientSize = new Size(770, 600);
            // CenterParent applies when the form is shown with an owner, as with ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
