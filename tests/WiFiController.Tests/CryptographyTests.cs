using System;
using System.Security.Cryptography;
using System.Text;
using WiFiController.Cryptography;
using Xunit;

namespace WiFiController.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void Digests_OfKnownText_AreTheKnownHex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Std.GetMd5Hash("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", SHA256Std.GetSHA256("abc"));
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f",
                Sha.GenerateSHA512String("abc").ToLower());
            // AVM's worked example of the FRITZ!Box challenge response
            Assert.Equal("9e224a41eeefa284df7bb0f26c2913e2", new MD5Fb().hex("1234567z-äbc"));
        }

        [Fact]
        public void ThreeDes_DecryptsWithTheKey()
        {
            const string token = "session-token-0123456789abcdef";
            const string key = "0123456789abcdefghijklmn";
            foreach (bool useHashing in new[] { false, true })
            {
                byte[] keyBytes = useHashing ? MD5.HashData(Encoding.UTF8.GetBytes(key)) : Encoding.UTF8.GetBytes(key);
                byte[] encrypted = Convert.FromBase64String(Des3.ThreeDesEncrypt(token, key, useHashing));
                using (TripleDES tdes = TripleDES.Create())
                {
                    tdes.Key = keyBytes;
                    tdes.Mode = CipherMode.ECB;
                    ICryptoTransform decryptor = tdes.CreateDecryptor();
                    Assert.Equal(token, Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length)));
                }
            }
        }

        [Fact]
        public void Rsa_DecryptsWithThePrivateKey()
        {
            using (RSA key = RSA.Create(2048))
            {
                RSAParameters p = key.ExportParameters(false);
                string n = Convert.ToHexString(p.Modulus);
                string e = Convert.ToHexString(p.Exponent);

                string telus = RSAHelper.RSAEncryptTelus(n, e, "admin pass", 2048);
                Assert.Equal("admin pass", Encoding.UTF8.GetString(key.Decrypt(Convert.FromHexString(telus), RSAEncryptionPadding.Pkcs1)));

                var rsa = new WiFiController.Cryptography.RsaBigInt.RSA();
                rsa.SetPublic(n, e);
                string tpLink = rsa.Encrypt("admin pass");
                Assert.Equal(512, tpLink.Length);
                Assert.Equal("admin pass", Encoding.UTF8.GetString(key.Decrypt(Convert.FromHexString(tpLink), RSAEncryptionPadding.Pkcs1)));
            }
        }
    }
}
