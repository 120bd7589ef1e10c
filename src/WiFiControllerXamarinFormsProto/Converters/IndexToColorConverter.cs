/*
 * Picks one of several application color resources by position: the bound int indexes a
 * semicolon-separated key list in the parameter, so value 1 with "Red;Green" looks up "Green".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class IndexToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            var split = ((string)parameter).Split(';');
            return LookupColor(split[index]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public Color LookupColor(string key)
        {
            try
            {
                // A missing key leaves v null, and unboxing null to Color throws, so the catch
                // returns white; a resource of another type lands there too.
                Application.Current.Resources.TryGetValue(key, out object v);
                return (Color)v;
            }
            catch
            {
                return Color.White;
            }
        }
    }
}
