using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using WiFiController.Localization.Resources;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerMacLookup;
using Xunit;

namespace WiFiController.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void MacLookupGivesVendorOfKnownPrefixAndEmptyForUnknown()
        {
            var lookup = new MacAddressLookup();

            Assert.Equal("Raspberry Pi Foundation", lookup.LookupMacAddress("b8:27:eb:12:34:56"));
            Assert.Equal("", lookup.LookupMacAddress("02:00:00:12:34:56"));
        }

        [Fact]
        public void MergeAddsNewDeviceAndUpdatesIpOfKnownOne()
        {
            var appData = new AppData();
            var known = new DeviceDetails { MacAddress = "B8:27:EB:00:00:01", DeviceName = "Pi", DeviceIpAddress = "127.0.0.10" };
            appData.AllKnownDevices.Add(known);

            var added = appData.AllKnownDevicesAddAnyNewDevices(new List<DeviceDetails>
            {
                new DeviceDetails { MacAddress = "B8:27:EB:00:00:01", DeviceName = "Other", DeviceIpAddress = "127.0.0.20" },
                new DeviceDetails { MacAddress = "3A:00:00:00:00:02", DeviceIpAddress = "127.0.0.30" }
            });

            Assert.Equal(2, appData.AllKnownDevices.Count);
            Assert.Same(known, appData.AllKnownDevices[0]);
            Assert.Equal("Pi", known.DeviceName);
            Assert.Equal("127.0.0.20", known.DeviceIpAddress);
            Assert.Equal("Raspberry Pi Foundation", known.DeviceManufacturer);
            var fresh = Assert.Single(added);
            Assert.Equal(Common.UnknownDeviceName, fresh.DeviceName);
            Assert.Equal(appData.RandomMacAddress, fresh.DeviceManufacturer);
        }

        [Fact]
        public void SerializeHelpersRoundTripAModel()
        {
            var schedule = new Schedule { Name = "School nights" };

            var json = new Serialize().SerializeObject(schedule);
            Assert.Equal("School nights", new Serialize().DeSerializeObject<Schedule>(json).Name);

            var xml = schedule.SerializeXmlObject();
            var back = (Schedule)new XmlSerializer(typeof(Schedule)).Deserialize(new StringReader(xml));
            Assert.Equal("School nights", back.Name);
        }

        [Fact]
        public void AppResourceGivesTheTextOfAKey()
        {
            AppResource.Culture = CultureInfo.InvariantCulture;

            Assert.Equal("Block all", AppResource.TextBlockAll);
            Assert.Equal("Mon", AppResource.TextDayMondayShort);
        }
    }
}
