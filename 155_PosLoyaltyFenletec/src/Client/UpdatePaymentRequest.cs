/*
 * Body of the update call for a check-in's payment: payment type, email and status, plus an
 * optional QR code and single-scan code.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Fenletec.Client
{
    // https://app.fenletec.com/api-reference/#tag/Server-Side/operation/update_client_checkin
    //  PUT /api/v2/client_checkins/{fenletec_code}.json?location_key={location_key}&client_key={client_key}

    public class UpdatePaymentRequest
    {
        [JsonProperty(PropertyName = "payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Only these two properties drop themselves from the JSON when null.
        /// </summary>
        [JsonProperty(PropertyName = "user_as_qrcode", NullValueHandling = NullValueHandling.Ignore)]
        public string UserAsQRCode { get; set; }

        [JsonProperty(PropertyName = "single_scan_code", NullValueHandling = NullValueHandling.Ignore)]
        public string SingleScanCode { get; set; }
    }
}
