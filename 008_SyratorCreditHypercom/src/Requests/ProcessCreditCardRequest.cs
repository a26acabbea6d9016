/*
 * Fields of a ProcessCreditCard call. The card number, magnetic data and CVNum are marked for
 * masking when logged through MaskResolver.
 */
using Newtonsoft.Json;
using Syrator.Credit.Core.Attributes;

namespace Syrator.Credit.Hypercom.Requests
{
    public class ProcessCreditCardRequest : BaseRequest
    {
        [Mask]
        public string CardNumber { get; set; }

        public string Expiration { get; set; }

        [Mask(false)]
        public string MagneticData { get; set; }

        /// <summary>
        /// The card's track 2, sent as its magnetic data.
        /// </summary>
        [JsonIgnore]
        public string Track2
        {
            // Track2 and MagneticData share one value. JsonIgnore keeps Track2 out of the JSON, so
            // the masked MagneticData is the only copy that gets logged.
            get => MagneticData;
            set => MagneticData = value;
        }

        public string Name { get; set; }

        public string Amount { get; set; }

        public string InvoiceNumber { get; set; }

        public string PNRef { get; set; }

        public string ZipCode { get; set; }

        public string Street { get; set; }

        [Mask(false)]
        public string CVNum { get; set; }
    }
}
