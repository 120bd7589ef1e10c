/*
 * Declares BriviTixHostsResponse, an internal class with no members.
 */
namespace WifiController.BriviTixSagemcom.Responses
{
    class BriviTixHostsResponse
    {
    }
}
