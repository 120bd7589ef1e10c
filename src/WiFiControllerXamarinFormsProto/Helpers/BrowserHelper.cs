/*
 * Opens a URL in the system-preferred browser as a fire-and-forget async void call; any exception,
 * such as one for an invalid URL, is swallowed, so callers cannot await it or observe failure.
 */
using System;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class BrowserHelper
    {
        public static async void BrowserOpenAsync( string url)
        {
            try
            {
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
    }
}
