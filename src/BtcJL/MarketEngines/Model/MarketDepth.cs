/*
 * Snapshot of one pair's order book; both lists start empty rather than null, so readers can
 * enumerate them before the first refresh.
 */
using System;
using System.Collections.Generic;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 交易对的深度：Bids 价格从高到低，Asks 价格从低到高（都是最优在前）
    /// </summary>
    public class MarketDepth
    {
        public List<MarketDepthUnit> Bids { get; set; } = new List<MarketDepthUnit>();
        public List<MarketDepthUnit> Asks { get; set; } = new List<MarketDepthUnit>();
        public DateTime LastUpdatedDate { get; set; }
    }
}
