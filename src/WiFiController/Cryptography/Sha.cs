using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    public static class Sha
    {
        /// <summary>
        /// SHA-512 of the UTF-8 text as upper-case hex
        /// </summary>
        public static string GenerateSHA512String(string inputString)
        {
            using (SHA512 sha512 = SHA512.Create())
            {
                byte[] hash = sha512.ComputeHash(Encoding.UTF8.GetBytes(inputString));
                StringBuilder result = new StringBuilder();
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("X2"));
                }
                return result.ToString();
            }
        }
    }
}
