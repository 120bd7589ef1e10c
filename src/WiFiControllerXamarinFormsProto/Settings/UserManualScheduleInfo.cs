/*
 * Builds a help page on router internet scheduling as one fixed heading and one long body text.
 * The constructor sets the title and themed background, then adds a bold large heading label and a
 * medium body label to a vertical stack. It places that stack in a padded scroll view as the page
 * content. No router or app state is read, so the text is the same for every router.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class UserManualScheduleInfo : ContentPage
    {
        public UserManualScheduleInfo()
        {
            var screenWidth = App.ScreenWidth;

            // Title appears in the navigation bar when the page is pushed inside a NavigationPage.
            Title = "Router Internet Scheduling";
            // The background colour comes from the application resources at construction. A
            // missing key or a non-Color value makes the constructor throw.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Only one heading and body pair is used, so every scheduling topic lives in the
            // single body string below.
            var Label1 = "Scheduling Internet Access:";
            // Many literals end in \n partway through a sentence, so those breaks fall at fixed
            // places whatever the screen width. The label still wraps any line longer than its
            // width, so on a narrow screen one source line can show as several. The lone "\n"
            // literals add an empty line between topics.
            var Text1 = "Scheduling / Access Time / Timed Access is where the router is configured to apply a time schedule on internet access,\n" +
                        "i.e.restrict internet from 8pm to 7am every Sunday to thursday.\n" +
                        "Each router has different capabilities on the scheduling, from offering hourly grids you can block out per hour or 30 minute window\n" +
                        "across the whole week, to offeing either Access Time or Restiction time.\n" +
                        "if your router supports scheduling the Scheduling menu will be available under the Restrictions page.Visting this will\n" +
                        "show you which schedule types apply to your router. Assigning devices to schedules differ per router also. Some support\n" +
                        "one single schedule that any number of devices can be applied to, some offer a schedule per device.Under the router page\n" +
                        "lists the number of schedules.If this is set to 0, no scheduling is supported.If 1 is set only a single schedule is available.\n" +
                        "All other numbers suggest you can have a schedule per device or group of devices.\n" +
                        "Some routers support scheduling intenet access, some do not.Some routers do support schedling but the app has not been\n" +
                        "deveoped to use the scheduling. When we first developed the App only blocking was added as the configurations across each router\n" +
                        "differered so much.Now every router we add that has Scheuling support we add this in now.\n" +
                        "We are retro fitting in scheduling support for any routers that support\nit that we have not yet added.\n\n" +
                        "Setting schedules: \n" +
                        "Create and save a schedule from the Schedules page uing the add new Schedule button.\n\n" +
                        "If the Schedule page lists 'Access Allowed' you should specify the time of day to allow access.This setitng is you usually need to specify start time and end time on the same day(not overlapping days.\n" +
                        "There is no checks on bad times set so test out the restrictions. You may need to specifiy the same day, i.e. 7am to 8pm.But setitng say 7am to 3am might not be valid.\n\n" +
                        "If the Schedule states 'Access Restriction' you should specify the time internet is restricted.Usually this setting allows you to overlap a day by setting\n" +
                        "a time like 8pm to 7am.\n\n" +
                        "If the hourly grid shows, your router supports setitng the whole week by each hour of the week, allowing you full control\n" +
                        "of the schedule for the week, allowing you to block out any hours of the day.The red blocks are access denied times.\n\n" +
                        "The app requires you to set and save schedules.Once a schedule is created and saved, you can assign a schedule to individual or groups of devices.\n" +
                        "For setting schedule for a device, visit Devices page, clicking device you go to the Detailed Device page, then click the Assign Schedule\n" +
                        "link, then select(tick) the schedule you with to assign to the device, and save.This applies the schedule to the device and schedules the device.\n" +
                        "Once a device or group has a schedule assigned, you can toggle between Pause, Play or Schedule.The schedule assigned remains asssigned until reassigned or removed.\n" +
                        "Pausing a device or group persistently restricts internet access until you change the state to either Play or Scheduled.Play unrestricts all access to the internet,\n" +
                        "but keeps the schedule assigned(but inactive / disabled).\n" +
                        "Schedule sets the device or group to use the schedule assigned, and internet access will be restricted, unrestricted automatically by the router at set times.\n" +  
                        "\n" +
                        "Deleting a schedule from within the Schedule menu will remove the schedule from any devices assigned.The devices if schedule is assigned will be set to unrestricted/ play mode.\n" +
                        "Disabling a schedule from within the Schedule menu will disable the schedule on any devices assigned. The devices will still have the schedule assigned but current state disabled. \n\n" +
                        "Assigning schedules on groups can override schedules assigned per device, and vis-versa.At present the app only allows a device to have one schedule assigned.\n" +
                        "If devices or groups have Schedules assigned, they will display the Timer/Schedule icon.Schedules tinted red are actively blocked at present by the Schedule. Schedules tinted blue are assigned\n" +
                        "but not blocking internet access at current time.Schedules tinted grey are schedule assigned but the schedule is disabled.\n" +
                        "\n" +
                        "To remove any restrictions from a device, set the device as 'Always Allowed' ticked device to clear all schedules/restrictions and to limit the device from being applied to restrictions.\n\n";

            // Children are added top to bottom in a vertical stack, and StartAndExpand keeps the
            // content at the top while the layout takes spare height.
            StackLayout stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.StartAndExpand;
            // Heading and body read the TextPrimaryColor and TextSecondaryColor keys as each label
            // is built, so both must exist in the app resources as Color values.
            stack.Children.Add(new Label() { Text = Label1, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text1, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });

            // The scroll view lets the body run past the screen height, and the 16-unit padding on
            // each side keeps text off the edges.
            var scroll = new ScrollView();
            scroll.Padding = new Thickness(16, 16, 16, 16);
            scroll.Content = stack;

            // Setting Content attaches the scroll view, and the stack through it, to the page.
            Content = scroll;
        }
    }
}
