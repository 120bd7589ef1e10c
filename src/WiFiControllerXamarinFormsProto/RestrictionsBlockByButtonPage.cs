using System.Threading.Tasks;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// One person of the "Block by the Button" carousel: one big button that blocks or unblocks all of the person's devices.
    /// </summary>
    public class RestrictionsBlockByButtonPage : ContentPage
    {
        DeviceGroups _deviceGroup;
        Image personImage;
        Label statusLabel;
        Button blockButton;

        public RestrictionsBlockByButtonPage(DeviceGroups deviceGroup)
        {
            _deviceGroup = deviceGroup;

            Title = deviceGroup.Name;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            Label nameLabel = new Label
            {
                Text = deviceGroup.Name,
                FontSize = 30,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                HorizontalOptions = LayoutOptions.Center
            };

            personImage = new Image
            {
                WidthRequest = 160,
                HeightRequest = 160,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };

            statusLabel = new Label
            {
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                HorizontalOptions = LayoutOptions.Center
            };

            blockButton = new Button
            {
                FontSize = 30,
                TextColor = Color.White,
                CornerRadius = 60,
                WidthRequest = 240,
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.Center
            };
            blockButton.Clicked += BlockButton_Clicked;

            Button closeButton = new Button
            {
                Text = "Close",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center
            };
            closeButton.Clicked += (s, e) =>
            {
                Navigation.PopModalAsync();
            };

            MessagingCenter.Subscribe<object>(this, "PersonRestrictionsCompleted", (sender) =>
            {
                UpdateUi();
            });

            UpdateUi();

            Content = new StackLayout
            {
                Padding = new Thickness(16, 40, 16, 16),
                Spacing = 20,
                Children = { nameLabel, personImage, statusLabel, blockButton, closeButton }
            };
        }

        bool IsBlocked()
        {
            return App.AppData.GroupGetOverallRestrictMode(_deviceGroup.Name) == RestrictMode.Block;
        }

        void UpdateUi()
        {
            personImage.Source = DeviceGroupHelper.PersonIsHappyOrSadSourceImage(_deviceGroup);

            if (_deviceGroup.AssignedDevices.Count == 0)
            {
                statusLabel.Text = "Assign devices to " + _deviceGroup.Name + " first";
                blockButton.Text = "Block";
                blockButton.BackgroundColor = (Color)Application.Current.Resources["AppGray"];
                blockButton.IsEnabled = false;
                return;
            }

            blockButton.IsEnabled = true;
            if (IsBlocked())
            {
                statusLabel.Text = "WiFi Blocked";
                blockButton.Text = "Unblock";
                blockButton.BackgroundColor = (Color)Application.Current.Resources["AppGreen"];
            }
            else
            {
                statusLabel.Text = "WiFi Allowed";
                blockButton.Text = "Block";
                blockButton.BackgroundColor = (Color)Application.Current.Resources["AppRed"];
            }
        }

        void BlockButton_Clicked(object sender, System.EventArgs e)
        {
            if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
            {
                return;
            }
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            RestrictMode restrictMode = IsBlocked() ? RestrictMode.Unrestrict : RestrictMode.Block;
            _deviceGroup.GroupAction = restrictMode == RestrictMode.Block ? GroupAction.Blocking : GroupAction.Unblocking;
            blockButton.IsEnabled = false;
            statusLabel.Text = restrictMode == RestrictMode.Block ? "Blocking..." : "Unblocking...";

            new Task(() =>
            {
                WiFiControl.RestrictGroup(_deviceGroup, restrictMode);
            }).Start();
        }
    }
}
