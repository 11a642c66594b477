namespace BtcJL.Utility
{
    /// <summary>
    /// 自动任务（市场代理）的运行状态
    /// </summary>
    public enum AutoJobStatus
    {
        Stopped,
        Running
    }
}
