/*
 * Holds the process-wide current user, starting as the default user with an empty client key;
 * Login swaps in a user, sets HadLogined and raises UserChanged with a null sender.
 */
using System;

namespace BtcJL.Common
{
    /// <summary>
    /// 当前用户。登录前是未登录的默认用户，其设置是每个新用户设置的来源。
    /// </summary>
    public static class BtcJLContext
    {
        /// <summary>
        /// 默认用户的编号（数据库种子里默认设置的用户）
        /// </summary>
        internal const string DefaultUserId = "default";

        public static UserInfo CurUser { get; private set; } = new UserInfo { UserId = DefaultUserId, ClientKey = "" };

        public static bool HadLogined { get; private set; }

        public static event EventHandler UserChanged;

        /// <summary>
        /// 以 user 登录，并通知 UserChanged
        /// </summary>
        public static void Login(UserInfo user)
        {
            CurUser = user;
            HadLogined = true;
            // Copying the delegate first stops an unsubscribe between the check and the call from
            // making it null.
            EventHandler handler = UserChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
    }
}
