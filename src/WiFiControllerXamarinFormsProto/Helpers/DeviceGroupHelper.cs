/*
 * Chooses which picture path to show for a device group, the sad one or the happy one, from the
 * group's overall restriction mode and, for scheduled groups, whether the assigned schedule is
 * active now.
 */
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class DeviceGroupHelper
    {
        public static string PersonIsHappyOrSadSourceImage(DeviceGroups deviceGroup)
        {
            switch (App.AppData.GroupGetOverallRestrictMode(deviceGroup.Name))
            {
                // Block shows the sad picture when one is set; with no sad picture the break
                // leaves the switch and the happy picture is returned.
                case RestrictMode.Block:
                    {
                        // return the sad url if exists
                        if (!string.IsNullOrEmpty(deviceGroup.SadPictureLocation))
                        {
                            return deviceGroup.SadPictureLocation;
                        }
                        break;
                    }
                // Schedule shows sad only while the schedule is active and a sad picture exists;
                // for example, sad set and schedule inactive breaks out to happy, and sad empty
                // returns happy without checking the schedule.
                case RestrictMode.Schedule:
                    {
                        // return the sad url while is active
                        if (!string.IsNullOrEmpty(deviceGroup.SadPictureLocation))
                        {
                            if (!App.Controller.IsScheduleActive(deviceGroup.ScheduleAssigned))
                            {
                                break;
                            }

                            return deviceGroup.SadPictureLocation;
                        }
                        return deviceGroup.HappyPictureLocation;
                    }
                case RestrictMode.Unrestrict:
                    {
                        return deviceGroup.HappyPictureLocation;
                    }
                case RestrictMode.Mixed:
                    {
                        return deviceGroup.HappyPictureLocation;
                    }
            }
            // shouldn't be possible but means we look happy
            return deviceGroup.HappyPictureLocation;
        }
    }
}
