/*
 * Reads market definitions from the Market table. CachedMarketList loads every market once on
 * first access and keeps that list for the life of the process, while Get always goes to the
 * database for a single market. Lookups by code return null for unknown codes instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;

namespace BtcJL.Business
{
    /// <summary>
    /// 市场数据（表 Market），全部市场读一次后缓存
    /// </summary>
    public class MarketDS
    {
        public static readonly MarketDS Instance = new MarketDS();

        /// <summary>
        /// Makes sure that concurrent first accesses build the list only once.
        /// </summary>
        private static readonly object cacheLock = new object();
        private static MarketList cachedMarketList;

        /// <summary>
        /// 市场代码 -> 市场，按数据库中的顺序
        /// </summary>
        public static MarketList CachedMarketList
        {
            get
            {
                lock (cacheLock)
                {
                    if (cachedMarketList == null)
                    {
                        MarketList list = new MarketList();
                        foreach (Market market in Instance.Query("SELECT * FROM Market ORDER BY rowid"))
                        {
                            list.Add(market.MarketCode, market);
                        }
                        // Assigned only after every row is added, so a query that throws leaves
                        // the field null and the next access tries again.
                        cachedMarketList = list;
                    }
                    return cachedMarketList;
                }
            }
        }

        /// <summary>
        /// 缓存中的市场，没有时为 null
        /// </summary>
        public static Market GetMarketFromCache(string marketCode)
        {
            return CachedMarketList[marketCode];
        }

        /// <summary>
        /// 从数据库读市场，没有时为 null
        /// </summary>
        public Market Get(Market.Key key)
        {
            // Reads from the database rather than the cache, so it can see rows added after the
            // cache was built.
            List<Market> markets = Query("SELECT * FROM Market WHERE MarketCode = @p0", key.MarketCode);
            return markets.Count == 0 ? null : markets[0];
        }

        private List<Market> Query(string sql, params object[] args)
        {
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                List<Market> markets = new List<Market>();
                foreach (DataRow row in dao.GetDataTable(sql, args).Rows)
                {
                    // Convert.ToInt32 accepts whatever numeric type the row holds for the flag
                    // columns, where an (int) unboxing cast would need exactly Int32.
                    markets.Add(new Market
                    {
                        MarketCode = (string)row["MarketCode"],
                        MarketName = (string)row["MarketName"],
                        Site = (string)row["Site"],
                        TradePairs = (string)row["TradePairs"],
                        NeedTradePwd = Convert.ToInt32(row["NeedTradePwd"]),
                        NeedUserName = Convert.ToInt32(row["NeedUserName"]),
                        NeedPwd = Convert.ToInt32(row["NeedPwd"]),
                        NeedAccess = Convert.ToInt32(row["NeedAccess"]),
                        NeedSecret = Convert.ToInt32(row["NeedSecret"])
                    });
                }
                return markets;
            }
            finally
            {
                dao.CloseCon();
            }
        }

        /// <summary>
        /// 市场代码 -> 市场；索引器对没有的代码返回 null
        /// </summary>
        public class MarketList : Dictionary<string, Market>
        {
            /// <summary>
            /// Hides the dictionary indexer only when called through a MarketList reference, so a
            /// null or unknown code gives null; through a Dictionary reference a missing key still
            /// throws.
            /// </summary>
            public new Market this[string marketCode]
            {
                get
                {
                    Market market;
                    return marketCode != null && TryGetValue(marketCode, out market) ? market : null;
                }
            }
        }
    }
}
