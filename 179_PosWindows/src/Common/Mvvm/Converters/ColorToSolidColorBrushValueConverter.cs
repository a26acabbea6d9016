using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Pos.Common.Mvvm.Converters
{
    /// <summary>
    /// Turns a Color into a SolidColorBrush and back.
    /// </summary>
    public class ColorToSolidColorBrushValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? new SolidColorBrush(color) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SolidColorBrush)?.Color;
        }
    }
}
