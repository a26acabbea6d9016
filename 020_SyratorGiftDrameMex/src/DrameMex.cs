/*
 * Implements gift card processing for a DrameMex processor: balance inquiry, cash-out, issue
 * (activation), refund, reload, sale, and a void for each money-moving operation. Each public
 * transaction follows the same path. It builds a request object and fills its card and common
 * groups from the card, the merchant account type and the connection properties via HelperMethods.
 * It then serializes the request to XML and passes it to the base-class Process, along with
 * timeout-reversal data when money moves. The reply's first child element goes through
 * PerformPrepaidErrorCheck, and the results are written back into the caller's
 * GiftCardTransactionInfo. Successful transactions record their original details in
 * AdditionalData, and VoidInternal later reads these back to describe the transaction being
 * voided.
 */
using System;
using System.ServiceModel;
using System.Xml.Linq;

using Syrator.Credit;
using Syrator.Gift.DrameMex.Requests;
using Syrator.Gift.DrameMex.Responses;
using Syrator.Payment.DrameMex;
using Syrator.Payment.DrameMex.Logger;
using Syrator.Payment.DrameMex.Requests;
using Syrator.Payment.DrameMex.Responses;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using DrameMexLogger = Syrator.Gift.DrameMex.Logger.DrameMexLogger;

namespace Syrator.Gift.DrameMex
{
    public class DrameMex : DrameMexBase, IProcessGiftCards
    {
        /// <summary>
        /// Key in transactionInfo.AdditionalData that VoidInternal checks for a hold or lock
        /// number. When the key is present, its value is sent as HoldInfo on the void request. This
        /// class reads the key but never adds it to AdditionalData.
        /// </summary>
        private const string LockNumberKey = "Lock";

        /// <summary>
        /// Structured logger for requests, responses and method entry. Every use goes through the
        /// null-conditional operator, so a null value here only skips that logging and never stops
        /// a transaction.
        /// </summary>
        private IDrameMexLogger _drameMexLogger;

        /// <summary>
        /// A null loggerFactory is accepted. Logger then falls back to a NullLogger, so the later
        /// Logger.LogWarning calls in the catch blocks never dereference null.
        /// </summary>
        public DrameMex(ILoggerFactory loggerFactory)
        {
            Logger = loggerFactory?.CreateLogger<DrameMex>() ?? new NullLogger<DrameMex>();
            // Must run after Logger is assigned, because the wrapper is built around that same
            // logger instance.
            _drameMexLogger = new DrameMexLogger(Logger);
        }

        /// <summary>
        /// Sends an Inquiry transaction with a zero amount and copies only the ending balance into
        /// transactionInfo.Balance. There is no path that returns false: the method either returns
        /// true or passes on an exception from the transport or the response check.
        /// </summary>
        public bool Balance(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);

            // Direct cast, so a ConnectionProperties of any other runtime type throws
            // InvalidCastException before any request is built or sent.
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // Cleared before the call, so a caller that catches a failure sees zero rather than a
            // balance left over from an earlier use of the same transactionInfo.
            transactionInfo.Balance = decimal.Zero;

            // The same request class is used by CashOut, Issue, Reload and Sale as well. Only the
            // TxnType set further down separates an inquiry from those transactions.
            var request = new BalanceInquiryRequest();
            // Local wall-clock time, not UTC. Here it only goes into the request; the methods that
            // move money also store it for voids and reversal data.
            var localTransmissionTime = DateTime.Now;

            // Drives the POS condition and entry mode helpers below: a swiped card is reported
            // differently from a keyed one.
            var isCardPresent = false;

            // Only Track2 is read here. Unlike the other request builders, Balance has no Track1
            // fallback, so a card carrying just Track1 is sent as not present.
            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }

            // Account number and expiry are sent even when track data is present, so the request
            // always carries the card's keyed identity too.
            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            // Merchant, group, terminal and category identifiers all come from HelperMethods and
            // depend on the merchant account type together with the connection settings.
            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            // An inquiry moves no money, so the amount is fixed at zero regardless of the card.
            request.CommonGroup.Amount = decimal.Zero;
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            // The STAN is derived from the terminal id and the terminal transaction number. The
            // same pair therefore yields the same STAN, which is why the reversal data in other
            // methods copies this value rather than computing a new one.
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            // The same fixed TppId value is set in every request this class builds.
            request.CommonGroup.TppId = "RBR002";

            request.CommonGroup.TxnType = TxnTypeType.Inquiry;

            // Serialized only after every field is set. Anything assigned to request after this
            // line would not reach the processor.
            var xml = request.ToXml();

            var response = string.Empty;
            // Client reference built from the terminal identity and the _version field. It travels
            // with the XML into Process.
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            try
            {
                // The request object is logged before sending, keyed by the terminal transaction
                // number so the request and response entries can be matched.
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                // No reversal data and CommunicationFailureAction.None: an inquiry changes no
                // balance, so nothing needs to be reversed if the call fails.
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    null,
                    CommunicationFailureAction.None);

                // GetParsedResponseXml is used only for logging here. It can repair a response
                // whose ErrorData content does not parse.
                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                // Timeouts and WCF communication errors are logged and rethrown as
                // CardProcessorCommunicationException. Only the message is carried over, not the
                // original exception as an inner exception.
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            // The response root acts as a wrapper, and the transaction's own element is taken as
            // its first child node.
            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            // Throws via HelperMethods.RaiseGiftError on a RejectResponse or on any response code
            // other than the accepted ones, so the balance below is read only from an accepted
            // reply.
            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            transactionInfo.Balance = prepaidResponse.EndingBalance;

            return true;
        }

        /// <summary>
        /// Cashes out a gift card. A zero amount requests CashOutGetBalance, and any other amount
        /// requests CashOutGetAmount with that amount. The amount actually paid out is returned
        /// through cashedOutAmount, taken from the reply's beginning balance. The method also
        /// records the fields VoidCashOut later needs.
        /// </summary>
        public bool CashOut(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            IGiftCard card,
            decimal amount,
            GiftCardTransactionInfo transactionInfo,
            out decimal cashedOutAmount)
        {
            LogMethodInfo(nameof(CashOut), merchantAccountType, connectionProperties, transactionInfo);

            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // An out parameter must be assigned on every path, so it starts at zero. If an
            // exception is thrown, the caller never sees a value anyway.
            cashedOutAmount = default;

            var request = new BalanceInquiryRequest();
            var localTransmissionTime = DateTime.Now;

            var isCardPresent = false;

            // Track2 is preferred. Track1 is sent only when Track2 is empty, and at most one of
            // them goes in the request; either one marks the card as present.
            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                request.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";

            // Example: amount 0 gives CashOutGetBalance and Amount is not assigned, so it keeps
            // the request object's default; amount 25.00 gives CashOutGetAmount with Amount 25.00.
            // VoidCashOut applies the same zero test to choose its TxnType.
            if (amount == decimal.Zero)
            {
                request.CommonGroup.TxnType = TxnTypeType.CashOutGetBalance;
            }
            else
            {
                request.CommonGroup.Amount = amount;
                request.CommonGroup.TxnType = TxnTypeType.CashOutGetAmount;
            }

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            // Computed once and used twice, in the timeout-reversal data and in AdditionalData. A
            // later void therefore sends the same embossed number that was used here.
            var embossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            // Built before sending so Process can reverse this exact request on a communication
            // failure. It captures the chosen TxnType, this request's STAN and its local time; the
            // amount passed here is zero.
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                request.CommonGroup.TxnType,
                decimal.Zero,
                isCardPresent,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                // ReverseWithData tells the base class to use timeoutReversalData if the exchange
                // fails, because a cash-out may already have taken effect at the processor.
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            // The beginning balance is what the card held before the cash-out. Example: a card
            // holding 40.00 cashed out fully reports BeginningBalance 40.00, and that becomes
            // cashedOutAmount.
            cashedOutAmount = prepaidResponse.BeginningBalance;

            transactionInfo.Balance = prepaidResponse.EndingBalance;
            transactionInfo.AuthorizationCode = prepaidResponse.AuthorizationId;
            transactionInfo.MaskedCardNumber = card.Number;
            // For this operation the reference number is the response code, whereas Sale stores
            // the STAN instead.
            transactionInfo.ReferenceNumber = prepaidResponse.ResponseCode;
            // These seven AdditionalData keys are exactly the ones VoidInternal reads back to
            // describe the original transaction. Renaming any of them breaks the matching void.
            // They are added with Add rather than the indexer.
            transactionInfo.AdditionalData.Add("CardNumber", prepaidResponse.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", embossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", prepaidResponse.ExpirationDate);
            // bool.ToString writes True or False, which bool.Parse in VoidInternal reads back.
            transactionInfo.AdditionalData.Add("IsCardPresent", isCardPresent.ToString());
            // Written with the current culture's default DateTime format and read back with
            // DateTime.Parse in VoidInternal. The round trip relies on both running under a
            // compatible culture.
            transactionInfo.AdditionalData.Add("LocalDateTime", localTransmissionTime.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", prepaidResponse.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", prepaidResponse.Stan);

            return true;
        }

        /// <summary>
        /// Throws NotSupportedException for every input; this processor offers no custom display
        /// splitting.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses the same HelperMethods conversion that produces the EmbossedCardNumber value sent
        /// in reversal data and stored in AdditionalData.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            return HelperMethods.GetEmbossedAccountNumber(card);
        }

        /// <summary>
        /// Plain settable IGiftCard. VoidInternal uses it to rebuild a card for its reversal data
        /// from stored AdditionalData, filling only Number.
        /// </summary>
        public class TempGiftCard : IGiftCard
        {
            public string Expiration { get; set; }

            public string Number { get; set; }

            public string Track1 { get; set; }

            public string Track2 { get; set; }
        }

        /// <summary>
        /// Packages the details of the request just built so the base class can send a reversal if
        /// the exchange times out or fails. A null card yields empty number and expiry strings. The
        /// card type is always Unknown, and the TxnTypeType enum is stored as its integer value.
        /// </summary>
        private TimeoutReversalData GetReversalData(
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo,
            TxnTypeType transactionType,
            decimal amount,
            bool isCardPresent,
            string originalStan,
            DateTime originalTransmissionTime,
            string embossedCardNumber)
        {
            var reversalData = new TimeoutReversalData
            {
                Amount = amount,
                CardNumber = card != null ? card.Number : string.Empty,
                CardType = CardType.Unknown,
                EmbossedCardNumber = embossedCardNumber,
                ExpirationDate = card != null ? card.Expiration : string.Empty,
                IsCardPresent = isCardPresent,
                OriginalSTAN = originalStan,
                OriginalTransmissionTime = originalTransmissionTime,
                TerminalId = transactionInfo.TerminalId,
                TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber,
                TransactionType = (int)transactionType
            };

            // Assigned after the initializer because the lambda refers to reversalData itself.
            // When run, it first advances the caller's terminal transaction number through
            // transactionInfo's own action, then copies the new number into the reversal data, so
            // a reversal is sent under a fresh number rather than the original one.
            reversalData.UpdateTerminalTransactionNumberAction = () =>
            {
                transactionInfo.UpdateTerminalTransactionNumberAction();
                reversalData.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            };

            return reversalData;
        }

        /// <summary>
        /// Reports only CashOut, Reload and Void as supported. Any other option value, including
        /// ones not listed here, returns false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            switch (option)
            {
                case GiftProcessorOptions.CashOut:
                case GiftProcessorOptions.Reload:
                case GiftProcessorOptions.Void:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Activates (issues) a gift card for purchaseAmount with TxnType Activation. It records
        /// the same AdditionalData fields as the other money-moving operations so VoidIssue can
        /// void the activation later.
        /// </summary>
        public bool Issue(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Issue), merchantAccountType, connectionProperties, transactionInfo);

            // Output fields are cleared first, so a thrown error leaves empty values rather than
            // stale ones from a previous transaction.
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.Balance = decimal.Zero;

            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            var request = new BalanceInquiryRequest();
            var localTransmissionTime = DateTime.Now;

            var isCardPresent = false;

            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                request.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            // The amount is sent as given. Unlike Refund and VoidInternal, Issue applies no
            // Math.Abs.
            request.CommonGroup.Amount = purchaseAmount;
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";

            request.CommonGroup.TxnType = TxnTypeType.Activation;

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            var embossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            // Reversal data carries the full activation amount and TxnType Activation, so a
            // timeout reversal undoes the activation for the same value.
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                TxnTypeType.Activation,
                purchaseAmount,
                isCardPresent,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            transactionInfo.Balance = prepaidResponse.EndingBalance;
            transactionInfo.AuthorizationCode = prepaidResponse.AuthorizationId;
            // MaskedCardNumber receives card.Number exactly as the caller passed it; the method
            // applies no masking of its own.
            transactionInfo.MaskedCardNumber = card.Number;
            transactionInfo.ReferenceNumber = prepaidResponse.ResponseCode;
            transactionInfo.AdditionalData.Add("CardNumber", prepaidResponse.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", embossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", prepaidResponse.ExpirationDate);
            transactionInfo.AdditionalData.Add("IsCardPresent", isCardPresent.ToString());
            transactionInfo.AdditionalData.Add("LocalDateTime", localTransmissionTime.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", prepaidResponse.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", prepaidResponse.Stan);

            return true;
        }

        /// <summary>
        /// Wraps the base class's generic MakeRequest overload, adding timeout-reversal support for
        /// PrepaidRequest-based requests. The optional initialization action lets a caller add
        /// fields to the reversal data before it is sent, as RedemptionUnlock does with HoldInfo.
        /// </summary>
        private TResponse MakeRequest<TRequest, TResponse>(
            TRequest request,
            GiftCardTransactionInfo transactionInfo,
            Action<TimeoutReversalData> reversalDataInitializationAction = null)
            where TRequest : PrepaidRequest
            where TResponse : PrepaidResponse, new()
        {
            // The reversal data is built inside this action rather than up front. It is created
            // only if the base class invokes the action, and the values are read from the request
            // at that moment.
            Action timeoutReverse = () =>
            {
                var timeoutReversalData = GetReversalData(
                    request.Card,
                    transactionInfo,
                    request.CommonGroup.TxnType,
                    request.Amount,
                    request.IsCardPresent,
                    request.CommonGroup.Stan,
                    request.Time,
                    request.EmbossedCardNumber);

                // Runs after GetReversalData so caller-specific fields are layered on top of the
                // defaults.
                reversalDataInitializationAction?.Invoke(timeoutReversalData);

                // Sends the reversal immediately, using the request's own merchant account type,
                // connection properties and invoice number.
                TimeoutReverse(
                    request.MerchantAccountType,
                    request.ConnectionProperties,
                    request.InvoiceNumber,
                    timeoutReversalData,
                    true);
            };

            // Delegates to the base overload with ReverseWithData, handing it the action to run on
            // a communication failure.
            return MakeRequest<TRequest, TResponse>(
                request,
                CommunicationFailureAction.ReverseWithData,
                timeoutReverse);
        }

        /// <summary>
        /// Applies two checks to a response element. First, an element named RejectResponse is
        /// parsed as a PrepaidRejectResponse and its code and error data go to
        /// HelperMethods.RaiseGiftError. Second, the element is loaded into a new T, and any
        /// response code other than 000 or 002 is raised the same way. Example: a reply with
        /// ResponseCode 005 calls RaiseGiftError("005", ErrorData), while 002 passes and the parsed
        /// response is returned.
        /// </summary>
        private T PerformPrepaidErrorCheck<T>(XElement firstElement)
            where T : DrameMexResponse, new()
        {
            // The match is on LocalName, so a RejectResponse in any XML namespace is caught.
            if (firstElement.Name.LocalName == "RejectResponse")
            {
                var rejectResponse = new PrepaidRejectResponse(firstElement);

                HelperMethods.RaiseGiftError(rejectResponse.ResponseCode, rejectResponse.ErrorData);
            }

            var response = new T();

            response.FromXml(firstElement);

            // Exact string comparison: values such as 0 or 00 do not count as accepted codes.
            if (response.ResponseCode != "000" && response.ResponseCode != "002")
            {
                HelperMethods.RaiseGiftError(response.ResponseCode, response.ErrorData);
            }

            return response;
        }

        /// <summary>
        /// Routes the base class's response handling through the same acceptance rules, so
        /// responses from the MakeRequest path are checked exactly like the hand-built requests.
        /// </summary>
        protected override T ProcessResponse<T>(XElement rootElement)
        {
            return PerformPrepaidErrorCheck<T>(rootElement);
        }

        /// <summary>
        /// Sends a RedemptionUnlockRequest for a lock number and returns the approved amount from
        /// the reply. With isReversal true, it sends with CommunicationFailureAction.None, attaches
        /// no timeout reversal and leaves transactionInfo untouched. Otherwise it goes through
        /// MakeRequest with reversal support, and then updates transactionInfo.
        /// </summary>
        private decimal RedemptionUnlock(
            IGiftCard card,
            string lockNumber,
            decimal amount,
            string invoiceNumber,
            MerchantAccountType merchantAccountType,
            DrameMexConnectionProperties drameMexConnectionProperties,
            GiftCardTransactionInfo transactionInfo,
            bool isReversal = false)
        {
            LogMethodInfo(nameof(RedemptionUnlock), merchantAccountType, drameMexConnectionProperties, transactionInfo);

            var request = new RedemptionUnlockRequest(
                card,
                lockNumber,
                amount,
                invoiceNumber,
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                merchantAccountType,
                drameMexConnectionProperties);

            RedemptionUnlockResponse response;

            // A reversal gets no reversal of its own on failure; CommunicationFailureAction.None
            // stops the chain there.
            if (isReversal)
            {
                response = MakeRequest<RedemptionUnlockRequest, RedemptionUnlockResponse>(
                    request,
                    CommunicationFailureAction.None);
            }
            else
            {
                // The reversal data for this unlock carries the lock number as HoldInfo, so a
                // timeout reversal refers to the same hold.
                response = MakeRequest<RedemptionUnlockRequest, RedemptionUnlockResponse>(
                    request,
                    transactionInfo,
                    arg => arg.HoldInfo = lockNumber);

                // Runs only after MakeRequest returns, which means the response has already passed
                // PerformPrepaidErrorCheck through ProcessResponse.
                UpdateTransactionInfo(response, request, card, transactionInfo);
            }

            return response.ApprovedAmount;
        }

        /// <summary>
        /// Sends a Return transaction for the absolute value of purchaseAmount. authorizedAmount
        /// echoes the caller's purchaseAmount unchanged, and the reversal data also receives it
        /// without Math.Abs. Example: purchaseAmount -10.00 sends Amount 10.00, puts -10.00 in the
        /// reversal data, and returns -10.00 through authorizedAmount.
        /// </summary>
        public bool Refund(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            DateTime businessDate,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo,
            out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);

            authorizedAmount = default;

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.Balance = decimal.Zero;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;

            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            // RefundRequest is used here, unlike the other operations, which build
            // BalanceInquiryRequest.
            var request = new RefundRequest();
            var localTransmissionTime = DateTime.Now;

            var isCardPresent = false;

            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                request.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            // Math.Abs lets callers pass a refund as either a negative or a positive amount; the
            // processor always receives the magnitude.
            request.CommonGroup.Amount = Math.Abs(purchaseAmount);
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";

            request.CommonGroup.TxnType = TxnTypeType.Return;

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            var embossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                TxnTypeType.Return,
                purchaseAmount,
                isCardPresent,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            // Taken from the input rather than the reply, so the processor's approved amount, if
            // any, does not affect it.
            authorizedAmount = purchaseAmount;

            transactionInfo.Balance = prepaidResponse.EndingBalance;
            transactionInfo.AuthorizationCode = prepaidResponse.AuthorizationId;
            transactionInfo.MaskedCardNumber = card.Number;
            transactionInfo.ReferenceNumber = prepaidResponse.ResponseCode;
            transactionInfo.AdditionalData.Add("CardNumber", prepaidResponse.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", embossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", prepaidResponse.ExpirationDate);
            transactionInfo.AdditionalData.Add("IsCardPresent", isCardPresent.ToString());
            transactionInfo.AdditionalData.Add("LocalDateTime", localTransmissionTime.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", prepaidResponse.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", prepaidResponse.Stan);

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount to a gift card with TxnType Reload. On success it stores the new
        /// ending balance and the AdditionalData fields that VoidReload reads back.
        /// </summary>
        public bool Reload(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.Balance = decimal.Zero;

            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            var request = new BalanceInquiryRequest();
            var localTransmissionTime = DateTime.Now;

            var isCardPresent = false;

            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                request.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.Amount = purchaseAmount;
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";

            request.CommonGroup.TxnType = TxnTypeType.Reload;

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            var embossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            // Reversal data uses TxnType Reload and the full amount, so a timeout reversal removes
            // exactly the value that might have been added.
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                TxnTypeType.Reload,
                purchaseAmount,
                isCardPresent,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            transactionInfo.Balance = prepaidResponse.EndingBalance;
            transactionInfo.AuthorizationCode = prepaidResponse.AuthorizationId;
            transactionInfo.MaskedCardNumber = card.Number;
            transactionInfo.ReferenceNumber = prepaidResponse.ResponseCode;
            transactionInfo.AdditionalData.Add("CardNumber", prepaidResponse.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", embossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", prepaidResponse.ExpirationDate);
            transactionInfo.AdditionalData.Add("IsCardPresent", isCardPresent.ToString());
            transactionInfo.AdditionalData.Add("LocalDateTime", localTransmissionTime.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", prepaidResponse.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", prepaidResponse.Stan);

            return true;
        }

        /// <summary>
        /// Redeems purchaseAmount from a gift card with TxnType Sale. Partial approval is enabled,
        /// so the reply's ApprovedAmount becomes authorizedAmount and may be lower than requested.
        /// A zero approval is turned into a gift error instead of a successful result.
        /// </summary>
        public bool Sale(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            DateTime businessDate,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo,
            out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);

            authorizedAmount = default;

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.Balance = decimal.Zero;
            transactionInfo.MaskedCardNumber = string.Empty;
            // Sale is the only operation that resets CvvResult. Gift requests send an empty CCV,
            // so no CVV outcome is reported.
            transactionInfo.CvvResult = CvvResult.NotSpecified;
            transactionInfo.ReferenceNumber = string.Empty;

            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            var request = new BalanceInquiryRequest();
            var localTransmissionTime = DateTime.Now;

            var isCardPresent = false;

            if (!string.IsNullOrEmpty(card.Track2))
            {
                request.CardGroup.Track2Data = card.Track2;
                isCardPresent = true;
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                request.CardGroup.Track1Data = card.Track1;
                isCardPresent = true;
            }

            // Sets the Specified flag for partial-authorization capability, signalling that the
            // partial-approval field is present in the request.
            request.AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = true;
            request.CardGroup.AccountNumber = card.Number;
            request.CardGroup.CardExpiryDate = card.Expiration;

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.Amount = purchaseAmount;
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = localTransmissionTime;
            request.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";

            request.CommonGroup.TxnType = TxnTypeType.Sale;

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            var embossedCardNumber = HelperMethods.GetEmbossedAccountNumber(card);
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                TxnTypeType.Sale,
                purchaseAmount,
                isCardPresent,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing gift transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            var prepaidResponse = PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            // No comparison with purchaseAmount is made. Example: a request for 50.00 answered
            // with ApprovedAmount 20.00 returns true with authorizedAmount 20.00.
            authorizedAmount = prepaidResponse.ApprovedAmount;

            // A zero approval is raised with an empty response code and a fixed message, after the
            // response itself has already passed PerformPrepaidErrorCheck.
            if (authorizedAmount == decimal.Zero)
            {
                HelperMethods.RaiseGiftError("", "Gift card balance is $0.00.");
            }

            transactionInfo.Balance = prepaidResponse.EndingBalance;
            transactionInfo.AuthorizationCode = prepaidResponse.AuthorizationId;
            transactionInfo.MaskedCardNumber = card.Number;
            // For Sale the reference number is the reply's STAN, whereas CashOut, Issue, Refund
            // and Reload store the response code.
            transactionInfo.ReferenceNumber = prepaidResponse.Stan;
            transactionInfo.AdditionalData.Add("CardNumber", prepaidResponse.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", embossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", prepaidResponse.ExpirationDate);
            transactionInfo.AdditionalData.Add("IsCardPresent", isCardPresent.ToString());
            transactionInfo.AdditionalData.Add("LocalDateTime", localTransmissionTime.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", prepaidResponse.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", prepaidResponse.Stan);

            return true;
        }

        /// <summary>
        /// Writes the same result fields and AdditionalData keys as the inline blocks in the public
        /// methods. Here the embossed number, card-present flag and local time come from the
        /// PrepaidRequest's own properties instead of local variables. RedemptionUnlock calls it on
        /// its non-reversal path.
        /// </summary>
        private static void UpdateTransactionInfo(
            PrepaidResponse response,
            PrepaidRequest request,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            transactionInfo.Balance = response.EndingBalance;
            transactionInfo.AuthorizationCode = response.AuthorizationId;
            transactionInfo.MaskedCardNumber = card.Number;
            transactionInfo.ReferenceNumber = response.Stan;
            transactionInfo.AdditionalData.Add("CardNumber", response.AccountNumber);
            transactionInfo.AdditionalData.Add("EmbossedCardNumber", request.EmbossedCardNumber);
            transactionInfo.AdditionalData.Add("ExpirationDate", response.ExpirationDate);
            transactionInfo.AdditionalData.Add("IsCardPresent", request.IsCardPresent.ToString());
            transactionInfo.AdditionalData.Add("LocalDateTime", request.Time.ToString());
            transactionInfo.AdditionalData.Add("ResponseCode", response.ResponseCode);
            transactionInfo.AdditionalData.Add("Stan", response.Stan);
        }

        /// <summary>
        /// Voids an earlier transaction of type txnType by sending a GiftReversalRequest flagged as
        /// a Void. The original transaction's time, card-present flag, embossed number, response
        /// code, STAN, card number and optional hold number come from
        /// transactionInfo.AdditionalData, as written by the original operation. Missing keys fall
        /// back to defaults: DateTime.MinValue, not present, and empty strings. On success it
        /// returns true without changing transactionInfo's result fields.
        /// </summary>
        private bool VoidInternal(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            decimal purchaseAmount,
            GiftCardTransactionInfo transactionInfo,
            TxnTypeType txnType)
        {
            var drameMexConnectionProperties = (DrameMexConnectionProperties)connectionProperties;

            var request = new GiftReversalRequest();
            // Stays DateTime.MinValue when no LocalDateTime was recorded, and that value is then
            // sent as the original time.
            var originalTransmissionTime = DateTime.MinValue;
            var localTransmissionTime = DateTime.Now;
            var embossedCardNumber = string.Empty;
            var isCardPresent = false;

            if (transactionInfo.AdditionalData.ContainsKey("LocalDateTime"))
            {
                // Parsed with the current culture. A stored value that does not parse throws
                // FormatException before anything is sent.
                originalTransmissionTime = DateTime.Parse(transactionInfo.AdditionalData["LocalDateTime"]);
            }

            if (transactionInfo.AdditionalData.ContainsKey("IsCardPresent"))
            {
                // bool.Parse accepts True or False in any letter case; any other stored text
                // throws FormatException.
                isCardPresent = bool.Parse(transactionInfo.AdditionalData["IsCardPresent"]);
            }

            if (transactionInfo.AdditionalData.ContainsKey("EmbossedCardNumber"))
            {
                embossedCardNumber = transactionInfo.AdditionalData["EmbossedCardNumber"];
                // The void identifies the card by the stored embossed number. The raw CardNumber
                // is used only for the reversal data's TempGiftCard.
                request.CardGroup.AccountNumber = embossedCardNumber;
            }

            request.CardGroup.IsGiftCard = true;
            request.CardGroup.CCVData = "";

            request.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
            // The magnitude of the amount is sent, matching Refund's convention, so callers may
            // pass negative amounts.
            request.CommonGroup.Amount = Math.Abs(purchaseAmount);
            request.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
            request.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.InvoiceNumber = invoiceNumber;
            request.CommonGroup.LocalTransactionDateTime = DateTime.Now;
            request.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
            // The POS condition reflects whether the original card was present, while the entry
            // mode below is always computed as not present.
            request.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(isCardPresent, merchantAccountType);
            request.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(false, merchantAccountType);
            request.CommonGroup.PosTerminalId = transactionInfo.TerminalId;
            request.CommonGroup.PymtType = PymtTypeType.Prepaid;
            // ReversalIndicatorSpecified must also be true for the Void indicator to count as set
            // on the request.
            request.CommonGroup.ReversalIndicator = ReversalIndType.Void;
            request.CommonGroup.ReversalIndicatorSpecified = true;
            request.CommonGroup.Stan = HelperMethods.GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber);
            request.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
            request.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
            request.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
            request.CommonGroup.TerminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            request.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
            request.CommonGroup.TppId = "RBR002";
            request.CommonGroup.TxnType = txnType;

            // Only e-commerce merchant accounts add the e-commerce transaction indicator; other
            // account types leave that group unset.
            if (merchantAccountType == MerchantAccountType.Ecommerce)
            {
                request.ECommGrup.ECommTransactionIndicator = EcommTxnIndType.Ecommerce;
                request.ECommGrup.ECommTransactionIndicatorSpecified = true;
            }

            // The original local time is sent as recorded, and below it is also sent converted to
            // UTC as the original transmission time.
            request.OriginalAuthorizationGroup.OriginalLocalDateTime = originalTransmissionTime;

            if (transactionInfo.AdditionalData.ContainsKey("ResponseCode"))
            {
                request.OriginalAuthorizationGroup.OriginalResponseCode = transactionInfo.AdditionalData["ResponseCode"];
            }

            if (transactionInfo.AdditionalData.ContainsKey("Stan"))
            {
                request.OriginalAuthorizationGroup.OriginalStan = transactionInfo.AdditionalData["Stan"];
            }

            // DateTime.Parse of a string with no offset gives Unspecified kind, which
            // ToUniversalTime treats as local time.
            request.OriginalAuthorizationGroup.OriginalTransmissionDateTime = originalTransmissionTime.ToUniversalTime();

            // A minimal card just for the reversal data. Only Number is set, so Expiration stays
            // null.
            var card = new TempGiftCard();

            if (transactionInfo.AdditionalData.ContainsKey("CardNumber"))
            {
                card.Number = transactionInfo.AdditionalData["CardNumber"];
            }

            var lockNumber = string.Empty;

            // TryGetValue overwrites lockNumber; HoldInfo is set only when the key exists.
            if (transactionInfo.AdditionalData.TryGetValue(LockNumberKey, out lockNumber))
            {
                request.AdditionalAmountsGroup.HoldInfo = lockNumber;
            }

            var xml = request.ToXml();

            var response = string.Empty;
            var clientReference = request.GetClientRef(
                transactionInfo.TerminalId,
                transactionInfo.TerminalTransactionNumber,
                _version);

            // This reversal data describes the void request itself: its STAN, this method's local
            // time, the absolute amount, and a card-present flag fixed at false.
            var timeoutReversalData = GetReversalData(
                card,
                transactionInfo,
                txnType,
                Math.Abs(purchaseAmount),
                false,
                request.CommonGroup.Stan,
                localTransmissionTime,
                embossedCardNumber);

            try
            {
                _drameMexLogger?.LogRequest(request, transactionInfo.TerminalTransactionNumber);
                // A void can itself time out, so it is sent with ReverseWithData just like the
                // original transaction.
                response = Process(
                    merchantAccountType,
                    drameMexConnectionProperties,
                    xml,
                    clientReference,
                    invoiceNumber,
                    timeoutReversalData,
                    CommunicationFailureAction.ReverseWithData);

                _drameMexLogger?.LogResponse(GetParsedResponseXml(response), transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);

                throw new CardProcessorCommunicationException(ex.Message);
            }

            var receivedXml = XElement.Parse(response, LoadOptions.SetBaseUri).FirstNode as XElement;

            // The parsed response is discarded. This call only applies the reject and
            // response-code checks, and any failure surfaces through RaiseGiftError.
            PerformPrepaidErrorCheck<PrepaidResponse>(receivedXml);

            return true;
        }

        /// <summary>
        /// Uses the same zero test as CashOut to choose the TxnType, so the void names the same
        /// cash-out variant that was originally sent. The void is described from
        /// transactionInfo.AdditionalData, not from the card argument.
        /// </summary>
        public bool VoidCashOut(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            IGiftCard card,
            decimal cashOutAmount,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidCashOut), merchantAccountType, connectionProperties, transactionInfo);

            var txnType = cashOutAmount == decimal.Zero
                ? TxnTypeType.CashOutGetBalance
                : TxnTypeType.CashOutGetAmount;

            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, cashOutAmount, transactionInfo, txnType);
        }

        /// <summary>
        /// Voids an activation by passing TxnType Activation to VoidInternal, which reads the
        /// original details from AdditionalData.
        /// </summary>
        public bool VoidIssue(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidIssue), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(
                merchantAccountType,
                connectionProperties,
                invoiceNumber,
                purchaseAmount,
                transactionInfo,
                TxnTypeType.Activation);
        }

        /// <summary>
        /// Voids a refund with TxnType Return. VoidInternal sends the absolute amount, so a
        /// negative refund amount is accepted.
        /// </summary>
        public bool VoidRefund(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            IGiftCard card,
            decimal purchaseAmount,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(
                merchantAccountType,
                connectionProperties,
                invoiceNumber,
                purchaseAmount,
                transactionInfo,
                TxnTypeType.Return);
        }

        /// <summary>
        /// Voids a reload with TxnType Reload, relying on the AdditionalData fields that Reload
        /// stored.
        /// </summary>
        public bool VoidReload(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            decimal purchaseAmount,
            IGiftCard card,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidReload), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(
                merchantAccountType,
                connectionProperties,
                invoiceNumber,
                purchaseAmount,
                transactionInfo,
                TxnTypeType.Reload);
        }

        /// <summary>
        /// Voids a sale with TxnType Sale. The amount passed in is what the void sends, after
        /// Math.Abs, regardless of the amount the sale actually approved.
        /// </summary>
        public bool VoidSale(
            MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties,
            string invoiceNumber,
            IGiftCard card,
            decimal purchaseAmount,
            GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(
                merchantAccountType,
                connectionProperties,
                invoiceNumber,
                purchaseAmount,
                transactionInfo,
                TxnTypeType.Sale);
        }

        /// <summary>
        /// Parses a raw response for logging. If strict parsing fails, the error is logged and the
        /// text is parsed again after GetCorrectedXml has trimmed the ErrorData content. Exceptions
        /// from that second parse are not caught here.
        /// </summary>
        private XElement GetParsedResponseXml(string responseXml)
        {
            try
            {
                _drameMexLogger?.LogInformation("Beginning logic in GetParsedResponseXml");

                return XElement.Parse(responseXml, LoadOptions.SetBaseUri);
            }
            catch (Exception ex)
            {
                _drameMexLogger?.LogError("Failed to Get Parsed Response XML in GetParsedResponseXml" + $"\nMessage: {ex.Message}", null, ex);

                return XElement.Parse(GetCorrectedXml(responseXml), LoadOptions.SetBaseUri);
            }
        }

        /// <summary>
        /// Repairs a response whose ErrorData element content is not valid XML by trimming
        /// characters off its end until a standalone ErrorData element parses, then splicing the
        /// trimmed content back in. Example: the content Bad &amp; value starts as Bad &amp; valu,
        /// because the last character is always dropped first. Trimming continues until Bad , the
        /// first version with no bare ampersand, parses. The loop always ends, since empty content
        /// parses. Text without an ErrorData tag, or with one only at index 0, is returned
        /// unchanged.
        /// </summary>
        private string GetCorrectedXml(string responseXml)
        {
            var indexOfErrorData = responseXml.IndexOf("<ErrorData>", StringComparison.Ordinal);
            var correctedXml = responseXml;
            if (indexOfErrorData > 0)
            {
                // Eleven is the length of the opening ErrorData tag, so the index now points at
                // the first character of the content.
                indexOfErrorData = indexOfErrorData + 11;

                // The search needs a closing tag after the content; without one, length below
                // becomes negative and Substring throws.
                var endOfErrorData = responseXml.IndexOf("</ErrorData>", indexOfErrorData, StringComparison.Ordinal);
                var length = endOfErrorData - indexOfErrorData;
                // Takes the content minus its last character before the first parse attempt.
                var trimmedErrorMessage = responseXml.Substring(indexOfErrorData, length - 1);
                var correctedXmlFound = false;
                do
                {
                    correctedXml = $"<ErrorData>{trimmedErrorMessage}</ErrorData>";
                    try
                    {
                        XElement.Parse(correctedXml);
                        correctedXmlFound = true;
                    }
                    catch
                    {
                        trimmedErrorMessage = trimmedErrorMessage.Substring(0, trimmedErrorMessage.Length - 1);
                    }
                }
                while (!correctedXmlFound);

                // Rebuilds the response from the text up to the content start, the trimmed
                // content, and everything from the closing tag onward, so only the content
                // changes.
                correctedXml = responseXml.Substring(0, indexOfErrorData) + trimmedErrorMessage + responseXml.Substring(endOfErrorData);
            }

            return correctedXml;
        }

        /// <summary>
        /// Writes a debug entry at the start of each public operation, including the connection
        /// settings' JsonSettings and the terminal id. connectionProperties must not be null,
        /// because JsonSettings is read without a null check.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            _drameMexLogger?.LogDebug($"Beginning logic for {methodName}: " +
                $"\n Merchant Account Type: {merchantAccountType}" +
                $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                $"\n Gift Transaction Info: {transactionInfo.TerminalId}", transactionInfo?.TerminalTransactionNumber);
        }
    }
}
