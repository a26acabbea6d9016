/*
 * Card BIN lookup request serialized under GetCardBINRequest, combining entry options, amount and
 * mode settings with nested card, e-commerce, customer-validation, loyalty and extra-tag blocks.
 * Keyed entry starts disabled, manual fallback enabled and the confirm prompt flag at 1; every
 * other value starts at its type default until the caller sets it.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [XmlRoot("GetCardBINRequest")]
    public class BraraVoGetCardBINRequest : BraraVoBaseRequest
    {
        public string AllowKeyedEntry { get; set; } = "N";
        public string AllowManualFallback { get; set; } = "Y";
        public string ADSDKSpecVer { get; set; }
        public string HeaderMessage { get; set; }
        public int LookUpFlag { get; set; }
        public int PromptConfirmFlag { get; set; } = 1;
        public string EntrySource { get; set; }
        public string CardNumber { get; set; }
        public string CVVData { get; set; }
        public string KI { get; set; }
        public string KIType { get; set; }
        public string CashBackFlag { get; set; }
        public string TransactionType { get; set; }
        public decimal TenderAmount { get; set; }
        public int ProcessingMode { get; set; }
        public string CRMToken { get; set; }
        public int FeedbackFlag { get; set; }
        public int CVVFlag { get; set; }
        public CardDataInfo CardDataInfo { get; set; }
        public ECOMMInfo ECOMMInfo { get; set; }
        public CustomerInfoValidation CustomerInfoValidation { get; set; }
        public LoyaltyPassDataRequest LoyaltyPassData { get; set; }
        /// <summary>
        /// ClerkID is an int here, unlike the string ClerkID of the bypass and cancel requests, so
        /// an unset value serializes as 0.
        /// </summary>
        public int ClerkID { get; set; }
        public AdditionalTags AdditionalTags { get; set; }
    }
}
