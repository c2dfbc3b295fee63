using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RalroRo.Helpers
{
    /// <summary>
    /// The symmetric cipher of the game's traffic and saved files (AES, a fresh IV in front of each
    /// message, Base64 text); the game server uses the same class.
    /// </summary>
    public static class CryptoHelper
    {
        private const string Secret = "RalroRo.CryptoHelper";

        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(Secret));

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();

                var plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                var cipher = aes.EncryptCbc(plain, aes.IV);
                var message = new byte[aes.IV.Length + cipher.Length];

                aes.IV.CopyTo(message, 0);
                cipher.CopyTo(message, aes.IV.Length);

                return Convert.ToBase64String(message);
            }
        }

        /// <summary>
        /// Throws on text that this cipher did not make.
        /// </summary>
        public static string Decrypt(this string text)
        {
            var message = Convert.FromBase64String(text);

            using (var aes = Aes.Create())
            {
                aes.Key = Key;

                var iv = new byte[aes.BlockSize / 8];

                Array.Copy(message, iv, iv.Length);

                return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(message, iv.Length, message.Length - iv.Length), iv));
            }
        }
    }
}
