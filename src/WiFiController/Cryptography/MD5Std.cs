using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    public static class MD5Std
    {
        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sBuilder = new StringBuilder();
                foreach (byte b in data)
                {
                    sBuilder.Append(b.ToString("x2"));
                }
                return sBuilder.ToString();
            }
        }
    }
}
