/*
 * Loads and saves market account credentials in the MarketAccount table and keeps one shared
 * MarketAccount object per market and user. GetMarketAccountFromCache reads the database only on
 * the first request for a pair and gives back the same object after that. Update writes to the
 * database first and then brings the cached object into line, so code that holds the shared
 * instance sees the saved values.
 */
using System.Collections.Generic;
using System.Data;
using BtcJL.Common;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;

namespace BtcJL.Business
{
    /// <summary>
    /// 市场账户（表 MarketAccount）。每个市场和用户只有一个共享实例，
    /// 设置界面、市场代理和交易界面读写的都是它。
    /// </summary>
    public class MarketAccountDS
    {
        public static readonly MarketAccountDS Instance = new MarketAccountDS();

        /// <summary>
        /// Keyed by market code and user id joined with a newline, and guarded by locking on
        /// itself.
        /// </summary>
        private static readonly Dictionary<string, MarketAccount> cache = new Dictionary<string, MarketAccount>();

        /// <summary>
        /// 该市场和用户的共享实例；数据库中没有时是一个新的空账户。
        /// 是当前用户时 User 已设为当前用户。
        /// </summary>
        public static MarketAccount GetMarketAccountFromCache(string marketCode, string userId)
        {
            lock (cache)
            {
                MarketAccount account;
                if (!cache.TryGetValue(marketCode + "\n" + userId, out account))
                {
                    // A pair with no row is still cached as an empty account, so later calls never
                    // query again until Update supplies values.
                    account = Instance.Get(marketCode, userId);
                    cache.Add(marketCode + "\n" + userId, account);
                }
                // User is filled in lazily, only when the requested user is the current one;
                // accounts for other users keep a null User.
                if (account.User == null && BtcJLContext.CurUser.UserId == userId)
                {
                    account.User = BtcJLContext.CurUser;
                }
                return account;
            }
        }

        /// <summary>
        /// 从数据库读账户，没有时是新的空账户
        /// </summary>
        private MarketAccount Get(string marketCode, string userId)
        {
            // Starts with only the key fields set, so that with no matching row the caller still
            // gets an object to fill in and pass to Update.
            MarketAccount account = new MarketAccount { MarketCode = marketCode, JLUserId = userId };
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                DataTable table = dao.GetDataTable("SELECT * FROM MarketAccount WHERE MarketCode = @p0 AND JLUserId = @p1", marketCode, userId);
                if (table.Rows.Count > 0)
                {
                    DataRow row = table.Rows[0];
                    account.TradePwd = (string)row["TradePwd"];
                    account.UserName = (string)row["UserName"];
                    account.Pwd = (string)row["Pwd"];
                    account.AccessKey = (string)row["AccessKey"];
                    account.SecretKey = (string)row["SecretKey"];
                }
            }
            finally
            {
                dao.CloseCon();
            }
            return account;
        }

        /// <summary>
        /// 保存账户（没有则新增，有则更新）
        /// </summary>
        public void Update(MarketAccount account)
        {
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                // INSERT OR REPLACE saves by the table's key, and null credentials are stored as
                // empty strings.
                dao.ExecuteSql("INSERT OR REPLACE INTO MarketAccount(JLUserId, MarketCode, TradePwd, UserName, Pwd, AccessKey, SecretKey) VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    account.JLUserId, account.MarketCode, account.TradePwd ?? "", account.UserName ?? "", account.Pwd ?? "", account.AccessKey ?? "", account.SecretKey ?? "");
            }
            finally
            {
                dao.CloseCon();
            }
            lock (cache)
            {
                MarketAccount shared;
                // With no cached entry, the passed object itself becomes the shared instance. With
                // a different cached object, only the five credential fields are copied, so
                // holders of the old reference keep using it.
                if (!cache.TryGetValue(account.MarketCode + "\n" + account.JLUserId, out shared))
                {
                    cache.Add(account.MarketCode + "\n" + account.JLUserId, account);
                }
                else if (shared != account)
                {
                    // 共享实例随之更新
                    shared.TradePwd = account.TradePwd;
                    shared.UserName = account.UserName;
                    shared.Pwd = account.Pwd;
                    shared.AccessKey = account.AccessKey;
                    shared.SecretKey = account.SecretKey;
                }
            }
        }
    }
}
