/*
 * Declares BriviTixParentalControlsResponse, an internal class with no members.
 */
namespace WifiController.BriviTixSagemcom.Responses
{
    class BriviTixParentalControlsResponse
    {
    }
}
