/*
 * Builds a scrollable page that lists each timed-access extension ticket from the app data and
 * shares a ticket through the platform share sheet when any part of its row is tapped. The
 * constructor does all the work. It sizes rows from the screen width and font scale, puts an
 * explanation label across all columns in the first row, then adds one row per ticket with an
 * icon, the ticket text and a share image. Taps call ShareText, which passes the message to
 * Xamarin.Essentials Share, unless in-app-purchase blocking is on and restrictions are not
 * purchased.
 */
using System;
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;


namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsWiFiTokenExtend : ContentPage
    {
        public RestrictionsWiFiTokenExtend()
        {
            Title = "WiFi Reward Tokens";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Rows are built only once, here in the constructor, so later changes to this list do
            // not show on a page that is already built.
            List<string> extendTokens = App.AppData.TimedAccessExtensionTickets;

            Grid secondLayout = new Grid();
            int rowIndex = 0;


            // Worked example: a screen width of 700 and a font scale of 1.5 give 700 / 7 = 100,
            // then 150. That 150 is the ticket row height; the ticket image then requests 180 and
            // the share image 60.
            double iconsWidth = App.ScreenWidth / 7;
            iconsWidth *= App.FontScaleInformation;
            // 1st column for icons and 2nd column for description 
            secondLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The star widths split the grid 1:6:1, so a width of 800 gives 100, 600 and 100.
            secondLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            secondLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            string explainText = "Kids not doing their daily chores due to cyborg addition behaviour? Solution:- Block their WiFi, Chore completed, issue a WiFi reward ticket granting them 45 minutes Wifi time.";

            // Only this first row is star-sized, so it takes whatever height the fixed-height
            // ticket rows leave over.
            secondLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Label explainWiFiReward = new Label
            {
                Text = explainText,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
                Margin = 8,
                VerticalTextAlignment= TextAlignment.Center
                };
            secondLayout.Children.Add(explainWiFiReward, 0, rowIndex);
            // Spanning all three columns gives the explanation the full page width.
            Grid.SetColumnSpan(explainWiFiReward, 3);
            rowIndex++;


            // Each pass through the loop captures its own extendToken, so each row's handler
            // shares its own ticket.
            foreach (string extendToken in extendTokens)
            {
                var tapSetExtendToken = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapSetExtendToken.Tapped += delegate (object sender, EventArgs args)
                {
                    // The handler returns early only when both conditions hold: blocking is on and
                    // restrictions are not purchased.
                    if (App.IsBlockingIAP)
                        if (App.MyAppIAPInventory.IsRestrictionsPurchased == false)
                        { return; }
                    // Exceptions thrown while the share is being started are swallowed. ShareText
                    // is async void, so a failure after its await never reaches this catch.
                    try
                    {
                        String shareMessage = extendToken + "\nFor 45 Minute Online, Enter Code into webpage: http://fritz.box/tools/kids_not_allowed.lua";
                        ShareText(shareMessage, "WiFi Token Time", "WiFi Time Extension Token");
                    }
                    catch (Exception)
                    {

                    }
                };

                secondLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(iconsWidth) });

                //add icon image               
                var ticketImageLocked = new Image
                {
                    Source = "menuWifiTicket.png",
                    WidthRequest = iconsWidth * 1.2,
                    MinimumWidthRequest = iconsWidth * 1.2,
                    HeightRequest = iconsWidth * 1.2,
                    MinimumHeightRequest = iconsWidth * 1.2,
                    Aspect = Aspect.AspectFit
                };

                //add label name
                Label tokenLabel = new Label
                {
                    Text = extendToken,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontAttributes = FontAttributes.Bold,
                    FontSize = App.FontSizeLarge
                };

                //add share button
                var shareButton = new Image
                {
                    Source = "settingsShare.png",
                    WidthRequest = iconsWidth * 0.4,
                    MinimumWidthRequest = iconsWidth * 0.4,
                    HeightRequest = iconsWidth * 0.4,
                    MinimumHeightRequest = iconsWidth * 0.4,
                    Aspect = Aspect.AspectFit
                };
                shareButton.Effects.Add(new Core.Effects.TintImageEffect
                {
                    TintColor = (Color)Application.Current.Resources["LinkColor"]
                });

                //put all screen element together
                ticketImageLocked.GestureRecognizers.Add(tapSetExtendToken);
                // The same recognizer is attached to the icon, the label and the share image, so a
                // tap anywhere in the row runs the same share.
                tokenLabel.GestureRecognizers.Add(tapSetExtendToken);
                shareButton.GestureRecognizers.Add(tapSetExtendToken);

                // Column 0 holds the icon, column 1 the ticket text and column 2 the share image,
                // all in the current row.
                secondLayout.Children.Add(ticketImageLocked, 0, rowIndex);
                secondLayout.Children.Add(tokenLabel, 1, rowIndex);
                secondLayout.Children.Add(shareButton, 2, rowIndex);

                rowIndex++;
            }

            // The ScrollView lets the grid grow taller than the screen when there are many
            // tickets.
            var scrollView = new ScrollView { Content = secondLayout};
            Content = scrollView;
        }
        /// <summary>
        /// Awaits Share.RequestAsync, which opens the platform share UI. The subject and title
        /// default to "Share" when they are not given.
        /// </summary>
        public async void ShareText(string text,
            string subject = "Share", string title = "Share")
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Subject = subject,
                Title = title
            });
        }
    }
}
