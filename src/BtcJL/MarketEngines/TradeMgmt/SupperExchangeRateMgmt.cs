/*
 * Finds a conversion rate between two currencies by breadth-first search over a graph. Its edges
 * are an agent's tickers plus the fiat rates in ExchangeRateMgmt. The rate is the product of the
 * edge rates along the first path found, and the path's codes are returned for display.
 */
using System.Collections.Generic;
using System.Linq;
using BtcJL.MarketEngines.CurrencyExchangeRate;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;

namespace BtcJL.MarketEngines.TradeMgmt
{
    /// <summary>
    /// 任意两个币种间的汇率：法币之间用汇率服务的汇率，虚拟币用该市场代理的行情（最新成交价），
    /// 取经过币种最少的一条路径
    /// </summary>
    public class SupperExchangeRateMgmt
    {
        /// <summary>
        /// 1 个 from 值 rate 个 to；viaCurrencyCodes 依次加上路径上的币种代码。找不到时 rate 为 0，返回 false
        /// </summary>
        public bool GetSupperExchangeRate(IMarketAgent agent, CurrencyType from, CurrencyType to, out double rate, List<string> viaCurrencyCodes)
        {
            Dictionary<CurrencyType, double> rateFromStart = new Dictionary<CurrencyType, double>();
            Dictionary<CurrencyType, CurrencyType> previous = new Dictionary<CurrencyType, CurrencyType>();
            Queue<CurrencyType> queue = new Queue<CurrencyType>();
            // Tickers whose Last is zero or less are dropped, which also keeps 1 / Last below from
            // dividing by zero; a null agent leaves only fiat-to-fiat edges.
            List<MarketTicker> tickers = agent == null ? new List<MarketTicker>() : agent.MarketTickerDic.Values.Where(t => t != null && t.Last > 0d).ToList();

            rateFromStart[from] = 1d;
            queue.Enqueue(from);
            // The search stops as soon as the target has a rate, and because the queue is
            // breadth-first that path has the fewest hops. If from equals to, the loop never runs,
            // so the rate is 1 and the path is just that code.
            while (queue.Count > 0 && !rateFromStart.ContainsKey(to))
            {
                CurrencyType cur = queue.Dequeue();
                List<KeyValuePair<CurrencyType, double>> steps = new List<KeyValuePair<CurrencyType, double>>();
                foreach (MarketTicker ticker in tickers)
                {
                    if (ticker.TradePair.FirstCurrency == cur)
                        steps.Add(new KeyValuePair<CurrencyType, double>(ticker.TradePair.SecondCurrency, ticker.Last));
                    else if (ticker.TradePair.SecondCurrency == cur)
                        steps.Add(new KeyValuePair<CurrencyType, double>(ticker.TradePair.FirstCurrency, 1d / ticker.Last));
                }
                // Fiat edges are added only from fiat currencies, so a virtual currency reaches
                // fiat only through a ticker.
                if (!cur.IsVirtual)
                {
                    foreach (CurrencyType fiat in CurrencyType.CurrencyTypeList.Values.Where(c => !c.IsVirtual && c != cur))
                    {
                        ExchangeRate exchangeRate = ExchangeRateMgmt.GetExchangeRate(cur, fiat);
                        if (exchangeRate != null && exchangeRate.Rate > 0d)
                            steps.Add(new KeyValuePair<CurrencyType, double>(fiat, exchangeRate.Rate));
                    }
                }
                // Where is evaluated lazily, so if two steps lead to the same new currency, the
                // first one sets its rate and the second is skipped. Example: LTC to USD with
                // ticker LTC/CNY at Last 30 and a CNY-to-USD rate of 0.16 gives CNY = 30, then USD
                // = 30 × 0.16 = 4.8.
                foreach (KeyValuePair<CurrencyType, double> step in steps.Where(s => !rateFromStart.ContainsKey(s.Key)))
                {
                    rateFromStart[step.Key] = rateFromStart[cur] * step.Value;
                    previous[step.Key] = cur;
                    queue.Enqueue(step.Key);
                }
            }

            rate = 0d;
            if (!rateFromStart.ContainsKey(to))
            {
                return false;
            }
            rate = rateFromStart[to];
            List<string> path = new List<string>();
            // Follows the previous links back from the target, inserting each code at the front so
            // the codes come out in travel order, for example LTC, CNY, USD. viaCurrencyCodes must
            // be non-null whenever a path is found.
            for (CurrencyType c = to; c != from; c = previous[c])
            {
                path.Insert(0, c.Code);
            }
            path.Insert(0, from.Code);
            viaCurrencyCodes.AddRange(path);
            return true;
        }
    }
}
