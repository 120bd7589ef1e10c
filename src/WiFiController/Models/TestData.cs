/*
 * Fills an AppData with a fixed set of sample devices. LoadTestData runs its steps in a fixed
 * order, and AddDevices assigns the list built by PopulateDevices to AllKnownDevices.
 * PopulateDevices creates seventeen new DeviceDetails on each call, each with its own display
 * name, an empty icon string and a fresh Schedule, so callers can change them without affecting a
 * later load.
 */
using System.Collections.Generic;
using WiFiController.Models.RouterModels;

namespace WiFiController.Models
{
    public class TestData
    {
        public TestData()
        {
        }

        public static void RemoveTestData(AppData appData)
        {

        }

        /// <summary>
        /// appData must be non-null, as AddDevices assigns through it first.
        /// </summary>
        public static void LoadTestData(AppData appData)
        {
            AddDevices(appData);
            AddDeviceGroups(appData);
            AddSchedules(appData);
            AssignDevivcesToSchedules(appData);
        }

        /// <summary>
        /// Builds a new list on each call. Every entry sets DeviceNameDisplayName to text other
        /// than the sentinel, so DeviceNameDisplayOnly shows that name rather than DeviceName.
        /// Unset fields keep defaults: LastSeen is DateTime.MinValue and DeviceIpV6Address reads
        /// "offline".
        /// </summary>
        static List<DeviceDetails> PopulateDevices()
        {
            // First entry: DeviceOrder 7, blocked and wired. Entries one to seven are blocked; the
            // remaining ten are not.
            var HueLight = new DeviceDetails()
            {
                DeviceNameDisplayName = "House Lights",
                MacAddress = "001788a64df4",
                DeviceName = "Philips-hue",
                DeviceIpAddress = "192.168.0.10",
                DeviceOrder = 7,
                DeviceIcon = "",
                DeviceManufacturer = "Philips Lighting BV",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 1, the lowest in the set, so an ascending sort by order puts this entry
            // first.
            var SamPs4 = new DeviceDetails()
            {
                DeviceNameDisplayName = "Sams Playstation 4",
                MacAddress = "045d4bda3622",
                DeviceName = "PS4",
                DeviceIpAddress = "192.168.0.28",
                DeviceOrder = 1,
                DeviceIcon = "",
                DeviceManufacturer = "Sony",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // Sorting ascending gives orders 1, 2 and 3 as entries two, six and this third one.
            var LounchPs3 = new DeviceDetails()
            {
                DeviceNameDisplayName = "Playstation 3",
                MacAddress = "045d4b102024",
                DeviceName = "PS3",
                DeviceIpAddress = "192.168.0.31",
                DeviceOrder = 3,
                DeviceIcon = "",
                DeviceManufacturer = "Sony",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 4, shared with the seventh entry; OrderBy is stable, so this entry stays
            // ahead of it.
            var RobinTivo = new DeviceDetails()
            {
                DeviceNameDisplayName = "Robins TIVO",
                MacAddress = "f88b37e21aba",
                DeviceName = "TIVO-C68000022E3EC6A",
                DeviceIpAddress = "192.168.0.32",
                DeviceOrder = 4,
                DeviceIcon = "",
                DeviceManufacturer = "Arris Inc.",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 8 and the same IP address as the next entry; Equals uses only
            // MacAddress, so the two stay distinct devices.
            var ChrisTivo = new DeviceDetails()
            {
                DeviceNameDisplayName = "House TIVO",
                MacAddress = "f88b37e21eba",
                DeviceName = "TIVO-C68000022E3AA6A",
                DeviceIpAddress = "192.168.0.65",
                DeviceOrder = 8,
                DeviceIcon = "",
                DeviceManufacturer = "Arris Inc.",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 2; its IP address repeats the previous entry's.
            var SamsSwitch = new DeviceDetails()
            {
                DeviceNameDisplayName = "Sams Nintendo Switch",
                MacAddress = "0403d6536622",
                DeviceName = "04:03:D6:54:6B:28",
                DeviceIpAddress = "192.168.0.65",
                DeviceOrder = 2,
                DeviceIcon = "",
                DeviceManufacturer = "Nintendo Co.,Ltd",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // Last blocked entry, with DeviceOrder 4 again.
            var CaseysSwitch = new DeviceDetails()
            {
                DeviceNameDisplayName = "Caseys Nintendo Switch",
                MacAddress = "0403d6536624",
                DeviceName = "04:03:D6:52:A3:24",
                DeviceIpAddress = "192.168.0.71",
                DeviceOrder = 4,
                DeviceIcon = "",
                DeviceManufacturer = "Nintendo Co.,Ltd",
                Blocked = true,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // Only entry with Unblockable set to true; it is not blocked.
            var HiveTerm = new DeviceDetails()
            {
                DeviceNameDisplayName = "House Hive thermostat",
                MacAddress = "00d02db342b5",
                DeviceName = "GatewayB3234B",
                DeviceIpAddress = "192.168.0.81",
                DeviceOrder = 5,
                DeviceIcon = "",
                DeviceManufacturer = "Hive",
                Blocked = false,
                Connected = true,
                Unblockable = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
            // Only entry with Connected false, so a filter on Connected yields sixteen devices.
            var HpPrinter = new DeviceDetails()
            {
                DeviceNameDisplayName = "House HP Printer",
                MacAddress = "445434234566",
                DeviceName = "HP LaserJet",
                DeviceIpAddress = "192.168.0.84",
                DeviceOrder = 6,
                DeviceIcon = "",
                DeviceManufacturer = "Hewlett Packard",
                Blocked = false,
                Connected = false,
                Unblockable = false,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
            
            // DeviceOrder 7, matching the first entry; wired and not blocked.
            var LoungeLgTv = new DeviceDetails()
            {
                DeviceNameDisplayName = "House TV",
                MacAddress = "045d4b102026",
                DeviceName = "Unknwon",
                DeviceIpAddress = "192.168.0.15",
                DeviceOrder = 7,
                DeviceIcon = "",
                DeviceManufacturer = "Sony Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
            
            // Shares its IP address with the next entry but has a different MAC, so the two are
            // not equal.
            var DemosMacBook = new DeviceDetails()
            {
                DeviceNameDisplayName = "MacBook Pro",
                MacAddress = "406c8f443422",
                DeviceName = "MacBookPro",
                DeviceIpAddress = "192.168.0.86",
                DeviceOrder = 8,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 9; wired, connected and not blocked.
            var DemosIpod = new DeviceDetails()
            {
                DeviceNameDisplayName = "House Music",
                MacAddress = "406c8f448428",
                DeviceName = "pat's iPod",
                DeviceIpAddress = "192.168.0.86",
                DeviceOrder = 9,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // Highest DeviceOrder, 10; Unblockable is not set here, so it stays false.
            var DemosDesktopUnblockable = new DeviceDetails()
            {
                DeviceNameDisplayName = "Mac Mini",
                MacAddress = "406c8f443424",
                DeviceName = "MacMini",
                DeviceIpAddress = "192.168.0.88",
                DeviceOrder = 10,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wired,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 8, the third entry with that value.
            var DemosIphone = new DeviceDetails()
            {
                DeviceNameDisplayName = "Robins Skool iPad",
                MacAddress = "406c8f443466",
                DeviceName = "robinsmith12040392",
                DeviceIpAddress = "192.168.0.48",
                DeviceOrder = 8,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // Same MacAddress as the next entry, so the two are equal under DeviceDetails.Equals:
            // IndexOf on the next entry returns 14, and Distinct over the list keeps sixteen
            // items, dropping the later one. Its IP address repeats the fourth entry's.
            var RobinIphone = new DeviceDetails()
            {
                DeviceNameDisplayName = "Robins iPhone",
                MacAddress = "406c8f443412",
                DeviceName = "robin's iPhone",
                DeviceIpAddress = "192.168.0.32",
                DeviceOrder = 7,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // Its hash code matches the previous entry's too, since GetHashCode upper-cases the
            // same MAC text.
            var SamIphone = new DeviceDetails()
            {
                DeviceNameDisplayName = "Sams iPhone",
                MacAddress = "406c8f443412",
                DeviceName = "sam's iPhone",
                DeviceIpAddress = "192.168.0.29",
                DeviceOrder = 7,
                DeviceIcon = "",
                DeviceManufacturer = "Apple Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // DeviceOrder 5, shared with the eighth entry; wireless and not blocked.
            var CaseyFireHd = new DeviceDetails()
            {
                DeviceNameDisplayName = "Casey's FireHD",
                MacAddress = "4cefc0071212",
                DeviceName = "Unknown",
                DeviceIpAddress = "192.168.0.27",
                DeviceOrder = 5,
                DeviceIcon = "",
                DeviceManufacturer = "Amazon Technologies Inc.",
                Blocked = false,
                Connected = true,
                WireType = WireType.Wireless,
                ScheduleAssigned = new Schedule()
            };
    
            // List order fixes tie-breaking for stable sorts: the four entries with order 7, the
            // first, tenth, fifteenth and sixteenth, keep that sequence. Seven entries are wired
            // and ten wireless.
            var devices = new List<DeviceDetails>
            {
                HueLight,
                SamPs4,
                LounchPs3,
                RobinTivo,
                ChrisTivo,
                SamsSwitch,
                CaseysSwitch,
                HiveTerm,
                HpPrinter,
                LoungeLgTv,
                DemosMacBook,
                DemosIpod,
                DemosDesktopUnblockable,
                DemosIphone,
                RobinIphone,
                SamIphone,
                CaseyFireHd,
            };
    
            return devices;
        }

        static void AddDevices(AppData appData)
        {
            // Each call hands over a newly built list of new device objects.
            appData.AllKnownDevices = PopulateDevices();
        }

        static void RemoveDevices()
        {
        }

        static void AddDeviceGroups(AppData appData)
        {

        }

        static void AddSchedules(AppData appData)
        {
        }

        static void AssignDevivcesToSchedules(AppData appData)
        {
        }
    }
}
