/*
 * Formats a count of minutes as hours and minutes for display. Above 60 it shows two-digit hours
 * and minutes, so 125 gives hours 2 and minutes 5, shown as "02:05". At 60 or below only minutes
 * are shown, so 45 gives ":45", 60 gives ":60" and -30 gives "-:30". Values that cannot be cast to
 * an int show ":00".
 */
using System.Windows.Data;
using System;
using System.Globalization;

namespace Pos.Windows.Converters
{
    public class ValueToTimeStringConverter : IValueConverter
    {
        public static ValueToTimeStringConverter Default = new ValueToTimeStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value converts to 0 and shows as ":00".
                var totalMinutes = System.Convert.ToInt32(value);
                if (totalMinutes > 60)
                {
                    int hours = totalMinutes / 60;
                    int minutes = totalMinutes - hours * 60;
                    var c = hours < 0 ? "-" : string.Empty;
                    return string.Format("{0}{1:D2}:{2:D2}", c, Math.Abs(hours), Math.Abs(minutes));
                }
                else
                {
                    var c = totalMinutes < 0 ? "-" : string.Empty;
                    return string.Format("{0}:{1:D2}", c, Math.Abs(totalMinutes));
                }
            }
            catch (InvalidCastException) { return ":00"; }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
