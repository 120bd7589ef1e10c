/*
 * Persists the app's router settings, device list, profiles and schedules as serialized text files
 * under the app data directory, and keeps router credentials in platform secure storage whenever
 * that storage accepts and returns them. Loading builds a fresh App.AppData from those files,
 * fills credentials back from secure storage and falls back to defaults when both sources are
 * empty. All state is shared through static members of App and through Preferences, so these
 * methods read and write App.AppData and App.RouterResponse directly rather than passing data
 * around. A separate migration path reads the older layout from the documents folder, converts it,
 * writes it through the normal save methods and only then deletes the old files.
 */
using System;
using System.IO;
using System.Linq;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class FileHelper
    {    
        /// <summary>
        /// Root for every relative file name below. Path.Combine returns a rooted second argument
        /// unchanged, which is how the migration code reaches files in the documents folder through
        /// these same helpers.
        /// </summary>
        static string basePath = FileSystem.AppDataDirectory;
 
        /// <summary>
        /// Creates or overwrites the file. The result is true whenever the write returns, because a
        /// failed write throws instead of returning false.
        /// </summary>
        public static bool CreateFile(string filename, string text)
        {
            File.WriteAllText(Path.Combine(basePath, filename), text);
            return true;
        }
        public static string ReadFile(string filename)
        {
            // Throws when the file is missing, so callers either check FileExists first or rely on
            // a surrounding catch.
            var text = File.ReadAllText(Path.Combine(basePath, filename));
            return text;
        }
        public static Boolean FileExists(string filename)
        {
            return File.Exists(Path.Combine(basePath, filename));
        }
        public static void DeleteFile(string filename)
        {
            // Errors derived from SystemException, such as IO or access errors, are swallowed.
            // File.Delete does not throw for a file that is not there, so deleting an absent file
            // does nothing.
            try { File.Delete(Path.Combine(basePath, filename)); } catch (SystemException e) { }
        }

        public static void MigrateiOSPre30()
        {
            // Order matters: old data is loaded and saved in the new layout before the completion
            // flags are set and the old files removed. If loading throws (no router file, no IP
            // address, no device list), nothing after it runs, so the flags stay unset and the old
            // files remain.
            AppLogger.LogInfo("MigrateiOSPre30");            
            LoadAppDataIosPre3Migration();
            AppLogger.LogInfo("FileHelper.SaveSetupMigrationIOS30Info()");           
            SaveSetupMigrationIOS30Info();
            Preferences.Set(AppPreferencies.IOSMIGRATIONTOVER3, "true");
            Preferences.Set(AppPreferencies.SETUPCOMPLETE, "true");

            // Absolute prefix; inside DeleteFile, Path.Combine returns it unchanged with the name
            // appended, so these deletes target the documents folder, not basePath.
            var mydocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/";
            FileHelper.DeleteFile(mydocuments + "RouterSetupComplete.txt");
            FileHelper.DeleteFile(mydocuments + CommonShared.FILE_ROUTER_SETUP);
            FileHelper.DeleteFile(mydocuments + CommonShared.FILE_DEVICE_LIST);
            FileHelper.DeleteFile(mydocuments + CommonShared.FILE_SCHEDULE_LIST);
            FileHelper.DeleteFile(mydocuments + CommonShared.FILE_PROFILE_LIST);
            FileHelper.DeleteFile(mydocuments + "AppStats.json");
        }
        
        public static void SaveSetupMigrationIOS30Info()
        {            
            // Writes router details (pushing credentials into secure storage), then schedules,
            // profiles and devices, all from an App.AppData that must already be loaded.
            Preferences.Set(AppPreferencies.SETUPCOMPLETE, "true");
            SaveRouterDataAsync();
            SaveScheduleData();
            SaveProfileData();
            SaveDeviceData();
            AppLogger.LogInfo("FileHelper.SaveSetupMigrationIOS30Info() Complete");
        }
        public static void SaveSetupWizardInfo()
        {
            // Same as the migration save, except that profiles are not written.
            Preferences.Set(AppPreferencies.SETUPCOMPLETE, "true");
            SaveRouterDataAsync();
            SaveDeviceData();            
            SaveScheduleData();
        }


        public static void SaveEulaAccepted()
        {
            // The flag value is the local acceptance date in long form rather than a boolean.
            Preferences.Set(AppPreferencies.EULA_ACCEPTED, DateTime.Now.ToLongDateString());
        }

        public async static void SaveRouterConnectionCredentials()
        {            
            // Runs as async void, so callers continue before these writes finish. Failures storing
            // the IP address or username are ignored; only a failure on the password or PIN write
            // marks secure storage as unsupported.
            try
            {
                await SecureStorage.SetAsync(AppPreferencies.ROUTER_IPADDRESS, App.AppData.RouterDetails.IpAddress);
            }
            catch (Exception)
            {
            }

            try
            {
                await SecureStorage.SetAsync(AppPreferencies.ROUTER_USERNAME, App.AppData.RouterDetails.AdminUsername);
            }
            catch (Exception)
            {
            }
            try
            {
                // A null password is stored as empty, and the in-memory object keeps the empty
                // string too.
                if (App.AppData.RouterDetails.AdminPassword == null)
                {
                    App.AppData.RouterDetails.AdminPassword = "";
                }
                await SecureStorage.SetAsync(AppPreferencies.ROUTER_PASSWORD, App.AppData.RouterDetails.AdminPassword);
                await SecureStorage.SetAsync(AppPreferencies.ROUTER_WPSPIN, App.AppData.RouterDetails.AdminWpsPin ?? "");
                App.IsSecureStorageSupported = true;
            }
            catch (Exception)
            {
                // Keeps the in-memory username and password, reloads the router file into a new
                // RouterDetails (so the WPS PIN and any other unsaved field come from the file),
                // puts the two values back, and writes the file again.
                App.IsSecureStorageSupported = false; // Secure Storage not supported
                //Fall back to store in files
                String UserName = App.AppData.RouterDetails.AdminUsername;
                String Password = App.AppData.RouterDetails.AdminPassword;
                LoadRouterData();
                App.AppData.RouterDetails.AdminPassword = Password;
                App.AppData.RouterDetails.AdminUsername = UserName;
                SaveRouterDataAsync();                
            }            
        }

        public static void SaveRouterDataAsync()
        {
            // Blocks on each secure storage call with Wait and Result, so everything is stored
            // before the method returns. Any storage failure leaves tempPassword null, which is
            // treated as no secure storage.
            Serialize s = new Serialize();

            //Save router details in file
            String tempPassword = null;
            try
            {
                //place the credentials in secured storage first: on a first save or a migration nothing is there yet
                SecureStorage.SetAsync(AppPreferencies.ROUTER_USERNAME, App.AppData.RouterDetails.AdminUsername ?? "").Wait();
                SecureStorage.SetAsync(AppPreferencies.ROUTER_PASSWORD, App.AppData.RouterDetails.AdminPassword ?? "").Wait();
                SecureStorage.SetAsync(AppPreferencies.ROUTER_WPSPIN, App.AppData.RouterDetails.AdminWpsPin ?? "").Wait();
                tempPassword = SecureStorage.GetAsync(AppPreferencies.ROUTER_PASSWORD).Result;
            }
            catch (Exception) { }
            String password = "";
            String username = "";
            String wpsPin = "";
            // Support is judged by reading the password back. For example, password "abc" reads
            // back as "abc", so the file gets "secured" for username, password and PIN, and the
            // real values are restored afterwards. With an empty password the read-back is empty,
            // support is set false, and the real username and PIN are written to the file as they
            // are.
            if (!String.IsNullOrEmpty(tempPassword))
            {
                App.IsSecureStorageSupported = true;
                password = App.AppData.RouterDetails.AdminPassword;
                username = App.AppData.RouterDetails.AdminUsername;
                wpsPin = App.AppData.RouterDetails.AdminWpsPin;
                //save credentials in secured storage and use them when required
                App.AppData.RouterDetails.AdminPassword = "secured";
                App.AppData.RouterDetails.AdminUsername = "secured";
                App.AppData.RouterDetails.AdminWpsPin = "secured";
            } else
            {
                App.IsSecureStorageSupported = false; //Secure Storage not supported
            }

            var deviceListSerialized = s.SerializeObject(App.AppData.RouterDetails);
            CreateFile(CommonShared.FILE_ROUTER_SETUP, deviceListSerialized);

            //Restore username password for current app session
            if (App.IsSecureStorageSupported)
            {
                // Without this restore, the running session would keep the placeholder strings as
                // its credentials.
                App.AppData.RouterDetails.AdminPassword = password;
                App.AppData.RouterDetails.AdminUsername = username;
                App.AppData.RouterDetails.AdminWpsPin = wpsPin;
            }
        }

        public static void SaveRouterDetectionData()
        {
            var deviceListSerialized = new Serialize().SerializeObject(App.RouterResponse);
                                    
            // The write is not awaited, so the method returns before secure storage has finished.
            SecureStorage.SetAsync(AppPreferencies.ROUTER_RESPONSE, deviceListSerialized);            
        }

        public static void LoadRouterDetectionData()
        {
            Serialize s = new Serialize();
            // Blocks on the read. A failure here or in deserialization propagates; LoadAppData and
            // the migration loader both catch it.
            var RouterDetectionResponse = SecureStorage.GetAsync(AppPreferencies.ROUTER_RESPONSE).Result;                       
            AppLogger.LogInfo("Router Response: "+ RouterDetectionResponse);
            App.RouterResponse = s.DeSerializeObject<WiFiController.Models.RouterDetection.RouterResponse>(RouterDetectionResponse);
            try
            {
                // A failure anywhere in this chain, such as a null response or a null detection
                // response, gives a fresh random id instead.
                App.AppInstallId = App.RouterResponse.RouterDetectionResponse.AppInstallId;
            }
            catch (Exception) {
                App.AppInstallId = Guid.NewGuid().ToString();
            }
        }

        public static void SaveRouterDataVoidAsync()
        {
            // Masks and restores the credentials like SaveRouterDataAsync but does not write them
            // first. It only checks that a non-empty password is already in secure storage, and a
            // failure of that read propagates to the caller.
            Serialize s = new Serialize();

            //Save router details in file
            var tempPassword = SecureStorage.GetAsync(AppPreferencies.ROUTER_PASSWORD).Result;
            String password = "";
            String username = "";
            String wpsPin = "";
            if (!String.IsNullOrEmpty(tempPassword))
            {
                App.IsSecureStorageSupported = true;
                password = App.AppData.RouterDetails.AdminPassword;
                username = App.AppData.RouterDetails.AdminUsername;
                wpsPin = App.AppData.RouterDetails.AdminWpsPin;
                //save credentials in secured storage and use them when required
                App.AppData.RouterDetails.AdminPassword = "secured";
                App.AppData.RouterDetails.AdminUsername = "secured";
                App.AppData.RouterDetails.AdminWpsPin = "secured";
            }
            else
            {
                App.IsSecureStorageSupported = false; //Secure Storage not supported
            }

            var deviceListSerialized = s.SerializeObject(App.AppData.RouterDetails);
            CreateFile(CommonShared.FILE_ROUTER_SETUP, deviceListSerialized);

            //Restore username password for current app session
            if (App.IsSecureStorageSupported)
            {
                App.AppData.RouterDetails.AdminPassword = password;
                App.AppData.RouterDetails.AdminUsername = username;
                App.AppData.RouterDetails.AdminWpsPin = wpsPin;
            }
        }

        private static void LoadRouterData()
        {
            // Replaces the whole RouterDetails object with the file contents; throws if the file
            // is missing.
            Serialize s = new Serialize();
            var RouterDetailsSerialized = ReadFile(CommonShared.FILE_ROUTER_SETUP);
            App.AppData.RouterDetails = s.DeSerializeObject<RouterDetails>(RouterDetailsSerialized);
        }
        public static AppStats LoadAppStats()
        {
            Serialize s = new Serialize();
            // Throws when the stats file is absent.
            var appstats = ReadFile(CommonShared.FILE_APP_STATS);            
            return s.DeSerializeObject<AppStats>(appstats); 
        }
        public static void SaveAppStats(AppStats appStats)
        {
            Serialize s = new Serialize();
            CreateFile(CommonShared.FILE_APP_STATS, s.SerializeObject(appStats));
        }
        public static void SaveDeviceData()
        {
            if (App.AppData != null)
            {
                    var deviceListSerialized = new Serialize().SerializeObject(App.AppData.AllKnownDevices);
                    CreateFile(CommonShared.FILE_DEVICE_LIST, deviceListSerialized);
            }
        }

        public static void SaveProfileData()
        {
            if (App.AppData != null)
            { 
            var profileListSerialized = new Serialize().SerializeObject(App.AppData.UsersGroups);
            CreateFile(CommonShared.FILE_PROFILE_LIST, profileListSerialized);
            }
        }

        public static void SaveScheduleData()
        {            
                // Requires App.AppData to be set.
                var scheduleListSerialized = new Serialize().SerializeObject(App.AppData.Schedules);
                CreateFile(CommonShared.FILE_SCHEDULE_LIST, scheduleListSerialized);            
        }
             
        public static void LoadAppData()
        {
            // Always starts from a newly constructed AppData, so any list whose file is absent
            // keeps the value that constructor gives. Throws "Router Not Setup" when the router
            // file is missing or unreadable, or when no IP address is found in the file or in
            // secure storage.
            App.AppData = new AppData();
            Serialize s = new Serialize();

            try
            {
                var RouterDetailsSerialized = ReadFile(CommonShared.FILE_ROUTER_SETUP);
                App.AppData.RouterDetails = s.DeSerializeObject<RouterDetails>(RouterDetailsSerialized);
                // The result is discarded. The property access throws when deserialization gave
                // null, which turns an empty or invalid file into the Router Not Setup exception
                // below.
                string.IsNullOrEmpty(App.AppData.RouterDetails.IpAddress);                
            } catch (Exception ex) {
                throw new Exception(String.Format("Router Not Setup. FILE_ROUTER_SETUP files doesnt exist {0}", ex));
            }
            // Only a missing entry counts as not set up; an empty string read back passes the null
            // check. A failure of the read itself propagates unwrapped.
            if (string.IsNullOrEmpty(App.AppData.RouterDetails.IpAddress))
            {
                //try secured Storage
                App.AppData.RouterDetails.IpAddress = SecureStorage.GetAsync(AppPreferencies.ROUTER_IPADDRESS).Result;
                //if Null assume router is not setup
                if (App.AppData.RouterDetails.IpAddress == null)
                {                                        
                    throw new Exception("Router Not Setup. IpAddress is Null or Empty");
                }
            }

            try {  
                // Secure storage values overwrite the file's values, which are placeholders
                // whenever the save found secure storage working. If a read throws, the file value
                // stays.
                App.AppData.RouterDetails.AdminUsername = SecureStorage.GetAsync(AppPreferencies.ROUTER_USERNAME).Result;
            } catch (Exception) {
                //Secured Storage not supported  We can live with it
            }
            try {
                App.AppData.RouterDetails.AdminPassword = SecureStorage.GetAsync(AppPreferencies.ROUTER_PASSWORD).Result;
            } catch (Exception) {
                //Secured Storage not supported  We can live with it
            }
            try {
                App.AppData.RouterDetails.AdminWpsPin = SecureStorage.GetAsync(AppPreferencies.ROUTER_WPSPIN).Result;
            } catch (Exception) {
                //Secured Storage not supported  We can live with it
            }

            // A missing secure storage entry reads as null and also lands here, so the default
            // applies whenever both sources are empty.
            if (string.IsNullOrEmpty(App.AppData.RouterDetails.AdminPassword))
            {
                App.AppData.RouterDetails.AdminPassword = "password";
            }
            if (string.IsNullOrEmpty(App.AppData.RouterDetails.AdminUsername))
            {
                App.AppData.RouterDetails.AdminUsername = "admin";
            }

            try
            {
                // Detection data is optional; any failure is ignored and loading continues.
                LoadRouterDetectionData();                
            } catch (Exception ex) {
                //File not exists or something went wrong in de-serialization
            }

            LoadDevicesGroupsSchedules();           
        }

        //Separate method for migration purpose. When using IOS pre-3.0 we need to load device details separately
        public static void LoadDevicesGroupsSchedules()
        {
            // Each list is read only if its file exists, so a missing file leaves that list as
            // AppData created it rather than throwing.
            Serialize s = new Serialize();
            if (FileHelper.FileExists(CommonShared.FILE_DEVICE_LIST))
            {
                var allDeviceDetailsSerialized = ReadFile(CommonShared.FILE_DEVICE_LIST);
                App.AppData.AllKnownDevices = s.DeSerializeObject<System.Collections.Generic.List<DeviceDetails>>(allDeviceDetailsSerialized);
                // Null device names are normalized to empty strings; the rewriting loop runs only
                // when at least one name is null.
                if (App.AppData.AllKnownDevices.Any(m => m.DeviceName == null))
                {
                    for (int i = 0; i < App.AppData.AllKnownDevices.Count; i++)
                    {
                        if (App.AppData.AllKnownDevices[i].DeviceName == null)
                        {
                            App.AppData.AllKnownDevices[i].DeviceName = "";
                        }
                    }
                }
            }

            if (FileHelper.FileExists(CommonShared.FILE_PROFILE_LIST))
            {
                var allUserGroupsSerialized = ReadFile(CommonShared.FILE_PROFILE_LIST);
                App.AppData.UsersGroups = s.DeSerializeObject<System.Collections.Generic.List<DeviceGroups>>(allUserGroupsSerialized);
                // Converts each profile to the newer shape: MAC addresses of the embedded device
                // objects are appended to AssignedDevices and Devices is emptied, the action is
                // reset to Idle, and a missing schedule becomes a new empty Schedule. Example: a
                // group holding two devices gains their two MACs and ends with no Devices; on the
                // next load Devices is empty, so nothing is appended twice.
                for (int i = 0; i < App.AppData.UsersGroups.Count; i++)
                {
                    if (App.AppData.UsersGroups[i].Devices.Count >= 0)
                    {
                        foreach (var device in App.AppData.UsersGroups[i].Devices)
                        {
                            App.AppData.UsersGroups[i].AssignedDevices.Add(device.MacAddress);
                        }
                        App.AppData.UsersGroups[i].Devices = new System.Collections.Generic.List<WiFiController.Models.RouterModels.DeviceDetails>();
                    }
                    App.AppData.UsersGroups[i].GroupAction = GroupAction.Idle;
                    if (App.AppData.UsersGroups[i].ScheduleAssigned == null)
                    {
                        App.AppData.UsersGroups[i].ScheduleAssigned = new WiFiController.Models.RouterModels.Schedule();
                    }
                }
                // Writes the converted profiles back so the file is stored in the new shape.
                SaveProfileData();
        }

            if (FileHelper.FileExists(CommonShared.FILE_SCHEDULE_LIST))
            {
                var allSchedulesSerialized = (ReadFile(CommonShared.FILE_SCHEDULE_LIST));
                App.AppData.Schedules = s.DeSerializeObject<System.Collections.Generic.List<WiFiController.Models.RouterModels.Schedule>>(allSchedulesSerialized);
            }



            // A missing preference gives false.
            App.AppData.BlockAllStatus = Preferences.Get(AppPreferencies.BLOCK_ALL_STATE, false);
        }

        public static void LoadAppDataIosPre3Migration()
        {
            // Unlike LoadAppData, this loader requires the IP address to be in the file, takes
            // credentials only from the file, and throws out of the method when the device list is
            // missing.
            var mydocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/";
            App.AppData = new AppData();
            Serialize s = new Serialize();
            var RouterDetailsSerialized = "";
            try
            {
                AppLogger.LogInfo("Router info deserialize");                              
                RouterDetailsSerialized = ReadFile(mydocuments + CommonShared.FILE_ROUTER_SETUP);
                AppLogger.LogInfo("RouterSetup contents read");
                // Removes the LoginResult entry before deserializing, matching only the compact
                // form with a trailing comma, for either value. Example:
                // {"LoginResult":true,"IpAddress":"x"} becomes {"IpAddress":"x"}, while a spaced
                // form is left untouched.
                RouterDetailsSerialized = RouterDetailsSerialized.Replace("\"LoginResult\":true,", "").Replace("\"LoginResult\":false,", "");
                App.AppData.RouterDetails = s.DeSerializeObject<RouterDetails>(RouterDetailsSerialized);                
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo(String.Format("Router Not Setup. FILE_ROUTER_SETUP files doesnt exist or deserialize issue {0}", ex));
                // The detailed cause is logged above; the exception thrown here carries only the
                // short message.
                throw new Exception("Router Not Setup. FILE_ROUTER_SETUP files doesnt exist");
            }
            if (string.IsNullOrEmpty(App.AppData.RouterDetails.IpAddress))
            {
                AppLogger.LogInfo("Router details does not have valid IP address " + App.AppData.RouterDetails.IpAddress);
                throw new Exception("Router Not Setup. IpAddress is Null or Empty");
            }
            else
            {
                AppLogger.LogInfo("Router details valid IP address " + App.AppData.RouterDetails.IpAddress);
            }

            if (string.IsNullOrEmpty(App.AppData.RouterDetails.AdminPassword))
            {
                App.AppData.RouterDetails.AdminPassword = "password";
            }
            else
            { 
                AppLogger.LogInfo("Router Password set");
            }
            if (string.IsNullOrEmpty(App.AppData.RouterDetails.AdminUsername))
            {
                App.AppData.RouterDetails.AdminUsername = "admin";
            }
            else
            {
                AppLogger.LogInfo("Router Username " + App.AppData.RouterDetails.AdminUsername);
            }

            try
            {
                AppLogger.LogInfo("LoadRouterDetectionData Execute:");
                LoadRouterDetectionData();                
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo(String.Format("LoadRouterDetectionData Execute failed: {0}", ex));
            }   

            // Read without an existence check, so a missing device file throws from here and stops
            // the migration.
            var allDeviceDetailsSerialized = ReadFile(mydocuments + CommonShared.FILE_DEVICE_LIST);
            App.AppData.AllKnownDevices = s.DeSerializeObject<System.Collections.Generic.List<DeviceDetails>>(allDeviceDetailsSerialized);
            if (App.AppData.AllKnownDevices.Any(m => m.DeviceName == null))
            {
                for (int i = 0; i < App.AppData.AllKnownDevices.Count; i++)
                {
                    if (App.AppData.AllKnownDevices[i].DeviceName == null)
                    {
                        App.AppData.AllKnownDevices[i].DeviceName = "";
                    }
                }
            }

            foreach (var device in App.AppData.AllKnownDevices)
            {
                AppLogger.LogInfo("Converted Device: " + device.DeviceName + " " + device.MacAddress);
            }

            if (FileHelper.FileExists(mydocuments + CommonShared.FILE_SCHEDULE_LIST))
            {
                var allSchedulesSerialized = ReadFile(mydocuments + CommonShared.FILE_SCHEDULE_LIST);
                App.AppData.Schedules = s.DeSerializeObject<System.Collections.Generic.List<WiFiController.Models.RouterModels.Schedule>>(allSchedulesSerialized);
                // Only schedules of type Router are carried over; all others are dropped.
                App.AppData.Schedules = App.AppData.Schedules.FindAll(m => m.ScheduleType == ScheduleType.Router);
                foreach (var schedule in App.AppData.Schedules)
                {
                    AppLogger.LogInfo("Converted Schedules: " + schedule.Name + " " + schedule.NameInternal);
                }
            }

            if (FileHelper.FileExists(mydocuments + CommonShared.FILE_PROFILE_LIST))
            {
                var allUserGroupsSerialized = ReadFile(mydocuments + CommonShared.FILE_PROFILE_LIST);
                App.AppData.UsersGroups = s.DeSerializeObject<System.Collections.Generic.List<DeviceGroups>>(allUserGroupsSerialized);
                for (int i = 0; i < App.AppData.UsersGroups.Count; i++)
                {
                    // Same profile conversion as LoadDevicesGroupsSchedules, applied to the old
                    // file.
                    if (App.AppData.UsersGroups[i].Devices.Count >= 0)
                    {
                        foreach (var device in App.AppData.UsersGroups[i].Devices)
                        {
                            App.AppData.UsersGroups[i].AssignedDevices.Add(device.MacAddress);
                        }
                        App.AppData.UsersGroups[i].Devices = new System.Collections.Generic.List<WiFiController.Models.RouterModels.DeviceDetails>();
                    }
                    App.AppData.UsersGroups[i].GroupAction = GroupAction.Idle;
                    if (App.AppData.UsersGroups[i].ScheduleAssigned == null)
                    {
                        App.AppData.UsersGroups[i].ScheduleAssigned = new WiFiController.Models.RouterModels.Schedule();
                    }
                }
                // SaveProfileData writes to the app data directory, not to the documents folder
                // the profiles were read from.
                SaveProfileData();
                foreach (var profile in App.AppData.UsersGroups)
                {
                    AppLogger.LogInfo(String.Format("Converted Profiles: {0} {1}", profile.Name, profile.AssignedDevices.Count));
                }
            }

            // A missing preference gives false, as in the normal loader.
            App.AppData.BlockAllStatus = Preferences.Get(AppPreferencies.BLOCK_ALL_STATE, false);
        }
    }
}
