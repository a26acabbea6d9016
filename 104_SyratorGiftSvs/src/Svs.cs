/*
 * Implements gift card operations (balance, issue, reload, sale, refund, cash out and voids)
 * against the SVS processor. Each public operation logs its inputs, casts the connection
 * properties to SvsConnectionProperties, validates the card number, builds a request message, and
 * sends it through MakeRequest. MakeRequest opens a fresh Connection for each attempt. What it
 * does on a communication failure depends on the operation: rethrow at once, retry, or send a
 * reversal and then rethrow. ProcessResponse turns any non-approval code into a GiftCardException
 * with a user message, and otherwise copies the transaction number, balance and masked card into
 * the caller's GiftCardTransactionInfo.
 */
using System;
using System.Threading;
using Syrator.Credit;
using Syrator.Gift.Svs.Data;
using Syrator.Gift.Svs.Messages;
using Syrator.Gift.Svs.Resources;
using Microsoft.Extensions.Logging;

namespace Syrator.Gift.Svs
{
    public class Svs : IProcessGiftCards
    {
        /// <summary>
        /// Total attempts, counting the first, for requests sent with
        /// CommunicationFailureAction.Retry.
        /// </summary>
        private const int RetryCount = 3;
        /// <summary>
        /// Milliseconds to wait between retry attempts. It blocks the calling thread.
        /// </summary>
        private const int RetryDelay = 30000;
        private readonly ILogger<Svs> _logger;

        public Svs(ILoggerFactory loggerFactory)
        {
            // With a null factory a NullLogger is used, so _logger is never null after
            // construction.
            _logger = loggerFactory?.CreateLogger<Svs>() ?? Microsoft.Extensions.Logging.Abstractions.NullLogger<Svs>.Instance;
        }

        /// <summary>
        /// Sent with CommunicationFailureAction.None, so a communication failure is rethrown
        /// without a retry or reversal. The request carries a time one second before the
        /// transaction's local time, while the transaction number comes from the unshifted time.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Balance", merchantAccountType, connectionProperties, transactionInfo);
            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            BalanceRequest request = new BalanceRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, transactionInfo.TerminalId, GetTransactionNumber(transactionInfo.TransactionLocalTime),
                transactionInfo.Country, transactionInfo.TransactionLocalTime.AddSeconds(-1));

            BalanceResponse response = MakeRequest<BalanceResponse>(request, svsConnectionProperties, CommunicationFailureAction.None);
            ProcessResponse(response, transactionInfo, card);
            // Repeats the balance assignment already made in ProcessResponse, using the same
            // response value.
            transactionInfo.Balance = response.Balance;
            return true;
        }

        /// <summary>
        /// Sent with CommunicationFailureAction.Reverse: if the exchange fails, a reversal of this
        /// request is sent before the failure is rethrown. cashedOutAmount is set only when the
        /// response is an approval, because ProcessResponse throws first otherwise.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            LogMethodInfo("CashOut", merchantAccountType, connectionProperties, transactionInfo);
            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            CashOutRequest request = new CashOutRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, transactionInfo.TerminalId, invoiceNumber,
                GetTransactionNumber(transactionInfo.TransactionLocalTime), transactionInfo.Country, transactionInfo.TransactionLocalTime);

            CashOutResponse response = MakeRequest<CashOutResponse>(request, svsConnectionProperties, CommunicationFailureAction.Reverse);
            ProcessResponse(response, transactionInfo, card);
            cashedOutAmount = response.Amount;
            return true;
        }

        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The only passing code is Approval. Every other code, including ones GetErrorMessage does
        /// not list, raises GiftCardException.
        /// </summary>
        private static void CheckResponse(ResponseCode response)
        {
            if (response != ResponseCode.Approval)
            {
                throw new GiftCardException(GetErrorMessage(response));
            }
        }

        private static string GetErrorMessage(ResponseCode response)
        {
            string responseMessage;
            switch (response)
            {
                case ResponseCode.CardAlreadyIssued: responseMessage = UserMessages.CardAlreadyIssued;break;
                case ResponseCode.CardAlreadyUsed: responseMessage = UserMessages.CardAlreadyUsed;break;
                case ResponseCode.CardNotIssued: responseMessage = UserMessages.CardNotIssued;break;
                case ResponseCode.Denial: responseMessage = UserMessages.DenialNoPreviousAuth;break;
                case ResponseCode.Frozen: responseMessage = UserMessages.CardFrozen;break;
                case ResponseCode.InactiveCard: responseMessage = UserMessages.InactiveCard;break;
                case ResponseCode.InsufficientFunds: responseMessage = UserMessages.InsufficientFunds;break;
                case ResponseCode.InsufficientFundsDueToPreAuth: responseMessage = UserMessages.InsufficientFundsDueToPreAuth;break;
                case ResponseCode.InvalidAmount: responseMessage = UserMessages.InvalidAmount;break;
                case ResponseCode.InvalidCardNumber: responseMessage = UserMessages.InvalidCardNumber;break;
                case ResponseCode.InvalidCardStatus: responseMessage = UserMessages.InvalidCardStatus;break;
                case ResponseCode.InvalidCardVerificationValue: responseMessage = UserMessages.InvalidCardVerificationValue;break;
                case ResponseCode.InvalidCurrencyCode: responseMessage = UserMessages.InvalidCurrencyCode;break;
                case ResponseCode.InvalidCustomerType: responseMessage = UserMessages.InvalidCustomerType;break;
                case ResponseCode.InvalidMessage: responseMessage = UserMessages.InvalidMessage;break;
                case ResponseCode.InvalidPinNumber: responseMessage = UserMessages.InvalidPinNumber;break;
                case ResponseCode.InvalidServerId: responseMessage = UserMessages.InvalidServerId;break;
                case ResponseCode.InvalidTenderType: responseMessage = UserMessages.InvalidTenderType;break;
                case ResponseCode.InvalidTransactionCode: responseMessage = UserMessages.InvalidTransactionCode;break;
                case ResponseCode.MagStripeReadNotValid: responseMessage = UserMessages.MagStripeReadNotValid;break;
                case ResponseCode.ManualTransactionNotAllowed: responseMessage = UserMessages.ManualTransactionNotAllowed;break;
                case ResponseCode.MaximumRedemptionsExeceeded: responseMessage = UserMessages.MaximumRedemptionsExeceeded;break;
                case ResponseCode.MaximumReloadsExceeeded: responseMessage = UserMessages.MaximumNumberOfReloadsExceeded;break;
                case ResponseCode.MaximumSingleReloadExceeded: responseMessage = UserMessages.MaximumSingleReloadExceeded;break;
                case ResponseCode.MaximumWorkingBalanceExceeded: responseMessage = UserMessages.MaximumWorkingBalanceExceeded;break;
                case ResponseCode.NoCardFound: responseMessage = UserMessages.NoCardFound;break;
                case ResponseCode.NoPreviousAuthorizations: responseMessage = UserMessages.NoPreviousAuthorizations;break;
                case ResponseCode.PinLocked: responseMessage = UserMessages.PinLocked;break;
                case ResponseCode.ShutDown: responseMessage = UserMessages.ShutDown;break;
                case ResponseCode.TransactionTypeUknown: responseMessage = UserMessages.TransactionTypeUnknown;break;
                case ResponseCode.UnknownDealerStoreCode: responseMessage = UserMessages.UnknownCode;break;
                default: responseMessage = UserMessages.Unknown;break;
            }

            // Appends the enum's numeric value in parentheses, so even the generic Unknown message
            // identifies the exact code returned.
            return responseMessage + " (" + response.ToString("d") + ")";
        }

        private static uint GetTransactionNumber(DateTime transactionTime)
        {
            // Packs the time of day as HHMMSS in decimal digits. For 14:05:09 that is 14*10000 +
            // 5*100 + 9 = 140509. Values range from 0 to 235959, and two transactions in the same
            // second get the same number.
            return (uint)(transactionTime.Hour * 10000 + transactionTime.Minute * 100 + transactionTime.Second);
        }

        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only OfflineFloor and ProcessCancelAfterGiftCardSaleInPaymentSystems are reported as
        /// supported.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            switch (option)
            {
                case GiftProcessorOptions.OfflineFloor: return true;
                case GiftProcessorOptions.ProcessCancelAfterGiftCardSaleInPaymentSystems: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Uses the Reverse failure action, so a failed exchange triggers a reversal before the
        /// exception is rethrown. On approval only the fields set by ProcessResponse change.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Issue", merchantAccountType, connectionProperties, transactionInfo);
            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            IssueRequest request = new IssueRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, purchaseAmount, transactionInfo.TerminalId, invoiceNumber,
                GetTransactionNumber(transactionInfo.TransactionLocalTime), transactionInfo.Country, transactionInfo.TransactionLocalTime);

            IssueResponse response = MakeRequest<IssueResponse>(request, svsConnectionProperties, CommunicationFailureAction.Reverse);
            ProcessResponse(response, transactionInfo, card);

            return true;
        }

        private TResponse MakeRequest<TResponse>(Request request, SvsConnectionProperties properties, CommunicationFailureAction communicationFailureAction)
            where TResponse : Response, new()
        {
            // Counts attempts from 1. With RetryCount 3, a Retry request makes at most three
            // attempts with two 30-second waits between them.
            int attemptCount = 1;

            while (true)
            {
                try
                {
                    // A new connection is opened for every attempt and disposed when the block
                    // exits, whether it returns or throws. Connect and TLS failures in the
                    // constructor land in the same catch as send and read failures.
                    using (Connection connection = new Connection(properties.Host, properties.Port))
                    {
                        _logger?.LogInformation("Ceridian SVS Request: " + Environment.NewLine + request);
                        TResponse response = connection.MakeRequest<TResponse>(request);
                        _logger?.LogInformation("Ceridian SVS Response: " + Environment.NewLine + response);

                        return response;
                    }
                }
                catch (CardProcessorCommunicationException ex)
                {
                    _logger?.LogError("Ceridian SVS Response: " + Environment.NewLine + ex);

                    // None rethrows on the first failure. Any action rethrows once the attempt
                    // count reaches RetryCount, though only Retry ever gets that far.
                    if (communicationFailureAction == CommunicationFailureAction.None || attemptCount >= RetryCount)
                    {
                        throw;
                    }

                    if (communicationFailureAction == CommunicationFailureAction.Reverse)
                    {
                        // The reversal is sent with the Retry action, so it may take up to three
                        // attempts. If all of them fail, or the reversal is declined, that new
                        // exception propagates in place of the original one.
                        TimeoutReverse(request, properties);

                        // After a reversal that succeeds, the original communication exception is
                        // still rethrown, so the caller sees the operation as failed.
                        throw;
                    }

                    // Only the Retry action reaches this point.
                    attemptCount++;
                    Thread.Sleep(RetryDelay);
                }
            }
        }

        /// <summary>
        /// CheckResponse runs first, so on a declined response transactionInfo is left untouched.
        /// The transaction number is stored as both AuthorizationCode and ReferenceNumber, and Void
        /// later parses ReferenceNumber back to a uint.
        /// </summary>
        private static void ProcessResponse(Response response, GiftCardTransactionInfo transactionInfo, IGiftCard card)
        {
            CheckResponse(response.Code);

            string transactionNumber = response.TransactionNumber.ToString();
            transactionInfo.AuthorizationCode = transactionNumber;
            transactionInfo.Balance = response.Balance;
            transactionInfo.ReferenceNumber = transactionNumber;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
        }

        /// <summary>
        /// purchaseAmount is passed through Math.Abs, so -12.50 and 12.50 send the same 12.50
        /// return amount. businessDate is not used.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo("Refund", merchantAccountType, connectionProperties, transactionInfo);
            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            ReturnRequest request = new ReturnRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, Math.Abs(purchaseAmount), transactionInfo.TerminalId, invoiceNumber,
                GetTransactionNumber(transactionInfo.TransactionLocalTime), transactionInfo.Country, transactionInfo.TransactionLocalTime);

            ReturnResponse response = MakeRequest<ReturnResponse>(request, svsConnectionProperties, CommunicationFailureAction.Reverse);
            ProcessResponse(response, transactionInfo, card);
            authorizedAmount = response.Amount;

            return true;
        }

        /// <summary>
        /// Same flow as Issue, but builds a ReloadRequest and uses the Reverse failure action.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Reload", merchantAccountType, connectionProperties, transactionInfo);
            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            ReloadRequest request = new ReloadRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, purchaseAmount, transactionInfo.TerminalId, invoiceNumber,
                GetTransactionNumber(transactionInfo.TransactionLocalTime), transactionInfo.Country, transactionInfo.TransactionLocalTime);

            ReloadResponse response = MakeRequest<ReloadResponse>(request, svsConnectionProperties, CommunicationFailureAction.Reverse);
            ProcessResponse(response, transactionInfo, card);

            return true;
        }

        /// <summary>
        /// The only request that also carries transactionInfo.Cvv. authorizedAmount is the amount
        /// from the approved response, which may differ from purchaseAmount.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo("Sale", merchantAccountType, connectionProperties, transactionInfo);

            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);

            RedemptionRequest request = new RedemptionRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, purchaseAmount, transactionInfo.TerminalId, invoiceNumber,
                GetTransactionNumber(transactionInfo.TransactionLocalTime), transactionInfo.Country, transactionInfo.TransactionLocalTime, transactionInfo.Cvv);

            RedemptionResponse response = MakeRequest<RedemptionResponse>(request, svsConnectionProperties, CommunicationFailureAction.Reverse);
            ProcessResponse(response, transactionInfo, card);
            authorizedAmount = response.Amount;

            return true;
        }

        /// <summary>
        /// Builds the reversal from the request that failed and sends it with Retry, so the
        /// reversal itself is never reversed. A non-approval code throws GiftCardException.
        /// </summary>
        private void TimeoutReverse(Request request, SvsConnectionProperties connectionProperties)
        {
            ReversalRequest reversalRequest = new ReversalRequest(request);

            ReversalResponse response = MakeRequest<ReversalResponse>(reversalRequest, connectionProperties, CommunicationFailureAction.Retry);
            CheckResponse(response.Code);
        }

        public void ValidateCardNumber(string cardNumber)
        {
            ulong cardNum;
            // Accepts only text that parses as an unsigned 64-bit integer. Anything larger than
            // 18446744073709551615, or with letters, is rejected.
            if (!ulong.TryParse(cardNumber, out cardNum))
            {
                // Transaction doesn't have a valid card number, the EMV card number would be here if this was a chip card
                throw new GiftCardException(UserMessages.InvalidCardNumber);
            }
        }

        /// <summary>
        /// Shared by every public void operation. It cancels the earlier transaction identified by
        /// ReferenceNumber and sends with Retry, so a communication failure is retried up to three
        /// times rather than reversed.
        /// </summary>
        private bool Void(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Void", merchantAccountType, connectionProperties, transactionInfo);

            SvsConnectionProperties svsConnectionProperties = (SvsConnectionProperties)connectionProperties;
            ValidateCardNumber(card.Number);
            // ReferenceNumber must hold the numeric transaction number written by ProcessResponse.
            // Any other text makes uint.Parse throw before a request is sent.
            uint transactionNumber = uint.Parse(transactionInfo.ReferenceNumber);

            CancellationRequest request = new CancellationRequest(
                svsConnectionProperties.MerchantNumber, svsConnectionProperties.StoreNumber,
                svsConnectionProperties.DivisionNumber, card.Number, card.Track1, card.Track2,
                transactionInfo.SecurityCode, purchaseAmount, transactionInfo.TerminalId, invoiceNumber,
                transactionNumber, transactionInfo.Country, transactionInfo.TransactionLocalTime);

            CancellationResponse response = MakeRequest<CancellationResponse>(request, svsConnectionProperties, CommunicationFailureAction.Retry);
            ProcessResponse(response, transactionInfo, card);

            return true;
        }

        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            // The cancellation amount is always zero here; cashOutAmount is not forwarded.
            return Void(merchantAccountType, connectionProperties, invoiceNumber, card, decimal.Zero, transactionInfo);
        }

        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            return Void(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            return Void(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            return Void(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            return Void(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            // Logged at Debug level with the method name, merchant account type, the connection's
            // JSON settings and the terminal id. The terminal transaction number is passed as an
            // extra logging argument, with 0 used when transactionInfo is null.
            _logger?.LogDebug($"Beginning logic for {methodName}: " +
                              $"\n Merchant Account Type: {merchantAccountType}" +
                              $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                              $"\n Gift Transaction Info: {transactionInfo.TerminalId}",
                                  transactionInfo != null ? transactionInfo.TerminalTransactionNumber : (short)0);
        }

        /// <summary>
        /// Chooses what MakeRequest does after a communication failure. None rethrows at once,
        /// Retry tries again up to RetryCount attempts, and Reverse sends a reversal once and then
        /// rethrows.
        /// </summary>
        enum CommunicationFailureAction
        {
            None,
            Retry,
            Reverse
        }
    }
}
