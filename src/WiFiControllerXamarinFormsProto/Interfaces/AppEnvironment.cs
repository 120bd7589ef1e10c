/*
 * Lists theme choices and a contract to read the operating system theme and react when the theme
 * changes.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public enum AppTheme
    {
        Dark,
        Light,
        Auto
    }

    public interface IAppEnvironment
    {
        AppTheme GetOperatingSystemTheme();
        void OnThemeChanged(AppTheme theme);
    }
}
