using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using CloudStandIn;
using Plugin.InAppBilling;
using RouterStandIn;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.ConsoleHead;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace WiFiController.Tests
{
    /// <summary>The app as a user runs it: the console head over the stand-in router and cloud, driven by its own commands.</summary>
    public class Phone : IDisposable
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        public readonly StandInRouter Router = new StandInRouter();
        public readonly StandInCloud Cloud = new StandInCloud();
        public StandInRouter052 FritzBox;
        // one data folder for the test run: the app, like a phone's, takes its folder once per process
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "WiFiControllerTests-" + Environment.ProcessId);
        public TextView Head;

        public Phone()
        {
            Router.Start(0, "admin");
            Cloud.Start(0);
        }

        public void Dispose()
        {
            Router.Stop();
            FritzBox?.Stop();
            Cloud.Stop();
        }

        // the Router052 (FRITZ!Box) stand-in instead of the Router097 one
        public void UseFritzBox()
        {
            Router.Stop();
            FritzBox = new StandInRouter052();
            FritzBox.Start(0, "admin");
        }

        public void Start(string gateway = null, bool eulaAccepted = false, bool storeBuild = false, bool keepData = false)
        {
            App.Controller = null;
            FileSystem.AppDataDirectory = DataFolder;
            foreach (string file in keepData ? new string[0] : Directory.GetFiles(FileSystem.AppDataDirectory))
            {
                File.Delete(file);
            }
            if (eulaAccepted)
            {
                FileHelper.SaveEulaAccepted();
            }
            Head = WiFiControllerXamarinFormsProto.ConsoleHead.Program.StartHead(new HeadSettings { Gateway = gateway ?? $"127.0.0.1:{FritzBox?.Port ?? Router.Port}", Cloud = $"http://127.0.0.1:{Cloud.Port}/", DataFolder = DataFolder, BlockingIap = storeBuild }, TextWriter.Null);
        }

        // from the gateway page through detection and the login page to the main tabs
        public void LogIn(bool storeBuild = false)
        {
            Start(eulaAccepted: true, storeBuild: storeBuild);
            See("==== Router Setup");
            Tap("(Find Router)");
            See("(Login)");
            Type("entry: \"\" (Enter Password)", "admin");
            Tap("(Login)");
            See("tabs: 1) *Home");
        }

        public void See(string text)
        {
            Assert.True(Head.WaitFor(text, Wait), $"not seen: {text}\n{Head.Render()}");
        }

        // the number the text view gave the element on the first line with this text, or the numbered line it stands under
        public int Number(string text)
        {
            string[] lines = Head.Render().Split('\n');
            int at = Array.FindIndex(lines, l => l.Contains(text));
            int numbered = Array.FindLastIndex(lines, Math.Max(at, 0), l => Regex.IsMatch(l, @"\[\d+\]"));
            Assert.True(at >= 0 && numbered >= 0, $"no input: {text}\n{Head.Render()}");
            return int.Parse(Regex.Match(lines[numbered], @"\[(\d+)\]").Groups[1].Value);
        }

        public void Tap(string text) => Head.Execute($"tap {Number(text)}");

        public void Type(string text, string value) => Head.Execute($"type {Number(text)} {value}");

        public void Toggle(string text) => Head.Execute($"toggle {Number(text)}");

        public void Command(string command) => Head.Execute(command);

        // the buttons of a block-devices or people cell stop blinking, in the colours of the device's state
        public void SeeButtons(string name, string pause, string play)
        {
            Until(() => Regex.IsMatch(Head.Render(), $@"{name}\s*\n\s*\[\d+\] image: pauseBtn.png \({pause}\)\s*\n\s*\[\d+\] image: playBtn.png \({play}\)"));
        }

        public void Until(Func<bool> done) => Assert.True(Head.WaitFor(done, Wait), Head.Render());

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    public class JobsTests : IDisposable
    {
        readonly Phone phone = new Phone();

        public void Dispose()
        {
            phone.Dispose();
        }

        DeviceDetails Device(string name) => App.AppData.AllKnownDevices.Single(m => m.DeviceName == name);

        bool IsBlockedOnRouter(string name) => App.Controller.ControllerInterface.Restrictions().Any(m => m.Equals(Device(name)));

        [Fact]
        public void LogInWithWrongThenRightPasswordRunsTheWizardToTheMainTabs()
        {
            phone.Start(eulaAccepted: true);
            phone.See("==== Router Setup");
            phone.Tap("(Find Router)");
            phone.See("(Login)");
            phone.Type("(Enter Password)", "wrong");
            phone.Tap("(Login)");
            phone.See(WiFiController.Localization.Resources.AppResource.TextLoginFail);

            phone.Type("(Enter Password)", "admin");
            phone.Tap("(Login)");
            phone.See("5 Active, 0 Inactive");
            string registered = new HttpClient().GetStringAsync($"http://127.0.0.1:{phone.Cloud.Port}/api/SetupCompleteRegister").Result;
            Assert.Contains("Router097", registered);
        }

        [Fact]
        public void HomeSwitchesGuestWiFiRebootsAndShowsTheRouterLog()
        {
            phone.LogIn();
            phone.Toggle("switch: off");
            phone.Until(() => App.Controller.ControllerInterface.IsGuestWifiEnabled());

            phone.Tap("Router settings");
            phone.See(phone.Router.ModelNumber);
            phone.Tap("Reboot router");
            phone.Command("Reboot");
            phone.Until(() => App.Controller.GetEventLog().Any(row => row.Any(cell => cell.Contains("System restart requested"))));
            phone.Tap("Router Logs");
            phone.See("System restart requested");
            phone.See("Guest network 3 HomeNet-Guest enabled");
        }

        [Fact]
        public void DevicesShowVendorsAndTheDetailSavesNameAndAlwaysAllowed()
        {
            phone.LogIn();
            phone.Command("tab 2");
            phone.See("Raspberry Pi Foundation");
            phone.Tap("Family-PC");
            phone.Type("(Enter Display Name)", "Dads PC");
            phone.Toggle("switch: off");
            phone.Until(() => Device("Family-PC").Unblockable);
            phone.Tap("toolbar: Save");
            phone.See("==== Devices");
            Assert.True(Device("Family-PC").Unblockable);
            Assert.Equal("Dads PC", Device("Family-PC").DeviceNameDisplayName);
        }

        [Fact]
        public void BlockDevicesPageBlocksAndUnblocksOnTheRouter()
        {
            phone.LogIn();
            phone.Command("tab 4");
            phone.Tap("Block devices");
            phone.See("Kids-Tablet");
            phone.Command($"tap {phone.Number("Kids-Tablet") + 1}");
            phone.SeeButtons("Kids-Tablet", "AppRed", "AppGray");
            Assert.True(IsBlockedOnRouter("Kids-Tablet"));
            phone.Command($"tap {phone.Number("Kids-Tablet") + 2}");
            phone.SeeButtons("Kids-Tablet", "AppGray", "AppGreen");
            Assert.False(IsBlockedOnRouter("Kids-Tablet"));
        }

        [Fact]
        public void BlockAllBlocksEveryDeviceButTheAlwaysAllowedOne()
        {
            phone.LogIn();
            phone.Command("tab 4");
            phone.Tap("Always allowed");
            phone.Tap("Family-PC");
            phone.Tap("toolbar: Apply");
            phone.See("Block all devices.");
            phone.Toggle("switch: off");
            phone.Until(() => new[] { "Raspberry-Pi", "Annas-iPhone", "Kids-Tablet", "Chromecast" }.All(IsBlockedOnRouter));
            Assert.False(IsBlockedOnRouter("Family-PC"));

            phone.Toggle("switch: on");
            phone.Until(() => App.AppData.AllKnownDevices.All(m => !IsBlockedOnRouter(m.DeviceName)));
        }

        [Fact]
        public void PeopleAreCreatedWithDevicesBlockedAndDeleted()
        {
            phone.LogIn();
            phone.Command("tab 3");
            phone.Tap("toolbar: Add");
            phone.Type("(Enter Name)", "A");
            phone.Command($"type {phone.Number("(Enter Name)")}");
            phone.Tap("toolbar: Save");
            phone.See("Please set a name");
            phone.Command("OK");
            phone.Type("(Enter Name)", "Anna");
            phone.Tap("Assign(ed) Devices");
            phone.Tap("Annas-iPhone");
            phone.Tap("toolbar: Save");
            phone.Tap("toolbar: Save");
            phone.See("==== People");
            Assert.Contains(Device("Annas-iPhone").MacAddress, App.AppData.UsersGroups.Single(m => m.Name == "Anna").AssignedDevices);

            phone.Command($"tap {phone.Number("image: pauseBtn.png")}");
            phone.SeeButtons("Anna", "AppRed", "AppGray");
            Assert.True(IsBlockedOnRouter("Annas-iPhone"));

            phone.Tap("(tappable)");
            phone.Tap("toolbar: Delete");
            phone.Command("Delete");
            phone.Until(() => App.AppData.UsersGroups.Count == 0);
        }

        [Fact]
        public void SchedulesAreCreatedForADeviceOnTheSchedulePage()
        {
            phone.UseFritzBox();
            phone.LogIn();
            phone.Command("tab 4");
            phone.Tap("Create downtime schedules");
            phone.Tap("toolbar: Add");
            phone.See("==== New Schedule");
            phone.Type("(Enter Schedule Name)", "Homework");
            phone.Command($"toggle {phone.Number("Kids-Tablet") + 1}");
            phone.Tap("toolbar: Save");
            phone.See("==== Schedules");
            string id = phone.FritzBox.Profiles.Single(m => m.Name == "Homework").Id;
            // the new schedule's school nights, 21:00 to 07:00: online Mondays from 7 to 21
            Assert.Equal(new[] { 7, 21 }, phone.FritzBox.Profiles.Single(m => m.Id == id).Periods[0].Single());

            phone.Command("back");
            phone.Tap("Block devices");
            phone.See("scheduleBtn.png");
            phone.Command($"tap {phone.Number("Kids-Tablet") + 1}");
            phone.Until(() => phone.FritzBox.Devices.Single(m => m.Name == "Kids-Tablet").Profile == id);
        }

        [Fact]
        public void BlockAppsPageListsTheKnownServicesAndTakesTheControllersAnswer()
        {
            phone.UseFritzBox();
            phone.LogIn();
            phone.Command("tab 4");
            phone.Tap("Pause or unpause apps");
            phone.See("==== Block Apps");
            phone.Command($"toggle {phone.Number(UrlServiceName.PlayStation.ToString()) + 1}");
            phone.See("switch: on");
            Assert.False(App.AppData.AllKnownBlackListUrls.Single(m => m.Name == UrlServiceName.PlayStation).Enabled);
        }

        [Fact]
        public void WiFiCredentialsAreShownCopiedAndShared()
        {
            phone.LogIn();
            phone.Tap("Credentials");
            phone.Tap("toolbar: Refresh");
            phone.Until(() => App.AppData.RouterDetails.WirelessNetworks.Count == 5);
            phone.See("HomeNet-5G");
            phone.Command("back");
            phone.Tap("Credentials");
            phone.Tap("HomeNet-5G");
            phone.See("blue-river-2417");
            Assert.Equal("blue-river-2417", Clipboard.GetTextAsync().Result);
            phone.Tap("toolbar: Share");
            Assert.Contains("blue-river-2417", Share.Requests.Last().Text);
        }

        [Fact]
        public void SettingsSwitchThemeMaskMacsAndResetTheAppData()
        {
            phone.LogIn();
            phone.Command("tab 5");
            phone.Tap("App Theme");
            phone.Tap("Dark Mode");
            phone.Tap("toolbar: Save");
            phone.See("tabs: 1) *Home");
            var dark = new WiFiControllerXamarinFormsProto.Styles.DarkTheme();
            Assert.Equal(dark["backgroundColor"], Application.Current.Resources["backgroundColor"]);

            phone.Command("tab 5");
            phone.Toggle("switch: off");
            phone.Command("tab 2");
            phone.See("XX:XX:XX:XX:XX:XX");

            phone.Command("tab 5");
            phone.Tap("My Log Entries");
            phone.See("App Started");
            phone.Command("back");
            phone.Tap("App Data");
            phone.Tap("(Reset App Data)");
            phone.Command("Reset All Data");
            phone.See("==== Terms & Privacy Policy Agreement");
            Assert.False(File.Exists(Path.Combine(Phone.DataFolder, "Devices.json")));
        }

        [Fact]
        public void StoreBuildOffersTheProductWhoseBuyTheUnpaidStoreRefuses()
        {
            phone.LogIn(storeBuild: true);
            phone.Command("tab 5");
            phone.Tap("Shop");
            phone.Command($"tap {phone.Number("Pause, Play and toggle Guest WiFi") + 1}");
            phone.See("Purchase Error: PaymentNotAllowed");
            phone.Tap("(Continue)");
            phone.Command("tab 5");
            phone.Tap("Shop");
            phone.Tap("Restore Purchases");
            phone.See("==== In-App Shop");
            Assert.False(App.MyAppIAPInventory.IsRestrictionsPurchased);

            phone.Command("tab 4");
            phone.Tap("Block devices");
            phone.Command($"tap {phone.Number("Kids-Tablet") + 1}");
            phone.Command("wait");
            Assert.False(IsBlockedOnRouter("Kids-Tablet"));
        }
    }
}
