/*
 * Recent trades of one pair, together with the time of the last refresh; the list starts empty,
 * never null.
 */
using System;
using System.Collections.Generic;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 交易对最近的成交，按时间先后
    /// </summary>
    public class MarketTrade
    {
        public List<MarketTradeUnit> TradeList { get; set; } = new List<MarketTradeUnit>();
        public DateTime LastUpdatedDate { get; set; }
    }
}
