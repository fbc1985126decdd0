using System;
using System.Security.Cryptography;
using System.Text;

namespace Brarovik
{
    /// <summary>
    /// Body cipher of the web API (WebApi/Client.cs): Rijndael with 128-bit blocks, CBC, PKCS7.
    /// The key and IV strings are taken as UTF-8 bytes, zero-padded or cut to 32 and 16 bytes.
    /// </summary>
    public static class Cipher
    {
        public static byte[] EncryptRJ128Byte(string key, string iv, byte[] data)
        {
            using (var rj = create(key, iv))
            using (var encryptor = rj.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// The reply body is the Base64 text of the ciphered bytes.
        /// </summary>
        public static byte[] DecryptRJ128Byte(string key, string iv, string data)
        {
            var bytes = Convert.FromBase64String(data);
            using (var rj = create(key, iv))
            using (var decryptor = rj.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
        }

        static RijndaelManaged create(string key, string iv)
        {
            return new RijndaelManaged
            {
                BlockSize = 128,
                KeySize = 256,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = fit(key, 32),
                IV = fit(iv, 16),
            };
        }

        static byte[] fit(string text, int length)
        {
            var bytes = new byte[length];
            var src = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(src, bytes, Math.Min(src.Length, length));
            return bytes;
        }
    }
}
