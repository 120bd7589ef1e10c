/*
 * Builds the scrollable settings menu as a single column of rows. Each row comes from a private
 * factory method that gets an icon/title/description StackLayout from CustomCells and attaches a
 * TapGestureRecognizer. A tap either pushes another page onto Navigation, opens an external link
 * or browser, or hands off to a helper for email, sharing or store review. The constructor decides
 * which rows appear and in what order: router blocking mode, the App.IsBlockingIAP flag and the
 * device platform each gate one optional row, and every other row is added unconditionally. Row
 * descriptions built from preferences are read once, when the page is constructed.
 */
using System;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Localization.Resources;
using WiFiController.Documentation;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// Settings menu page; all its layout is built in the constructor and each row owns its own tap
    /// handler, so no state is shared between rows.
    /// </summary>
    public class SettingsPage : ContentPage
    {
        /// <summary>
        /// Icon size passed to most row factories; the last three rows are given the literal 30
        /// instead, so changing this value does not resize them.
        /// </summary>
        private static readonly int imageSize = 30;

        public SettingsPage()
        {
            // The title comes from the localized resources, and the background color is looked up
            // by key in the application resource dictionary.
            Title = AppResource.TextSettings;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // A label holding a single space acts as a blank spacer between the version row and
            // the rest of the menu.
            Label aTemp = new Label
            {
                Text = " "
            };

            // The version row is always the first child, so the version number sits at the top of
            // the menu whatever else is shown.
            var stackLayout = new StackLayout
            {
                Children =
                {
                        customCellsVersionInfo(imageSize),
                        aTemp,
                }
           };

            // The hub information row is added only when the router's blocking mode is
            // FirewallRules. Because it is added right after the spacer, it appears above every
            // other optional row.
            if (App.AppData.RouterDetails.BlockingMode == WiFiController.Models.RouterModels.RouterBlockingMode.FirewallRules)
            {
                stackLayout.Children.Add(customCellMySkyNowTvImportantInfo(imageSize));
            }

            // The shop row appears only while App.IsBlockingIAP is true; otherwise the menu skips
            // straight to the next check.
            if (App.IsBlockingIAP)
                {
                    stackLayout.Children.Add(customCellShop(imageSize));
                }

            // The Our Apps row is shown on every platform except iOS.
            if (DeviceInfo.Platform != DevicePlatform.iOS)
            {
                stackLayout.Children.Add(customCellOurApps(imageSize));
            }

            // From here on, rows are added unconditionally, and their order of addition is their
            // top-to-bottom order on screen.
            stackLayout.Children.Add(customCellEmailUs(imageSize));
            stackLayout.Children.Add(customCellRatings(imageSize));
            stackLayout.Children.Add(customCellShareUs(imageSize));
            stackLayout.Children.Add(customCellWebsite(imageSize));
            stackLayout.Children.Add(customCellWebsiteSupport(imageSize));
            stackLayout.Children.Add(customCellTwitter(imageSize));
            stackLayout.Children.Add(customCellFacebookShare(imageSize));
            stackLayout.Children.Add(customCellLanguageSelect(imageSize));
            stackLayout.Children.Add(customCellLegends(imageSize));
            stackLayout.Children.Add(customCellUserManual(imageSize));
            stackLayout.Children.Add(customCellAdvice(imageSize));
            stackLayout.Children.Add(customCellNetFilter(imageSize));
            stackLayout.Children.Add(customCellPrivacy(imageSize));
            stackLayout.Children.Add(customCellTerms(imageSize));
            stackLayout.Children.Add(customCellOSSettings(imageSize));
            // The MAC-masking switch row is built entirely by CustomCells rather than by a local
            // factory, so its tap or toggle behavior lives there. It is passed the same secondary
            // text color as the other rows.
            stackLayout.Children.Add(CustomCells.CustomCell_MaskMACAddress_Switch((Color)Application.Current.Resources["TextSecondaryColor"], imageSize));
            stackLayout.Children.Add(customCellAppThemeSelect(imageSize));
            stackLayout.Children.Add(customCellAppData(30));
            stackLayout.Children.Add(customCellMyAppData(30));
            stackLayout.Children.Add(customCellMyLogEntries(30));

            // The rows are wrapped in a ScrollView so the full list stays reachable when it is
            // taller than the screen.
            var stackLayoutWithScroll = new ScrollView
            {
                Content = stackLayout
            };
            // Eight units of padding are added above and below the list only; there is no
            // horizontal padding.
            stackLayoutWithScroll.Padding = new Thickness(0, 8, 0, 8);

            Content = stackLayoutWithScroll;
        }

        /// <summary>
        /// Version row: the description slot shows AppInfo.VersionString, and tapping opens the
        /// version details page. Each factory's imageSize parameter shadows the static field of the
        /// same name.
        /// </summary>
        StackLayout customCellsVersionInfo(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsVersion.png", AppResource.TextVersion, AppInfo.VersionString, "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // PushAsync is started without being awaited, so the handler returns at once and the
            // navigation finishes on its own.
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageVersionInfo());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// The title is built from Device.RuntimePlatform, so on Android it reads "Android App
        /// Settings". Tapping opens the operating system's settings screen for this app through
        /// AppInfo.ShowSettingsUI.
        /// </summary>
        StackLayout customCellOSSettings(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settings.png", Device.RuntimePlatform + " App Settings", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                AppInfo.ShowSettingsUI();
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// The row's title is the support address itself, and composing the message is left to
        /// EmailHelper.SendSupportEmail.
        /// </summary>
        StackLayout customCellEmailUs(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsEmail.png", "support@parental-router.example", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                EmailHelper.SendSupportEmail();
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping delegates to AppStoreReview.RequestAppStoreReviewNow, which decides how the
        /// store review prompt is shown.
        /// </summary>
        StackLayout customCellRatings(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsRating.png", AppResource.TextReviewAndRateApp, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Helpers.AppStoreReview.RequestAppStoreReviewNow();
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Builds the share message once, when the row is created. The store link for the current
        /// platform is listed first; on iOS the iOS link comes before the Android one, and on any
        /// other platform the order is reversed.
        /// </summary>
        StackLayout customCellShareUs(int imageSize = 30)
        {
            string appLinks = "";
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                appLinks = "iOS: https://apps.apple.com/app/id0000000000 \n\nAndroid: https://play.google.com/store/apps/details?id=com.example.parentalrouter \n\n";
            }
            else
            {
                appLinks = "Android: https://play.google.com/store/apps/details?id=com.example.parentalrouter \n\niOS: https://apps.apple.com/app/id0000000000 \n\n";
            }

            // The fixed promotional text and website line come first, and the platform-ordered
            // store links are appended after them.
            string shareText = "Hey there, I wanted to let you know about this cool app 'WiFi Blocker' Parental Control Router App, with easy setup, powerful blocking and scheduling available to ensure your kids are not online past their bed times, check it out today:- \n\nWWW: https://www.parental-router.example \n\n" + appLinks;

            // Unlike most rows, this one fills the fourth text argument, giving a "Share this app
            // with friends" line under the title.
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsShare.png", "Share Us", "", "Share this app with friends", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // The lambda captures the shareText built above, so every tap shares the same
                // text.
                ShareHelper.ShareUs(shareText);
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Twitter row: the tap first tries the app's own URI scheme, so the installed app can
        /// handle it.
        /// </summary>
        StackLayout customCellTwitter(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsTwitter.png", "Twitter", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                try
                {
                    Launcher.OpenAsync(new Uri("twitter://user?user_id=ExampleUser"));
                }
                catch (Exception ex)
                {
                    // If the app-scheme call throws, the same profile is opened as a regular web
                    // address.
                    Launcher.OpenAsync(new Uri("https://twitter.com/ExampleUser"));
                }
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Facebook row: it follows the same pattern as the Twitter row, trying the app's page URI
        /// first and falling back to the web page if that call throws.
        /// </summary>
        StackLayout customCellFacebookShare(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsFacebook.png", "Facebook", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                try
                {
                    Launcher.OpenAsync(new Uri("fb://page/examplepage/"));
                }
                catch (Exception ex)
                {
                    Launcher.OpenAsync(new Uri("https://facebook.com/examplepage"));
                }
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;

        }

        /// <summary>
        /// Opens the main website through BrowserHelper.BrowserOpenAsync.
        /// </summary>
        StackLayout customCellWebsite(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsWebsite.png", AppResource.TextOurWebsite, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                BrowserHelper.BrowserOpenAsync("https://www.parental-router.example");
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Opens the support section of the same website, again through BrowserHelper.
        /// </summary>
        StackLayout customCellWebsiteSupport(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsSupport.png", AppResource.TextSupportWebsite, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                BrowserHelper.BrowserOpenAsync("https://www.parental-router.example/support");
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// The description shows the stored language preference, or "Auto" when none has been
        /// saved, for example "Set Language (Auto)". It is read only when this page is built, so a
        /// choice made on the selection page appears here only when SettingsPage is constructed
        /// again.
        /// </summary>
        StackLayout customCellLanguageSelect(int imageSize = 30)
        {
            var language = "Set Language (" + Preferences.Get(AppPreferencies.LANGUAGE, "Auto") + ")";

            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsLanguage.png", AppResource.TextLanguage, "", language, (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageLanguageSelect());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Same pattern as the language row, but for the app theme preference. The default is also
        /// "Auto", and the value is likewise read once at construction.
        /// </summary>
        StackLayout customCellAppThemeSelect(int imageSize = 30)
        {
            var theme = "Set App Theme (" + Preferences.Get(AppPreferencies.APP_THEME_PREFERENCE, "Auto") + ")";

            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("theme.png", "App Theme", "", theme, (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageThemeSelect());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the legends page.
        /// </summary>
        StackLayout customCellLegends(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsLegends.png", AppResource.TextLegends, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageLegends());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Uses a warning icon so the row stands out. It is created only when the router is in
        /// FirewallRules mode, and it opens the hub information page in the Settings namespace.
        /// </summary>
        StackLayout customCellMySkyNowTvImportantInfo(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("warning_black_48dp.png", "Sky NowTv Hub Info", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.SettingsPageSkyHubInfo());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the product purchase page from the Shop namespace; this row is only built
        /// when App.IsBlockingIAP is true.
        /// </summary>
        StackLayout customCellShop(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("purchase.png", "Shop", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Shop.BuyOurProductsPage());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the Our Apps page; the constructor never builds this row on iOS.
        /// </summary>
        StackLayout customCellOurApps(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("menu_BlockApps.png", "Our Apps", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.SettingsPageOurApps());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the user manual page.
        /// </summary>
        StackLayout customCellUserManual(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsUserManual.png", AppResource.TextUserManual, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageUserManual());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping opens an external advice website in the browser, rather than the in-app
        /// SettingsPageAdvice page.
        /// </summary>
        StackLayout customCellAdvice(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsAdvice.png", AppResource.TextAdvice, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                BrowserHelper.BrowserOpenAsync("https://www.advice-site.example/parental-controls");
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the internet filtering page.
        /// </summary>
        StackLayout customCellNetFilter(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsFilter.png", AppResource.TextInternetFiltering, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageInternetFilter());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the terms and conditions page.
        /// </summary>
        StackLayout customCellTerms(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsTerms.png", AppResource.TextTermsAndConditions, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageTermsConditions());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;

        }

        /// <summary>
        /// Tapping pushes the privacy policy page.
        /// </summary>
        StackLayout customCellPrivacy(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsPrivacy.png", AppResource.TextPrivacyPolicy, "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPagePrivacy());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;
        }

        /// <summary>
        /// Tapping pushes the app data page. Its title is a fixed English string, not a localized
        /// resource.
        /// </summary>
        StackLayout customCellAppData(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsData.png", "App Data", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageAppData());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;

        }

        /// <summary>
        /// Shares its icon with the App Data row. Tapping pushes SettingsPageMyInfo with the
        /// arguments true and null.
        /// </summary>
        StackLayout customCellMyAppData(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsData.png", "My App Data", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new SettingsPageMyInfo(true, null));
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;

        }

        /// <summary>
        /// Also shares the data icon. Tapping pushes the log entries page in the Settings
        /// namespace.
        /// </summary>
        StackLayout customCellMyLogEntries(int imageSize = 30)
        {
            StackLayout xStacky = CustomCells.MainMenuIconTitleDescriptionCell("settingsData.png", "My Log Entries", "", "", (Color)Application.Current.Resources["TextSecondaryColor"], imageSize);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.SettingsPageMyLogEntries());
            };
            xStacky.GestureRecognizers.Add(tapGestureRecognizer);

            return xStacky;

        }
    }
}
