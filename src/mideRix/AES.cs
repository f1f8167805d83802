using System;
using System.Security.Cryptography;
using System.Text;

namespace mideRix
{
    public static class AES
    {
        /// <summary>
        /// Decodes base64 text of a 16-byte IV followed by AES-CBC (PKCS7) cipher bytes;
        /// the AES key is the SHA-256 of the key text's UTF-8 bytes.
        /// </summary>
        public static string Decode(string text, string key)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                var iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                using (var dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
