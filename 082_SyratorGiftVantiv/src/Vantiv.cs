/*
 * Implements a gift-card processor that turns each card operation into a fixed-format Vantiv
 * request, posts it, and copies the approved fields back onto the caller's
 * GiftCardTransactionInfo. Balance, Issue, Sale, Refund and Reload build a request from the card,
 * the amount and the base-class helpers, then run the same sequence: log the request, Post,
 * CheckResponse, drop the 25-character header, parse the body and log the parsed response. Issue,
 * Sale, Refund and Reload also hand Post a delegate that sends a reversal of the same request. The
 * four void methods share VoidInternal, which rebuilds a reversal from the reference and masked
 * card number an earlier operation stored on the transaction info.
 */
using Syrator.Credit;
using Syrator.Gift.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;
using Syrator.Payment.Vantiv.Vantiv610;
using Syrator.Payment.Vantiv.Vantiv610.Logger;
using Syrator.Payment.Vantiv.Vantiv610.Request.GroupData;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Gift.Vantiv
{
    /// <summary>
    /// Plugs the Vantiv 610 base (posting, id and lane helpers) into the IProcessGiftCards
    /// contract; cash-out, custom display and card-number translation are not offered and throw
    /// NotSupportedException.
    /// </summary>
    public class Vantiv : Vantiv610Base, IProcessGiftCards
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so the null-conditional calls on it
        /// only guard against a null logger.
        /// </summary>
        private IVantivLogger _vantivLogger;

        /// <summary>
        /// A null factory still yields a working instance, because logging then goes to a
        /// NullLogger.
        /// </summary>
        public Vantiv(ILoggerFactory loggerFactory)
            : base(false)
        {
            // Logger is a member of the base class; it is assigned before _vantivLogger is built
            // because VantivLogger wraps it.
            Logger = loggerFactory != null ? loggerFactory.CreateLogger<Vantiv>() : new Microsoft.Extensions.Logging.Abstractions.NullLogger<Vantiv>();
            _vantivLogger = new VantivLogger(Logger, false);
        }

        /// <summary>
        /// Returns true once the balance is parsed; a declined or malformed reply surfaces as an
        /// exception from CheckResponse rather than a false return.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);

            // Only used to tag log entries; the Stan sent on the wire comes from GetStan instead.
            var stan = transactionInfo.TerminalTransactionNumber;

            // A direct cast, so passing any other ConnectionProperties subtype throws
            // InvalidCastException before anything is sent.
            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;

            // Cleared first so that, if Post or CheckResponse throws, the caller is left with 0
            // rather than a balance from an earlier call.
            transactionInfo.Balance = 0.0M;

            // An inquiry moves no money, so Amount is sent as zero; every other field is filled
            // the same way as in the financial requests below.
            var request = new GiftCardBalanceInquiry
            {
                Amount = 0.0M,
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                CardNumber = card.Number,
                ClerkNumber = transactionInfo.EmployeeId,
                Cvv2AndSecurityCode = new GiftCardCvv2AndSecurityCode(transactionInfo.Cvv, transactionInfo.SecurityCode),
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                MerchantReferenceData = new MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            // Logged before posting so the outgoing request is recorded even when the post or the
            // parse fails.
            _vantivLogger?.LogRequest(request, stan);

            // No reversal delegate is passed here, unlike the money-moving operations, since an
            // inquiry has nothing to undo.
            var data = Post(request.ToString(), vantivConnectionProperties);

            // Must run before the Substring below: it validates that the reply is at least 25
            // characters long with a numeric header field, and logs the raw text when it is not.
            CheckResponse(data);

            // Skips the header that CheckResponse checked: 3 characters at 0, a 3-digit number at
            // 7 and 15 characters at 10, ending at offset 25.
            data = data.Substring(25);

            var response = new BalanceInquiryApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            // The parsed Amount of the inquiry reply is what the caller receives as the card
            // balance.
            transactionInfo.Balance = response.Amount;

            return true;
        }

        /// <summary>
        /// Callers must test for support before calling; this processor rejects every cash-out.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            throw new NotSupportedException();
        }

        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the reply header and turns an error reply into a GiftCardException; it returns
        /// normally only when the body's bitmap type is neither "62" nor "99".
        /// </summary>
        private void CheckResponse(string response)
        {
            try
            {
                // The discarded values exist only to force the checks: a reply shorter than 25
                // characters makes Substring throw ArgumentOutOfRangeException, and non-digits at
                // offsets 7 to 9 make int.Parse throw FormatException.
                var _ = response.Substring(0, 3);
                var __ = int.Parse(response.Substring(7, 3));
                var ___ = response.Substring(10, 15);

                // The body after the 25-character header is read as an error record first,
                // whatever the reply type, just to read its bitmap type.
                var error = new GiftCardError(response.Substring(25));
                // Example: a body whose bitmap type is "62" throws with the reply's error text, so
                // the caller never reaches the approval parsing.
                if (error.BitMapType == "62" || error.BitMapType == "99")
                {
                    throw new GiftCardException(error.ErrorText);
                }
            }
            catch (GiftCardException ex)
            {
                // Both catch blocks log the full raw reply and rethrow the same exception, so
                // callers see the original type and stack.
                _vantivLogger?.LogError($"GiftCardException:\nRaw Response: {response}", 0, ex);
                throw;
            }
            catch (Exception ex)
            {
                _vantivLogger?.LogError($"Failed to do logic in {nameof(CheckResponse)}\nRaw Response: {response}", 0, ex);
                throw;
            }
        }

        /// <summary>
        /// Card numbers are sent as given; translation is not offered.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports what this processor supports: CVV may be ignored and partial authorizations are
        /// handled, which is why Sale passes back the approved amount from the reply rather than
        /// the requested one.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            switch (option)
            {
                case GiftProcessorOptions.IgnoreCvv:
                    return true;

                case GiftProcessorOptions.HandlesPartialAuthorizations:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Activates a card for purchaseAmount and stores the authorization code, masked number and
        /// retrieval reference; the last two are what VoidIssue later relies on.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            // Unlike the other operations, this entry is written at information level and not
            // through LogMethodInfo's debug level.
            _vantivLogger?.LogInformation($"Beginning logic for {nameof(Issue)}: " +
$"\n Merchant Account Type: {merchantAccountType}" +
$"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
$"\n Credit Transaction Info: {transactionInfo.TerminalId}"
, transactionInfo?.TerminalTransactionNumber ?? 0);

            var stan = transactionInfo.TerminalTransactionNumber;

            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;

            // Cleared up front so a failed activation cannot leave values from an earlier
            // transaction that a later void would reuse.
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            var request = new GiftCardActivation
            {
                Amount = purchaseAmount,
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                CardNumber = card.Number,
                ClerkNumber = transactionInfo.EmployeeId,
                Cvv2AndSecurityCode = new GiftCardCvv2AndSecurityCode(transactionInfo.Cvv, transactionInfo.SecurityCode),
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                MerchantReferenceData = new MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            // Captures this exact request so a reversal can reuse its Stan, ids and timestamp; it
            // is only built here and handed to Post.
            Action action = () => TimeoutReverse(request, vantivConnectionProperties);

            _vantivLogger?.LogRequest(request, stan);

            // The delegate is passed as Post's third argument; this method never calls it
            // directly.
            var data = Post(request.ToString(), vantivConnectionProperties, action);

            CheckResponse(data);

            // Same 25-character header skip as in Balance, safe only because CheckResponse has
            // already confirmed the length.
            data = data.Substring(25);
            var response = new GiftCardApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            transactionInfo.AuthorizationCode = response.AuthorizationIdentificationResponse;
            // The masked number is derived from the card here rather than taken from the reply,
            // and VoidInternal later reads it back.
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Redeems purchaseAmount from the card; authorizedAmount is the amount the processor
        /// approved and, with partial approval, may be less than requested.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);

            var stan = transactionInfo.TerminalTransactionNumber;

            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;

            // All outputs are reset before the request so an exception leaves zeros and empty
            // strings rather than stale values.
            transactionInfo.AuthorizationCode = string.Empty;
            authorizedAmount = 0.0M;
            transactionInfo.Balance = 0.0M;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            var request = new GiftCardPurchase
            {
                Amount = purchaseAmount,
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                CardNumber = card.Number,
                ClerkNumber = transactionInfo.EmployeeId,
                Cvv2AndSecurityCode = new GiftCardCvv2AndSecurityCode(transactionInfo.Cvv, transactionInfo.SecurityCode),
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                MerchantReferenceData = new MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            // Same reversal delegate as Issue, built over the purchase request.
            Action action = () => TimeoutReverse(request, vantivConnectionProperties);

            _vantivLogger?.LogRequest(request, stan);

            var data = Post(request.ToString(), vantivConnectionProperties, action);

            CheckResponse(data);

            data = data.Substring(25);
            var response = new GiftCardApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            transactionInfo.AuthorizationCode = response.AuthorizationIdentificationResponse;
            // Taken from the reply, not from purchaseAmount: for example a 50.00 sale on a card
            // holding 30.00 can come back with 30.00 if the processor approves part of it.
            authorizedAmount = response.AuthorizedAmount;
            // The remaining card balance reported in the approval reply.
            transactionInfo.Balance = response.AvailableBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            // Set to NotVerified regardless of what CVV data was sent.
            transactionInfo.CvvResult = CvvResult.NotVerified;
            transactionInfo.ReferenceNumber = response.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Credits the card; the amount sent is made positive while authorizedAmount keeps the
        /// caller's sign.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);

            var stan = transactionInfo.TerminalTransactionNumber;

            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;

            transactionInfo.AuthorizationCode = string.Empty;
            authorizedAmount = 0.0M;
            transactionInfo.Balance = 0.0M;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            // Math.Abs lets callers pass a refund as a negative amount: -25.00 is sent as 25.00.
            var request = new GiftCardRefund
            {
                Amount = Math.Abs(purchaseAmount),
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                CardNumber = card.Number,
                ClerkNumber = transactionInfo.EmployeeId,
                Cvv2AndSecurityCode = new GiftCardCvv2AndSecurityCode(transactionInfo.Cvv, transactionInfo.SecurityCode),
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                MerchantReferenceData = new MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            Action action = () => TimeoutReverse(request, vantivConnectionProperties);

            _vantivLogger?.LogRequest(request, stan);

            var data = Post(request.ToString(), vantivConnectionProperties, action);

            CheckResponse(data);

            data = data.Substring(25);
            var response = new GiftCardApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            transactionInfo.AuthorizationCode = response.AuthorizationIdentificationResponse;
            // Echoes the input, so a call with -25.00 hands back -25.00 even though 25.00 was
            // sent; the reply's amount is not used.
            authorizedAmount = purchaseAmount;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount to an existing card; the flow and the fields it fills match Issue.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);

            var stan = transactionInfo.TerminalTransactionNumber;

            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            var request = new GiftCardReload
            {
                Amount = purchaseAmount,
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                CardNumber = card.Number,
                ClerkNumber = transactionInfo.EmployeeId,
                Cvv2AndSecurityCode = new GiftCardCvv2AndSecurityCode(transactionInfo.Cvv, transactionInfo.SecurityCode),
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                MerchantReferenceData = new MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            // Same reversal delegate as Issue, built over the reload request.
            Action action = () => TimeoutReverse(request, vantivConnectionProperties);

            _vantivLogger?.LogRequest(request, stan);

            var data = Post(request.ToString(), vantivConnectionProperties, action);

            CheckResponse(data);

            data = data.Substring(25);
            var response = new GiftCardApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            transactionInfo.AuthorizationCode = response.AuthorizationIdentificationResponse;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Sends a reversal that copies the identifying fields of the original request, including
        /// its Stan and LocalTransactionDateTime, so it refers to that same transaction; any
        /// request type passed by the four financial methods fits GiftCardFinancialRequest.
        /// </summary>
        private void TimeoutReverse(GiftCardFinancialRequest request, VantivConnectionProperties connectionProperties)
        {
            var reversalRequest = new GiftCardReversal
            {
                AccountNumber = request.CardNumber,
                BankId = request.BankId,
                ClerkNumber = request.ClerkNumber,
                LaneId = request.LaneId,
                LocalTransactionDateTime = request.LocalTransactionDateTime,
                MerchantId = request.MerchantId,
                OptionalProcessingIndicators = request.OptionalProcessingIndicators,
                Stan = request.Stan,
                TerminalId = request.TerminalId,
                TraceData = request.TraceData
            };

            // Logged without a stan argument, unlike the other request logs.
            _vantivLogger?.LogRequest(reversalRequest);

            // The reply is not run through CheckResponse or parsed, so an error reply to the
            // reversal does not throw; only a failure inside Post itself would.
            var data = Post(reversalRequest.ToString(), connectionProperties);

            // The raw reply is the only record of how the reversal ended.
            _vantivLogger?.LogRawResponse(data, nameof(TimeoutReverse));
        }

        /// <summary>
        /// Because CashOut is never supported, there is no cash-out to void.
        /// </summary>
        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared by all four void methods; it needs no card, because it rebuilds the account
        /// number and original reference from what Issue, Sale, Refund or Reload stored on
        /// transactionInfo, so it only works after one of those has filled MaskedCardNumber and
        /// ReferenceNumber.
        /// </summary>
        private bool VoidInternal(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            var stan = transactionInfo.TerminalTransactionNumber;

            var vantivConnectionProperties = (VantivConnectionProperties)connectionProperties;
            // Unlike TimeoutReverse, this reversal carries the original retrieval reference and a
            // fresh timestamp and Stan, because it is a new transaction pointing back at an
            // approved one.
            var request = new GiftCardReversal
            {
                AccountNumber = GetMaskedCardNumber(transactionInfo.MaskedCardNumber),
                BankId = GetBankId(merchantAccountType, vantivConnectionProperties),
                ClerkNumber = transactionInfo.EmployeeId,
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivConnectionProperties),
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                OriginalAuthorizationRetrievalReferenceNumber = new OriginalAuthorizationRetrievalReferenceNumber(transactionInfo.ReferenceNumber),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivConnectionProperties),
                TraceData = string.Empty
            };

            _vantivLogger?.LogRequest(request, stan);

            // No reversal delegate is passed, so a void that times out is not itself reversed
            // here.
            var data = Post(request.ToString(), vantivConnectionProperties);

            // A declined void throws from here, leaving transactionInfo unchanged.
            CheckResponse(data);

            data = data.Substring(25);
            var response = new GiftCardApproval(data);

            _vantivLogger?.LogResponse(response, stan);

            // Only the authorization code is replaced; the reference and masked number from the
            // original transaction stay as they were.
            transactionInfo.AuthorizationCode = response.AuthorizationIdentificationResponse;

            return true;
        }

        /// <summary>
        /// Each of the four void entry points only logs its own name and defers to VoidInternal, so
        /// they send identical reversals and differ only in the log entry.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidIssue), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
        }

        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
        }

        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidReload), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
        }

        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);

            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Writes a debug entry naming the operation, the merchant account type, the connection
        /// settings JSON and the terminal id, tagged with the terminal transaction number or 0.
        /// </summary>
        public void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            _vantivLogger?.LogDebug($"Beginning logic for {methodName}: " +
$"\n Merchant Account Type: {merchantAccountType}" +
$"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
$"\n Credit Transaction Info: {transactionInfo.TerminalId}"
, transactionInfo?.TerminalTransactionNumber ?? 0);
        }
    }
}
