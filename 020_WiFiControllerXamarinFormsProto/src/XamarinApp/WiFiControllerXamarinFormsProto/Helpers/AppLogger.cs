namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppLogger
    {
        public static void LogInfo(string message)
        {
        }
    }
}
