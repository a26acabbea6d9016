namespace Pos.Kitchen.CustomControls.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// This value converter takes a boolean value and converts it to the inverse visibility.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter"/>
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean value to a visibility value.
        /// </summary>
        /// <param name="value">The value to compare to the visibility value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="InvalidOperationException"> if the value is not a <see cref="bool" />.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed bool is accepted; null or any other type, including a nullable bool
            // holding null, falls through to the exception.
            if (value is bool boolVal)
            {
                // True hides the element by collapsing it, so it takes no layout space, rather
                // than leaving a hidden gap.
                return boolVal ? Visibility.Collapsed : Visibility.Visible;
            }

            // An unexpected type throws here instead of quietly defaulting to visible or
            // collapsed, so a wrong binding shows up straight away.
            throw new InvalidOperationException("InverseBooleanToVisibilityConverter has the incorrect value type passed to it.");
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="NotImplementedException">ConvertBack is not implemented.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding through this converter throws when it writes back.
            throw new NotImplementedException();
        }
    }
}
