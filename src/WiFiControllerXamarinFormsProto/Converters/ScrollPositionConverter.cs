/*
 * Maps a scroll offset to a length that shrinks as the user scrolls, with the parameter
 * "factor;end;multiplier;invert;startAt". With "0.5;100;1;false;0", offset 60 scales to 30 and
 * gives 70, while offset 300 scales to 150 and clamps to 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Converters
{
    public class ScrollPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NegativeSign = "-";

            double raw = (double)value;
            var input = ((string)parameter).Split(';');
            double factor = double.Parse((string)input[0], fmt);
            // Only the first field is parsed with fmt; this and the later fields use the device's
            // current culture.
            double end = double.Parse((string)input[1]);
            double multiplier = double.Parse((string)input[2]);
            bool invert = bool.Parse((string)input[3]);
            double startAt = double.Parse((string)input[4]);

            if (raw == 0)
            {
                return end;
            }

            raw *= factor;

            // startAt is compared after scaling, so it is in scaled units; below it the full end
            // value is kept.
            if (startAt > 0 && raw < startAt)
            {
                return end;
            }

            return Math.Max(0, end - raw);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
