/*
 * Contract that reports the current font scale as a double.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IFontScaleInfo
    {
        double GetFontScale();
    }
}
