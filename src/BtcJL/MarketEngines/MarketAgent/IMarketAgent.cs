using System.Collections.Generic;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.Utility;

namespace BtcJL.MarketEngines.MarketAgent
{
    /// <summary>
    /// 市场代理：按设置的间隔刷新一个市场的行情、深度、成交和账户，登录、下单、撤单
    /// </summary>
    public interface IMarketAgent
    {
        Market Market { get; }

        MarketSetting MarketSetting { get; }

        /// <summary>
        /// 最近取得的账户资产，没有时为 null
        /// </summary>
        AccountInfo AccountInfo { get; }

        /// <summary>
        /// 刷新线程是否在运行
        /// </summary>
        AutoJobStatus Status { get; }

        AgentStatus StatusOfLogin { get; }

        AgentStatus StatusOfGetAccountInfo { get; }

        AgentStatus StatusOfBuyOrder { get; }

        AgentStatus StatusOfSellOrder { get; }

        AgentStatus StatusOfCancelOrder { get; }

        IList<TradePair> SupportedTradePairs { get; }

        IDictionary<TradePair, MarketTicker> MarketTickerDic { get; }

        IDictionary<TradePair, MarketDepth> MarketDepthDic { get; }

        IDictionary<TradePair, MarketTrade> MarketTradeDic { get; }

        DataRefreshFlagCounterDic DataRefreshFlagCounterDic { get; }

        /// <summary>
        /// 启动刷新线程
        /// </summary>
        void Start();

        /// <summary>
        /// 停止刷新线程；waitForExit 为 true 时等它结束
        /// </summary>
        void Stop(bool waitForExit);

        /// <summary>
        /// 用账户的凭据登录（用户名类市场要输入图片验证码）
        /// </summary>
        bool Login();

        /// <summary>
        /// 取账户资产；失败时为 null，原因在 StatusOfGetAccountInfo
        /// </summary>
        AccountInfo GetAccountInfo();

        double GetCurrencyFreeAmount(CurrencyType currency);

        double GetCurrencyFrozenAmount(CurrencyType currency);

        /// <summary>
        /// 买入 amount 的安全价：卖单从最优一档累计到够 amount 加安全余量的那一档的价格；不够或深度过期时为 0
        /// </summary>
        double GetSafeBuyPrice(TradePair pair, double amount, out double safeAmount, out int level);

        /// <summary>
        /// 卖出 amount 的安全价（沿买单累计），规则同 GetSafeBuyPrice
        /// </summary>
        double GetSafeSellPrice(TradePair pair, double amount, out double safeAmount, out int level);

        /// <summary>
        /// 成交额 total 的买入手续费
        /// </summary>
        double GetBuyFee(double total);

        bool Buy(MarketOrder order);

        bool Sell(MarketOrder order);

        bool Cancel(MarketOrder order);

        /// <summary>
        /// 委托列表；onlyOpen 时只列未完成的，pair 为 null 时列全部交易对；失败时为 null
        /// </summary>
        IList<MarketOrder> GetOrders(bool onlyOpen, TradePair pair);

        /// <summary>
        /// 账户里有市场要求的全部凭据
        /// </summary>
        bool IsMarketHasAccountInfo();

        /// <summary>
        /// 换成新的账户和设置（如换了用户），需要时重新登录
        /// </summary>
        void SetMarketContext(MarketArea area, Market market, MarketAccount account, MarketSetting setting);
    }
}
