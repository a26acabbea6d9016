/*
 * Exception type that carries only a message, for FiPay failures.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.FiPay.Errors
{
    public class FiPayException : Exception
    {
        public FiPayException(string message) : base(message)
        {
        }
    }
}
