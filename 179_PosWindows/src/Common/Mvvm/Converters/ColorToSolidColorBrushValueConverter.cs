using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Pos.Common.Mvvm.Converters
{
    /// <summary>
    /// Turns a Color into a SolidColorBrush and back; a double parameter is the brush's opacity.
    /// </summary>
    public class ColorToSolidColorBrushValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color color))
            {
                return null;
            }

            return new SolidColorBrush(color) { Opacity = parameter is double opacity ? opacity : 1.0 };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SolidColorBrush)?.Color;
        }
    }
}
