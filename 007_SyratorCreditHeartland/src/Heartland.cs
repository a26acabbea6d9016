/*
 * Maps the card-processing interface onto a POS gateway's versioned XML request and response
 * objects. Each operation gets a request from the base class's GetPosRequest, fills exactly one
 * Ver10 transaction choice (sale, offline sale, return, edit, void, batch close or batch summary),
 * sends it through MakeRequest and reads the header's GatewayRspCode. A zero code counts as
 * success only when the response's transaction element matches the kind requested. Other codes go
 * to HandleBadResult, which throws, except code 9 in BatchClose and the empty-report case in
 * BatchSummary. The gateway transaction ids that Sale, ForceCapture and Refund store in
 * ReferenceNumber are parsed back to integers later by Adjust and the voids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;

using Microsoft.Extensions.Logging;

using Syrator.Payment.Heartland;
using Syrator.Payment.Heartland.HeartlandWebService;

namespace Syrator.Credit.Heartland
{
    /// <summary>
    /// Each public operation either returns true or throws. Apart from the capability flags and
    /// HasOption, no method reports a failure through its return value.
    /// </summary>
    public class Heartland : PorticoBase, IProcessCreditCards
    {
        /// <summary>
        /// With a null factory, the null-conditional passes a null logger to the base. The Logger?.
        /// calls in HandleBadResult, HasOption and LogMethodInfo skip logging in that case.
        /// </summary>
        public Heartland(ILoggerFactory loggerFactory) : base(loggerFactory?.CreateLogger<Heartland>())
        {
        }

        #region IProcessCreditCards Members

        public bool AreVoiceApprovalsSupported { get { return true; } }

        public bool CanAdjustBaseAmount { get { return true; } }

        public bool IsPreAuthSupported { get { return false; } }

        public bool IsSaleSupported { get { return true; } }

        public bool IsVoidRefundSupported { get { return true; } }

        public bool IsTrack2Required { get { return false; } }

        /// <summary>
        /// Edits an earlier transaction, found by the gateway id held in ReferenceNumber, so that
        /// its total and gratuity match the given amount and tip. Nothing on transactionInfo is
        /// changed on success.
        /// </summary>
        public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Adjust", merchantAccountType, connectionProperties, transactionInfo);

            // The cast happens outside the try, so a ConnectionProperties of any other subtype
            // raises InvalidCastException to the caller unwrapped.
            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                // GetPosRequest must return a request whose Ver10 is already built, because
                // Ver10.Transaction is assigned straight away.
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                request.Ver10.Transaction = new PosRequestVer10Transaction { ItemElementName = ItemChoiceType1.CreditTxnEdit };

                PosCreditTxnEditReqType transTypeEdit = new PosCreditTxnEditReqType();
                request.Ver10.Transaction.Item = transTypeEdit;
                // The edited total includes the tip: with amount 40.00 and tip 8.00, Amt is 48.00
                // and GratuityAmtInfo is 8.00.
                transTypeEdit.Amt = amount + tip;
                transTypeEdit.AmtSpecified = true;
                // ReferenceNumber must hold the integer id written by Sale, ForceCapture or
                // Refund. A null value or non-digits throw from int.Parse, and that exception is
                // not one of the caught types, so it escapes as is.
                transTypeEdit.GatewayTxnId = int.Parse(transactionInfo.ReferenceNumber);
                // Here the gratuity is always sent, even when it is zero. Sale and ForceCapture
                // only include it when the tip is non-zero.
                transTypeEdit.GratuityAmtInfo = tip;
                transTypeEdit.GratuityAmtInfoSpecified = true;


                PosResponse result = MakeRequest(heartlandProperties, request);

                // The header code is checked first. Only on zero is the transaction payload read.
                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    // This guards against a success header whose payload is some other response
                    // kind, which would otherwise be accepted silently.
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.CreditTxnEditRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                }
                else
                {
                    // HandleBadResult throws on every path, so execution never falls through to
                    // the return below after a non-zero code.
                    HandleBadResult(result);
                }
            }
            catch (TimeoutException ex)
            {
                // WCF timeouts derive from TimeoutException, not from CommunicationException, so
                // both need their own catch. Each one logs a warning and rethrows with only the
                // message kept.
                Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, "Error processing credit transaction: " + ex.Message);
                throw new CardProcessorCommunicationException(ex.Message);
            }

            // Reached only when the gateway accepted the edit. Every failure leaves by an
            // exception.
            return true;
        }

        /// <summary>
        /// Closes the gateway's open batch and returns its sequence number as controlNumber. The
        /// summary argument is not read.
        /// </summary>
        public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
        {
            // Unlike LogMethodInfo, this reads transactionInfo through ?., so a null
            // transactionInfo is allowed here. connectionProperties must still be non-null.
            Logger.LogInformation(
                @"Beginning logic in BatchClose
 Merchant Account Type: {merchantAccountType}
 ConnectionProperty: {connectionProperties}
 Credit Transaction Info: {terminalId}",
                merchantAccountType,
                connectionProperties.JsonSettings,
                transactionInfo?.TerminalId);

            // Assigned before the try so that the out parameter holds a value on every path. This
            // includes code 9, which returns true with an empty control number.
            controlNumber = string.Empty;

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                // A batch close has no request body. The choice element name alone picks the
                // operation, and the empty string fills the required Item slot.
                request.Ver10.Transaction = new PosRequestVer10Transaction { ItemElementName = ItemChoiceType1.BatchClose, Item = "" };

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.BatchCloseRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                    // Only cast after the element-name check above, which makes sure the payload
                    // really is a batch close response.
                    PosBatchCloseRspType batchCloseRsp = (PosBatchCloseRspType)result.Ver10.Transaction.Item;
                    // The batch sequence number becomes the caller's control number as decimal
                    // text.
                    controlNumber = batchCloseRsp.BatchSeqNbr.ToString();
                }
                else if (result.Ver10.Header.GatewayRspCode == 9)
                {
                    // no transaction associated with batch, therefore the batch was cleared
                }
                else
                {
                    HandleBadResult(result);
                }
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

            Logger.LogInformation(
                @"Ending logic in BatchClose",
                transactionInfo?.TerminalTransactionNumber);

            return true;
        }

        /// <summary>
        /// Reads the gateway's report for the current batch and copies its header totals into
        /// summary. An empty batch gives an all-zero summary and true rather than an exception.
        /// </summary>
        public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
        {
            Logger.LogInformation(
                @"Beginning logic in BatchSummary
 Merchant Account Type: {merchantAccountType}
 ConnectionProperty: {connectionProperties}
 Credit Transaction Info: {terminalId}",
                merchantAccountType,
                connectionProperties.JsonSettings,
                transactionInfo?.TerminalId);

            // Pre-filled with zeros and an empty batch number, so the empty-report path returns
            // these values untouched.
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

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                // The report request has no parameters set, so the gateway reports on the current
                // batch.
                request.Ver10.Transaction = new PosRequestVer10Transaction
                {
                    Item = new PosReportBatchSummaryReqType(),
                    ItemElementName = ItemChoiceType1.ReportBatchSummary
                };

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.ReportBatchSummaryRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                    // Only the report header is used. Per-transaction details in the response, if
                    // any, are ignored.
                    PosReportBatchSummaryRspType reportBatchSummaryResult = (PosReportBatchSummaryRspType)result.Ver10.Transaction.Item;
                    // Gateway sale figures go to the credit purchase fields and return figures to
                    // the credit return fields. NetBatchTotal and BatchItemCount come from the
                    // overall totals.
                    summary.BatchNumber = reportBatchSummaryResult.Header.BatchId.ToString();
                    summary.NetBatchTotal = reportBatchSummaryResult.Header.TotalAmt;
                    summary.BatchItemCount = reportBatchSummaryResult.Header.TotalCnt;
                    summary.CreditPurchaseAmount = reportBatchSummaryResult.Header.SaleAmt;
                    summary.CreditPurchaseCount = reportBatchSummaryResult.Header.SaleCnt;
                    summary.CreditReturnAmount = reportBatchSummaryResult.Header.ReturnAmt;
                    summary.CreditReturnCount = reportBatchSummaryResult.Header.ReturnCnt;
                    // The gateway header gives no debit split, so every debit field is reset to
                    // zero even on success.
                    summary.DebitPurchaseAmount = 0.0m;
                    summary.DebitPurchaseCount = 0;
                    summary.DebitReturnAmount = 0.0m;
                    summary.DebitReturnCount = 0;
                }
                else
                {
                    // For code 10, HandleBadResult throws EmptyReportException. The catch below
                    // absorbs it, so the zeroed summary is returned with true.
                    HandleBadResult(result);
                }
            }
            catch (EmptyReportException)
            {
                // It's ok, let it return empty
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

            Logger.LogInformation(
                @"Ending logic in BatchSummary",
                transactionInfo?.TerminalTransactionNumber);

            return true;
        }

        public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("CancelAuthorization", merchantAccountType, connectionProperties, transactionInfo);

            return true;
        }

        /// <summary>
        /// Always throws. Batch capture is not offered through this processor; BatchClose is used
        /// instead.
        /// </summary>
        public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, List<CreditCardTransactionInfo> transactions)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Posts an offline sale using a voice authorization code obtained outside the gateway. On
        /// success, transactionInfo takes the gateway id and is marked settled.
        /// </summary>
        public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("ForceCapture", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                request.Ver10.Transaction = new PosRequestVer10Transaction();

                PosCreditOfflineSaleReqType transType = new PosCreditOfflineSaleReqType();
                request.Ver10.Transaction.Item = transType;
                request.Ver10.Transaction.ItemElementName = ItemChoiceType1.CreditOfflineSale;
                // Setting AllowDupSpecified to false leaves the AllowDup element out of the
                // serialized XML. Amt is the total including tip, for example 30.00 plus 5.00
                // gives 35.00.
                transType.Block1 = new CreditOfflineSaleReqBlock1Type
                {
                    AllowDupSpecified = false,
                    Amt = amount + tip,
                    CardData = new CardDataType(),
                    OfflineAuthCode = voiceAuthCode
                };

                // The gratuity element is only emitted for a non-zero tip. A zero tip leaves it
                // out entirely.
                if (tip != 0.0m)
                {
                    transType.Block1.GratuityAmtInfo = tip;
                    transType.Block1.GratuityAmtInfoSpecified = true;
                }

                // Track data wins if either track is present. Only when both are empty does the
                // request fall back to the keyed card number and expiration.
                if (!String.IsNullOrEmpty(card.Track1) || !String.IsNullOrEmpty(card.Track2))
                {
                    // The two tracks are wrapped in sentinels. Track1 "T1" and Track2 "T2" give
                    // "%T1?;T2?", and an empty Track1 gives "%?;T2?".
                    CardDataTypeTrackData cardData = new CardDataTypeTrackData
                    {
                        Value = $"%{card.Track1}?;{card.Track2}?"
                    };
                    transType.Block1.CardData.Item = cardData;
                }
                else
                {
                    CardDataTypeManualEntry cardData = new CardDataTypeManualEntry();
                    transType.Block1.CardData.Item = cardData;
                    cardData.CardNbr = card.Number;
                    // Card-present and reader-present are only serialized for Swiped accounts. For
                    // other types the N value is assigned, but its Specified flag is false, so the
                    // element is omitted.
                    cardData.CardPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.CardPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                    // Expiration is read as two month digits followed by two year digits, and the
                    // year is put in the 2000s (year digits yy become 2000 + yy). A string shorter
                    // than four characters or with non-digits throws from Substring or int.Parse,
                    // uncaught here.
                    cardData.ExpMonth = int.Parse(card.Expiration.Substring(0, 2));
                    cardData.ExpYear = 2000 + int.Parse(card.Expiration.Substring(2, 2));
                    cardData.ReaderPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.ReaderPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                    // CVV and ZIP are only attached on the manual-entry path. A swiped request
                    // carries neither.
                    if (!string.IsNullOrEmpty(cvvData))
                    {
                        cardData.CVV2 = cvvData;
                        cardData.CVV2StatusSpecified = true;
                    }
                    // address is only dereferenced here, so it must be non-null whenever the card
                    // has no track data.
                    if (!string.IsNullOrEmpty(address.ZipCode))
                        transType.Block1.CardHolderData = new CardHolderDataType { CardHolderZip = address.ZipCode };
                }

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.CreditOfflineSaleRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                    // The authorization code stored is the caller's voice code, not a value from
                    // the response.
                    transactionInfo.AuthorizationCode = voiceAuthCode;
                    transactionInfo.ReferenceNumber = result.Ver10.Header.GatewayTxnId.ToString();
                    transactionInfo.IsSettled = true;
                }
                else
                {
                    HandleBadResult(result);
                }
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

            return true;
        }

        public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo("PreAuth", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            approvedAmount = 0.0m;
            return true;
        }

        public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("PreAuthCapture", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            return true;
        }

        /// <summary>
        /// Sends a card-based return for the absolute amount. On success, transactionInfo takes the
        /// new gateway id and is marked settled.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Refund", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                request.Ver10.Transaction = new PosRequestVer10Transaction { ItemElementName = ItemChoiceType1.CreditReturn };

                PosCreditReturnReqType transTypeReturn = new PosCreditReturnReqType();
                request.Ver10.Transaction.Item = transTypeReturn;
                // Sign does not matter: an amount of -15.00 or 15.00 sends 15.00. The tip argument
                // is not added to Amt.
                transTypeReturn.Block1 = new CreditReturnReqBlock1Type
                {
                    AllowDupSpecified = false,
                    Amt = Math.Abs(amount),
                    CardData = new CardDataType()
                };

                // Same track-first rule and sentinel format as Sale and ForceCapture.
                if (!String.IsNullOrEmpty(card.Track1) || !String.IsNullOrEmpty(card.Track2))
                {
                    CardDataTypeTrackData cardData = new CardDataTypeTrackData
                    {
                        Value = $"%{card.Track1}?;{card.Track2}?"
                    };
                    transTypeReturn.Block1.CardData.Item = cardData;
                }
                else
                {
                    // Unlike Sale and ForceCapture, the manual path here sends no CVV or ZIP, so
                    // the address is not needed.
                    CardDataTypeManualEntry cardData = new CardDataTypeManualEntry();
                    transTypeReturn.Block1.CardData.Item = cardData;
                    cardData.CardNbr = card.Number;
                    cardData.CardPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.CardPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                    cardData.ExpMonth = int.Parse(card.Expiration.Substring(0, 2));
                    cardData.ExpYear = 2000 + int.Parse(card.Expiration.Substring(2, 2));
                    cardData.ReaderPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.ReaderPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                }

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.CreditReturnRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                    transactionInfo.IsSettled = true;
                    // The return's own gateway id replaces ReferenceNumber, so a later VoidRefund
                    // targets this return and not the original sale.
                    transactionInfo.ReferenceNumber = result.Ver10.Header.GatewayTxnId.ToString();
                }
                else
                {
                    HandleBadResult(result);
                }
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

            return true;
        }

        /// <summary>
        /// Turns a non-zero gateway response code into an exception. Every branch throws, so
        /// callers treat a call to it as the end of the failure path.
        /// </summary>
        protected void HandleBadResult(PosResponse posResponse)
        {
            Logger?.LogDebug(@"Beginning logic for HandleBadResult");

            switch (posResponse.Ver10.Header.GatewayRspCode)
            {
                case -1:
                    throw new CreditCardException("POS Gateway error");

                case -2:
                    throw new CreditCardException("Authentication error");

                case -21:
                    throw new CreditCardException("Unauthorized");

                case 1:
                    throw new CreditCardException("Gateway system error");

                case 2:
                    throw new CreditCardException("Duplicate transactions");

                case 3:
                    throw new CreditCardException("Invalid original transaction");

                case 4:
                    throw new CreditCardException("Transaction already associated with batch");

                case 5:
                    throw new CreditCardException("No current batch");

                case 6:
                    throw new CreditCardException("Invalid return amount");

                case 7:
                    throw new CreditCardException("Invalid report parameters");

                case 8:
                    throw new CreditCardException("Bad track data");

                // BatchClose checks for code 9 before calling here, so this message only appears
                // for other operations.
                case 9:
                    throw new CreditCardException("No transaction associated with batch");

                // Code 10 is the only case with a distinct exception type, which lets BatchSummary
                // catch an empty report while every other failure still propagates as
                // CreditCardException.
                case 10:
                    throw new EmptyReportException("Empty report");

                case 11:
                    throw new CreditCardException("Original transaction not CPC");

                case 12:
                    throw new CreditCardException("Invalid CPC data");

                case 13:
                    throw new CreditCardException("Invalid edit data");

                case 14:
                    throw new CreditCardException("Invalid card number");

                case 15:
                    throw new CreditCardException("Batch close in progress");

                // For unlisted codes, the gateway's message is used when present, with the code
                // appended in parentheses: message "X" and code 30 give "X(30)". With no message,
                // the text is a fixed prefix followed by the code.
                default:
                    StringBuilder sb = new StringBuilder();
                    if (string.IsNullOrEmpty(posResponse.Ver10.Header.GatewayRspMsg))
                    {
                        sb.Append($"Heartland Error: {posResponse.Ver10.Header.GatewayRspCode}");
                    }
                    else
                    {
                        sb.Append(posResponse.Ver10.Header.GatewayRspMsg);
                        sb.Append("(");
                        sb.Append(posResponse.Ver10.Header.GatewayRspCode.ToString());
                        sb.Append(")");
                    }
                    throw new CreditCardException(sb.ToString());
            }
        }

        /// <summary>
        /// Only CreditProcessorOptions.Balance is reported as supported. Every other option value
        /// yields false.
        /// </summary>
        public bool HasOption(CreditProcessorOptions option)
        {
            Logger?.LogDebug(
                @"Beginning logic for HasOption
Option: {option}",
                option);

            return option switch
            {
                CreditProcessorOptions.Balance => true,
                _ => false,
            };
        }

        /// <summary>
        /// Authorizes and captures in one request, allowing partial approval. It fills
        /// transactionInfo with the authorization, the gateway id, the acquirer reference and the
        /// AVS and CVV results, and returns the approved amount.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            LogMethodInfo("Sale", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            // Stays zero if anything throws, because the out value is only replaced after an
            // accepted response.
            approvedAmount = 0.0m;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                request.Ver10.Transaction = new PosRequestVer10Transaction();

                PosCreditSaleReqType transType = new PosCreditSaleReqType();
                request.Ver10.Transaction.Item = transType;
                request.Ver10.Transaction.ItemElementName = ItemChoiceType1.CreditSale;
                // Partial authorization is allowed and sent explicitly. Amt is the total including
                // tip.
                transType.Block1 = new CreditSaleReqBlock1Type
                {
                    AllowDupSpecified = false,
                    AllowPartialAuth = booleanType.Y,
                    AllowPartialAuthSpecified = true,
                    Amt = (amount + tip),
                    CardData = new CardDataType()
                };


                // Keyed accounts are flagged as internet e-commerce. Other account types leave the
                // e-commerce element out.
                if (merchantAccountType == MerchantAccountType.Keyed)
                {
                    transType.Block1.Ecommerce = eCommerceType.Internet;
                    transType.Block1.EcommerceSpecified = true;
                }

                // As in ForceCapture, a zero tip omits the gratuity element.
                if (tip != 0.0m)
                {
                    transType.Block1.GratuityAmtInfo = tip;
                    transType.Block1.GratuityAmtInfoSpecified = true;
                }

                // Track data takes priority. CVV and ZIP below are only sent when both tracks are
                // empty.
                if (!string.IsNullOrEmpty(card.Track1) || !string.IsNullOrEmpty(card.Track2))
                {
                    CardDataTypeTrackData cardData = new CardDataTypeTrackData
                    {
                        Value = $"%{card.Track1}?;{card.Track2}?"
                    };
                    transType.Block1.CardData.Item = cardData;
                }
                else
                {
                    CardDataTypeManualEntry cardData = new CardDataTypeManualEntry();
                    transType.Block1.CardData.Item = cardData;
                    cardData.CardNbr = card.Number;
                    cardData.CardPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.CardPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                    cardData.ExpMonth = int.Parse(card.Expiration.Substring(0, 2));
                    cardData.ExpYear = 2000 + int.Parse(card.Expiration.Substring(2, 2));
                    cardData.ReaderPresent = merchantAccountType == MerchantAccountType.Swiped ? booleanType.Y : booleanType.N;
                    cardData.ReaderPresentSpecified = merchantAccountType == MerchantAccountType.Swiped;
                    if (!string.IsNullOrEmpty(cvvData))
                    {
                        cardData.CVV2 = cvvData;
                        cardData.CVV2StatusSpecified = true;
                    }
                    if (!string.IsNullOrEmpty(address.ZipCode))
                        transType.Block1.CardHolderData = new CardHolderDataType { CardHolderZip = address.ZipCode };
                }

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.CreditSaleRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");

                    // A successful sale response is read directly as the issuer status block, and
                    // this relies on the element-name check above.
                    AuthRspStatusType block1 = (AuthRspStatusType)result.Ver10.Transaction.Item;

                    // A success header can still carry an issuer decline. Any response code other
                    // than these two throws with the issuer's text, and transactionInfo is left
                    // unchanged.
                    if (block1.RspCode != "00" && block1.RspCode != "10")
                    {
                        throw new CreditCardException(block1.RspText);
                    }

                    transactionInfo.AuthorizationCode = block1.AuthCode;
                    transactionInfo.ReferenceNumber = result.Ver10.Header.GatewayTxnId.ToString();
                    // AcquirerReferenceData keeps the issuer-side reference number.
                    // ReferenceNumber keeps the gateway id that Adjust and the voids parse later.
                    transactionInfo.AcquirerReferenceData = block1.RefNbr;
                    transactionInfo.IsSettled = true;
                    // The approved amount excludes the tip when the gateway gives none. With
                    // amount 20.00 and tip 5.00, 25.00 is requested, and without AuthAmt the
                    // method reports 20.00; if AuthAmt is present, that value is reported as is.
                    approvedAmount = block1.AuthAmtSpecified ? block1.AuthAmt : amount;
                    // The issuer's AVS and CVV result codes; a check that was not sent or not
                    // made comes back without a code. Only the ZIP is sent, never a street.
                    transactionInfo.AvsResult = block1.AVSRsltCode switch
                    {
                        "Y" or "X" or "D" or "M" => AvsResult.Match,
                        "Z" or "W" or "P" => AvsResult.PostalCodeMatched,
                        "A" => AvsResult.ZipNoMatchAddressMatch,
                        "B" => AvsResult.AddressMatched,
                        "N" => AvsResult.Invalid,
                        _ => AvsResult.NotChecked,
                    };
                    // Only M and N map to a definite result. Any other code, including a missing
                    // one, becomes NotVerified.
                    transactionInfo.CvvResult = block1.CVVRsltCode switch
                    {
                        "M" => CvvResult.Match,
                        "N" => CvvResult.NoMatch,
                        _ => CvvResult.NotVerified,
                    };
                }
                else
                {
                    HandleBadResult(result);
                }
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

            return true;
        }

        /// <summary>
        /// Shared by VoidRefund and VoidSale. A void is identified only by the gateway id in
        /// ReferenceNumber, so invoiceNumber and amount have no effect on the request.
        /// </summary>
        private bool VoidInternal(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("VoidInternal", merchantAccountType, connectionProperties, transactionInfo);

            HeartlandConnectionProperties heartlandProperties = (HeartlandConnectionProperties)connectionProperties;

            try
            {
                PosRequest request = GetPosRequest(merchantAccountType, heartlandProperties);

                request.Ver10.Transaction = new PosRequestVer10Transaction { ItemElementName = ItemChoiceType1.CreditVoid };

                PosCreditVoidReqType transTypeVoid = new PosCreditVoidReqType();
                request.Ver10.Transaction.Item = transTypeVoid;
                // Needs the integer id left by Sale, ForceCapture or Refund. A null or non-numeric
                // ReferenceNumber throws from int.Parse outside the caught types.
                transTypeVoid.GatewayTxnId = int.Parse(transactionInfo.ReferenceNumber);

                PosResponse result = MakeRequest(heartlandProperties, request);

                if (result.Ver10.Header.GatewayRspCode == 0)
                {
                    if (result.Ver10.Transaction.ItemElementName != ItemChoiceType2.CreditVoidRsp)
                        throw new CreditCardException("Received unexpected response from POS Gateway.");
                }
                else
                {
                    // A successful void changes nothing on transactionInfo. The caller only learns
                    // of success from the returned true.
                    HandleBadResult(result);
                }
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

            return true;
        }

        /// <summary>
        /// Voids a return by its gateway id. It takes the same path as VoidSale, because the
        /// gateway void request does not distinguish the two.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, amount, transactionInfo);
        }

        /// <summary>
        /// Voids a sale by its gateway id through the shared VoidInternal path.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            return VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, amount, transactionInfo);
        }

        /// <summary>
        /// The method name is concatenated into the message template itself, while the other values
        /// fill placeholders. connectionProperties and transactionInfo are dereferenced without
        /// null checks, so every caller must pass both non-null.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo)
        {
            Logger?.LogDebug(
                @"Beginning logic for " + methodName + @": 
 Merchant Account Type: {merchantAccountType}
 ConnectionProperty: {connectionProperties}
 Credit Transaction Info: {terminalId}",
                merchantAccountType,
                connectionProperties.JsonSettings,
                transactionInfo.TerminalId);
        }

        #endregion
    }
}
