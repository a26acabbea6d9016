/*
 * Holds one shared string key whose value matches its own name.
 */
namespace Syrator.Hardware.PaymentDevice.Core.Constants
{
    public class CommonPaymentConstants
    {
        public const string PreAuthStatus = "PreAuthStatus";
    }
}
