using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;

namespace Syrator.Hardware.Interfaces
{
    /// <summary>
    ///     Interface class that define model driver initializer and controllers class.
    ///     any class thet derived from this interface would then processed by OCD Discovery Service.
    /// </summary>
    public interface IOrderConfirmationDisplay
    {
        /// <summary>
        /// Identifies the display configuration; the factory looks settings up through
        /// ocdSettings.Id.
        /// </summary>
        int Id { get; }

        /// <summary>
        ///     Method to close store from OCD Device. the method will interact with internal OCD device's management and not on Syrator Application.
        /// </summary>
        void CloseStore();

        /// <summary>
        ///     Method to end the current order on the OCD device.
        /// </summary>
        void EndOrder(Order order);

        /// <summary>
        ///     Method to send a status enquiry
        /// </summary>
        void Enquiry();

        /// <summary>
        ///     Method to initialize the OCD model driver with its logger and settings.
        /// </summary>
        void Initialize(ILogger logger, IDisplayOptions ocdSettings, ILocationSettings locationSettings);

        /// <summary>
        ///     Method to order OCD to send the current open / close store status on OCD Device.
        /// </summary>
        void OpenStore();

        /// <summary>
        ///     Method to terminate port connection.
        /// </summary>
        void Terminate();

        /// <summary>
        ///     Method to send current order information to OCD device.
        /// </summary>
        /// <param name="order">Order to display</param>
        void UpdateDisplay(Order order);
    }
}
