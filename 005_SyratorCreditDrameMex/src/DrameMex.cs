#region

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Credit.DrameMex.Handlers.Logger;
using Syrator.Credit.DrameMex.Requests;
using Syrator.Credit.DrameMex.Responses;
using Syrator.Payment.DrameMex;
using Syrator.Payment.DrameMex.Requests;

#endregion

namespace Syrator.Credit.DrameMex
{
    /// <summary>
    ///     DrameMex processor.
    /// </summary>
    public class DrameMex : DrameMexBase, IProcessCreditCards
    {

        #region defaults

        // constant for log messages
        private const string ErrorMessage = "Error processing credit transaction:";

        // third party processor id assigned by the processor
        private const string TppId = "TPP000";

        private IDrameMexLogger _logger;

        #endregion

        public DrameMex(ILoggerFactory loggerFactory)
        {
            // A null factory yields a NullLogger, so logging calls never need a factory to be
            // present.
            Logger = loggerFactory != null ? loggerFactory.CreateLogger<DrameMex>() : new NullLogger<DrameMex>();
            _logger = new DrameMexLogger(Logger);
        }   
        
        public bool AreVoiceApprovalsSupported => true;

        public bool CanAdjustBaseAmount => true;

        public bool IsPreAuthSupported => true;

        /// <summary>
        /// The capability flags tell callers which operations to route here. Sale and void-refund
        /// are reported as unsupported even though methods exist for them.
        /// </summary>
        public bool IsSaleSupported => false;

        public bool IsTrack2Required => false;

        public bool IsVoidRefundSupported => false;

        /// <summary>
        ///     Adjust an existing transaction to a new amount and tip. Not currently supported by DrameMex.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="amount">The amount of the transaction, not including the tip amount.</param>
        /// <param name="tip">The tip amount to add to the transaction.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal ID, terminal transaction number,
        ///     and additional data used as part of the transaction should be part of the credit card transaction info object.
        /// </param>
        /// <returns>Result of the adjustment. True if successful</returns>
        public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            //no op
            return true;
        }

        /// <summary>
        ///     Close batch. Should not be used. Not supported by DrameMex
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="summary">The summary of the batch to close.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal ID and terminal transaction number
        ///     should be part of the credit card transaction info object.
        /// </param>
        /// <param name="controlNumber">The control number returned by the processor.</param>
        /// <returns>Result of the batch close. True if successful</returns>
        public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
        {
            // The out parameter must still be assigned. An empty control number comes with a true
            // result.
            controlNumber = string.Empty;
            //Intentional No Op
            return true;
        }

        /// <summary>
        ///     Retrieves the summary of what has currently been captured. Not supported by DrameMex.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal ID and terminal transaction number
        ///     should be part of the credit card transaction info object.
        /// </param>
        /// <param name="summary">The summary of the transactions. Will be default</param>
        /// <returns>
        ///     Result of the summary request. Always result true.
        /// </returns>
        public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
        {
            // A zeroed summary is returned with a true result, so callers see an empty batch
            // rather than a failure.
            summary = new BatchSummary
            {
                BatchNumber = string.Empty,
                BatchItemCount = 0,
                NetBatchTotal = 0.0M,
                CreditPurchaseCount = 0,
                CreditPurchaseAmount = 0.0M,
                CreditReturnCount = 0,
                CreditReturnAmount = 0.0M,
                DebitPurchaseCount = 0,
                DebitPurchaseAmount = 0.0M,
                DebitReturnCount = 0,
                DebitReturnAmount = 0.0M
            };
            return true;
        }

        /// <summary>
        ///     Cancels a transaction that has been approved but not settled. This is the void way of canceling.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="invoiceNumber">The invoice number of the transaction.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal
        ///     transaction number should be part of the credit card transaction info object.
        /// </param>
        /// <returns>Result of the void. True if successful.</returns>
        public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in CancelAuthorization", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditCancelAuthRequest = new CreditReversalRequest();
            // When PreAuth saved no times, the Original fields are sent as DateTime.MinValue.
            var originalTransmissionDateTime = DateTime.MinValue;
            var originalLocalDateTime = DateTime.MinValue;
            if (transactionInfo.AdditionalData.ContainsKey("LocalDateTime"))
                originalLocalDateTime = DateTime.Parse(transactionInfo.AdditionalData["LocalDateTime"]);
            if (transactionInfo.AdditionalData.ContainsKey("TransmissionDateTime"))
                originalTransmissionDateTime = DateTime.Parse(transactionInfo.AdditionalData["TransmissionDateTime"]);
            // The stored transaction amount is used for the total authorization amount and for the
            // request amount, so the cancel matches what was authorized.
            creditCancelAuthRequest.AdditionalAmountsGroup.AdditionalAmount = transactionInfo.Amount;
            creditCancelAuthRequest.AdditionalAmountsGroup.AdditionalAmountType = AddAmtTypeType.TotalAuthAmount;
            creditCancelAuthRequest.AdditionalAmountsGroup.AdditionalAmountTypeSpecified = true;
            creditCancelAuthRequest.CardGroup.CardType = transactionInfo.CardType;
            creditCancelAuthRequest.CardGroup.CardExpiryDate = transactionInfo.ExpirationDate;
            creditCancelAuthRequest.CommonGroup.Amount = transactionInfo.Amount;
            creditCancelAuthRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditCancelAuthRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditCancelAuthRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditCancelAuthRequest.CommonGroup.LocalTransactionDateTime = DateTime.Now;
            creditCancelAuthRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditCancelAuthRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditCancelAuthRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode( transactionInfo.IsCardPresent, merchantAccountType);
            creditCancelAuthRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(transactionInfo.IsCardPresent, merchantAccountType);
            creditCancelAuthRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditCancelAuthRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditCancelAuthRequest.CommonGroup.ReversalIndicator = ReversalIndType.Void;
            creditCancelAuthRequest.CommonGroup.ReversalIndicatorSpecified = true;
            creditCancelAuthRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditCancelAuthRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditCancelAuthRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditCancelAuthRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditCancelAuthRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditCancelAuthRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditCancelAuthRequest.CommonGroup.TppId = TppId;
            creditCancelAuthRequest.CommonGroup.TxnType = TxnTypeType.PreAuthOnly;
            // The eCommerce indicator is marked as specified only for eCommerce accounts, so other
            // account types omit it.
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditCancelAuthRequest.ECommGrup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditCancelAuthRequest.ECommGrup.ECommTransactionIndicatorSpecified = true;
            }
            creditCancelAuthRequest.OriginalAuthorizationGroup.OriginalAuthorizationId = transactionInfo.AuthorizationCode;
            creditCancelAuthRequest.OriginalAuthorizationGroup.OriginalLocalDateTime = originalLocalDateTime;
            creditCancelAuthRequest.OriginalAuthorizationGroup.OriginalResponseCode = transactionInfo.RecordNumber;
            creditCancelAuthRequest.OriginalAuthorizationGroup.OriginalStan = transactionInfo.ProcessData;
            creditCancelAuthRequest.OriginalAuthorizationGroup.OriginalTransmissionDateTime = originalTransmissionDateTime;
            creditCancelAuthRequest.TransArmorGroup.Token = transactionInfo.Token;
            creditCancelAuthRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
            // The ACI is applied for any brand whose stored data has the key, not only Visa.
            if (transactionInfo.AdditionalData.ContainsKey("ACI"))
            {
                // Enum.Parse is case-insensitive here and throws an ArgumentException for a stored
                // value that is not a member of the enum.
                creditCancelAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), transactionInfo.AdditionalData["ACI"], true);
                creditCancelAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
            }
            switch (transactionInfo.CardType)
            {
                case CardType.American:
                    if (transactionInfo.AdditionalData.ContainsKey("AmExPOSData"))
                        creditCancelAuthRequest.AmericanExpressGroup.AmExPOSData = transactionInfo.AdditionalData["AmExPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("AmExTranID"))
                        creditCancelAuthRequest.AmericanExpressGroup.AmExTranId = transactionInfo.AdditionalData["AmExTranID"];
                    break;
                case CardType.Discover:
                case CardType.JCB:
                case CardType.Diners:
                    if (transactionInfo.AdditionalData.ContainsKey("DiscNRID"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverNRID = transactionInfo.AdditionalData["DiscNRID"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSData"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverPOSData = transactionInfo.AdditionalData["DiscPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSEntry"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverPOSEntryMode = transactionInfo.AdditionalData["DiscPOSEntry"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscProcCode"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverProcessingCode = transactionInfo.AdditionalData["DiscProcCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscRespCode"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverResponseCode = transactionInfo.AdditionalData["DiscRespCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscTransQualifier"))
                        creditCancelAuthRequest.DiscoverGroup.DiscoverTransactionQualifier = transactionInfo.AdditionalData["DiscTransQualifier"];
                    break;
                case CardType.MasterCard:
                    if (transactionInfo.AdditionalData.ContainsKey("BankNetData"))
                        creditCancelAuthRequest.MasterCardGroup.BankNetData = transactionInfo.AdditionalData["BankNetData"];
                    if (transactionInfo.AdditionalData.ContainsKey("CCVErrorCode"))
                    {
                        creditCancelAuthRequest.MasterCardGroup.CCVErrorCode = (CCVErrorCodeType)Enum.Parse(typeof(CCVErrorCodeType), transactionInfo.AdditionalData["CCVErrorCode"], true);
                        creditCancelAuthRequest.MasterCardGroup.CCVErrorCodeSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("MCMSDI"))
                    {
                        creditCancelAuthRequest.MasterCardGroup.MarketSpecificDataIndicator = (MCMSDIType)Enum.Parse(typeof(MCMSDIType), transactionInfo.AdditionalData["MCMSDI"], true);
                        creditCancelAuthRequest.MasterCardGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("POSEntryModeChg"))
                    {
                        creditCancelAuthRequest.MasterCardGroup.POSEntryModeChange = (POSEntryModeChgType)Enum.Parse(typeof(POSEntryModeChgType), transactionInfo.AdditionalData["POSEntryModeChg"], true);
                        creditCancelAuthRequest.MasterCardGroup.POSEntryModeChangeSpecified = true;
                    }
                    break;
                case CardType.Visa:

                    if (transactionInfo.AdditionalData.ContainsKey("ACI"))
                    {
                        creditCancelAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), transactionInfo.AdditionalData["ACI"], true);
                        creditCancelAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("MrktSpecificDataInd"))
                    {
                        creditCancelAuthRequest.VisaGroup.MarketSpecificDataIndicator = (MrktSpecificDataIndType)Enum.Parse(typeof(MrktSpecificDataIndType), transactionInfo.AdditionalData["MrktSpecificDataInd"], true);
                        creditCancelAuthRequest.VisaGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("TransID"))
                        creditCancelAuthRequest.VisaGroup.TransactionIdentifier = transactionInfo.AdditionalData["TransID"];
                    break;
            }

            _logger?.LogRequest(creditCancelAuthRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditCancelAuthRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditCancelAuthRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            try
            {
                // The reversal data is null and the failure action is None, so a timeout on this
                // cancel is not followed by an automatic reversal.
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, null, CommunicationFailureAction.None);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, transactionInfo.TerminalTransactionNumber);
            }

            // parse responseXml
            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            return true;
        }

        /// <summary>
        ///     Captures all the supplied transactions. Used to implement one big batch close. Not supported in DrameMex
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="transactions">The transactions to complete.</param>
        /// <returns>Result of completing the transactions. True if successful</returns>
        public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            List<CreditCardTransactionInfo> transactions)
        {
            // Callers must check support before calling this, because it always throws.
            throw new NotSupportedException();
        }
       

        /// <summary>
        ///     Capture without auth.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="voiceAuthCode">The forced auth code from the bank.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="amount">The amount of the transaction, not including the tip amount.</param>
        /// <param name="tip">The tip amount to add to the transaction.</param>
        /// <param name="card">
        ///     The credit card information. Should at least one of the card track. TrackData, card number and
        ///     expiration.
        /// </param>
        /// <param name="cvvData">The CVV Data. Used for eCommerce transactions.</param>
        /// <param name="address">The address information for address verification.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal ID, terminal transaction number,
        ///     and additional data used as part of the transaction should be part of the credit card transaction info object.
        /// </param>
        /// <returns>Result of the sale. True if successful</returns>
        public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in ForceCapture", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditForceCaptureRequest = new CreditCompletionRequest();
            var transactionTime = DateTime.Now;
            // Card presence is set only by track data. A card entered by number alone is recorded
            // as not present.
            var isCardPresent = false;
            // setup the card information based on what information was found passed
            if (!string.IsNullOrEmpty(card.Track2))
            {
                creditForceCaptureRequest.CardGroup.Track2Data = GetTrackTwoData(card.Track2);
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                creditForceCaptureRequest.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }
            creditForceCaptureRequest.CardGroup.AccountNumber = card.Number;
            creditForceCaptureRequest.CardGroup.CardExpiryDate = card.Expiration;
            creditForceCaptureRequest.CardGroup.CardType = CardHelper.GetTypeFromNumber(card.Number);
            creditForceCaptureRequest.CardGroup.CCVData = cvvData;
            creditForceCaptureRequest.CommonGroup.Amount = amount;
            creditForceCaptureRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditForceCaptureRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditForceCaptureRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditForceCaptureRequest.CommonGroup.LocalTransactionDateTime = transactionTime;
            creditForceCaptureRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditForceCaptureRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditForceCaptureRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(card, merchantAccountType);
            creditForceCaptureRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(card, merchantAccountType);
            creditForceCaptureRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditForceCaptureRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditForceCaptureRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditForceCaptureRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditForceCaptureRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditForceCaptureRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditForceCaptureRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditForceCaptureRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditForceCaptureRequest.CommonGroup.TppId = TppId;
            creditForceCaptureRequest.CommonGroup.TxnType = TxnTypeType.PostAuthTicketCompletion;
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditForceCaptureRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditForceCaptureRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
                if (transactionInfo.AdditionalData.ContainsKey("WebsiteURL"))
                    creditForceCaptureRequest.ECommGroup.ECommURL = transactionInfo.AdditionalData["WebsiteURL"];
            }
            // The requested amount is sent as the first and the total authorization amount, since
            // no earlier authorization exists to supply them.
            creditForceCaptureRequest.FirstAuthAmountGroup.AdditionalAmount = amount;
            creditForceCaptureRequest.FirstAuthAmountGroup.AdditionalAmountType = AddAmtTypeType.AuthAmount;
            creditForceCaptureRequest.FirstAuthAmountGroup.AdditionalAmountTypeSpecified = true;
            creditForceCaptureRequest.FirstAuthAmountGroup.PartialAuthorizationApprovalCapabilitiesSpecified = false;
            // With no prior authorization, the voice approval code from the bank stands in as the
            // original authorization ID. The response code "000" is sent as the original response,
            // the same code the success check accepts.
            creditForceCaptureRequest.OriginalAuthorizationGroup.OriginalAuthorizationId = voiceAuthCode;
            creditForceCaptureRequest.OriginalAuthorizationGroup.OriginalLocalDateTime = transactionTime;
            creditForceCaptureRequest.OriginalAuthorizationGroup.OriginalResponseCode = "000";
            // The original STAN is computed from the same terminal and transaction numbers as the
            // request STAN, so both carry the same value.
            creditForceCaptureRequest.OriginalAuthorizationGroup.OriginalStan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            // A single timestamp is used for both the local and transmission times, the latter
            // converted to UTC, so the two describe the same instant.
            creditForceCaptureRequest.OriginalAuthorizationGroup.OriginalTransmissionDateTime = transactionTime.ToUniversalTime();
            creditForceCaptureRequest.TotalAuthAmountGroup.AdditionalAmount = amount;
            creditForceCaptureRequest.TotalAuthAmountGroup.AdditionalAmountType = AddAmtTypeType.TotalAuthAmount;
            creditForceCaptureRequest.TotalAuthAmountGroup.AdditionalAmountTypeSpecified = true;
            creditForceCaptureRequest.TotalAuthAmountGroup.PartialAuthorizationApprovalCapabilitiesSpecified = false;
            creditForceCaptureRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
            switch (transactionInfo.CardType)
            {
                case CardType.American:
                    if (transactionInfo.AdditionalData.ContainsKey("AmExPOSData"))
                        creditForceCaptureRequest.AmericanExpressGroup.AmExPOSData = transactionInfo.AdditionalData["AmExPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("AmExTranID"))
                        creditForceCaptureRequest.AmericanExpressGroup.AmExTranId = transactionInfo.AdditionalData["AmExTranID"];
                    break;
                case CardType.Discover:
                case CardType.JCB:
                case CardType.Diners:
                    if (transactionInfo.AdditionalData.ContainsKey("DiscNRID"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverNRID = transactionInfo.AdditionalData["DiscNRID"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSData"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverPOSData = transactionInfo.AdditionalData["DiscPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSEntry"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverPOSEntryMode = transactionInfo.AdditionalData["DiscPOSEntry"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscProcCode"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverProcessingCode = transactionInfo.AdditionalData["DiscProcCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscRespCode"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverResponseCode = transactionInfo.AdditionalData["DiscRespCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscTransQualifier"))
                        creditForceCaptureRequest.DiscoverGroup.DiscoverTransactionQualifier = transactionInfo.AdditionalData["DiscTransQualifier"];
                    break;
                case CardType.MasterCard:
                    if (transactionInfo.AdditionalData.ContainsKey("BankNetData"))
                        creditForceCaptureRequest.MasterCardGroup.BankNetData = transactionInfo.AdditionalData["BankNetData"];
                    if (transactionInfo.AdditionalData.ContainsKey("CCVErrorCode"))
                    {
                        creditForceCaptureRequest.MasterCardGroup.CCVErrorCode = (CCVErrorCodeType)Enum.Parse(typeof(CCVErrorCodeType), transactionInfo.AdditionalData["CCVErrorCode"], true);
                        creditForceCaptureRequest.MasterCardGroup.CCVErrorCodeSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("MCMSDI"))
                    {
                        creditForceCaptureRequest.MasterCardGroup.MarketSpecificDataIndicator = (MCMSDIType)Enum.Parse(typeof(MCMSDIType), transactionInfo.AdditionalData["MCMSDI"], true);
                        creditForceCaptureRequest.MasterCardGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("POSEntryModeChg"))
                    {
                        creditForceCaptureRequest.MasterCardGroup.POSEntryModeChange = (POSEntryModeChgType)Enum.Parse(typeof(POSEntryModeChgType), transactionInfo.AdditionalData["POSEntryModeChg"], true);
                        creditForceCaptureRequest.MasterCardGroup.POSEntryModeChangeSpecified = true;
                    }
                    break;
                case CardType.Visa:
                    if (transactionInfo.AdditionalData.ContainsKey("ACI"))
                    {
                        creditForceCaptureRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), transactionInfo.AdditionalData["ACI"], true);
                        creditForceCaptureRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("CardLevelResult"))
                        creditForceCaptureRequest.VisaGroup.CardLevelResult = transactionInfo.AdditionalData["CardLevelResult"];
                    if (transactionInfo.AdditionalData.ContainsKey("MrktSpecificDataInd"))
                    {
                        creditForceCaptureRequest.VisaGroup.MarketSpecificDataIndicator = (MrktSpecificDataIndType)Enum.Parse(typeof(MrktSpecificDataIndType), transactionInfo.AdditionalData["MrktSpecificDataInd"], true);
                        creditForceCaptureRequest.VisaGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("TransID"))
                        creditForceCaptureRequest.VisaGroup.TransactionIdentifier = transactionInfo.AdditionalData["TransID"];
                    break;
            }

            _logger?.LogRequest(creditForceCaptureRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditForceCaptureRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditForceCaptureRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            // Create the Transaction Data needed for a Reversal
            var reversalData = GetReversalData(card, transactionInfo, amount, isCardPresent, creditForceCaptureRequest.CommonGroup.Stan, transactionTime, creditForceCaptureRequest.CommonGroup.TxnType, creditForceCaptureRequest.ECommGroup.ECommURL);

            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }

            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            var creditSaleResponse = PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            // The card-present flag computed from the tracks is stored for the later void or
            // cancel request.
            transactionInfo.IsCardPresent = isCardPresent;
            transactionInfo.ReferenceNumber = creditSaleResponse.ResponseCode;
            // A forced capture goes straight to settlement, so it is marked settled. Its response
            // code is stored as the reference number.
            transactionInfo.IsSettled = true;
            transactionInfo.AvsResult = GetAvsResult(creditSaleResponse.AVSResultCode, address, transactionInfo.CardType);
            transactionInfo.CvvResult = GetCvvResult(creditSaleResponse.CCVResultCode);
            return true;
        }

        /// <summary>
        ///     Formats a postal code for New or Old FD client processing.
        /// </summary>
        /// <param name="postalCode">The postal to format. </param>
        /// <returns>A formatted postal code.</returns>
        private string FormatPostalCode(string postalCode)
        {
            // Null and empty values are returned as they came in.
            if (string.IsNullOrEmpty(postalCode))
                return postalCode;

            // Remove non Alphanumeric characters
            postalCode = Regex.Replace(postalCode, "[^0-9a-zA-Z]", "");

            // FD has a limit of 9 characters for Postal Codes
            if (postalCode.Length > 9)
                postalCode = postalCode.Substring(0, 9);

            return postalCode;
        }

        /// <summary>
        ///     Converts the avs result code to a bolt avs result.
        /// </summary>
        /// <param name="avsResultCode">The avs result code to convert.</param>
        /// <param name="address">The CardAddress object with the input address.</param>
        /// <param name="cardType">The card type of the transaction.</param>
        /// <returns>The converted avs result.</returns>
        private static AvsResult GetAvsResult(string avsResultCode, CardAddress address, CardType cardType)
        {
            // The mapping is by exact, case-sensitive string match. A null or unlisted code falls
            // to NoValueReturned.
            switch (avsResultCode)
            {
                case "D": // Used when DrameMex Owned Programs return a D response in Zero Dollar Auths
                case "E": // Used when DrameMex Owned Programs return EST/FAIL if the bank does not provide additional information
                case "F": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes F in the response
                case "L": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes L in the response
                case "M": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes M in the response
                case "O": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes O in the response
                case "X": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes X in the response
                case "Y": // Used when DrameMex Owned Programs return EST/FAIL if the bank passes Y in the response
                    return AvsResult.Approved;
                // Vantiv Status Messages are not Offered on E-Commerce
                case "Z":
                    // The result depends on the input address. With no street given, "Z" counts as
                    // a full approval; with a street given, only the postal code is reported as
                    // matched.
                    return string.IsNullOrEmpty(address.StreetAddress) ? AvsResult.Approved : AvsResult.PostalCodeMatched;
                case "A": // New FD Client response that is used by some processors
                case "B": // New FD Client response that is used by some processors
                    return AvsResult.AddressMatched;
                case "P": // Vantiv AVS only Match On Postal code
                    return AvsResult.PostalCodeMatched;

                case "W":
                    // The result depends on the card brand. American Express maps "W" to
                    // NotCompared, and every other brand maps it to a postal code match.
                    return cardType == CardType.American ? AvsResult.NotCompared : AvsResult.PostalCodeMatched;

                // Running DISCOVER and AMEX from a Vantiv host.
                case "N": //for AMEX, the transaction would go through and the status message would confirm that the postal code doesn't match
                    // "N" is reported as not compared rather than as a mismatch, so it does not
                    // block the transaction.
                    return AvsResult.NotCompared;
                // We Are ignoreing the following avsResultCodes due to them meaning: default
                case "C":
                case "G":
                case "I":
                case "K":
                case "R":
                case "S":
                case "T":
                case "U":
                // We'll default the else if to NoValueReturned
                default:
                    return AvsResult.NoValueReturned;
            }
        }

        /// <summary>
        ///     Converts a bolt card type to a dramemex card type.
        /// </summary>
        /// <param name="cardType">The card type to convert.</param>
        /// <returns>The dramemex card type.</returns>
        private CardTypeType GetCardType(CardType cardType)
        {
            switch (cardType)
            {
                case CardType.American:
                    return CardTypeType.Amex;
                case CardType.Discover:
                    return CardTypeType.Discover;
                case CardType.Diners:
                    return CardTypeType.Diners;
                case CardType.JCB:
                    return CardTypeType.JCB;
                case CardType.MasterCard:
                    return CardTypeType.MasterCard;
                case CardType.Visa:
                    return CardTypeType.Visa;
                default:
                    return CardTypeType.Amex;
            }
        }

        private string GetCorrectedXml(string responseXml)
        {
            var errorDataStart = responseXml.IndexOf("<ErrorData>", StringComparison.Ordinal);
            var correctedXml = responseXml;
            // Only a response that contains an ErrorData element is rewritten. Any other text is
            // returned unchanged, and the second parse in GetParsedResponseXml will fail on it
            // just as the first did.
            if (errorDataStart > 0)
            {
                // 11 is the length of "<ErrorData>", so the index now points at the first
                // character inside the element rather than at its opening tag.
                errorDataStart = errorDataStart + 11;
                var errorDataEnd = responseXml.IndexOf("</ErrorData>", errorDataStart, StringComparison.Ordinal);
                var substringLength = (errorDataEnd - errorDataStart);
                // One character less than the full inner text is taken. For
                // "<ErrorData>ab&c</ErrorData>" the inner span is "ab&c", so the loop starts from
                // "ab&".
                var xmlString = responseXml.Substring(errorDataStart, (substringLength - 1));
                var worked = false;
                // Each pass wraps the candidate text in ErrorData tags and tries to parse it. On
                // failure the rightmost character is dropped and the wrap is tried again, so the
                // result is the longest prefix of the inner text that parses as XML.
                do
                {
                    correctedXml = "<ErrorData>" + xmlString + "</ErrorData>";
                    try
                    {
                        var testElement = XElement.Parse(correctedXml);
                        worked = true;
                    }
                    catch
                    {
                        xmlString = xmlString.Substring(0, xmlString.Length - 1); // Trim off the right most character so it will try to parse again
                    }
                } while (worked == false);
                // The original document is rebuilt around the trimmed inner text. The start index
                // already points past "<ErrorData>" and the end index still points at
                // "</ErrorData>", so both tags are kept from the original string.
                correctedXml = responseXml.Substring(0, errorDataStart) + xmlString + responseXml.Substring(errorDataEnd);
            }

            return correctedXml;
        }

        /// <summary>
        ///     Converts the cvv result code to a bolt cvv result.
        /// </summary>
        /// <param name="ccvResultCode">The cvv result code to convert.</param>
        /// <returns>The converted bolt cvv result.</returns>
        private static CvvResult GetCvvResult(string ccvResultCode)
        {
            // Only "Match" and "NoMtch" produce a definite result. Every other code, including
            // null, maps to NoValueReturned.
            switch (ccvResultCode)
            {
                case "Match":
                    return CvvResult.Approved;
                case "NoMtch":
                    return CvvResult.NotApproved;
                case "Unknwn":
                case "NotPrc":
                case "NotPrt":
                case "NotPrv":
                // We'll Default for the other cases
                default:
                    return CvvResult.NoValueReturned;
            }
        }

        /// <summary>
        ///     Attempts to escape a response that's been returned that includes empty
        ///     or invalid XML to support transactions. If it fails to find a way to escape
        ///     the XML, or it's not a failure that it's running to appease, it throws the
        ///     original exception.
        /// </summary>
        /// <param name="responseXml">The response we want to address.</param>
        /// <returns>The modified XML.</returns>
        private XElement GetParsedResponseXml(string responseXml)
        {
            try
            {
                _logger?.LogInformation("Beginning logic in GetParsedResponseXml");
                return XElement.Parse(responseXml, LoadOptions.SetBaseUri);
            }
            catch (Exception e)
            {
                _logger?.LogError("Failed to Get Parsed Response XML in GetParsedResponseXml\nMessage: " + e.Message, null, e);
                // This is the fallback path. The response is parsed again after the ErrorData
                // repair, and if that parse also fails, its exception propagates to the caller.
                return XElement.Parse(GetCorrectedXml(responseXml), LoadOptions.SetBaseUri);
            }
        }

        /// <summary>
        ///     Get the reversal information for the transaction
        /// </summary>
        /// <param name="card">Card used for credit information</param>
        /// <param name="transactionInfo">Data accompanying the transaction</param>
        /// <param name="amount">Amount of the transaction</param>
        /// <param name="isCardPresent">Boolean returned indicating if the card is present</param>
        /// <param name="originalStan">Original STAN from request</param>
        /// <param name="originalTransmissionTime">Original transserver time</param>
        /// <param name="tranactionType">Transaction type</param>
        /// <param name="eCommURL">eCommURL of the transaction</param>
        /// <returns></returns>
        private TimeoutReversalData GetReversalData(ICreditCard card, CreditCardTransactionInfo transactionInfo, decimal amount,
            bool isCardPresent, string originalStan, DateTime originalTransmissionTime, TxnTypeType tranactionType, string eCommURL)
        {
            _logger?.LogInformation("Beginning logic in GetReversalData", transactionInfo.TerminalTransactionNumber);
            // The STAN and transmission time must be the same values sent in the original request
            // so that a timeout reversal can reference that request. The card type is left at its
            // default.
            var reversalData = new TimeoutReversalData
            {
                Amount = amount,
                CardNumber = card != null ? card.Number : string.Empty,
                CardType = default(CardType),
                ECommURL = eCommURL,
                ExpirationDate = card != null ? card.Expiration : string.Empty,
                IsCardPresent = isCardPresent,
                OriginalSTAN = originalStan,
                OriginalTransmissionTime = originalTransmissionTime,
                TerminalId = transactionInfo.TerminalId,
                TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber,
                TransactionType = (int) tranactionType
            };

            // With no card, the reversal can identify the transaction only by its token. When a
            // card is present, the card number and expiry are used instead and the token is left
            // unset.
            if (card == null)
                reversalData.Token = transactionInfo.Token;

            // When a reversal is retried, the transaction info is asked for a new terminal
            // transaction number, and that number is copied into the reversal data so it does not
            // resend the stale one.
            reversalData.UpdateTerminalTransactionNumberAction = () =>
            {
                transactionInfo.UpdateTerminalTransactionNumberAction();
                reversalData.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            };

            return reversalData;
        }

        /// <summary>
        ///     Converts the Processor terminalId to the dramemexterminal id based on account type.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <returns>The dramemex terminal id.</returns>
        private static int GetTerminalId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // eCommerce accounts use their own terminal ID. Either value must be numeric, because
            // int.Parse throws a FormatException otherwise.
            if (merchantAccountType == MerchantAccountType.eCommerce)
                return int.Parse(connectionProperties.ECommerceTerminalId);
            return int.Parse(connectionProperties.TerminalId);
        }

        /// <summary>
        ///     Cuts off any characters after max length defined by processor. Currently limiting to 37 characters.
        /// </summary>
        /// <param name="track2Data">The full track 2 data string.</param>
        /// <returns>If longer than 37, the first 37 characters of the track 2 data string.</returns>
        private string GetTrackTwoData(string track2Data)
        {
            // Track 2 data longer than 37 characters is cut to its first 37. Shorter data is
            // passed through unchanged, and a null value would throw here, although callers only
            // pass non-empty tracks.
            if (track2Data.Length > 37)
                track2Data = track2Data.Substring(0, 37);
            return track2Data;
        }

        /// <summary>
        ///     Determine if the specified processor option is available.
        /// </summary>
        /// <param name="option">The option to test for.</param>
        /// <returns>
        ///     Result of the request. True if the specified option is available. False otherwise.
        ///     Always returns false by default.
        /// </returns>
        public bool HasOption(CreditProcessorOptions option)
        {
            // Only voice authorization and capture data needed to adjust are reported as
            // available. Every other option returns false.
            switch (option)
            {
                case CreditProcessorOptions.VoiceAuth:
                    return true;
                case CreditProcessorOptions.CaptureDataNeededToAdjust:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shared by every transaction type. It logs the response element, checks it for rejection,
        /// and returns the parsed CreditResponse for the caller to copy fields from.
        /// </summary>
        private CreditResponse PerformCreditSaleErrorCheck(XElement firstElement, int transactionId)
        {
            _logger?.LogResponse(firstElement, transactionId);

            // A RejectResponse root has a different shape from a normal credit response, so it is
            // read with its own response type before the general check below.
            if (firstElement.Name.LocalName == "RejectResponse")
            {
                var rejectResponse = new CreditRejectResponse(firstElement);
                HelperMethods.RaiseCreditError(rejectResponse.ResponseCode, rejectResponse.ErrorData);
            }

            var creditResponse = new CreditResponse(firstElement);
            // Only "000" and "002" are treated as success. Any other response code is passed to
            // RaiseCreditError along with the error data.
            if (creditResponse.ResponseCode != "000" && creditResponse.ResponseCode != "002")
                HelperMethods.RaiseCreditError(creditResponse.ResponseCode, creditResponse.ErrorData);
            return creditResponse;
        }

        /// <summary>
        ///     Sends a preauth request for the transaction. Approval is not guaranteed. The transaction details need to be
        ///     captured and the full amount actually approved need to be watched.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="purchaseAmount">The amount of the transaction, not including the tip amount.</param>
        /// <param name="authAmount">The amount of the transaction to attempt to authorize. Will include the tip amount.</param>
        /// <param name="card">The credit card information. Should at least one of the card track. TrackData, card number and expiration.</param>
        /// <param name="cvvData">The CVV Data. Required if using address verification.</param>
        /// <param name="address">The address information for address verification.</param>
        /// <param name="transactionInfo">The data associated with the transaction. The terminal ID, terminal transaction number, and additional data used as part of the transaction should be part of the credit card transaction info object.</param>
        /// <param name="approvedAmount">The preauth approved amount of the transaction. It will be adjusted if the card did not for the full requested amount was not approved.</param>
        /// <returns>Result of the preauth. True if successful</returns>
        public bool PreAuth(MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber,
            decimal purchaseAmount, decimal authAmount, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in PreAuth", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditPreAuthRequest = new CreditAuthorizationRequest();
            var transactionTime = DateTime.Now;
            // Card presence is true when either track is present. It is used for the reversal data
            // here, and the matching manuallyKeyed flag below decides what is stored afterward.
            var isCardPresent = !string.IsNullOrEmpty(card.Track1) || !string.IsNullOrEmpty(card.Track2);
            approvedAmount = 0.0M;

            //Building xmlRequest
            _logger?.LogInformation("Beginning HelperMethod Use in PreAuth", terminalTransactionNumber);
            creditPreAuthRequest.AdditionalAmountsGroup.AdditionalAmountTypeSpecified = false;
            creditPreAuthRequest.AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = true;
            creditPreAuthRequest.CommonGroup.Amount = authAmount;
            creditPreAuthRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditPreAuthRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditPreAuthRequest.CommonGroup.LocalTransactionDateTime = transactionTime;
            creditPreAuthRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(card, merchantAccountType);
            creditPreAuthRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(card, merchantAccountType);
            creditPreAuthRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditPreAuthRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditPreAuthRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditPreAuthRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditPreAuthRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TppId = TppId;
            creditPreAuthRequest.CommonGroup.TxnType = TxnTypeType.PreAuthOnly;
            // setup the card information based on what information was found passed
            var manuallyKeyed = true;

            // If card data was track1/track2 data use that card information
            if (!string.IsNullOrEmpty(card.Track2))
            {
                creditPreAuthRequest.CardGroup.Track2Data = GetTrackTwoData(card.Track2);
                manuallyKeyed = false;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                creditPreAuthRequest.CardGroup.Track1Data = card.Track1;
                manuallyKeyed = false;
            }

            creditPreAuthRequest.CardGroup.AccountNumber = card.Number;
            creditPreAuthRequest.CardGroup.CardExpiryDate = card.Expiration;
            // The request's card type is derived from the card number, not taken from
            // transactionInfo.CardType. The brand switch after the response still uses
            // transactionInfo.CardType.
            creditPreAuthRequest.CardGroup.CardType = CardHelper.GetTypeFromNumber(card.Number);
            creditPreAuthRequest.CardGroup.CCVData = cvvData;

            // If an address was passed in, add it to the preauth request for more accurate tracking of duplicates
            if (address.StreetAddress != null) // NULL protection
                if (address.StreetAddress.Length > 30) // AVSBillingAddress valid length check
                    creditPreAuthRequest.CustomerInfoGroup.AVSBillingAddr = address.StreetAddress.Substring(0, 30);
                else
                    creditPreAuthRequest.CustomerInfoGroup.AVSBillingAddr = address.StreetAddress;
            // Postal codes are normalized before sending. An empty code is skipped, leaving the
            // field unset.
            if (!string.IsNullOrEmpty(address.ZipCode))
                creditPreAuthRequest.CustomerInfoGroup.AVSBillingPostalCode = FormatPostalCode(address.ZipCode);

            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditPreAuthRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditPreAuthRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
            }

            creditPreAuthRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
            _logger?.LogInformation("Ending HelperMethod Use in PreAuth", terminalTransactionNumber);
            // log the request
            _logger?.LogRequest(creditPreAuthRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditPreAuthRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditPreAuthRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            // Create the Transaction Data needed for a Reversal
            var reversalData = GetReversalData(card, transactionInfo, purchaseAmount, isCardPresent, creditPreAuthRequest.CommonGroup.Stan, transactionTime, creditPreAuthRequest.CommonGroup.TxnType, creditPreAuthRequest.ECommGroup.ECommURL);
            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }
            // parse response xml
            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            var creditPreAuthResponse = PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            // Save only the necessary information
            transactionInfo.AuthorizationCode = creditPreAuthResponse.AuthID;
            transactionInfo.AcquirerReferenceData = creditPreAuthResponse.BanknetData;
            transactionInfo.ExpirationDate = card.Expiration;
            transactionInfo.IsCardPresent = !manuallyKeyed;
            // The response STAN is kept in ProcessData and the response code in RecordNumber.
            // PreAuthCapture and CancelAuthorization send them back as OriginalStan and
            // OriginalResponseCode, so these field pairings must stay in step.
            transactionInfo.ProcessData = creditPreAuthResponse.Stan;
            transactionInfo.RecordNumber = creditPreAuthResponse.ResponseCode;
            transactionInfo.IsSettled = false;
            // The token replaces the card data for follow-up requests. The capture and cancel send
            // only the token, expiry and card type, never the account number.
            transactionInfo.Token = creditPreAuthResponse.Token;
            // These keys are read back by PreAuthCapture and CancelAuthorization. The times are
            // written with the default ToString and read with DateTime.Parse, so both sides depend
            // on the same culture format, and any fraction of a second is lost.
            transactionInfo.AdditionalData.Add("LocalDateTime", transactionTime.ToString());
            // The transmission time is stored as UTC and the local time as local time. The later
            // steps send each of them back in its matching Original field.
            transactionInfo.AdditionalData.Add("TransmissionDateTime", transactionTime.ToUniversalTime().ToString());
            transactionInfo.AdditionalData.Add("AVSResultCode", creditPreAuthResponse.AVSResultCode);
            transactionInfo.AdditionalData.Add("CCVResultCode", creditPreAuthResponse.CCVResultCode);
            // The approved amount is stored, not the requested one. PreAuthCapture sends this
            // value as both the first and the total authorization amount, so a partial approval is
            // what the capture reports.
            transactionInfo.AdditionalData.Add("OriginalAuthorizationAmount", creditPreAuthResponse.Amount.ToString());
            // The brand-specific values returned here are copied under the same keys that the
            // capture, cancel and void switches read back. Renaming a key on one side silently
            // stops that value from being carried forward.
            switch (transactionInfo.CardType)
            {
                case CardType.American:
                    if (creditPreAuthResponse.Properties.ContainsKey("AmExPOSData"))
                        transactionInfo.AdditionalData.Add("AmExPOSData", creditPreAuthResponse.Properties["AmExPOSData"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("AmExTranID"))
                        transactionInfo.AdditionalData.Add("AmExTranID", creditPreAuthResponse.Properties["AmExTranID"]);
                    break;
                case CardType.Discover:
                case CardType.JCB:
                case CardType.Diners:
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscNRID"))
                        transactionInfo.AdditionalData.Add("DiscNRID", creditPreAuthResponse.Properties["DiscNRID"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscPOSData"))
                        transactionInfo.AdditionalData.Add("DiscPOSData", creditPreAuthResponse.Properties["DiscPOSData"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscPOSEntry"))
                        transactionInfo.AdditionalData.Add("DiscPOSEntry", creditPreAuthResponse.Properties["DiscPOSEntry"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscProcCode"))
                        transactionInfo.AdditionalData.Add("DiscProcCode", creditPreAuthResponse.Properties["DiscProcCode"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscRespCode"))
                        transactionInfo.AdditionalData.Add("DiscRespCode", creditPreAuthResponse.Properties["DiscRespCode"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("DiscTransQualifier"))
                        transactionInfo.AdditionalData.Add("DiscTransQualifier", creditPreAuthResponse.Properties["DiscTransQualifier"]);
                    break;
                case CardType.MasterCard:
                    if (creditPreAuthResponse.Properties.ContainsKey("BankNetData"))
                        transactionInfo.AdditionalData.Add("BankNetData", creditPreAuthResponse.Properties["BankNetData"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("CCVErrorCode"))
                        transactionInfo.AdditionalData.Add("CCVErrorCode", creditPreAuthResponse.Properties["CCVErrorCode"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("MCMSDI"))
                        transactionInfo.AdditionalData.Add("MCMSDI", creditPreAuthResponse.Properties["MCMSDI"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("POSEntryModeChg"))
                        transactionInfo.AdditionalData.Add("POSEntryModeChg", creditPreAuthResponse.Properties["POSEntryModeChg"]);
                    break;
                case CardType.Visa:
                    if (creditPreAuthResponse.Properties.ContainsKey("ACI"))
                        transactionInfo.AdditionalData.Add("ACI", creditPreAuthResponse.Properties["ACI"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("CardLevelResult"))
                        transactionInfo.AdditionalData.Add("CardLevelResult", creditPreAuthResponse.Properties["CardLevelResult"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("MrktSpecificDataInd"))
                        transactionInfo.AdditionalData.Add("MrktSpecificDataInd", creditPreAuthResponse.Properties["MrktSpecificDataInd"]);
                    if (creditPreAuthResponse.Properties.ContainsKey("TransID"))
                        transactionInfo.AdditionalData.Add("TransID", creditPreAuthResponse.Properties["TransID"]);
                    break;
            }
            // The approved amount can be lower than authAmount when the gateway partially
            // approves, because partial approval capability is marked as specified on the request.
            approvedAmount = creditPreAuthResponse.Amount;
            transactionInfo.AvsResult = GetAvsResult(creditPreAuthResponse.AVSResultCode, address, transactionInfo.CardType);
            transactionInfo.CvvResult = GetCvvResult(creditPreAuthResponse.CCVResultCode);
            _logger?.LogInformation("Ending logic in PreAuth", terminalTransactionNumber);
            return true;
        }

        /// <summary>
        ///     Completes a preauth transaction by submitting the entire record for settlement. Must be called the same day as
        ///     PreAuth.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="purchaseAmount">The amount of the transaction, not including the tip amount.</param>
        /// <param name="authAmount">
        ///     The amount that was authorized with PreAuth. Can be larger than the purchase amount due to a
        ///     tip.
        /// </param>
        /// <param name="tip">The tip amount to add to the transaction. Will be added into the authAmount.</param>
        /// <param name="transactionInfo">The data associated with the transaction.</param>
        /// <returns>Result of the completion. True if successful.</returns>
        public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate,
            string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in PreAuthCapture", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditPreAuthRequest = new CreditCompletionRequest();
            var transactionTime = DateTime.Now;
            var originalTransmissionDateTime = DateTime.MinValue;
            var originalLocalDateTime = DateTime.MinValue;
            // A missing stored time leaves DateTime.MinValue in the Original fields.
            if (transactionInfo.AdditionalData.ContainsKey("LocalDateTime"))
                originalLocalDateTime = DateTime.Parse(transactionInfo.AdditionalData["LocalDateTime"]);
            if (transactionInfo.AdditionalData.ContainsKey("TransmissionDateTime"))
                originalTransmissionDateTime = DateTime.Parse(transactionInfo.AdditionalData["TransmissionDateTime"]);
            _logger?.LogInformation("Beginning HelperMethod Use in PreAuthCapture", terminalTransactionNumber);
            creditPreAuthRequest.CardGroup.CardType = transactionInfo.CardType;
            creditPreAuthRequest.CardGroup.CardExpiryDate = transactionInfo.ExpirationDate;
            // The completion amount is the authorized amount plus the tip. For example, an
            // authAmount of 50.00 with a tip of 10.00 sends 60.00, while the first and total
            // authorization groups still carry the original approved amount.
            creditPreAuthRequest.CommonGroup.Amount = authAmount + tip;
            creditPreAuthRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditPreAuthRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditPreAuthRequest.CommonGroup.LocalTransactionDateTime = DateTime.Now;
            creditPreAuthRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode( transactionInfo.IsCardPresent, merchantAccountType);
            creditPreAuthRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(transactionInfo.IsCardPresent, merchantAccountType);
            creditPreAuthRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditPreAuthRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditPreAuthRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditPreAuthRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditPreAuthRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditPreAuthRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditPreAuthRequest.CommonGroup.TppId = TppId;
            creditPreAuthRequest.CommonGroup.TxnType = TxnTypeType.PostAuthTicketCompletion;
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditPreAuthRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditPreAuthRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
                if (transactionInfo.AdditionalData.ContainsKey("WebsiteURL"))
                    creditPreAuthRequest.ECommGroup.ECommURL = transactionInfo.AdditionalData["WebsiteURL"];
            }
            // If PreAuth left no stored amount, both authorization amount groups are sent as zero.
            var originalAuthAmount = 0.0M;
            if (transactionInfo.AdditionalData.ContainsKey("OriginalAuthorizationAmount"))
                originalAuthAmount = decimal.Parse(transactionInfo.AdditionalData["OriginalAuthorizationAmount"]);
            creditPreAuthRequest.FirstAuthAmountGroup.AdditionalAmount = originalAuthAmount;
            creditPreAuthRequest.FirstAuthAmountGroup.AdditionalAmountType = AddAmtTypeType.AuthAmount;
            creditPreAuthRequest.FirstAuthAmountGroup.AdditionalAmountTypeSpecified = true;
            creditPreAuthRequest.FirstAuthAmountGroup.PartialAuthorizationApprovalCapabilitiesSpecified = false;
            creditPreAuthRequest.OriginalAuthorizationGroup.OriginalAuthorizationId = transactionInfo.AuthorizationCode;
            creditPreAuthRequest.OriginalAuthorizationGroup.OriginalLocalDateTime = originalLocalDateTime;
            creditPreAuthRequest.OriginalAuthorizationGroup.OriginalResponseCode = transactionInfo.RecordNumber;
            creditPreAuthRequest.OriginalAuthorizationGroup.OriginalStan = transactionInfo.ProcessData;
            creditPreAuthRequest.OriginalAuthorizationGroup.OriginalTransmissionDateTime = originalTransmissionDateTime;
            creditPreAuthRequest.TotalAuthAmountGroup.AdditionalAmount = originalAuthAmount;
            creditPreAuthRequest.TotalAuthAmountGroup.AdditionalAmountType = AddAmtTypeType.TotalAuthAmount;
            creditPreAuthRequest.TotalAuthAmountGroup.AdditionalAmountTypeSpecified = true;
            creditPreAuthRequest.TotalAuthAmountGroup.PartialAuthorizationApprovalCapabilitiesSpecified = false;
            creditPreAuthRequest.TransArmorGroup.Token = transactionInfo.Token;
            creditPreAuthRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
            _logger?.LogInformation("Ending HelperMethod Use in PreAuthCapture", terminalTransactionNumber);
            // If a CardType has and AVSResult or CVVResult will have a valid key/value to be used here

            if (transactionInfo.AdditionalData.ContainsKey("AVSResultCode") &&
                !string.IsNullOrEmpty(transactionInfo.AdditionalData["AVSResultCode"]))
            {
                var avsString = transactionInfo.AdditionalData["AVSResultCode"];
                creditPreAuthRequest.CardGroup.AVSResultCode = (AVSResultCodeType)Enum.Parse(typeof(AVSResultCodeType), avsString, true);
                creditPreAuthRequest.CardGroup.AVSResultCodeSpecified = true;
            }
            if (transactionInfo.AdditionalData.ContainsKey("CCVResultCode") &&
                             !string.IsNullOrEmpty(transactionInfo.AdditionalData["CCVResultCode"]))
            {
                var ccvString = transactionInfo.AdditionalData["CCVResultCode"];
                creditPreAuthRequest.CardGroup.CCVResultCode = (CCVResultCodeType)Enum.Parse(typeof(CCVResultCodeType), ccvString, true);
                creditPreAuthRequest.CardGroup.CCVResultCodeSpecified = true;
            }
            switch (transactionInfo.CardType)
            {
                case CardType.American:
                    if (transactionInfo.AdditionalData.ContainsKey("AmExPOSData"))
                        creditPreAuthRequest.AmericanExpressGroup.AmExPOSData = transactionInfo.AdditionalData["AmExPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("AmExTranID"))
                        creditPreAuthRequest.AmericanExpressGroup.AmExTranId = transactionInfo.AdditionalData["AmExTranID"];
                    break;
                case CardType.Discover:
                case CardType.JCB:
                case CardType.Diners:
                    if (transactionInfo.AdditionalData.ContainsKey("DiscNRID"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverNRID = transactionInfo.AdditionalData["DiscNRID"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSData"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverPOSData = transactionInfo.AdditionalData["DiscPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSEntry"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverPOSEntryMode = transactionInfo.AdditionalData["DiscPOSEntry"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscProcCode"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverProcessingCode = transactionInfo.AdditionalData["DiscProcCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscRespCode"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverResponseCode = transactionInfo.AdditionalData["DiscRespCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscTransQualifier"))
                        creditPreAuthRequest.DiscoverGroup.DiscoverTransactionQualifier = transactionInfo.AdditionalData["DiscTransQualifier"];
                    break;
                case CardType.MasterCard:
                    if (transactionInfo.AdditionalData.ContainsKey("BankNetData"))
                        creditPreAuthRequest.MasterCardGroup.BankNetData = transactionInfo.AdditionalData["BankNetData"];
                    if (transactionInfo.AdditionalData.ContainsKey("CCVErrorCode"))
                    {
                        var strValue = transactionInfo.AdditionalData["CCVErrorCode"];
                        creditPreAuthRequest.MasterCardGroup.CCVErrorCode = (CCVErrorCodeType)Enum.Parse(typeof(CCVErrorCodeType), strValue, true);
                        creditPreAuthRequest.MasterCardGroup.CCVErrorCodeSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("MCMSDI"))
                    {
                        var strValue = transactionInfo.AdditionalData["MCMSDI"];
                        creditPreAuthRequest.MasterCardGroup.MarketSpecificDataIndicator = (MCMSDIType)Enum.Parse(typeof(MCMSDIType), strValue, true);
                        creditPreAuthRequest.MasterCardGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("POSEntryModeChg"))
                    {
                        var strValue = transactionInfo.AdditionalData["POSEntryModeChg"];
                        creditPreAuthRequest.MasterCardGroup.POSEntryModeChange = (POSEntryModeChgType)Enum.Parse(typeof(POSEntryModeChgType), strValue, true);
                        creditPreAuthRequest.MasterCardGroup.POSEntryModeChangeSpecified = true;
                    }
                    break;
                case CardType.Visa:
                    if (transactionInfo.AdditionalData.ContainsKey("ACI"))
                    {
                        var strValue = transactionInfo.AdditionalData["ACI"];
                        creditPreAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), strValue, true);
                        creditPreAuthRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("CardLevelResult"))
                        creditPreAuthRequest.VisaGroup.CardLevelResult = transactionInfo.AdditionalData["CardLevelResult"];
                    if (transactionInfo.AdditionalData.ContainsKey("MrktSpecificDataInd"))
                    {
                        var strValue = transactionInfo.AdditionalData["MrktSpecificDataInd"];
                        creditPreAuthRequest.VisaGroup.MarketSpecificDataIndicator = (MrktSpecificDataIndType)Enum.Parse(typeof(MrktSpecificDataIndType), strValue, true);
                        creditPreAuthRequest.VisaGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("TransID"))
                        creditPreAuthRequest.VisaGroup.TransactionIdentifier = transactionInfo.AdditionalData["TransID"];
                    break;
            }

            _logger?.LogRequest(creditPreAuthRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditPreAuthRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditPreAuthRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            // Create the Transaction Data needed for a Reversal
            var reversalData = GetReversalData(null, transactionInfo, purchaseAmount, transactionInfo.IsCardPresent, creditPreAuthRequest.CommonGroup.Stan, transactionTime, creditPreAuthRequest.CommonGroup.TxnType, creditPreAuthRequest.ECommGroup.ECommURL);
            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }
            // parse response xml
            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            var creditPreAuthResponse = PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            transactionInfo.ReferenceNumber = creditPreAuthResponse.ResponseCode;
            // The captured preauth is now settled. Only the reference number is updated, and the
            // stored authorization data is kept.
            transactionInfo.IsSettled = true;
            _logger?.LogInformation("Ending logic in PreAuthCapture , IsSettled : " + transactionInfo.IsSettled, terminalTransactionNumber);
            return true;
        }

        /// <summary>
        /// Responses are parsed by each transaction method instead, so this override always throws.
        /// </summary>
        protected override T ProcessResponse<T>(XElement rootElement)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Obtain a credit. Account needs to support refunds.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="amount">The amount of the transaction, not including the tip amount. Required by eCommerce</param>
        /// <param name="tip">The tip amount to add to the transaction.</param>
        /// <param name="card">The credit card information. Should at least be the card Number.</param>
        /// <param name="transactionInfo">
        ///     The data associated with the transaction. The terminal ID, terminal transaction number,
        ///     and additional data used as part of the transaction should be part of the credit card transaction info object.
        /// </param>
        /// <returns>
        ///     Result of the request. True if successful
        /// </returns>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, CreditCardTransactionInfo transactionInfo)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in Refund", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditRefundRequest = new CreditSaleRequest();
            var transactionTime = DateTime.Now;
            var isCardPresent = false;
            creditRefundRequest.AdditionalAmountsGroup.AdditionalAmountTypeSpecified = false;
            creditRefundRequest.AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = false;
            // Absolute values are used, so the sign of the inputs does not matter. For example, an
            // amount of -20.00 and a tip of -3.00 send 23.00.
            creditRefundRequest.CommonGroup.Amount = Math.Abs(amount) + Math.Abs(tip);
            creditRefundRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditRefundRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditRefundRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditRefundRequest.CommonGroup.LocalTransactionDateTime = transactionTime;
            creditRefundRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditRefundRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditRefundRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(card, merchantAccountType);
            creditRefundRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(card, merchantAccountType);
            creditRefundRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditRefundRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditRefundRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditRefundRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditRefundRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditRefundRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditRefundRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditRefundRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditRefundRequest.CommonGroup.TppId = TppId;
            creditRefundRequest.CommonGroup.TxnType = TxnTypeType.Return;
            // setup the card information based on what information was found passed

            // If card data was track1/track2 data use that card information
            if (!string.IsNullOrEmpty(card.Track2))
            {
                creditRefundRequest.CardGroup.Track2Data = GetTrackTwoData(card.Track2);
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                creditRefundRequest.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            creditRefundRequest.CardGroup.AccountNumber = card.Number;
            creditRefundRequest.CardGroup.CardExpiryDate = card.Expiration;
            creditRefundRequest.CardGroup.CardType = CardHelper.GetTypeFromNumber(card.Number);

            creditRefundRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);

            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditRefundRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditRefundRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
                if (transactionInfo.AdditionalData.ContainsKey("WebsiteURL"))
                    creditRefundRequest.ECommGroup.ECommURL = transactionInfo.AdditionalData["WebsiteURL"];
            }

            _logger?.LogRequest(creditRefundRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditRefundRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditRefundRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            // Create the Transaction Data needed for a Reversal
            var reversalData = GetReversalData(card, transactionInfo, amount, isCardPresent, creditRefundRequest.CommonGroup.Stan, transactionTime, creditRefundRequest.CommonGroup.TxnType, creditRefundRequest.ECommGroup.ECommURL);
            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }
            // parse responseXml
            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            var creditRefundResponse = PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);

            // Save only the necessary information
            transactionInfo.AuthorizationCode = creditRefundResponse.AuthID;
            transactionInfo.AcquirerReferenceData = creditRefundResponse.BanknetData;
            transactionInfo.IsCardPresent = isCardPresent;
            transactionInfo.IsSettled = true;
            transactionInfo.ProcessData = creditRefundResponse.Stan;
            transactionInfo.RecordNumber = creditRefundResponse.ResponseCode;
            transactionInfo.ReferenceNumber = creditRefundResponse.ResponseCode;
            transactionInfo.Token = creditRefundResponse.Token;
            transactionInfo.TransactionTime = transactionTime;
            // TransmissionDateTime and TransactionTime are stored for VoidSale, which sends them
            // back as the original times.
            transactionInfo.AdditionalData.Add("TransmissionDateTime", transactionTime.ToUniversalTime().ToString());
            return true;
        }

        /// <summary>
        ///     Sends a sale request for the transaction. The sale will be immediately authorized and submitted for settlement on
        ///     the next batch.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="businessDate">The business date for the transactions.</param>
        /// <param name="invoiceNumber">The invoice number for the transaction.</param>
        /// <param name="amount">The amount of the transaction, not including the tip amount.</param>
        /// <param name="tip">The tip amount to add to the transaction.</param>
        /// <param name="card">The credit card information. Should at least one of the card track. TrackData, card number and expiration.</param>
        /// <param name="cvvData">The CVV Data.</param>
        /// <param name="address">The address information for address verification.</param>
        /// <param name="transactionInfo">The data associated with the transaction. The terminal ID, terminal transaction number, and additional data used as part of the transaction should be part of the credit card transaction info object.</param>
        /// <param name="approvedAmount">The actual amount that was approved with sale request. The approved amount may be less than the actual amount.</param>
        /// <returns>Result of the sale. True if successful</returns>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData,
            CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in Sale", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditSaleRequest = new CreditSaleRequest();
            var transactionTime = DateTime.Now;
            var isCardPresent = false;
            approvedAmount = 0.0M;
            creditSaleRequest.AdditionalAmountsGroup.AdditionalAmountTypeSpecified = false;
            // Partial approval capability is sent for sales as well, so approvedAmount may be less
            // than the requested amount.
            creditSaleRequest.AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = true;
            creditSaleRequest.CommonGroup.Amount = amount;
            creditSaleRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditSaleRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditSaleRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditSaleRequest.CommonGroup.LocalTransactionDateTime = transactionTime;
            creditSaleRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditSaleRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditSaleRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(card, merchantAccountType);
            creditSaleRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(card, merchantAccountType);
            creditSaleRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditSaleRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditSaleRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditSaleRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditSaleRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditSaleRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditSaleRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditSaleRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditSaleRequest.CommonGroup.TppId = TppId;
            creditSaleRequest.CommonGroup.TxnType = TxnTypeType.Sale;
            // setup the card information based on what information was found passed
            creditSaleRequest.CardGroup.CardExpiryDate = card.Expiration;
            creditSaleRequest.CardGroup.CardType = CardHelper.GetTypeFromNumber(card.Number);
            // If an address was passed in, add it to the preauth request for more accurate tracking of duplicates
            if (address.StreetAddress != null) // NULL protection
                if (address.StreetAddress.Length > 30) // AVSBillingAddress valid length check
                    creditSaleRequest.CustomerInfoGroup.AVSBillingAddr = address.StreetAddress.Substring(0, 30);
                else
                    creditSaleRequest.CustomerInfoGroup.AVSBillingAddr = address.StreetAddress;
            if (!string.IsNullOrEmpty(address.ZipCode))
                creditSaleRequest.CustomerInfoGroup.AVSBillingPostalCode = FormatPostalCode(address.ZipCode);

            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditSaleRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditSaleRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
                if (transactionInfo.AdditionalData.ContainsKey("WebsiteURL"))
                    creditSaleRequest.ECommGroup.ECommURL = transactionInfo.AdditionalData["WebsiteURL"];
            }

            creditSaleRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);

            // If card data was track1/track2 data use that card information
            if (!string.IsNullOrEmpty(card.Track2))
            {
                creditSaleRequest.CardGroup.Track2Data = GetTrackTwoData(card.Track2);
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                creditSaleRequest.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;

            }

            creditSaleRequest.CardGroup.AccountNumber = card.Number;
            creditSaleRequest.CardGroup.CCVData = cvvData;

            _logger?.LogRequest(creditSaleRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditSaleRequest.ToXml();
            var response = string.Empty;
            var clientRef = creditSaleRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);

            // Create the Transaction Data needed for a Reversal
            var reversalData = GetReversalData(card, transactionInfo, amount, isCardPresent, creditSaleRequest.CommonGroup.Stan, transactionTime, creditSaleRequest.CommonGroup.TxnType, creditSaleRequest.ECommGroup.ECommURL);
            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }
            // parse responseXml
            var firstElement = XElement.Parse(response).FirstNode as XElement;
            var creditSaleResponse = PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            // Save only the necessary information
            transactionInfo.AuthorizationCode = creditSaleResponse.AuthID;
            transactionInfo.AcquirerReferenceData = creditSaleResponse.BanknetData;
            transactionInfo.ExpirationDate = card.Expiration;
            transactionInfo.IsCardPresent = isCardPresent;
            transactionInfo.IsSettled = true;
            transactionInfo.ProcessData = creditSaleResponse.Stan;
            transactionInfo.RecordNumber = creditSaleResponse.ResponseCode;
            transactionInfo.ReferenceNumber = creditSaleResponse.ResponseCode;
            transactionInfo.Token = creditSaleResponse.Token;
            transactionInfo.TransactionTime = transactionTime;
            transactionInfo.AdditionalData.Add("TransmissionDateTime", transactionTime.ToUniversalTime().ToString());
            // Only the ACI is carried forward from a sale. VoidSale reads it back under the same
            // key.
            if (creditSaleResponse.Properties.ContainsKey("ACI"))
                transactionInfo.AdditionalData.Add("ACI", creditSaleResponse.Properties["ACI"]);
            approvedAmount = creditSaleResponse.Amount;
            transactionInfo.AvsResult = GetAvsResult(creditSaleResponse.AVSResultCode, address, transactionInfo.CardType);
            transactionInfo.CvvResult = GetCvvResult(creditSaleResponse.CCVResultCode);
            return true;
        }

        /// <summary>
        ///     Voids a T5 refund record.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="invoiceNumber">The invoice number of the transaction.</param>
        /// <param name="amount">The amount of the transaction being voided </param>
        /// <param name="transactionInfo">The data associated with the transaction.</param>
        /// <returns>Result of the void. True if successful.</returns>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            // FD not supported
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;
            // Nothing is sent to the gateway. The cast above still throws an InvalidCastException
            // for connection properties that are not DrameMexConnectionProperties.
            return true;
        }

        /// <summary>
        ///     Voids a T3 sale record.
        /// </summary>
        /// <param name="merchantAccountType">The type of account.</param>
        /// <param name="connectionProperties">The properties used to connect to the account.</param>
        /// <param name="invoiceNumber">The invoice number of the transaction.</param>
        /// <param name="amount">The amount of the transaction being voided </param>
        /// <param name="transactionInfo">The data associated with the transaction.</param>
        /// <returns>Result of the void. True if successful.</returns>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {

            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic in VoidSale", terminalTransactionNumber);

            // get connection information
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // build the request
            var creditCancelSaleRequest = new CreditReversalRequest();
            var transactionTime = DateTime.Now;
            var originalTransmissionDateTime = DateTime.MinValue;
            if (transactionInfo.AdditionalData.ContainsKey("TransmissionDateTime"))
                originalTransmissionDateTime = DateTime.Parse(transactionInfo.AdditionalData["TransmissionDateTime"]);
            creditCancelSaleRequest.AdditionalAmountsGroup.AdditionalAmount = amount;
            creditCancelSaleRequest.AdditionalAmountsGroup.AdditionalAmountType = AddAmtTypeType.TotalAuthAmount;
            creditCancelSaleRequest.AdditionalAmountsGroup.AdditionalAmountTypeSpecified = true;
            creditCancelSaleRequest.CardGroup.CardType = transactionInfo.CardType;
            creditCancelSaleRequest.CardGroup.CardExpiryDate = transactionInfo.ExpirationDate;
            creditCancelSaleRequest.CommonGroup.Amount = amount;
            creditCancelSaleRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            creditCancelSaleRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            creditCancelSaleRequest.CommonGroup.InvoiceNumber = invoiceNumber;
            creditCancelSaleRequest.CommonGroup.LocalTransactionDateTime = transactionTime;
            creditCancelSaleRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            creditCancelSaleRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            creditCancelSaleRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(transactionInfo.IsCardPresent, merchantAccountType);
            creditCancelSaleRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode( transactionInfo.IsCardPresent, merchantAccountType);
            creditCancelSaleRequest.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            creditCancelSaleRequest.CommonGroup.PymtType = PymtTypeType.C;
            creditCancelSaleRequest.CommonGroup.ReversalIndicator = ReversalIndType.Void;
            creditCancelSaleRequest.CommonGroup.ReversalIndicatorSpecified = true;
            creditCancelSaleRequest.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            creditCancelSaleRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            creditCancelSaleRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            creditCancelSaleRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            creditCancelSaleRequest.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            creditCancelSaleRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            creditCancelSaleRequest.CommonGroup.TppId = TppId;
            creditCancelSaleRequest.CommonGroup.TxnType = TxnTypeType.Sale;
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                creditCancelSaleRequest.ECommGrup.ECommTransactionIndicator = EcommTxnIndType.Item03;
                creditCancelSaleRequest.ECommGrup.ECommTransactionIndicatorSpecified = true;
            }
            creditCancelSaleRequest.OriginalAuthorizationGroup.OriginalAuthorizationId = transactionInfo.AuthorizationCode;
            // The original local time comes from TransactionTime, which Sale and Refund set. Only
            // the transmission time is parsed from AdditionalData, and it falls back to MinValue
            // when the key is missing.
            creditCancelSaleRequest.OriginalAuthorizationGroup.OriginalLocalDateTime = transactionInfo.TransactionTime;
            creditCancelSaleRequest.OriginalAuthorizationGroup.OriginalResponseCode = transactionInfo.RecordNumber;
            creditCancelSaleRequest.OriginalAuthorizationGroup.OriginalStan = transactionInfo.ProcessData;
            creditCancelSaleRequest.OriginalAuthorizationGroup.OriginalTransmissionDateTime = originalTransmissionDateTime;
            creditCancelSaleRequest.TransArmorGroup.Token = transactionInfo.Token;
            creditCancelSaleRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
            // The ACI is applied before the brand switch, so any card type whose stored data has
            // this key sends it. The Visa case applies the same value again.
            if (transactionInfo.AdditionalData.ContainsKey("ACI"))
            {
                creditCancelSaleRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), transactionInfo.AdditionalData["ACI"], true);
                creditCancelSaleRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
            }
            switch (transactionInfo.CardType)
            {
                case CardType.American:
                    if (transactionInfo.AdditionalData.ContainsKey("AmExPOSData"))
                        creditCancelSaleRequest.AmericanExpressGroup.AmExPOSData = transactionInfo.AdditionalData["AmExPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("AmExTranID"))
                        creditCancelSaleRequest.AmericanExpressGroup.AmExTranId = transactionInfo.AdditionalData["AmExTranID"];
                    break;
                case CardType.Discover:
                case CardType.JCB:
                case CardType.Diners:
                    if (transactionInfo.AdditionalData.ContainsKey("DiscNRID"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverNRID = transactionInfo.AdditionalData["DiscNRID"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSData"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverPOSData = transactionInfo.AdditionalData["DiscPOSData"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscPOSEntry"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverPOSEntryMode = transactionInfo.AdditionalData["DiscPOSEntry"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscProcCode"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverProcessingCode = transactionInfo.AdditionalData["DiscProcCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscRespCode"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverResponseCode = transactionInfo.AdditionalData["DiscRespCode"];
                    if (transactionInfo.AdditionalData.ContainsKey("DiscTransQualifier"))
                        creditCancelSaleRequest.DiscoverGroup.DiscoverTransactionQualifier = transactionInfo.AdditionalData["DiscTransQualifier"];
                    break;
                case CardType.MasterCard:
                    if (transactionInfo.AdditionalData.ContainsKey("BankNetData"))
                        creditCancelSaleRequest.MasterCardGroup.BankNetData = transactionInfo.AdditionalData["BankNetData"];
                    if (transactionInfo.AdditionalData.ContainsKey("CCVErrorCode"))
                    {
                        creditCancelSaleRequest.MasterCardGroup.CCVErrorCode = (CCVErrorCodeType)Enum.Parse(typeof(CCVErrorCodeType), transactionInfo.AdditionalData["CCVErrorCode"], true);
                        creditCancelSaleRequest.MasterCardGroup.CCVErrorCodeSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("MCMSDI"))
                    {
                        creditCancelSaleRequest.MasterCardGroup.MarketSpecificDataIndicator = (MCMSDIType)Enum.Parse(typeof(MCMSDIType), transactionInfo.AdditionalData["MCMSDI"], true);
                        creditCancelSaleRequest.MasterCardGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("POSEntryModeChg"))
                    {
                        creditCancelSaleRequest.MasterCardGroup.POSEntryModeChange = (POSEntryModeChgType)Enum.Parse(typeof(POSEntryModeChgType), transactionInfo.AdditionalData["POSEntryModeChg"], true);
                        creditCancelSaleRequest.MasterCardGroup.POSEntryModeChangeSpecified = true;
                    }
                    break;
                case CardType.Visa:

                    if (transactionInfo.AdditionalData.ContainsKey("ACI"))
                    {
                        creditCancelSaleRequest.VisaGroup.AuthorizationCharacteristicsIndicator = (ACIType)Enum.Parse(typeof(ACIType), transactionInfo.AdditionalData["ACI"], true);
                        creditCancelSaleRequest.VisaGroup.AuthorizationCharacteristicsIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("CardLevelResult"))
                        creditCancelSaleRequest.VisaGroup.CardLevelResult = transactionInfo.AdditionalData["CardLevelResult"];
                    if (transactionInfo.AdditionalData.ContainsKey("MrktSpecificDataInd"))
                    {
                        creditCancelSaleRequest.VisaGroup.MarketSpecificDataIndicator = (MrktSpecificDataIndType)Enum.Parse(typeof(MrktSpecificDataIndType), transactionInfo.AdditionalData["MrktSpecificDataInd"], true);
                        creditCancelSaleRequest.VisaGroup.MarketSpecificDataIndicatorSpecified = true;
                    }
                    if (transactionInfo.AdditionalData.ContainsKey("TransID"))
                        creditCancelSaleRequest.VisaGroup.TransactionIdentifier = transactionInfo.AdditionalData["TransID"];
                    break;
            }

            _logger?.LogRequest(creditCancelSaleRequest, terminalTransactionNumber);

            // Send the request
            var processXmlRequestString = creditCancelSaleRequest.ToXml();
            var response = string.Empty;

            var clientRef = creditCancelSaleRequest.GetClientRef(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber, _version);
            // The reversal for a void is built with no card and with card-present set to false, so
            // it identifies the transaction by token.
            var reversalData = GetReversalData(null, transactionInfo, amount, false, creditCancelSaleRequest.CommonGroup.Stan, transactionTime, creditCancelSaleRequest.CommonGroup.TxnType, creditCancelSaleRequest.ECommGrup.ECommURL);
            try
            {
                response = Process(merchantAccountType, drameMexConnectionProperties, processXmlRequestString, clientRef, invoiceNumber, reversalData, CommunicationFailureAction.Reverse);
            }
            catch (Exception e)
            {
                HandleRequestExceptions(e, terminalTransactionNumber);
            }
            // parse responseXml
            var firstElement = GetParsedResponseXml(response).FirstNode as XElement;
            PerformCreditSaleErrorCheck(firstElement, terminalTransactionNumber);
            return true;
        }
        /// <summary>
        /// This handler always throws. In every caller the parsing code after the try/catch
        /// therefore runs only when Process returned normally.
        /// </summary>
        private void HandleRequestExceptions(Exception e, long terminalTransactionNumber)
        {
            // Timeouts and WCF communication failures are logged as warnings and turned into
            // CardProcessorCommunicationException, which is the type callers see for a transport
            // problem. Every other exception is logged as an error and rethrown.
            if (e is TimeoutException tException)
            {
                _logger?.LogWarning(ErrorMessage + " " + tException.Message, terminalTransactionNumber, tException);
                throw new CardProcessorCommunicationException(tException.Message);
            }

            if (e is CommunicationException cException)
            {
                _logger?.LogWarning(ErrorMessage + " " + cException.Message, terminalTransactionNumber, cException);
                throw new CardProcessorCommunicationException(cException.Message);
            }
            _logger?.LogError(ErrorMessage + " " + e.Message, terminalTransactionNumber, e);
            throw e;
        }
    }
}
