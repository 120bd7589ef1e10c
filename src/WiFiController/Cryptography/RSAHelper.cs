using System;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    public static class RSAHelper
    {
        /// <summary>
        /// What the Telus login page's RSA.js gives for encryptedString(key, text, RSAAPP.PKCS1Padding):
        /// PKCS#1 v1.5 encryption with the public key (modulus and exponent in hex), lower-case hex
        /// </summary>
        public static string RSAEncryptTelus(string modulusHex, string exponentHex, string plain, int bits = 2048)
        {
            using (RSA rsa = RSA.Create(bits))
            {
                rsa.ImportParameters(new RSAParameters { Modulus = HexToBytes(modulusHex), Exponent = HexToBytes(exponentHex) });
                byte[] encrypted = rsa.Encrypt(Encoding.UTF8.GetBytes(plain), RSAEncryptionPadding.Pkcs1);
                return Convert.ToHexString(encrypted).ToLower();
            }
        }

        private static byte[] HexToBytes(string hex)
        {
            return BigInteger.Parse("0" + hex, NumberStyles.HexNumber).ToByteArray(true, true);
        }
    }
}
