using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class ResourceToHexStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            if (!Application.Current.Resources.TryGetValue(value.ToString(), out object resource) || !(resource is Color color))
            {
                return null;
            }
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", (int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
