/*
 * Wraps one SQLite connection with positional parameters and an optional single transaction. It
 * also provides a one-time setup that creates the program's database from an embedded script.
 * Callers construct it, run any mix of GetValue, GetDataTable and ExecuteSql, then call CloseCon,
 * which commits when a transaction was requested.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;

namespace BtcJL.Utility
{
    /// <summary>
    /// 一个 SQLite 数据库文件的连接（Mono.Data.Sqlite），用完调用 CloseCon。
    /// 语句中的 @p0、@p1 ... 依次取 args 的值。
    /// </summary>
    public class SqliteDao
    {
        /// <summary>
        /// 程序目录下本程序的数据库文件
        /// </summary>
        internal const string DbFileName = "MarketClient.db";

        /// <summary>
        /// Shared by all callers, so two threads cannot both see the file missing and run the
        /// script twice.
        /// </summary>
        private static readonly object ensureLock = new object();

        private SqliteConnection con;
        private SqliteTransaction tran;

        /// <summary>
        /// createIfMissing：文件不存在时新建（否则打开时出错）；
        /// inTransaction：全部语句在一个事务中，CloseCon 时提交。
        /// dbFile：程序目录下的文件名（与 ConfirmDialog.InitDb 检查文件时同样拼接）。
        /// </summary>
        public SqliteDao(bool createIfMissing, bool inTransaction, string dbFile)
        {
            // Plain concatenation relies on BaseDirectory ending with a directory separator.
            string path = AppDomain.CurrentDomain.BaseDirectory + dbFile;
            // FailIfMissing=True makes opening a missing file an error instead of silently
            // creating an empty database.
            con = new SqliteConnection("Data Source=" + path + ";Version=3;Default Timeout=10;FailIfMissing=" + (createIfMissing ? "False" : "True"));
            con.Open();
            if (inTransaction)
            {
                tran = con.BeginTransaction();
            }
        }

        /// <summary>
        /// 第一行第一列的文字，没有时为空
        /// </summary>
        public string GetValue(string sql, params object[] args)
        {
            using (SqliteCommand cmd = CreateCommand(sql, args))
            {
                object value = cmd.ExecuteScalar();
                // A missing row (null) and a SQL NULL (DBNull) both become an empty string.
                return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
            }
        }

        public DataTable GetDataTable(string sql, params object[] args)
        {
            using (SqliteCommand cmd = CreateCommand(sql, args))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = new DataTable();
                // Load reads every row before the reader is disposed, so the table stays usable
                // after the using blocks end.
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// 执行语句，返回影响的行数
        /// </summary>
        public int ExecuteSql(string sql, params object[] args)
        {
            using (SqliteCommand cmd = CreateCommand(sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 提交事务（如有）并关闭连接
        /// </summary>
        public void CloseCon()
        {
            if (tran != null)
            {
                tran.Commit();
                // Clearing tran makes a repeated CloseCon skip the commit.
                tran = null;
            }
            con.Close();
        }

        private SqliteCommand CreateCommand(string sql, object[] args)
        {
            SqliteCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            // Every command joins the open transaction; tran is null when none was requested.
            cmd.Transaction = tran;
            for (int i = 0; i < args.Length; i++)
            {
                // Names follow position: with args ("a", 5), @p0 is "a" and @p1 is 5.
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return cmd;
        }

        /// <summary>
        /// 程序目录下没有数据库文件时，用随程序的建表与初始数据脚本新建
        /// </summary>
        public static void EnsureDatabase()
        {
            lock (ensureLock)
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + DbFileName;
                // An existing file is kept as it is; only a missing file gets the script.
                if (File.Exists(path)) return;
                string script;
                // The resource is read before any file is created, so a missing resource throws
                // without touching the disk.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Data.schema.sql"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    script = reader.ReadToEnd();
                }
                try
                {
                    SqliteDao dao = new SqliteDao(true, true, DbFileName);
                    try
                    {
                        dao.ExecuteSql(script);
                    }
                    finally
                    {
                        dao.CloseCon();
                    }
                }
                catch
                {
                    // 不留下半成品的数据库文件
                    SqliteConnection.ClearAllPools();
                    // Pooled connections are cleared just before this, since one still holding the
                    // file open would make the delete fail.
                    File.Delete(path);
                    // Rethrows the original error after cleanup so the caller still sees why setup
                    // failed.
                    throw;
                }
            }
        }
    }
}
