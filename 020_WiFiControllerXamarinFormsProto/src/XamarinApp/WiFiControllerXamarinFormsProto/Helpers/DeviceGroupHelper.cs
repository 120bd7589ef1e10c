using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class DeviceGroupHelper
    {
        public static string PersonIsHappyOrSadSourceImage(DeviceGroups deviceGroup)
        {
            switch (App.AppData.GroupGetOverallRestrictMode(deviceGroup.Name))
            {
                case RestrictMode.Blocked:
                    {
                        // return the sad url if exists
                        if (!string.IsNullOrEmpty(deviceGroup.SadPictureLocation))
                        {
                            return deviceGroup.SadPictureLocation;
                        }
                        break;
                    }
                case RestrictMode.BlockedBySchedule:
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
                case RestrictMode.None:
                    {
                        return deviceGroup.HappyPictureLocation;
                    }
                case RestrictMode.Unavailable:
                    {
                        return deviceGroup.HappyPictureLocation;
                    }
            }
            // shouldn't be possible but means we look happy
            return deviceGroup.HappyPictureLocation;
        }
    }
}
