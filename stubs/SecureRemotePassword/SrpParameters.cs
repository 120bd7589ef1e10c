// Stands in for SrpParameters of the SecureRemotePassword NuGet package (client side of SRP-6a):
// the group (large safe prime N, generator g, both hex) and the hash function.
using System;
using System.Security.Cryptography;

namespace SecureRemotePassword
{
    public class SrpParameters
    {
        internal byte[] Prime { get; private set; }

        internal byte[] Generator { get; private set; }

        internal Func<HashAlgorithm> Hasher { get; private set; }

        public static SrpParameters Create<T>(string largeSafePrime, string generator) where T : HashAlgorithm
        {
            return new SrpParameters
            {
                Prime = SrpClient.FromHex(largeSafePrime),
                Generator = SrpClient.FromHex(generator),
                Hasher = () => (HashAlgorithm)CryptoConfig.CreateFromName(typeof(T).Name),
            };
        }
    }
}
