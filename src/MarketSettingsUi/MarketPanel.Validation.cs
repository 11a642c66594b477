/*
 * Checks the panel's text boxes before saving or testing and turns the typed text into model
 * objects. IsValidAll runs the credential checks and then the numeric checks, and stops at the
 * first failure, which has already shown its own message box. ToMarketSetting and ToMarketAccount
 * copy control text into the models. ToMarketSetting calls double.Parse without a guard, so it
 * depends on IsValidReceiveData having passed on the same text first. The number checks use the
 * current culture, as the PopulateFields ToString calls and the later Parse calls do.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BtcJL.MarketEngines.Model;
using Localization;

namespace MarketSettingsUi
{
    partial class MarketPanel : UserControl
    {
        /// <summary>
        /// 使用场景
        /// 市场账户信息更新前验证
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidAll()
        {
            // Passing false means empty credentials are accepted here as long as each box matches
            // its confirmation.
            if (!IsValidAccountInfo(false))
                return false;
            if (!IsValidReceiveData())
                return false;

            return true;
        }

        /// <summary>
        /// 验证账户信息；checkRequired为真时还验证必填项
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidAccountInfo(bool checkRequired)
        {
            // Each credential pair is checked only when the market's matching flag equals exactly
            // 1; any other value skips that pair completely.
            Market inMarket = _market;

            if (inMarket.NeedAccess == 1)
            {
                if (checkRequired)
                {
                    if (string.IsNullOrEmpty(txtAccessKey.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9082));
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtAccessKeyConfirm.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9110));
                        return false;
                    }
                }
                // The comparison is exact and case-sensitive. Example: with NeedAccess 1 and
                // checkRequired false, two empty boxes pass because the empty strings are equal,
                // while "ab" and "AB" fail.
                if (txtAccessKey.Text != txtAccessKeyConfirm.Text)
                {
                    MessageBox.Show(StringLookup.cpi(9142));
                    return false;
                }
            }
            // The pairs are checked in order: access key, secret key, trade password, user name,
            // password. Only the first mismatch is reported.
            if (inMarket.NeedSecret == 1)
            {
                if (checkRequired)
                {
                    if (string.IsNullOrEmpty(txtSecretKey.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9192));
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtSecretKeyConfirm.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9220));
                        return false;
                    }
                }
                if (txtSecretKey.Text != txtSecretKeyConfirm.Text)
                {
                    MessageBox.Show(StringLookup.cpi(9252));
                    return false;
                }
            }
            if (inMarket.NeedTradePwd == 1)
            {
                if (checkRequired)
                {
                    if (string.IsNullOrEmpty(txtTradePwd.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9302));
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtTradePwdConfirm.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9320));
                        return false;
                    }
                }
                if (txtTradePwd.Text != txtTradePwdConfirm.Text)
                {
                    MessageBox.Show(StringLookup.cpi(9342));
                    return false;
                }
            }
            if (inMarket.NeedUserName == 1)
            {
                if (checkRequired)
                {
                    if (string.IsNullOrEmpty(txtUserName.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(5130));
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtUserNameConfirm.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9382));
                        return false;
                    }
                }
                if (txtUserName.Text != txtUserNameConfirm.Text)
                {
                    MessageBox.Show(StringLookup.cpi(9402));
                    return false;
                }
            }
            if (inMarket.NeedPwd == 1)
            {
                if (checkRequired)
                {
                    if (string.IsNullOrEmpty(txtPwd.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9440));
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtPwdConfirm.Text))
                    {
                        MessageBox.Show(StringLookup.cpi(9458));
                        return false;
                    }
                }
                if (txtPwd.Text != txtPwdConfirm.Text)
                {
                    MessageBox.Show(StringLookup.cpi(9480));
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// 验证接收到的数据是否合法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidReceiveData()
        {
            // Empty fields show a message without moving focus. Text that is present but bad is
            // selected and focused so it can be corrected.
            double safeTime;
            double safeQtyRate;
            double minSafeQty;

            //第一步：验证文本框输入是否能够转化为数字
            //     如果可以，则继续验证，否则给出错误提示框
            if (!IsValidNumTextboxItem(txtBuyFeeAmount, StringLookup.cpi(9520)))
                return false;
            if (!IsValidNumTextboxItem(txtBuyFeeRate, StringLookup.cpi(9542)))
                return false;
            if (!IsValidNumTextboxItem(txtSellFeeAmount, StringLookup.cpi(9562)))
                return false;
            if (!IsValidNumTextboxItem(txtSellFeeRate, StringLookup.cpi(9584)))
                return false;

            if (string.IsNullOrEmpty(txtSafeTime.Text))
            {
                MessageBox.Show(StringLookup.cpi(9604));
                return false;
            }
            // The safety time, safety quantity rate and minimum safety quantity only need to parse
            // and be zero or more. For example, 0 passes and -1 fails.
            if (!double.TryParse(txtSafeTime.Text, out safeTime) || safeTime < 0d)
            {
                MessageBox.Show(StringLookup.cpi(9622));
                txtSafeTime.SelectAll();
                txtSafeTime.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(txtSafeQtyRate.Text))
            {
                MessageBox.Show(StringLookup.cpi(9674));
                return false;
            }
            if (!double.TryParse(txtSafeQtyRate.Text, out safeQtyRate) || safeQtyRate < 0d)
            {
                MessageBox.Show(StringLookup.cpi(9696));
                txtSafeQtyRate.SelectAll();
                txtSafeQtyRate.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(txtMinSafeQty.Text))
            {
                MessageBox.Show(StringLookup.cpi(9752));
                return false;
            }
            if (!double.TryParse(txtMinSafeQty.Text, out minSafeQty) || minSafeQty < 0d)
            {
                MessageBox.Show(StringLookup.cpi(9774));
                txtMinSafeQty.SelectAll();
                txtMinSafeQty.Focus();
                return false;
            }

            // The bounds are inclusive and differ by field. The depth-data interval accepts values
            // from 0.1 and the trade-data interval from 0.5, while the others start at 1. For
            // example, 0.3 passes for trade data only if it is at least 0.5, so it fails; 600
            // passes for every field and 600.1 fails.
            if (!IsValidNumTextboxItemBetween(txtIntervalOfRefreshAccountInfo, StringLookup.cpi(9830), 1, 600))
                return false;
            if (!IsValidNumTextboxItemBetween(txtIntervalOfRefreshDepthData, StringLookup.cpi(9850), 0.1, 600))
                return false;
            if (!IsValidNumTextboxItemBetween(txtIntervalOfRefreshSession, StringLookup.cpi(9870), 1, 600))
                return false;
            if (!IsValidNumTextboxItemBetween(txtIntervalOfRefreshTicker, StringLookup.cpi(9886), 1, 600))
                return false;
            if (!IsValidNumTextboxItemBetween(txtIntervalOfRefreshTradeData, StringLookup.cpi(9906), 0.5, 600))
                return false;

            return true;
        }
        
        /// <summary>
        /// inCtrlName is used only for the message. Both checks use the same text box, so an empty
        /// box and a box outside the range give different messages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidNumTextboxItemBetween(TextBox inCtrlTxtBox, string inCtrlName, double inMin, double inMax)
        {
            double inValue;

            //输入格式验证
            if (string.IsNullOrEmpty(inCtrlTxtBox.Text))
            {
                MessageBox.Show(
                    string.Format(
                    StringLookup.cpi(8986)
                    , inCtrlName));
                return false;
            }
            
            //范围验证
            if (!double.TryParse(inCtrlTxtBox.Text, out inValue)
                || inValue < inMin
                || inValue > inMax)
            {
                MessageBox.Show(
                        string.Format(
                        StringLookup.cpi(9010)
                        , inCtrlName
                        , inMin
                        , inMax));
                inCtrlTxtBox.SelectAll();
                inCtrlTxtBox.Focus();
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Accepts any parsed value of zero or more. The local is named feeRate, but the method is
        /// used only for the four fee boxes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidNumTextboxItem(TextBox inCtrlTxtBox, string inCtrlName)
        {
            double feeRate;

            if (string.IsNullOrEmpty(inCtrlTxtBox.Text))
            {
                MessageBox.Show(
                    string.Format(
                    StringLookup.cpi(8986)
                    , inCtrlName));
                return false;
            }

            if (!double.TryParse(inCtrlTxtBox.Text, out feeRate) || feeRate < 0d)
            {
                MessageBox.Show(
                    string.Format(
                    StringLookup.cpi(9926)
                    , inCtrlName));
                inCtrlTxtBox.SelectAll();
                inCtrlTxtBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 使用场景：
        /// 市场账户更新、测试连接前使用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToMarketAccount(MarketAccount marketAccount)
        {
            // All five credentials are copied whether or not their boxes are enabled or required.
            // marketAccount.User must be non-null.
            marketAccount.TradePwd = marketAccount.User.EnText(txtTradePwd.Text);
            marketAccount.UserName = marketAccount.User.EnText(txtUserName.Text);
            marketAccount.Pwd = marketAccount.User.EnText(txtPwd.Text);
            marketAccount.AccessKey = marketAccount.User.EnText(txtAccessKey.Text);
            marketAccount.SecretKey = marketAccount.User.EnText(txtSecretKey.Text);
        }

        /// <summary>
        /// 使用场景：
        /// 市场账户更新前使用
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MarketSetting ToMarketSetting()
        {
            MarketSetting marketSetting;

            // Starts from the _marketSetting loaded by PopulateFields, so fields not set below
            // keep their loaded values.
            marketSetting = _marketSetting;

            // Only the box of the selected mode goes into BuyFeeRate, and the type records how to
            // read it. For example, with the amount option checked and txtBuyFeeAmount "2",
            // BuyFeeRate is 2 and the type is Amount, and txtBuyFeeRate is ignored.
            if (this.rdAmountOfBuy.Checked)
            {
                // double.Parse throws FormatException on bad text. IsValidReceiveData has already
                // rejected such text when this is called from btnApply_Click.
                marketSetting.BuyFeeRate = double.Parse(txtBuyFeeAmount.Text);
                marketSetting.BuyFeeRateType = MarketSetting.FeeRateType.Amount;
            }
            else
            {
                marketSetting.BuyFeeRate = double.Parse(txtBuyFeeRate.Text);
                marketSetting.BuyFeeRateType = MarketSetting.FeeRateType.Percent;
            }

            if (this.rdAmountOfSell.Checked)
            {
                marketSetting.SellFeeRate = double.Parse(txtSellFeeAmount.Text);
                marketSetting.SellFeeRateType = MarketSetting.FeeRateType.Amount;
            }
            else
            {
                marketSetting.SellFeeRate = double.Parse(txtSellFeeRate.Text);
                marketSetting.SellFeeRateType = MarketSetting.FeeRateType.Percent;
            }

            marketSetting.MinSafeQty = double.Parse(txtMinSafeQty.Text);
            marketSetting.SafeQtyRate = double.Parse(txtSafeQtyRate.Text);
            marketSetting.SafeTime = double.Parse(txtSafeTime.Text);
            marketSetting.IntervalOfRefreshAccountInfo = double.Parse(txtIntervalOfRefreshAccountInfo.Text);
            marketSetting.IntervalOfRefreshDepthData = double.Parse(txtIntervalOfRefreshDepthData.Text);
            marketSetting.IntervalOfRefreshSession = double.Parse(txtIntervalOfRefreshSession.Text);
            marketSetting.IntervalOfRefreshTicker = double.Parse(txtIntervalOfRefreshTicker.Text);
            marketSetting.IntervalOfRefreshTradeData = double.Parse(txtIntervalOfRefreshTradeData.Text);
            // Set to local time when the controls are read, before the setting is stored.
            marketSetting.LastUpdatedDate = DateTime.Now;

            return marketSetting;
        }
    }
}
