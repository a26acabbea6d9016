/*
 * One-way WPF converter that turns a Party into its table-button description via
 * RegisterFunctionHelper, yields an empty string for any other value, and returns null from
 * ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Pos.State;
namespace Pos.Register
{
    public class PartyNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = string.Empty;

            if (value is Party)
            {
                name = RegisterFunctionHelper.GetTableButtonDescription((Party)value);
            }

            return name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
