/*
 * Creates transparent buttons colored from the app-wide "LinkColor" resource; one overload also
 * sets the font size.
 */
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Styles
{
    class ControlStyles
    {
        public static Button StandardButton(string text)
        {
            return new Button
            {
                Text = text,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                BackgroundColor = Color.Transparent
            };
        }

        public static Button StandardButton(string text, double fontSize)
        {
            return new Button
            {
                Text = text,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                BackgroundColor = Color.Transparent,
                FontSize = fontSize
            };
        }
    }
}
