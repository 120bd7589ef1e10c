/*
 * Resolves a color from text: null or empty gives the platform default color, "Accent" gives the
 * platform accent color, and any other string is looked up as an application resource key.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class StringToColorResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Color.Default;
            switch (value.ToString())
            {
                case "":
                    return Color.Default;
                case "Accent":
                    return Color.Accent;
                default:
                    break;
            }
            return LookupColor(value.ToString());
        }

        /// <summary>
        /// A missing key leaves v null, and unboxing null to Color throws, so the catch turns both
        /// missing and non-color resources into white.
        /// </summary>
        public Color LookupColor(string key)
        {
            try
            {
                Application.Current.Resources.TryGetValue(key, out object v);
                return (Color)v;
            }
            catch
            {
                return Color.White;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
