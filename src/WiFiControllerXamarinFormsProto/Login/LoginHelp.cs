/*
 * Builds a scrollable help page for router login problems, made of headers, fixed troubleshooting
 * text, router-specific instructions and a button that opens the router's admin page. The
 * constructor builds the whole layout in a single-column grid. Each row is added in three steps:
 * append an Auto-height RowDefinition, place a child at gridRow, then increment gridRow, so the
 * order of these blocks is the order on screen. The button click goes to an async method that
 * builds a URL from App.AppData.RouterDetails, opens it in the system browser and discards any
 * exception.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Login
{
    /// <summary>
    /// The page keeps no fields of its own; everything it shows is read from App statics, either
    /// while the constructor runs or when the button is clicked.
    /// </summary>
    public class LoginHelp : ContentPage
    {
        public LoginHelp()
        {

            this.Title = "Login Help";
            // Resources are looked up by key. A missing key makes the ResourceDictionary indexer
            // throw KeyNotFoundException, and a value that is not a Color fails the cast, so
            // either fault stops the page from being constructed.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            Grid MainLayout = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            // gridRow is the index of the next free row. It must equal RowDefinitions.Count before
            // each placement, so each child lines up with the definition added just before it. For
            // example, after the header, instructions and spacer it is 3, and the Login Fail
            // header lands in row 3.
            int gridRow = 0;

            // This single star-width column takes the full width, which is why every Children.Add
            // call below uses column 0.
            MainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });



            // 1 row add - header
            Label lblWifiHeader = new Label
            {
                Text = "Credentials Required",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold
            };


            // The instructions come from the controller and are copied into Text once, so they
            // stay fixed until a new page instance is built.
            Label lblInstructions = new Label
            {
                Text = App.Controller.RouterCredentialsInstructions(),
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };


            // Auto height makes each row as tall as its content. Long text therefore wraps and
            // makes the grid taller, and the ScrollView then scrolls that height.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblWifiHeader, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblInstructions, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // An empty label in its own row works as a blank gap between the credentials section
            // and the Login Fail section.
            MainLayout.Children.Add(new Label { Text = "" }, 0, gridRow);

            gridRow++;

            // 1 row add - header

            Label lblLoginFail = new Label
            {
                Text = "Login Fail?",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold
            };
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblLoginFail, 0, gridRow);

            gridRow++;

            // The numbered troubleshooting items are joined into one literal. Blank lines made
            // with \n\n separate them, so each item reads as its own paragraph inside a single
            // label.
            string appFailHelp = "Validate your password. \n" +
"Typical issues that can occur with a Login Fail on the app:-\n\n" +

"    #1 You're using the wrong password (usually password is NOT the wifi password) :\n" +
"Solution you should Validate your password is correct simply by visiting your routers web page (you can go there easy using button below), " +
"and logging in with the Admin/Settings username and password to validate your router credentials.\n" +
"Note: Ensure you logout from the web page as most routers only support a single login simultanously. \n" +
"Leave your web page in a logged out state. \n\n" +

"    #2 Router Setup may require some setup on your router's Web Page before the App can use your routers admin page. \n" +
"Some routers require setup on the web page before the web page functionality can be used in our app. for Example setting the " +
"language, setting password(forced password change), setting SSID/ WiFi names or confirming settings first. \n" +
"Solution, visit your router's web page and perform any setup if required. You should leave the web page setup and with login page present or at homepage. \n\n" +

"#    3 Your router has been upgraded software (either by yourself or automatic by your ISP or Router auto update), " +
"and the software on the router has changed the login commands from the version our app was developed against. " +
"If your router has had a firmware / software update, and if this update changes the login commands, the app can stop working. " +
"We have had some routers this needs updating specifically to fix login issues. " +
"This is out of our control and we rely on customers getting in touch to tell us when this happens and we can get " +
"our routers upgraded and fix any issues and issue app update. If you can login through web page, .. then App always reports Fail, this could be the " +
"problem if it is none of the other possible issues here.\n\n" +

"     #4  : Your telco maybe updated your router software, it maintained your WiFi passwords and WiFi names, but reset your Admin login to " +
"defaults. We've seen this occur with some users and even our own router. If you see your router admin password default to factory reset default password every few months, " +
"this could be happening. If you see your router password change regularly/daily, gremlins / kids might be at work.\n\n" +

"    #5 : You and your partner are using the App, and your router does not support multiple login sessions simultaniously. " +
"One app session will be given access, but second App session will be rejected, and password entry prompted from App, but Login Fail reported. \nWe'll look to add " +
"'Another user logged in' message in future. Closing the app or minimising the app performs your router logout. " +
"This usually allows access for another app user or web page login to now work" +
"\n" +
"NOTE: Special note to Sky / NowTv router users - logging in from _another_ device to your routers web page locks the router web page" +
" and our app from accessing it for up to 45 minutes even after a logout!" +
"So if you login to your router to check/change your password, using a different device, you'll be locked " +
"out for a while. This also applies to using the app by two parents, something to be aware of being locked out if another user was recently" +
" using the app on another device. Quick workaround is to power cycle the router, wait a few minutes and login or open app.\n\n" +
"    #6 : Some routers lock the login for a number of minutes on 3 or more failed login attempts. Our app does not report this, " +
"only that Login has failed. Quick way around this is to Reboot your router, and allow up 5 minutes to pass then try Login from App again. \n\n" +
"    #7 : Some routers shut down their web admin page after not being used for a period of time. A reboot can fix this sometimes on some router models. " +
"Also some routers were not designed/ tested for this web admin use on a daily basis and can lockup and perhaps suffer memory leaks, and as a result " +
"sometimes a reboot of your router can fix this on some models.\n\n" +

"    #8 : Gremlins / Kids at work. Its important as bill payer of the WiFi that you own your routers password. Change it to a strong password " +
"and if you spot the password changing back to factory defaults or you cannot access it, regularly, kids might be getting fed up of being blocked " +
"and looked under the router for the password, logged in and unblocked themselves. Its important to change your router password to a strong " +
"password especially if your router default password is admin/admin or admin/password. There are even router hijacking trojans/malware/virus " +
"scripts around that can hijack routers from rogue web sites, target the DNS of routers known to have weak default passwords, so please change " +
"your router password today! And write it down if you're like me suffering password creep.\n\n" +

"Every router is different, offers different functionality and stability, and our app implements each router with different code, so one problem with " +
"one router will not mean same problem accorss every router. To speed up getting your issue fixed (i.e.login issue that is a bug), or help in general " +
"If you're emailing in support or leaving ~1* ratings, please state your router's brand, make and model (and ideally firmware version from your router if possible), " +
"as this will help us fix any issues and help with support. Failure to do so will result in delayed turnaround as we need to know this information to help.  Thanks.";


            // All of the troubleshooting text goes into this one label in one Auto row, so it
            // wraps and scrolls as a single block.
            Label lblFailHelp = new Label
            {
                Text = appFailHelp,
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblFailHelp, 0, gridRow);

            gridRow++;

            // section 2 - open router web --------
            Label lblHelpRouterConfig = new Label
            {
                Text = "Open your Routers Webpage in a Browser",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold
            };
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblHelpRouterConfig, 0, gridRow);

            gridRow++;

            // Create the Open Router button
            Button btnOpenRouterWebPage = WiFiControllerXamarinFormsProto.Styles.ControlStyles.StandardButton("Open Router Web Page Login");
            // The handler is attached once, here in the constructor, so each click starts exactly
            // one browser open attempt.
            btnOpenRouterWebPage.Clicked += OpenRoutersWebPageButton_Clicked;
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(btnOpenRouterWebPage, 0, gridRow);

            gridRow++;
            // A spacer row after the button separates it from the Forgot Password section.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(new Label { Text = "" }, 0, gridRow);

            gridRow++;

            // section 3 - header ----------------------
            Label lblForgotPassword = new Label
            {
                Text = "Forgot Password?",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold
            };

            // The two trailing newlines leave space between this fixed introduction and the
            // router-specific reset steps shown in the next row.
            string info2 = "If you have forgotten your router password, and cannot login to your router through its web page, you're maybe left to the last resort of resetting your router to factory defaults. This resets your routers password back to the default password thats on the router label. See below\n\n";

            Label lblResetRouter = new Label
            {
                Text = info2,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontSize = App.FontSizeMedium
            };


            // The reset steps are router-specific text from the controller, read once when the
            // page is built, like the credentials instructions.
            string info = App.Controller.RouterFactoryResetInstructions();

            Label lblResetHelp = new Label
            {
                Text = info,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontSize = App.FontSizeMedium
            };

            // The forgot-password rows are placed in this order: header, introduction, controller
            // instructions, then two spacer rows that pad the end of the scrollable area.
            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblForgotPassword, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblResetRouter, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(lblResetHelp, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainLayout.Children.Add(new Label { Text = "" }, 0, gridRow);

            gridRow++;

            MainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The second trailing spacer adds more blank space at the bottom, so the last
            // instructions do not sit against the edge of the screen when scrolled to the end.
            MainLayout.Children.Add(new Label { Text = "" }, 0, gridRow);

            gridRow++;

            // The double converts implicitly to a Thickness, which insets the grid by 20 units on
            // all four sides.
            MainLayout.Margin = 20;
            // The grid is wrapped in a ScrollView because the Auto rows add up to more than a
            // screen height; without it the lower sections would be cut off.
            this.Content = new ScrollView { Content = MainLayout };
        }

        /// <summary>
        /// The handler calls BrowserOpenAsync without awaiting it. Because that method returns
        /// void, the handler returns at once while the browser launch continues.
        /// </summary>
        private void OpenRoutersWebPageButton_Clicked(object sender, EventArgs e)
        {
            BrowserOpenAsync();
        }

        /// <summary>
        /// The method is async void so a click can start it. Its catch-all block keeps any failure
        /// inside, so a failed launch shows nothing to the user.
        /// </summary>
        private async void BrowserOpenAsync()
        {
            try
            {
                await Browser.OpenAsync(App.AppData.RouterDetails.HttpType.ToString().ToLower() + "://" + App.AppData.RouterDetails.IpAddress, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

    }
}
