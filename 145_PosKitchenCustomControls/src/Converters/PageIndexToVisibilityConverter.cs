namespace Pos.Kitchen.CustomControls.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    using Pos.Common.Mvvm.Converters;

    /// <summary>
    /// This converter compares an int value to a <see cref="OrderCardPageControl.PageIndex" />
    /// and converts it to <see cref="Visibility.Visible"/> if the values are the same; otherwise, <see cref="Visibility.Collapsed"/>.
    /// The value must be an <see cref="int" />.  The parameter must be a <see cref="OrderCardPageControl" /> or an <see cref="ItemPageControl" />.
    /// </summary>
    /// <seealso cref="Pos.Common.Mvvm.Converters.BaseConverter" />
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class PageIndexToVisibilityConverter : BaseConverter, IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="InvalidOperationException">
        /// if the parameter is null or is not a <see cref="T:OrderCardPageControl" /> or is not a <see cref="T:ItemPageControl" />
        /// or the value is not an <see cref="int" />.
        /// </exception>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an int and the parameter one of the two page controls; a null
            // parameter matches neither branch and throws below.
            if (value is int intVal && parameter is OrderCardPageControl orderCardPageControl)
            {
                // The element is visible only while its own index equals the control's current
                // PageIndex, so exactly the items on the shown page appear.
                return intVal == orderCardPageControl.PageIndex ? Visibility.Visible : Visibility.Collapsed;
            }

            // A separate pattern variable is needed because intVal from the first test is still in
            // scope here.
            if (value is int intVal2 && parameter is ItemPageControl itemPageControl)
            {
                return intVal2 == itemPageControl.PageIndex ? Visibility.Visible : Visibility.Collapsed;
            }

            // Any other pairing, such as a long or string value or a parameter of another control
            // type, is treated as a binding error, not as collapsed.
            throw new InvalidOperationException("value and parameter must be an integer and an OrderCardPageControl or ItemPageControl.");
        }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="NotImplementedException">ConvertBack is not implemented.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; writing back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
