/*
 * Asks for a store review: on iOS through the plugin's in-app review prompt, and on every other
 * platform by opening the store review page for the package id given.
 */
using Plugin.StoreReview;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppStoreReview
    {
        public static void RequestAppStoreReviewNow()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                CrossStoreReview.Current.RequestReview(false);
            }
            else
            {
                CrossStoreReview.Current.OpenStoreReviewPage("com.testalpha.ixvevio");
            }
        }
    }
}
