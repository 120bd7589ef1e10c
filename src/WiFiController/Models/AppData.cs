/*
 * Holds the controller's in-memory model: known devices, user groups, schedules, router settings,
 * blacklisted URLs, access-extension tickets and bitrate stats. Scan results enter through
 * AllKnownDevicesAddAnyNewDevices, which appends unseen devices and then fills in manufacturers by
 * MAC lookup. Groups store device MAC strings rather than device objects, and GetAllKnownDevices
 * resolves them back against AllKnownDevices with a case-insensitive match. When a schedule
 * changes, SyncScheduleUpdate gives every group and device holding that schedule Id a new Schedule
 * built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerMacLookup;

namespace WiFiController.Models
{
    public class AppData
    {
        // This is the MacAddrssDisplay for random mac addresses
        public string RandomMacAddress { get; } = "Random MAC Address?";

        public bool BlockAllStatus { get; set; }

        public List<DeviceDetails> AllKnownDevices { get; set; }
        public List<DeviceGroups> UsersGroups { get; set; }

        public List<Schedule> Schedules { get; set; }

        public RouterDetails RouterDetails { get; set; }

        public List<UrlService> AllKnownBlackListUrls { get; set; }

        public List<string> TimedAccessExtensionTickets { get; set; }

        public NetStatsBitrate NetStatsBitrate { get; set; }

        private MacAddressLookup MacAddressLookup { get; set; }

        /// <summary>
        /// Every collection starts non-null, so the members below use them without null checks; the
        /// URL blacklist starts from the well-known list rather than empty.
        /// </summary>
        public AppData()
        {
            AllKnownDevices = new List<DeviceDetails>();
            UsersGroups = new List<DeviceGroups>();
            Schedules = new List<Schedule>();
            RouterDetails = new RouterDetails();
            MacAddressLookup = new MacAddressLookup();
            AllKnownBlackListUrls = WellKnownBlackListSites.GetWellKnownList();
            TimedAccessExtensionTickets = new List<string>();
            NetStatsBitrate = new NetStatsBitrate();
        }

        /// <summary>
        /// Returns only the devices appended by this call. The scanned objects themselves are
        /// stored, so defaults set here (Unblockable, placeholder name) also show in the caller's
        /// list. A null scan returns an empty list before the manufacturer pass runs.
        /// </summary>
        public List<DeviceDetails> AllKnownDevicesAddAnyNewDevices(List<DeviceDetails> scannedDevices, bool updateExistingIp = true)
        {
            if (scannedDevices == null)
            {
                return new List<DeviceDetails>();
            }

            var newDevices = new List<DeviceDetails>();

            // Attempt to add any new devices which have been discovered
            for (var idx = 0; idx < scannedDevices.Count; idx++)
            {
                if (!AllKnownDevices.Contains(scannedDevices[idx]))
                {
                    if (RouterBlockingMode.FirewallRules == RouterDetails.BlockingMode)
                    {
                        // Mark it as unblockable, as its not yet assigned to a group.
                        scannedDevices[idx].Unblockable = true;
                    }

                    // Gives new devices a non-null name, so code that calls string methods on
                    // DeviceName, such as the name matching in AppDataHelper, does not receive
                    // null.
                    if (string.IsNullOrEmpty(scannedDevices[idx].DeviceName))
                    {
                        scannedDevices[idx].DeviceName = Common.UnknownDeviceName;
                    }

                    AllKnownDevices.Add(scannedDevices[idx]);
                    newDevices.Add(scannedDevices[idx]);
                }
                else
                {
                    // Its already known as a device, but we need to update the IP Address, because
                    // it might have been picked up from the routers ARP table and unknown at the time of adding
                    // to our list of devices

                    var knownDeviceIdx = AllKnownDevices.FindIndex(m => m.MacAddress == scannedDevices[idx].MacAddress);
                    // Covers a device that counted as known above while no stored entry has the
                    // identical MAC string; then nothing is updated.
                    if (knownDeviceIdx >= 0)
                    {
                        // A null or empty scanned IP never overwrites a stored one, and
                        // updateExistingIp false leaves every stored IP untouched.
                        if( updateExistingIp && 
                            !string.IsNullOrEmpty(scannedDevices[idx].DeviceIpAddress) )
                        {
                            AllKnownDevices[knownDeviceIdx].DeviceIpAddress = scannedDevices[idx].DeviceIpAddress;
                        }
                    }
                }
            }

            // Mac Address to Manufacturer lookups
            for (var idx = 0; idx < AllKnownDevices.Count; idx++)
            {
                // This pass covers all known devices, not just new ones, so older entries with an
                // empty manufacturer are retried too. Lookups use the MAC as formatted by
                // Common.MacAddressDisplay.
                if (string.IsNullOrEmpty(AllKnownDevices[idx].DeviceManufacturer))
                {
                    AllKnownDevices[idx].DeviceManufacturer = MacAddressLookup.LookupMacAddress(Common.MacAddressDisplay(AllKnownDevices[idx].MacAddress));
                    if( string.IsNullOrEmpty(AllKnownDevices[idx].DeviceManufacturer) )
                    {
                        // This must be a new random mac address generate by android or ios.
                        AllKnownDevices[idx].DeviceManufacturer = RandomMacAddress;
                    }
                }
                else if( AllKnownDevices[idx].DeviceManufacturer == RandomMacAddress )
                {
                    // Continue to look this up every time we're synced. Because we need dynamic Macs to update if they're registered (Google Home Max for example)

                    var lookupResult = MacAddressLookup.LookupMacAddress(Common.MacAddressDisplay(AllKnownDevices[idx].MacAddress));
                    // An empty result keeps the marker, so the device is tried again on the next
                    // merge.
                    if (!string.IsNullOrEmpty(lookupResult))
                    {
                        AllKnownDevices[idx].DeviceManufacturer = lookupResult;
                    }
                }
            }

            return newDevices;
        }

        /// <summary>
        /// Names match exactly and case-sensitively; an existing name is ignored, so this overload
        /// never adds a duplicate.
        /// </summary>
        public void GroupAdd(string groupName)
        {
            if (UsersGroups.Any(item => item.Name == groupName))
            {
                return;
            }
            var group = new DeviceGroups { Name = groupName };
            UsersGroups.Add(group);
        }

        /// <summary>
        /// Adds the object with no name check; the methods below that take a group name then act on
        /// the first group with that name, except GroupDelete, which removes them all.
        /// </summary>
        public void GroupAdd(DeviceGroups group)
        {
            UsersGroups.Add(group);
        }

        /// <summary>
        /// FindAll builds a separate list first, since removing from UsersGroups while enumerating
        /// it would throw.
        /// </summary>
        public void GroupDelete(string groupName)
        {
            var param1 = UsersGroups.FindAll(item => item.Name == groupName);
            foreach (var item in param1)
                UsersGroups.Remove(item);
        }

        /// <summary>
        /// Stores only the device's MAC, in the first group with this name; an unknown name does
        /// nothing.
        /// </summary>
        public void GroupAddDevice(string groupName, DeviceDetails deviceDetails)
        {
            if (UsersGroups.Any(item => item.Name == groupName))
            {
                var idx = UsersGroups.FindIndex(m => m.Name == groupName);
                UsersGroups[idx].AssignedDevices.Add(deviceDetails.MacAddress);
            }
        }

        public void GroupRemoveDevice(string groupName, string deviceMAcAddress)
        {
            if (UsersGroups.Any(item => item.Name == groupName))
            {
                var idx = UsersGroups.FindIndex(m => m.Name == groupName);
                UsersGroups[idx].AssignedDevices.Remove(deviceMAcAddress);
            }
        }

        public void GroupsRemoveDevice(string deviceMAcAddress)
        {
            for (var idx = 0; idx < UsersGroups.Count; idx++)
            {
                UsersGroups[idx].AssignedDevices.Remove(deviceMAcAddress);
            }
        }

        /// <summary>
        /// Unmatched MACs are dropped, then a mode is returned only if all remaining devices share
        /// it: Block plus Schedule gives Mixed, all Schedule gives Schedule. A group with no
        /// resolvable devices returns Block, because All is true on an empty sequence. An unknown
        /// group throws.
        /// </summary>
        public RestrictMode GroupGetOverallRestrictMode(string groupName)
        {
            var idx = UsersGroups.FindIndex(m => m.Name == groupName);
            if (idx >= 0)
            {
                var assignedDeviceMacs = UsersGroups[idx].AssignedDevices;
                var availableDevices = GetAllKnownDevices(assignedDeviceMacs);
                if (availableDevices.All(m => m.RestrictMode == RestrictMode.Block))
                {
                    return RestrictMode.Block;
                }

                if (availableDevices.All(m => m.RestrictMode == RestrictMode.Schedule))
                {
                    return RestrictMode.Schedule;
                }

                if (availableDevices.All(m => m.RestrictMode == RestrictMode.Unrestrict))
                {
                    return RestrictMode.Unrestrict;
                }

                return RestrictMode.Mixed;
            }

            throw new Exception("GroupGetOverallRestrictMode Group " + groupName + " does not exist");
        }

        /// <summary>
        /// Both sides are upper-cased, so MAC case does not matter. Output follows the order of the
        /// given MACs; unknown MACs are skipped, and when two stored devices share a MAC only the
        /// first is returned.
        /// </summary>
        public List<DeviceDetails> GetAllKnownDevices(List<string> assignedMacAddrrsses)
        {
            if (assignedMacAddrrsses == null)
            {
                return new List<DeviceDetails>();
            }

            var output = new List<DeviceDetails>();
            foreach (var deviceMacAddress in assignedMacAddrrsses)
            {
                var idx = AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == deviceMacAddress.ToUpper());

                if (idx >= 0)
                {
                    output.Add(AllKnownDevices[idx]);
                }
            }
            return output;
        }

        /// <summary>
        /// The lambdas read ScheduleAssigned.Id, so every group and device is expected to have a
        /// non-null ScheduleAssigned. Each match receives its own new Schedule object.
        /// </summary>
        public void SyncScheduleUpdate(Schedule schedule)
        {
            // Make sure any groups referencing this schedule get reloaded.

            var groupsToUpdate = UsersGroups.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            foreach (var group in groupsToUpdate)
            {
                // Re-finding by name writes into the list slot; with duplicate names this always
                // reaches the first group of that name.
                var idx = UsersGroups.FindIndex(m => m.Name == group.Name);
                UsersGroups[idx].ScheduleAssigned = new Schedule(schedule);
            }

            // Also reload any device refrences to this schedule.
            var devicesToUpdate = AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == schedule.Id);
            foreach (var device in devicesToUpdate)
            {
                var idx = AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
                AllKnownDevices[idx].ScheduleAssigned = new Schedule(schedule);
            }
        }

        /// <summary>
        /// Reads Blocked from the stored entry, not from the argument; a device missing from
        /// AllKnownDevices counts as not blocked.
        /// </summary>
        public bool IsDeviceBlocked(DeviceDetails device)
        {
            var idx = AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == device.MacAddress.ToUpper());
            if (idx < 0)
                return false;

            return AllKnownDevices[idx].Blocked;
        }

        /// <summary>
        /// Returns the lowest Id from 0 to 9999 that no schedule uses: with Ids 0, 1 and 3 taken it
        /// returns 2. Each candidate rescans Schedules, and -1 means all 10000 are taken.
        /// </summary>
        public int ScheduleGenerateNewId()
        {
            for (var idx = 0; idx < 10000; idx++)
            {
                var isIdxUnused = Schedules.Any(m => m.Id == idx);
                if (!isIdxUnused)
                {
                    return idx;
                }
            }

            // Failed
            return -1;
        }
    }
}
