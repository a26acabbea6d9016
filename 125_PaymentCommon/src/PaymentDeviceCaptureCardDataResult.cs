using Syrator;

namespace Payment.Common
{
    /// <summary>
    /// Card data read by the device without a charge; Track2Data is null when the data holds no
    /// track 2 entry.
    /// </summary>
    public class PaymentDeviceCaptureCardDataResult : PaymentDeviceBaseResult
    {
        public string Track2Data => AdditionalData?.GetValue(PaymentDeviceField.CardTrack2.ToString());

        public PaymentDeviceCaptureCardDataResult(PaymentDeviceResultCode resultCode, string message)
            : base(resultCode, message) { }

        public PaymentDeviceCaptureCardDataResult(PaymentDeviceResultCode resultCode, NameValuePairs additionalData)
            : base(resultCode, null, additionalData) { }
    }
}
