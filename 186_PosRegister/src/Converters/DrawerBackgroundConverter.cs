using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Employee = Pos.Employee;
using Pos.Register.Models;
using Pos.Settings;
using Pos.Windows;

namespace Pos.Register.Converters
{
    /// <summary>
    /// Set background color for open drawers
    /// </summary>
    public class DrawerBackgroundConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a non-null CashDrawerBinder. Any other type throws on the cast,
            // and null throws on the next line.
            var binder = (CashDrawerBinder)value;
            var cashDrawerState = binder.CashDrawerState;
            var cashDrawer = binder.CashDrawer;

            // Checked first, so an over-limit drawer is shown red whatever its till state. The
            // test is strictly greater: with a limit of 500, a balance of 500.00 keeps its normal
            // colour and 500.01 turns red.
            if (cashDrawer.CashLimitWarningEnabled && (double)cashDrawerState.CashInDrawer > cashDrawer.CashInDrawerLimit)
            {
                return new SolidColorBrush((
                Color.FromRgb(255, 65, 65)));
            }

            // No current till means the drawer is unassigned.
            if (cashDrawerState.CurrentTill == null)
            {
                return Brushes.Black;
            }
            // A public till is blue and an owned till is green, so the order of these checks
            // decides the colour.
            if (cashDrawerState.CurrentTill.IsPublic)
            {
                return Brushes.Blue;
            }

            return Brushes.Green;
        }


        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display-only converter; the binding must be one-way.
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Get the name of who owns the drawer
    /// </summary>
    public class DrawerStateConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a CashDrawerBinder, just as the background converter does.
            var cashDrawerState = ((CashDrawerBinder)value).CashDrawerState;
            if (cashDrawerState.CurrentTill == null)
            {
                return "Available";
            }

            if (cashDrawerState.CurrentTill.IsPublic)
            {
                return "Public";
            }

            // An owner id missing from the employee list falls through to "Available", the same
            // label as a drawer with no till.
            Employee employee = PosWindowsClient.ClientInterface.Settings.Employees.GetById(cashDrawerState.CurrentTill.OwnerEmployeeId);
            if (employee != null)
            {
                return employee.FullName;
            }

            return "Available";
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; there is no conversion from a label back to a drawer.
            throw new NotImplementedException();
        }

        #endregion
    }
}
