using System;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
/// <summary>
    /// Designed for supporting logging integration with IPaymentGateway and exposing some of the internals produced within the Payment Device class which is not accessible otherwise.
    /// </summary>
    public interface IFreedomPayLogger
    {
        /// <summary>
        /// Method used for logging informational events
        /// </summary>
        /// <param name="message">The informational message should be logged</param>
        /// <param name="orderId">The order ID on which the information event was raised. Optional</param>
        /// <param name="ex">The exception produced with the informational, if applicable. Optional</param>
        void LogInformation(string message, string orderId = "", Exception ex = null);

        /// <summary>
        /// Method used for logging events containing only an error message
        /// </summary>
        /// <param name="message">The message of the event that would be logged at error level.</param>
        void LogError(string message);

        /// <summary>
        /// Method used for logging events containing an error message, order ID and an exception
        /// </summary>
        /// <param name="orderId">The order ID on which the error event was raised</param>
        /// <param name="message">The error message of the event that would be logged at error level.</param>
        /// <param name="ex">The exception of the event that would be logged at error level.</param>
        void LogError(string orderId, string message, Exception ex);
    }
}
