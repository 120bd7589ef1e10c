/*
 * Maps a scroll offset to a value that ramps once the offset passes a threshold, with the
 * parameter "factor;start;multiplier;invert;startAt". Offsets of zero, or below a positive
 * startAt, return start unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class ScrollValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NegativeSign = "-";

            double raw = (double)value;
            var input = ((string)parameter).Split(';');
            double factor = double.Parse((string)input[0], fmt);
            double start = double.Parse((string)input[1]);
            double multiplier = double.Parse((string)input[2]);
            bool invert = bool.Parse((string)input[3]);
            double startAt = double.Parse((string)input[4]);

            if (raw == 0)
            {
                return start;
            }

            if (startAt > 0 && raw < startAt)
            {
                return start;
            }

            // startAt is compared before scaling and then subtracted, so the ramp begins at zero
            // at the threshold. With "0.01;0;1;true;50", offset 80 gives 1 - 30*0.01 = 0.7.
            raw -= startAt;

            // The non-inverted case with "0.01;0;2;false;50" and offset 80 gives 30*2*0.01 = 0.6.
            // start is not added in either branch.
            if (invert)
            {
                raw = 1 - (raw * factor);
                return (raw * multiplier);
            }
            else
            {
                return raw * multiplier * factor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
