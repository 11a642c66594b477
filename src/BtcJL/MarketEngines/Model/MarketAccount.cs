/*
 * Carries one user's credentials for one market; the stored fields stay encrypted and are
 * decrypted on demand through the attached UserInfo.
 */
using BtcJL.Common;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 用户在某市场的账户（表 MarketAccount）。TradePwd、UserName、Pwd、AccessKey、SecretKey 存的是
    /// 经 User.EnText 加密的文字，De* 是用 User 解密后的明文（User 必须已设置）。
    /// </summary>
    public class MarketAccount
    {
        public string JLUserId { get; set; }
        public string MarketCode { get; set; }
        public UserInfo User { get; set; }
        /// <summary>
        /// Empty defaults keep the stored fields non-null for a newly created account.
        /// </summary>
        public string TradePwd { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Pwd { get; set; } = "";
        public string AccessKey { get; set; } = "";
        public string SecretKey { get; set; } = "";

        /// <summary>
        /// Each read decrypts again, so no plain text is cached; reading any De* property while
        /// User is null throws NullReferenceException.
        /// </summary>
        public string DeTradePwd { get { return User.DeText(TradePwd); } }
        public string DeUserName { get { return User.DeText(UserName); } }
        public string DePwd { get { return User.DeText(Pwd); } }
        public string DeAccessKey { get { return User.DeText(AccessKey); } }
        public string DeSecretKey { get { return User.DeText(SecretKey); } }
    }
}
