/*
 * Logging contract for the hardware client; the three-argument LogError takes orderId first, while
 * LogInformation takes it second.
 */
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public interface IFakePayLogger
    {
        void LogError(string orderId, string message, System.Exception ex);
        void LogError(string message);
        void LogInformation(string message, string orderId = "", System.Exception ex = null);
    }
}
