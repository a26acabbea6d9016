/*
 * Carries out gift-card operations against the payment gateway for the IProcessGiftCards contract.
 * Each posting operation builds a GiftRequest subtype from the card and the
 * WorldPayConnectionProperties, logs it with the terminal transaction number, posts its string
 * form through the base Post, and parses the reply text into the matching response type, which is
 * logged too. CheckResponse then throws a GiftCardException on a timed-out or error status, so
 * results are copied into transactionInfo only from an accepted reply. Most operations clear those
 * transactionInfo fields before posting, and each posting operation that returns at all returns
 * true, so outcomes reach the caller through transactionInfo and out parameters rather than the
 * return value.
 */
using System;

using Syrator.Credit;
using Syrator.Payment.WorldPay;
using Syrator.Payment.WorldPay.Logger;
using Syrator.Gift.WorldPay.API;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Gift.WorldPay
{
    /// <summary>
    /// Post, Logger, GetStoreId and GetTerminalId, used below, come from the base class.
    /// </summary>
    public class WorldPay : LynkAPIBase, IProcessGiftCards
    {
        /// <summary>
        /// Request and response logger built on Logger; created once in the constructor and shared
        /// by every operation.
        /// </summary>
        private WorldPayLogger _worldPayLogger;

        public WorldPay(ILoggerFactory loggerFactory) : base()
        {
            // A null factory falls back to NullLogger, so Logger and the wrapper built from it are
            // always set after construction.
            this.Logger = loggerFactory?.CreateLogger<WorldPay>() ?? new NullLogger<WorldPay>();
            this._worldPayLogger = new WorldPayLogger(this.Logger, false);
        }

        /// <summary>
        /// Posts a GiftBalance inquiry with Amount 0 and stores the returned balance. Unlike the
        /// other operations it clears nothing first, so a throw leaves transactionInfo.Balance as
        /// it was.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);
            // A hard cast: any ConnectionProperties that isn't a WorldPayConnectionProperties
            // throws InvalidCastException before anything is sent.
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            // The terminal transaction number tags both the request and the response log entries
            // so the two can be paired.
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // Both tracks are passed along with the keyed number; GiftRequest sends the number and
            // expiration only when both tracks are null or empty.
            var request = new BalanceInquiryRequest
            {
                Amount = 0.0M,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                ServiceType = "GiftBalance",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };
            _worldPayLogger?.LogRequest(request, tNumber);
            // Post returns the raw reply text synchronously, and the response constructor takes
            // that text as its data.
            var response = new BalanceInquiryResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // Throws on a timed-out or error status, so the balance below comes only from an
            // accepted reply; an unparsable balance still becomes 0.
            CheckResponse(ApiRequest.BalanceInquiry, response, false);

            transactionInfo.Balance = response.Balance;

            return true;
        }

        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            throw new System.NotSupportedException();
        }

        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Turns a failed reply into an exception and returns normally for any other status.
        /// isCredit picks CreditCardException over GiftCardException; every call in this class
        /// passes false.
        /// </summary>
        private void CheckResponse(ApiRequest request, ResponseBase response, bool isCredit)
        {
            switch (response.TransactionStatus)
            {
                case TransactionStatus.TimedOut:
                    if (isCredit)
                        throw new CreditCardException(response.ErrorMessage);
                    else
                        throw new GiftCardException(response.ErrorMessage);
                // With an Error status, every ErrorCode, the four declined codes included, throws
                // the same exception type carrying the gateway's ErrorMessage.
                case TransactionStatus.Error:
                    switch (response.ErrorCode)
                    {
                        case "ERROR_AUTH_DECLINED":
                        case "ERROR_SETTLE_DECLINED":
                        case "ERROR_CREDIT_DECLINED":
                        case "ERROR_GIFTTX_DECLINED":
                            if (isCredit)
                                throw new CreditCardException(response.ErrorMessage);
                            else
                                throw new GiftCardException(response.ErrorMessage);
                        default:
                            if (isCredit)
                                throw new CreditCardException(response.ErrorMessage);
                            else
                                throw new GiftCardException(response.ErrorMessage);
                    }
            }
        }

        /// <summary>
        /// Expiration for keyed entry: the card's own value when set, otherwise a fixed fallback
        /// string, so the field is never empty.
        /// </summary>
        private string GetExpiration(IGiftCard card)
        {
            if (!String.IsNullOrEmpty(card.Expiration))
                return card.Expiration;
            else
                return "12/99";
        }

        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Only RequiresCvv reports true; every other option reports false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            switch (option)
            {
                case GiftProcessorOptions.RequiresCvv:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Activates a card for purchaseAmount by posting GiftActivation, then stores the approval
        /// code and order id.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            // Logged inline at information level, whereas the other operations log through
            // LogMethodInfo at debug level.
            _worldPayLogger?.LogInformation("Beginning logic for Issue: " +
                                            $"\n Merchant Account Type: {merchantAccountType}" +
                                            "\n ConnectionProperty: " + connectionProperties.JsonSettings +
                                            $"\n Gift Transaction Info: {transactionInfo?.TerminalId}",
                                            transactionInfo?.TerminalTransactionNumber);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // Cleared before the post so that if Post or CheckResponse throws, the caller sees
            // empty values rather than ones left over from an earlier transaction.
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;

            // Same field set as the balance inquiry, but with GiftActivation and the purchase
            // amount.
            var request = new ActivationRequest
            {
                Amount = purchaseAmount,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                ServiceType = "GiftActivation",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new ActivationResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // A throw here skips every assignment below.
            CheckResponse(ApiRequest.Activation, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;
            // The order id becomes ReferenceNumber, which VoidSale reads as the OrderId of the
            // transaction to void.
            transactionInfo.ReferenceNumber = response.OrderId;
            transactionInfo.MaskedCardNumber = card.Number;

            return true;
        }

        /// <summary>
        /// Redeems purchaseAmount from the card with partial approval allowed, reporting the
        /// approved amount through authorizedAmount and the remaining balance through
        /// transactionInfo.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // Every output, the out parameter included, is reset before posting, so a throw leaves
            // no value from an earlier call.
            transactionInfo.AuthorizationCode = string.Empty;
            authorizedAmount = 0.0M;
            transactionInfo.Balance = 0.0M;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.ReferenceNumber = string.Empty;

            // Setting PartialAuthSupport to true makes GiftRedeemRequest add a PartialAuthSupport
            // pair set to "1".
            var request = new GiftRedeemRequest
            {
                Amount = purchaseAmount,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                PartialAuthSupport = true,
                ServiceType = "GiftRedeem",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new GiftRedeemResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // A declined or timed-out redeem throws here, leaving the outputs at their cleared
            // values.
            CheckResponse(ApiRequest.GiftRedeem, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;
            // Taken from the reply, or 0 when the value doesn't parse.
            transactionInfo.Balance = response.Balance;
            transactionInfo.MaskedCardNumber = card.Number;
            // This is the order id VoidSale needs later to void this redeem.
            transactionInfo.ReferenceNumber = response.OrderId;

            // Only an indicator of exactly "1" uses the reply's AuthAmount. For example, a 50.00
            // sale whose reply has indicator "1" and AuthAmount "30.00" reports 30.00, and an
            // unparsable AuthAmount reports 0. Any other indicator, empty included, reports the
            // full 50.00.
            if (response.PartialAuthIndicator == "1")
            {
                authorizedAmount = response.AuthAmount;
            }
            else
            {
                authorizedAmount = purchaseAmount;
            }

            return true;
        }

        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
            var tNumber = transactionInfo.TerminalTransactionNumber;

            authorizedAmount = 0.0M;
            transactionInfo.Balance = 0.0M;
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount to the card by posting GiftAddValue, then stores the approval code
        /// and order id in the same way as Issue.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // Cleared first, so a failed post leaves these fields empty.
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;

            var request = new AddValueRequest
            {
                Amount = purchaseAmount,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                ServiceType = "GiftAddValue",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new AddValueResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // A throw here skips the copy-back below.
            CheckResponse(ApiRequest.AddValue, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;
            // As in Issue, the order id is kept as ReferenceNumber for a later VoidSale.
            transactionInfo.ReferenceNumber = response.OrderId;
            transactionInfo.MaskedCardNumber = card.Number;

            return true;
        }

        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Voids an activation by posting GiftVoid with the card data and purchaseAmount. Only
        /// AuthorizationCode is reset and then replaced; the other transactionInfo fields are left
        /// as they were.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidIssue), merchantAccountType, connectionProperties, transactionInfo);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // Reset first so a failed void leaves no earlier approval code behind.
            transactionInfo.AuthorizationCode = string.Empty;

            var request = new GiftVoidRequest
            {
                Amount = purchaseAmount,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                ServiceType = "GiftVoid",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new GiftVoidResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // Only the approval code is copied back from the void reply.
            CheckResponse(ApiRequest.GiftVoid, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;

            return true;
        }

        /// <summary>
        /// Delegates to VoidSale, so a refund is voided through GiftVoidSale using
        /// transactionInfo.ReferenceNumber; purchaseAmount is passed on, but VoidSale doesn't send
        /// it.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            return VoidSale(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Voids an add-value with the same GiftVoid request as VoidIssue: card data plus
        /// purchaseAmount, with only AuthorizationCode updated.
        /// </summary>
        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidReload), merchantAccountType, connectionProperties, transactionInfo);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            transactionInfo.AuthorizationCode = string.Empty;

            var request = new GiftVoidRequest
            {
                Amount = purchaseAmount,
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                ServiceType = "GiftVoid",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new GiftVoidResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // Checked under the GiftVoid request kind, like VoidIssue.
            CheckResponse(ApiRequest.GiftVoid, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;

            return true;
        }

        /// <summary>
        /// Voids a sale by its order id, taken from transactionInfo.ReferenceNumber as set by Sale,
        /// so the transactionInfo passed in must carry that number. It reuses GiftVoidRequest with
        /// ServiceType GiftVoidSale. Amount is left at its default, so it is sent as "0.00" and
        /// purchaseAmount is not sent.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);
            var wpConnectionProps = (WorldPayConnectionProperties)connectionProperties;
            var tNumber = transactionInfo.TerminalTransactionNumber;

            // ReferenceNumber must stay intact here, since the request below reads it as OrderId.
            transactionInfo.AuthorizationCode = string.Empty;

            var request = new GiftVoidRequest
            {
                ApplicationType = "LF",
                CardNumber = card.Number,
                EntryMode = "0",
                ExpirationDate = GetExpiration(card),
                MerchantId = wpConnectionProps.MerchantId,
                OrderId = transactionInfo.ReferenceNumber,
                ServiceType = "GiftVoidSale",
                Signature = "1",
                StoreId = this.GetStoreId(merchantAccountType, wpConnectionProps),
                TerminalId = this.GetTerminalId(merchantAccountType, wpConnectionProps),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _worldPayLogger?.LogRequest(request, tNumber);
            var response = new GiftVoidResponse(this.Post(request.ToString(), wpConnectionProps));
            _worldPayLogger?.LogResponse(response, tNumber);
            // Checked as GiftVoidSale; only the approval code is copied back.
            CheckResponse(ApiRequest.GiftVoidSale, response, false);

            transactionInfo.AuthorizationCode = response.ApprovalCode;

            return true;
        }

        /// <summary>
        /// Shared debug-level entry log for every operation that logs on entry except Issue. It
        /// reads transactionInfo.TerminalId directly, so transactionInfo must not be null.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            if (_worldPayLogger == null)
            {
                return;
            }
            _worldPayLogger.LogDebug(
                $"Beginning logic for {methodName}: " +
                $"\n Merchant Account Type: {merchantAccountType}" +
                "\n ConnectionProperty: " + connectionProperties.JsonSettings +
                $"\n Gift Transaction Info: {transactionInfo.TerminalId}",
                transactionInfo?.TerminalTransactionNumber ?? 0
                );
        }
    }
}
