/*
 * Builds a scrollable details screen for the current router from App.AppData.RouterDetails, laid
 * out once in the constructor as a grid of labels with a tinted router image at the top. Rows for
 * reboot, event logs and block-device count appear only when the router data allows them, and a
 * running row counter keeps later rows contiguous when any are skipped. Tapping the reboot entry
 * goes through a Wi-Fi check and a confirmation sheet before calling App.Controller.Reboot on a
 * separate task. The logs entry pushes RouterLogsMainPage, and the web page entry opens the
 * router's address in the system browser. TitleDetail and TitleDetailColor build the two-line text
 * used by most rows.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Localization;
using Core.Effects;
using System.Threading.Tasks;

namespace WiFiControllerXamarinFormsProto
{
    public class RouterPage : ContentPage
    {
        public RouterPage()
        {
            Title = WiFiController.Localization.Resources.AppResource.TextRouter;

            // The cast assumes the application resources hold backgroundColor as a Color value,
            // and the same holds for every resource key looked up below.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            Grid grid = new Grid();
            // row is the next free grid row. Each placed entry increments it, and an optional
            // entry that is skipped also skips the increment.
            int row = 0;
            // Base unit for row and image sizes, taken from the screen width and scaled by the
            // font factor. For a 360-wide screen and a factor of 1.2, 360 / 7 ≈ 51.4, and times
            // 1.2 ≈ 61.7, so the header row is about 123.4 tall.
            double labelHeight = App.ScreenWidth / 7;

            labelHeight *= App.FontScaleInformation;

            // Only the first row has a fixed height, twice the unit, so it can hold the status
            // label and the router image.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight * 2, GridUnitType.Absolute) });
            // Auto rows size to their content, so the labelHeight value passed with them does not
            // set their height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(labelHeight, GridUnitType.Auto) });
            // Fifteen rows are defined, and at most eleven are filled when every optional entry is
            // shown.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // Eight equal star columns each take one eighth of the width. Column 0 is left for the
            // reboot icon, and the text rows start at column 1 and span 7 to reach the right edge.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label statusLabel = new Label
            {
                Margin = 5,
                Text = App.AppData.RouterDetails.RouterStatus.ToString(),
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = 30,
                VerticalOptions = LayoutOptions.Center
            };
            // The status text occupies columns 1 to 3 of the header row, leaving columns 4 to 7
            // for the image.
            grid.Children.Add(statusLabel, 1, row);
            Grid.SetColumnSpan(statusLabel, 3);

            Image image = new Image
            {
                Source = "router.png",
                HeightRequest = labelHeight * 2,
                MinimumHeightRequest = labelHeight * 2,
                WidthRequest = labelHeight * 2,
                MinimumWidthRequest = labelHeight * 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions= LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            // TintImageEffect recolours the router image with the AppGray resource.
            image.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
            grid.Children.Add(image, 4, row);
            Grid.SetColumnSpan(image, 4);
            row++;

            // The router's operator value is passed as the bold title, with the caption as the
            // detail line beneath it. Model and firmware use the same order, while the scheduler
            // rows below put the caption first.
            Label operatorLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail(App.AppData.RouterDetails.Operator, "Operator"),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.Children.Add(operatorLabel, 1, row);
            Grid.SetColumnSpan(operatorLabel, 7);
            row++;

            Label modelLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail(App.AppData.RouterDetails.Model, WiFiController.Localization.Resources.AppResource.TextModel),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.Children.Add(modelLabel, 1, row);
            Grid.SetColumnSpan(modelLabel, 7);
            row++;

            Label firmwareLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail(App.AppData.RouterDetails.FwVersion, "Firmware"),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.Children.Add(firmwareLabel, 1, row);
            Grid.SetColumnSpan(firmwareLabel, 7);
            row++;

            // The reboot row is shown only when the router reports reboot support. Otherwise row
            // is not advanced and the next entry takes its place.
            if (App.AppData.RouterDetails.IsRebootAvailable)
            {
                Image rebootImage = new Image
                {
                    Source = "power_settings_new_black_48dp.png",
                }; ;
                rebootImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["LinkColor"] });

                Label rebootLabel = new Label
                {
                    Margin = 5,
                    FormattedText = TitleDetailColor(WiFiController.Localization.Resources.AppResource.TextReboot, (Color)Application.Current.Resources["LinkColor"],
                        "Reboot router. Allow 5 minutes to reboot", (Color)Application.Current.Resources["TextSecondaryColor"]),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // One recognizer is shared by the label and the icon, so a tap on either one runs
                // the same handler.
                TapGestureRecognizer rebootTapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                rebootTapRecognizer.Tapped += delegate
                {
                    // The handler does not wait. RebootRouterYesNoAsync is async void and carries
                    // on by itself after the confirmation sheet returns.
                    RebootRouterYesNoAsync();
                };
                rebootLabel.GestureRecognizers.Add(rebootTapRecognizer);
                rebootImage.GestureRecognizers.Add(rebootTapRecognizer);

                grid.Children.Add(rebootLabel, 1, row);
                Grid.SetColumnSpan(rebootLabel, 7);

                // The power icon sits alone in column 0, to the left of the reboot text.
                grid.Children.Add(rebootImage, 0, row);
                row++;
            }

            // The logs entry appears only when the router reports event log support.
            if (App.AppData.RouterDetails.IsEventLogAvailable)
            {
                Label eventLogLabel = new Label
                {
                    Margin = 5,
                    FormattedText = TitleDetailColor("Router Logs", (Color)Application.Current.Resources["LinkColor"],
                        "View your router log entries", (Color)Application.Current.Resources["TextSecondaryColor"]),
                    VerticalTextAlignment = TextAlignment.Center
                };
                TapGestureRecognizer eventLogTapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                eventLogTapRecognizer.Tapped += delegate
                {
                    try
                    {
                        // The returned task is not awaited, so the tap handler returns as soon as
                        // navigation starts.
                        Navigation.PushAsync(new RouterLogsMainPage());
                    }
                    catch (Exception)
                    {
                    }
                };
                eventLogLabel.GestureRecognizers.Add(eventLogTapRecognizer);

                grid.Children.Add(eventLogLabel, 1, row);
                Grid.SetColumnSpan(eventLogLabel, 7);
                row++;
            }

            Label webpageLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetailColor("Router Web Page", (Color)Application.Current.Resources["LinkColor"],
                    "Navigate to your router Web Page", (Color)Application.Current.Resources["TextSecondaryColor"]),
                VerticalTextAlignment = TextAlignment.Center
            };
            TapGestureRecognizer webpageTapRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            webpageTapRecognizer.Tapped += delegate
            {
                try
                {
                    // BrowserOpenAsync catches its own exceptions. As an async void method, any
                    // failure after its first await would not reach this try block.
                    BrowserOpenAsync();
                }
                catch (Exception)
                {
                }
            };
            webpageLabel.GestureRecognizers.Add(webpageTapRecognizer);
            grid.Children.Add(webpageLabel, 1, row);
            Grid.SetColumnSpan(webpageLabel, 7);
            row++;

            Label schedulerTypeLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail(WiFiController.Localization.Resources.AppResource.TextSchedulerType, App.AppData.RouterDetails.SchedulerType.ToString()),
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(schedulerTypeLabel, 1, row);
            Grid.SetColumnSpan(schedulerTypeLabel, 7);
            row++;

            Label maxSchedulesLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail(WiFiController.Localization.Resources.AppResource.TextMaxSchedules, App.AppData.RouterDetails.MaxSchedules.ToString()),
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(maxSchedulesLabel, 1, row);
            Grid.SetColumnSpan(maxSchedulesLabel, 7);
            row++;

            // A count of zero or below hides this row, and row stays where it is.
            if (App.AppData.RouterDetails.MaxBlockDevices > 0)
            {
                Label maxBlockDevices = new Label
                {
                    Margin = 5,
                    FormattedText = TitleDetail("Max Block Device Count", App.AppData.RouterDetails.MaxBlockDevices.ToString()),
                    VerticalOptions = LayoutOptions.Center,
                };

                grid.Children.Add(maxBlockDevices, 1, row);
                Grid.SetColumnSpan(maxBlockDevices, 7);
                row++;
            }

            Label ipAddrLabel = new Label
            {
                Margin = 5,
                FormattedText = TitleDetail("Internal IP Address", App.AppData.RouterDetails.IpAddress),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.Children.Add(ipAddrLabel, 1, row);
            Grid.SetColumnSpan(ipAddrLabel, 7);
            row++;

            grid.RowSpacing = 15;

            // The grid is wrapped in a ScrollView so every row stays reachable when the total
            // height is more than the screen.
            ScrollView scrollView = new ScrollView
            {
                Content = grid,
                Padding = new Thickness(16, 8, 16, 8)

            };

            Content = scrollView;
        }

        async void RebootRouterYesNoAsync()
        {
            // When ConnectivityHelper.IsMyWifi returns false, the app's main page is replaced by a
            // new NavigationPage showing ErrorNotYourWiFiPage, which drops the current navigation
            // stack, and no reboot is offered.
            if (ConnectivityHelper.IsMyWifi() == false)
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // The sheet returns the text of the pressed button, so the checks below compare
            // against the same strings passed here. Only Reboot goes on, and any other result,
            // including Cancel, ends the method.
            string option = await DisplayActionSheet("Reboot Router?", "Cancel", "Reboot");

            if (option != "Cancel")
                if (option == "Reboot")
                {
                    // The reboot call runs on a new task that is started but not awaited, so the
                    // method returns while the controller works. The toast shows only if Reboot
                    // returns without throwing, and any exception from either call is swallowed.
                    Task task = new Task(() =>
                    {
                        try
                        {
                            App.Controller.Reboot();
                            DependencyService.Resolve<Interfaces.IToastMessage>().LongAlert("Router Rebooted !");
                        }
                        catch (Exception)
                        {
                        }
                    });
                    task.Start();
                }
        }

        async void BrowserOpenAsync()
        {
            try
            {
                await Browser.OpenAsync(
                    App.AppData.RouterDetails.HttpType.ToString().ToLower() + "://" + App.AppData.RouterDetails.IpAddress,
                    BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a large, bold first line in the primary colour from title, showing a null title
        /// as empty. A medium second line in the secondary colour is added only when detail is
        /// non-empty. The detail span starts with a newline so it wraps below the title inside one
        /// label.
        /// </summary>
        FormattedString TitleDetail(string title, string detail)
        {
            var fs = new FormattedString();

            fs.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge
            });

            if (!String.IsNullOrEmpty(detail))
            {
                fs.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontAttributes = FontAttributes.None,
                    FontSize = App.FontSizeMedium
                });
            }
            return fs;
        }

        /// <summary>
        /// Uses the same two-span layout as TitleDetail, but with colours given by the caller. The
        /// link rows use it to draw their titles in LinkColor.
        /// </summary>
        FormattedString TitleDetailColor(string title, Color titleColor, string detail, Color detailColor)
        {
            var fs = new FormattedString();

            fs.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = titleColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge
            });

            if (!String.IsNullOrEmpty(detail))
            {
                fs.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.None,
                    FontSize = App.FontSizeMedium,
                    TextColor = detailColor
                });
            }
            return fs;
        }
    }
}
