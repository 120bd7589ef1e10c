/*
 * Shows the terms and conditions from a JSON document embedded in the documentation assembly. The
 * JSON is deserialized into sections, and each section is rendered as a bold title followed by its
 * paragraphs inside a scroll view.
 */
using System.Collections.Generic;
using WiFiController.Documentation;
using WiFiController.Models.Helpers;
using Xamarin.Forms;
using System.Reflection;
using System.IO;

namespace WiFiControllerXamarinFormsProto
{
	public class SettingsPageTermsConditions : ContentPage
	{
		readonly List<Section> sections = new List<Section>();

		public SettingsPageTermsConditions()
		{
			Title = "Terms & Conditions";
			BackgroundColor = (Color)Application.Current.Resources[ "backgroundColor" ];

			var assembly = typeof(WiFiController.Documentation.Documentation).GetTypeInfo().Assembly;
			Stream privacyStream = assembly.GetManifestResourceStream("WiFiController.Documentation.Documentation.TermsAndConditions.json");

			// If the resource is not in the assembly, the constructor stops here. The page then
			// has a title and background but no content.
			if (privacyStream == null) { return; }

			string resourceContents = "";
			using (var reader = new StreamReader(privacyStream))
			{
				resourceContents = reader.ReadToEnd();
			}
			Serialize serializer = new Serialize();
			sections = serializer.DeSerializeObject<List<Section>>(resourceContents);
			// One default Section is appended after the deserialized ones, so the loop below
			// renders it last.
			sections.Add(new Section());

			StackLayout stackResult = new StackLayout();

			foreach (Section section in sections)
			{
				stackResult.Children.Add(new Label { Text = section.Title, TextColor = (Color)Application.Current.Resources[ "TextPrimaryColor" ], FontAttributes = FontAttributes.Bold, FontSize = App.FontSizeLarge });

				foreach (string paragraph in section.Paragraph)
				{
					stackResult.Children.Add(new Label { Text = paragraph, TextColor = (Color)Application.Current.Resources[ "TextSecondaryColor" ], FontSize = App.FontSizeMedium });
				}
				// A one-space label serves as a blank line between sections.
				stackResult.Children.Add(new Label { Text = " " });
			}

			stackResult.Padding = new Thickness(10, 5, 10, 5);
			Content = new ScrollView { Content = stackResult };
		}
	}
}
