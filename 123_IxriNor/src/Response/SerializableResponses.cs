using System.Collections.Generic;
using System.Xml.Serialization;
using IxriNor.Entity;

// The simulator's responses (the BraraVo XML it answers with), with the members it fills.
namespace IxriNor.Response
{
    [XmlRoot("ByPassScreenResponse")]
    public class BraraVoBypassScreenResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("CancelLastTransResponse")]
    public class BraraVoCancelLastTransResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("CloseTransactionResponse")]
    public class BraraVoCloseTransactionResponse : BraraVoBaseRequestResponse
    {
        public ECOMMInfo ECOMMInfo { get; set; }
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("TransResponse")]
    public class BraraVoCustomerCancelledResponse : BraraVoBaseRequestResponse
    {
    }

    [XmlRoot("ExitAdsdkResponse")]
    public class BraraVoExitResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("GetCardBINResponse")]
    public class BraraVoGetCardBINResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
        public string DCCOffered { get; set; }
        public string CustomerIdentifier { get; set; }
        public string CustomerInfoValidationResult { get; set; }
        public string CardExpiryDate { get; set; }
        public string CardTokenDetailData { get; set; }
        public string CardDataSource { get; set; }
        public string CardEntryMode { get; set; }
        public string CardToken { get; set; }
        public string CardType { get; set; }
        public string KIType { get; set; }
        public string KI { get; set; }
    }

    [XmlRoot("GetUserInputResponse")]
    public class BraraVoGetUserInputResponse : BraraVoBaseRequestResponse
    {
        public string ButtonSelection { get; set; }
        public string InputData { get; set; }
        public string GaldeNoTicketNum { get; set; }
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("InitAdsdkResponse")]
    public class BraraVoInitializationResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
    }

    [XmlRoot("TransResponse")]
    public class BraraVoTransResponse : BraraVoBaseRequestResponse
    {
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
        public TransDetailsData TransDetailsData { get; set; }
        public string GaldeNoTicketNum { get; set; }
        public string BatchNumber { get; set; }
    }

    public class AdditionalReceiptInfo
    {
        public List<string> Line { get; set; }
    }

    public class LoyaltyInfo
    {
        public string BalancePoint { get; set; }
        public string Usepoints { get; set; }
        public string LoyaltyLevel { get; set; }
        public string Expiry { get; set; }
    }

    public class FraudScoreInfo
    {
        public string RequestToken { get; set; }
    }

    public class DCCDetails
    {
        public string DCCOffered { get; set; }
    }

    public class TransDetailsData
    {
        public TransDetailData TransDetailData { get; set; }
    }

    public class TransDetailData
    {
        public string ProcessorToken { get; set; }
        public string CRMToken { get; set; }
        public string KIType { get; set; }
        public string KI { get; set; }
        public string ResponseCode { get; set; }
        public string TransactionIdentifier { get; set; }
        public string TipAmount { get; set; }
        public string TransactionAmount { get; set; }
        public string CardEntryMode { get; set; }
        public string TransactionTypeCode { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string Reserved2 { get; set; }
        public string Reserved1 { get; set; }
        public string FallbackIndicator { get; set; }
        public string TotalApprovedAmount { get; set; }
        public string LanguageIndicator { get; set; }
        public string CashbackAmount { get; set; }
        public DCCDetails DCCDetails { get; set; }
        public ECOMMInfo ECOMMInfo { get; set; }
        public FraudScoreInfo FraudScoreInfo { get; set; }
        public string EcomResponseText { get; set; }
        public string EcomResponseCode { get; set; }
        public string EcomToken { get; set; }
        public string ForcedComplianceCode { get; set; }
        public string CorpCardToken { get; set; }
        public string ReceiptToken { get; set; }
        public string TransactionToken { get; set; }
        public string CardIdentifier { get; set; }
        public string ProcessorResponseCode { get; set; }
        public string ProcessorMerchantId { get; set; }
        public string GiftCardTypePassCode { get; set; }
        public string LastPaymentAmount { get; set; }
        public string LastPaymentDate { get; set; }
        public string OpenToBuy { get; set; }
        public string OpenToPayCash { get; set; }
        public string ReferralDialInformation { get; set; }
        public string ReferralNUM { get; set; }
        public LoyaltyInfo LoyaltyInfo { get; set; }
        public string VoidData { get; set; }
        public AdditionalReceiptInfo AdditionalReceiptInfo { get; set; }
        public string EMVData { get; set; }
        public string EMVFlag { get; set; }
        public string PartialApprovedFlag { get; set; }
        public string SignatureReceiptFlag { get; set; }
        public string CustomerTokenNumber { get; set; }
        public string CustomerName { get; set; }
        public string CardExpiryDate { get; set; }
        public string TransactionSequenceNumber { get; set; }
        public string AuthAVSResult { get; set; }
        public string BalanceAmount { get; set; }
        public string ApprovalCode { get; set; }
        public string TransactionResponseText { get; set; }
    }

}
