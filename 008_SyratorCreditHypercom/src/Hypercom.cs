/*
 * Adapts card operations such as sale, refund, void, tip adjustment, authorization, batch close
 * and batch inquiry to a SOAP payment web service. Each public operation casts the connection
 * properties to HypercomConnectionProperties and picks credentials by merchant account type. It
 * then builds a ProcessCreditCardRequest or GetInfoRequest and hands it to MakeRequest, which
 * opens a client, dispatches by request type and, on EndpointNotFoundException, switches to the
 * other address and tries once more. Timeout and communication faults are rethrown as
 * CardProcessorCommunicationException, and any nonzero result code becomes a CreditCardException.
 * The endpoint choice in _usePrimaryAddress is instance state, so a failover carries over to every
 * later call on the same object.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Syrator.Credit.Hypercom.Logger;
using Syrator.Credit.Hypercom.Requests;
using Microsoft.Extensions.Logging;
using Syrator.Credit.Hypercom.HypercomWebService;
using Microsoft.Extensions.Logging.Abstractions;
using Result = Syrator.Credit.Hypercom.HypercomWebService.Response;

namespace Syrator.Credit.Hypercom
{
    /// <summary>
    /// Each supported operation returns true only when the service answers with result code 0;
    /// every failure leaves by an exception instead of a false return.
    /// </summary>
    public class Hypercom : IProcessCreditCards
    {
        /// <summary>
        /// True selects Addresses[0] and false selects Addresses[1]. Only GetSoapClient flips it,
        /// during failover, and the new value stays for later requests. For example, after one
        /// failover every call starts on the second address, and a second failover flips it back to
        /// the first.
        /// </summary>
        private bool _usePrimaryAddress = true;

        /// <summary>
        /// Built once in the constructor from Logger; MakeRequest and the two Process methods use
        /// it for request, response and error logs.
        /// </summary>
        private IHypercomLogger _hypercomLogger;
            
        /// <summary>
        /// Replacing this property after construction does not affect _hypercomLogger, which keeps
        /// the logger object it was given in the constructor.
        /// </summary>
        public ILogger<Hypercom> Logger { get; set; }

        /// <summary>
        /// Capability flags that callers can read; they do not guard the methods below, which
        /// behave the same whatever these return.
        /// </summary>
        public bool AreVoiceApprovalsSupported => false;

        public bool CanAdjustBaseAmount => false;

        public bool IsPreAuthSupported => false;

        public bool IsSaleSupported => true;

        /// <summary>
        /// VoidRefund and VoidSale both send the same "Void" request keyed by the stored reference
        /// number.
        /// </summary>
        public bool IsVoidRefundSupported => true;
        
        public bool IsTrack2Required => false;

        public Hypercom(ILoggerFactory loggerFactory)
        {
            // A null factory falls back to NullLogger, so Logger is never null after construction
            // and the unguarded Logger.LogWarning calls below can rely on it.
            Logger = loggerFactory != null ? loggerFactory.CreateLogger<Hypercom>() : new NullLogger<Hypercom>();
            _hypercomLogger = new HypercomLogger(Logger);
        }

        public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip,
            CreditCardTransactionInfo transactionInfo)
        {
            // A tip of exactly zero succeeds without contacting the service; any other value,
            // negative included, is sent.
            if (tip == 0.0M) return true;

            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            Response results = null;
            try
            {
                // The custom format pads to four integer digits and two decimals. For example, 5.5
                // becomes "<TipAmt>0005.50</TipAmt>", and 12345.6 becomes "12345.60" because extra
                // integer digits are kept.
                var extData = string.Format("<TipAmt>{0}</TipAmt>", tip.ToString("0000.00"));
                // The adjustment names the earlier transaction only through PNRef, taken from
                // transactionInfo.ReferenceNumber, which Sale, PreAuth and Refund fill on success.
                // Amount is left empty and the tip travels in ExtData.
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "Adjustment",
                    CardNumber = "",
                    Expiration = "",
                    MagneticData = "",
                    Name = "",
                    Amount = "",
                    InvoiceNumber = "",
                    PNRef = transactionInfo.ReferenceNumber,
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = extData
                };
                // The request name and terminal transaction number only label log entries; they
                // are not sent to the service.
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "Adjust", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                // EndpointNotFoundException derives from CommunicationException, so a
                // backup-endpoint failure escaping MakeRequest is also wrapped here. Other
                // exceptions, such as NotSupportedException from the credential lookup, pass
                // through unwrapped.
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            // Codes 12 and 13 throw with the service message alone. Any other nonzero code goes to
            // HandleBadResult, which always throws, so the breaks after it are never reached and
            // only code 0 gets to the return.
            switch (results.Result)
            {
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                case 0: //Success 
                    break;
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            return true;
        }

        public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
        {
            // Assigned first so the out parameter has a value on every path, including the
            // exception paths.
            controlNumber = string.Empty;

            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;

            Response results = null;
            try
            {
                // "CaptureAll" asks the service to settle the open batch. CardNumber is absent
                // from this initializer, so it keeps the request type's default.
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "CaptureAll",
                    Expiration = "",
                    MagneticData = "",
                    Name = "",
                    Amount = "",
                    InvoiceNumber = "",
                    PNRef = "",
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = ""
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "BatchClose", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            } 
            switch (results.Result)
            {
                case 0: //Success 
                    // On success the service's AuthCode is handed back to the caller as the batch
                    // control number.
                    controlNumber = results.AuthCode;
                    break;
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            return true;
        }

        public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
        {
            // Every total starts at zero, so any key missing from the service reply leaves its
            // field at zero rather than unset.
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

            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;

            Response results = null;
            try
            {
                var extData = string.Empty;
                // Batch inquiry goes through GetInfoRequest, which MakeRequest routes to
                // ProcessGetInfoRequest and the service's GetInfo call instead of
                // ProcessCreditCard.
                var getInfoRequest = new GetInfoRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "BatchInquiry",
                    ExtData = extData
                    
                };
                results = MakeRequest(hypercomConnectionProperties, getInfoRequest, "BatchSummary", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }

            switch (results.Result)
            {
                case 0: //Success
                    // No reply key fills BatchNumber, so it stays empty even on success.
                    summary.BatchNumber = string.Empty;
                    // ExtData is read as comma-separated key=value pairs. For example,
                    // "Net_Amount=125.50,Net_Count=3,Credit_Sale_Count=3" sets NetBatchTotal
                    // 125.50, BatchItemCount 3 and CreditPurchaseCount 3, leaving the rest at 0.
                    var items = results.ExtData.Split(',');
                    foreach (var item in items)
                    {
                        var keyValuePair = item.Split('=');
                        var key = keyValuePair[0];
                        // An item with no '=' makes index 1 throw IndexOutOfRangeException, and a
                        // null ExtData throws on Split; neither is caught in this method.
                        var value = keyValuePair[1];
                        // Keys match case-sensitively and unknown keys are skipped; if a key
                        // repeats, the last value wins. decimal.Parse and int.Parse use the
                        // current culture and throw FormatException on malformed numbers.
                        switch (key)
                        {
                            case "Net_Amount":
                                summary.NetBatchTotal = decimal.Parse(value);
                                break;
                            case "Net_Count":
                                summary.BatchItemCount = int.Parse(value);
                                break;
                            case "Credit_Sale_Amount":
                                summary.CreditPurchaseAmount = decimal.Parse(value);
                                break;
                            case "Credit_Sale_Count":
                                summary.CreditPurchaseCount = int.Parse(value);
                                break;
                            case "Credit_Return_Amount":
                                summary.CreditReturnAmount = decimal.Parse(value);
                                break;
                            case "Credit_Return_Count":
                                summary.CreditReturnCount = int.Parse(value);
                                break;
                            case "Debit_Sale_Amount":
                                summary.DebitPurchaseAmount = decimal.Parse(value);
                                break;
                            case "Debit_Sale_Count":
                                summary.DebitPurchaseCount = int.Parse(value);
                                break;
                            case "Debit_Return_Amount":
                                summary.DebitReturnAmount = decimal.Parse(value);
                                break;
                            case "Debit_Return_Count":
                                summary.DebitReturnCount = int.Parse(value);
                                break;
                        }
                    }

                    break;
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                default: //Failure
                    HandleBadResult(results);
                    break;
            }
            
            return true;
        }

        public bool CancelAuthorization(MerchantAccountType merchantAccountType,
            ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
        {
            // Reports success without sending anything to the service.
            return true;
        }

        public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            List<CreditCardTransactionInfo> transactions)
        {
            // Batch capture of individual transactions is refused; BatchClose's "CaptureAll"
            // request is the settlement path.
            throw new NotSupportedException();
        }

        /// <summary>
        /// EMV accounts use Password and Magstripe accounts use ECommercePassword. Any other type
        /// throws NotSupportedException before a request is built, and the public operations let it
        /// through unwrapped.
        /// </summary>
        public static string GetPassword(MerchantAccountType merchantAccountType,
            HypercomConnectionProperties connectionProperties)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.EMV: return connectionProperties.Password;
                case MerchantAccountType.Magstripe: return connectionProperties.ECommercePassword;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Mirrors GetPassword: EMV maps to Username, Magstripe to ECommerceUsername, and anything
        /// else throws NotSupportedException.
        /// </summary>
        public static string GetUsername(MerchantAccountType merchantAccountType,
            HypercomConnectionProperties connectionProperties)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.EMV: return connectionProperties.Username;
                case MerchantAccountType.Magstripe: return connectionProperties.ECommerceUsername;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Runs one request against the current endpoint. If the endpoint cannot be reached, it
        /// checks that a distinct backup address exists, flips the endpoint and repeats the same
        /// request once on a fresh client.
        /// </summary>
        private Result MakeRequest(HypercomConnectionProperties connectionProperties, BaseRequest request,
            string requestName, long? transactionNumber)
        {
            // Expect100Continue is a process-wide static, so the change below affects every HTTP
            // client in the process until the finally block restores the saved value.
            var savedExpectValue = System.Net.ServicePointManager.Expect100Continue;

            // No 100 Response is required by hypercom
            System.Net.ServicePointManager.Expect100Continue = false;

            // If the request is neither of the two handled types, this fresh Response is returned
            // with its Result at the type's default.
            var result = new Result();
            try
            {
                // A new client is created per call and disposed by the using block whether or not
                // the call succeeds.
                using (HypercomWebService.SmartPaymentsSoapClient client = GetSoapClient(connectionProperties, false))
                {
                    // Dispatch is by runtime type, checking ProcessCreditCardRequest before
                    // GetInfoRequest.
                    var processCreditCardRequest = request as ProcessCreditCardRequest;
                    if (processCreditCardRequest != null)
                    {
                        result = ProcessCreditCardRequest(processCreditCardRequest, client, requestName, transactionNumber);
                    }
                    else
                    {
                        var getInfoRequest = request as GetInfoRequest;
                        if (getInfoRequest != null)
                        {
                            result = ProcessGetInfoRequest(getInfoRequest, client, requestName, transactionNumber);
                        }
                    }
                }

                return result;
            }
            catch (EndpointNotFoundException)
            {
                // Throws a plain Exception when there is no usable second address; it happens
                // before the toggle, so _usePrimaryAddress is left unchanged in that case.
                ValidateConnectionPropertiesForBackup(connectionProperties);

                // Passing true flips _usePrimaryAddress before the client is built. If the primary
                // had already failed over earlier, this flips back to Addresses[0].
                using (HypercomWebService.SmartPaymentsSoapClient client = GetSoapClient(connectionProperties, true))
                {
                    var processCreditCardRequest = request as ProcessCreditCardRequest;
                    if (processCreditCardRequest != null)
                    {
                        result = ProcessCreditCardRequest(processCreditCardRequest, client, requestName, transactionNumber);
                    }
                    else
                    {
                        var getInfoRequest = request as GetInfoRequest;
                        if (getInfoRequest != null)
                        {
                            result = ProcessGetInfoRequest(getInfoRequest, client, requestName, transactionNumber);
                        }
                    }
                }

                // Exceptions thrown inside this catch block, including a second
                // EndpointNotFoundException from the backup, are not handled by the sibling catch
                // below, so they leave without the error log; the finally block still runs.
                return result;
                
            }
            catch (Exception e)
            {
                // Covers failures of the first attempt other than an unreachable endpoint, such as
                // timeouts. The bare throw keeps the original exception type, so callers'
                // TimeoutException and CommunicationException handlers still match it.
                _hypercomLogger?.LogError($"Failed to do logic in MakeRequest for request: {requestName}", transactionNumber, e);
                throw;
            }
            finally
            {
                System.Net.ServicePointManager.Expect100Continue = savedExpectValue;
            }
        }

        public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip,
            ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
        {
            // Voice-authorized force capture is refused outright.
            throw new NotSupportedException();
        }

        public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card,
            string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            // Zero until the service returns code 0; every failure path throws, so callers never
            // see a partial value.
            approvedAmount = 0.0M; //Not Approved until proven approved
            Response results = null;
            try
            {
                var extData = "";
                // An "Auth" request whose Amount comes from purchaseAmount; authAmount does not
                // enter the request. The card number, track data, name, ZIP code and CVV come from
                // the arguments.
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "Auth",
                    CardNumber = card.Number,
                    Expiration = card.Expiration,
                    Track2 = card.Track2,
                    Name = card.Name,
                    Amount = purchaseAmount.ToString("F2"),
                    InvoiceNumber = invoiceNumber,
                    PNRef = "",
                    ZipCode = address.ZipCode,
                    Street = "",
                    CVNum = cvvData,
                    ExtData = extData
                    
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "PreAuth", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            switch (results.Result)
            {
                case 0:  //Success 
                    // The approved amount is the full requested purchaseAmount; nothing in the
                    // response is read as a partial approval.
                    approvedAmount = purchaseAmount;
                    transactionInfo.AuthorizationCode = results.AuthCode;
                    transactionInfo.ReferenceNumber = results.PNRef;
                    break;
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            // Reached only after code 0, since every other code throws; AVS and CVV results are
            // reset to their defaults rather than read from the response.
            transactionInfo.AvsResult = default(AvsResult);
            transactionInfo.CvvResult = default(CvvResult);

            return true;
        }

        public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip,
            CreditCardTransactionInfo transactionInfo)
        {
            // The cast still throws InvalidCastException for the wrong properties type, but no
            // capture request is sent and success is reported.
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            return true;
        }

        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
            CreditCardTransactionInfo transactionInfo)
        {
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            Response results = null;
            try
            {
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "Return",
                    CardNumber = card.Number,
                    Expiration = card.Expiration,
                    Track2 = card.Track2,
                    Name = card.Name,
                    Amount = Math.Abs(amount).ToString("F2"),
                    InvoiceNumber = "",
                    PNRef = "",
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = ""
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "Refund", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            } 
            switch (results.Result)
            {
                case 0: //Success
                    transactionInfo.AuthorizationCode = results.AuthCode;
                    transactionInfo.IsSettled = true; // Refunds are immediately settled. 
                    transactionInfo.ReferenceNumber = results.PNRef;
                    break;
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Builds a BasicHttpBinding with transport security, which requires an https address. The
        /// index comes from _usePrimaryAddress after the optional toggle.
        /// </summary>
        private SmartPaymentsSoapClient GetSoapClient(HypercomConnectionProperties hypercomConnectionProperties, bool toggleEndPoint)
        {
            if (toggleEndPoint)
            {
                // Mutates instance state shared by all later calls, which is how a failover
                // persists beyond the current request.
                _usePrimaryAddress = !_usePrimaryAddress;
            }

            var binding = new BasicHttpBinding();
            binding.Name = "Hypercom";
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            var endpointIndex = _usePrimaryAddress ? 0 : 1;
            
            // Throws ArgumentOutOfRangeException if Addresses has fewer entries than the chosen
            // index needs, and UriFormatException if the stored string is not an absolute URI.
            var endpointAddress = new EndpointAddress(new Uri(hypercomConnectionProperties.Addresses[endpointIndex]));

            return new HypercomWebService.SmartPaymentsSoapClient(binding, endpointAddress);
        }

        /// <summary>
        /// Always throws, so callers treat it as the end of the failure path. For example, message
        /// "Invalid Card" with code 23 gives "Invalid Card(23)", and an empty message with code 23
        /// gives "Hypercom Error: 23".
        /// </summary>
        private void HandleBadResult(HypercomWebService.Response response)
        {
            var errorString = new System.Text.StringBuilder();

            if (string.IsNullOrEmpty(response.Message))
            {
                errorString.Append($"Hypercom Error: {response.Result}");
            }
            else
            {
                errorString.Append(response.Message);

                errorString.Append("(");
                errorString.Append(response.Result.ToString());
                errorString.Append(")");
            }

            throw new CreditCardException(errorString.ToString());
        }

        /// <summary>
        /// Only RequiresExpediter and RequiresSemiIntegratedSetup report true; every other option,
        /// including any added later to the enum, reports false.
        /// </summary>
        public bool HasOption(CreditProcessorOptions option)
        {
            switch (option)
            {
                case CreditProcessorOptions.RequiresExpediter: return true;
                case CreditProcessorOptions.RequiresSemiIntegratedSetup: return true;
                default: return false;
            }
        }

        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
            string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
        {
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            approvedAmount = 0.0M; //Not Approved until proven approved
            // Overwritten by MakeRequest on every path that reaches the switch, since the catch
            // blocks all throw.
            var results = new Result();
            try
            {
                // "F2" gives two decimals, so 10 becomes "10.00". The tip, cvvData and address
                // arguments are not sent with the sale.
                var amountString = amount.ToString("F2");
                var username = GetUsername(merchantAccountType, hypercomConnectionProperties);
                var password = GetPassword(merchantAccountType, hypercomConnectionProperties);

                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = username,
                    Password = password,
                    TransType = "Sale",
                    CardNumber = card.Number,
                    Expiration = card.Expiration,
                    Track2 = card.Track2,
                    Name = card.Name,
                    Amount = amountString,
                    InvoiceNumber = invoiceNumber,
                    PNRef = "",
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = ""
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "Sale", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }

            switch (results.Result)
            {
                case 0:  //Success 
                    // On approval the sale is marked settled and HostCode is kept as acquirer
                    // reference data. PNRef is stored as the reference number that Adjust and the
                    // void methods later send back.
                    transactionInfo.AuthorizationCode = results.AuthCode;
                    transactionInfo.ReferenceNumber = results.PNRef;
                    transactionInfo.AcquirerReferenceData = results.HostCode;
                    transactionInfo.IsSettled = true;
                    approvedAmount = amount;
                    break;
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            transactionInfo.AvsResult = default(AvsResult);
            transactionInfo.CvvResult = default(CvvResult);

            return true;
        }

        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            // The void identifies the refund by the stored PNRef and sends a fixed "0.00" amount;
            // the amount argument does not enter the request.
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            Response results = null;
            try
            {
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "Void",
                    CardNumber = "",
                    Expiration = "",
                    MagneticData = "",
                    Name = "",
                    Amount = "0.00",
                    InvoiceNumber = invoiceNumber,
                    PNRef = transactionInfo.ReferenceNumber,
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = ""
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "VoidRefund", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            } 
            switch (results.Result)
            {
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                case 0://Success                        
                    break;
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            return true;
        }

        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
        {
            // Builds the same "Void" request as VoidRefund; only the log label differs.
            var hypercomConnectionProperties = (HypercomConnectionProperties)connectionProperties;
            Response results = null;
            try
            {
                var processCreditCardRequest = new ProcessCreditCardRequest
                {
                    Username = GetUsername(merchantAccountType, hypercomConnectionProperties),
                    Password = GetPassword(merchantAccountType, hypercomConnectionProperties),
                    TransType = "Void",
                    CardNumber = "",
                    Expiration = "",
                    MagneticData = "",
                    Name = "",
                    Amount = "0.00",
                    InvoiceNumber = invoiceNumber,
                    PNRef = transactionInfo.ReferenceNumber,
                    ZipCode = "",
                    Street = "",
                    CVNum = "",
                    ExtData = ""
                };
                results = MakeRequest(hypercomConnectionProperties, processCreditCardRequest, "VoidSale", transactionInfo.TerminalTransactionNumber);
            }
            catch (TimeoutException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            }
            catch (CommunicationException e)
            {
                Logger.LogWarning(e, $"Error processing credit transaction: {e.Message}");
                throw new CardProcessorCommunicationException(e.Message);
            } 
            switch (results.Result)
            {
                case 12://Host not available
                    throw new CreditCardException(results.Message);
                case 13://Host not available
                    throw new CreditCardException(results.Message);
                case 0://Success                        
                    break;
                default: //Failure
                    HandleBadResult(results);
                    break;
            }

            return true;
        }
        
        /// <summary>
        /// Hypercom has two end points that are the same for primary and secondary, just one gateway is down, so we change-out the string
        /// </summary>
        private void ValidateConnectionPropertiesForBackup(HypercomConnectionProperties connectionProperties)
        {
            if (connectionProperties.Addresses.Count != 2 ||
                string.IsNullOrEmpty(connectionProperties.Addresses[1]) ||
                connectionProperties.Addresses[0] == connectionProperties.Addresses[1])
            {
                var addressesAvailableMessage = "";
                
                foreach (var address in connectionProperties.Addresses)
                {
                    addressesAvailableMessage += "\t" + address + "\n";
                }
                
                // A plain Exception is neither a TimeoutException nor a CommunicationException, so
                // the public operations let it through without wrapping it.
                throw new Exception(
                    $"Do not have usable back-up EndPoint:\n" +
                    $"Addresses Available: {connectionProperties.Addresses.Count}\n" +
                    $"Addresses:\n {addressesAvailableMessage}"
                    );
            }
        }

        private HypercomWebService.Response ProcessCreditCardRequest(ProcessCreditCardRequest processCreditCardRequest, SmartPaymentsSoapClient smartPaymentsSoapClient, string requestName, long? transactionNumber)
        {
            // The request is logged before the network call and the response after it. If the call
            // throws, nothing is logged here and the failure surfaces in MakeRequest.
            _hypercomLogger?.LogRequest(processCreditCardRequest, requestName, transactionNumber);
            
            // The service receives exactly these fourteen fields, in this positional order.
            // Track2, which Sale, PreAuth and Refund set, is not among them.
            var result = smartPaymentsSoapClient.ProcessCreditCard(
                processCreditCardRequest.Username,
                processCreditCardRequest.Password,
                processCreditCardRequest.TransType,
                processCreditCardRequest.CardNumber,
                processCreditCardRequest.Expiration,
                processCreditCardRequest.MagneticData,
                processCreditCardRequest.Name,
                processCreditCardRequest.Amount,
                processCreditCardRequest.InvoiceNumber,
                processCreditCardRequest.PNRef,
                processCreditCardRequest.ZipCode,
                processCreditCardRequest.Street,
                processCreditCardRequest.CVNum,
                processCreditCardRequest.ExtData
            );
            
            _hypercomLogger?.LogResponse(result, requestName, transactionNumber);
            return result;
        }
        
        private HypercomWebService.Response ProcessGetInfoRequest(GetInfoRequest getInfoRequest, SmartPaymentsSoapClient smartPaymentsSoapClient, string requestName, long? transactionNumber)
        {
            _hypercomLogger?.LogRequest(getInfoRequest, requestName, transactionNumber);
            
            // GetInfo takes only the credentials, the transaction type and ExtData.
            var result = smartPaymentsSoapClient.GetInfo(
                getInfoRequest.Username,
                getInfoRequest.Password,
                getInfoRequest.TransType,
                getInfoRequest.ExtData
            );
            
            _hypercomLogger?.LogResponse(result, requestName, transactionNumber);
            return result;
        }
    }
}
