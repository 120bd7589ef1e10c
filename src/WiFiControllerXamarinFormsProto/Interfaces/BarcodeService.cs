/*
 * Contract turning text into an image stream; size defaults to 300 wide, 130 high.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    using System.IO;

    public interface IBarcodeService
    {
        Stream ConvertImageStream(string text, int width = 300, int height = 130);
    }
}
