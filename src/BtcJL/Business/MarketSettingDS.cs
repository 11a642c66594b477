/*
 * Loads and saves per-market, per-user settings in the MarketSetting table and keeps one shared
 * MarketSetting per market and user in a static cache. GetMarketSettingFromCache reads through Get
 * on a miss. Get prefers the user's own row and falls back to the default user's row. Update
 * writes the row and adds the object to the cache if its key is absent. Each database call opens
 * its own SqliteDao and closes it in a finally block, so the connection is closed even when a
 * query throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using BtcJL.Common;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;

namespace BtcJL.Business
{
    /// <summary>
    /// 市场设置（表 MarketSetting）。用户没有自己的设置时用默认用户设置的副本。
    /// 每个市场和用户只有一个共享实例。
    /// </summary>
    public class MarketSettingDS
    {
        public static readonly MarketSettingDS Instance = new MarketSettingDS();

        /// <summary>
        /// Used both to write LastUpdatedDate and to parse it back, so stored dates keep whole
        /// seconds and read back exactly.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Keyed by market code, a newline, then user id; both the reader and Update lock on the
        /// dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, MarketSetting> cache = new Dictionary<string, MarketSetting>();

        public static MarketSetting GetMarketSettingFromCache(string marketCode, string userId)
        {
            lock (cache)
            {
                MarketSetting setting;
                // The newline keeps keys apart that plain joining would merge: (ab, c) and (a, bc)
                // would both give abc. A null from Get is cached as well.
                if (!cache.TryGetValue(marketCode + "\n" + userId, out setting))
                {
                    // The read runs inside the lock, so concurrent first requests for one key wait
                    // and then share the single stored object.
                    setting = Instance.Get(new MarketSetting.Key(marketCode, userId));
                    cache.Add(marketCode + "\n" + userId, setting);
                }
                return setting;
            }
        }

        /// <summary>
        /// 从数据库读用户的设置；没有时是默认用户设置的副本（JLUserId 为该用户），都没有时为 null
        /// </summary>
        public MarketSetting Get(MarketSetting.Key key)
        {
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                // In SQLite, JLUserId = @p1 is 1 for the user's own row and 0 for the default row,
                // so DESC puts the user's row first. Rows[0] is the default row only when the user
                // has none; for the default user both parameters match the same row.
                DataTable table = dao.GetDataTable("SELECT * FROM MarketSetting WHERE MarketCode = @p0 AND JLUserId IN (@p1, @p2) ORDER BY JLUserId = @p1 DESC",
                    key.MarketCode, key.JLUserId, BtcJLContext.DefaultUserId);
                return table.Rows.Count == 0 ? null : ToMarketSetting(table.Rows[0]).CopyFor(key.JLUserId);
            }
            finally
            {
                dao.CloseCon();
            }
        }

        /// <summary>
        /// 保存设置（没有则新增，有则更新）
        /// </summary>
        public void Update(MarketSetting s)
        {
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                // A row is replaced only when it clashes with a unique or primary key of the
                // table; otherwise it is inserted. Enums are stored as ints, and ToMarketSetting
                // casts them back.
                dao.ExecuteSql("INSERT OR REPLACE INTO MarketSetting(JLUserId, MarketCode, BuyFeeRateType, BuyFeeRate, SellFeeRateType, SellFeeRate, SafeTime, MinSafeQty, SafeQtyRate, "
                    + "IntervalOfRefreshAccountInfo, IntervalOfRefreshDepthData, IntervalOfRefreshSession, IntervalOfRefreshTicker, IntervalOfRefreshTradeData, LastUpdatedDate) "
                    + "VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)",
                    s.JLUserId, s.MarketCode, (int)s.BuyFeeRateType, s.BuyFeeRate, (int)s.SellFeeRateType, s.SellFeeRate, s.SafeTime, s.MinSafeQty, s.SafeQtyRate,
                    s.IntervalOfRefreshAccountInfo, s.IntervalOfRefreshDepthData, s.IntervalOfRefreshSession, s.IntervalOfRefreshTicker, s.IntervalOfRefreshTradeData,
                    s.LastUpdatedDate.ToString(DateFormat, CultureInfo.InvariantCulture));
            }
            finally
            {
                dao.CloseCon();
            }
            lock (cache)
            {
                // An object already cached under this key stays in place and is not replaced by s.
                if (!cache.ContainsKey(s.MarketCode + "\n" + s.JLUserId))
                {
                    cache.Add(s.MarketCode + "\n" + s.JLUserId, s);
                }
            }
        }

        private static MarketSetting ToMarketSetting(DataRow row)
        {
            // Convert accepts whichever numeric type SQLite returns, integer or real; the string
            // casts throw on a NULL column.
            return new MarketSetting
            {
                JLUserId = (string)row["JLUserId"],
                MarketCode = (string)row["MarketCode"],
                BuyFeeRateType = (MarketSetting.FeeRateType)Convert.ToInt32(row["BuyFeeRateType"]),
                BuyFeeRate = Convert.ToDouble(row["BuyFeeRate"]),
                SellFeeRateType = (MarketSetting.FeeRateType)Convert.ToInt32(row["SellFeeRateType"]),
                SellFeeRate = Convert.ToDouble(row["SellFeeRate"]),
                SafeTime = Convert.ToDouble(row["SafeTime"]),
                MinSafeQty = Convert.ToDouble(row["MinSafeQty"]),
                SafeQtyRate = Convert.ToDouble(row["SafeQtyRate"]),
                IntervalOfRefreshAccountInfo = Convert.ToDouble(row["IntervalOfRefreshAccountInfo"]),
                IntervalOfRefreshDepthData = Convert.ToDouble(row["IntervalOfRefreshDepthData"]),
                IntervalOfRefreshSession = Convert.ToDouble(row["IntervalOfRefreshSession"]),
                IntervalOfRefreshTicker = Convert.ToDouble(row["IntervalOfRefreshTicker"]),
                IntervalOfRefreshTradeData = Convert.ToDouble(row["IntervalOfRefreshTradeData"]),
                LastUpdatedDate = DateTime.ParseExact((string)row["LastUpdatedDate"], DateFormat, CultureInfo.InvariantCulture)
            };
        }
    }
}
