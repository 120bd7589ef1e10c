/*
 * Contract that asynchronously supplies a picked image as a stream.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    using System.IO;
    using System.Threading.Tasks;

    public interface IPicturePicker
    {
        Task<Stream> GetImageStreamAsync();
    }
}
