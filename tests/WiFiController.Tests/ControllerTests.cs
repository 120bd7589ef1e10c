using System;
using System.Collections.Generic;
using WifiController;
using WiFiController.Models;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using Xunit;

namespace WiFiController.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void CountsDevicesByConnectedAndPeopleByAnyConnectedDevice()
        {
            var appData = new AppData();
            appData.AllKnownDevices.Add(new DeviceDetails { MacAddress = "02:00:00:00:00:01", Connected = true });
            appData.AllKnownDevices.Add(new DeviceDetails { MacAddress = "02:00:00:00:00:02", Connected = false });
            appData.AllKnownDevices.Add(new DeviceDetails { MacAddress = "02:00:00:00:00:03", Connected = true });
            appData.UsersGroups.Add(new DeviceGroups { Name = "Alex", AssignedDevices = new List<string> { "02:00:00:00:00:01", "02:00:00:00:00:02" } });
            appData.UsersGroups.Add(new DeviceGroups { Name = "Sam", AssignedDevices = new List<string> { "02:00:00:00:00:02" } });
            appData.UsersGroups.Add(new DeviceGroups { Name = "Jamie" });

            var controller = new Controller(appData, null);

            Assert.Equal(2, controller.ActiveDevicesCount);
            Assert.Equal(1, controller.InactiveDevicesCount);
            Assert.Equal(1, controller.ActivePeopleCount);
            Assert.Equal(2, controller.InactivePeopleCount);
        }

        [Fact]
        public void SmartDefaultsBlockSchoolNightsWithAFreeId()
        {
            var appData = new AppData();
            appData.Schedules.Add(new Schedule { Id = 0, Name = "Existing" });

            var schedule = Controller.ScheduleGenerateSmartDefaults(appData);

            Assert.Equal(1, schedule.Id);
            Assert.False(string.IsNullOrEmpty(schedule.Name));
            Assert.False(schedule.Enabled);
            Assert.Equal(DaysOfWeek.EveryDay & ~(DaysOfWeek.Friday | DaysOfWeek.Saturday), schedule.Days);
            Assert.Equal(new TimeSpan(21, 0, 0), schedule.StartTime);
            Assert.Equal(new TimeSpan(7, 0, 0), schedule.EndTime);
            Assert.Equal(7, schedule.DaysOfTheWeekScheduleInfo.Count);
        }

        [Fact]
        public void SmartDefaultsFollowTheRoutersScheduleLimits()
        {
            var appData = new AppData();
            appData.RouterDetails.ScheduleAppliesEveryDay = true;
            appData.RouterDetails.ScheduleEndTimeMustBeGreaterThanStartTime = true;

            var schedule = Controller.ScheduleGenerateSmartDefaults(appData);

            Assert.Equal(DaysOfWeek.EveryDay, schedule.Days);
            Assert.Equal(new TimeSpan(23, 59, 0), schedule.EndTime);
        }

        static Schedule ScheduleAroundNow(DaysOfWeek days, int hoursFromNow)
        {
            var now = DateTime.Now.TimeOfDay;
            return new Schedule
            {
                Name = "Test",
                Enabled = true,
                Days = days,
                StartTime = now + TimeSpan.FromHours(hoursFromNow - 1),
                EndTime = now + TimeSpan.FromHours(hoursFromNow + 1)
            };
        }

        [Fact]
        public void ScheduleIsActiveWhenEnabledOnItsDayAndInsideItsTimes()
        {
            var controller = new Controller(new AppData(), null);
            var today = (DaysOfWeek)(1 << (int)DateTime.Now.DayOfWeek);
            var yesterday = (DaysOfWeek)(1 << (int)DateTime.Now.AddDays(-1).DayOfWeek);

            Assert.True(controller.IsScheduleActive(ScheduleAroundNow(DaysOfWeek.EveryDay, 0)));
            Assert.False(controller.IsScheduleActive(ScheduleAroundNow(DaysOfWeek.EveryDay, 3)));
            Assert.False(controller.IsScheduleActive(ScheduleAroundNow(DaysOfWeek.EveryDay & ~today & ~yesterday, 0)));

            var disabled = ScheduleAroundNow(DaysOfWeek.EveryDay, 0);
            disabled.Enabled = false;
            Assert.False(controller.IsScheduleActive(disabled));
        }

        [Fact]
        public void ScheduleOfAllowedTimesIsActiveOutsideThem()
        {
            var appData = new AppData();
            appData.RouterDetails.ScheduleRestrictTime = ScheduleRestrictTime.TimeRangeIsAccess;
            var controller = new Controller(appData, null);

            Assert.False(controller.IsScheduleActive(ScheduleAroundNow(DaysOfWeek.EveryDay, 0)));
            Assert.True(controller.IsScheduleActive(ScheduleAroundNow(DaysOfWeek.EveryDay, 3)));
        }

        [Fact]
        public void DeviceScheduleIsActiveOnlyWhenTheDeviceIsRestrictedBySchedule()
        {
            var controller = new Controller(new AppData(), null);
            var device = new DeviceDetails { MacAddress = "02:00:00:00:00:01", RestrictMode = RestrictMode.Schedule, ScheduleAssigned = ScheduleAroundNow(DaysOfWeek.EveryDay, 0) };

            Assert.True(controller.IsScheduleActive(device));

            device.RestrictMode = RestrictMode.Unrestrict;
            Assert.False(controller.IsScheduleActive(device));
        }

        [Fact]
        public void WiFiBlockerPicksTheRoutersControllerByTypeCode()
        {
            var appData = new AppData();
            appData.RouterDetails.IpAddress = "127.0.0.1";
            var wifiBlocker = new Controller_WiFiBlocker(appData);

            Assert.IsType<Router097>(wifiBlocker.Init(new RouterDetectionResponse { RouterTypeCode = RouterTypeCode.Router097 }));

            var ex = Assert.Throws<Exception>(() => wifiBlocker.Init(new RouterDetectionResponse { RouterTypeCode = RouterTypeCode.Unknown }));
            Assert.Contains("Router Not Detected", ex.Message);
        }
    }
}
