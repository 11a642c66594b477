/*
 * Data record for one order as it appears in the order list.
 */
namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 委托单。Type 是买、卖或撤单的文字（交易界面比较的那几个值）；Status 是状态文字，绑定到委托列表的状态列。
    /// Amount 为未成交数量，AmountOriginal 为委托数量。
    /// </summary>
    public class MarketOrder
    {
        public string OrderId { get; set; }
        public TradePair TradePair { get; set; }
        public string Type { get; set; }
        public double Price { get; set; }
        public double DealPrice { get; set; }
        /// <summary>
        /// Nullable, unlike AmountOriginal, so an order can carry no known remaining amount.
        /// </summary>
        public double? Amount { get; set; }
        public double AmountOriginal { get; set; }
        public string Status { get; set; }
    }
}
