/*
 * Base class for calls to the InComm REST service. A subclass supplies the resource path and the
 * RetailTransactionRequest body. Execute signs that body, POSTs it as JSON and reads the
 * RetailTransactionResponse into ResponseData. The timestamp is fixed once in the constructor, so
 * the signature, the X-Incomm-DateTime header and the body's dateTime all match. Known response
 * fields are stored through InCommPackager by InCommField, and unknown ones are kept under an
 * underscore prefix. The virtual ProcessResponseData hook then runs, and GotSuccessResponseCode
 * reports whether responseCode was "0".
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Pos.PrepaidItems.InComm
{
    public abstract class InCommRequest
    {
        protected const string AcceptHeaderValue = "application/json";
        protected const string ContentTypeHeaderValue = "application/json; charset=UTF-8";
        protected const string InCommDateTimeHeaderName = "X-Incomm-DateTime";
        protected const int TCVersion = 99;

        /// <summary>
        /// ParseResponse fills this and ProcessResponseData then adjusts it. Unknown tokens are
        /// added with Dictionary.Add, so parsing a second response into the same instance throws on
        /// the repeated keys.
        /// </summary>
        private readonly IDictionary<string, object> _responseData = new Dictionary<string, object>();
        private readonly string _accessId;
        private readonly string _inCommDateTime;
        private readonly RequestParameters _parameters;
        private readonly string _privateAccessKey;
        private readonly string _resourcePath;
        private readonly string _server;
        private readonly string _transactionId;
        private readonly string _uri;
        /// <summary>
        /// Becomes true only when a responseCode of "0" is parsed. It stays false if the field is
        /// absent or holds any other value.
        /// </summary>
        private bool _gotSuccessResponseCode;

        /// <summary>
        /// The timestamp and URI are computed here, before any body is built. Server must not be
        /// null, because GetUri calls EndsWith on it.
        /// </summary>
        public InCommRequest(RequestParameters parameters, string resourcePath)
        {
            _parameters = parameters;
            _accessId = parameters.AccessId;
            _server = parameters.Server;
            _privateAccessKey = parameters.PrivateAccessKey;
            _transactionId = parameters.TransactionId;
            _resourcePath = resourcePath;

            _inCommDateTime = InCommUtilities.GetInCommDateTime();
            _uri = GetUri();
        }

        /// <summary>
        /// Holds both the connection credentials and the transaction data. Each subclass chooses
        /// which transaction fields go into its body.
        /// </summary>
        public class RequestParameters
        {
            public string AccessId { get; set; }

            public decimal Amount { get; set; }

            public string Code { get; set; }

            public string Pin { get; set; }

            public string PrivateAccessKey { get; set; }

            public string RetailerName { get; set; }

            public string Server { get; set; }

            public string StoreId { get; set; }

            public string TerminalId { get; set; }

            public string TransactionId { get; set; }

            public string Upc { get; set; }
        }

        public bool GotSuccessResponseCode
        {
            get { return _gotSuccessResponseCode; }
        }

        protected string InCommDateTime
        {
            get { return _inCommDateTime; }
        }

        protected RequestParameters Parameters
        {
            get { return _parameters; }
        }

        public IDictionary<string, object> ResponseData
        {
            get { return _responseData; }
        }

        public string TransactionId
        {
            get { return _transactionId; }
        }

        private HttpWebRequest CreateRequest()
        {
            // The signed canonical string combines the same timestamp, content type and resource
            // path that the request actually carries, so the headers must not be changed after
            // this point.
            var canonicalString = InCommUtilities.GetCanonicalString(_inCommDateTime, ContentTypeHeaderValue,
                _resourcePath);
            var signature = InCommUtilities.GenerateSignature(_privateAccessKey, canonicalString);
            var authorizationValue = InCommUtilities.GenerateAuthorizationValue(_accessId, signature);

            var request = WebRequest.Create(_uri) as HttpWebRequest;
            request.Accept = AcceptHeaderValue;
            request.ContentType = ContentTypeHeaderValue;
            request.Headers.Set(InCommDateTimeHeaderName, _inCommDateTime);
            request.Headers.Set(HttpRequestHeader.Authorization, authorizationValue);
            request.Method = "POST";
            // This is 45 seconds, and it applies to GetRequestStream and GetResponse.
            request.Timeout = 45000;

            using (var requestStream = request.GetRequestStream())
            {
                using (var writer = new StreamWriter(requestStream))
                {
                    // GetRequestBody wraps the subclass object as {"RetailTransactionRequest":
                    // {...}}. Disposing the writer closes the request stream, which must happen
                    // before GetResponse.
                    var requestBody = JsonConvert.SerializeObject(GetRequestBody());

                    writer.Write(requestBody);
                }
            }

            return request;
        }

        /// <summary>
        /// An HTTP error status makes GetResponse throw a WebException. In that case parsing and
        /// ProcessResponseData are skipped and the exception reaches the caller.
        /// </summary>
        public void Execute()
        {
            var request = CreateRequest();

            WebResponse webResponse = null;

            try {
                webResponse = request.GetResponse();

                ParseResponse(webResponse);
            }
            finally {
                if (webResponse != null) {
                    webResponse.Close();
                }
            }

            // This runs only after parsing has succeeded, so subclasses see a filled ResponseData.
            ProcessResponseData();

            webResponse.Close();
        }

        /// <summary>
        /// Math.Round on a decimal uses banker's rounding here, so 10.125 becomes 10.12 and 10.135
        /// becomes 10.14.
        /// </summary>
        protected decimal FormatDollarValue(decimal value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Json.NET serializes the returned object as the RetailTransactionRequest member, and its
        /// property names become the JSON names as written.
        /// </summary>
        protected abstract object GetRetailTransactionRequest();

        private object GetRequestBody()
        {
            return new { RetailTransactionRequest = GetRetailTransactionRequest() };
        }

        /// <summary>
        /// Removes one trailing slash, so a Server of "host/" with "/v1/cancel" gives
        /// "host/v1/cancel". "host//" would keep one slash.
        /// </summary>
        private string GetUri()
        {
            var server = _server;

            if (server.EndsWith("/"))
                server = server.Substring(0, server.Length - 1);

            return server + _resourcePath;
        }

        /// <summary>
        /// Json.NET yields numbers as double or long; only string, double and long are converted,
        /// anything else returns null and the caller throws.
        /// </summary>
        private decimal? GetDecimalValue(object value)
        {
            decimal? result = null;

            var type = value.GetType();

            // The invariant culture makes "12.50" parse the same on any machine locale. A
            // non-numeric string throws a FormatException.
            if (type == typeof(string))
                result = decimal.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
            else if (type == typeof(double))
                result = (decimal)(double)value;
            else if (type == typeof(long))
                result = (decimal)(long)value;

            return result;
        }

        /// <summary>
        /// Json.NET yields numbers as long or double. A responseCode sent as the number 0 therefore
        /// becomes "0" here and still counts as success.
        /// </summary>
        private string GetStringValue(object value)
        {
            if (value is string)
                return (string)value;

            return value.ToString();
        }

        private void ParseResponse(WebResponse webResponse)
        {
            string responseString = null;

            using (var responseStream = webResponse.GetResponseStream()) {
                using (var reader = new StreamReader(responseStream)) {
                    responseString = reader.ReadToEnd();
                }
            }

            // Deserializing to ExpandoObject turns each nested JSON object into an IDictionary,
            // which the cast below relies on.
            dynamic responseObject = JsonConvert.DeserializeObject<ExpandoObject>(responseString);

            // A response without a RetailTransactionResponse member throws at this dynamic member
            // access.
            var responseTransaction = (IDictionary<string, object>)responseObject.RetailTransactionResponse;

            var packager = new InCommPackager(ResponseData);

            foreach (var item in responseTransaction) {
                var token = item.Key;
                object value = item.Value;

                // Maps the JSON member name to an InCommField. An unrecognized name gives null.
                var field = InCommUtilities.GetInCommFieldFromResponseToken(token);

                if (!field.HasValue) {
                    // Unrecognized tokens are kept rather than dropped. For example, a token
                    // "extra" is stored as "_extra".
                    ResponseData.Add("_" + token, value);
                    continue;
                }

                switch (field.Value) {
                    // Amount and Balance must convert to decimal. A value of any other type, such
                    // as a bool, throws with its type name.
                    case InCommField.Amount:
                        var amountValue = GetDecimalValue(value);

                        if (!amountValue.HasValue) {
                            throw new InvalidOperationException(string.Format("Invalid amount type. ({0})",
                                value.GetType().Name));
                        }

                        packager.Pack(field.Value, amountValue.Value);

                        break;
                    case InCommField.Balance:
                        var balanceValue = GetDecimalValue(value);

                        if (!balanceValue.HasValue) {
                            throw new InvalidOperationException(string.Format("Invalid balance type. ({0})",
                                value.GetType().Name));
                        }

                        packager.Pack(field.Value, balanceValue.Value);

                        break;
                    case InCommField.Code:
                        packager.Pack(field.Value, GetStringValue(value));

                        break;
                    case InCommField.Pin:
                        packager.Pack(field.Value, GetStringValue(value));

                        break;
                    case InCommField.ResponseCode:
                        var responseCode = GetStringValue(value);
                        packager.Pack(field.Value, responseCode);

                        // Only the exact string "0" counts, so "00" leaves the flag false.
                        if (responseCode == "0") {
                            _gotSuccessResponseCode = true;
                        }

                        break;
                    case InCommField.SerialNumber:
                        packager.Pack(field.Value, GetStringValue(value));

                        break;
                    default:
                        // Any other known field is stored with its raw Json.NET value, such as a
                        // long, double or string.
                        packager.Pack(field.Value, value);

                        break;
                }
            }
        }

        protected virtual void ProcessResponseData()
        {
        }
    }
}
