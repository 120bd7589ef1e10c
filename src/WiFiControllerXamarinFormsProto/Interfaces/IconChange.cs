/*
 * Contract for items with a settable selection flag and a read-only current icon.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IIconChange
    {
        bool IsSelected { get; set; }
        string CurrentIcon { get; }
    }
}
