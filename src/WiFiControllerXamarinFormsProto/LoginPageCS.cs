/*
 * Shows the router login form and runs the login, then replaces the app's main page based on the
 * result. The constructor builds the controls and asks App.Controller.InitialLogin which
 * credentials the router needs; that answer hides the username field or turns it into a WPS key
 * field. It also keeps the answer in InitialLoginResult, because the click handler reads it later
 * to decide where the entry text goes. OnLoginButtonClicked writes the typed values into the
 * shared App.AppData.RouterDetails before it calls Login, which takes no arguments. Success,
 * setup-required and another-session results move to a new main page, and any other result leaves
 * the user here to retry.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto.Styles;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using WiFiControllerXamarinFormsProto.Login;
using WiFiController.Models.RouterModels;
using WiFiController.Localization.Resources;

namespace WiFiControllerXamarinFormsProto
{
    public class LoginPageCS : ContentPage
    {
        /// <summary>
        /// Built in the constructor and read again by the click handler, which changes their
        /// visibility, text and enabled state.
        /// </summary>
        Entry usernameEntry;
        Entry passwordEntry;
        Label routerModelInfo;
        Label LoginResultLabel;
        Label RouterLoginInstructions;
        Label usernameLabel;
        Label passwordLabel;
        ActivityIndicator activityIndicator;
        Button loginButton;
        Button loginHelp;
        /// <summary>
        /// Set once in the constructor; the click handler compares it with RequirePasswordAndWpsKey
        /// to decide whether the first entry holds a username or a WPS PIN.
        /// </summary>
        private InitialLoginResult InitialLoginResult { get; set; }

        public LoginPageCS()
        {
            // The SETUPCOMPLETE preference separates a returning login from the first-run wizard;
            // the same key picks the page to open after a successful login.
            Title = Preferences.ContainsKey(AppPreferencies.SETUPCOMPLETE) ? "Login Required" : "Setup Wizard Login";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            routerModelInfo = new Label
            {
                Text = "Router Detected : " + ((App.AppData.RouterDetails.Model.ToString().Replace("_", " "))),
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge
            };

            usernameLabel = new Label
            {
                Text = AppResource.TextLoginPageUsername,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge
            };

            usernameEntry = new Entry
            {
                Text = App.AppData.RouterDetails.AdminUsername,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
                Placeholder = "Enter Username",
                PlaceholderColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };

            passwordLabel = new Label
            {
                Text = AppResource.TextLoginPagePassword,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge
            };

            passwordEntry = new Entry
            {
                IsPassword = true,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
                Placeholder = "Enter Password",
                PlaceholderColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };

            loginButton = ControlStyles.StandardButton("Login");
            loginButton.Clicked += OnLoginButtonClicked;

            loginHelp = ControlStyles.StandardButton("Login Help");
            loginHelp.Clicked += LoginHelp_Clicked;
            loginHelp.VerticalOptions = LayoutOptions.EndAndExpand;

            // A single space instead of empty text gives the result label a line of height before
            // any message appears.
            LoginResultLabel = new Label
            {
                Text = " ",
                FontSize = App.FontSizeLarge,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
            };

            // The indicator spins the whole time and only its visibility changes, so showing or
            // hiding it is enough to start or stop the busy cue.
            activityIndicator = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                IsRunning = true,
                Color = (Color)Application.Current.Resources["TextPrimaryColor"]
            };

            // The constructor calls this synchronously, so the page is not built until the
            // controller answers.
            InitialLoginResult = App.Controller.InitialLogin();
            switch (InitialLoginResult)
            {
                // Only the password is needed here, so the username row is hidden and the click
                // handler stores whatever its entry holds as the username.
                case InitialLoginResult.RequirePassword:
                    {
                        usernameLabel.IsVisible = false;
                        usernameEntry.IsVisible = false;
                        break;
                    }
                // The username row is reused for the WPS key by relabelling it; the click handler
                // then moves its text into AdminWpsPin instead of AdminUsername.
                case InitialLoginResult.RequirePasswordAndWpsKey:
                    {
                        usernameEntry.IsEnabled = true;
                        usernameLabel.Text = "WPS Key";
                        usernameEntry.Placeholder = "Enter WPS Key";
                        break;
                    }
            }

            RouterLoginInstructions = new Label
            {
                Text = App.Controller.RouterCredentialsInstructions(),
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontSize = App.FontSizeMedium
            };

            var activityIndicatorStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                Orientation = StackOrientation.Horizontal,
                Children = { activityIndicator }
            };

            // The blank single-space labels act as vertical spacers between groups of controls.
            var mainLoginStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children = {
                    routerModelInfo,
                    new Label{Text = " "},
                    new Label{Text = " "},
                    usernameLabel,
                    usernameEntry,
                    passwordLabel,
                    passwordEntry,
                    loginButton,
                    new Label{Text = " "},
                    LoginResultLabel,
                    activityIndicatorStack,
                    new Label{Text = " "},
                    RouterLoginInstructions
                }
            };

            // EndAndExpand on this stack and on the help button pushes help to the bottom of the
            // page when there is spare height.
            var loginHelpStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children = { loginHelp, new Label { Text = " " } }
            };

            var theStack = new StackLayout
            {
                Children = {
                    mainLoginStack,
                    loginHelpStack
                }
            };

            // Wrapped in a ScrollView so the form can still be reached on short screens or with
            // large fonts.
            Content = new ScrollView
            {
                Content = theStack
            };

        }

        private void LoginHelp_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new LoginHelp { Title = "Login Help" });
        }

        private void OpenRoutersWebPageButton_Clicked(object sender, EventArgs e)
        {
            BrowserOpenAsync();
        }

        async void BrowserOpenAsync()
        {
            try
            {
                await Browser.OpenAsync(App.AppData.RouterDetails.HttpType.ToString().ToLower() + "://" + App.AppData.RouterDetails.IpAddress, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
        async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            // Shows the spinner and disables the button so the user cannot start a second login
            // while this one runs.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                activityIndicator.IsVisible = true;
                loginButton.IsEnabled = false;
            });

            // Only one mode's fields are filled and the other credential is set to an empty
            // string, so values left over from an earlier attempt are not sent along.
            if (InitialLoginResult == InitialLoginResult.RequirePasswordAndWpsKey)
            {
                App.AppData.RouterDetails.AdminWpsPin = usernameEntry.Text;
                App.AppData.RouterDetails.AdminPassword = passwordEntry.Text;
                App.AppData.RouterDetails.AdminUsername = "";
            }
            else
            {
                App.AppData.RouterDetails.AdminUsername = usernameEntry.Text;
                App.AppData.RouterDetails.AdminPassword = passwordEntry.Text;
                App.AppData.RouterDetails.AdminWpsPin = "";
            }


            // Login runs on a worker thread so the UI stays responsive while the router answers;
            // the code after the await reads its result status.
            var result = await Task.Run(() => App.Controller.Login());

            if (result.LoginResultStatus == LoginResultStatus.Success)
            {
                LoginResultLabel.TextColor = (Color)Application.Current.Resources["TextPrimaryColor"];
                LoginResultLabel.Text = "Login Successful" + App.AppData.RouterDetails.RouterStatus.ToString();
                // Credentials are saved only after a Success status, so a failed attempt does not
                // replace the stored ones.
                FileHelper.SaveRouterConnectionCredentials();

                if (Preferences.ContainsKey(AppPreferencies.SETUPCOMPLETE))
                {
                    // On a configured app the controller syncs before the main page is shown; on
                    // first run the setup wizard page opens instead.
                    App.Controller.SyncLaunch();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new MainPageCS();
                    });
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new LoginSuccessRunSetupWizard();
                    });
                }
			}
			else if (result.LoginResultStatus == LoginResultStatus.SetupRequired)
            {
                // This and the next branch replace the whole main page with an error page wrapped
                // in navigation, so this login page is left behind.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new ErrorRouterSetupRequied())
                    {
                        BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
                    };
                });
            }
            else if (result.LoginResultStatus == LoginResultStatus.AnotherAdminSessionInUse)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new ErrorRouterAnotherSession())
                    {
                        BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
                    };
                });

            }
            else
            {
                // Only the failure branch undoes the busy state, because every other branch leaves
                // this page; the spinner hides, the button is enabled again and a red failure
                // message appears.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    activityIndicator.IsVisible = false;
                    LoginResultLabel.Text = AppResource.TextLoginFail;
                    LoginResultLabel.TextColor = (Color)Application.Current.Resources["AppRed"];
                    loginButton.IsEnabled = true;
                });

            }

        }
    }
}
