/*
 * Drives a card payment terminal through a request/response client for sales, refunds, voids, tip
 * adjusts, pad resets, parameter downloads and device discovery. Initialize runs discovery, which
 * finds the terminal's IP from its serial number and creates the processor client; until a client
 * exists, the transaction methods return Failure with the offline message. Each transaction builds
 * a request carrying the merchant, operator, lane and current sequence number, sends it, and turns
 * an "Approved" or "Success" reply into a result with card data. Any other reply goes through
 * GetResponseCode. Two pieces of state are shared across calls: the sequence number, replaced from
 * each successful reply, and per-order invoice numbers and transaction details stored in the
 * order's additional data.
 */
using Syrator.Credit;
using Syrator.Credit.Core;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Requests;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Resources;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.Data;
using Syrator.Hardware.PaymentDevice.WelvaVio.Extensions;
using Syrator.Hardware.PaymentDevice.WelvaVio.Properties;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Payment.Common;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Settings;
using Syrator.Integration.Settings;
using Pos.Windows;
using Pos.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ClientInterface = Pos.Windows.ClientInterface;
using Messages = Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Resources.Messages;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.BusinessLogic
{
    /// <inheritdoc />
    internal class DCDirectPaymentProvider : PaymentDeviceManager, IBraraVoProvider, IDCDirectDeviceManager
    {
        #region private Fields
        /// <summary>
        /// Supplies the current employee and terminal IDs for requests. GenerateInvoiceNumber,
        /// GetTransactionDetail and SetTransactionDetail cast it to the concrete ClientInterface to
        /// read and write order additional data.
        /// </summary>
        private readonly IClientInterface _clientInterface;
        private readonly ILocationSettings _locationSettings;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Null unless injected or set by DeviceDiscovery. Sale, Refund, Void and Adjust test it
        /// first and return Failure with the offline message when it is null. A successful
        /// discovery replaces it with a new client for the found IP.
        /// </summary>
        private IProcessWithRetryService _processorClient;
        /// <summary>
        /// Port from the device settings, kept as text because ProcessWithRetryService is built
        /// from an IP string and a port string.
        /// </summary>
        private string _port;
        /// <summary>
        /// Taken from the settings' TerminalId; DeviceDiscovery passes it to
        /// DCDirectDeviceClient.Find to look up the terminal's IP.
        /// </summary>
        private string _deviceSerialNumber;
        private string _merchantID;
        /// <summary>
        /// Sent as SequenceNo in every request built here. It starts at this literal and
        /// SetSequenceNumber replaces it with the non-blank SequenceNo of each successful Sale,
        /// Refund, Void or Adjust reply, so the next request carries the value the device last
        /// returned.
        /// </summary>
        private string _sequenceNumber = "0010010010";
        /// <summary>
        /// When true, Sale sets the gratuity fields so the device shows tip suggestions; Void,
        /// Refund and Adjust do not read it.
        /// </summary>
        private readonly bool _promptForTip;
        #endregion

        /// <summary>
        /// Reads the static PosWindowsClient.ClientInterface, not the injected _clientInterface.
        /// Sale uses it with a null-conditional call, so when it is null the order is null and no
        /// tax is sent.
        /// </summary>
        private ClientInterface ClientInterface
        {
            get
            {
                return PosWindowsClient.ClientInterface;
            }
        }

        /// <summary>
        /// Returns this instance. GetManagerDelegate casts a device's Manager to
        /// IDCDirectDeviceManager to bind the reset, download and discovery menu actions.
        /// </summary>
        public IPaymentDeviceManager Manager
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="clientInterface"></param>
        /// <param name="locationSettings"></param>
        /// <param name="integrationSettingsFactory"></param>
        /// <param name="loggerFactory"></param>
        /// <param name="welvaVioDatacapPaymentDeviceSettings"></param>
        /// <param name="processorClient"></param>
        public DCDirectPaymentProvider(IClientInterface clientInterface,
            ILocationSettings locationSettings,
            IIntegrationSettingsFactory integrationSettingsFactory,
            ILoggerFactory loggerFactory,
            WelvaVioDatacapPaymentDeviceSettings welvaVioDatacapPaymentDeviceSettings,
            IProcessWithRetryService processorClient = null)
            : base(loggerFactory.CreateLogger<DCDirectPaymentProvider>())
        {
            // Only stores dependencies and settings; no device contact happens here. The processor
            // client stays null unless one is passed in, so Initialize (discovery) must run before
            // transactions can reach the device.
            _clientInterface = clientInterface;
            _locationSettings = locationSettings;
            _integrationSettingsFactory = integrationSettingsFactory;
            _loggerFactory = loggerFactory;
            // Made from the same factory as the logger handed to the base class, so both log under
            // this class's category.
            _logger = loggerFactory.CreateLogger<DCDirectPaymentProvider>();
            _processorClient = processorClient;
            _deviceSerialNumber = welvaVioDatacapPaymentDeviceSettings.TerminalId;
            // The numeric port is turned into text here once, because DeviceDiscovery builds the
            // client from strings.
            _port = welvaVioDatacapPaymentDeviceSettings.Port.ToString();
            _merchantID = welvaVioDatacapPaymentDeviceSettings.MerchantId;
            _promptForTip = welvaVioDatacapPaymentDeviceSettings.PromptForTip;
        }

        #region override Methods
        /// <inheritdoc />
        public PaymentDeviceResult Initialize()
        {
            // The PaymentDeviceManagerResult from discovery is returned as a PaymentDeviceResult.
            // Failure here leaves the processor client as it was, so later transactions still
            // report the offline message if none was set.
            return DeviceDiscovery();
        }

        /// <inheritdoc />
        public PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest transRequest)
        {
            // Sale flow: offline check, argument guards, zero-amount shortcut, validation, invoice
            // number, amount and optional tip and manual-entry setup, one EMVSale request, then
            // mapping of the reply. Everything sits in one try, so any exception, including a
            // failed guard, becomes an Error result with the generic transaction message.
            try
            {
                // Checked before the guards, so with no client even a null request returns Failure
                // instead of Error.
                if (_processorClient == null)
                {
                    _logger.LogError("Sale : " + Messages.OfflineDeviceErrorMessage);
                    return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failure, Messages.OfflineDeviceErrorMessage);
                }

                Guard.ArgumentNotNull(transRequest, "request");
                Guard.ArgumentNotNull(transRequest.PaymentDevice, "request.PaymentDevice");
                Guard.ArgumentNotNull(transRequest.AdditionalData, "request.AdditionalData");
                // May be null when the additional data carries no payment type;
                // IsTransactionRequestValid accepts null, and GetCardTypeForRequest then leaves
                // CardType null.
                var paymentType = PaymentDevicePacker.GetPaymentType(transRequest.AdditionalData);

                // A zero amount is treated as an immediate success of 0.00 without contacting the
                // device. This test precedes validation, which would otherwise reject zero. A
                // negative amount is not caught here and fails validation.
                if (transRequest.Amount == 0.00m)
                {
                    return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Success, 0.00m, 0.00m);
                }

                // Rejects payment types other than credit, debit or none, and amounts at or below
                // zero, returning Failure with the validation text.
                if (!IsTransactionRequestValid(paymentType, transRequest.Amount, out string validationMsg))
                {
                    return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failure, validationMsg);
                }

                var orderId = PaymentDevicePacker.GetOrderId(transRequest.AdditionalData);

                // The order supplies only the tax value. The id text is converted with
                // Convert.ToInt64, so a non-numeric order id throws and the sale ends as Error.
                var order = ClientInterface?.GetOrder(Convert.ToInt64(orderId), false);
                // Produces "<orderId>-<serial>", for example "1234-1" for an order with no stored
                // invoice. The same value is sent as InvoiceNo, RefNo and CustomerCode.
                var invoiceNumber = GenerateInvoiceNumber(orderId);
                var isManualEntry = PaymentDevicePacker.GetUseManualEntry(transRequest.AdditionalData);

                TipAndSignatureOptions tipAndSignatureOptions = _locationSettings.Options.Payment.TipAndSignature;
                Account account = null;

                // Purchase and Tax are both formatted with the "0.00" pattern. Tax is left null
                // when no order was found.
                Amount _Amount = new Amount
                {
                    Purchase = transRequest.Amount.ToDecimal("0.00"),
                    Tax = order != null ? order.Tax.ToDecimalString("0.00") : null
                };

                // Gratuity carries the literal mode value and GratuitySuggestions carries the text
                // built from the location's tip options. When tips are off, both stay unset.
                if (_promptForTip)
                {
                    _Amount.Gratuity = "SuggestivePrompt";
                    _Amount.GratuitySuggestions = GetCalculatedGratuitySuggestions(tipAndSignatureOptions, transRequest.Amount);
                }

                // For manual entry the account number is sent as the literal "Prompt". Otherwise
                // Account stays null.
                if (isManualEntry)
                {
                    account = new Account
                    {
                        AcctNo = "Prompt"
                    };
                }

                // Each sale gets a fresh GUID as UserTrace and the current _sequenceNumber.
                // RecordNo is sent as a fixed literal; the RecordNo in the reply is what Void and
                // Adjust later send back. Duplicates are set to None and partial approval to
                // Disallow.
                var saleRequest = new SaleRequest
                {
                    Transaction = new Transaction
                    {
                        MerchantID = _merchantID,
                        CardHolderID = "Allow_V2",
                        OperatorID = _clientInterface.CurrentEmployeeId.ToString(),
                        LaneID = _clientInterface.CurrentTerminalId,
                        Amount = _Amount,
                        PartialAuth = "Disallow",
                        CardType = GetCardTypeForRequest(paymentType),
                        UserTrace = System.Guid.NewGuid().ToString(),
                        SequenceNo = _sequenceNumber,
                        InvoiceNo = invoiceNumber,
                        RefNo = invoiceNumber,
                        RecordNo = "RecordNumberRequested",
                        Frequency = TransactionTokenFrequency.Recurring.ToString(),
                        TranCode = TranCode.EMVSale.ToString(),
                        ReturnClearExpDate = "Allow",
                        CollectData = "CardholderName",
                        Account = account,
                        Duplicate = DuplicateAllowType.None.ToString(),
                        TranInfo = new TranInfo
                        {
                            CustomerCode = invoiceNumber
                        }
                    }
                };

                // Blocks until the client returns. A null reply is handled by the else branch.
                TransactionResponse response = _processorClient.ProcessRequest<SaleRequest, TransactionResponse>(saleRequest);

                // Only these two status strings count as success. Every other status, and a null
                // reply, goes to GetResponseCode.
                if (response?.CmdStatus == "Approved" || response?.CmdStatus == "Success")
                {
                    _logger.LogInformation("Sale : Response has been received successfully for Inovice No." + response.InvoiceNo);
                    var additionData = new NameValuePairs();
                    // Besides filling the card data, this stores the reply's sequence number for
                    // the next request.
                    SetAdditionalDataForCreditCard(additionData, response);

                    // Convert.ToDecimal turns a null gratuity string into 0, so a reply without a
                    // tip yields a gratuity of 0.
                    return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Success, response.Purchase, Convert.ToDecimal(response.Gratuity), additionData);
                }
                else
                {
                    // For a null reply GetResponseCode catches the resulting exception and returns
                    // Error with the generic transaction message.
                    var responseCode = GetResponseCode(response);
                    _logger.LogInformation("Sale : Error response has been received with ErrorStatus : " + response?.CmdStatus + " - Message : " + response?.TextResponse);
                    return new PaymentDeviceSaleResult(responseCode.Item1, responseCode.Item2);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged but the caller receives only the generic message.
                _logger.LogError(ex, "Sale : " + ex.Message);
                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Error, Messages.TransactionErrorMessage);
            }
            finally
            {
                // Runs on every exit from the try, including the zero-amount and offline early
                // returns. The reset is queued on the thread pool and not awaited, so the sale
                // result returns without waiting for it.
                Task.Run(() => EMVPadReset());
            }
        }

        /// <summary>
        /// Maps CmdStatus to a result code and text. "Success" and "Approved" give Success with
        /// TextResponse, "DeclinedOffline" gives DeclinedOffline, and "Error", "Declined", any
        /// other value or a null status give Failure with the text from GetErrorResponse. A null
        /// response throws on the switch and is caught, yielding Error with the generic transaction
        /// message.
        /// </summary>
        private Tuple<PaymentDeviceResultCode, string> GetResponseCode(DCDirectBaseResponse response)
        {
            Tuple<PaymentDeviceResultCode, string> resultCode = null;
            try
            {
                switch (response.CmdStatus)
                {
                    case "Success":
                    case "Approved":
                        resultCode = Tuple.Create(PaymentDeviceResultCode.Success, response.TextResponse);
                        break;
                    case "Error":
                        resultCode = Tuple.Create(PaymentDeviceResultCode.Failure, GetErrorResponse(response));
                        break;
                    case "Declined":
                        resultCode = Tuple.Create(PaymentDeviceResultCode.Failure, GetErrorResponse(response));
                        break;
                    case "DeclinedOffline":
                        resultCode = Tuple.Create(PaymentDeviceResultCode.DeclinedOffline, GetErrorResponse(response));
                        break;
                    default:
                        resultCode = Tuple.Create(PaymentDeviceResultCode.Failure, GetErrorResponse(response));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Swallowed rather than rethrown, so callers always get a tuple back.
                _logger.LogError("GetResponseCode : " + ex.Message, ex);
                resultCode = Tuple.Create(PaymentDeviceResultCode.Error, Messages.TransactionErrorMessage);
            }

            return resultCode;
        }

        /// <summary>
        /// Joins the non-null parts into one text. For example, origin "Processor", status
        /// "Declined" and text "DECLINED" give "Response Origin: Processor\nCmd Status:
        /// Declined\nText Response: DECLINED". All parts null give an empty string.
        /// </summary>
        private string GetErrorResponse(DCDirectBaseResponse response)
        {
            var sb = new StringBuilder();
            if (response.ResponseOrigin != null)
            {
                sb.Append("Response Origin: " + response.ResponseOrigin + "\n");
            }
            if (response.CmdStatus != null)
            {
                sb.Append("Cmd Status: " + response.CmdStatus + "\n");
            }
            if (response.TextResponse != null)
            {
                sb.Append("Text Response: " + response.TextResponse);
            }

            return sb.ToString();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Validates the transaction request
        /// </summary>
        /// <param name="paymentType">Payment Type</param>
        /// <param name="amount">Requested Amount</param>
        /// <param name="message">Validation message</param>
        /// <returns>Returns true when Validation successful otherwise returns false</returns>
        public bool IsTransactionRequestValid(PaymentType? paymentType, decimal amount, out string message)
        {
            // The payment type is checked before the amount, so an unsupported type with a zero
            // amount reports only the type. A null type passes. The message is set to empty first
            // so the out parameter is assigned on every path that returns.
            try
            {
                message = string.Empty;

                if (paymentType != PaymentType.CreditCard && paymentType != PaymentType.Debit && paymentType != null)
                {
                    // Reads as "<type> <message>", with the type's enum name first.
                    message = $"{paymentType} {Messages.PaymentTypeErrorMessage}";
                    return false;
                }
                else if (amount <= 0)
                {
                    message = Messages.ZeroAmountErrorMessage;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("IsTransactionRequestValid : " + ex.Message, ex);
                // Rethrown after logging; Sale and Refund catch it in their own handlers.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Builds the comma-separated suggestion text for the device. Percent mode rounds each
        /// percentage of the purchase to two places; fixed mode rounds each configured amount. Any
        /// other tip type gives an empty string. An exception is logged and an empty string
        /// returned, so the sale still goes ahead.
        /// </summary>
        private string GetCalculatedGratuitySuggestions(TipAndSignatureOptions tipAndSignatureOptions, decimal purchaseAmount)
        {
            var tipSuggestions = string.Empty;
            try
            {
                var calculatedGratuitySuggestions = new StringBuilder();
                if (tipAndSignatureOptions.TipType == TipType.Percent)
                {
                    // For example, TipAmount1 = 15 and a purchase of 40.00 give 15 × 40.00 / 100 =
                    // 6.00. Rounding is to the nearest value at two decimals.
                    var tipAmount1 = MoneyHelper.Round((tipAndSignatureOptions.TipAmount1 * purchaseAmount / 100), RoundingMethod.Nearest, 2);
                    var tipAmount2 = MoneyHelper.Round((tipAndSignatureOptions.TipAmount2 * purchaseAmount / 100), RoundingMethod.Nearest, 2);
                    var tipAmount3 = MoneyHelper.Round((tipAndSignatureOptions.TipAmount3 * purchaseAmount / 100), RoundingMethod.Nearest, 2);
                    // Each entry holds the percentage, a dollar label and the value, with the
                    // computed amount written into both of the last two. Entries after the first
                    // begin with a comma.
                    calculatedGratuitySuggestions.Append(string.Format("{0}% - ${1} : {2}", tipAndSignatureOptions.TipAmount1, tipAmount1, tipAmount1));
                    calculatedGratuitySuggestions.Append(string.Format(",{0}% - ${1} : {2}", tipAndSignatureOptions.TipAmount2, tipAmount2, tipAmount2));
                    calculatedGratuitySuggestions.Append(string.Format(",{0}% - ${1} : {2}", tipAndSignatureOptions.TipAmount3, tipAmount3, tipAmount3));
                    // A fixed zero-tip choice always ends the percent list.
                    calculatedGratuitySuggestions.Append(",0% - $0:0.00");
                }
                else if (tipAndSignatureOptions.TipType == TipType.FixedAmount)
                {
                    // Fixed mode prints the configured amount as given in the label and its
                    // rounded form as the value.
                    calculatedGratuitySuggestions.Append(string.Format("${0} : {1}", tipAndSignatureOptions.TipAmount1, MoneyHelper.Round(tipAndSignatureOptions.TipAmount1, RoundingMethod.Nearest, 2)));
                    calculatedGratuitySuggestions.Append(string.Format(",${0} : {1}", tipAndSignatureOptions.TipAmount2, MoneyHelper.Round(tipAndSignatureOptions.TipAmount2, RoundingMethod.Nearest, 2)));
                    calculatedGratuitySuggestions.Append(string.Format(",${0} : {1}", tipAndSignatureOptions.TipAmount3, MoneyHelper.Round(tipAndSignatureOptions.TipAmount3, RoundingMethod.Nearest, 2)));
                    // A fixed zero-tip choice always ends the fixed-amount list.
                    calculatedGratuitySuggestions.Append(",$0:0.00");
                }

                _logger.LogInformation("GetCalculatedGratuitySuggestions : Gratuity format with Calculated Amount : " + calculatedGratuitySuggestions.ToString());
                tipSuggestions = calculatedGratuitySuggestions.ToString();
            }
            catch (Exception ex)
            {
                _logger.LogError("GetCalculatedGratuitySuggestions : " + ex.Message, ex);
            }

            return tipSuggestions;
        }

        /// <summary>
        /// Fills a successful reply's data in a set order: the sequence number is stored first,
        /// then the transaction fields, then the card type and payment type fields through
        /// PaymentDevicePacker.
        /// </summary>
        private void SetAdditionalDataForCreditCard(NameValuePairs additionalData, TransactionResponse response, string referenceNumber = "")
        {
            SetSequenceNumber(response);
            SetAdditionalTransactionData(additionalData, response, referenceNumber);
            SetAdditionalDataForLegacyCredit(additionalData, response);
        }

        private void SetSequenceNumber(DCDirectBaseResponse response)
        {
            // A null reply or a blank SequenceNo keeps the previous value, so the sequence never
            // becomes empty.
            if (response != null && !string.IsNullOrWhiteSpace(response.SequenceNo))
            {
                _sequenceNumber = response.SequenceNo;
                _logger.LogInformation("SetSequenceNumber : SequenceNumber : " + _sequenceNumber + " has been set.");
            }
        }

        /// <summary>
        /// Copies reply fields into the pairs under PaymentDeviceField keys, pairing each key with
        /// the reply property written beside it. Both guards throw before anything is added.
        /// </summary>
        private void SetAdditionalTransactionData(NameValuePairs additionalData, TransactionResponse response, string referenceNumber = "")
        {
            Guard.ArgumentNotNull(additionalData, "additionalData");
            Guard.ArgumentNotNull(response, "response");
            _logger.LogInformation("SetAdditionalTransactionData : Started Setting Additional data");
            additionalData.Add(PaymentDeviceField.AcqRefData.ToString(), response.RecordNo);
            additionalData.Add(PaymentDeviceField.RCT.ToString(), response.AcqRefData);
            additionalData.Add(PaymentDeviceField.OriginalTransactionId.ToString(), response.InvoiceNo);
            additionalData.Add(PaymentDeviceField.PhysicalEntryMethod.ToString(), response.Authorize.ToString());
            additionalData.Add(PaymentDeviceField.UseTrace.ToString(), response.UserTrace);
            additionalData.Add(PaymentDeviceField.ProcessData.ToString(), response.ProcessData);
            additionalData.Add(PaymentDeviceField.RefNo.ToString(), response.RefNo);
            // These two keys are always added with empty values.
            additionalData.Add(PaymentDeviceField.AccountName.ToString(), string.Empty); //AIDName
            additionalData.Add(PaymentDeviceField.VendorId.ToString(), string.Empty); // VendorId
            additionalData.Add(PaymentDeviceField.EMVApplicationIdentifier.ToString(), response.AID);  // AID
            additionalData.Add(PaymentDeviceField.EMVTerminalTransactionInformation.ToString(), response.TVR);// TVR
            additionalData.Add(PaymentDeviceField.EMVTerminalTransactionInformation2.ToString(), response.TSI);// TSI
            additionalData.Add(PaymentDeviceField.TranCode_Label.ToString(), response.ApplicationLabel);//ApplicationLabel
            additionalData.Add(PaymentDeviceField.TranCode_Response.ToString(), response.CmdStatus);//CmdStatus
            additionalData.Add(PaymentDeviceField.EntryMethodUsed.ToString(), response.EntryMethod); // EntryMethod
            additionalData.Add(PaymentDeviceField.CardHolderID.ToString(), response.CardHolderID);
            additionalData.Add(PaymentDeviceField.TranCode_Date.ToString(), response.Date);
            additionalData.Add(PaymentDeviceField.TranCode_Time.ToString(), response.Time);
            // The cardholder name is added only when non-blank, so the key is absent otherwise.
            if (!String.IsNullOrWhiteSpace(response.CardholderName))
            {
                additionalData.Add(PaymentDeviceField.CardholderName.ToString(), response.CardholderName);
            }
            // Reduced to a flag: a CVM of "SIGN" in any letter case gives "1", and anything else,
            // including null, gives "0".
            int cvmMethod = 0;
            if (response.CVM?.ToUpper() == "SIGN")
            {
                cvmMethod = 1;
            }
            additionalData.Add(PaymentDeviceField.CVMMethod.ToString(), cvmMethod.ToString());
            _logger.LogInformation("SetAdditionalTransactionData : End Setting Additional data");
        }

        /// <summary>
        /// Resolves the reply's card type string into the brand, device payment type and payment
        /// type. It stores them both under raw keys and through the PaymentDevicePacker setters,
        /// along with the account number, auth code, cardholder name and expiry.
        /// </summary>
        private void SetAdditionalDataForLegacyCredit(NameValuePairs additionalData, TransactionResponse response)
        {
            Guard.ArgumentNotNull(additionalData, "additionalData");
            Guard.ArgumentNotNull(response, "response");
            _logger.LogInformation("SetAdditionalDataForLegacyCredit : Started Setting Additional data");
            CardType cardType;
            PaymentDevicePaymentType paymentDeviceType;
            PaymentType? paymentType;
            // An unknown or null card type gives brand None, device type None and payment type
            // null; debit gives brand None with debit types.
            GetCardType(response.CardType, out cardType, out paymentDeviceType, out paymentType);
            _logger.LogInformation("SetAdditionalDataForLegacyCredit : GetCardType : CardType : " + cardType.ToString() + " , PaymentDevicePaymentType : " + paymentDeviceType.ToString() + " , PaymentType : " + paymentType);
            additionalData.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), paymentDeviceType.ToString());
            PaymentDevicePacker.SetAccountNumber(additionalData, response.AcctNo);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, response.AuthCode);
            if (!String.IsNullOrWhiteSpace(response.CardholderName))
            {
                PaymentDevicePacker.SetCardholder(additionalData, response.CardholderName);
            }
            // Expiry is stored only when both parts are positive. For example, month 3 and year 27
            // give "3/27", with no zero padding added here.
            if (response.ExpDateMonth > 0 && response.ExpDateYear > 0)
            {
                PaymentDevicePacker.SetExpirationDate(additionalData, response.ExpDateMonth.ToString() + "/" + response.ExpDateYear.ToString());
            }
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetPaymentType(additionalData, paymentType);
            _logger.LogInformation("SetAdditionalDataForLegacyCredit : End Setting Additional data");
        }
        #endregion

        #region IBraraVoProvider Members

        /// <summary>
        /// Void flow: offline check, guards and validation happen before the try, so a failed guard
        /// throws to the caller. Those early returns also do not trigger the pad reset in the
        /// finally block. Inside the try, the record data is resolved, a void-by-record request is
        /// sent, and the reply is mapped.
        /// </summary>
        public PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest transRequest)
        {
            if (_processorClient == null)
            {
                _logger.LogError("Void : " + Messages.OfflineDeviceErrorMessage);
                return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Failure, Messages.OfflineDeviceErrorMessage);
            }

            Guard.ArgumentNotNull(transRequest, "request");
            Guard.ArgumentNotNull(transRequest.PaymentDevice, "request.PaymentDevice");

            string messageToLog;
            // Requires a credit or debit type, an order id, reference number, auth code, record
            // number, acquirer data, process data, user trace and a positive amount.
            if (!IsVoidRequestValid(transRequest))
            {
                messageToLog = Messages.InvalidTransactionErrorMessage;
                return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Failure, messageToLog);
            }

            try
            {
                // Chooses between voiding a sale and voiding a return, and blocks the tip for
                // refunds.
                bool isRefund = transRequest.IsRefund;

                var _Amount = new Amount
                {
                    Purchase = transRequest.Amount.ToDecimal("0.00")
                };

                // The tip is sent only when voiding a sale and only when it is above zero.
                if (!isRefund && transRequest.TipAmount > 0.00m)
                {
                    _Amount.Gratuity = transRequest.TipAmount.ToDecimalString("0.00");
                }

                var record = string.Empty;
                var acqData = string.Empty;
                var refNumber = string.Empty;
                var authCode = string.Empty;
                var process = string.Empty;

                var paymentOrderId = PaymentDevicePacker.GetOrderId(transRequest.AdditionalData);

                // The invoice number of the original transaction, used both to find stored details
                // and as the void's InvoiceNo.
                var pmtInvoiceNo = transRequest.AdditionalData.GetValue(PaymentDeviceField.OriginalTransactionId.ToString());

                // Details saved by a successful Adjust for this invoice take precedence. This way
                // a void after an adjust sends the record data from the adjust reply, not the data
                // carried on the payment.
                var transactionDetail = GetTransactionDetail(paymentOrderId, pmtInvoiceNo);

                if (transactionDetail != null)
                {
                    record = transactionDetail.RecordNo;
                    acqData = transactionDetail.AcqRefData;
                    refNumber = transactionDetail.RefNo;
                    authCode = transactionDetail.AuthCode;
                    process = transactionDetail.ProcessData;
                }
                else
                {
                    // Without stored details, the values come from the payment's own additional
                    // data under these literal keys, which IsVoidRequestValid has already required
                    // to be present.
                    record = transRequest.AdditionalData.GetValue("RecordNumber");
                    acqData = transRequest.AdditionalData.GetValue("AcquirerReferenceData");
                    refNumber = PaymentDevicePacker.GetReferenceNumber(transRequest.AdditionalData);
                    authCode = PaymentDevicePacker.GetAuthorizationCode(transRequest.AdditionalData);
                    process = transRequest.AdditionalData.GetValue("ProcessData");
                }

                // Sent with the credit or debit TranType from GetTransactionType, the chosen
                // record number, acquirer data and process data, and the UserTrace carried on the
                // payment.
                var request = new VoidSaleRequest
                {
                    Transaction = new VoidTransaction
                    {
                        MerchantID = _merchantID,
                        OperatorID = _clientInterface.CurrentEmployeeId.ToString(),
                        LaneID = _clientInterface.CurrentTerminalId,
                        TranType = GetTransactionType(transRequest.AdditionalData),
                        TranCode = !isRefund ? TranCode.VoidSaleByRecordNo.ToString() : TranCode.VoidReturnByRecordNo.ToString(),
                        InvoiceNo = pmtInvoiceNo,
                        RefNo = refNumber,
                        AuthCode = authCode,
                        ReturnClearExpDate = "Allow",
                        Amount = _Amount,
                        SequenceNo = _sequenceNumber,
                        RecordNo = record,
                        Frequency = TransactionTokenFrequency.Recurring.ToString(),
                        AcqRefData = acqData,
                        ProcessData = process,
                        UserTrace = transRequest.AdditionalData.GetValue("UserTrace")
                    }
                };

                // A null reply skips the success block and ends in GetResponseCode, which returns
                // Error.
                var response = _processorClient.ProcessRequest<VoidSaleRequest, TransactionResponse>(request);

                if (response != null)
                {
                    if (response.CmdStatus == "Approved" || response.CmdStatus == "Success")
                    {
                        _logger.LogInformation("Void : Response has been received successfully for Inovice No." + response.InvoiceNo);
                        var additionData = new NameValuePairs();
                        // The request's RefNo is passed on as the reference number. The reply's
                        // sequence number is stored through this call.
                        SetAdditionalDataForCreditCard(additionData, response, request.Transaction.RefNo);

                        return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Success, additionData);
                    }
                }

                var responseCode = GetResponseCode(response);
                _logger.LogInformation("Void : Error response has been received with ErrorStatus : " + response?.CmdStatus + " - Message : " + response?.TextResponse);
                return new PaymentDeviceVoidResult(responseCode.Item1, responseCode.Item2);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Void : " + ex.Message);
                return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Error, Messages.TransactionErrorMessage);
            }
            finally
            {
                Task.Run(() => EMVPadReset());
            }
        }

        /// <summary>
        /// Refund flow: like Sale but sends an EMVReturn with no tax, tip, partial-auth or TranInfo
        /// fields. A zero amount is not short-circuited and fails validation. The offline check is
        /// inside the try, so the finally block's pad reset also runs for that early return.
        /// </summary>
        public PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            try
            {
                if (_processorClient == null)
                {
                    _logger.LogInformation("Refund : " + Messages.OfflineDeviceErrorMessage);
                    return new PaymentDeviceRefundResult(PaymentDeviceResultCode.Failure, Messages.OfflineDeviceErrorMessage);
                }

                Guard.ArgumentNotNull(request, "request");
                Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
                var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);

                // Amount at or below zero, or a payment type other than credit, debit or none,
                // returns Failure with the validation text.
                if (!IsTransactionRequestValid(paymentType, request.Amount, out string validationMsg))
                {
                    return new PaymentDeviceRefundResult(PaymentDeviceResultCode.Failure, validationMsg);
                }

                var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

                // Uses the same per-order invoice numbering as Sale, so a refund may reuse a
                // stored invoice number that no payment has taken yet.
                var invoiceNumber = GenerateInvoiceNumber(orderId);
                var isManualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);

                Account account = null;

                Amount _Amount = new Amount
                {
                    Purchase = request.Amount.ToDecimal("0.00")
                };

                if (isManualEntry)
                {
                    account = new Account
                    {
                        AcctNo = "Prompt"
                    };
                }

                // Gets a fresh GUID as UserTrace and the current sequence number, with the invoice
                // number as both InvoiceNo and RefNo.
                var refundRequest = new RefundRequest
                {
                    Transaction = new Transaction
                    {
                        MerchantID = _merchantID,
                        CardHolderID = "Allow_V2",
                        OperatorID = _clientInterface.CurrentEmployeeId.ToString(),
                        LaneID = _clientInterface.CurrentTerminalId,
                        Amount = _Amount,
                        CardType = GetCardTypeForRequest(paymentType),
                        UserTrace = System.Guid.NewGuid().ToString(),
                        SequenceNo = _sequenceNumber,
                        InvoiceNo = invoiceNumber,
                        RefNo = invoiceNumber,
                        RecordNo = "RecordNumberRequested",
                        Frequency = TransactionTokenFrequency.Recurring.ToString(),
                        TranCode = TranCode.EMVReturn.ToString(),
                        ReturnClearExpDate = "Allow",
                        CollectData = "CardholderName",
                        Account = account,
                        Duplicate = DuplicateAllowType.None.ToString()
                    }
                };

                TransactionResponse response = _processorClient.ProcessRequest<RefundRequest, TransactionResponse>(refundRequest);

                // Only "Approved" or "Success" succeed; any other status or a null reply falls to
                // GetResponseCode.
                if (response?.CmdStatus == "Approved" || response?.CmdStatus == "Success")
                {
                    _logger.LogInformation("Refund : Response has been received successfully for Inovice No." + response.InvoiceNo);

                    var additionData = new NameValuePairs();
                    SetAdditionalDataForCreditCard(additionData, response);

                    // Returns the Purchase amount from the reply.
                    return new PaymentDeviceRefundResult(PaymentDeviceResultCode.Success, response.Purchase, additionData);
                }
                else
                {
                    var responseCode = GetResponseCode(response);
                    _logger.LogInformation("Refund : Error response has been received with ErrorStatus : " + response?.CmdStatus + " - Message : " + response?.TextResponse);
                    return new PaymentDeviceRefundResult(responseCode.Item1, responseCode.Item2);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Refund : " + ex.Message);
                return new PaymentDeviceRefundResult(PaymentDeviceResultCode.Error, Messages.TransactionErrorMessage);
            }
            finally
            {
                // Queued on the thread pool and not awaited, as in Sale.
                Task.Run(() => EMVPadReset());
            }
        }

        /// <summary>
        /// Sends a pad reset with the merchant ID and current sequence number. The reply's
        /// CmdStatus becomes the result code, with no message. Exceptions are logged and rethrown,
        /// so synchronous callers such as EndSession and ManageDeviceActions see them.
        /// </summary>
        public PaymentDeviceManagerResult EMVPadReset()
        {
            var padResponse = new PadResetResponse();
            Exception outerExecption = null;

            try
            {
                var request = new PadResetRequest
                {
                    Transaction = new PadResetRequestTransaction
                    {
                        MerchantID = _merchantID,
                        SequenceNo = _sequenceNumber,
                        TranCode = TranCode.EMVPadReset.ToString()
                    }
                };
                // The reply's sequence number is not stored, so a reset does not change
                // _sequenceNumber.
                padResponse = _processorClient.ProcessRequest<PadResetRequest, PadResetResponse>(request);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Exception occured in {nameof(EMVPadReset)}. Error:{ex}");
                padResponse = new PadResetResponse();
                padResponse.CmdStatus = "Error";
                padResponse.TextResponse = $"Exception occured in {nameof(EMVPadReset)}";
                outerExecption = ex;
                throw;
            }

            return new PaymentDeviceManagerResult(GetResponseCode(padResponse).Item1, null, outerExecption);
        }

        /// <summary>
        /// Sends an EMV parameter download as an administrative request that also carries the
        /// operator ID. The reply status is mapped to the result code the same way as for a pad
        /// reset, and exceptions are logged and rethrown.
        /// </summary>
        public PaymentDeviceManagerResult EmvParamDownload()
        {
            var response = new ParamDownloadResult();
            Exception outerExecption = null;
            try
            {
                var request = new ParamDownloadRequest
                {
                    Admin = new AdministrativeTransactionRequest
                    {
                        MerchantID = _merchantID,
                        TranCode = TranCode.EMVParamDownload.ToString(),
                        SequenceNo = _sequenceNumber,
                        OperatorID = _clientInterface.CurrentEmployeeId.ToString()
                    }
                };
                response = _processorClient.ProcessRequest<ParamDownloadRequest, ParamDownloadResult>(request);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Exception occured in {nameof(EmvParamDownload)}. Error:{ex}");
                response = new ParamDownloadResult();
                response.CmdStatus = "Error";
                response.TextResponse = $"Exception occured in {nameof(EmvParamDownload)}";
                outerExecption = ex;
                throw;
            }
            return new PaymentDeviceManagerResult(GetResponseCode(response).Item1, null, outerExecption);
        }

        /// <summary>
        /// Looks up the terminal by serial number. A non-blank IP replaces the processor client
        /// with a new one for that IP and the configured port, and the result is Success. A blank
        /// IP or an exception returns Failure carrying an exception, and the existing client is
        /// left unchanged.
        /// </summary>
        public PaymentDeviceManagerResult DeviceDiscovery()
        {
            var resultCode = PaymentDeviceResultCode.Success;
            string resultMessage = string.Empty;
            Exception outerExecption = null;
            try
            {
                var ip = DCDirectDeviceClient.Find(_deviceSerialNumber);
                if (!string.IsNullOrWhiteSpace(ip))
                {
                    _processorClient = new ProcessWithRetryService(ip, _port, _loggerFactory);
                    _logger.LogInformation("BraraVo Connected successfully and ready to perform transaction on IP: " + ip);
                }
                else
                {
                    resultMessage = "Device with serial number " + _deviceSerialNumber + " is not ready to connect";
                    resultCode = PaymentDeviceResultCode.Failure;

                    // The wrapping exception carries the "not ready" text, because the result's
                    // message argument is null.
                    outerExecption = new Exception(resultMessage);
                    _logger.LogWarning(resultMessage);
                    return new PaymentDeviceManagerResult(resultCode, null, outerExecption);
                }
            }
            catch (Exception ex)
            {
                resultMessage = ex.Message;
                resultCode = PaymentDeviceResultCode.Failure;
                outerExecption = ex;
                _logger.LogError(ex, $"Exception occured in {nameof(DeviceDiscovery)}. Error:{ex}");
                return new PaymentDeviceManagerResult(resultCode, null, outerExecption);
            }
            // On success resultMessage is still empty, so this logs an empty entry.
            _logger.LogInformation(resultMessage);
            return new PaymentDeviceManagerResult(resultCode, null, outerExecption);
        }

        /// <summary>
        /// Lets the user pick a device action and runs it while a modal progress window is shown.
        /// Cancelling the chooser returns Success without doing anything. This must be called with
        /// a current synchronization context, such as the UI thread, because
        /// TaskScheduler.FromCurrentSynchronizationContext throws without one.
        /// </summary>
        public PaymentDeviceManagerResult ManageDeviceActions(PaymentDeviceManageRequest request)
        {
            ManagerDelegate managerDelegate = GetManagerDelegate(request);

            if (managerDelegate == null)
            {
                return new PaymentDeviceManagerResult(PaymentDeviceResultCode.Success, null, null);
            }

            // The chosen action runs off the UI thread so the progress dialog can be shown while
            // it works.
            Task<PaymentDeviceManagerResult> task = Task.Factory.StartNew(() => managerDelegate());

            // The hide continuation is attached before the dialog opens and runs on the caller's
            // context, so the dialog closes whether the action finishes quickly or slowly.
            task.ContinueWith(i =>
            {
                ProgressBarWindow.Hide();
            },
            TaskScheduler.FromCurrentSynchronizationContext());

            ProgressBarWindow.ShowDialog(WindowController.GetOwnerWindow(),
                    Properties.Resources.ContactingPaymentDevice,
                    null,
                    false,
                    ProgressBarWindow.ProgressBarWindowType.Progressive);

            // Reached after the dialog closes. An exception thrown by the action is rethrown here
            // wrapped in an AggregateException.
            return task.Result;
        }

        /// <summary>
        /// Offers three buttons bound to the reset, download and discovery methods of the device's
        /// own manager, which need not be this instance. Returns the chosen delegate, or null when
        /// the chooser is closed without a choice. A manager that does not implement
        /// IDCDirectDeviceManager makes the cast throw; the exception is logged and rethrown.
        /// </summary>
        private ManagerDelegate GetManagerDelegate(PaymentDeviceManageRequest request)
        {
            try
            {
                ManagerDelegate action = null;
                var pdManager = (IDCDirectDeviceManager)request.PaymentDevice.Manager;
                var choices = new ButtonChoice[] {
                       new ButtonChoice(Messages.EMVPadReset, new ManagerDelegate(pdManager.EMVPadReset)),
                       new ButtonChoice(Messages.EMVParamDownload, new ManagerDelegate(pdManager.EmvParamDownload)),
                       new ButtonChoice(Messages.DeviceDiscovery, new ManagerDelegate(pdManager.DeviceDiscovery))
                };

                var buttonChooser = new ButtonChooserDlg
                {
                    ShowOKButton = false,
                    Title = Messages.ManagePaymentDevice
                };
                buttonChooser.ButtonChoices.AddRange(choices);
                // The selected item is cast back to the delegate that the chosen button carries.
                if (buttonChooser.Show()) action = (ManagerDelegate)buttonChooser.SelectedItem;
                return action;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Exception occured in {nameof(GetManagerDelegate)}. Error:{ex}");
                throw;
            }
        }

        /// <summary>
        /// Maps the stored payment type to the request's TranType text: credit gives "Credit",
        /// debit gives "Debit", and null or any other type gives an empty string. The null case
        /// returns before the log line.
        /// </summary>
        private string GetTransactionType(NameValuePairs additionalData)
        {
            var paymentType = PaymentDevicePacker.GetPaymentType(additionalData);

            if (paymentType == null)
            {
                return string.Empty;
            }

            string tranType;
            switch (paymentType)
            {
                case PaymentType.CreditCard:
                    tranType = PaymentPrcocessingCardType.Credit.ToString();
                    break;
                case PaymentType.Debit:
                    tranType = PaymentPrcocessingCardType.Debit.ToString();
                    break;
                default:
                    tranType = string.Empty;
                    break;
            }
            _logger.LogInformation($"GetTransactionType: tranType - {tranType}");
            return tranType;
        }

        /// <inheritdoc />
        public PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            // Adjust flow: the offline check, guards and validation come before the try, so their
            // failures skip the pad reset and a failed guard throws to the caller. A successful
            // adjust also saves the new record data for its invoice so that later voids and
            // adjusts use it.
            if (_processorClient == null)
            {
                _logger.LogWarning("Adjust : " + Messages.OfflineDeviceErrorMessage);
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Failure, Messages.OfflineDeviceErrorMessage);
            }

            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");

            string messageToLog;
            // Applies the same required-field, payment-type and positive-amount rules as
            // IsVoidRequestValid.
            if (!IsAdjustRequestValid(request))
            {
                messageToLog = Messages.InvalidTransactionErrorMessage;
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Failure, messageToLog);
            }

            try
            {
                // The gratuity is always sent, so a zero tip goes out as "0.00" and adjusts the
                // tip down to zero.
                var _Amount = new Amount
                {
                    Purchase = request.Amount.ToDecimal("0.00"),
                    Gratuity = request.TipAmount.ToDecimalString("0.00")
                };

                var record = string.Empty;
                var acqData = string.Empty;
                var refNumber = string.Empty;
                var authCode = string.Empty;
                var process = string.Empty;

                var paymentOrderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

                var pmtInvoiceNo = request.AdditionalData.GetValue(PaymentDeviceField.OriginalTransactionId.ToString());

                // Earlier adjust details for the same invoice take precedence over the payment's
                // own additional data, so repeated adjusts chain from the latest reply.
                var transactionDetail = GetTransactionDetail(paymentOrderId, pmtInvoiceNo);

                if (transactionDetail != null)
                {
                    record = transactionDetail.RecordNo;
                    acqData = transactionDetail.AcqRefData;
                    refNumber = transactionDetail.RefNo;
                    authCode = transactionDetail.AuthCode;
                    process = transactionDetail.ProcessData;
                }
                else
                {
                    record = request.AdditionalData.GetValue("RecordNumber");
                    acqData = request.AdditionalData.GetValue("AcquirerReferenceData");
                    refNumber = PaymentDevicePacker.GetReferenceNumber(request.AdditionalData);
                    authCode = PaymentDevicePacker.GetAuthorizationCode(request.AdditionalData);
                    process = request.AdditionalData.GetValue("ProcessData");
                }

                // Uses the AdjustByRecordNo code and carries the invoice, reference, auth, record,
                // acquirer and process data resolved above.
                var adjustRequest = new AdjustRequest
                {
                    Transaction = new AdjustTransaction
                    {
                        MerchantID = _merchantID,
                        OperatorID = _clientInterface.CurrentEmployeeId.ToString(),
                        LaneID = _clientInterface.CurrentTerminalId,
                        TranType = GetTransactionType(request.AdditionalData),
                        TranCode = TranCode.AdjustByRecordNo.ToString(),
                        InvoiceNo = pmtInvoiceNo,
                        RefNo = refNumber,
                        AuthCode = authCode,
                        ReturnClearExpDate = "Allow",
                        Amount = _Amount,
                        SequenceNo = _sequenceNumber,
                        RecordNo = record,
                        Frequency = TransactionTokenFrequency.Recurring.ToString(),
                        AcqRefData = acqData,
                        ProcessData = process,
                        UserTrace = request.AdditionalData.GetValue("UserTrace")
                    }
                };

                var response = _processorClient.ProcessRequest<AdjustRequest, TransactionResponse>(adjustRequest);

                if (response != null)
                {
                    if (response.CmdStatus == "Approved" || response.CmdStatus == "Success")
                    {
                        _logger.LogInformation("Adjust : Response has been received successfully for Inovice No." + response.InvoiceNo);
                        var additionData = new NameValuePairs();
                        SetAdditionalDataForCreditCard(additionData, response);
                        // Saves this reply's record data under the original invoice number in the
                        // order's LastTransactionDetail list. If this throws, the catch below
                        // turns an approved adjust into an Error result.
                        SetTransactionDetail(paymentOrderId, response, pmtInvoiceNo);

                        // The amount returned is the requested amount, not a value from the reply;
                        // the reference number is the one that was sent.
                        return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Success, request.Amount,
                            adjustRequest.Transaction.RefNo, Convert.ToDecimal(response.Gratuity), additionData);
                    }
                }
                var responseCode = GetResponseCode(response);
                _logger.LogWarning("Adjust : Error response has been received with ErrorStatus : " + response?.CmdStatus + " - Message : " + response?.TextResponse);
                return new PaymentDeviceAdjustResult(responseCode.Item1, responseCode.Item2);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Adjust : " + ex.Message);
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Error, Messages.TransactionErrorMessage);
            }
            finally
            {
                // Queued on the thread pool and not awaited.
                Task.Run(() => EMVPadReset());
            }
        }

        /// <inheritdoc />
        public PaymentDeviceResult EndSession(System.Collections.Generic.IDictionary<string, object> propertyBag)
        {
            // Runs the reset synchronously, so exceptions from the reset reach the caller.
            return EMVPadReset();
        }
        /// <summary>
        /// Checks that everything a void-by-record request needs is present. Only null counts as
        /// missing, so empty strings pass. Unlike IsTransactionRequestValid, a null payment type is
        /// rejected here. Checks run in a fixed order and stop at the first failure, which is
        /// logged as a warning under the request type name.
        /// </summary>
        private bool IsVoidRequestValid(PaymentDeviceVoidRequest request)
        {
            try
            {
                string messageToLog = string.Empty;
                string method = nameof(PaymentDeviceVoidRequest);
                var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
                // A null type is not equal to either value, so it fails here.
                if (paymentType != PaymentType.CreditCard && paymentType != PaymentType.Debit)
                {
                    messageToLog = $"{paymentType} {Messages.PaymentTypeErrorMessage}";
                    _logger.LogWarning($"{method} : {messageToLog}");
                    return false;
                }

                var paymentOrderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
                if (paymentOrderId == null)
                {
                    SetValidationLogs(paymentOrderId, messageToLog, method);
                    return false;
                }

                var referenceNumber = PaymentDevicePacker.GetReferenceNumber(request.AdditionalData);
                if (referenceNumber == null)
                {
                    SetValidationLogs(referenceNumber, messageToLog, method);
                    return false;
                }

                var authCode = PaymentDevicePacker.GetAuthorizationCode(request.AdditionalData);
                if (authCode == null)
                {
                    SetValidationLogs(authCode, messageToLog, method);
                    return false;
                }

                var recordNumber = request.AdditionalData.GetValue("RecordNumber");
                if (recordNumber == null)
                {
                    SetValidationLogs(recordNumber, messageToLog, method);
                    return false;
                }

                var acqRefData = request.AdditionalData.GetValue("AcquirerReferenceData");
                if (acqRefData == null)
                {
                    SetValidationLogs(acqRefData, messageToLog, method);
                    return false;
                }

                var processData = request.AdditionalData.GetValue("ProcessData");
                if (processData == null)
                {
                    SetValidationLogs(processData, messageToLog, method);
                    return false;
                }

                var userTrace = request.AdditionalData.GetValue("UserTrace");
                if (userTrace == null)
                {
                    SetValidationLogs(userTrace, messageToLog, method);
                    return false;
                }

                // The amount is checked last, after all the record fields.
                if (request.Amount <= 0.00m)
                {
                    messageToLog = Messages.ZeroAmountErrorMessage;
                    _logger.LogWarning($"{method} : {messageToLog}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"IsVoidRequestValid : {ex.Message}");
                // Rethrown after logging. Because the call in Void sits outside its try, the
                // exception reaches Void's caller.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Returns the invoice number "&lt;orderId&gt;-&lt;serial&gt;" for the next device
        /// transaction on an order. It reuses the number stored on the order when no payment has
        /// taken it yet; otherwise it stores the next serial. Any exception, such as a non-numeric
        /// order id, is logged and rethrown.
        /// </summary>
        private string GenerateInvoiceNumber(string orderId)
        {
            string invoiceNumber = string.Empty;

            try
            {
                int serialNumber = 0;
                var clint = _clientInterface as ClientInterface;
                // The order id text is converted with Convert.ToInt64, so it must be numeric.
                var order = clint.GetOrder(Convert.ToInt64(orderId), false);
                invoiceNumber = order?.GetAdditionalDataValue(PaymentDeviceField.OriginalTransactionId.ToString());
                // The highest serial used by the order's payments, or 0 when the order is missing
                // or has no payments.
                int originalSerialNumber = ((order?.Payments?.Count > 0) ? GetLastSerialNumberFromPayments(order.Payments) : 0);

                if (!String.IsNullOrWhiteSpace(invoiceNumber))
                {
                    // Takes the part after the first dash. A stored value without a dash makes the
                    // index throw, and a non-numeric part leaves serialNumber at 0.
                    Int32.TryParse(invoiceNumber.Split('-')[1], out serialNumber);
                }

                // The stored number is reused only when it is above every payment's serial. For
                // example, stored "1234-3" with payments up to 2 returns "1234-3" again.
                if (serialNumber > originalSerialNumber && serialNumber > 0)
                {
                    return invoiceNumber;
                }
                else
                {
                    // The new serial is the stored serial plus one. For example, stored "1234-2"
                    // with a payment at 2 gives "1234-3", and no stored value gives "1234-1".
                    invoiceNumber = string.Format("{0}-{1}", orderId, (serialNumber + 1));
                    // With no order, the new number is returned but saved nowhere, so every call
                    // for that order id gives "<orderId>-1".
                    if (order != null)
                    {
                        // The old value is cleared on both the order object and through the client
                        // before the new one is written to both.
                        order.ClearAdditionalDataValue(PaymentDeviceField.OriginalTransactionId.ToString());
                        clint.ClearOrderAdditionalData(order.Id, PaymentDeviceField.OriginalTransactionId.ToString());
                        order.SetAdditionalDataValue(PaymentDeviceField.OriginalTransactionId.ToString(), invoiceNumber);
                        clint.SetOrderAdditionalData(order.Id, PaymentDeviceField.OriginalTransactionId.ToString(), invoiceNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"GetLastSerialNumberFromPayments : {ex.Message}");
                throw;
            }


            return invoiceNumber;
        }

        /// <summary>
        /// Returns the largest numeric serial after the dash in the payments' OriginalTransactionId
        /// values, or 0 if none qualify. Blank and non-numeric values are skipped; a non-blank
        /// value without a dash throws, and the exception is logged and rethrown.
        /// </summary>
        private int GetLastSerialNumberFromPayments(ICollection<IPayment> payments)
        {
            int serialNumber = 0;
            try
            {
                foreach (var payment in payments)
                {
                    var invoiceNumber = payment?.AdditionalData?.GetValue(PaymentDeviceField.OriginalTransactionId.ToString());
                    int currentSerialNumber;
                    if (!String.IsNullOrWhiteSpace(invoiceNumber) && Int32.TryParse(invoiceNumber.Split('-')[1], out currentSerialNumber) && currentSerialNumber > serialNumber)
                    {
                        serialNumber = currentSerialNumber;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"GetLastSerialNumberFromPayments : {ex.Message}");
                throw;
            }

            return serialNumber;

        }

        /// <summary>
        /// Uses the same checks and order as IsVoidRequestValid: credit or debit type, non-null
        /// record fields, then a positive amount. Failures are logged under the adjust request type
        /// name.
        /// </summary>
        private bool IsAdjustRequestValid(PaymentDeviceAdjustRequest request)
        {
            try
            {
                string messageToLog = string.Empty;
                string method = nameof(PaymentDeviceAdjustRequest);
                var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
                // A null type fails here, as in void validation.
                if (paymentType != PaymentType.CreditCard && paymentType != PaymentType.Debit)
                {
                    messageToLog = $"{paymentType} {Messages.PaymentTypeErrorMessage}";
                    _logger.LogWarning($"{method} : {messageToLog}");
                    return false;
                }

                var paymentOrderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
                if (paymentOrderId == null)
                {
                    SetValidationLogs(paymentOrderId, messageToLog, method);
                    return false;
                }

                var referenceNumber = PaymentDevicePacker.GetReferenceNumber(request.AdditionalData);
                if (referenceNumber == null)
                {
                    SetValidationLogs(referenceNumber, messageToLog, method);
                    return false;
                }

                var authCode = PaymentDevicePacker.GetAuthorizationCode(request.AdditionalData);
                if (authCode == null)
                {
                    SetValidationLogs(authCode, messageToLog, method);
                    return false;
                }

                var recordNumber = request.AdditionalData.GetValue("RecordNumber");
                if (recordNumber == null)
                {
                    SetValidationLogs(recordNumber, messageToLog, method);
                    return false;
                }

                var acqRefData = request.AdditionalData.GetValue("AcquirerReferenceData");
                if (acqRefData == null)
                {
                    SetValidationLogs(acqRefData, messageToLog, method);
                    return false;
                }

                var processData = request.AdditionalData.GetValue("ProcessData");
                if (processData == null)
                {
                    SetValidationLogs(processData, messageToLog, method);
                    return false;
                }

                var userTrace = request.AdditionalData.GetValue("UserTrace");
                if (userTrace == null)
                {
                    SetValidationLogs(userTrace, messageToLog, method);
                    return false;
                }

                // Because Amount must be positive, an adjust cannot bring the purchase amount to
                // zero.
                if (request.Amount <= 0.00m)
                {
                    messageToLog = Messages.ZeroAmountErrorMessage;
                    _logger.LogWarning($"{method} : {messageToLog}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"IsAdjustRequestValid : {ex.Message}");
                // Rethrown after logging; because the call in Adjust sits outside its try, the
                // exception reaches Adjust's caller.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Logs "&lt;data&gt; &lt;message&gt;" as a warning prefixed with the request name.
        /// </summary>
        private void SetValidationLogs(string data, string message, string requestName)
        {
            string messageToLog = data + " " + message;
            _logger.LogWarning($"{requestName} : {messageToLog}");
        }

        /// <summary>
        /// Reads the JSON list stored under LastTransactionDetail on the order and returns the
        /// first entry whose InvoiceNo equals the given one. Returns null when the order is
        /// missing, no data is stored, the list is empty, or no entry matches. Exceptions,
        /// including bad JSON, are logged and rethrown.
        /// </summary>
        private TransactionDetail GetTransactionDetail(string orderId, string InvoiceNo)
        {
            TransactionDetail transactionDetail = null;
            try
            {
                var clint = _clientInterface as ClientInterface;
                var order = clint.GetOrder(Convert.ToInt64(orderId), false);
                var transactionDetailsData = order?.GetAdditionalDataValue(PaymentDeviceField.LastTransactionDetail.ToString());

                if (!String.IsNullOrWhiteSpace(transactionDetailsData))
                {
                    var transactionDetails = JsonConvert.DeserializeObject<List<TransactionDetail>>(transactionDetailsData);
                    if (transactionDetails?.Count > 0)
                    {
                        // Equals on strings is ordinal and case-sensitive, so the invoice must
                        // match exactly.
                        transactionDetail = transactionDetails.Where(t => t.InvoiceNo.Equals(InvoiceNo)).FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"GetTransactionDetail : {ex.Message}");
                throw;
            }

            return transactionDetail;
        }

        /// <summary>
        /// Updates the LastTransactionDetail list on the order with a reply's record data for one
        /// invoice. A matching entry has its fields overwritten, otherwise a new entry is appended,
        /// and with no stored data a one-entry list is created. The list is written back as JSON to
        /// both the order object and through the client. Exceptions are logged and rethrown.
        /// </summary>
        private void SetTransactionDetail(string orderId, TransactionResponse response, string InvoiceNo)
        {
            try
            {
                var clint = _clientInterface as ClientInterface;
                var order = clint.GetOrder(Convert.ToInt64(orderId), false);
                var transactionDetailsData = order?.GetAdditionalDataValue(PaymentDeviceField.LastTransactionDetail.ToString());
                var isNewTransactionData = false;
                List<TransactionDetail> transactionDetails;

                if (!String.IsNullOrWhiteSpace(transactionDetailsData))
                {
                    transactionDetails = JsonConvert.DeserializeObject<List<TransactionDetail>>(transactionDetailsData);

                    if (transactionDetails?.Count > 0)
                    {
                        // For example, with an entry for "1234-1" stored, adjusting "1234-1"
                        // overwrites that entry, while adjusting "1234-2" appends a second entry.
                        var transactionDetail = transactionDetails.Where(t => t.InvoiceNo.Equals(InvoiceNo)).FirstOrDefault();

                        if (transactionDetail != null)
                        {
                            transactionDetail.RecordNo = response.RecordNo;
                            transactionDetail.AcqRefData = response.AcqRefData;
                            transactionDetail.RefNo = response.RefNo;
                            transactionDetail.AuthCode = response.AuthCode;
                            transactionDetail.ProcessData = response.ProcessData;
                        }
                        else
                        {
                            transactionDetails.Add(new TransactionDetail
                            {
                                RecordNo = response.RecordNo,
                                RefNo = response.RefNo,
                                AcqRefData = response.AcqRefData,
                                InvoiceNo = InvoiceNo,
                                AuthCode = response.AuthCode,
                                ProcessData = response.ProcessData
                            });
                        }
                    }
                }
                else
                {
                    transactionDetails = new List<TransactionDetail>();
                    transactionDetails.Add(new TransactionDetail
                    {
                        RecordNo = response.RecordNo,
                        RefNo = response.RefNo,
                        AcqRefData = response.AcqRefData,
                        InvoiceNo = InvoiceNo,
                        AuthCode = response.AuthCode,
                        ProcessData = response.ProcessData
                    });
                    // Marks that no stored value exists, so the clearing step below is skipped.
                    isNewTransactionData = true;
                }

                // An existing value is cleared on both sides before the new JSON is written.
                if (!isNewTransactionData && order != null)
                {
                    order.ClearAdditionalDataValue(PaymentDeviceField.LastTransactionDetail.ToString());
                    clint.ClearOrderAdditionalData(order.Id, PaymentDeviceField.LastTransactionDetail.ToString());
                }

                // Serialized even when the order is null, but written back only when an order was
                // found.
                var transactionDetailsInfo = JsonConvert.SerializeObject(transactionDetails);
                if (order != null)
                {
                    order.SetAdditionalDataValue(PaymentDeviceField.LastTransactionDetail.ToString(), transactionDetailsInfo);
                    clint.SetOrderAdditionalData(order.Id, PaymentDeviceField.LastTransactionDetail.ToString(), transactionDetailsInfo);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"SetTransactionDetail : {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Returns null for a null payment type and "Credit" for credit card; any other type gives
        /// "Debit". The callers' validation lets only credit, debit or null reach this method.
        /// </summary>
        private string GetCardTypeForRequest(PaymentType? paymentType)
        {
            string cardType = null;

            if (paymentType != null)
            {
                cardType = (paymentType == PaymentType.CreditCard)
                    ? PaymentPrcocessingCardType.Credit.ToString()
                    : PaymentPrcocessingCardType.Debit.ToString();
            }

            return cardType;
        }

        /// <summary>
        /// Maps the card type the device answers with (DCDirect.Constants.CardTypeConstants) to the
        /// card brand and payment types; an unknown or undetermined card has none.
        /// </summary>
        private void GetCardType(string responseCardType, out CardType cardType, out PaymentDevicePaymentType paymentDeviceType, out PaymentType? paymentType)
        {
            // The defaults are a credit card with no brand. A brand match changes only the brand,
            // and debit changes only the payment types.
            cardType = CardType.None;
            paymentDeviceType = PaymentDevicePaymentType.Credit;
            paymentType = PaymentType.CreditCard;
            // The reply's text is trimmed and upper-cased invariantly before being compared with
            // the constants. A null card type goes to the default branch.
            switch (responseCardType?.Trim().ToUpperInvariant())
            {
                case Constants.CardTypeConstants.AMEX: cardType = CardType.AmericanExpress; break;
                case Constants.CardTypeConstants.VISA: cardType = CardType.Visa; break;
                case Constants.CardTypeConstants.MASTERCARD: cardType = CardType.MasterCard; break;
                case Constants.CardTypeConstants.DCLB: cardType = CardType.Diners; break;
                case Constants.CardTypeConstants.DCVR: cardType = CardType.Discover; break;
                case Constants.CardTypeConstants.JCB: cardType = CardType.JCB; break;
                case Constants.CardTypeConstants.DEBIT:
                    paymentDeviceType = PaymentDevicePaymentType.Debit;
                    paymentType = PaymentType.Debit;
                    break;
                // An unrecognised type clears both payment types, so the stored PaymentType is
                // null.
                default:
                    paymentDeviceType = PaymentDevicePaymentType.None;
                    paymentType = null;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Matches the parameterless reset, download and discovery methods, so they can be attached
        /// to chooser buttons and run by ManageDeviceActions.
        /// </summary>
        private delegate PaymentDeviceManagerResult ManagerDelegate();
    }
}
