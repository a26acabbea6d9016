using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Sends one XML request to the terminal, logs the exchange, and issues a cancel when a sale or
    /// gift card sale gets no usable reply.
    /// </summary>
    public class FreedomPayPaymentDeviceHardwareClient : IFreedomPayPaymentDeviceHardwareClient
    {
        private string _hostname;
        private ushort _port;
        private int _timeout;
        private string _laneId;

        private readonly IFreedomPayNetworkClient _freedomPayNetworkClient;
        private ushort _poiPort;
        private IFreedomPayXmlSerializer _serializer;
        private IFreedomPayLogger _freedomPayLogger;

        public FreedomPayPaymentDeviceHardwareClient(Microsoft.Extensions.Logging.ILogger logger) : this(new FreedomPayXmlSerializer(), new FreedomPayNetworkClient(logger), logger)
        {
        }

        protected readonly string NL = Environment.NewLine;

        public FreedomPayPaymentDeviceHardwareClient(IFreedomPayXmlSerializer freedomPayXmlSerializer, IFreedomPayNetworkClient freedomPayNetworkClient, Microsoft.Extensions.Logging.ILogger logger)
        {
            _serializer = freedomPayXmlSerializer;
            _freedomPayNetworkClient = freedomPayNetworkClient;
            _freedomPayLogger = new FreedomPayLogger(logger);
        }

        public void Initialize(string hostname, ushort port, ushort secondaryPort, int? timeout, string laneId)
        {
            _hostname = hostname;
            _port = port;
            _poiPort = secondaryPort;
            // Seconds are turned into milliseconds for the network client; with no timeout given,
            // 140 seconds becomes 140000 ms.
            _timeout = (timeout ?? 140) * 1000;
            _laneId = laneId;
        }

        /// <summary>
        /// Formats XML for the log only; if the text does not parse, it is returned unchanged so
        /// that logging never throws.
        /// </summary>
        private string PrettyXml(string xml)
        {
            try
            {
                var stringBuilder = new StringBuilder();

                var element = XElement.Parse(xml);

                var settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                // Each attribute goes on its own line, which keeps long placeholder elements
                // readable in the log.
                settings.NewLineOnAttributes = true;

                using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
                {
                    element.Save(xmlWriter);
                }

                return stringBuilder.ToString();
            }
            catch (Exception)
            {
            }

            return xml;
        }

        /// <summary>
        /// Returns default(T2) when the call throws or the reference codes do not match; a sale
        /// with no reply returns a timeout response instead.
        /// </summary>
        public T2 ProcessRequest<T1, T2>(T1 request, string optionalParameters, string orderId)
            where T1 : FreedomPayBaseRequest
            where T2 : FreedomPayBaseResponse
        {
            var requestName = typeof(T1).Name;
            var requestXML = "Request XML was not serialized";
            var responseXML = "Response XML was not deserialized";

            try
            {
                long elapsedMilliseconds = -1;
                var destinationUrl = string.Format("{0}:{1}", _hostname, _port);
                var useSecondaryPort = false;
                // Any optional parameter sends the request to the secondary port and appends the
                // parameter as a path, for example "host:9000/x" rather than "host:8000".
                if (!string.IsNullOrEmpty(optionalParameters))
                {
                    destinationUrl = string.Format("{0}:{1}{2}", _hostname, _poiPort, optionalParameters);
                    useSecondaryPort = true;
                }

                requestXML = _serializer.SerializeRequest(request, true);
                // CardType is marked XmlIgnore, so it is not in the serialized XML and is shown in
                // the log line only.
                var cardType = !string.IsNullOrEmpty(request.CardType) && request.CardType.Length > 0 ? request.CardType : "None Selected";

                var poiEndPoint = useSecondaryPort ? "POI Endpoint: " + optionalParameters + NL : "";
                _freedomPayLogger.LogInformation($"Sending {requestName} request:{NL}{poiEndPoint}CardType: {cardType}{NL}{requestXML}", orderId);

                responseXML = SendRequest(requestXML, destinationUrl, out elapsedMilliseconds, orderId);
                T2 response = default(T2);
                // With an empty reply, response stays null; a sale then takes the cancel path
                // below and any other request returns null.
                if (!string.IsNullOrEmpty(responseXML))
                {
                    _freedomPayLogger.LogInformation($"Received {requestName} response ({elapsedMilliseconds} ms):{NL}{PrettyXml(responseXML)}", orderId);
                    response = _serializer.DeserializeResponse<T2>(responseXML);
                    response.RawResponse = responseXML;
                    // A reply that carries a different reference code belongs to some other
                    // request, so it is dropped and the caller gets default(T2).
                    if (!string.IsNullOrEmpty(response.MerchantReferenceCode))
                    {
                        if (request.MerchantReferenceCode != response.MerchantReferenceCode)
                        {
                            _freedomPayLogger.LogInformation($@"FreedomPay MerchantReferenceCode request and response ID's do not match - 
                            '{request.MerchantReferenceCode}' - '{response.MerchantReferenceCode}' ", orderId);
                            return default(T2);
                        }                   
                    }
                }
                if (ShouldCancelLastRequest(request, response))
                {
                    // The cancel reuses the original request XML, so amount and ids match the sale
                    // being cancelled; requestXML and responseXML then hold the cancel exchange
                    // for the catch log.
                    requestXML = CancelLastRequest(requestXML, destinationUrl, out responseXML, orderId, _laneId);
                    // Convert.ChangeType succeeds only when T2 can take a
                    // FreedomPayTransactionResponse; for another T2 it throws, and the catch returns
                    // default(T2).
                    response = (T2)Convert.ChangeType(new FreedomPayTransactionResponse
                    {
                        Decision = "F",
                        Message = Syrator.Hardware.PaymentDevice.FreedomPay.Properties.Resources.Timeout,
                        ErrorCode = Constants.FreedomPayErrorCodes.TimeoutReversal,
                        ReceiptText = "",
                        MerchantReferenceCode = ""
                    },
                    typeof(T2));
                }               

                return response;
            }
            catch (Exception ex)
            {
                var message = $"Exception thrown processing FreedomPay {requestName} request..." +
                                $"{NL}Request:{NL}{requestXML}" +
                                $"{NL}Response (raw):{NL}{responseXML}{NL}Error: {ex.Message}";
                _freedomPayLogger.LogError(orderId,message, ex);
            }

            return default(T2);
        }

        /// <summary>
        /// Reads the sent XML back as a timeout reversal request, sets RequestType to Cancel and
        /// the lane, and sends it to the same address; the reply is parsed but not used.
        /// </summary>
        private string CancelLastRequest(string requestXML, string destinationUrl, out string responseXML, string orderId, string laneId)
        {
            long elapsedMilliseconds = -1;
            var requestName = typeof(FreedomPayTimeoutReversalRequest).Name;
            var timeoutReversalRequest = _serializer.DeserializeResponse<FreedomPayTimeoutReversalRequest>(requestXML);
            timeoutReversalRequest.RequestType = "Cancel";
            timeoutReversalRequest.LaneId = laneId;
            requestXML = _serializer.SerializeRequest(timeoutReversalRequest, true);

            _freedomPayLogger.LogInformation($"Sending {requestName} request:{NL}{requestXML}", orderId);

            responseXML = SendRequest(requestXML, destinationUrl, out elapsedMilliseconds, orderId);
            if (!string.IsNullOrEmpty(responseXML))
            {
                _freedomPayLogger.LogInformation($"Received {requestName} response ({elapsedMilliseconds} ms):{NL}{PrettyXml(responseXML)}", orderId);
                _serializer.DeserializeResponse<FreedomPayTransactionResponse>(responseXML);
            }
            else
            {
                _freedomPayLogger.LogInformation($"FreedomPay {requestName} failed", orderId);
            }
            return requestXML;
        }

        /// <summary>
        /// The stopwatch value replaces whatever the network client reports, so the elapsed time
        /// includes the whole call; with no network client the reply is null.
        /// </summary>
        private string SendRequest(string requestXML, string destinationUrl, out long elapsedMilliseconds, string orderId)
        {
            var timer = new Stopwatch();
            timer.Start();
            var responseXML = _freedomPayNetworkClient?.SendRequest(requestXML, destinationUrl, out elapsedMilliseconds, _timeout, orderId);
            timer.Stop();

            elapsedMilliseconds = timer.ElapsedMilliseconds;

            return responseXML;
        }

        /// <summary>
        /// Only sale and gift card sale requests get a cancel, and only when no response object was
        /// produced.
        /// </summary>
        private bool ShouldCancelLastRequest(FreedomPayBaseRequest request, FreedomPayBaseResponse response)
        {
            if ((request is FreedomPaySaleRequest) || (request is FreedomPayGiftCardSaleRequest))
            {
                if (response == null)
                    return true;
            }
            return false;
        }

        #region Dispose
        public void Dispose()
        {
            _freedomPayNetworkClient?.Dispose();
        }
        #endregion
    }
}
