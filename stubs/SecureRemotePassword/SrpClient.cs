// Stands in for SrpClient of the SecureRemotePassword NuGet package: the client side of SRP-6a, all values hex strings.
//   x = H(s | H(I ":" P)), v = g^x, A = g^a, k = H(N | pad(g)), u = H(pad(A) | pad(B)),
//   S = (B - k g^x)^(a + u x), K = H(pad(S)), M1 = H(H(N) xor H(g) | H(I) | s | pad(A) | B | K)   (mod N throughout)
using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace SecureRemotePassword
{
    public class SrpClient
    {
        private readonly SrpParameters parameters;

        public SrpClient(SrpParameters parameters)
        {
            this.parameters = parameters;
        }

        public string GenerateSalt()
        {
            return ToHex(RandomNumberGenerator.GetBytes(HashSizeBytes()));
        }

        public string DerivePrivateKey(string salt, string userName, string password)
        {
            return ToHex(Hash(FromHex(salt), Hash(Encoding.UTF8.GetBytes(userName + ":" + password))));
        }

        public string DeriveVerifier(string privateKey)
        {
            return ToHex(Pad(BigInteger.ModPow(G(), ToInt(FromHex(privateKey)), N())));
        }

        public SrpEphemeral GenerateEphemeral()
        {
            byte[] a = RandomNumberGenerator.GetBytes(HashSizeBytes());
            return new SrpEphemeral
            {
                Secret = ToHex(a),
                Public = ToHex(Pad(BigInteger.ModPow(G(), ToInt(a), N()))),
            };
        }

        public SrpSession DeriveSession(string clientSecretEphemeral, string serverPublicEphemeral, string salt, string userName, string privateKey)
        {
            BigInteger N = this.N();
            BigInteger g = G();
            BigInteger a = ToInt(FromHex(clientSecretEphemeral));
            BigInteger x = ToInt(FromHex(privateKey));
            byte[] B = FromHex(serverPublicEphemeral);
            byte[] A = Pad(BigInteger.ModPow(g, a, N));

            BigInteger k = ToInt(Hash(parameters.Prime, Pad(parameters.Generator)));
            BigInteger u = ToInt(Hash(A, Pad(B)));
            BigInteger baseValue = ((ToInt(B) - k * BigInteger.ModPow(g, x, N)) % N + N) % N;
            BigInteger S = BigInteger.ModPow(baseValue, a + u * x, N);
            byte[] K = Hash(Pad(S));

            byte[] hashNXorG = Hash(parameters.Prime);
            byte[] hashG = Hash(parameters.Generator);
            for (int i = 0; i < hashNXorG.Length; i++)
            {
                hashNXorG[i] ^= hashG[i];
            }
            byte[] M = Hash(hashNXorG, Hash(Encoding.UTF8.GetBytes(userName)), FromHex(salt), A, B, K);
            return new SrpSession { Proof = ToHex(M) };
        }

        internal static byte[] FromHex(string hex)
        {
            return Convert.FromHexString(hex.Length % 2 == 0 ? hex : "0" + hex);
        }

        private static string ToHex(byte[] bytes)
        {
            return Convert.ToHexStringLower(bytes);
        }

        private static BigInteger ToInt(byte[] bytes)
        {
            return new BigInteger(bytes, true, true);
        }

        private BigInteger N()
        {
            return ToInt(parameters.Prime);
        }

        private BigInteger G()
        {
            return ToInt(parameters.Generator);
        }

        private int HashSizeBytes()
        {
            using (HashAlgorithm hasher = parameters.Hasher())
            {
                return hasher.HashSize / 8;
            }
        }

        private byte[] Hash(params byte[][] values)
        {
            using (HashAlgorithm hasher = parameters.Hasher())
            {
                return hasher.ComputeHash(values.SelectMany(value => value).ToArray());
            }
        }

        // left-pads to the length of N
        private byte[] Pad(BigInteger value)
        {
            return Pad(value.ToByteArray(true, true));
        }

        private byte[] Pad(byte[] value)
        {
            byte[] padded = new byte[Math.Max(parameters.Prime.Length, value.Length)];
            value.CopyTo(padded, padded.Length - value.Length);
            return padded;
        }
    }
}
