namespace BtcJL.MarketEngines.ValidNum
{
    /// <summary>
    /// 显示验证码窗口的界面（主窗口、市场设置面板）。代理线程调用，窗口关闭后才返回。
    /// </summary>
    public interface IValidNumViewer
    {
        /// <summary>
        /// 显示验证码并提交用户输入；返回是否通过，msg 为失败原因
        /// </summary>
        bool ShowValidWinAndDoValid(IValidNumHandle validNumHandle, out string msg);
    }
}
