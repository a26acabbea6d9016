/*
 * Logging contract keyed by order id; errors require an exception argument, while information
 * messages take one optionally.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public interface IElavonLogger
    {
        #region Methods

        void LogError(string orderId, string message, Exception ex);

        void LogInformation(string orderId, string message, Exception ex = null);

        #endregion Methods
    }
}
