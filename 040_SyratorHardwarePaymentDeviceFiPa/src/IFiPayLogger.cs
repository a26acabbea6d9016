/*
 * Logging contract: errors and information tagged with an order ID, plus an information overload
 * without one.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public interface IFiPayLogger
    {
        void LogError(string orderId, string message, Exception ex);

        void LogInformation(string orderId, string message, Exception ex = null);

        void LogInformation(string message);
    }
}
