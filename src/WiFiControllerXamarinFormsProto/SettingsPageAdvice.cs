/*
 * Shows advice text stored as a JSON manifest resource in the documentation assembly. The
 * constructor reads that resource into a string, deserializes it into Section objects and renders
 * each section as a bold title, one label per paragraph and a blank spacer. If the resource cannot
 * be found, the constructor returns early and the page has a title and background but no content.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WiFiController.Documentation;
using WiFiController.Models.Helpers;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class SettingsPageAdvice : ContentPage
    {

        /// <summary>
        /// Starts empty and is replaced by the deserialized list, which gets one extra empty
        /// Section appended before rendering.
        /// </summary>
        private readonly List<Section> sections = new List<Section>();

        public SettingsPageAdvice()
        {
            Title = "Advice";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // The assembly is found through the Documentation type, so the resource name resolves
            // in that assembly.
            var assembly = typeof(WiFiController.Documentation.Documentation).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("WiFiController.Documentation.Documentation.Advice.json");

            // GetManifestResourceStream returns null when no resource has this exact name. In that
            // case the constructor stops here.
            if (stream == null) 
            {
                return;
            }

            string strReader = "";
            using (StreamReader reader = new StreamReader(stream))
            {
                strReader = reader.ReadToEnd();
            }

            var serialize = new Serialize();
            sections = serialize.DeSerializeObject<List<Section>>(strReader);
            // An empty Section is appended after the deserialized ones, so it is always rendered
            // last.
            sections.Add(new Section());

            var stackLayout = new StackLayout();
            foreach (Section section in sections)
            {
                stackLayout.Children.Add(new Label
                {
                    Text = section.Title,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontAttributes = FontAttributes.Bold
                });
                foreach (string paragraph in section.Paragraph)
                {
                    stackLayout.Children.Add(new Label
                    {
                        Text = paragraph,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    });
                }
                // A single-space label separates one section from the next.
                stackLayout.Children.Add(new Label
                {
                    Text = " "
                });
            }
            stackLayout.Padding = new Thickness(10, 5, 10, 5);

            this.Content = new ScrollView { Content = stackLayout };
        }
    }
}
