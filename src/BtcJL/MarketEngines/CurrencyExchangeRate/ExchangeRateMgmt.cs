/*
 * Keeps the latest rate for each currency pair in a concurrent dictionary keyed by from code,
 * slash, to code; a rate stored in one direction also answers the reverse direction.
 */
using System.Collections.Concurrent;
using BtcJL.MarketEngines.Model;

namespace BtcJL.MarketEngines.CurrencyExchangeRate
{
    /// <summary>
    /// 最新的法币汇率（由汇率线程从汇率服务取得）
    /// </summary>
    public static class ExchangeRateMgmt
    {
        private static readonly ConcurrentDictionary<string, ExchangeRate> rates = new ConcurrentDictionary<string, ExchangeRate>();

        /// <summary>
        /// 记录 from 到 to 的最新汇率
        /// </summary>
        public static void SetExchangeRate(CurrencyType from, CurrencyType to, double rate)
        {
            rates[from.Code + "/" + to.Code] = new ExchangeRate { Rate = rate };
        }

        /// <summary>
        /// from 到 to 的最新汇率，只有反向汇率时取其倒数；没有时为 null
        /// </summary>
        public static ExchangeRate GetExchangeRate(CurrencyType from, CurrencyType to)
        {
            ExchangeRate rate;
            if (rates.TryGetValue(from.Code + "/" + to.Code, out rate))
            {
                return rate;
            }
            // The inverse is a new object and is not stored: a stored 8 for B/A answers A/B with
            // 0.125. Rates of zero or below are skipped so they are never divided by.
            if (rates.TryGetValue(to.Code + "/" + from.Code, out rate) && rate.Rate > 0d)
            {
                return new ExchangeRate { Rate = 1d / rate.Rate };
            }
            return null;
        }
    }
}
