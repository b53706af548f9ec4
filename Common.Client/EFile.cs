using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Utils
{
    /// <summary>
    /// AES (CBC, PKCS7) with the key taken from the SHA-256 of the key string and the IV from its
    /// MD5, so decrypting with the same string gives the bytes back.
    /// </summary>
    public class EFile
    {
        public static byte[] AESEncrypt(byte[] data, string key)
        {
            return Transform(data, key, true);
        }

        public static byte[] AESDecrypt(byte[] data, string key)
        {
            return Transform(data, key, false);
        }

        private static byte[] Transform(byte[] data, string key, bool encrypt)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            using (MD5 md5 = MD5.Create())
            {
                aes.Key = sha.ComputeHash(keyBytes);
                aes.IV = md5.ComputeHash(keyBytes);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
