/*
 * WPF converter that turns a boxed long party ID into the order name from the client data set.
 * Converting back always returns null.
 */
namespace Pos.Register
{
    using Pos.State;
    using Pos.Windows;

    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class PartyIDToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long passes this test; an int or null ID yields an empty string.
            if (value is long)
            {
                return PosWindowsClient.ClientInterface.DataSet.GetOrderName((long)value);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
