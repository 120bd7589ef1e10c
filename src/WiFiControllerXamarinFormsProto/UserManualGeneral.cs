/*
 * Loads the manual text from an embedded JSON resource in the assembly that contains the
 * Documentation type and deserializes it into Section objects. Each section is shown as a bold
 * title, one label per paragraph and a blank spacer, inside a ScrollView. An empty Section is
 * appended to give extra scroll room after the last text. If the resource is not found, the
 * constructor returns early and the page shows only its title and background.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WiFiController.Documentation;
using WiFiController.Models.Helpers;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class UserManualGeneral : ContentPage
    {
        /// <summary>
        /// Starts as an empty list, so the field is never null when the constructor returns early.
        /// A successful load replaces it with the deserialized list.
        /// </summary>
        readonly List<Section> sections = new List<Section>();
        public UserManualGeneral()
        {
            Title = "User Manual";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
             
            var generalInstructionsAssemblyName = typeof(Documentation).GetTypeInfo().Assembly;
            System.IO.Stream stream = generalInstructionsAssemblyName.GetManifestResourceStream("WiFiController.Documentation.Documentation.UserManual.json");

            // GetManifestResourceStream returns null when no resource matches the name, so nothing
            // is read or rendered.
            if (stream == null) return;

            var jsonString = "";
            using (var streamReader = new StreamReader(stream))
            {
                jsonString = streamReader.ReadToEnd();
            }
            var cls = new Serialize();
            sections = cls.DeSerializeObject<List<Section>>(jsonString);

            //Extra section to add more padding scroll down beyond the last text
            sections.Add(new Section());

            var settingsStackLayout = new StackLayout();

            //Add the Title and Paragraph to the settings stack layout
            foreach (var section in sections)
            {
                // Section titles use the large bold primary style and paragraphs use the medium
                // secondary style, which sets them apart visually.
                settingsStackLayout.Children.Add(new Label { Text = section.Title, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold, FontSize = App.FontSizeLarge });

                foreach (var paragraph in section.Paragraph)
                    settingsStackLayout.Children.Add(new Label { Text = paragraph, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"], FontSize = App.FontSizeMedium });

                //Add a empty row between sections
                settingsStackLayout.Children.Add(new Label { Text = " " });
            }

            //Wrap within scrollview
            settingsStackLayout.Padding = new Thickness(10, 5, 10, 5);
            Content = new ScrollView { Content = settingsStackLayout };
        }
    }
}
