/*
 * Logs in with a password alone by trying it against every local user in JLUser and logging in the
 * first user whose stored password decrypts to it.
 */
using System.Data;
using BtcJL.Common;
using BtcJL.Utility;

namespace BtcJL.Business
{
    /// <summary>
    /// 本机用户（表 JLUser），供只输密码的登录
    /// </summary>
    public class UserInfoDS
    {
        public static readonly UserInfoDS Instance = new UserInfoDS();

        /// <summary>
        /// 找到密码相符的本机用户时以他登录（BtcJLContext.Login）并返回 true
        /// </summary>
        public bool Login(string password)
        {
            DataTable users;
            SqliteDao dao = new SqliteDao(false, false, SqliteDao.DbFileName);
            try
            {
                users = dao.GetDataTable("SELECT UserId, Pwd, ClientKey FROM JLUser");
            }
            finally
            {
                dao.CloseCon();
            }
            foreach (DataRow row in users.Rows)
            {
                UserInfo user = new UserInfo { UserId = (string)row["UserId"], ClientKey = (string)row["ClientKey"] };
                // DeText gives an empty string for a wrong key, so the empty-password guard stops
                // such rows from matching an empty input.
                if (!string.IsNullOrEmpty(password) && user.DeText((string)row["Pwd"]) == password)
                {
                    BtcJLContext.Login(user);
                    return true;
                }
            }
            return false;
        }
    }
}
