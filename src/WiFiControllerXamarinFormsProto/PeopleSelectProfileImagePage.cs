/*
 * Offers ways to set one device group's happy or sad profile picture; of the four buttons, only
 * the stock-library and default-picture ones are enabled. The stock button pushes
 * PeopleSelectStockProfileImagePage and subscribes OnProfileImageSelected to its ImageSet event.
 * That page stores its pick in the static ImgSelected before raising the event, and the handler
 * copies it into the slot chosen by sadFace. The default button sets that slot to null and pops
 * this page.
 */
using System;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class PeopleSelectProfileImagePage: ContentPage
    {
        DeviceGroups _userGroup;
        private bool _sadFace;
        public string PhotoPath;

        /// <summary>
        /// Static so the stock image page can hand its choice over; one value is shared by every
        /// instance and keeps the last pick.
        /// </summary>
        public static string _imgSelected;
        public static string ImgSelected
        {
            get => _imgSelected;
            set
            {
                _imgSelected = value;
            }
        }

        /// <summary>
        /// Runs when the stock page raises ImageSet and reads ImgSelected, which must already be
        /// set; a null pick is stored as is. This pop and the stock page's own pop both act on the
        /// shared navigation stack.
        /// </summary>
        public void OnProfileImageSelected(object source, EventArgs e)
        {            
            if (_sadFace)
            {
                _userGroup.IsStockImage = true;
                _userGroup.SadPictureLocation = ImgSelected;
            }
            else
            {
                _userGroup.IsStockImage = true;
                _userGroup.HappyPictureLocation = ImgSelected;
            }
            
            Navigation.PopAsync();
        }
                
        public PeopleSelectProfileImagePage(DeviceGroups ueerProfile, bool sadFace)
        {
            _userGroup = ueerProfile;
            _sadFace = sadFace;

            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            
            var takePhoto = ControlStyles.StandardButton("Take Photo");
            takePhoto.FontAttributes = FontAttributes.Bold;
            takePhoto.HorizontalOptions = LayoutOptions.Center;
            takePhoto.IsEnabled = false;

            var profilePhoto = ControlStyles.StandardButton("Pick Photo (your photos)");
            profilePhoto.FontAttributes = FontAttributes.Bold;
            profilePhoto.HorizontalOptions = LayoutOptions.Center;
            profilePhoto.IsEnabled = false;

            var stockProfilePhoto = ControlStyles.StandardButton("Pick Photo (stock image library)");
            stockProfilePhoto.FontAttributes = FontAttributes.Bold;
            stockProfilePhoto.HorizontalOptions = LayoutOptions.Center;
            stockProfilePhoto.Clicked += async (sender, args) =>
            {
                // Marks the people data dirty as soon as the library is opened, whether or not an
                // image is then picked.
                App.IsDirtyPeopleCrud = true;

                PeopleSelectStockProfileImagePage stockImagePage = new PeopleSelectStockProfileImagePage();
                stockImagePage.ImageSet += OnProfileImageSelected;                
                await Navigation.PushAsync(stockImagePage);                                 
            };

            var deleteImage = ControlStyles.StandardButton("Use Default Picture");
            deleteImage.FontAttributes = FontAttributes.Bold;
            deleteImage.HorizontalOptions = LayoutOptions.Center;
            deleteImage.Clicked += async (sender, args) =>
            {
                App.IsDirtyPeopleCrud = true;

                // A null location with IsStockImage true is what this button stores for the
                // default picture, in the happy or sad slot only.
                if (sadFace)
                {
                    _userGroup.IsStockImage = true;
                    _userGroup.SadPictureLocation = null;
                }
                else
                {
                    _userGroup.IsStockImage = true;
                    _userGroup.HappyPictureLocation = null;
                }
                await Navigation.PopAsync();
            };


            StackLayout stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 20,
                Children =
                {
                    stockProfilePhoto,
                    profilePhoto,
                    takePhoto,
                    deleteImage
                }
            };

            ScrollView scrollView = new ScrollView
            {
                Content = stackLayout
            };

            Content = scrollView;

            Title = "Profile Picture Select";             
        }               
    }
}
