/*
 * Describes the result of one payment transaction: approval and response codes, card and token
 * data, amounts, dates and receipt content. Nearly every member is a string, including amounts,
 * balances, dates and times, so parsing and formatting are left to the code that fills or reads
 * them. EMV, loyalty, receipt and void data are nested as concrete model classes, and extra
 * receipt lines come as a string list.
 */
using System.Collections.Generic;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ITransactionDetailData
    {
        /// <summary>
        /// A list of extra text lines for the receipt, kept apart from the lines held in
        /// ReceiptDetails.
        /// </summary>
        List<string> AdditionalReceiptInfo { get; set; }

        string ApprovalCode { get; set; }

        string TelbedorProcessorId { get; set; }

        string AuthAVSResult { get; set; }

        string BalanceAmount { get; set; }

        string BenefitBeginningDate { get; set; }

        string BenefitExpiryDate { get; set; }

        string CardClass { get; set; }

        /// <summary>
        /// CardEntryMode is used to determine color schemes on receipts. 
        /// Swiped = Black, Manually and Ecommerce = Grey
        /// </summary>
        string CardEntryMode { get; set; }

        string CardExpiryDate { get; set; }

        string CardIdentifier { get; set; }

        string CardNumber { get; set; }

        string CardType { get; set; }

        string CashbackAmount { get; set; }

        string CheckClearingStatus { get; set; }

        string CorpCardToken { get; set; }

        string CRMToken { get; set; }

        string CustomerName { get; set; }

        string CustomerTokenNumber { get; set; }

        string DeviceId { get; set; }

        string DonationAmount { get; set; }

        string EBTCashBalance { get; set; }

        string EBTType { get; set; }

        string EcomToken { get; set; }

        string EMVData { get; set; }

        string EMVDataInTLVFormat { get; set; }

        /// <summary>
        /// Structured EMV values, held next to the string forms EMVData and EMVDataInTLVFormat.
        /// </summary>
        EMVDetailsData EMVDetailsData { get; set; }

        string EMVFlag { get; set; }

        string FallbackIndicator { get; set; }

        string ForcedComplianceCode { get; set; }

        string GiftCardTypePassCode { get; set; }

        string InterOperableToken { get; set; }

        string IssuerNumber { get; set; }

        string KI { get; set; }

        string KIType { get; set; }

        string LanguageIndicator { get; set; }

        string LastPaymentAmount { get; set; }

        string LastPaymentDate { get; set; }

        string Level3Capable { get; set; }

        /// <summary>
        /// Typed as the concrete LoyaltyInfo class, so a different ILoyaltyInfo implementation
        /// cannot be set here.
        /// </summary>
        LoyaltyInfo LoyaltyInfo { get; set; }

        string OpenToBuy { get; set; }

        string OpenToPayCash { get; set; }

        string PartialApprovedFlag { get; set; }

        string ProcessorMerchantId { get; set; }

        string ProcessorResponseCode { get; set; }

        /// <summary>
        /// ProcessorToken is the identifier linked back to the tokenized
        /// card number that downstream systems can use to store, identify, or update
        /// the corresponding record. This is a universal parameter that is 
        /// returned across most transactions, whenever present.
        /// </summary>
        string ProcessorToken { get; set; }

        string ProcessorTokenRespCode { get; set; }

        string ProcessorTokenRespText { get; set; }

        string PromotionCode { get; set; }

        /// <summary>
        /// Holds the receipt lines and language through ReceiptDetails, separately from the
        /// top-level LanguageIndicator below.
        /// </summary>
        ReceiptDetails ReceiptDetails { get; set; }

        string ReceiptToken { get; set; }

        string ReferenceNumber { get; set; }

        string ReferralDialInformation { get; set; }

        string ReferralNUM { get; set; }

        string RequestedTipAmount { get; set; }

        string Reserved1 { get; set; }

        string Reserved2 { get; set; }

        /// <summary>
        /// The code and text for this one transaction, separate from the response code and text on
        /// the enclosing listener response.
        /// </summary>
        string ResponseCode { get; set; }

        string ResponseText { get; set; }

        string SignatureReceiptFlag { get; set; }

        string SplitPaymentNum { get; set; }

        string SplitType { get; set; }

        string StateIdentifier { get; set; }

        string SubCardType { get; set; }

        string TipAmount { get; set; }

        string TotalApprovedAmount { get; set; }

        /// <summary>
        /// Kept as a string, as are TipAmount, CashbackAmount, DonationAmount and
        /// TotalApprovedAmount, so adding them up requires parsing first.
        /// </summary>
        string TransactionAmount { get; set; }

        string TransactionDate { get; set; }

        string TransactionIdentifier { get; set; }

        string TransactionResponseText { get; set; }

        string TransactionSequenceNumber { get; set; }

        string TransactionTime { get; set; }

        string TransactionToken { get; set; }

        string TransactionTypeCode { get; set; }

        /// <summary>
        /// Nested void data for this transaction, typed as the concrete VoidData class.
        /// </summary>
        VoidData VoidData { get; set; }

        string WalletIdentifier { get; set; }
    }
}
