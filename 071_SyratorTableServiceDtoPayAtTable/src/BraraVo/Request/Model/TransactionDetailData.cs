/*
 * One transaction record within a payment confirmation: card data, amounts, response codes,
 * tokens, receipt content and benefit fields. Every scalar is a string, so amounts, dates and
 * flags are carried in their received text form, and nothing here parses or checks them.
 * Properties without XmlElement attributes serialize under their own names, so renaming a property
 * changes its element name.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class TransactionDetailData : ITransactionDetailData
    {
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string SubCardType { get; set; }
        public string TransactionTypeCode { get; set; }
        public string CardEntryMode { get; set; }
        public string KI { get; set; }
        public string KIType { get; set; }
        /// <summary>
        /// Transaction, approved, tip, donation and cashback amounts are all strings. Any sum or
        /// comparison must parse them first, and nothing here checks that the parts agree with a
        /// total.
        /// </summary>
        public string TransactionAmount { get; set; }
        public string TotalApprovedAmount { get; set; }
        public string RequestedTipAmount { get; set; }
        public string TipAmount { get; set; }
        public string DonationAmount { get; set; }
        public string CashbackAmount { get; set; }
        public string TransactionIdentifier { get; set; }
        public string ResponseCode { get; set; }
        public string TransactionResponseText { get; set; }
        public string ResponseText { get; set; }
        public string ApprovalCode { get; set; }
        public string BalanceAmount { get; set; }
        public string AuthAVSResult { get; set; }
        public string TransactionSequenceNumber { get; set; }
        public string CardExpiryDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerTokenNumber { get; set; }
        public string SignatureReceiptFlag { get; set; }
        public string PartialApprovedFlag { get; set; }
        public string EMVFlag { get; set; }
        public string EMVData { get; set; }
        /// <summary>
        /// Its type declares no members, so a non-null value serializes as an empty EMVDetailsData
        /// element and a null value is left out.
        /// </summary>
        public EMVDetailsData EMVDetailsData { get; set; }

        /// <summary>
        /// Each receipt line becomes a Line element inside an AdditionalReceiptInfo wrapper, and a
        /// null list writes no wrapper at all. These lines sit one level deep, while ReceiptDetails
        /// nests its lines under ReceiptData.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(ElementName = "Line")]
        public List<string> AdditionalReceiptInfo { get; set; }
        public ReceiptDetails ReceiptDetails { get; set; }
        /// <summary>
        /// VoidData has no members either, so it serializes as an empty element when set.
        /// </summary>
        public VoidData VoidData { get; set; }
        /// <summary>
        /// LoyaltyInfo brings its own string-only fields, which are nested under a LoyaltyInfo
        /// element.
        /// </summary>
        public LoyaltyInfo LoyaltyInfo { get; set; }
        public string ReferralNUM { get; set; }
        public string ReferralDialInformation { get; set; }
        public string OpenToPayCash { get; set; }
        public string OpenToBuy { get; set; }
        public string LastPaymentDate { get; set; }
        public string LastPaymentAmount { get; set; }
        public string ProcessorResponseCode { get; set; }
        public string GiftCardTypePassCode { get; set; }
        public string ProcessorMerchantId { get; set; }
        public string TelbedorProcessorId { get; set; }
        public string ForcedComplianceCode { get; set; }
        public string CardIdentifier { get; set; }
        public string TransactionToken { get; set; }
        public string ReceiptToken { get; set; }
        public string CorpCardToken { get; set; }
        public string EcomToken { get; set; }
        public string CRMToken { get; set; }
        public string ProcessorToken { get; set; }
        public string ProcessorTokenRespCode { get; set; }
        public string ProcessorTokenRespText { get; set; }
        public string InterOperableToken { get; set; }
        public string WalletIdentifier { get; set; }
        /// <summary>
        /// Date and time are separate strings. Their format is not checked here, so combining them
        /// requires parsing both.
        /// </summary>
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
        public string ReferenceNumber { get; set; }
        public string SplitType { get; set; }
        public string SplitPaymentNum { get; set; }
        public string DeviceId { get; set; }
        public string EBTType { get; set; }
        /// <summary>
        /// This LanguageIndicator is separate from ReceiptData.LanguageIndicator; this class does
        /// not keep the two in step.
        /// </summary>
        public string LanguageIndicator { get; set; }
        public string EBTCashBalance { get; set; }
        public string FallbackIndicator { get; set; }
        public string StateIdentifier { get; set; }
        public string BenefitBeginningDate { get; set; }
        public string BenefitExpiryDate { get; set; }
        public string IssuerNumber { get; set; }
        public string EMVDataInTLVFormat { get; set; }
        public string Level3Capable { get; set; }
        public string PromotionCode { get; set; }
        public string CardClass { get; set; }
        public string CheckClearingStatus { get; set; }
        /// <summary>
        /// Reserved1 and Reserved2 are ordinary string fields with no behavior attached here.
        /// </summary>
        public string Reserved1 { get; set; }
        public string Reserved2 { get; set; }
    }
}
