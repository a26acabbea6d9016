/*
 * Adapts a FiPay payment terminal to the Core.PaymentDevice contract, including gift-card capture.
 * Initialize stores the timeout and configures the SDK provider; the other operations then build
 * FiPay request objects, serialize them with ToString, send them through the provider's
 * SendRequest and deserialize the returned string into response objects. ProcessRequest and
 * CustomProcessRequest are the two send paths, and both log timing and turn exceptions into an
 * error response or an empty string instead of throwing. ForceNewSessionForNewInvoice records the
 * merchant and terminal numbers that EndSessionInternal later uses to clear the terminal screen,
 * and SessionEnded stops any further clears. Failures become Fault results whose property bag
 * holds an error message, an error code, an empty auth code and a zero amount.
 */
using Payment.Common;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.FiPay.Enums;
using Syrator.Hardware.PaymentDevice.FiPay.Errors;
using Syrator.Hardware.PaymentDevice.FiPay.Properties;
using Syrator.Hardware.PaymentDevice.FiPay.Requests;
using Syrator.Hardware.PaymentDevice.FiPay.Responses;
using Syrator.Hardware.PaymentDevice.FiPay.Structures;
using Syrator.Hardware.PaymentDevice.FiPay.Utilities;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;


namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public partial class FiPayPaymentDevice : Core.PaymentDevice, IGiftCardPaymentDevice
    {
        /// <summary>
        /// Every request goes through this provider's SendRequest; Initialize configures it with
        /// the port, hostname and timeout from the caller's bag.
        /// </summary>
        private readonly IFiPaySdkProvider _sdkProvider;
        private readonly IFiPayLogger _fiPayLogger;
        /// <summary>
        /// Set from the "Timeout" bag entry in Initialize, or 0 when that entry is absent, and
        /// copied into each outgoing request's TimeOut.
        /// </summary>
        private int _timeout;
        /// <summary>
        /// Set by ForceNewSessionForNewInvoice and read by EndSessionInternal; until then both are
        /// null, and Convert.ToInt32 turns a null string into 0.
        /// </summary>
        private string _merchantId { get; set; }
        private string _terminalNumber { get; set; }
        /// <summary>
        /// Set to true by EndSessionInternal after its clear, and ClearScreen returns early once it
        /// is set; nothing here sets it back to false.
        /// </summary>
        private bool SessionEnded { get; set; }
        /// <summary>
        /// The base class and the FiPay logger both get loggers created from the same factory under
        /// the same category.
        /// </summary>
        public FiPayPaymentDevice(ILoggerFactory loggerFactory, IFiPaySdkProvider sdkProvider)
            : base(loggerFactory.CreateLogger<FiPayPaymentDevice>())
        {
            _fiPayLogger = new FiPayLogger(loggerFactory.CreateLogger<FiPayPaymentDevice>());
            _sdkProvider = sdkProvider;
        }
        public FiPayPaymentDevice(ILoggerFactory loggerFactory)
          : this(loggerFactory, new FiPaySdkProvider())
        {
        }

        /// <summary>
        /// Capability flags for callers; of the nine here, only IsPaymentAmountRequired returns
        /// true.
        /// </summary>
        public override bool IsAdjustBaseAmountSupported
        {
            get { return false; }
        }

        public override bool IsAdjustTipAmountSupported
        {
            get { return false; }
        }

        public override bool IsCancelSupported
        {
            get { return false; }
        }

        public override bool IsDraftRequired
        {
            get { return false; }
        }

        public override bool IsGetCustomerEmailAddressSupported
        {
            get { return false; }
        }

        public override bool IsGetCustomerPhoneNumberSupported
        {
            get { return false; }
        }

        public override bool IsPaymentAmountRequired
        {
            get { return true; }
        }

        public override bool IsRefundPaymentTypeRequired
        {
            get { return false; }
        }

        public override bool IsSalePaymentTypeRequired
        {
            get { return false; }
        }

        public Core.IPaymentDeviceOrderDetails OrderDetails { get; set; }

        public override PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            // Declared outside the try so the catch block can tag its log entry with the order id.
            var orderId = "";

            try
            {
                // TerminalId is the only field unpacked here; the merchant number is read
                // separately below.
                var p = UnpackParameters(propertyBag,
                    PaymentDeviceField.TerminalId);

                propertyBag.TryGetValue("OrderId", out var oid);
                orderId = oid?.ToString() ?? "";

                // Build request/response objects.
                var request = new FiPayCaptureCardRequest()
                {
                    Command = 107,
                    StoreNumber = Convert.ToInt32(new PaymentDevicePackager(propertyBag).Unpack<string>(PaymentDeviceField.MerchantNumber)),
                    TerminalNumber = Convert.ToInt32(p.TerminalId),
                    TimeOut = _timeout,
                };

                string response = CustomProcessRequest(request.ToString(), nameof(FiPayCaptureCardRequest), "", orderId);
                var responseFiPay = new FiPayCaptureCardResponse();
                responseFiPay.Deserialize(response);

                // A non-empty Error from the device yields the same Fault bag shape as
                // PackPaymentDeviceResultError, but carries the device's own error text.
                if (responseFiPay.Error.Length > 0)
                {
                    var errorMessage = new PaymentDevicePackager().Pack(PaymentDeviceField.ErrorMessage, responseFiPay.Error)
                                .Pack(PaymentDeviceField.ErrorCode, 8)
                                .Pack(PaymentDeviceField.AuthCode, string.Empty)
                                .Pack(PaymentDeviceField.AuthorizedAmount, 0m)
                                .PropertyBag;

                    return new PaymentDeviceResult(PaymentDeviceResultCode.Fault, errorMessage);
                }

                // The authorized amount is packed as zero, the payment type is fixed to Gift, and
                // the raw response string is kept in CustomData.
                var bag = new PaymentDevicePackager().Pack(PaymentDeviceField.AuthorizedAmount, 0m)
                            .Pack(PaymentDeviceField.Track1, responseFiPay.Track1)
                            .Pack(PaymentDeviceField.Track2, responseFiPay.Track2)
                            .Pack(PaymentDeviceField.InputMethod, responseFiPay.InputMethod)
                            .Pack(PaymentDeviceField.PaymentType, PaymentDevicePaymentType.Gift)
                            .Pack(PaymentDeviceField.CustomData, response)
                            .PropertyBag;

                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, bag);
            }
            catch (Exception ex)
            {
                _fiPayLogger?.LogError(orderId, "Capture Card Data Error", ex);
                // Any exception, including Convert.ToInt32 failing on a non-numeric store or
                // terminal number, ends up as the generic TransactionError fault.
                return PackPaymentDeviceResultError(Core.Resources.Messages.TransactionError);
            }
        }

        /// <summary>
        /// Initialize the integrated payment system
        /// </summary>
        /// <param name="propertyBag"></param>
        /// <returns></returns>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            var orderId = "";

            try
            {
                // Port and Hostname are the fields the SDK provider needs to reach the device.
                var p = UnpackParameters(propertyBag,
                    PaymentDeviceField.Port,
                    PaymentDeviceField.Hostname);

                propertyBag.TryGetValue("OrderId", out var oid);
                propertyBag.TryGetValue("Timeout", out var timeout);
                propertyBag.TryGetValue("LogSettings", out var trace);

                var logSettings = trace?.ToString();
                if (!string.IsNullOrEmpty(logSettings))
                {
                    _fiPayLogger.LogInformation(logSettings);
                }

                orderId = oid?.ToString() ?? "";
                // This is an unboxing cast, so the bag value must be a boxed int; a long or string
                // throws InvalidCastException, which the catch returns as TransactionError.
                _timeout = timeout != null ? (int)timeout : 0;
                _sdkProvider.Initialize(p.Port, p.Hostname, _timeout, false);
                // Success carries no property bag.
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);
            }
            catch (Exception ex)
            {
                _fiPayLogger?.LogError(orderId, "Initialize Error", ex);
                return PackPaymentDeviceResultError(Core.Resources.Messages.TransactionError);
            }
        }

        /// <summary>
        /// Parses the data as FiPayPrintData XML and returns its AID; any parse failure yields an
        /// empty string.
        /// </summary>
        private string ExtractAID(string data)
        {
            try
            {
                var printData = DeserializeResponse<FiPayPrintData>(data);
                return printData.AID;
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Rewrites a tag sequence so it becomes FiPayPrintData XML. For example
        /// "&lt;A&gt;x&lt;/A&gt;&lt;B&gt;&lt;/B&gt;" becomes
        /// "&lt;FiPayPrintData&gt;&lt;_A&gt;x&lt;/_A&gt;&lt;_B&gt;
        /// &lt;/_B&gt;&lt;/FiPayPrintData&gt;". The first character is dropped and replaced with
        /// "&lt;_", so the input is expected to begin with "&lt;". The "&gt;&lt;/" replacement has
        /// to run before the "&gt;&lt;" replacement: it adds a space to empty elements, and without
        /// it the "&gt;&lt;" inside "&gt;&lt;/" would become "&gt;&lt;_/". A null input gives an
        /// empty FiPayPrintData element, while an empty string makes Substring throw, which is
        /// logged and returns "".
        /// </summary>
        private string ValidatePrintData(string responseProductInfo)
        {
            try
            {
                var source = responseProductInfo
                        ?.Substring(1)
                        ?.Insert(0, "<_")
                        ?.Replace("></", "> </")
                        ?.Replace("><", "><_")
                        ?.Replace("</", "</_");

                return ($"<FiPayPrintData>{source}</FiPayPrintData>");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while extracting FiPay EMV Data.");
            }
            return "";
        }

        /// <summary>
        /// Sends a *POSITEMS-CLEAR order-display request to the terminal. The response is not
        /// inspected, because ProcessRequest reports send failures in its returned object rather
        /// than by throwing. A non-numeric store or terminal number still throws from
        /// Convert.ToInt32, and that exception reaches the caller.
        /// </summary>
        private void ClearScreen(string storeNumber, string terminalId)
        {
            if (SessionEnded) return;

            var request = new FiPayUploadOrderDetailsRequest()
            {
                PosItemsOptions = "*POSITEMS-CLEAR",
                Prompt = "Prompt",
                Header = string.Empty,
                Command = OrderDisplayCommand,
                StoreNumber = Convert.ToInt32(storeNumber),
                TerminalNumber = Convert.ToInt32(terminalId)
            };

            var response =
                ProcessRequest<FiPayUploadOrderDetailsRequest, FiPayUploadOrderDetailsResponse>(request, "", "");
        }

        /// <summary>
        /// Reports success without contacting the device.
        /// </summary>
        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);
        }

        /// <summary>
        /// Returns "AID: " followed by the application identifier, or an empty string when the
        /// lookup throws or finds no value.
        /// </summary>
        public override string ExtractEMVData(NameValuePairs emvData)
        {
            string aid = "";
            try
            {
                aid = emvData.GetValue(PaymentDeviceField.ApplicationIdentifier.ToString());
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while extracting FiPay EMVData.");
            }

            if (string.IsNullOrEmpty(aid)) { return ""; }
            return $"AID: {aid}";
        }

        #region Responses

        /// <summary>
        /// Builds a new XmlSerializer on each call; malformed XML or a mismatched root element
        /// throws to the caller.
        /// </summary>
        public T DeserializeResponse<T>(string xmlStr)
        {
            var serializer = new XmlSerializer(typeof(T));
            T ret;
            using (var sr = new StringReader(xmlStr))
                ret = (T)serializer.Deserialize(sr);
            return ret;
        }

        /// <summary>
        /// The clear is sent before the flag is set, so it goes out once; repeated calls leave the
        /// device alone but still report success.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            ClearScreen(_merchantId, _terminalNumber);
            SessionEnded = true;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);
        }

        /// <summary>
        /// Only records the merchant number and terminal id for the later screen clear; it does not
        /// reset SessionEnded.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            var keys = new[]
            {
                PaymentDeviceField.TerminalId
            };
            var parameters = UnpackParameters(propertyBag, keys);
            _merchantId = new PaymentDevicePackager(propertyBag).Unpack<string>(PaymentDeviceField.MerchantNumber);
            _terminalNumber = parameters?.TerminalId;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Overwrites the request's TimeOut with _timeout before serializing. The placeholder
        /// strings remain in the error log when serialization or the send fails first, which shows
        /// how far the call got. On any exception it returns a new T2 with ActionCode set to Error.
        /// ResponseText is set only for FiPayTimeoutException; otherwise it keeps the response
        /// type's default, and ProcessFailedRequest falls back to RequestFailedWithoutMessage if
        /// that is null.
        /// </summary>
        public T2 ProcessRequest<T1, T2>(T1 request, string optionalParameters, string orderId)
           where T1 : FiPayBaseRequest, new()
           where T2 : FiPayBaseResponse, new()
        {
            string requestType = typeof(T1).Name;
            string requestCsv = "Request csv was not serialized";
            string responseCsv = "Response csv was not deserialized";
            try
            {
                request.TimeOut = _timeout;
                requestCsv = request.ToString();
                var stopWatch = new Stopwatch();

                stopWatch.Start();
                _fiPayLogger.LogInformation(orderId, $"Sending {requestType} request:{NL}{requestCsv}");

                responseCsv = _sdkProvider.SendRequest(requestCsv);

                stopWatch.Stop();
                _fiPayLogger.LogInformation(orderId, $"Received {requestType} response ({stopWatch.ElapsedMilliseconds} ms):{NL}{responseCsv}");
                var response = new T2();
                response.Deserialize(responseCsv);

                return response;
            }
            catch (Exception ex)
            {
                var logmessage = $"Exception thrown processing FiPay {requestType} request..." +
                                 $"{NL}Request:{NL}{requestCsv}" +
                                 $"{NL}Response (raw):{NL}{responseCsv}" +
                                 $"{NL}Error: {ex.Message}";
                _fiPayLogger.LogError(orderId, logmessage, ex);

                var response = new T2();
                response.ActionCode = (int)FiPayResponseCodes.Error;

                if (ex is FiPayTimeoutException)
                {
                    response.ResponseText = Resources.RequestTimedOut;
                }
                return response;
            }
        }

        /// <summary>
        /// Sends an already serialized request string, so it does not apply _timeout;
        /// CaptureCardData sets TimeOut itself. Unlike ProcessRequest, it logs only the elapsed
        /// time and not the response body. It returns "" on any exception.
        /// </summary>
        public string CustomProcessRequest(string requestCsv, string reqType, string optionalParameters, string orderId)
        {
            string responseCsv = "";
            try
            {
                var stopWatch = new Stopwatch();

                stopWatch.Start();
                _fiPayLogger.LogInformation(orderId, $"Sending {reqType} request:{NL}{requestCsv}");

                responseCsv = _sdkProvider.SendRequest(requestCsv);

                stopWatch.Stop();
                _fiPayLogger.LogInformation(orderId, $"Received {reqType} response ({stopWatch.ElapsedMilliseconds} ms)");
                return responseCsv;
            }
            catch (Exception ex)
            {
                var logmessage = $"Exception thrown processing FiPay {reqType} request..." +
                                 $"{NL}Request:{NL}{requestCsv}" +
                                 $"{NL}Error: {ex.Message}";
                _fiPayLogger.LogError(orderId, logmessage, ex);
                return "";
            }
        }
        /// <summary>
        /// Builds the generic Fault bag with error code 8, an empty auth code and a zero authorized
        /// amount.
        /// </summary>
        private PaymentDeviceResult PackPaymentDeviceResultError(string message)
        {
            var bag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ErrorMessage, message)
                .Pack(PaymentDeviceField.ErrorCode, 8)
                .Pack(PaymentDeviceField.AuthCode, "")
                .Pack(PaymentDeviceField.AuthorizedAmount, 0.00M)
                .PropertyBag;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Fault, bag);
        }

        /// <summary>
        /// Appends the number of 100-nanosecond ticks elapsed since a fixed local start date. For
        /// example, one second after that date, a base of "A12" yields "A1210000000".
        /// </summary>
        private string GenerateUniqueInvoiceNumber(string baseOrderId = "")
        {
            DateTime startDate = new DateTime(2022, 1, 1);
            TimeSpan diffrenceSinceStartDate = DateTime.Now - startDate;
            return $"{baseOrderId}{diffrenceSinceStartDate.Ticks}";
        }
        /// <summary>
        /// The caller's responseCode becomes the bag's ErrorCode, while the response's ActionCode
        /// chooses the result code.
        /// </summary>
        private PaymentDeviceResult ProcessFailedRequest(int responseCode, FiPayBaseResponse response)
        {
            string message = response.ResponseText ?? Resources.RequestFailedWithoutMessage;

            var bag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ErrorMessage, message)
                .Pack(PaymentDeviceField.ErrorCode, responseCode)
                .Pack(PaymentDeviceField.AuthCode, string.Empty)
                .Pack(PaymentDeviceField.AuthorizedAmount, 0.00m)
                .PropertyBag;

            PaymentDeviceResultCode resultCode;
            switch ((FiPayResponseCodes)response.ActionCode)
            {
                case FiPayResponseCodes.Error:
                    resultCode = PaymentDeviceResultCode.Fault;
                    break;
                case FiPayResponseCodes.Timeout:
                    resultCode = PaymentDeviceResultCode.Timeout;
                    break;
                case FiPayResponseCodes.Canceled:
                    resultCode = PaymentDeviceResultCode.Cancelled;
                    break;
                case FiPayResponseCodes.CommunicationError:
                    resultCode = PaymentDeviceResultCode.CommunicationFailure;
                    break;
                // This is the failure path, so an Approved code or any unrecognized code is also
                // reported as Fault.
                case FiPayResponseCodes.Approved:
                default:
                    resultCode = PaymentDeviceResultCode.Fault;
                    break;
            }

            return new PaymentDeviceResult(resultCode, bag);
        }

        /// <summary>
        /// Null, or anything other than "Credit" compared case-insensitively, maps to "Debit":
        /// "credit" gives "Credit" and "Gift" gives "Debit".
        /// </summary>
        private string GetValidPaymentType(string paymentType)
        {
            paymentType = paymentType ?? "Debit";

            if (string.Equals(paymentType, "Credit", StringComparison.CurrentCultureIgnoreCase))
            {
                return "Credit";
            }
            else
            {
                return "Debit";
            }
        }

        /// <summary>
        /// Maps FiPay tender types onto the platform payment types; any tender type not listed maps
        /// to Unknown.
        /// </summary>
        private PaymentDevicePaymentType GetSyratorPaymentType(FiPayTenderTypeResponse tenderType)
        {
            switch (tenderType)
            {
                case FiPayTenderTypeResponse.Credit: return PaymentDevicePaymentType.Credit;
                case FiPayTenderTypeResponse.Debit: return PaymentDevicePaymentType.Debit;
                case FiPayTenderTypeResponse.Giftcard: return PaymentDevicePaymentType.Gift;
                default: return PaymentDevicePaymentType.Unknown;
            }
        }

        #endregion
    }
}
