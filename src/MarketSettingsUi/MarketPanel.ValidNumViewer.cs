/*
 * Implements IValidNumViewer so a market agent can ask the user to enter a verification code in a
 * ValidNumFrame dialog, and disposes the designer's component container.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using BtcJL.MarketEngines.ValidNum;
using Localization;

namespace MarketSettingsUi
{
    /// <summary>
    /// 市场账户明细
    /// </summary>
    partial class MarketPanel : UserControl, IValidNumViewer
    {
        #region 实现接口
        #region IValidNumViewer
        /// <summary>
        /// 浏览器展示用的验证码处理句柄
        /// 该方法由测试时验证码反馈调用
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShowValidWinAndDoValid(IValidNumHandle validNumHandle, out string msg)
        {
            bool rst = false;
            string msgTmp = "";
            // Control.Invoke runs the delegate on the thread that owns this control and blocks
            // until it returns. The results go through the locals rst and msgTmp because an out
            // parameter cannot be used inside an anonymous method.
            base.Invoke(new MethodInvoker(delegate
            {
                ValidNumFrame validNumFrame = new ValidNumFrame(validNumHandle, StringLookup.cpi(22920));
                validNumFrame.ShowDialog();
                rst = validNumFrame.ValidRst;
                msgTmp = validNumFrame.ValidMsg;
                validNumFrame.Dispose();
            }));
            msg = msgTmp;
            return rst;
        }
        #endregion
        #endregion 实现接口

        #region 内部方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion 内部方法
    }
}
