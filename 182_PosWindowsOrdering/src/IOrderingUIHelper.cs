using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.OperationHandlers;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Ordering.Settings;
using System;
using System.Windows;
using Pos.Windows;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Printer checks run before an order is sent.
    /// </summary>
    public interface IOrderingUIHelper
    {
        /// <summary>
        /// Checks the local printer status and displays an appropriate message box if issues are detected.
        /// Appropriate even if no printer is mapped for the Order Type.
        /// </summary>
        /// <returns>Whether to continue trying to send.</returns>
        bool CheckLocalPrinter();

        /// <summary>
        /// Checks the print queue status and displays an appropriate message box if issues are detected.
        /// Appropriate even if no printer is mapped for the Order Type.
        /// </summary>
        /// <param name="suppressErrorMessage">Whether to suppress error messages which can occur if the print queue has an error status.</param>
        /// <returns>Whether to continue trying to send.</returns>
        bool CheckLocalPrinter(bool suppressErrorMessage);
    }
}
