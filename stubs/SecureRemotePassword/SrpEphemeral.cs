// Stands in for SrpEphemeral of the SecureRemotePassword NuGet package: the client's a (Secret) and A = g^a mod N (Public), hex.
namespace SecureRemotePassword
{
    public class SrpEphemeral
    {
        public string Public { get; set; }

        public string Secret { get; set; }
    }
}
