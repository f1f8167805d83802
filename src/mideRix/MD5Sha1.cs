using System.Security.Cryptography;
using System.Text;

namespace mideRix
{
    public static class MD5Sha1
    {
        /// <summary>
        /// MD5 of the text's UTF-8 bytes as uppercase hex.
        /// </summary>
        public static string GetMD5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }
    }
}
