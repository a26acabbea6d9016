using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.OperationHandlers;
using Pos.Windows.Ordering.OrderConfirmationDisplay;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Ordering.Settings;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Provides client services for an <see cref="OrderingManager"/>.
    /// </summary>
    public interface IOrderingClient
    {
        /// <summary>
        /// Gets the <see cref="Employee"/> identified by the specified fingerprint data.
        /// </summary>
        /// <param name="fingerprint">The fingerprint data.</param>
        Employee GetEmployeeByFingerprint(byte[] fingerprint);
    }
}
