/*
 * Describes a named group of devices with picture paths, a block flag and its own schedule. The
 * default constructor starts with empty lists and an empty schedule. The copy constructor copies
 * the scalar values, shares both device lists with the source and clones the schedule.
 */
using System;
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class DeviceGroups
    {
        /// <summary>
        /// Non-null empty collections let callers add members without null checks.
        /// </summary>
        public DeviceGroups()
        {
            Devices = new List<DeviceDetails>();
            AssignedDevices = new List<string>();
            ScheduleAssigned = new Schedule();
        }

        /// <summary>
        /// deviceGroup must be non-null; the first property read throws otherwise.
        /// </summary>
        public DeviceGroups(DeviceGroups deviceGroup)
        {
            Name = deviceGroup.Name;
            HappyPictureLocation = deviceGroup.HappyPictureLocation;
            SadPictureLocation = deviceGroup.SadPictureLocation;
            Blocked = deviceGroup.Blocked;
            GroupAction = deviceGroup.GroupAction;
            ParentalControl = deviceGroup.ParentalControl;

            // Assigned by reference: adding to either group's list also changes the other group's
            // list.
            AssignedDevices = deviceGroup.AssignedDevices;
            Devices = deviceGroup.Devices;

            // Any exception from cloning the schedule leaves a new empty Schedule instead.
            try
            {
                ScheduleAssigned = new Schedule(deviceGroup.ScheduleAssigned);
            }
            catch (Exception)
            {
                ScheduleAssigned = new Schedule();
            }

            DeviceListExpanded = deviceGroup.DeviceListExpanded;
            ScheduleListExpanded = deviceGroup.ScheduleListExpanded;
            GroupOrder = deviceGroup.GroupOrder;
            IsStockImage = deviceGroup.IsStockImage;
        }

        public string Name { get; set; }
        public string HappyPictureLocation { get; set; }
        public string SadPictureLocation { get; set; }

        public bool Blocked { get; set; }

        public GroupAction GroupAction { get; set; }

        public bool ParentalControl { get; set; }
        
        public int GroupOrder { get; set; } = 100;

        public  List<string> AssignedDevices { get; set; }

        public List<DeviceDetails> Devices { get; set; }

        public Schedule ScheduleAssigned { get; set; }

        public bool DeviceListExpanded { get; set; }

        public bool ScheduleListExpanded { get; set; }
        public bool IsStockImage { get; set; }
    }
}
