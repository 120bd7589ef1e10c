/*
 * Models one network device, identified by its MAC address. Equals and GetHashCode both ignore
 * case through ToUpper, so hashed collections and list searches treat differently cased spellings
 * of one MAC as the same device. DeviceNameDisplayOnly falls back to the router-reported
 * DeviceName while the display name still holds the sentinel. The address getters swap empty
 * values for placeholder text, and the copy constructor reads through those getters and clones the
 * schedule.
 */
using System;
using System.Collections.Generic;
using WiFiControllerMacLookup;

namespace WiFiController.Models.RouterModels
{
    public class DeviceDetails
    {
        /// <summary>
        /// Sentinel compared by value: a display name equal to this text counts as unset. The field
        /// is public, static and writable, so reassigning it changes both later comparisons and the
        /// default given to instances created afterwards.
        /// </summary>
        static public string DisplayNameNeverSet = "Set Display Name";

        private string _deviceIpAddress;
        private string _deviceIpV6Address;

        public string DeviceNameDisplayName { get; set; } = DisplayNameNeverSet;
        public string DeviceNameDisplayNameFromRouter { get; set; } = DisplayNameNeverSet;
       
        public int DeviceOrder { get; set; } = 1000;

        /// <summary>
        /// device must be non-null: a null argument is swallowed by the schedule block, then throws
        /// NullReferenceException at the first plain read below. DeviceIcon is copied as a
        /// reference, so the icon object is shared with the source.
        /// </summary>
        public DeviceDetails(DeviceDetails device)
        {
            // Any exception while cloning the schedule leaves the copy with a new empty Schedule,
            // so the copy ends with a non-null schedule either way.
            try
            {
                ScheduleAssigned = new Schedule(device.ScheduleAssigned);
            }
            catch (Exception)
            {
                ScheduleAssigned = new Schedule();
            }

            DeviceNameDisplayName = device.DeviceNameDisplayName;
            MacAddress = device.MacAddress;
            DeviceName = device.DeviceName;
            DeviceIpAddress = device.DeviceIpAddress;
            DeviceIpV6Address = device.DeviceIpV6Address;
            VmStorageSegment = device.VmStorageSegment;
            DefaultFilterProfile = device.DefaultFilterProfile;
            Vm2Index = device.Vm2Index;
            IndexAdd = device.IndexAdd;
            IndexRemove = device.IndexRemove;
            IndexFirewallRule = device.IndexFirewallRule;
            Blocked = device.Blocked;
            RestrictMode = device.RestrictMode;
            WireType = device.WireType;
            ControllerDevice = device.ControllerDevice;
            Unblockable = device.Unblockable;
            Connected = device.Connected;
            Hide = device.Hide;
            Guest = device.Guest;
            LastSeen = device.LastSeen;
            DeviceManufacturer = device.DeviceManufacturer;
            DeviceIcon = device.DeviceIcon;
            ScheduleAssigned = ScheduleAssigned ?? new Schedule();
            Os = device.Os;
            DeviceKind = device.DeviceKind;
            Priority = device.Priority;
            Killer = device.Killer;
            DeviceOrder = device.DeviceOrder;
            DeviceDetailsAction = device.DeviceDetailsAction;
            RuleId = device.RuleId;
            TimeslotId = device.TimeslotId;
            ReservationType = device.ReservationType;
            DeviceSpeed = device.DeviceSpeed;
        }

        public DeviceDetails()
        {
            ScheduleAssigned = new Schedule();
        }

        /// <summary>
        /// Returns DeviceNameDisplayName unless it still equals the sentinel, else DeviceName,
        /// which may be null. Example: a name set to Lounge is returned as is; a never-set name
        /// yields the router's DeviceName.
        /// </summary>
        public string DeviceNameDisplayOnly
        {
            get
            {
                if (DeviceNameDisplayName != DisplayNameNeverSet)
                {
                    return DeviceNameDisplayName;
                }

                return DeviceName;
            }

        }

        public string MacAddress { get; set; }
        public string DeviceName { get; set; }

        public string DeviceIpAddress
        {
            get
            {
                if (!string.IsNullOrEmpty(_deviceIpAddress))
                {
                    return _deviceIpAddress;
                }

                return "0.0.0.0";
            }

            set
            {
                _deviceIpAddress = value;
            }
        }

        /// <summary>
        /// Same pattern as the IPv4 address, with "offline" as the placeholder for null or empty.
        /// </summary>
        public string DeviceIpV6Address
        {
            get
            {
                if (!string.IsNullOrEmpty(_deviceIpV6Address))
                {
                    return _deviceIpV6Address;
                }

                return "offline";
            }
            set
            {
                _deviceIpV6Address = value;
            }
        }

        public string VmStorageSegment { get; set; }
        public string DefaultFilterProfile { get; set; }
        public int Vm2Index { get; set; }
        public int RuleId { get; set; }
        public int TimeslotId { get; set; }

        public int IndexAdd { get; set; }
        public int IndexRemove { get; set; }
        public string IndexFirewallRule { get; set; }

        public bool Blocked { get; set; }
        public RestrictMode RestrictMode { get; set; }
        public DeviceDetailsAction DeviceDetailsAction { get; set; }
        public WireType WireType { get; set; }
        public bool ControllerDevice { get; set; }
        public bool Unblockable { get; set; }
        public bool Connected { get; set; }
        public bool Hide { get; set; }
        public bool Guest { get; set; }

        public DateTime LastSeen { get; set; }

        public string DeviceManufacturer { get; set; }
        public object DeviceIcon { get; set; }
        public Schedule ScheduleAssigned { get; set; }

        public string Os { get; set; }
        public string DeviceKind { get; set; }
        public string Priority { get; set; }
        public bool Killer { get; set; }

        public string ReservationType { get; set; }
        public int DeviceSpeed { get; set; }

        public static void PrintDevices(List<DeviceDetails> devices)
        {
            foreach (var device in devices)
            {
            }
        }

        /// <summary>
        /// Case-insensitive MAC match: "ab12" equals "AB12". Two devices with null MACs compare
        /// equal; any argument that is not a DeviceDetails returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var device = obj as DeviceDetails;
            if (device == null) return false;
            return string.Equals(MacAddress?.ToUpper(), device.MacAddress?.ToUpper());
        }

        /// <summary>
        /// Exact, case-sensitive comparison; other must be non-null. The class does not implement
        /// IEquatable, so default collection comparers use the override above, not this method.
        /// </summary>
        protected bool Equals(DeviceDetails other)
        {
            return string.Equals(MacAddress, other.MacAddress);
        }

        /// <summary>
        /// Upper-cases like Equals, so devices that compare equal hash alike; a null MAC hashes to
        /// 0. Changing MacAddress while the object sits in a hashed collection makes it unreachable
        /// by lookup.
        /// </summary>
        public override int GetHashCode()
        {
            if (MacAddress == null) return 0;
            return MacAddress.ToUpper().GetHashCode();
        }
    }
}
