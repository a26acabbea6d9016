using System;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Services;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;
using Microsoft.Extensions.Logging;
using Polly;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    /// <summary>
    /// Sends each DCDirect request with validation and retries, and always gives the caller a
    /// response object rather than an exception.
    /// </summary>
    internal class ProcessWithRetryService : IProcessWithRetryService
    {
        private readonly int _retry;
        private ILogger _logger;
        private readonly IRequestResponseSerializer _serializer;
        private readonly IRequestResponseSerializer _jsonSerializer;
        private readonly IDCDirectClient _dCDirectHttpClient;
        private readonly DCDirectValidationHelper _validationHelper;
        private readonly string newLine = Environment.NewLine;

        public ProcessWithRetryService(string deviceIP, string port, ILoggerFactory loggerFactory,
            IRequestResponseSerializer serializer = null, IDCDirectClient dCDirectHttpClient = null)
        {
            _logger = loggerFactory.CreateLogger<ProcessWithRetryService>();
            // The number of retries after the first attempt; the value must fit in Int16.
            _retry = Convert.ToInt16(BraraVoConfig.Instance.GetValue("DCDirect.Retry"));
            _serializer = serializer ?? new XmlRequestResponseSerializer();
            _dCDirectHttpClient = dCDirectHttpClient ?? new DCDirectClient(deviceIP, port, loggerFactory);
            _validationHelper = new DCDirectValidationHelper();
            // If a serializer is injected, it also takes the place of the JSON serializer used to
            // build error responses.
            _jsonSerializer = serializer ?? new JsonRequestResponseSerializer();
        }

        /// <summary>
        /// This is the main place where all DCDirect requests flow through. It is where the XML is serialized into a request
        /// Handles validation of the request type pre-processing (when applicable)
        /// Handles validation of the response type post-processing (when applicable)
        /// Implements a retry policy for any failed requests, such as a device that is not responding.
        /// Makes a Http request to the DCDirectClient which will send our XML request and attempt to receive a response
        /// that will then be serialized into the caller specified response type.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public T2 ProcessRequest<T1, T2>(T1 request)
            where T1 : DCDirectBaseRequest
            where T2 : DCDirectBaseResponse
        {
            //Perform validation on the outbound request, if it is invalid, we should return
            //a failed response back, and log accordingly
            var validationResult = _validationHelper.ValidateRequest<T1>(request);

            if (!validationResult.IsValid)
            {
                _logger.LogError("BraraVo request validation error: " + validationResult.ErrorMessage);
                // T2 needs a public parameterless constructor; CmdStatus is left unset here.
                var validationErrorResponse = Activator.CreateInstance(typeof(T2)) as T2;
                validationErrorResponse.TextResponse = validationResult.ErrorMessage;
                return validationErrorResponse;
            }
            HttpResponseMessage response = null;
            var requestTypeName = typeof(T1).Name;
            bool syratorTimeoutOccurred = false;

            // The response passed in is still null; the predicate only looks at each attempt's own
            // result.
            var policyParams = GetPolicyConfig<T1, HttpResponseMessage>(request, response);
            var policy = GetBraraVoRequestPolicy<T1, HttpResponseMessage>(policyParams.Item1, policyParams.Item2);
            try
            {
                //Make a request to DCDirect using a predicate and retry count for any failed attempts only in respect to the
                //system level exceptions, not the business code exceptions
                response = policy.Execute(() => ProcessRequestWithPolicy<T1, HttpResponseMessage>(request, out syratorTimeoutOccurred));

                // A device timeout is handled as a failure even when the HTTP status is a success.
                if (response.IsSuccessStatusCode && !syratorTimeoutOccurred)
                {
                    var responseXml = SafeXMLFormat(response.Content.ReadAsStringAsync().Result);

                    _logger.LogInformation($"Received BraraVo {requestTypeName} response :" + newLine + responseXml);

                    var deserializeResponse = _serializer.DeserializeResponse<T2>(responseXml);

                    // The timeout flag is passed along but is always false at this point.
                    return HandleProcessRequestResponse(request, deserializeResponse, syratorTimeoutOccurred);
                }

                // The raw body of the failed response becomes the error text shown to the POS.
                return HandleProcessRequestExceptions<T1, T2>(request, response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString(),
                    $"Error in request process. Error: {ex}");
                return HandleProcessRequestExceptions<T1, T2>(request, ex.Message);
            }
        }

        /// <summary>
        /// Default policy configuration for DCDirect POST request processing.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        private Tuple<Func<T2, bool>, int> GetPolicyConfig<T1, T2>(T1 request, T2 response) where T2 : HttpResponseMessage
        {
            // A result is retried when it is missing or has a non-success status.
            return new Tuple<Func<T2, bool>, int>(res =>
            {
                var httpResponse = res as HttpResponseMessage;

                if (httpResponse == null)
                {
                    return true;
                }

                return !httpResponse.IsSuccessStatusCode;
            }, _retry);

        }

        /// <summary>
        /// Generic policy that can be used to perform retries on HTTP request failures internal to the system - such
        /// as not being able to reach the device. For nice messaging to be sent to the POS - we should always return back a valid
        /// response type in this policy. Any other exception types will be up to the caller to process accordingly.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate"></param>
        /// <param name="retry"></param>
        /// <returns></returns>
        public Policy<T2> GetBraraVoRequestPolicy<T1, T2>(Func<T2, bool> predicate, int retryCount) where T2 : HttpResponseMessage
        {

            // The delay grows by one second per attempt: with 3 retries the waits are 1, 2 and 3
            // seconds. Exceptions are not handled by this policy.
            return Policy.HandleResult<T2>(r => predicate.Invoke(r))
                .WaitAndRetry(retryCount,
                    count => TimeSpan.FromSeconds(count),
                    (result, time, count, context) =>
                    {
                        _logger.LogInformation($"Received StatusCode {result.Result?.StatusCode} response. " +
                                               $"Retrying attempt {count} with a delay of {time.Seconds} seconds.");
                    });
        }

        /// <summary>
        /// This is what produces the actually XML serialized request, sends it to the DCDirect client, and then obtains
        /// the XML serialized response that will then be serialized into the expected response type
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="request"></param>
        /// <param name="syratorTimeoutOccurred"></param>
        /// <returns></returns>
        private T2 ProcessRequestWithPolicy<T1, T2>(T1 request, out bool syratorTimeoutOccurred)
            where T1 : BraraVoBaseRequestResponse
            where T2 : HttpResponseMessage
        {
            syratorTimeoutOccurred = false;
            var requestTypeName = typeof(T1).Name;
            var serializedRequest = "Request not yet serialized";
            var responseXML = "Response not yet deserialized";

            try
            {
                serializedRequest = _serializer.SerializeRequest(request, true);

                _logger.LogInformation($"Sending BraraVo {requestTypeName} request:" + newLine + serializedRequest);

                // The cast to T2 fails unless T2 is HttpResponseMessage; any failure falls into
                // the catch below.
                T2 response = (T2)_dCDirectHttpClient.ProcessRequest(serializedRequest, typeof(T1).Name, out long duration, out syratorTimeoutOccurred);

                _logger.LogInformation(
                    $"Received BraraVo {requestTypeName} response ({duration} ms):{newLine} Status code {response.StatusCode}");

                return response;
            }
            catch (Exception ex)
            {
                var aggregateExceptionMessage = $"Exception thrown processing BraraVo {typeof(T1).Name} request..." + newLine +
                                                "Request:" + newLine + serializedRequest + newLine +
                                                $"Response (raw):" + newLine + responseXML +
                                                $"{newLine}Error: {ex}";
                _logger.LogError(aggregateExceptionMessage);

                // Exceptions become a NotFound response, so the policy sees a failed result and
                // retries it.
                return new HttpResponseMessage()
                {
                    StatusCode = HttpStatusCode.NotFound,
                    Content = new StringContent(ex.Message)
                } as T2;
            }
        }

        private T2 HandleProcessRequestResponse<T1, T2>(T1 request, T2 response, bool syratorTimeoutOccurred)
            where T1 : DCDirectBaseRequest
            where T2 : DCDirectBaseResponse
        {
            var resultResponse = _validationHelper.ValidateResponse(response);

            if (!resultResponse.IsValid)
            {
                // Prefers the device's own text, when present, over the generic validation
                // message.
                var validationExceptionMessage = !string.IsNullOrWhiteSpace((response as DCDirectBaseResponse)?.TextResponse)
                    ? (response as DCDirectBaseResponse)?.TextResponse
                    : resultResponse.ErrorMessage;
                _logger.LogError(validationExceptionMessage);
                response = HandleProcessRequestExceptions<T1, T2>(request, validationExceptionMessage);
            }

            return response;
        }

        /// <summary>
        /// Handles creating a JSON serializable response, along with logging
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="request"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private T2 HandleProcessRequestExceptions<T1, T2>(T1 request, string errorMessage = null)
            where T1 : DCDirectBaseRequest
            where T2 : DCDirectBaseResponse
        {
            var exceptionResponse = _validationHelper.GenerateTransactionErrorResponse((errorMessage ?? "Transaction error. Transaction Cancelled. Please Try Again."));
            _logger.LogError(exceptionResponse.TextResponse);
            // A round trip through JSON turns the base response into T2 and keeps its CmdStatus
            // and TextResponse.
            var errorString = _jsonSerializer.SerializeRequest<DCDirectBaseResponse>(exceptionResponse, true);
            return _jsonSerializer.DeserializeResponse<T2>(errorString);
        }

        /// <summary>
        /// If the xml is not in the correct format, this tries to format the output a little bit.
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        private string SafeXMLFormat(string xmlStr)
        {
            // Only pretty-prints the XML; if parsing fails, the text is returned unchanged so
            // deserialization still gets the raw body.
            try
            {
                var xml = XDocument.Parse(xmlStr);
                return xml.ToString();
            }
            catch
            {
                return xmlStr;
            }
        }
    }
}
