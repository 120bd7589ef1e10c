using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class DoubleToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)Math.Round((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)(int)value;
        }
    }
}
