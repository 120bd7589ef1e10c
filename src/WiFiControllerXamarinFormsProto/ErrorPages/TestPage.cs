/*
 * Shows a placeholder page with a red background, a fixed title and a single greeting label.
 */
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.ErrorPages
{
    public class TestPage : ContentPage
    {
        public TestPage()
        {
            Title = "Some things to try";
            BackgroundColor = Color.Red;
            var testcontentView = new StackLayout();
            testcontentView.Children.Add(new Label() { Text = "HEllo World" });
            Content = testcontentView;
        }
    }
}
