/*
 * Wraps the FreedomPay device so that pin pad initialisation returns a manager result and is
 * logged. The manager holds only the device and an optional logger and keeps no state of its own.
 */
using Microsoft.Extensions.Logging;
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// The FreedomPay device's manager: prepares the pin pad through the device.
    /// </summary>
    public class FreedomPayPaymentDeviceManager : IFreedomPayPaymentDeviceManager
    {
        private readonly FreedomPayPaymentDevice _device;
        private readonly ILogger _logger;

        public FreedomPayPaymentDeviceManager(FreedomPayPaymentDevice device, ILogger logger)
        {
            _device = device;
            _logger = logger;
        }

        public PaymentDeviceManagerResult InitializePinPad()
        {
            var result = _device.InitializePinPad();
            // The logger may be null. The null-conditional call then skips logging, and the result
            // is still returned.
            _logger?.LogInformation($"FreedomPay InitializePinPad: {result.ResultCode}");
            return new PaymentDeviceManagerResult(result.ResultCode, result.ResultData);
        }
    }
}
