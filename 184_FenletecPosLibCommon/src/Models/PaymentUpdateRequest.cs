using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    /// <summary>
    /// Declares its own PaymentType, which hides the base property with the same JSON key. Both
    /// share the base value, so the same value is written whichever reference type is used.
    /// </summary>
    public class PaymentUpdateRequest : PaymentRequest
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "payment_type")]
        public new string PaymentType { get { return base.PaymentType; } set { base.PaymentType = value; } }
        [JsonProperty(PropertyName = "user_as_qrcode")]
        public string UserAsQRCode { get; set; }
        [JsonProperty(PropertyName = "single_scan_code")]
        public string SingleScanCode { get; set; }
    }
}
