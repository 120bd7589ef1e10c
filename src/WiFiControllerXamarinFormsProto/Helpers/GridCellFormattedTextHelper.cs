/*
 * Builds two-line rich text for grid cells: a bold title span, then, when a detail is given, a
 * second span starting with a newline so the detail renders on its own line. Colors come from the
 * application resources "TextPrimaryColor", "TextSecondaryColor" and "LinkColor", which must exist
 * and hold Color values for the casts to work. The only other choice is a caller-supplied title
 * color. TitleDetailLabelNoMargin wraps TitleDetail's result in a vertically centered Label.
 */
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class GridCellFormattedTextHelper
    {
 
        /// <summary>
        /// A null title becomes an empty span, so the result always has at least one span. For
        /// example, TitleDetail("SSID", 16, "Home", 12) yields bold "SSID" at size 16, then
        /// "\nHome" at size 12 in the secondary color.
        /// </summary>
        public static FormattedString TitleDetail(string title, double fontSizeTitle, string detail, double fontSizeDetail)
        {            
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeTitle
            });
            // Null or empty detail adds no second span and no trailing newline, so the cell shows
            // only the title line.
            if (!string.IsNullOrEmpty(detail))
            {
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    ForegroundColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontAttributes = FontAttributes.None,                    
                    FontSize = fontSizeDetail
                });
            }            
            return formattedString;
        }

        /// <summary>
        /// Same layout as TitleDetail, but the title uses the "LinkColor" resource so the cell
        /// reads as tappable; the tap handling itself is not set here.
        /// </summary>
        public static FormattedString TitleDetailClickable(string title, double fontSizeTitle, string detail, double fontSizeDetail)
        {
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = (Color)Application.Current.Resources["LinkColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeTitle
            });
            if (!string.IsNullOrEmpty(detail))
            {
                // The detail color is assigned through TextColor here, where TitleDetail assigns
                // it through ForegroundColor.
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.None,
                    FontSize = fontSizeDetail,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                });
            }
            return formattedString;
        }
        /// <summary>
        /// Overload that takes the title color from the caller instead of the "LinkColor" resource;
        /// the detail still uses the "TextSecondaryColor" resource.
        /// </summary>
        public static FormattedString TitleDetailClickable(string title, double fontSizeTitle, string detail, double fontSizeDetail, Color color)
        {
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = color,
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeTitle
            });
            if (!string.IsNullOrEmpty(detail))
            {
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.None,
                    FontSize = fontSizeDetail,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                });
            }
            return formattedString;
        }

        public static Label TitleDetailLabelNoMargin(string title, double titleFontSize, string detail, double detailFontSize)
        {
            // The label gets no explicit margin; it is centered vertically in its cell.
            var label = new Label() { FormattedText = TitleDetail(title, titleFontSize, detail, detailFontSize), VerticalOptions = LayoutOptions.Center };
            return label;
        }


        /// <summary>
        /// Instance method, unlike the static helpers above: both lines are bold and in the primary
        /// color, differing only in font size.
        /// </summary>
        FormattedString TitleTitleBold(string title, double fontSizeTitle, string detail, double fontSizeDetail)
        {
            FormattedString formattedString = new FormattedString();            
            formattedString.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeTitle
            });
            if (!string.IsNullOrEmpty(detail))
            {
                // Detail is bold with the primary color, so only fontSizeDetail distinguishes it
                // from the title.
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = fontSizeDetail,
                    ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"]
            });
            }                   
            return formattedString;
        }

        /// <summary>
        /// Two bold lines at a single font size. No color is set, so both spans take the color of
        /// the label that displays them.
        /// </summary>
        FormattedString TitleTitle(string title1, string title2, double fontSize)
        {
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = title1 ?? "",
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSize
            });
            if (!string.IsNullOrEmpty(title2))
            {
                formattedString.Spans.Add(new Span
                {
                    Text = "\n" + title2,                    
                    FontAttributes = FontAttributes.Bold,
                    FontSize = fontSize                    
                });
            }            
            return formattedString;
        }

    }
}
