using System;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography.RsaBigInt
{
    /// <summary>
    /// The public-key half of the jsbn RSAKey the router's login page uses: setPublic(n, e) in hex,
    /// encrypt(text) = PKCS#1 v1.5 type 2 padding of the UTF-8 text, then c = m^e mod n as hex
    /// </summary>
    public class RSA
    {
        private BigInteger n;
        private BigInteger e;

        public void SetPublic(string N, string E)
        {
            n = BigInteger.Parse("0" + N, NumberStyles.HexNumber);
            e = BigInteger.Parse("0" + E, NumberStyles.HexNumber);
        }

        public string Encrypt(string text)
        {
            int k = (int)((n.GetBitLength() + 7) / 8);
            byte[] message = Encoding.UTF8.GetBytes(text);
            // 00 02 <non-zero random> 00 <message>
            byte[] block = new byte[k];
            block[1] = 2;
            for (int i = 2; i < k - message.Length - 1; i++)
            {
                block[i] = (byte)RandomNumberGenerator.GetInt32(1, 256);
            }
            message.CopyTo(block, k - message.Length);
            BigInteger c = BigInteger.ModPow(new BigInteger(block, true, true), e, n);
            return Convert.ToHexString(c.ToByteArray(true, true)).ToLower().PadLeft(k * 2, '0');
        }
    }
}
