/*
 * Fills an AppData with sample devices, schedules and groups. DeviceDetailsMockData joins the
 * output of four device builders. The three builders that take appData also create or reuse a
 * named weekly schedule in appData.Schedules and can attach it to their devices.
 * DeviceGroupsMockData then builds groups whose members are the known devices whose names contain
 * the group name, so the devices must be placed into AllKnownDevices before it runs. Schedules and
 * groups are matched by name before being created, so repeated runs reuse them instead of adding
 * copies; device lists are rebuilt on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models.RouterModels;
using WifiController;

namespace WiFiController.Models
{
    public class AppDataHelper
    {
        /// <summary>
        /// The combined list is only returned, not stored in AllKnownDevices. Devices come in
        /// builder order, and only the builders after the first can change appData, by adding
        /// schedules.
        /// </summary>
        public static List<DeviceDetails> DeviceDetailsMockData(AppData appData)
        {
            var output = new List<DeviceDetails>();
            // Some MACs repeat across builders: the group 1 phone matches a group 3 phone, and a
            // group 3 console matches one in group 4. MAC lookups such as GetAllKnownDevices
            // therefore return whichever stored entry comes first.
            output.AddRange(DeviceDetailsMockDataGroup1());
            output.AddRange(DeviceDetailsMockDataGroup2(appData));
            output.AddRange(DeviceDetailsMockDataGroup3(appData));
            output.AddRange(DeviceDetailsMockDataGroup4(appData));

            return output;
        }

        /// <summary>
        /// Run against an empty AllKnownDevices, this still creates the three groups, but each has
        /// no assigned devices.
        /// </summary>
        public static void DeviceGroupsMockData(AppData appData)
        {
            // The last argument becomes GroupOrder, so call order differs from display order: this
            // second call gets order 1.
            DeviceGroupsAddMockDataByName(appData, "Alex", "profileImageAstronaut.png", 2);
            DeviceGroupsAddMockDataByName(appData, "Jamie", "profileImageAnimeAnimeGirl.png", 1);
            DeviceGroupsAddMockDataByName(appData, "Sam", "profileImageARobotOutline.png", 3);
        }

        /// <summary>
        /// An existing group name is skipped. Membership takes every known device whose DeviceName
        /// contains the name as a case-sensitive substring and stores its MAC, so any device whose
        /// name merely includes this text joins too. Every known DeviceName must be non-null, or
        /// Contains throws.
        /// </summary>
        private static void DeviceGroupsAddMockDataByName(AppData appData, string name, string profileImage, int order)
        {
            if (appData.UsersGroups.Any(m => m.Name == name))
            {
                return;
            }
            var newItem = new DeviceGroups
            {
                Name = name,
                HappyPictureLocation = profileImage,
                IsStockImage = true,
                AssignedDevices = appData.AllKnownDevices.FindAll(m => m.DeviceName.Contains(name)).Select(m => m.MacAddress).ToList(),
                GroupOrder = order
            };

            appData.UsersGroups.Add(newItem);
        }

        /// <summary>
        /// Eight devices tied to no group schedule, mixing wired and wireless, connected and
        /// disconnected, and all three restrict modes. DeviceOrder skips 4, and only the first
        /// entry sets Unblockable explicitly. The last entry has the same MAC and IP as a phone in
        /// group 3.
        /// </summary>
        public static List<DeviceDetails> DeviceDetailsMockDataGroup1()
        {
            return new List<DeviceDetails>
            {
                new DeviceDetails
                {
                    DeviceName = "Sony Bravia TV",
                    DeviceIpAddress = "192.168.0.3",
                    MacAddress = "F0:BF:97:76:12:88",
                    WireType = WireType.Wired,
                    DeviceKind = "TV",
                    DeviceManufacturer = "Sony Inc.",
                    RestrictMode = RestrictMode.Unrestrict,
                    Connected = true,
                    Unblockable = false,
                    DeviceOrder = 1
                },
                new DeviceDetails
                {
                    DeviceName = "Tivo LivingRoom",
                    DeviceIpAddress = "192.168.0.4",
                    MacAddress = "74:56:12:12:06:64",
                    WireType = WireType.Wired,
                    DeviceKind = "DVR",
                    DeviceManufacturer = "ARRIS Group, Inc.",
                    RestrictMode = RestrictMode.Block,
                    Connected = true,
                    DeviceOrder = 2
                },
                new DeviceDetails
                {
                    DeviceName = "Desktop PC Office",
                    DeviceIpAddress = "192.168.0.5",
                    MacAddress = "40:8D:5C:23:96:46",
                    WireType = WireType.Wired,
                    DeviceKind = "PC",
                    DeviceManufacturer = "Giga-Byte Technologies",
                    RestrictMode = RestrictMode.Unrestrict,
                    Connected = true,
                    DeviceOrder = 3
                },
                new DeviceDetails
                {
                    DeviceName = "Surface Pro 2",
                    DeviceIpAddress = "192.168.0.6",
                    MacAddress = "10:10:10:10:10:40",
                    WireType = WireType.Wireless,
                    DeviceKind = "PC",
                    DeviceManufacturer = "Microsoft Inc.",
                    RestrictMode = RestrictMode.Block,
                    Connected = false,
                    DeviceOrder = 5
                },

                new DeviceDetails
                {
                    DeviceName = "HP Printer",
                    DeviceIpAddress = "192.168.0.8",
                    MacAddress = "1C:98:EC:16:68:56",
                    WireType = WireType.Wireless,
                    DeviceKind = "Printer",
                    DeviceManufacturer = "Hewlett Packard Enterprise",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = false,
                    DeviceOrder = 6
                },
                new DeviceDetails
                {
                    DeviceName = "Nest Thermostat",
                    DeviceIpAddress = "192.168.0.9",
                    MacAddress = "18:B4:30:88:42:98",
                    WireType = WireType.Wireless,
                    DeviceKind = "Thermostat",
                    DeviceManufacturer = "Nest Labs Inc.",
                    RestrictMode = RestrictMode.Unrestrict,
                    Connected = true,
                    DeviceOrder = 7
                },


                new DeviceDetails
                {
                    DeviceName = "Bose Soundsystem",
                    DeviceIpAddress = "192.168.0.14",
                    MacAddress = "04:52:C7:12:18:E0",
                    WireType = WireType.Wireless,
                    DeviceKind = "MediaSound",
                    DeviceManufacturer = "Bose Corporation",
                    RestrictMode = RestrictMode.Unrestrict,
                    Connected = false,
                    DeviceOrder = 8
                },
                new DeviceDetails
                {
                    DeviceName = "Robin's XR Phone",
                    DeviceIpAddress = "192.168.0.11",
                    MacAddress = "C8:33:4B:10:10:B0",
                    WireType = WireType.Wireless,
                    DeviceKind = "Mobile",
                    DeviceManufacturer = "Apple Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true,
                    DeviceOrder = 9
                }
                ,
            };
        }

        /// <summary>
        /// Builds one person's devices around a shared weekly schedule named after the person. A
        /// new schedule starts from ScheduleGenerateSmartDefaults, gets a 22:00 start and is
        /// enabled, then is stored in appData.Schedules before being attached. All three devices
        /// reference the same Schedule object, including the one in Unrestrict mode, and two of
        /// them share an IP.
        /// </summary>
        public static List<DeviceDetails> DeviceDetailsMockDataGroup2(AppData appData)
        {
            var name = "Jamie";
            var scheduleName = name + "'s Weekly";
            Schedule schedule;
            // The name check lets repeated calls reuse the stored schedule instead of growing
            // appData.Schedules on every call.
            if (!appData.Schedules.Any(m => m.Name == scheduleName))
            {
                schedule = Controller.ScheduleGenerateSmartDefaults( appData );
                schedule.Name = scheduleName;
                schedule.StartTime = new TimeSpan(22, 0, 0);
                schedule.Enabled = true;
                appData.Schedules.Add(schedule);
            }
            else
            {
                // Find returns the first schedule with this name, which becomes the one attached.
                schedule = appData.Schedules.Find(m => m.Name == scheduleName);
            }

            return new List<DeviceDetails>
            {
                new DeviceDetails
                {
                    DeviceName = name + "'s XBox",
                    DeviceIpAddress = "192.168.0.7",
                    MacAddress = "5C:BA:37:18:54:58",
                    WireType = WireType.Wired,
                    DeviceKind = "Console",
                    DeviceManufacturer = "Microsoft Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 10
                },
                new DeviceDetails
                {
                    DeviceName = name + "'s Pixel 4",
                    DeviceIpAddress = "192.168.0.15",
                    MacAddress = "10:10:10:10:10:60",
                    WireType = WireType.Wireless,
                    DeviceKind = "Mobile",
                    DeviceManufacturer = "Google Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = false,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 11
                },

                new DeviceDetails
                {
                    DeviceName = name + "'s Tivo",
                    DeviceIpAddress = "192.168.0.7",
                    MacAddress = "74:8A:0D:44:76:98",
                    WireType = WireType.Wireless,
                    DeviceKind = "DVR",
                    DeviceManufacturer = "Arris Inc.",
                    RestrictMode = RestrictMode.Unrestrict,
                    Connected = true,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 12
                },
            };
        }

        /// <summary>
        /// Same pattern with a 21:00 start. Enabled is not set here, so it keeps whatever value the
        /// generated defaults gave it. All three devices are in Schedule mode and share one
        /// schedule object.
        /// </summary>
        public static List<DeviceDetails> DeviceDetailsMockDataGroup3(AppData appData)
        {
            var name = "Alex";
            var scheduleName = name + "'s Weekly";
            Schedule schedule;
            if (!appData.Schedules.Any(m => m.Name == scheduleName))
            {
                schedule = Controller.ScheduleGenerateSmartDefaults( appData );
                schedule.Name = scheduleName;
                schedule.StartTime = new TimeSpan(21, 0, 0);
                appData.Schedules.Add(schedule);
            }
            else
            {
                schedule = appData.Schedules.Find(m => m.Name == scheduleName);
            }

            return new List<DeviceDetails>
            {
                new DeviceDetails
                {
                    DeviceName = name + "'s iPad Pro",
                    DeviceIpAddress = "192.168.0.10",
                    MacAddress = "C8:33:4B:10:28:A4",
                    WireType = WireType.Wireless,
                    DeviceKind = "Mobile",
                    DeviceManufacturer = "Apple Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = false,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 20
                },
                new DeviceDetails
                {
                    DeviceName = name + "'s XR Phone",
                    DeviceIpAddress = "192.168.0.11",
                    MacAddress = "C8:33:4B:10:10:B0",
                    WireType = WireType.Wireless,
                    DeviceKind = "Mobile",
                    DeviceManufacturer = "Apple Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 21
                },
                new DeviceDetails
                {
                    DeviceName = name + "'s Playstation 4",
                    DeviceIpAddress = "192.168.0.13",
                    MacAddress = "04:5D:4B:08:14:D8",
                    WireType = WireType.Wireless,
                    DeviceKind = "Console",
                    DeviceManufacturer = "Sony Corporation",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true,
                    ScheduleAssigned = schedule,
                    DeviceOrder = 22
                },
            };
        }

        /// <summary>
        /// Same pattern with a 19:00 start. The schedule is stored in appData.Schedules, while
        /// these devices set neither ScheduleAssigned nor DeviceOrder.
        /// </summary>
        public static List<DeviceDetails> DeviceDetailsMockDataGroup4(AppData appData)
        {
            var name = "Sam";
            var scheduleName = name + "'s Weekly";
            Schedule schedule;
            if (!appData.Schedules.Any(m => m.Name == scheduleName))
            {
                schedule = Controller.ScheduleGenerateSmartDefaults( appData );
                schedule.Name = scheduleName;
                schedule.StartTime = new TimeSpan(19, 0, 0);
                // Bitwise OR only adds flags: Friday and Saturday join whatever days the defaults
                // set, and none are removed. Defaults of Monday and Tuesday would become Monday,
                // Tuesday, Friday and Saturday.
                schedule.Days = schedule.Days | DaysOfWeek.Friday | DaysOfWeek.Saturday;
                appData.Schedules.Add(schedule);
            }
            else
            {
                schedule = appData.Schedules.Find(m => m.Name == scheduleName);
            }

            return new List<DeviceDetails>
            {
                new DeviceDetails
                {
                    // The second entry below has the same MAC and IP as a console in group 3, so
                    // matching by MAC cannot tell them apart.
                    DeviceName = name + "'s Amazon Tablet",
                    DeviceIpAddress = "192.168.0.12",
                    MacAddress = "0C:EE:99:C0:84:86",
                    WireType = WireType.Wireless,
                    DeviceKind = "Tablet",
                    DeviceManufacturer = "Amazon Technologies Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = false
                },

                new DeviceDetails
                {
                    DeviceName = name + "'s Playstation 3",
                    DeviceIpAddress = "192.168.0.13",
                    MacAddress = "04:5D:4B:08:14:D8",
                    WireType = WireType.Wireless,
                    DeviceKind = "Console",
                    DeviceManufacturer = "Sony Corporation",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true
                },

                new DeviceDetails
                {
                    DeviceName = name + "'s Nintento Switch",
                    DeviceIpAddress = "192.168.0.70",
                    MacAddress = "34:2F:BD:E2:28:E4",
                    WireType = WireType.Wireless,
                    DeviceKind = "Console",
                    DeviceManufacturer = "Nintendo Inc.",
                    RestrictMode = RestrictMode.Schedule,
                    Connected = true
                }
            };
        }
    }
}
