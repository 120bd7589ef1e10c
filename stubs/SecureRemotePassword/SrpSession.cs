// Stands in for SrpSession of the SecureRemotePassword NuGet package: the client's proof M1 (hex) sent to the server.
namespace SecureRemotePassword
{
    public class SrpSession
    {
        public string Proof { get; set; }
    }
}
