/*
 * Timeout exception; it derives from Exception, not FiPayException, so each needs its own catch.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FiPay.Errors
{
    public class FiPayTimeoutException : Exception
    {
        public FiPayTimeoutException(string message) : base(message)
        {
        }
    }
}
