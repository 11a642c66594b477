/*
 * Builds market agents for callers that should depend only on IMarketAgent; the agent comes back
 * unstarted, so the caller still has to call Start, for example through MarketArea.Start.
 */
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.MarketEngines.ValidNum;

namespace BtcJL.MarketEngines.MarketAgent
{
    /// <summary>
    /// 创建市场代理
    /// </summary>
    public static class MarketAgentFactory
    {
        /// <summary>
        /// 新的代理（未启动）；validNumViewer 在需要图片验证码时显示验证码窗口
        /// </summary>
        public static IMarketAgent NewMarketAgent(Market market, MarketAccount account, MarketSetting setting, MarketArea area, IValidNumViewer validNumViewer)
        {
            return new MarketAgent(market, account, setting, area, validNumViewer);
        }
    }
}
