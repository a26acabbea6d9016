using System;
using System.Collections.Generic;
using Payment.Common.Structures.PaymentDevice;

namespace Syrator.Hardware.PaymentDevice.Core.Structures
{
    /// <summary>
    /// Outcome of starting a pay-at-table listener: the code, the properties it reports (its
    /// address) and the exception of a failure.
    /// </summary>
    public class PaymentDeviceListenerResult
    {
        public PaymentDeviceListenerResult(PaymentDeviceListenerResultCode resultCode, IDictionary<string, object> properties, Exception exception)
        {
            ResultCode = resultCode;
            Properties = properties;
            Exception = exception;
        }

        public PaymentDeviceListenerResultCode ResultCode { get; }

        public IDictionary<string, object> Properties { get; }

        public Exception Exception { get; }
    }
}
