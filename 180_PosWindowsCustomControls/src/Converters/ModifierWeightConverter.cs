using System;
using System.Globalization;
using System.Windows.Data;

namespace Pos.Windows.CustomControls.Converters
{
    /// <summary>
    /// Modifier Weight Converter
    /// </summary>
    public class ModifierWeightConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed byte is handled; an int or other numeric type gives an empty string
            // even if it is above 1.
            if (value is byte)
            {
                // A weight of 0 or 1 shows no text; 3 shows "counts as 3".
                if ((byte)value > 1)
                {
                    return $"counts as {(byte)value:n0}";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding is meant to be one way only; a two-way binding will throw here.
            throw new NotImplementedException();
        }
    }
}
