/*
 * Latest quote for one pair; SupperExchangeRateMgmt uses Last as the conversion rate between the
 * pair's two currencies and skips tickers whose Last is not positive.
 */
namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 交易对的行情（序列化为 JSON 交给深度图页面）
    /// </summary>
    public class MarketTicker
    {
        public TradePair TradePair { get; set; }
        public double Last { get; set; }
        public double Buy { get; set; }
        public double Sell { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Volume { get; set; }
    }
}
