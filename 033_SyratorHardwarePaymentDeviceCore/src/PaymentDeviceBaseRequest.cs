namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Common base for device requests; guarantees AdditionalData is never null.
    /// </summary>
    public abstract class PaymentDeviceBaseRequest
    {
        public NameValuePairs AdditionalData { get; }
        public IPaymentDevice PaymentDevice { get; } // useful if the object wants to do something with the PaymentDevice (e.g. log)

        protected PaymentDeviceBaseRequest(IPaymentDevice paymentDevice, NameValuePairs additionalData = null)
        {
            // A null bag becomes an empty one so callers can read or add entries without null
            // checks.
            if (additionalData == null)
                AdditionalData = new NameValuePairs();
            else
                AdditionalData = additionalData;

            PaymentDevice = paymentDevice;
        }
    }
}
