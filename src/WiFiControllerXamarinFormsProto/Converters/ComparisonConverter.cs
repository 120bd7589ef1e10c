/*
 * Turns a numeric binding value into a bool by comparing it with a threshold and operator packed
 * into the converter parameter as "number;operator". For example, parameter "0;>" gives true for
 * 3.5 and false for -1.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class ComparisonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh NumberFormatInfo parses the threshold with culture-independent rules rather
            // than the culture argument, so "-2.5;<" means minus two and a half on every device.
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NegativeSign = "-";
            var input = ((string)parameter).Split(';');
            var compareTo = double.Parse(input[0], fmt);
            switch (input[1])
            {
                case "==":
                    return (double)value == compareTo;
                case "<":
                    return (double)value < compareTo;
                case ">":
                    return (double)value > compareTo;
                case "!=":
                    return (double)value != compareTo;
                // Any operator text other than the four listed falls back to equality.
                default:
                    return (double)value == compareTo;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
