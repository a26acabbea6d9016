/*
 * The constructor fixes the URL parts, optional body, timeout and a per-request id taken from the
 * logger. AddHeader, AddParameter and SetMethod then fill mutable state that CreateUrl and
 * CreateHttpWebRequest read only when the call is made, so every builder call must come before
 * GetResponse. Both GetResponse overloads follow one sequence: log the URL and pretty-printed
 * body, build and send the HttpWebRequest, and log elapsed milliseconds on every outcome.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// Fluent builder for one JSON call to the loyalty service. Add headers and parameters, then
    /// call GetResponse, which logs the call, sends it and maps error replies to
    /// FenletecWebException.
    /// </summary>
    public class FenletecRequest
    {
        /// <summary>
        /// Nulls are left out of the serialised body, so optional request fields that are unset are
        /// omitted rather than sent as JSON null.
        /// </summary>
        private static readonly JsonSerializerSettings _requestSerializerSettings = new JsonSerializerSettings {
            NullValueHandling = NullValueHandling.Ignore
        };

        private const string AcceptHeaderValue = "application/json";
        private const string ContentTypeHeaderValue = "application/json; charset=UTF-8";

        private readonly string _additionalUrlText;
        private readonly object _body;
        private readonly Dictionary<string, string> _headerValues = new Dictionary<string, string>();
        private readonly LoyaltyLogger _log;
        private readonly Dictionary<string, object> _queryParameters = new Dictionary<string, object>();
        /// <summary>
        /// The only non-readonly field; null lets CreateHttpWebRequest pick POST when a body is
        /// present and GET otherwise.
        /// </summary>
        private string _method;
        private readonly string _path;
        private readonly string _requestId;
        private readonly string _rootUrl;
        private readonly int _timeoutMilliseconds;

        public FenletecRequest(string rootUrl, string path, object body = null, string additionalUrlText = null,
            ILogger log = null, int timeoutSeconds = 0, LocalRequestInfo info = null)
        {
            _additionalUrlText = additionalUrlText;
            _body = body;
            // The logger is tagged with the order id from info when one is given; info may be
            // null.
            _log = new LoyaltyLogger(log, GetType().Name, info?.OrderId, "P");
            _path = Guard.ArgumentNotNull(path, nameof(path));
            // This id appears in every log line of the call and ties its start, connect and
            // response entries together.
            _requestId = _log.GetRequestId();
            _rootUrl = Guard.ArgumentNotNull(rootUrl, nameof(rootUrl));
            // Example: 30 becomes 30000 ms. Zero or a negative value keeps the HttpWebRequest
            // default timeout, because CreateHttpWebRequest sets Timeout only when this product is
            // positive.
            _timeoutMilliseconds = timeoutSeconds * 1000;
        }

        public FenletecRequest(string rootUrl, string path, ILogger log,
            int timeoutSeconds, LocalRequestInfo info) : this(rootUrl, path, null, null, log, timeoutSeconds, info)
        {
        }

        internal FenletecRequest(string rootUrl, string path, object body, ILogger log,
            int timeoutSeconds, LocalRequestInfo info) : this(rootUrl, path, body, null, log, timeoutSeconds, info)
        {
        }

        public FenletecRequest AddHeader(string name, string value)
        {
            // Both name and value must be non-empty; otherwise an ArgumentException without a
            // message is thrown.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
            {
                throw new ArgumentException();
            }

            // Duplicate keys will throw a System.ArgumentException here.
            _headerValues.Add(name, value);

            // Returning the same instance allows chained calls such as
            // AddHeader(...).AddParameter(...).
            return this;
        }

        /// <summary>
        ///     Puts each ampersand (&amp;) of a URL on its own line so that logged URLs stay readable.
        /// </summary>
        /// <param name="str">The log string that contains URLs</param>
        private string AddLines(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return str;

            // Example: "a=1&b=2" becomes "a=1", followed by a new line starting "&b=2".
            return str.Replace("&", LoyaltyProviderHelper.NL + "&");
        }

        public FenletecRequest AddParameter(string name, object value)
        {
            if (string.IsNullOrEmpty(name) || value == null)
            {
                throw new ArgumentException();
            }

            // Unlike headers, a repeated name replaces the earlier value instead of throwing. A
            // string[] value is stored whole and expanded by CreateUrl into one pair per element.
            _queryParameters[name] = value;

            return this;
        }

        public FenletecRequest AddParameter(string name, string value)
        {
            // Calls with a string argument bind here at compile time, so an empty string is
            // rejected, whereas the object overload rejects only null.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
            {
                throw new ArgumentException();
            }

            _queryParameters[name] = value;

            return this;
        }

        public HttpWebRequest CreateHttpWebRequest()
        {
            var webRequest = (HttpWebRequest)WebRequest.Create(CreateUrl());
            webRequest.Accept = AcceptHeaderValue;

            if (_timeoutMilliseconds > 0)
            {
                webRequest.Timeout = _timeoutMilliseconds;
            }

            foreach (var item in _headerValues)
            {
                // Each header is passed as one "name:value" string, which WebHeaderCollection
                // splits at the colon.
                webRequest.Headers.Add(string.Format("{0}:{1}", item.Key, item.Value));
            }

            if (_body != null)
            {
                // A body makes POST the default verb; SetMethod can override it, for example with
                // PUT.
                webRequest.Method = _method ?? "POST";
                webRequest.ContentType = ContentTypeHeaderValue;

                // The body is serialised here separately from the copy produced for logging, using
                // the same null-ignoring settings.
                var postData = JsonConvert.SerializeObject(_body, _requestSerializerSettings);

                // The body is written while the request is built. Disposing the writer flushes it
                // into the stream. StreamWriter defaults to UTF-8, which matches the declared
                // content type.
                using (var stream = webRequest.GetRequestStream())
                using (var streamWriter = new StreamWriter(stream))
                {
                    streamWriter.Write(postData);
                    
                }
            }
            else
                webRequest.Method = _method ?? "GET";

            return webRequest;
        }

        // As long as you’ve formated them to have a key and the desired value,
        // if you pass query parameters via an object, they will be escaped and appended to the request as you specify.
        private string CreateUrl()
        {
            try
            {
                // Root URL and path are joined by plain concatenation, so one of them must supply
                // the slash between them.
                var uri = new UriBuilder(_rootUrl + _path);

                string queryString = null;

                if (_queryParameters.Count > 0)
                {
                    // Arrays of values are sent by repeating the key for each value.
                    var toTuple = new List<Tuple<string, string>>();

                    foreach (var item in _queryParameters)
                    {
                        // Strings are used as they are. A string array adds one pair per element,
                        // and an empty array adds none. Any other value uses its ToString().
                        if (item.Value is string)
                            toTuple.Add(Tuple.Create(item.Key, (string)item.Value));
                        else if (item.Value is string[] castValue)
                        {
                            foreach (var value in castValue)
                                toTuple.Add(Tuple.Create(item.Key, value));
                        }
                        else
                            toTuple.Add(Tuple.Create(item.Key, item.Value.ToString()));
                    }

                    // EscapeUriString leaves & and # untouched, so they are encoded afterwards to keep
                    // them inside the value. For example, "a&b#1" becomes "a%26b%231". Keys are
                    // not escaped.
                    var items = toTuple.Select(i => string.Format("{0}={1}", i.Item1, Uri.EscapeUriString(i.Item2).Replace("&", "%26").Replace("#", "%23")));
                    queryString = string.Join("&", items);
                }


                // The text is appended verbatim with only # escaped and no & inserted. When
                // parameters are also present, the caller must supply the separator. With no
                // parameters, null plus the text yields just the text.
                if (!string.IsNullOrEmpty(_additionalUrlText))
                {
                    var safeAdditionalUrlText = _additionalUrlText.Replace("#", "%23");
                    queryString += safeAdditionalUrlText;
                }

                // UriBuilder adds the leading question mark; a null query leaves the URL without
                // one.
                uri.Query = queryString;

                return uri.ToString();
            }

            catch
            {
                // Any failure, such as a malformed root URL, yields an empty string. The log then
                // shows an empty URL, and WebRequest.Create inside CreateHttpWebRequest throws,
                // which GetResponse logs and rethrows.
                return "";
            }
        }

        public T DeserializeResponse<T>(string jsonResponse)
        {
            return JsonConvert.DeserializeObject<T>(jsonResponse);
        }

        /// <summary>
        /// Converts to UTC and formats with the round-trip "O" pattern, so the text has seven
        /// fractional digits and a trailing Z. ToUniversalTime treats a DateTime whose Kind is
        /// Unspecified as local time.
        /// </summary>
        public static string FormatReceiptTimestamp(DateTime openTime)
        {
            return openTime.ToUniversalTime().ToString("O");
        }

        private string GetHttpWebRequestBody()
        {
            // Used only for logging: any serialisation or formatting failure is swallowed and an
            // empty body is logged, so logging cannot stop the call.
            string strBody = "";

            try
            {
                strBody = JsonConvert.SerializeObject(_body, _requestSerializerSettings);
                strBody = LoyaltyProviderHelper.PrettifyJson(strBody);
            }
            catch
            {
            }

            return strBody;
        }

        public void GetResponse()
        {
            // The start message is logged before anything is sent, so it appears even if building
            // or sending fails. CreateUrl runs here for the log and again inside
            // CreateHttpWebRequest.
            var message = string.Format("Fenletec API request starting ({0} {1} - {2}):{3}Method: {4}{3}URL: {5}{3}Body: {6}{3}Additional URL Text: {7}{3}",
                _method, _path, _requestId, LoyaltyProviderHelper.NL, _path,
                AddLines(CreateUrl()), GetHttpWebRequestBody(), _additionalUrlText);

            _log?.LogInformation(message);

            HttpWebRequest webRequest;
            // Later elapsed times are measured from here, so they include building the request and
            // writing any body.
            var stopWatch = Stopwatch.StartNew();

            try
            {
                webRequest = CreateHttpWebRequest();
            }
            catch (Exception exc)
            {
                _log?.LogInformation(string.Format("Fenletec request error (CreateHttpWebRequest) for ({0} {1} - {2} - {3:N0} ms): {4}{5}",
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, exc.Message, LoyaltyProviderHelper.NL), exc);
                throw;
            }

            _log?.LogInformation(string.Format("Fenletec API request connected ({0} {1} - {2} - {3:N0} ms)",
                _method, _path, _requestId, stopWatch.ElapsedMilliseconds));

            var httpCode = -1;
            var prettyResponseString = "";
            var responseString = "";

            try
            {
                // HttpWebRequest.GetResponse throws WebException for non-success statuses, so this
                // block only sees successful replies.
                using (var webResponse = webRequest.GetResponse())
                {
                    responseString = LoyaltyProviderHelper.ParseResponse(webResponse);
                    prettyResponseString = LoyaltyProviderHelper.PrettifyJson(responseString);

                    httpCode = (int)((HttpWebResponse)webResponse).StatusCode;
                }
            }
            catch (WebException exception) when (exception.Response is not null)
            {
                // A WebException that carries a response means the server answered with an error
                // status. Its body and status code are turned into FenletecWebException, so callers
                // can branch on 4xx or 5xx.
                using (var webResponse = exception.Response)
                {
                    responseString = LoyaltyProviderHelper.ParseResponse(webResponse);
                    httpCode = (int)((HttpWebResponse)webResponse).StatusCode;
                }
                
                _log?.LogError(string.Format("Fenletec response error (GetResponse) for ({0} {1} - {2} - {3:N0} ms):{4}", 
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, LoyaltyProviderHelper.NL) +
                    string.Format("HTTP Code: {0}{1}", httpCode, LoyaltyProviderHelper.NL) +
                    "Response: " + responseString, exception);

                // The server's reply body becomes the exception message, and the numeric status
                // becomes its HttpCode.
                throw new FenletecWebException(responseString, httpCode);
            }
            catch (Exception exception)
            {
                _log?.LogError(string.Format("Fenletec response error (GetResponse) for ({0} {1} - {2} - {3:N0} ms): {4}", 
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, exception.Message), exception);

                throw;
            }

            // This overload discards the reply body after logging it.
            _log?.LogInformation(string.Format("Fenletec API response returned successfully for ({0} {1} - {2} - {3:N0} ms):{4}",
                _method, _path, _requestId, stopWatch.ElapsedMilliseconds, LoyaltyProviderHelper.NL) +
                string.Format("HTTP Code: {0}{1}", httpCode, LoyaltyProviderHelper.NL) +
                "Response: " + prettyResponseString, null);
        }

        /// <summary>
        /// Follows the same sequence as GetResponse, then deserialises the raw, not pretty-printed,
        /// reply into TResponse.
        /// </summary>
        public TResponse GetResponse<TResponse>()
        {
            var message = string.Format("Fenletec API request starting ({0} {1} - {2}):{3}Method: {4}{3}URL: {5}{3}Body: {6}{3}Additional URL Text: {7}{3}",
                _method, _path, _requestId, LoyaltyProviderHelper.NL, _path,
                AddLines(CreateUrl()), GetHttpWebRequestBody(), _additionalUrlText);

            _log?.LogInformation(message);

            HttpWebRequest webRequest;
            var stopWatch = Stopwatch.StartNew();

            try
            {
                webRequest = CreateHttpWebRequest();
            }
            catch (Exception exc)
            {
                _log?.LogError(string.Format("Fenletec request error (CreateHttpWebRequest) for ({0} {1} - {2} - {3:N0} ms): {4}{5}", 
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, exc.Message, LoyaltyProviderHelper.NL), exc);
                throw;
            }

            _log?.LogInformation(string.Format("Fenletec API request connected ({0} {1} - {2} - {3:N0} ms)",
                _method, _path, _requestId, stopWatch.ElapsedMilliseconds));

            var httpCode = -1;
            var prettyResponseString = "";
            var responseString = "";

            try
            {
                using (var webResponse = webRequest.GetResponse())
                {
                    responseString = LoyaltyProviderHelper.ParseResponse(webResponse);
                    prettyResponseString = LoyaltyProviderHelper.PrettifyJson(responseString);

                    httpCode = (int)((HttpWebResponse)webResponse).StatusCode;
                }
            }
            catch (WebException exception) when (exception.Response is not null)
            {
                using (var webResponse = exception.Response)
                {
                    responseString = LoyaltyProviderHelper.ParseResponse(webResponse);
                    httpCode = (int)((HttpWebResponse)webResponse).StatusCode;
                }

                _log?.LogError(string.Format("Fenletec response error (GetResponse<TResponse>) for ({0} {1} - {2} - {3:N0} ms):{4}",
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, LoyaltyProviderHelper.NL) +
                    string.Format("HTTP Code: {0}{1}", httpCode, LoyaltyProviderHelper.NL) +
                    "Response: " + responseString, exception);

                throw new FenletecWebException(responseString, httpCode);
            }
            catch (Exception exception)
            {
                _log?.LogInformation(string.Format("Fenletec response error for ({0} {1} {2} - {3:N0} ms): {4}",
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, exception.Message), exception);
                throw;
            }

            message = string.Format("Fenletec API response returned successfully for ({0} {1} - {2} - {3:N0} ms):{4}",
                _method, _path, _requestId, stopWatch.ElapsedMilliseconds, LoyaltyProviderHelper.NL) +
                string.Format("HTTP Code: {0}{1}", httpCode, LoyaltyProviderHelper.NL) +
                "Response: " + prettyResponseString;

            _log?.LogInformation(message);

            try
            {
                // This runs after the success log. A reply that cannot be mapped to TResponse is
                // therefore logged twice: first as a success with its HTTP code, then below with
                // the raw body.
                return DeserializeResponse<TResponse>(responseString);
            }
            catch (Exception ex)
            {
                _log?.LogError(string.Format("Error deserializing Fenletec response ({0} {1} - {2} - {3:N0} ms):{4}",
                    _method, _path, _requestId, stopWatch.ElapsedMilliseconds, LoyaltyProviderHelper.NL) +
                    responseString, ex);
                throw;
            }
        }

        /// <summary>
        /// The value also appears in the log lines. A null method shows as empty there, even though
        /// the request still defaults to GET or POST.
        /// </summary>
        public FenletecRequest SetMethod(string method)
        {
            _method = method;
            return this;
        }

        public override string ToString()
        {
            // Builds a complete HttpWebRequest just to read its URL, so with a body this also
            // serialises the body and writes it to the request stream.
            return CreateHttpWebRequest().Address.AbsoluteUri;
        }
    }
}
