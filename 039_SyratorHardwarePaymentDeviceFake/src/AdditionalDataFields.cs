/*
 * Holds string key constants whose values match their own names through nameof, so renaming a
 * constant also changes the key text it carries.
 */
namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class AdditionalDataFields
    {
        public const string OrderId = nameof(OrderId);
        public const string TaxAmount = nameof(TaxAmount);
        public const string RequestId = nameof(RequestId);
        public const string SecondaryPort = nameof(SecondaryPort);
        public const string Timeout = nameof(Timeout);

        public const string ShowLineItems = nameof(ShowLineItems);
        public const string RegisterNumber = nameof(RegisterNumber);
    }
}
