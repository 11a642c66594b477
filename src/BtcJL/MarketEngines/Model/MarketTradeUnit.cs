/*
 * One executed trade (side, price, amount and time), stored as an element of
 * MarketTrade.TradeList.
 */
using System;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 一笔成交
    /// </summary>
    public class MarketTradeUnit
    {
        public enum MarketTradeUnitType { Buy, Sell }

        public MarketTradeUnitType Type { get; set; }
        public double Price { get; set; }
        public double Amount { get; set; }
        public DateTime Time { get; set; }
    }
}
