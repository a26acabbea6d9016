/*
 * WPF converters for display only: DateTimeConverter shows a DateTime as a local short time and
 * anything else as empty text, and PriceConverter formats a decimal as currency. Both throw on
 * ConvertBack.
 */
using System;
using System.Windows.Data;

namespace Pos.Windows
{
  public class DateTimeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value is DateTime)
      {
        DateTime dateTime = (DateTime)value;
        return dateTime.ToLocalTime().ToShortTimeString();
      }
      return string.Empty;
    }
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  };
  public class PriceConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The unboxing throws for null or any non-decimal value, and "c" uses the current thread
      // culture, not the culture argument.
      var price = (decimal)value;
      return price.ToString("c");
    }
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  };
}
