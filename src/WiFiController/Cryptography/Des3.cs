using System;
using System.Security.Cryptography;
using System.Text;

namespace WiFiController.Cryptography
{
    public static class Des3
    {
        /// <summary>
        /// 3DES (ECB, PKCS7) of the UTF-8 text, base64. The key is its UTF-8 bytes (16 or 24), or their MD5 when useHashing
        /// </summary>
        public static string ThreeDesEncrypt(string toEncrypt, string key, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
            if (useHashing)
            {
                using (MD5 md5 = MD5.Create())
                {
                    keyArray = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                }
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(key);
            }
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform cTransform = tdes.CreateEncryptor())
                {
                    byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                    return Convert.ToBase64String(resultArray, 0, resultArray.Length);
                }
            }
        }
    }
}
