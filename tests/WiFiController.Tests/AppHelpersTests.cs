using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using WifiController;
using WiFiController.Localization.Resources;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace WiFiController.Tests
{
    /// <summary>
    /// A router interface that only records what it is asked to do.
    /// </summary>
    public class RecordingRouter : DispatchProxy
    {
        public List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(targetMethod.Name, args));
            Type returnType = targetMethod.ReturnType;
            return returnType != typeof(void) && returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
        }
    }

    public class WiFiControlTests
    {
        [Fact]
        public void RestrictDeviceCallsControllerAndSendsCompletion()
        {
            AppData appData = new AppData();
            DeviceDetails device = new DeviceDetails { MacAddress = "AA:BB:CC:DD:EE:01" };
            appData.AllKnownDevices.Add(device);
            IControllerInterface router = DispatchProxy.Create<IControllerInterface, RecordingRouter>();
            App.AppData = appData;
            App.Controller = new Controller(appData, router);

            DeviceDetails completed = null;
            object subscriber = new object();
            MessagingCenter.Subscribe<object, DeviceDetails>(subscriber, "DeviceRestrictionsCompleted_" + device.MacAddress, (sender, arg) => completed = arg);

            WiFiControl.Restrict(device, RestrictMode.Block);
            MainThread.Pump(TimeSpan.FromSeconds(1));

            var call = ((RecordingRouter)router).Calls.Find(m => m.Key == "Restrict");
            Assert.Same(device, call.Value[0]);
            Assert.Equal(RestrictMode.Block, call.Value[1]);
            Assert.Same(device, completed);
            Assert.Equal(RestrictMode.Block, completed.RestrictMode);
        }
    }

    public class ScheduleHelperTests
    {
        [Fact]
        public void DaysTextNamesTheDaysOrEveryDay()
        {
            Assert.Equal("Mon Wed", ScheduleHelper.GetDaysText(DaysOfWeek.Monday | DaysOfWeek.Wednesday));
            Assert.Equal("Every Day", ScheduleHelper.GetDaysText(DaysOfWeek.EveryDay));
        }
    }

    public class LocalizeTests
    {
        [Fact]
        public void LanguageSetSwitchesTheAppStringsCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                Localize.LanguageSet(LanguageOption.French);

                Assert.Equal("fr-FR", AppResource.Culture.Name);
                Assert.Equal(LanguageOption.French, Localize.GetCurrentCultureInfoFromDevice());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = uiCulture;
                AppResource.Culture = null;
            }
        }
    }
}
