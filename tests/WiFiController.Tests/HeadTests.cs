using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using WifiController;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xunit;

// the app keeps its state in statics and runs posted work on one main-thread queue: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WiFiController.Tests
{
    public class HeadTests : IDisposable
    {
        readonly Phone phone = new Phone();

        public void Dispose()
        {
            phone.Dispose();
        }

        [Fact]
        public void FirstStartShowsEulaThenGatewayPageWhereAnEmptyAddressIsNotDetected()
        {
            phone.Start();
            phone.See("==== Terms & Privacy Policy Agreement");
            foreach (string document in new[] { "(Terms and conditions)", "(Privacy policy)", "(Before you use" })
            {
                phone.Tap(document);
                phone.Command("back");
            }
            phone.Tap("(Accept and continue)");
            phone.See("==== Router Setup");
            phone.See($"entry: \"127.0.0.1:{phone.Router.Port}\"");

            phone.Command($"type {phone.Number("entry:")} ");
            phone.Tap("(Find Router)");
            phone.See("==== " + WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed);
        }

        [Fact]
        public void Router097LandingPageIsDetectedThroughTheCloudAndGetsItsController()
        {
            phone.Start(eulaAccepted: true);
            phone.See("==== Router Setup");
            phone.Tap("(Find Router)");

            phone.Until(() => App.Controller != null);
            Assert.Equal(RouterTypeCode.Router097, App.RouterResponse.RouterDetectionResponse.RouterTypeCode);
            Assert.IsType<Router097>(App._controllerInterface);
        }

        [Fact]
        public void UnknownLandingPageLeavesTheRouterNotDetected()
        {
            using (var landingPage = new HttpListener())
            {
                int port = Phone.FreePort();
                landingPage.Prefixes.Add($"http://127.0.0.1:{port}/");
                landingPage.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = landingPage.GetContext();
                            byte[] page = Encoding.UTF8.GetBytes("<html><head><title>Some other router</title></head><body>Welcome</body></html>");
                            context.Response.OutputStream.Write(page, 0, page.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();

                phone.Start($"127.0.0.1:{port}", eulaAccepted: true);
                phone.See("==== Router Setup");
                phone.Tap("(Find Router)");

                phone.See("==== " + WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed);
                Assert.Equal(RouterTypeCode.Unknown, App.RouterResponse.RouterDetectionResponse.RouterTypeCode);
                Assert.Null(App.Controller);
            }
        }

        [Fact]
        public void RouterLostAfterSetupOffersItsWebPageOverHttpOrHttps()
        {
            phone.LogIn();
            phone.Router.Stop();
            SecureStorage.Remove(AppPreferencies.ROUTER_RESPONSE);
            phone.Start(keepData: true);
            phone.See("==== " + WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed);
            phone.Tap("(This is my WIFI I setup");
            string router = $"127.0.0.1:{phone.Router.Port}/";
            phone.Tap("(My Router Web Interface (HTTP))");
            phone.Until(() => Browser.Opened.Last().ToString() == "http://" + router);
            phone.Tap("(My Router Web Interface (HTTPS))");
            phone.Until(() => Browser.Opened.Last().ToString() == "https://" + router);
        }

        [Fact]
        public void StoreBuildsDisabledGuestSwitchTakesNoToggle()
        {
            phone.LogIn(storeBuild: true);
            phone.Toggle("switch: off (disabled)");
            Assert.Contains("switch: off (disabled)", phone.Head.Render());
            Assert.False(App.Controller.ControllerInterface.IsGuestWifiEnabled());
        }

        [Fact]
        public void AlwaysAllowedTickShowsOnTheTappedRowWhoseNumberStays()
        {
            phone.LogIn();
            phone.Command("tab 4");
            phone.Tap("Always allowed");
            int kidsTablet = phone.Number("Kids-Tablet");
            phone.Command($"tap {kidsTablet}");
            phone.See("image: iconAlwaysAllowed.png");
            Assert.Equal(kidsTablet, phone.Number("image: iconAlwaysAllowed.png"));
        }

        [Fact]
        public void StockProfilePictureTakesThePersonBackToTheProfile()
        {
            phone.LogIn();
            phone.Command("tab 3");
            phone.Tap("toolbar: Add");
            phone.Tap("Profile Picture");
            phone.Tap("(Pick Photo (stock image library))");
            phone.Tap("image: profileImageAstronaut.png");
            phone.See("==== Editing Profile");
            phone.See("image: profileImageAstronaut.png");
        }
    }
}
