using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    /// <summary>
    /// FRITZ!Box challenge response: MD5 of the UTF-16LE text
    /// </summary>
    public class MD5Fb
    {
        public string hex(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] data = md5.ComputeHash(Encoding.Unicode.GetBytes(text));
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
