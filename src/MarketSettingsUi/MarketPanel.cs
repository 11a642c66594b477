/*
 * Holds the market, account, setting and market area this panel edits. PopulateFields copies them
 * into the controls, and the handlers and validators later read them back from these fields. A
 * credential box is enabled only when the market's flag for it equals 1 and a user is logged in,
 * so without a login every credential box and the test button stay disabled. EnsureAppInitialized
 * loads the string table that every StringLookup call in the designer code depends on.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.ValidNum;
using BtcJL.MarketEngines.MarketAgent;
using Localization;

namespace MarketSettingsUi
{
    /// <summary>
    /// 市场账户明细
    /// </summary>
    partial class MarketPanel : UserControl, IValidNumViewer
    {
        #region 私有字段
        /// <summary>
        /// These three fields stay unset until PopulateFields runs, and the handlers and validators
        /// dereference them without null checks.
        /// </summary>
        private Market _market;
        private MarketAccount _marketAccount;
        private MarketSetting _marketSetting;
        private BtcJL.MarketEngines.TradeMgmt.MarketArea marketArea;
        #endregion 私有字段

        /// <summary>
        /// 把市场、市场账户和市场设置显示到界面上
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PopulateFields(Market market, MarketAccount marketAccount, MarketSetting marketSetting)
        {
            bool enableTradePwd;
            bool enableUserName;
            bool enablePwd;
            bool enableAccess;
            bool enableSecret;

            _market = market;
            _marketAccount = marketAccount;
            _marketSetting = marketSetting;

            // Without a login, the tooltip on the account group gives the reason and testing is
            // disabled. After a login, the tooltip is cleared and the button caption is set again.
            if (BtcJLContext.HadLogined)
            {
                btnTest.Text = StringLookup.cpi(8974);
                btnTest.Enabled = true;
                toolTip.SetToolTip(grpAccount, "");
            }
            else
            {
                toolTip.SetToolTip(grpAccount, StringLookup.cpi(8940));
                btnTest.Enabled = false;
            }

            enableTradePwd = market.NeedTradePwd == 1 && BtcJLContext.HadLogined;
            txtTradePwd.Enabled = enableTradePwd;
            txtTradePwdConfirm.Enabled = enableTradePwd;
            // Text is filled for every credential whether or not its box will be enabled, so
            // disabled boxes still show, and then save, the stored values.
            txtTradePwd.Text = marketAccount.DeTradePwd;
            txtTradePwdConfirm.Text = marketAccount.DeTradePwd;
            txtUserName.Text = marketAccount.DeUserName;
            txtUserNameConfirm.Text = marketAccount.DeUserName;
            txtPwd.Text = marketAccount.DePwd;
            txtPwdConfirm.Text = marketAccount.DePwd;

            enableUserName = market.NeedUserName == 1 && BtcJLContext.HadLogined;
            txtUserName.Enabled = enableUserName;
            txtUserNameConfirm.Enabled = enableUserName;

            enablePwd = market.NeedPwd == 1 && BtcJLContext.HadLogined;
            txtPwd.Enabled = enablePwd;
            txtPwdConfirm.Enabled = enablePwd;

            txtAccessKey.Text = marketAccount.DeAccessKey;
            txtAccessKeyConfirm.Text = marketAccount.DeAccessKey;
            txtSecretKey.Text = marketAccount.DeSecretKey;
            txtSecretKeyConfirm.Text = marketAccount.DeSecretKey;

            enableAccess = market.NeedAccess == 1 && BtcJLContext.HadLogined;
            txtAccessKey.Enabled = enableAccess;
            txtAccessKeyConfirm.Enabled = enableAccess;

            enableSecret = market.NeedSecret == 1 && BtcJLContext.HadLogined;
            txtSecretKey.Enabled = enableSecret;
            txtSecretKeyConfirm.Enabled = enableSecret;

            // Setting Checked can raise the shared CheckedChanged handler, which also changes
            // Enabled and Text. The text assignments that follow run after it and so decide what
            // the boxes finally contain.
            rdAmountOfBuy.Checked = marketSetting.BuyFeeRateType == MarketSetting.FeeRateType.Amount;
            txtBuyFeeAmount.Enabled = marketSetting.BuyFeeRateType == MarketSetting.FeeRateType.Amount;
            rdPercentOfBuy.Checked = marketSetting.BuyFeeRateType != MarketSetting.FeeRateType.Amount;
            txtBuyFeeRate.Enabled = marketSetting.BuyFeeRateType != MarketSetting.FeeRateType.Amount;
            // The inactive box still gets text, because IsValidReceiveData parses all four fee
            // boxes whichever mode is chosen.
            if (marketSetting.BuyFeeRateType == MarketSetting.FeeRateType.Amount)
            {
                txtBuyFeeAmount.Text = marketSetting.BuyFeeRate.ToString();
                txtBuyFeeRate.Text = StringLookup.cpi(480);
            }
            else
            {
                txtBuyFeeAmount.Text = StringLookup.cpi(480);
                txtBuyFeeRate.Text = marketSetting.BuyFeeRate.ToString();
            }

            rdAmountOfSell.Checked = marketSetting.SellFeeRateType == MarketSetting.FeeRateType.Amount;
            txtSellFeeAmount.Enabled = marketSetting.SellFeeRateType == MarketSetting.FeeRateType.Amount;
            rdPercentOfSell.Checked = marketSetting.SellFeeRateType != MarketSetting.FeeRateType.Amount;
            txtSellFeeRate.Enabled = marketSetting.SellFeeRateType != MarketSetting.FeeRateType.Amount;
            if (marketSetting.SellFeeRateType == MarketSetting.FeeRateType.Amount)
            {
                txtSellFeeAmount.Text = marketSetting.SellFeeRate.ToString();
                txtSellFeeRate.Text = StringLookup.cpi(480);
            }
            else
            {
                txtSellFeeAmount.Text = StringLookup.cpi(480);
                txtSellFeeRate.Text = marketSetting.SellFeeRate.ToString();
            }

            // These values use the current culture's ToString, which matches the current-culture
            // parsing in IsValidReceiveData and ToMarketSetting.
            txtSafeTime.Text = marketSetting.SafeTime.ToString();
            txtMinSafeQty.Text = marketSetting.MinSafeQty.ToString();
            txtSafeQtyRate.Text = marketSetting.SafeQtyRate.ToString();
            txtIntervalOfRefreshAccountInfo.Text = marketSetting.IntervalOfRefreshAccountInfo.ToString();
            txtIntervalOfRefreshDepthData.Text = marketSetting.IntervalOfRefreshDepthData.ToString();
            txtIntervalOfRefreshSession.Text = marketSetting.IntervalOfRefreshSession.ToString();
            txtIntervalOfRefreshTicker.Text = marketSetting.IntervalOfRefreshTicker.ToString();
            txtIntervalOfRefreshTradeData.Text = marketSetting.IntervalOfRefreshTradeData.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureAppInitialized()
        {
            // Static and safe to call before any instance exists; the constructor calls it first.
            Services.Startup.EnsureStringsLoaded();
        }
    }
}
