namespace Pos.Windows
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts UTC times to location time
    /// </summary>
    public class LocalizingTimeConverter :
        IValueConverter
    {
        /// <summary>
        /// Converts values into Location Times
        /// </summary>
        /// <param name="value">must be a DateTime</param>
        /// <param name="targetType">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <returns>the location time</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is assumed to be UTC; anything that is not a DateTime gives null, which
            // leaves the cell blank.
            if (value is DateTime)
            {
                var utcTime = (DateTime)value;
                // The result is a DateTime, so the binding's StringFormat "g" still applies to it.
                return PosWindowsClient.ClientInterface.Settings.Options.Location.GetLocalTime(utcTime);
            }

            return null;
        }

        /// <summary>
        /// Unsupported
        /// </summary>
        /// <param name="value">ignored</param>
        /// <param name="targetType">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <returns>ignored</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
