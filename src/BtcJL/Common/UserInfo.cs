/*
 * Encrypts and decrypts text with the user's client key through CryptTool, and treats a null key
 * as an empty one.
 */
using System;
using System.Security.Cryptography;
using BtcJL.Utility;

namespace BtcJL.Common
{
    /// <summary>
    /// 用户：用户编号和客户端密钥（加解密其市场凭据用；测试账号的密钥为空也可用）
    /// </summary>
    public class UserInfo
    {
        public string UserId { get; set; }
        public string ClientKey { get; set; }

        /// <summary>
        /// 用客户端密钥加密；空文字仍为空
        /// </summary>
        public string EnText(string plain)
        {
            return string.IsNullOrEmpty(plain) ? "" : CryptTool.EncryptString(plain, ClientKey ?? "");
        }

        /// <summary>
        /// 用客户端密钥解密；空文字或不是这个密钥加密的文字得到空
        /// </summary>
        public string DeText(string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return "";
            try
            {
                return CryptTool.DecryptString(cipher, ClientKey ?? "");
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
            {
                // Only these two exception kinds become an empty result; other errors propagate.
                // UserInfoDS.Login relies on the empty result to skip users whose key does not
                // fit.
                return "";
            }
        }
    }
}
