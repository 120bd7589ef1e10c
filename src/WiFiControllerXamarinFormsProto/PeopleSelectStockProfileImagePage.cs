/*
 * Shows a fixed set of bundled profile images in a four-column grid and reports the one the user
 * taps. The constructor turns each name in imageNames into a ProfilePic whose Name and ImageUrl
 * are both that file name. The grid's template binds each Image's Source to ImageUrl. On selection
 * the page stores the file name in PeopleSelectProfileImagePage.ImgSelected, raises ImageSet so
 * the opening page can read it, and pops itself. A separate ViewCell type shows one image from its
 * ImageUrl bindable property once a binding context is set.
 */
using Core.Effects;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;


namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// One grid item; in this page both properties hold the same image file name.
    /// </summary>
    public class ProfilePic
    {        
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
    public class PeopleSelectStockProfileImagePage : ContentPage
    {
        /// <summary>
        /// Sender-and-args shape so a handler such as
        /// PeopleSelectProfileImagePage.OnProfileImageSelected can subscribe directly.
        /// </summary>
        public delegate void SetImageEventHandler(object source, EventArgs args);
        public event SetImageEventHandler ImageSet;

        /// <summary>
        /// Raises ImageSet only when something has subscribed. The chosen image travels through the
        /// static ImgSelected, not through the event arguments, which are always EventArgs.Empty.
        /// </summary>
        protected virtual void OnImageSet()
        {
            if (ImageSet != null)
            {
                ImageSet(this, EventArgs.Empty);
            }
        }

        private List<ProfilePic> profilePics = new List<ProfilePic>();

        /// <summary>
        /// Image file names used directly as Image sources, in display order; each name added here
        /// becomes one more grid item.
        /// </summary>
        private List<string> imageNames = new List<string>
        {
            "profileImageAlien.png",
            "profileImageAlien2.png",
            "profileImageAMartian.png",
            "profileImageAMartian2.png",
            "profileImageAMartian4.png",
            "profileImageAnimeAnime2.png",
            "profileImageAnimeAnimeGirl.png",
            "profileImageAnimeAnime.png",
            "profileImageAnimeAnimeGirl2.png",
            "profileImageARobotFace.png",
            "profileImageARobotFace2.png",
            "profileImageARobotOutline.png",
            "profileImageARobotOutline2.png",
            "profileImageASciFi.png",
            "profileImageASciFiFilled.png",
            "profileImageAstronaut.png",
            "profileImageAstronaut2.png",
            "profileImageAstronaut3.png",
            "profileImageBSimpsonBart.png",
            "profileImageBSimpsonBart2.png",
            "profileImageBSimpsonHomer.png",
            "profileImageBSimpsonHomer2.png",
            "profileImageBSimpsonLisa.png",
            "profileImageBSimpsonLisaFilled.png",
            "profileImageBSimpsonMaggie.png",
            "profileImageBSimpsonMaggie2.png",
            "profileImageBSimpsonMarge.png",
            "profileImageBSimpsonMarge2.png",
            "profileImageCarCarEmoji.png",
            "profileImageCarCarEmoji2.png",
            "profileImageCarF1Car.png",
            "profileImageCLegoHead.png",
            "profileImageCLegoHead2.png",
            "profileImageDayoftheTentacle.png",
            "profileImageDayoftheTentacle2.png",
            "profileImageFaceCartoonFace.png",
            "profileImageFaceCartoonFace2.png",
            "profileImageFaceConfusedEmoticon.png",
            "profileImageFaceCool.png",
            "profileImageFaceCrazy.png",
            "profileImageFaceDevilEmoticon.png",
            "profileImageFaceEdvardMunch.png",
            "profileImageFaceEinstein.png",
            "profileImageFaceEinsteinFilled.png",
            "profileImageFaceFilmNoir.png",
            "profileImageFaceId.png",
            "profileImageFaceKnittedFrog2.png",
            "profileImageFaceLoginAsUser.png",
            "profileImageFacelol.png",
            "profileImageFaceNeutralFace.png",
            "profileImageFaceProfile.png",
            "profileImageFaceReddit.png",
            "profileImageQrCode.png",
            "profileImageRupaul.png",
            "profileImageRupaulFilled.png",
            "profileImageSanta.png",
            "profileImageSanta2.png",
            "profileImageSeahorse.png",
            "profileImageSnowman2.png",
            "profileImageSnowman3.png",
            "profileImageSnowman4.png",
            "profileImageSonicHedgehog.png",
            "profileImageSonicHedgehogFilled.png",
            "profileImageSpiderManHead.png",
            "profileImageSpiderManHead2.png",
            "profileImageSpiderManNew.png",
            "profileImageSpiderManOld.png",
            "profileImageSpy.png",
            "profileImageSpyFilled.png",
            "profileImageStarDarthVader.png",
            "profileImageStarDarthVaderFilled.png",
            "profileImageStarEmpire.png",
            "profileImageStarEmpireFilled.png",
            "profileImageStarFighter.png",
            "profileImageStarFighterFilled.png",
            "profileImageStarR2D2.png",
            "profileImageStarR2D22.png",
            "profileImageStarRebel.png",
            "profileImageStarRebels2.png",
            "profileImageSteampunk.png",
            "profileImageSteampunk2.png",
            "profileImageSuperMario.png",
            "profileImageSuperMarioFilled.png",
            "profileImageTetris.png",
            "profileImageToonAnimation.png",
            "profileImageToonAsterix.png",
            "profileImageToonAsterix2.png",
            "profileImageToonBabysRoom.png",
            "profileImageToonBabysRoom2.png",
            "profileImageToonBadPiggies.png",
            "profileImageToonBadPiggies2.png",
            "profileImageToonFinn.png",
            "profileImageToonFinn2.png",
            "profileImageToonIceKing.png",
            "profileImageToonIceKingFilled.png",
            "profileImageToonJavaDuke.png",
            "profileImageToonManeki.png",
            "profileImageToonManeki2.png",
            "profileImageToonMarceline.png",
            "profileImageToonMarcelineFilled.png",
            "profileImageToonOctocat.png",
            "profileImageToonOctocat2.png",
            "profileImageToonPlush.png",
            "profileImageToonPlush2.png",
            "profileImageToonPopeye.png",
            "profileImageToonPopeyeFilled.png",
            "profileImageToonPrincessBubblegum.png",
            "profileImageToonPrincessBubblegumFilled.png",
            "profileImageToonRickSanchez.png",
            "profileImageToonRickSanchez2.png",
            "profileImageTrekAndorianHead.png",
            "profileImageTrekHumanHead.png",
            "profileImageWalterWhite.png",
            "profileImageWonderWoman.png",
            "profileImageZcarTeslaModelX.png"
        };
        /// <summary>
        /// Last chosen file name, or null when the selection came back empty.
        /// </summary>
        private string selectedImageUrl;

        public PeopleSelectStockProfileImagePage()
        {
            Title = "Select Profile Image";

            // Android uses the app's backgroundColor resource; other platforms use light gray.
            if (Device.RuntimePlatform == "Android")
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            else
                BackgroundColor = Color.LightGray;


            foreach (var image in imageNames)
            {
                ProfilePic profilePic = new ProfilePic { Name = image, ImageUrl = image };

                profilePics.Add(profilePic);

            }

            // GridItemsLayout(4, Vertical) places items four to a row and scrolls downward, so the
            // names fill rows of four in list order.
            CollectionView collectionView = new CollectionView
            {               
                ItemsLayout = new GridItemsLayout(4, ItemsLayoutOrientation.Vertical),
                ItemTemplate = new DataTemplate(() => {
                    // Each image keeps its aspect ratio inside a requested 128 by 128 box.
                    Image profileImage = new Image { Aspect = Aspect.AspectFit, HeightRequest = 128, WidthRequest = 128 };
                    profileImage.SetBinding(Image.SourceProperty, "ImageUrl");
                    // On Android only, a TintImageEffect recolors each image with the
                    // TextPrimaryColor resource.
                    if (Device.RuntimePlatform == "Android")
                        profileImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });
                    return profileImage;
                })
            };

            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "ProfilePic");
            collectionView.ItemsSource = null;
            // This direct assignment of profilePics is what gives the grid its items.
            collectionView.ItemsSource = profilePics;
            collectionView.SelectionChanged += OnCollectionViewSelectionChangedAsync;
            // Single mode means CurrentSelection holds at most one item, which is why the handler
            // takes only the first.
            collectionView.SelectionMode = SelectionMode.Single;
            collectionView.HeightRequest = 300;

            Content = collectionView;
        }
       
        /// <summary>
        /// Order matters: the file name is stored, then ImageSet is raised, then the page pops,
        /// because the handler reads ImgSelected. If the selection is empty, the as-cast and ?.
        /// yield null, and null is passed on as the choice.
        /// </summary>
        void OnCollectionViewSelectionChangedAsync(object sender, SelectionChangedEventArgs e)
        {
            selectedImageUrl = (e.CurrentSelection.FirstOrDefault() as ProfilePic)?.ImageUrl;
            PeopleSelectProfileImagePage.ImgSelected = selectedImageUrl;
            OnImageSet();
            Navigation.PopAsync();
        }        
    }
    public class PeopleSelectStockProfileImagePageCustomCell : ViewCell
    {
        /// <summary>
        /// One-way string property defaulting to scheduleBtn.png, so a cell with nothing bound to
        /// ImageUrl shows that file.
        /// </summary>
        public static readonly BindableProperty ImageUrlProperty =
            BindableProperty.Create("ImageUrl", typeof(string), typeof(PeopleSelectStockProfileImagePageCustomCell), "scheduleBtn.png", BindingMode.OneWay, null);

        Image profileImage;
        public PeopleSelectStockProfileImagePageCustomCell()
        {
            profileImage = new Image { Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center, WidthRequest = 64, HeightRequest = 64, MinimumHeightRequest = 64, MinimumWidthRequest = 64 };

            // Android keeps the image background transparent. Other platforms use white and
            // AspectFill, which fills the 64 by 64 box and can crop the edges.
            if (Device.RuntimePlatform == "Android")
            {
                profileImage.BackgroundColor = Color.Transparent;
            }
            else
            {
                profileImage.BackgroundColor = Color.White;                
                profileImage.Aspect = Aspect.AspectFill;
            }

            View = profileImage;
        }
       
        /// <summary>
        /// Copies the ImageUrl property into the image only when a non-null context arrives. It
        /// reads the bindable property, not the context object, so the image is whatever has been
        /// bound to ImageUrl at that moment, or the default file.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                profileImage.Source = ImageUrl;
            }
        }
        public string ImageUrl
        {
            get { return (string)GetValue(ImageUrlProperty); }
            set { SetValue(ImageUrlProperty, value); }
        }
    }
}
