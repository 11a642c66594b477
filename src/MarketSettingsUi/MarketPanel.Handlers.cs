/*
 * Handles the panel's user actions, all of which read the _market, _marketAccount and
 * _marketSetting fields that PopulateFields fills, so that method must run before any button is
 * used. Each fee radio pair shares one handler that enables the chosen box and resets the other.
 * Apply runs IsValidAll, copies the controls into the setting and the account, and stores both
 * through their data stores. Test builds a separate MarketAccount from the typed credentials and,
 * inside a wait dialog, logs in through a market agent and fetches account info to report success
 * or the agent's last error.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.ValidNum;
using BtcJL.MarketEngines.MarketAgent;
using Localization;
using Notifications;

namespace MarketSettingsUi
{
    /// <summary>
    /// 市场账户明细
    /// </summary>
    partial class MarketPanel : UserControl, IValidNumViewer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarketPanel(BtcJL.MarketEngines.TradeMgmt.MarketArea marketArea)
        {
            // This call stays ahead of InitializeComponent, which reads every caption and
            // control Name through StringLookup.
            EnsureAppInitialized();
            InitializeComponent();
            // Kept only to pass to MarketAgentFactory when the connection is tested.
            this.marketArea = marketArea;
        }

        #region 内部方法
        /// <summary>
        /// Does nothing; the controls are filled by PopulateFields, not on load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarketPanel_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both buy radio buttons are wired to this handler, so one switch can raise it twice. It
        /// reads the Checked state of both buttons rather than the sender, so either call leaves
        /// the same result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rdAmountOfBuy_CheckedChanged(object sender, EventArgs e)
        {
            txtBuyFeeAmount.Enabled = rdAmountOfBuy.Checked;
            txtBuyFeeRate.Enabled = rdPercentOfBuy.Checked;
            // The box that is being disabled gets the same looked-up text PopulateFields gives it,
            // so it stays filled for the checks in IsValidReceiveData.
            if (rdAmountOfBuy.Checked)
            {
                txtBuyFeeRate.Text = StringLookup.cpi(480);
            }
            else
            {
                txtBuyFeeAmount.Text = StringLookup.cpi(480);
            }
        }

        /// <summary>
        /// Same logic as rdAmountOfBuy_CheckedChanged, applied to the sell fee boxes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rdAmountOfSell_CheckedChanged(object sender, EventArgs e)
        {
            txtSellFeeAmount.Enabled = rdAmountOfSell.Checked;
            txtSellFeeRate.Enabled = rdPercentOfSell.Checked;
            if (rdAmountOfSell.Checked)
            {
                txtSellFeeRate.Text = StringLookup.cpi(480);
            }
            else
            {
                txtSellFeeAmount.Text = StringLookup.cpi(480);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnApply_Click(object sender, EventArgs e)
        {
            MarketSetting marketSetting;
            // IsValidAll shows its own message box on failure, so nothing is saved and no further
            // message is shown here.
            if (IsValidAll())
            {
                marketSetting = ToMarketSetting();
                // Writes the typed credentials into the _marketAccount object that PopulateFields
                // received, before that object is stored.
                ToMarketAccount(_marketAccount);
                //先存储市场设置，以免出错
                MarketSettingDS.Instance.Update(marketSetting);
                //后存储市场账户，可能出错
                MarketAccountDS.Instance.Update(_marketAccount);
                // Reached only if both Update calls return; an exception from either one
                // propagates out of this handler and skips the message.
                MessageBox.Show(StringLookup.cpi(9976));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkNoPwd_CheckedChanged(object sender, EventArgs e)
        {
            //用户名和密码是否启用，完全依赖于复选框的状态
            txtUserName.Enabled = !chkNoPwd.Checked;
            txtUserNameConfirm.Enabled = !chkNoPwd.Checked;
            txtPwd.Enabled = !chkNoPwd.Checked;
            txtPwdConfirm.Enabled = !chkNoPwd.Checked;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTest_Click(object sender, EventArgs e)
        {
            Market market;
            MarketAccount marketAccount;
            MarketSetting marketSetting;
            IMarketAgent marketAgent;
            WaitDialog waitDialog;
            bool testRst;

            // Passing true also rejects empty required fields, which Apply does not check.
            if (!IsValidAccountInfo(true))
            {
                return;
            }
            // The market is read again from MarketDS by code instead of using _market.
            market = MarketDS.Instance.Get(new Market.Key(_market.MarketCode));
            marketAccount = new MarketAccount();
            // The same looked-up string is used as the JLUserId here and as the user part of the
            // MarketSetting key below.
            marketAccount.JLUserId = StringLookup.cpi(9988);
            marketAccount.MarketCode = _market.MarketCode;
            marketSetting = MarketSettingDS.Instance.Get(new MarketSetting.Key(_market.MarketCode, StringLookup.cpi(9988)));
            // User must be set before ToMarketAccount, because that method calls User.EnText for
            // each credential.
            marketAccount.User = BtcJLContext.CurUser;
            ToMarketAccount(marketAccount);

            // Passing this as the IValidNumViewer lets the agent call ShowValidWinAndDoValid
            // during the login.
            marketAgent = MarketAgentFactory.NewMarketAgent(market, marketAccount, marketSetting, this.marketArea, this);
            testRst = false;
            // The delegate logs in only when there is no login status or it is not Available, then
            // sets testRst to true only when GetAccountInfo returns a non-null result; testRst is
            // captured by the closure.
            waitDialog = new WaitDialog(
                new EventHandler<EventArgs>(delegate(object obj, EventArgs args)
                {
                    if (null == marketAgent.StatusOfLogin
                        || !marketAgent.StatusOfLogin.Available)
                    {
                        marketAgent.Login();
                    }
                    AccountInfo accInfo = marketAgent.GetAccountInfo();
                    testRst = null != accInfo;
                }),
                30,
                StringLookup.cpi(10014),
                false,
                true);
            // testRst is read only after ShowDialog returns.
            waitDialog.ShowDialog(this);
            waitDialog.Message();
            waitDialog.Dispose();

            if (testRst)
            {
                //处理成功
                MessageBox.Show(string.Format(StringLookup.cpi(10030), _market.MarketName));
                return;
            }
            // On failure, the agent's last account-info error message is shown if there is one;
            // otherwise a generic failure message is shown.
            if (null != marketAgent.StatusOfGetAccountInfo
                && null != marketAgent.StatusOfGetAccountInfo.LastErrorMsg
                && !string.IsNullOrEmpty(marketAgent.StatusOfGetAccountInfo.LastErrorMsg.Message))
            {
                //处理失败
                MessageBox.Show(string.Format(StringLookup.cpi(10064), _market.MarketCode, marketAgent.StatusOfGetAccountInfo.LastErrorMsg.Message));
                return;
            }
            MessageBox.Show(string.Format(StringLookup.cpi(10160), _market.MarketCode));
        }
        #endregion 内部方法
    }
}
