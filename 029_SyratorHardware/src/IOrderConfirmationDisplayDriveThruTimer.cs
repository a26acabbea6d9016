/*
 * Declares the start, order, enquiry and shutdown calls of a drive-thru timer display, which is
 * initialized with location settings, a logger and a terminal id.
 */
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;

namespace Syrator.Hardware
{
    /// <summary>
    ///     Interface class for drive-thru timer order confirmation displays
    /// </summary>
    public interface IOrderConfirmationDisplayDriveThruTimer
    {
        void CloseStore();

        void EndOrder(Order order);

        void Enquiry();

        void Initialize(ILocationSettings locationSettings, ILogger logger, int terminalId);

        void OpenStore();

        void Terminate();

        void UpdateDisplay(Order order);
    }
}
