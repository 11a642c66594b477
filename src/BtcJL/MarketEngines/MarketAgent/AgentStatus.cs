/*
 * Records the latest outcome of one agent operation: Succeed and Fail set Available and replace
 * LastErrorMsg with a new object, so a reference taken earlier keeps the old message.
 */
namespace BtcJL.MarketEngines.MarketAgent
{
    /// <summary>
    /// 代理一项操作（登录、取账户、下单……）的最近结果
    /// </summary>
    public class AgentStatus
    {
        public AgentStatus()
        {
            LastErrorMsg = new ErrorMsg();
        }

        /// <summary>
        /// 最近一次是否成功
        /// </summary>
        public bool Available { get; set; }

        /// <summary>
        /// 最近一次失败的原因（市场给出的错误）；成功后为空
        /// </summary>
        public ErrorMsg LastErrorMsg { get; set; }

        internal void Succeed()
        {
            Available = true;
            LastErrorMsg = new ErrorMsg();
        }

        internal void Fail(string message)
        {
            Available = false;
            LastErrorMsg = new ErrorMsg { Message = message };
        }
    }

    /// <summary>
    /// 错误信息
    /// </summary>
    public class ErrorMsg
    {
        /// <summary>
        /// Starts empty, so readers can test Message without a null check.
        /// </summary>
        public string Message { get; set; } = "";
    }
}
