/*
 * Encrypts and decrypts text with AES in CBC mode, using a key derived by SHA-256 from key text.
 * The output is Base64 of a fresh IV followed by the ciphertext. The one-argument overloads use
 * the program's built-in key text, so both sides must use the matching overload.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BtcJL.Utility
{
    /// <summary>
    /// 加解密：AES-256-CBC，密钥为密钥文字 UTF-8 的 SHA-256，密文为 Base64(随机 IV + 密文)。
    /// 客户端与替身服务器共用本文件（只引用 System.*）。
    /// </summary>
    public static class CryptTool
    {
        /// <summary>
        /// 程序自己的密钥：客户端与账户服务之间的请求用它加密
        /// </summary>
        private const string OwnKey = "MarketClient.Exchange.2014";

        public static string EncryptString(string text)
        {
            return EncryptString(text, OwnKey);
        }

        public static string EncryptString(string text, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                // A new random IV for each call means the same text encrypts differently every
                // time; the IV is stored in front so decryption can recover it.
                aes.GenerateIV();
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    // PKCS7 padding always adds 1 to 16 bytes: "abc" becomes one 16-byte block, so
                    // the result is 32 bytes, or 44 Base64 characters.
                    byte[] cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] all = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(all);
                }
            }
        }

        public static string DecryptString(string text)
        {
            return DecryptString(text, OwnKey);
        }

        public static string DecryptString(string text, string key)
        {
            byte[] all = Convert.FromBase64String(text);
            // 32 bytes is the 16-byte IV plus the smallest padded block, so shorter input cannot
            // be valid.
            if (all.Length < 32) throw new CryptographicException("cipher text too short");
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(all, 0, iv, 0, 16);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    // A wrong key or altered text usually fails the padding check and throws
                    // CryptographicException.
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(all, 16, all.Length - 16));
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 always yields 32 bytes, which selects AES-256 whatever the length of the
                // key text.
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            }
            return aes;
        }
    }
}
