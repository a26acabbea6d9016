/*
 * Implements a credit card processor on top of Vantiv610Base. Each operation builds a fixed-format
 * request from the merchant account type, the connection settings and the stored transaction,
 * posts its string form, checks the 25-character response header and parses the payload that
 * follows. Sale, Refund, Adjust, ForceCapture and the void paths use CheckResponse and
 * CreditCardApproval, while BatchSummary and BatchClose use CheckSettlementResponse and
 * ReconciliationApproval. Results are written back onto the caller's CreditCardTransactionInfo, so
 * a successful call changes that object. Processor errors surface as exceptions, and Sale returns
 * false only for missing configuration.
 */
using System;
using System.Collections.Generic;
using Syrator.Payment.Vantiv;
using Syrator.Payment.Vantiv.Vantiv610.Logger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Credit.Vantiv
{
    /// <summary>
    /// Joins the inherited request helpers (GetBankId, GetMerchantId, GetTerminalId, GetLaneId,
    /// GetStan, Post and others) with the IProcessCreditCards contract. The base is constructed
    /// with isCredit set to true.
    /// </summary>
    public class Vantiv : Vantiv610Base, IProcessCreditCards
    {
        /// <summary>
        /// Wrapper used for every log call in this class. It is created once in the constructor
        /// around the ILogger assigned to Logger.
        /// </summary>
        private readonly IVantivLogger _logger;

        /// <summary>
        /// Fixed capability flags reported to callers. They are constants and never read the
        /// connection settings.
        /// </summary>
        public bool AreVoiceApprovalsSupported => true;
        public bool CanAdjustBaseAmount => true;
        public bool IsPreAuthSupported => false;
        public bool IsSaleSupported => true;
        public bool IsVoidRefundSupported => true;
        public bool IsTrack2Required => false;

        public Vantiv(ILoggerFactory loggerFactory)
        : base(isCredit: true)
        {
            // A null factory, or a factory that returns null, falls back to NullLogger, so Logger
            // is never null when it is wrapped on the next line.
            Logger = loggerFactory?.CreateLogger<Vantiv>() ?? new NullLogger<Vantiv>();
            _logger = new VantivLogger(Logger, true);
        }

        /// <summary>
        /// Re-posts a previously authorized transaction with a new amount and tip. Passing a null
        /// voice code makes the shared helper treat the call as an adjustment that reuses the
        /// stored authorization code and retrieval reference number.
        /// </summary>
        public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip,
            CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Adjust), merchantAccountType, connectionProperties, transactionInfo);
            return ProcessPriorAuthorizationOrAdjustment(merchantAccountType, connectionProperties, businessDate,
                invoiceNumber, amount, tip, transactionInfo, null);
        }

        /// <summary>
        /// Sends the credit sales and returns totals from summary as a batch release and returns
        /// true once the settlement header check passes. The parsed reconciliation is only logged,
        /// and controlNumber is always empty.
        /// </summary>
        public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
        {
            // transactionInfo must be non-null, because it is read here before the
            // null-conditional access in the log message.
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic for BatchClose: " +
                $"\n Merchant Account Type: {merchantAccountType}" +
                $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                $"\n Credit Transaction Info: {transactionInfo?.TerminalTransactionNumber}",
                    terminalTransactionNumber);

            // A ConnectionProperties of any other runtime type throws InvalidCastException here,
            // before anything is posted.
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            // Only the credit purchase and return counts and amounts from summary are sent. Its
            // debit fields are not read.
            var batchRelease = new BatchRelease()
            {
                BankId = GetBankId(merchantAccountType, vantivSettings),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                ReturnsAmount = summary.CreditReturnAmount,
                ReturnsCount = summary.CreditReturnCount,
                SalesAmount = summary.CreditPurchaseAmount,
                SalesCount = summary.CreditPurchaseCount,
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                TraceData = string.Empty,
            };

            // The token group is attached only when the transaction carries a non-blank token.
            if (!string.IsNullOrWhiteSpace(transactionInfo.Token))
                batchRelease.Token = new Request.GroupData.TokenGroup(transactionInfo.Token);

            _logger?.LogRequest(batchRelease, terminalTransactionNumber);

            var response = Post(batchRelease.ToString(), vantivSettings);

            // Throws CreditCardException for a "99" payload and rethrows parse failures, so
            // reaching the next line means the header passed.
            CheckSettlementResponse(response);

            // Drops the 25-character header (length, bitmap field and message type) read by
            // CheckSettlementResponse, leaving the payload that ReconciliationApproval parses.
            response = response.Substring(25);

            var reconciliation = new ReconciliationApproval(response);

            _logger?.LogResponse(reconciliation, terminalTransactionNumber);

            controlNumber = string.Empty;

            return true;
        }

        /// <summary>
        /// Asks the processor for its current reconciliation totals and maps them onto the credit
        /// fields of a new BatchSummary. It sends a BatchInquiry instead of the BatchRelease used
        /// by BatchClose.
        /// </summary>
        public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            _logger?.LogInformation("Beginning logic for BatchSummary: " +
                $"\n Merchant Account Type: {merchantAccountType}" +
                $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                $"\n Credit Transaction Info: {transactionInfo?.TerminalTransactionNumber}",
                    terminalTransactionNumber);

            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            // Carries the same identifiers as the batch release but no totals; the totals come
            // back in the response.
            var reconciliationInquiry = new BatchInquiry()
            {
                BankId = GetBankId(merchantAccountType, vantivSettings),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                TraceData = string.Empty,
            };

            if (!string.IsNullOrWhiteSpace(transactionInfo.Token))
                reconciliationInquiry.Token = new Request.GroupData.TokenGroup(transactionInfo.Token);

            _logger?.LogRequest(reconciliationInquiry, terminalTransactionNumber);

            var response = Post(reconciliationInquiry.ToString(), vantivSettings);

            CheckSettlementResponse(response);

            response = response.Substring(25);

            //// All responses for settlement and debit products payloads are in one message type ////
            var reconciliation = new ReconciliationApproval(response);

            _logger?.LogResponse(reconciliation, terminalTransactionNumber);

            // Worked example: 10 sales for 500.00 and 2 returns for 40.00 give BatchItemCount 12
            // and NetBatchTotal 460.00. The debit fields are zeroed and BatchNumber is empty
            // because the payload maps only onto credit totals.
            summary = new BatchSummary()
            {
                BatchNumber = string.Empty,
                BatchItemCount = reconciliation.SalesCount + reconciliation.ReturnsCount,
                NetBatchTotal = reconciliation.SalesAmount - reconciliation.ReturnsAmount,

                CreditPurchaseCount = reconciliation.SalesCount,
                CreditPurchaseAmount = reconciliation.SalesAmount,
                CreditReturnCount = reconciliation.ReturnsCount,
                CreditReturnAmount = reconciliation.ReturnsAmount,

                DebitPurchaseCount = 0,
                DebitPurchaseAmount = 0M,
                DebitReturnCount = 0,
                DebitReturnAmount = 0M,
            };

            return true;
        }

        public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(CancelAuthorization), merchantAccountType, connectionProperties, transactionInfo);
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            return true;
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers cannot capture in bulk through this
        /// processor.
        /// </summary>
        public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, List<CreditCardTransactionInfo> transactions)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the header of a card response. A CreditCardException for a "99" error type is
        /// rethrown. Any other parse failure is logged and rethrown.
        /// </summary>
        private void CheckResponse(string response)
        {
            // The header is fixed-width: characters 0-3 hold the length, 7-10 a numeric field
            // parsed with int.Parse, and 10-25 the message type. A non-numeric field or a response
            // shorter than 25 characters throws here and lands in the general catch.
            try
            {
                var length = response.Substring(0, 3);
                var bitmap = int.Parse(response.Substring(7, 3));
                var mti = response.Substring(10, 15);

                // Unlike the settlement check, the whole payload after the header goes to
                // CreditCardError with no length limit.
                var responseContent = new CreditCardError(response.Substring(25));

                // Only a BitMapType of "99" is treated as a processor error. Any other value
                // passes, and the caller goes on to parse an approval.
                if (responseContent.BitMapType == "99")
                {
                    throw new CreditCardException(responseContent.ErrorText);
                }
            }
            catch (CreditCardException e)
            {
                _logger?.LogError("CreditCardException:\nRaw Response: " + response, 0, e);
                //// Bubble up credit card errors, ex: response code other than 00 ////
                throw;
            }
            catch (Exception e)
            {
                // Non-card failures, such as a short or non-numeric header, are logged with the
                // raw response and rethrown unchanged, so the caller sees the original exception.
                _logger?.LogError("Failed to do logic in CheckResponse\n" +
                    "Raw Response: " + response, 0, e);
                throw;
            }
        }

        /// <summary>
        /// Settlement counterpart of CheckResponse, used by BatchSummary and BatchClose. It raises
        /// the same CreditCardException for a "99" BitMapType but parses the payload as a
        /// ReconciliationError.
        /// </summary>
        protected void CheckSettlementResponse(string response)
        {
            try
            {
                var messageLength = response.Substring(0, 3);

                var messageBitmap = int.Parse(response.Substring(7, 3));
                var messageTypeIndicator = response.Substring(10, 15);

                // The field read from 7-10 limits how many payload characters are parsed; a value
                // past the end of the string throws, is logged and is rethrown.
                var responseContent = new ReconciliationError(response.Substring(25, messageBitmap));
                // As in CheckResponse, any BitMapType other than "99" lets the caller go on to
                // parse the reconciliation payload.
                if (responseContent.BitMapType == "99")
                {
                    throw new CreditCardException(responseContent.ErrorText);
                }
            }
            catch (CreditCardException e)
            {
                _logger?.LogError("CreditCardException:\nRaw Response: " + response, 0, e);
                //// Bubble up credit card errors, ex: response code other than 00 ////
                throw;
            }
            catch (Exception e)
            {
                // Logged with the raw response and rethrown unchanged, so a malformed settlement
                // reply reaches the batch caller as its original exception type.
                _logger?.LogError("Failed to do logic in CheckSettlementResponse\n" +
                    "Raw Response: " + response, 0, e);
                throw;
            }
        }

        /// <summary>
        /// Posts a sale approved by voice. The supplied voiceAuthCode replaces the stored
        /// authorization code, no original retrieval reference number is sent, and the helper
        /// attaches a reversal callback. The card and CVV are passed through here, unlike in
        /// Adjust.
        /// </summary>
        public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip,
            ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(ForceCapture), merchantAccountType, connectionProperties, transactionInfo);
            return ProcessPriorAuthorizationOrAdjustment(merchantAccountType, connectionProperties, businessDate,
                invoiceNumber, amount, tip, transactionInfo, voiceAuthCode, card, cvvData, address);
        }

        /// <summary>
        /// Reports Token, Partial and BalanceInResponse as supported; every other option returns
        /// false.
        /// </summary>
        public bool HasOption(CreditProcessorOptions option)
        {
            _logger?.LogDebug("Beginning logic for HasOption" +
                $"\nOption: {option}", 0);
            switch (option)
            {
                case CreditProcessorOptions.Token:
                case CreditProcessorOptions.Partial:
                case CreditProcessorOptions.BalanceInResponse:
                    return true;
                default:
                    return false;
            }
        }

        public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount,
            ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo(nameof(PreAuth), merchantAccountType, connectionProperties, transactionInfo);
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            approvedAmount = 0.0M;
            return true;
        }

        public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount,
            decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(PreAuthCapture), merchantAccountType, connectionProperties, transactionInfo);
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            return true;
        }

        /// <summary>
        /// Shared by Adjust and ForceCapture, with voiceAuthCode choosing the mode. Null means an
        /// adjustment of a stored authorization; non-null means a forced capture with a voice code.
        /// The request amount is amount plus tip. On success the transaction's authorization code,
        /// reference number and settled flag are overwritten from the response.
        /// </summary>
        private bool ProcessPriorAuthorizationOrAdjustment(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo, string voiceAuthCode, ICreditCard card = null, string cvvData = null, CardAddress address = null)
        {

            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            // Adjustments point back at the original authorization through its stored retrieval
            // reference number, while forced captures have no earlier authorization to reference.
            var originalAuthorizationRetrievalReferenceNumber = voiceAuthCode == null
                ? new OriginalAuthorizationRetrievalReferenceNumber(transactionInfo.ReferenceNumber)
                : null;
            var isAdjustment = voiceAuthCode == null;

            // A tokenized card supplies its own token. A plain or null card returns false and
            // leaves tokenOrCardNumber null until the branches below fill it.
            bool tokenRequired = TryGetToken(card, out var tokenOrCardNumber);
            _logger?.LogInformation($"Credit Card Tokenization enabled: {tokenRequired}",
                    terminalTransactionNumber);

            // When no tokenized card is given but the stored transaction has a token, the stored
            // token is sent instead of a card number. Other untokenized cases fall back to the card
            // number, or to the masked number when there is no card.
            if (!tokenRequired && card == null && !string.IsNullOrWhiteSpace(transactionInfo.Token))
            {
                tokenRequired = true;
                tokenOrCardNumber = transactionInfo.Token;
            }
            else if (!tokenRequired)
            {
                // Example: with no card, the stored masked number passes through
                // GetMaskedCardNumber into the card number field. With a plain card, card.Number
                // is sent.
                tokenOrCardNumber = card == null
                ? GetMaskedCardNumber(transactionInfo.MaskedCardNumber)
                : card.Number;
            }

            // Worked example: amount 20.00 and tip 5.00 put 25.00 in Amount and 5.00 in the tip
            // group. Expiration and track data are blank when no card is given, which is always
            // the case for Adjust.
            var request = new CreditCardAdjustment
            {
                AdditionalResponseData = "  ",
                // ReSharper disable once AssignmentInConditionalExpression
                AuthorizationIdentificationResponse = voiceAuthCode ?? transactionInfo.AuthorizationCode,
                Amount = amount + tip,
                BankId = GetBankId(merchantAccountType, vantivSettings),
                CardNumber = tokenOrCardNumber,
                ClerkNumber = transactionInfo.EmployeeId,
                ExpirationDate = GetExpirationDate(card == null ? string.Empty : card.Expiration),
                IsAdjustment = isAdjustment,
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                MerchantReferenceData = new Syrator.Payment.Vantiv.Vantiv610.Request.GroupData.MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                OriginalAuthorizationRetrievalReferenceNumber = originalAuthorizationRetrievalReferenceNumber,
                PaymentServiceIndicator = " ", // Required
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType, tokenRequired),
                PoNumber = string.Empty,
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                Tip = new Request.GroupData.TipGroup(tip),
                TraceData = string.Empty,
                Track1Data = card == null ? string.Empty : card.Track1,
                Track2Data = card == null ? string.Empty : card.Track2,

                TransactionIdentifier = "               ", // Please DO NOT send this Group if provided by a Value-Added Provider or if Free Space is preferable.
                VisaValidationCode = "    "
            };

            // The token group repeats the token and, when a card is present, its expiration and
            // the CVV. With a stored token and no card, the expiration is null.
            if (tokenRequired)
                request.Token = new Request.GroupData.TokenGroup(tokenOrCardNumber,
                    string.Empty,
                    card?.Expiration,
                    cvvData,
                    string.Empty);

            // Only forced captures log the request and get a reversal callback; adjustments post
            // with a null callback. The callback copies this request's identifying fields into a
            // CreditCardReversal and sends it through TimeoutReverse.
            Action extendedTimeoutAction = null;
            if (!isAdjustment)
            {
                _logger?.LogRequest(request, terminalTransactionNumber);
                extendedTimeoutAction = () =>
                {
                    var requestToReverse = new CreditCardReversal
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
                        Token = request.Token,
                        TraceData = request.TraceData
                    };
                    TimeoutReverse(requestToReverse, vantivSettings);
                };
            }
            var rm = request.ToString();
            var response = Post(rm, vantivSettings, extendedTimeoutAction);

            // An error response throws here, so the transaction below is updated only for a
            // response that passed the check.
            CheckResponse(response);

            // Strips the same 25-character header that CheckResponse examined.
            response = response.Substring(25);

            var creditCardResponse = new CreditCardApproval(response);

            _logger?.LogResponse(creditCardResponse, terminalTransactionNumber);

            // The base amount is stored back on the transaction, while the request carried amount
            // plus tip.
            transactionInfo.Amount = amount;
            // These overwrite the stored authorization code and reference number, so a later
            // adjustment or void references this response instead of the earlier one.
            transactionInfo.AuthorizationCode = creditCardResponse.AuthorizationIdentificationResponse;
            transactionInfo.IsSettled = true;
            transactionInfo.ReferenceNumber = creditCardResponse.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Returns money to a card. card must be non-null, because its number, expiration and
        /// tracks are read directly; a tokenized card still supplies its expiration for the token
        /// group.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
            CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            bool tokenRequired = TryGetToken(card, out var tokenOrCardNumber);
            _logger?.LogInformation($"Credit Card Tokenization enabled: {tokenRequired}",
                    terminalTransactionNumber);

            if (!tokenRequired)
                tokenOrCardNumber = card.Number;

            // Amount is sent as an absolute value, so -30.00 and 30.00 both produce a 30.00
            // return. Tip is not added here, and SecurityCode is always blank.
            var request = new CreditCardReturn
            {
                Amount = Math.Abs(amount),
                BankId = GetBankId(merchantAccountType, vantivSettings),
                CardNumber = tokenOrCardNumber,
                ClerkNumber = transactionInfo.EmployeeId,
                ExpirationDate = GetExpirationDate(card.Expiration),
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                MerchantReferenceData = new Syrator.Payment.Vantiv.Vantiv610.Request.GroupData.MerchantReferenceData
                {
                    DraftLocatorId = invoiceNumber,
                    MerchantReferenceNumber = string.Empty
                },
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType, tokenRequired),
                PoNumber = string.Empty,
                SecurityCode = string.Empty,
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                TraceData = string.Empty,
                Track1Data = card.Track1,
                Track2Data = card.Track2
            };

            if (tokenRequired)
                request.Token = new Request.GroupData.TokenGroup(tokenOrCardNumber, string.Empty, card.Expiration, string.Empty, string.Empty);

            _logger?.LogRequest(request, terminalTransactionNumber);

            // The reversal callback uses the TimeoutReverse overload that copies the return
            // request's fields into a CreditCardReversal.
            var response = Post(request.ToString(), vantivSettings, () =>
            {
                TimeoutReverse(request, vantivSettings);
            });

            CheckResponse(response);

            response = response.Substring(25);

            var creditCardResponse = new CreditCardApproval(response);

            _logger?.LogResponse(creditCardResponse, terminalTransactionNumber);

            // Worked example: amount 30.00 and tip 5.00 store 25.00. RecordNumber is set from the
            // response's transaction identifier, which Sale does not record.
            transactionInfo.Amount = amount - tip;
            transactionInfo.AuthorizationCode = creditCardResponse.AuthorizationIdentificationResponse;
            transactionInfo.IsSettled = true;
            transactionInfo.RecordNumber = creditCardResponse.TransactionIdentifier;
            transactionInfo.ReferenceNumber = creditCardResponse.RetrievalReferenceNumber;

            return true;
        }

        /// <summary>
        /// Checks the settings for the account type, then posts a sale, or a sale with AVS, for
        /// amount plus tip. A configuration gap logs an error and returns false before anything is
        /// sent, while processor errors throw from CheckResponse instead.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData,
            CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            approvedAmount = 0.0M;

            var vantivSettings = (VantivConnectionProperties)connectionProperties;

            // DebitCredit accounts need BankId, MerchantId and TerminalId; every other account
            // type needs the ECommerce variants. Each is checked in order for null or whitespace,
            // and the first gap ends the call.
            if (merchantAccountType == MerchantAccountType.DebitCredit)
            {
                if (string.IsNullOrWhiteSpace(vantivSettings.BankId))
                {
                    _logger?.LogError(
                        "BankId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.BankId)));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(vantivSettings.MerchantId))
                {
                    _logger?.LogError(
                        "MerchantId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.MerchantId)));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(vantivSettings.TerminalId))
                {
                    _logger?.LogError(
                        "TerminalId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.TerminalId)));
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(vantivSettings.ECommerceBankId))
                {
                    _logger?.LogError(
                        "ECommerceBankId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.ECommerceBankId)));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(vantivSettings.ECommerceMerchantId))
                {
                    _logger?.LogError(
                        "ECommerceMerchantId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.ECommerceMerchantId)));
                    return false;
                }

                if (string.IsNullOrWhiteSpace(vantivSettings.ECommerceTerminalId))
                {
                    _logger?.LogError(
                        "ECommerceTerminalId must have a value. Settings need to be configured.",
                        terminalTransactionNumber,
                        new ArgumentNullException(nameof(vantivSettings.ECommerceTerminalId)));
                    return false;
                }
            }

            bool tokenRequired = TryGetToken(card, out var tokenOrCardNumber);
            // AVS is requested only when an address with a non-empty ZIP code is supplied; a null
            // address counts as no AVS.
            var avsRequest = !string.IsNullOrEmpty(address?.ZipCode);
                _logger?.LogInformation($"AvsRequest enabled: {avsRequest}" +
                    $"\nCredit Card Tokenization enabled: {tokenRequired}",
                terminalTransactionNumber);

            // An untokenized card sends its raw number. card must be non-null here and in the
            // request below, which reads its expiration and tracks.
            if (!tokenRequired)
                tokenOrCardNumber = card.Number;

            CreditCardFinancialRequest request;

            // Both request shapes carry the same fields, and the AVS variant adds the address.
            // Declaring request as CreditCardFinancialRequest lets the token, logging, post and
            // reversal steps below serve either shape.
            if (!avsRequest)
            {
                request = new CreditCardSale
                {
                    Amount = amount + tip,
                    BankId = GetBankId(merchantAccountType, vantivSettings),
                    CardNumber = tokenOrCardNumber,
                    ClerkNumber = transactionInfo.EmployeeId,
                    ExpirationDate = GetExpirationDate(card.Expiration),
                    LaneId = GetLaneId(transactionInfo.TerminalId),
                    LocalTransactionDateTime = DateTime.Now,
                    MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                    MerchantReferenceData = new Syrator.Payment.Vantiv.Vantiv610.Request.GroupData.MerchantReferenceData
                    {
                        DraftLocatorId = invoiceNumber,
                        MerchantReferenceNumber = string.Empty
                    },
                    OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                    PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType, tokenRequired),
                    PoNumber = string.Empty,
                    SecurityCode = cvvData,
                    Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                    TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                    Tip = new Request.GroupData.TipGroup(tip),
                    TraceData = string.Empty,
                    Track1Data = card.Track1,
                    Track2Data = card.Track2
                };
            }
            else
            {
                request = new CreditCardSaleWithAvs
                {
                    Amount = amount + tip,
                    BankId = GetBankId(merchantAccountType, vantivSettings),
                    Address = address,
                    CardNumber = tokenOrCardNumber,
                    ClerkNumber = transactionInfo.EmployeeId,
                    ExpirationDate = GetExpirationDate(card.Expiration),
                    LaneId = GetLaneId(transactionInfo.TerminalId),
                    LocalTransactionDateTime = DateTime.Now,
                    MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                    MerchantReferenceData = new Syrator.Payment.Vantiv.Vantiv610.Request.GroupData.MerchantReferenceData
                    {
                        DraftLocatorId = invoiceNumber,
                        MerchantReferenceNumber = string.Empty
                    },
                    OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                    PointOfServiceConditionCode = GetPointOfServiceConditionCode(merchantAccountType, tokenRequired),
                    PoNumber = string.Empty,
                    SecurityCode = cvvData,
                    Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                    TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                    Tip = new Request.GroupData.TipGroup(tip),
                    TraceData = string.Empty,
                    Track1Data = card.Track1,
                    Track2Data = card.Track2
                };
            }

            // The token group also carries the CVV, which is already sent in SecurityCode.
            if (tokenRequired)
                request.Token = new Request.GroupData.TokenGroup(tokenOrCardNumber,
                    string.Empty, card.Expiration, cvvData, string.Empty);

            _logger?.LogRequest(request, terminalTransactionNumber);

            // The callback reverses this exact request, whichever of the two shapes was built,
            // through the copying TimeoutReverse overload.
            var response = Post(request.ToString(), vantivSettings, () =>
            {
                TimeoutReverse(request, vantivSettings);
            });

            CheckResponse(response);

            response = response.Substring(25);

            var creditCardResponse = new CreditCardApproval(response);

            _logger?.LogResponse(creditCardResponse, terminalTransactionNumber);

            transactionInfo.AuthorizationCode = creditCardResponse.AuthorizationIdentificationResponse;
            transactionInfo.IsSettled = true;
            transactionInfo.ReferenceNumber = creditCardResponse.RetrievalReferenceNumber;

            // Operator precedence makes this (ApprovedAmount - tip) ?? amount, so a null approved
            // amount makes the subtraction null and falls back to the requested base amount.
            // Example: an approval of 25.00 with a 5.00 tip gives 20.00, so a partial approval is
            // reported net of tip.
            approvedAmount = creditCardResponse.ApprovedAmount - tip ?? amount;

            // IsBalanceValid is set only when the response includes a balance. Otherwise the
            // transaction's existing balance fields are left as they were.
            if (creditCardResponse.Balance != null)
            {
                transactionInfo.IsBalanceValid = true;
                transactionInfo.Balance = (decimal)creditCardResponse.Balance;
                _logger?.LogInformation($"{transactionInfo.Balance} balance remaining", terminalTransactionNumber);
            }

            // AVS and CVV results are set to Unknown for every sale that passes CheckResponse,
            // whatever the response holds.
            transactionInfo.AvsResult = AvsResult.Unknown;
            transactionInfo.CvvResult = CvvResult.Unknown;

            return true;
        }

        /// <summary>
        /// Builds a reversal from the identifying fields of a sale or return (account, bank,
        /// merchant, terminal, lane, STAN, the original local timestamp and token) and sends it.
        /// Amounts are not copied.
        /// </summary>
        void TimeoutReverse(CreditCardFinancialRequest requestToReverse, VantivConnectionProperties connectionProperties)
        {
            var reversal = new CreditCardReversal
            {
                AccountNumber = requestToReverse.CardNumber,
                BankId = requestToReverse.BankId,
                ClerkNumber = requestToReverse.ClerkNumber,
                LaneId = requestToReverse.LaneId,
                LocalTransactionDateTime = requestToReverse.LocalTransactionDateTime,
                MerchantId = requestToReverse.MerchantId,
                OptionalProcessingIndicators = requestToReverse.OptionalProcessingIndicators,
                Stan = requestToReverse.Stan,
                TerminalId = requestToReverse.TerminalId,
                Token = requestToReverse.Token,
                TraceData = requestToReverse.TraceData
            };

            TimeoutReverse(reversal, connectionProperties);
        }

        /// <summary>
        /// Posts the reversal and logs the raw reply. The response is not passed to CheckResponse,
        /// so a declined reversal does not throw here, though an exception from Post still
        /// propagates.
        /// </summary>
        void TimeoutReverse(CreditCardReversal reversalRequest, VantivConnectionProperties connectionProperties)
        {
            _logger?.LogRequest(reversalRequest);
            var response = Post(reversalRequest.ToString(), connectionProperties);
            _logger?.LogRawResponse(response, "TimeoutReverse");
        }

        /// <summary>
        /// Returns true only for an ITokenizedCreditCard and passes through whatever its Token
        /// holds. A null or plain card returns false with token null.
        /// </summary>
        private bool TryGetToken(ICreditCard creditCard, out string token)
        {
            token = null;

            if (creditCard is ITokenizedCreditCard tokenizedCreditCard)
            {
                token = tokenizedCreditCard.Token;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared by VoidSale and VoidRefund. The reversal names the original transaction by its
        /// stored retrieval reference number. On success only the authorization code is updated;
        /// amount, reference number and settled flag keep their values.
        /// </summary>
        private bool VoidInternal(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, CreditCardTransactionInfo transactionInfo)
        {
            var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            var vantivSettings = (VantivConnectionProperties)connectionProperties;
            // Token mode needs a stored token and a blank masked number. Example: a token with no
            // masked number sends the token, but if both are present the masked number wins and no
            // token group is attached.
            bool tokenRequired = !string.IsNullOrWhiteSpace(transactionInfo.Token)
                && string.IsNullOrWhiteSpace(transactionInfo.MaskedCardNumber);

            _logger?.LogInformation($"Credit Card Tokenization enabled: {tokenRequired}",
                    terminalTransactionNumber);

            var tokenOrCardNumber = tokenRequired
                    ? transactionInfo.Token
                    : GetMaskedCardNumber(transactionInfo.MaskedCardNumber);

            var request = new CreditCardReversal
            {
                AccountNumber = tokenOrCardNumber,
                BankId = GetBankId(merchantAccountType, vantivSettings),
                ClerkNumber = transactionInfo.EmployeeId,
                LaneId = GetLaneId(transactionInfo.TerminalId),
                LocalTransactionDateTime = DateTime.Now,
                MerchantId = GetMerchantId(merchantAccountType, vantivSettings),
                OptionalProcessingIndicators = GetOptionalProcessingIndicators(merchantAccountType),
                OriginalAuthorizationRetrievalReferenceNumber = new OriginalAuthorizationRetrievalReferenceNumber(transactionInfo.ReferenceNumber),
                Stan = GetStan(transactionInfo.TerminalId, transactionInfo.TerminalTransactionNumber),
                TerminalId = GetTerminalId(merchantAccountType, vantivSettings),
                TraceData = string.Empty,
            };

            // The token group takes the expiration stored on the transaction, since no card is
            // available on this path.
            if (tokenRequired)
                request.Token = new Request.GroupData.TokenGroup(transactionInfo.Token, null,
                    transactionInfo.ExpirationDate, string.Empty, string.Empty);
            

            _logger?.LogRequest(request, terminalTransactionNumber);

            // No reversal callback is passed here, unlike in Sale, Refund and ForceCapture.
            var response = Post(request.ToString(), vantivSettings);

            CheckResponse(response);

            response = response.Substring(25);

            var creditCardResponse = new CreditCardApproval(response);

            _logger?.LogResponse(creditCardResponse, terminalTransactionNumber);

            transactionInfo.AuthorizationCode = creditCardResponse.AuthorizationIdentificationResponse;

            return true;
        }

        /// <summary>
        /// Same as VoidSale apart from the logged method name; both post a CreditCardReversal built
        /// from the stored transaction.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, amount, transactionInfo);
        }

        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, amount, transactionInfo);
        }

        /// <summary>
        /// Writes one debug entry per public operation. connectionProperties must be non-null
        /// because JsonSettings is read directly, while a null transactionInfo only blanks the
        /// terminal fields in the message.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType,
        ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo)
        {
            _logger?.LogDebug($"Beginning logic for {methodName}: " +
                    $"\n Merchant Account Type: {merchantAccountType}" +
                    $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                    $"\n Credit Transaction Info: {transactionInfo?.TerminalId}",
                    transactionInfo?.TerminalTransactionNumber);
        }
    }
}
