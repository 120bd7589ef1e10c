using System;
using System.Linq;
using RouterStandIn;
using WifiController;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using Xunit;

namespace WiFiController.Tests
{
    // The app's Controller over Router097, against the stand-in router on a free port of 127.0.0.1
    public class ControllerRouterTests : IDisposable
    {
        private readonly StandInRouter router = new StandInRouter();
        private readonly Controller controller;

        public ControllerRouterTests()
        {
            router.Start(0, "s3cret");
            var appData = new AppData();
            appData.RouterDetails.IpAddress = "127.0.0.1:" + router.Port;
            appData.RouterDetails.AdminPassword = "s3cret";
            controller = new Controller(appData, new Router097(appData));
        }

        public void Dispose()
        {
            router.Stop();
        }

        [Fact]
        public void LogsInOnlyWithTheRightPassword()
        {
            Assert.Equal(LoginResultStatus.Success, controller.Login().LoginResultStatus);

            controller.AppData.RouterDetails.AdminPassword = "wrong";
            Assert.Equal(LoginResultStatus.LoginFailMismatch, controller.Login().LoginResultStatus);
        }

        [Fact]
        public void ListsDevicesThenBlocksAndUnblocksOne()
        {
            controller.Login();
            controller.ConnectedDevices();

            Assert.Equal(5, controller.ActiveDevicesCount);
            var tablet = controller.AppData.AllKnownDevices.Single(m => m.DeviceName == "Kids-Tablet");
            Assert.Equal("Samsung Electronics Co.,Ltd", tablet.DeviceManufacturer);

            controller.Restrict(tablet, RestrictMode.Block);
            Assert.Contains(controller.Restrictions(), m => m.Equals(tablet));
            Assert.Equal(RestrictMode.Block, tablet.RestrictMode);

            controller.Restrict(tablet, RestrictMode.Unrestrict);
            Assert.DoesNotContain(controller.Restrictions(), m => m.Equals(tablet));

            controller.Logout();
            Assert.Equal(5, controller.ConnectedDevices().Count);

            controller.BlockAll(true);
            Assert.True(controller.AppData.BlockAllStatus);

        }

        [Fact]
        public void GuestWiFiEventLogAndReboot()
        {
            controller.Login();

            Assert.True(controller.SetGuestWiFi(true));
            Assert.True(controller.ControllerInterface.IsGuestWifiEnabled());
            Assert.True(controller.SetGuestWiFi(false));
            Assert.False(controller.ControllerInterface.IsGuestWifiEnabled());
            Assert.Contains(controller.GetWirelessNetworksCurrent(), m => m.Ssid == "HomeNet-Guest");

            Assert.True(controller.Reboot());
            var log = controller.GetEventLog();
            Assert.Contains(log, row => row.Any(cell => cell.Contains("restart")));
        }
    }
}
