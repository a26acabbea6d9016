/*
 * WPF converter that maps a party ID to the full name of the employee who owns that party. It
 * looks the party up in the data set and then looks up its OwnerEmployeeId in settings. A non-long
 * value, an unknown party or an unknown employee each yield an empty string. ConvertBack returns
 * null.
 */
using Pos.Windows;

using System;
using System.Globalization;
using System.Windows.Data;

namespace Pos.Register
{
    public class PartyIdToEmployeeNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is long) == false)
            {
                return string.Empty;
            }

            var party = PosWindowsClient.ClientInterface.DataSet.Parties.GetById((long)value);
            if (party == null)
            {
                return string.Empty;
            }

            var employee = PosWindowsClient.ClientInterface.Settings.Employees.GetById(party.OwnerEmployeeId);

            if (employee == null)
            {
                return string.Empty;
            }
            
            return employee.FullName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
