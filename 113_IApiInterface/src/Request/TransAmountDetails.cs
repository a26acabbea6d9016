/*
 * Holds a transaction's amount breakdown as strings. The fields cover service and product totals,
 * tax, discount, EBT and FSA amounts, duty, freight, alternate tax, tip and donation, plus total,
 * tender and transaction-total figures. Further fields hold cash back and its fees, convenience
 * fees, and OTC, food, other, ticket tax, co-payment, dental, health care, prescription and vision
 * amounts. Because every amount is a string, no sum is computed or checked here, so the totals
 * stay consistent with their parts only if the caller makes them so. The first fourteen properties
 * have no AdsdkSpec version; every later one has one.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
 

    [XmlRoot(ElementName = "TransAmountDetails")]
    public class TransAmountDetails
    {
        [JsonProperty("7.1")]
        public string ServicesTotalAmount { get; set; }
        [JsonProperty("7.2")]
        public string ProductTotalAmount { get; set; }
        [JsonProperty("4.7")]
        public string TaxAmount { get; set; }
        [JsonProperty("7.3")]
        public string Discount { get; set; }
        [JsonProperty("300.54")]
        public string EBTAmount { get; set; }
        [JsonProperty("300.55")]
        public string FSAAmount { get; set; }
        [JsonProperty("7.7")]
        public string DutyTotalAmount { get; set; }
        [JsonProperty("7.6")]
        public string FreightTotalAmount { get; set; }
        [JsonProperty("300.83")]
        public string AlternateTaxAmount { get; set; }
        [JsonProperty("4.6")]
        public string TipAmount { get; set; }
        [JsonProperty("4.8")]
        public string DonationAmount { get; set; }
        [JsonProperty("4.11")]
        public string TotalTransactionAmount { get; set; }
        [JsonProperty("4.5")]
        public string TenderAmount { get; set; }
        /// <summary>
        /// TransactionTotal and TotalTransactionAmount are separate keys; setting one does not fill
        /// the other.
        /// </summary>
        [JsonProperty("301.51")]
        public string TransactionTotal { get; set; }

        /// <summary>
        /// The cash back amount and its fees share one AdsdkSpec version value and, like every
        /// amount here, keep whatever decimal format the caller writes.
        /// </summary>
        [AdsdkSpec(Version = "6.12")]
        [JsonProperty("4.9")]
        public string CashBackAmount { get; set; }

        [AdsdkSpec(Version = "6.12")]
        [JsonProperty("4.131")]
        public string CashBackFees { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("4.10")]
        public string ConvenienceFees { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("4.143")]
        public string OTCAmount { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("4.144")]
        public string FoodAmount { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("4.145")]
        public string OtherAmount { get; set; }

        [AdsdkSpec(Version = "6.145")]
        [JsonProperty("4.149")]
        public string TotalTicketTaxAmount { get; set; }

        /// <summary>
        /// The five health-related amounts share one AdsdkSpec version value. Their keys do not
        /// follow property order, so match fields by key rather than by position.
        /// </summary>
        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("4.127")]
        public string CoPaymentAmount { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("4.135")]
        public string DentalAmount { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("4.128")]
        public string HealthCareAmount { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("4.126")]
        public string PrescriptionAmount { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("4.134")]
        public string VisionOpticalAmount { get; set; }
    }
}
