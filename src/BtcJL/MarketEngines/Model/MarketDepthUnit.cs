/*
 * One order-book level; PriceString uses the current culture, so 3050.5 shows as 3050,5 where a
 * comma marks decimals.
 */
namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 深度中的一档
    /// </summary>
    public class MarketDepthUnit
    {
        public double Price { get; set; }
        public double Amount { get; set; }

        /// <summary>
        /// 价格文字（点击深度时填入价格框）
        /// </summary>
        public string PriceString { get { return Price.ToString(); } }
    }
}
