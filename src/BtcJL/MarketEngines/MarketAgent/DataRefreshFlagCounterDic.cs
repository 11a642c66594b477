/*
 * Counts, per trade pair, how many views want its depth, trade or ticker data; MarketAgent reads
 * the depth and trade counts to choose which pairs to fetch.
 */
using System.Collections.Generic;
using BtcJL.MarketEngines.Model;

namespace BtcJL.MarketEngines.MarketAgent
{
    /// <summary>
    /// 每个交易对有多少界面在看它的深度、成交、行情；计数大于 0 的交易对才刷新深度和成交
    /// </summary>
    public class DataRefreshFlagCounterDic
    {
        public enum FlagCounterType { Depth, Trade, Ticker }

        private readonly Dictionary<TradePair, int[]> counters = new Dictionary<TradePair, int[]>();

        /// <summary>
        /// 计数加 by（可为负）
        /// </summary>
        public void AddCounterValue(TradePair pair, FlagCounterType type, int by)
        {
            lock (counters)
            {
                if (!counters.ContainsKey(pair))
                {
                    // One slot per FlagCounterType, in enum order: Depth 0, Trade 1, Ticker 2.
                    counters[pair] = new int[3];
                }
                counters[pair][(int)type] += by;
            }
        }

        public int GetCounterValue(TradePair pair, FlagCounterType type)
        {
            lock (counters)
            {
                // Unknown pairs count 0. Two views adding 1 and one adding -1 leaves 1, so the
                // pair is still refreshed.
                return counters.ContainsKey(pair) ? counters[pair][(int)type] : 0;
            }
        }
    }
}
