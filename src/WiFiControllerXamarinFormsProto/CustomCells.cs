/*
 * Builds Xamarin.Forms rows for menu and settings lists. Each row has an icon tinted through
 * TintImageEffect and a formatted title with optional detail text. Two of the rows also carry a
 * Switch tied to a stored preference. Those switches read their starting state from Preferences,
 * and static Toggled handlers write changes back, so the choice survives restarts. Text colors
 * come from the TextPrimaryColor and TextSecondaryColor application resources, so both keys must
 * be defined. Font sizes come from App.
 */
using System;

using Xamarin.Forms;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class CustomCells
    {
        /// <summary>
        /// Returns a horizontal row with the icon first and then one label. imageSize sets the
        /// width, height and both minimums, so the icon stays square.
        /// </summary>
        public static StackLayout MainMenuIconTitleDescriptionCell(string imageName, string titleLeft, string titleRight, string detail, Color imageTint, int imageSize = 30)
        {

            Image image = new Image { Source = imageName, WidthRequest = imageSize, HeightRequest = imageSize, MinimumHeightRequest = imageSize, MinimumWidthRequest = imageSize, Aspect = Aspect.AspectFit };
            image.Effects.Add(new Core.Effects.TintImageEffect { TintColor = imageTint });

            StackLayout stackimage = new StackLayout
            {

                Children =
                {
                    image,
                },
                Padding = new Thickness(0, 0, 8, 0),
            };

            FormattedString formattedString = new FormattedString();

            // The left and right title parts sit in one bold span, separated by two tabs, rather
            // than in separate labels.
            formattedString.Spans.Add(new Span
            {
                Text = titleLeft + "\t\t" + titleRight,
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            });

            // With a null or empty detail, only the title span is added, so the row shows a single
            // line.
            if (!string.IsNullOrEmpty(detail))
            {
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    ForegroundColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontAttributes = FontAttributes.None,
                    FontSize = App.FontSizeMedium,
                });
            }

            // Both spans set their own sizes, so this label size applies only to text without a
            // span size.
            Label labelTitleDetail = new Label { FormattedText = formattedString, FontSize = App.FontSizeMedium };


            StackLayout stackButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    stackimage,
                    labelTitleDetail
                },
                Padding = new Thickness(16, 8, 8, 8)
            };

            return stackButton;

        }

        /// <summary>
        /// Row with the icon, a primary-color left label of requested width 200, and a
        /// secondary-color right label of requested width 350. EndAndExpand pushes the right label
        /// to the end of the row.
        /// </summary>
        public static StackLayout CustomCellImageTintTextLeftRight(string imageName, Color imageTint, string leftText, string rightText, int imageSize = 30)
        {
            Image image = new Image { Source = imageName, WidthRequest = imageSize, HeightRequest = imageSize, MinimumHeightRequest = imageSize, MinimumWidthRequest = imageSize, Aspect = Aspect.AspectFit };
            image.Effects.Add(new Core.Effects.TintImageEffect { TintColor = imageTint });

            var stackcell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    image,

                    new Label { Text = leftText, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], VerticalOptions = LayoutOptions.Center, WidthRequest = 200, HorizontalOptions = LayoutOptions.Start, FontSize = App.FontSizeLarge},

                    new Label
                    {
                        Text = rightText,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        WidthRequest = 350,
                        FontSize = App.FontSizeLarge,
                    },
                },
                Padding = new Thickness(20, 8, 20, 8)
            };

            return stackcell;


        }

        /// <summary>
        /// Runs SetGuestWiFi on a new background task so the UI thread does not wait on the
        /// controller. Any exception from the controller is swallowed, and the switch keeps its new
        /// position either way.
        /// </summary>
        private static void WifiGuestToggleSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            var task = new System.Threading.Tasks.Task(new Action(() =>
            {
                try
                {
                    App.Controller.SetGuestWiFi(e.Value);
                }
                catch (Exception) { }

            }));
            task.Start();
        }

        /// <summary>
        /// Settings row for hiding MAC addresses, with the layout icon, two-line text, switch. The
        /// MASK_MACADDRESS preference defaults to false.
        /// </summary>
        public static StackLayout CustomCell_MaskMACAddress_Switch(Color colorIcon, int imageSize = 30)
        {

            Switch switchToggle = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            // The stored state is set before the handler is attached, so this first assignment
            // does not run the handler and save the value again.
            switchToggle.IsToggled = Preferences.Get(AppPreferencies.MASK_MACADDRESS, false);
            switchToggle.Toggled += MaskMacAddrToggleSwitch_Toggled;


            Image image = new Image { Source = "settingsMask.png", WidthRequest = imageSize, HeightRequest = imageSize, MinimumHeightRequest = imageSize, MinimumWidthRequest = imageSize, Aspect = Aspect.AspectFit };
            image.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorIcon });

            StackLayout stackimage = new StackLayout
            {

                Children =
                {
                    image,
                },
                Padding = new Thickness(0, 0, 8, 0),
            };


            FormattedString formattedString = new FormattedString();

            formattedString.Spans.Add(new Span
            {
                Text = "Mask MAC Addresses" + "\n",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            });

            formattedString.Spans.Add(new Span
            {
                Text = "Hide MAC Address from the user interface.",
                ForegroundColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontAttributes = FontAttributes.None,
                FontSize = App.FontSizeMedium,
            });

            Label labelTitleDetail = new Label { FormattedText = formattedString };



            StackLayout stackSwitch = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    stackimage,
                    labelTitleDetail,
                    switchToggle
                },
                Padding = new Thickness(16, 8, 8, 8)
            };

            return stackSwitch;
        }

        /// <summary>
        /// Same layout as the MAC masking row, but tied to the RELIABILITYMODE preference, which
        /// defaults to false.
        /// </summary>
        public static StackLayout CustomCell_ReliabilityVsSpeed_Switch(Color colorIcon, int imageSize = 30)
        {

            Switch switchToggle = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            // As with the mask switch, the state is set before subscribing, so loading it does not
            // write back to Preferences.
            switchToggle.IsToggled = Preferences.Get(AppPreferencies.RELIABILITYMODE, false);
            switchToggle.Toggled += ReliabilityModeToggleSwitch_Toggled;


            Image image = new Image { Source = "reliabilitySpeed.png", WidthRequest = imageSize, HeightRequest = imageSize, MinimumHeightRequest = imageSize, MinimumWidthRequest = imageSize, Aspect = Aspect.AspectFit };
            image.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorIcon });

            StackLayout stackimage = new StackLayout
            {
                Children =
                {
                    image,
                },
                Padding = new Thickness(0, 0, 8, 0),
            };


            FormattedString formattedString = new FormattedString();

            formattedString.Spans.Add(new Span
            {
                Text = "Set Blocking Reliability or Speed" + "\n",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            });

            formattedString.Spans.Add(new Span
            {
                Text = "Speed (off) makes setting restictions faster",
                ForegroundColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontAttributes = FontAttributes.None,
                FontSize = App.FontSizeMedium,
            });


            Label labelTitleDetail = new Label { FormattedText = formattedString };



            StackLayout stackSwitch = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    stackimage,
                    labelTitleDetail,
                    switchToggle
                },
                Padding = new Thickness(16, 8, 8, 8)
            };

            return stackSwitch;
        }

        /// <summary>
        /// Saves the choice and also updates App.IsMacAddressMask, so other code sees the change
        /// without reading Preferences again.
        /// </summary>
        private static void MaskMacAddrToggleSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set(AppPreferencies.MASK_MACADDRESS, e.Value);
            App.IsMacAddressMask = e.Value;
        }

        /// <summary>
        /// Only the preference is written, with no in-memory copy, so readers of this setting must
        /// query Preferences.
        /// </summary>
        private static void ReliabilityModeToggleSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            Preferences.Set(AppPreferencies.RELIABILITYMODE, e.Value);
        }
    }
}
