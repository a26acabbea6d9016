using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Card data read by the device without a charge; Track2Data is the track 2 a client returns
    /// as CardData (046's), null when the data holds none.
    /// </summary>
    public class PaymentDeviceCaptureCardDataResult : PaymentDeviceBaseResult
    {
        public string Track2Data => AdditionalData?.GetValue(PaymentDeviceField.CardData.ToString());

        public PaymentDeviceCaptureCardDataResult(PaymentDeviceResultCode resultCode, string message)
            : base(resultCode, message) { }

        public PaymentDeviceCaptureCardDataResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData)
            : base(resultCode, null, additionalData) { }
    }
}
