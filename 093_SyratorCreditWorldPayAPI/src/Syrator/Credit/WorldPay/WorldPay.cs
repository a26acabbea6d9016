/*
 * Adapts the WorldPay gateway to the IProcessCreditCards contract. Each remote operation follows
 * the same order: log the call and cast the connection properties to WorldPayConnectionProperties.
 * It then builds a typed request, logs it, posts its string form and wraps the reply in the
 * matching response type. After logging the reply, it lets CheckResponse throw on errors or
 * declines, and only then copies results into the CreditCardTransactionInfo. That object carries
 * state between calls: PreAuth stores the gateway OrderId in RecordNumber, and PreAuthCapture and
 * CancelAuthorization send it back. Adjust, the batch methods and the void methods make no gateway
 * call and return true.
 */
using Syrator.Payment.WorldPay;
using Syrator.Payment.WorldPay.Logger;
using Syrator.Credit.WorldPay.API;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using WorldPayConnectionProperties = Syrator.Payment.WorldPay.WorldPayConnectionProperties;

namespace Syrator.Credit.WorldPay
{
    public class WorldPay : Syrator.Payment.WorldPay.LynkAPIBase, IProcessCreditCards
    {
        #region Properties

        /// <summary>
        /// Wraps the base Logger and provides the request, response and transaction-tagged log
        /// calls used below; it is set once in the constructor.
        /// </summary>
        private WorldPayLogger _logger;

        public bool AreVoiceApprovalsSupported
        {
            // True because ForceCapture posts a caller-supplied approval code as a force-settle.
            get { return true; }
        }

        /// <summary>
        /// Matches Adjust, which sends nothing to the gateway.
        /// </summary>
        public bool CanAdjustBaseAmount => false;

        /// <summary>
        /// Indicates if PreAuth is supported.
        /// </summary>
        public bool IsPreAuthSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if Sale is supported.
        /// </summary>
        public bool IsSaleSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates if VoidRefund is supported.
        /// </summary>
        public bool IsVoidRefundSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Matches the request classes, which reject track 1 without track 2.
        /// </summary>
        public bool IsTrack2Required => true;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Creates a new instance of WorldPay class.
        /// </summary>
        public WorldPay(ILoggerFactory loggerFactory)
        {
            // A null factory falls back to NullLogger, so the later log calls still have a target.
            Logger = loggerFactory?.CreateLogger<WorldPay>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<WorldPay>();

            _logger = new WorldPayLogger(Logger, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adjust a credit transaction.
        /// </summary>
        public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            // Only logs. The cast below still throws InvalidCastException for any other connection
            // type, even though nothing is posted.
            LogMethodInfo(nameof(Adjust), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;

            // This method does not contain logic

            return true;
        }

        public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
        {
            // No batch is closed at the gateway, so the control number is always empty.
            controlNumber = string.Empty;

            // connectionProperties must be non-null because JsonSettings is read unconditionally;
            // a null transactionInfo logs under id 0.
            _logger?.LogInformation("No logic required for BatchClose: " +
                                                 $"\n Merchant Account Type: {merchantAccountType}" +
                                                 $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                                                 $"\n Credit Transaction Info: {transactionInfo?.TerminalId}",
                                                 transactionInfo?.TerminalTransactionNumber ?? 0);
            return true;
        }

        public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
        {
            // Every count and total is zero and the batch number is empty, since nothing is
            // fetched from the gateway.
            summary = new BatchSummary()
            {
                BatchNumber = string.Empty,
                BatchItemCount = 0,
                NetBatchTotal = 0.0m,
                CreditPurchaseCount = 0,
                CreditPurchaseAmount = 0.0m,
                CreditReturnCount = 0,
                CreditReturnAmount = 0.0m,
                DebitPurchaseCount = 0,
                DebitPurchaseAmount = 0.0m,
                DebitReturnCount = 0,
                DebitReturnAmount = 0.0m
            };

            _logger?.LogInformation("No logic required for BatchSummary: " +
                                                 $"\n Merchant Account Type: {merchantAccountType}" +
                                                 $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                                                 $"\n Credit Transaction Info: {transactionInfo?.TerminalId}",
                                                 transactionInfo?.TerminalTransactionNumber ?? 0);
            return true;
        }

        /// <summary>
        /// Cancels a PreAuth transaction.
        /// </summary>
        public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(CancelAuthorization), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            // TerminalTransactionNumber is read directly, so transactionInfo must be non-null here
            // even though LogMethodInfo accepts null.
            var transactionId = transactionInfo.TerminalTransactionNumber;

            // Amount 0 is posted as "0.00". OrderId comes from the RecordNumber that PreAuth
            // stored, so the authorization must have succeeded first.
            var request = new CancelAuthorizationRequest
            {
                Amount = 0.0m,
                ApplicationType = "LF",
                MerchantId = communicationProperties.MerchantId,
                OrderId = transactionInfo.RecordNumber,
                ServiceType = "Cancel",
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties)
            };

            _logger?.LogRequest(request, transactionId);

            // The string Post returns is handed to the response constructor, which backs the typed
            // field lookups.
            var response = new CancelAuthorizationResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            // Throws on an error or decline, so reaching the return means the gateway reported
            // success or a status CheckResponse lets through.
            CheckResponse(ApiRequest.CancelAuthorization, response, true);

            return true;
        }

        public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, List<CreditCardTransactionInfo> transactions)
        {
            // Always throws; this class has no bulk capture request.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps a reply status to an exception, with isCredit choosing between CreditCardException
        /// and GiftCardException. Error always throws. Decline also throws, and ERROR_ORDER_SETTLED
        /// on a credit call raises AlreadySettledException, giving callers a distinct type for an
        /// order that is already settled. Success and any unlisted status return normally. Every
        /// call in this class passes isCredit true.
        /// </summary>
        private void CheckResponse(ApiRequest request, ResponseBase response, bool isCredit)
        {
            switch (response.TransactionStatus)
            {
                case TransactionStatus.Error:
                    if (isCredit)
                        throw new CreditCardException(response.ErrorMessage);
                    else
                        throw new GiftCardException(response.ErrorMessage);
                case TransactionStatus.Decline:
                    switch (response.ErrorCode)
                    {
                        // These four decline codes raise the same exceptions as the default branch
                        // below.
                        case "ERROR_AUTH_DECLINED":
                        case "ERROR_SETTLE_DECLINED":
                        case "ERROR_CREDIT_DECLINED":
                        case "ERROR_GIFTTX_DECLINED":
                            if (isCredit)
                                throw new CreditCardException(response.ErrorMessage);
                            else
                                throw new GiftCardException(response.ErrorMessage);
                        case "ERROR_ORDER_SETTLED":
                            if (isCredit)
                                throw new AlreadySettledException(response.ErrorMessage);
                            else
                                throw new GiftCardException(response.ErrorMessage);
                        default:
                            if (isCredit)
                                throw new CreditCardException(response.ErrorMessage);
                            else
                                throw new GiftCardException(response.ErrorMessage);
                    }
                case TransactionStatus.Success:
                default:
                    break;
            }
        }

        public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(ForceCapture), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            // transactionInfo, card, card.Number and address must all be non-null, since each is
            // dereferenced while the request is built.
            var transactionId = transactionInfo.TerminalTransactionNumber;

            // Both tracks and the keyed number are set, and ForceSettleRequest decides which one
            // is sent, taking track data first. Spaces are stripped from the number, so "1234
            // 5678" becomes "12345678".
            var request = new ForceSettleRequest()
            {
                Amount = amount,
                ApplicationType = "LF",
                ApprovalCode = voiceAuthCode,
                CardNumber = card.Number.Replace(" ", ""),
                City = address.City,
                Country = address.Country,
                EntryMode = "0",
                ExpirationDate = card.Expiration,
                MerchantId = communicationProperties.MerchantId,
                ServiceType = "ForceSettle",
                Signature = "1",
                State = address.State,
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                StreetAddress = address.StreetAddress,
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties),
                Track1Data = card.Track1,
                Track2Data = card.Track2,
                ZIP = address.ZipCode
            };

            _logger?.LogRequest(request, transactionId);

            var response = new ForceSettleResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            // Only after a successful check is the transaction marked settled and given the new
            // OrderId; a throw leaves transactionInfo untouched.
            CheckResponse(ApiRequest.ForceSettle, response, true);

            transactionInfo.IsSettled = true;
            transactionInfo.RecordNumber = response.OrderId;

            return true;
        }

        /// <summary>
        /// Indicates if this processor supports a particular option.
        /// </summary>
        public bool HasOption(CreditProcessorOptions option)
        {
            // Logs under transaction id 0 because no transaction is involved.
            _logger?.LogDebug("Beginning logic for HasOption" +
                                                $"\nOption: {option}", 0);

            // Only these two options are reported as supported, and every other option yields
            // false.
            switch (option)
            {
                case CreditProcessorOptions.UpdateMultiTranTransactions:
                    return true;
                case CreditProcessorOptions.CapturePartialApprovals:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Executes a PreAuth transaction.
        /// </summary>
        public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo(nameof(PreAuth), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            var transactionId = transactionInfo.TerminalTransactionNumber;

            // The posted Amount is authAmount, not purchaseAmount. PartialAuthSupport is sent as
            // "1", and the reply's PartialAuthIndicator is checked below.
            var request = new AuthorizationRequest
            {
                Amount = authAmount,
                ApplicationType = "LF",
                CardNumber = card.Number.Replace(" ", ""),
                City = address.City,
                Country = address.Country,
                CVV2 = cvvData,
                EntryMode = "0",
                ExpirationDate = card.Expiration,
                MerchantId = communicationProperties.MerchantId,
                PartialAuthSupport = "1",
                ServiceType = "Authorize",
                Signature = "1",
                State = address.State,
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                StreetAddress = address.StreetAddress,
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties),
                Track1Data = card.Track1,
                Track2Data = card.Track2,
                ZIP = address.ZipCode
            };

            _logger?.LogRequest(request, transactionId);

            var response = new AuthorizationResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            // A decline or error throws here, before any field of transactionInfo is written.
            CheckResponse(ApiRequest.Authorize, response, true);

            transactionInfo.AuthorizationCode = response.ApprovalCode;
            transactionInfo.Balance = response.Balance;
            transactionInfo.IsBalanceValid = response.IsBalanceValid;
            // RecordNumber keeps the gateway OrderId, which PreAuthCapture and CancelAuthorization
            // send back to identify this authorization.
            transactionInfo.RecordNumber = response.OrderId;

            // On a partial approval the gateway's AuthAmount is reported: requesting 100.00 and
            // getting AuthAmount 60.00 with indicator "1" yields approvedAmount 60.00. Any other
            // indicator reports the requested authAmount unchanged.
            if (response.PartialAuthIndicator == "1")
            {
                approvedAmount = response.AuthAmount;
            }
            else
            {
                approvedAmount = authAmount;
            }

            // AVS and CVV results are set to fixed values here rather than taken from the reply.
            transactionInfo.AvsResult = AvsResult.NotChecked;
            transactionInfo.CvvResult = CvvResult.None;

            return true;
        }

        /// <summary>
        /// Executes a PreAuthCapture transaction.
        /// </summary>
        public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(PreAuthCapture), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            var transactionId = transactionInfo.TerminalTransactionNumber;

            // The settled amount includes the tip, which is also sent on its own: authAmount 50.00
            // and tip 7.50 post Amount 57.50 and TipAmount 7.50. OrderId must be the RecordNumber
            // that PreAuth stored.
            var request = new SettlementRequest
            {
                Amount = authAmount + tip,
                ApplicationType = "LF",
                MerchantId = communicationProperties.MerchantId,
                OrderId = transactionInfo.RecordNumber,
                ServiceType = "Settle",
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties),
                TipAmount = tip
            };

            _logger?.LogRequest(request, transactionId);

            var response = new SettlementResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            CheckResponse(ApiRequest.Settle, response, true);

            // RecordNumber and ReferenceNumber both take the settle reply's OrderId, replacing the
            // value from PreAuth.
            transactionInfo.RecordNumber = response.OrderId;
            transactionInfo.ReferenceNumber = response.OrderId;
            transactionInfo.IsSettled = true;

            return true;
        }

        /// <summary>
        /// Executes a Refund transaction.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            var transactionId = transactionInfo.TerminalTransactionNumber;

            // Math.Abs lets callers pass a refund as negative, so -20.00 is posted as 20.00.
            // Refunds send no address or CVV.
            var request = new RefundRequest
            {
                Amount = Math.Abs(amount),
                ApplicationType = "LF",
                CardNumber = card.Number.Replace(" ", ""),
                EntryMode = "0",
                ExpirationDate = card.Expiration,
                MerchantId = communicationProperties.MerchantId,
                ServiceType = "Credit", // Not a typo, it is "Credit", which is what they call it back
                Signature = "1",
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties),
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            _logger?.LogRequest(request, transactionId);

            var response = new RefundResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            CheckResponse(ApiRequest.Refund, response, true);

            // The refund counts as settled as soon as the gateway accepts it.
            transactionInfo.IsSettled = true;
            transactionInfo.RecordNumber = response.OrderId;

            return true;
        }

        /// <summary>
        /// Executes a Sale transaction.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
            var communicationProperties = (WorldPayConnectionProperties)connectionProperties;
            var transactionId = transactionInfo.TerminalTransactionNumber;
            // Starts at zero and is overwritten after a successful reply.
            approvedAmount = 0.0m;

            // Uses the same card and address fields as PreAuth, but with ServiceType "Sale" and
            // the sale amount.
            var request = new SaleRequest
            {
                Amount = amount,
                ApplicationType = "LF",
                CardNumber = card.Number.Replace(" ", ""),
                City = address.City,
                Country = address.Country,
                CVV2 = cvvData,
                EntryMode = "0",
                ExpirationDate = card.Expiration,
                MerchantId = communicationProperties.MerchantId,
                PartialAuthSupport = "1",
                ServiceType = "Sale",
                Signature = "1",
                State = address.State,
                StoreId = GetStoreId(merchantAccountType, communicationProperties),
                StreetAddress = address.StreetAddress,
                TerminalId = GetTerminalId(merchantAccountType, communicationProperties),
                Track1Data = card.Track1,
                Track2Data = card.Track2,
                ZIP = address.ZipCode
            };

            _logger?.LogRequest(request, transactionId);

            var response = new SaleResponse(Post(request.ToString(), communicationProperties));

            _logger?.LogResponse(response, transactionId);

            // Throws before the transaction is touched if the sale failed.
            CheckResponse(ApiRequest.Sale, response, true);

            transactionInfo.AuthorizationCode = response.ApprovalCode;
            transactionInfo.Balance = response.Balance;
            transactionInfo.IsBalanceValid = response.IsBalanceValid;
            // Unlike PreAuth, a sale is marked settled immediately.
            transactionInfo.IsSettled = true;
            transactionInfo.RecordNumber = response.OrderId;

            // A partial approval reports the gateway's AuthAmount; otherwise the requested amount
            // is reported.
            if (response.PartialAuthIndicator == "1")
            {
                approvedAmount = response.AuthAmount;
            }
            else
            {
                approvedAmount = amount;
            }

            transactionInfo.AvsResult = AvsResult.NotChecked;
            transactionInfo.CvvResult = CvvResult.None;

            return true;
        }

        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            // Only logs and reports success; no void request is sent to the gateway.
            LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);
            return true;
        }

        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            // Like VoidRefund, nothing is posted and true is returned.
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);
            return true;
        }

        // Helper Method to Avoid Noise
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo)
        {
            // Logs at debug level. JsonSettings is read without a null check, so
            // connectionProperties must be non-null, while a null transactionInfo logs under id 0.
            _logger?.LogDebug($"Beginning logic for {methodName}: " +
                                         $"\n Merchant Account Type: {merchantAccountType}" +
                                         $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                                         $"\n Credit Transaction Info: {transactionInfo?.TerminalId}",
                                         transactionInfo?.TerminalTransactionNumber ?? 0);
        }
        #endregion

    }
}
