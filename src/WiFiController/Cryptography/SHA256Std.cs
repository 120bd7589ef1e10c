using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    public static class SHA256Std
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text as lower-case hex (what the router's JS SHA256() gives)
        /// </summary>
        public static string GetSHA256(string input)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] data = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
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
