/*
 * Declares BriviTixRequests, a public class with no members.
 */
namespace WifiController.BriviTixSagemcom.Requests
{
    public class BriviTixRequests
    {
    }
}
