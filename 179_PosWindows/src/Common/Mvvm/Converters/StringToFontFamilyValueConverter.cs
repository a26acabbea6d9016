/*
 * Converts between a font name string and a WPF FontFamily for bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Pos.Common.Mvvm.Converters
{
    /// <summary>
    /// Turns a font name into a FontFamily and back.
    /// </summary>
    public class StringToFontFamilyValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a non-empty string gives null instead of a FontFamily.
            var name = value as string;
            return string.IsNullOrEmpty(name) ? null : new FontFamily(name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Gives the family's Source, or null for anything that is not a FontFamily.
            return (value as FontFamily)?.Source;
        }
    }
}
