/*
 * Control page that lists a MarketArea's agents with run state, login state and last error, and
 * starts or stops the selected agent. Rows are filled once in Load, each holding its agent in Tag.
 * A one-second Windows Forms timer then rereads every agent's status on the UI thread.
 */
using System;
using System.Windows.Forms;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.Utility;

namespace Trading
{
    /// <summary>
    /// 控制页：列出交易区的全部市场代理及其运行、登录状态，启动或停止选中的代理
    /// </summary>
    internal class MarketControlForm : Form
    {
        private readonly MarketArea area;
        private readonly ListView agentList;
        private readonly Button btnStart;
        private readonly Button btnStop;
        private readonly Timer refreshTimer;

        public MarketControlForm(MarketArea area)
        {
            Services.Startup.EnsureStringsLoaded();
            this.area = area;

            agentList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            agentList.Columns.Add("市场", 160);
            agentList.Columns.Add("运行状态", 100);
            agentList.Columns.Add("登录状态", 100);
            agentList.Columns.Add("最近错误", 400);
            btnStart = new Button { Text = "启动" };
            btnStart.Click += new EventHandler(btnStart_Click);
            btnStop = new Button { Text = "停止" };
            btnStop.Click += new EventHandler(btnStop_Click);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttons.Controls.Add(btnStart);
            buttons.Controls.Add(btnStop);
            // The filling list is added before the top button strip, so docking places the strip
            // first and the list takes the remaining space.
            Controls.Add(agentList);
            Controls.Add(buttons);

            // 代理在后台启动、登录，状态每秒刷新一次
            refreshTimer = new Timer { Interval = 1000 };
            refreshTimer.Tick += (s, e) => RefreshList();
            Load += new EventHandler(MarketControlForm_Load);
        }

        /// <summary>
        /// Load 运行过后为 true
        /// </summary>
        public bool HasStarted { get; private set; }

        private void MarketControlForm_Load(object sender, EventArgs e)
        {
            foreach (IMarketAgent agent in area.MarketAgentList)
            {
                // Rows are created only here, so agents added to the area after Load do not
                // appear.
                agentList.Items.Add(new ListViewItem(new[] { agent.Market.MarketName, "", "", "" }) { Tag = agent });
            }
            RefreshList();
            refreshTimer.Start();
            HasStarted = true;
        }

        private void RefreshList()
        {
            foreach (ListViewItem item in agentList.Items)
            {
                IMarketAgent agent = (IMarketAgent)item.Tag;
                // Any status other than Running shows as stopped.
                item.SubItems[1].Text = agent.Status == AutoJobStatus.Running ? "运行中" : "已停止";
                // Account info is checked first, so a market with no account shows that instead of
                // a login state.
                item.SubItems[2].Text = !agent.IsMarketHasAccountInfo() ? "无账户" : agent.StatusOfLogin.Available ? "已登录" : "未登录";
                // Empty when the agent reports no last error.
                item.SubItems[3].Text = agent.StatusOfLogin.LastErrorMsg == null ? "" : agent.StatusOfLogin.LastErrorMsg.Message;
            }
        }

        private IMarketAgent SelectedAgent
        {
            get { return agentList.SelectedItems.Count == 0 ? null : (IMarketAgent)agentList.SelectedItems[0].Tag; }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Skips an agent that is already running, so Start is not called twice.
            if (SelectedAgent != null && SelectedAgent.Status != AutoJobStatus.Running)
                SelectedAgent.Start();
            // Refreshes at once instead of waiting up to a second for the timer.
            RefreshList();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Passes false so the click does not block the UI thread while waiting for the agent's
            // threads to end.
            if (SelectedAgent != null)
                SelectedAgent.Stop(false);
            // Shows the new state at once instead of waiting for the next tick.
            RefreshList();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is disposed here because it is not in Controls and so is not disposed
            // along with them.
            if (disposing)
                refreshTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
