/*
 * Sends one HTTP call to the SessionM API and turns the reply into a typed response. The
 * constructor fixes the URL parts, the body, an Authorization header and a logger. SendRequest
 * then logs the request, builds the HttpWebRequest (which also writes the JSON body), reads the
 * reply and deserializes it into the requested GeneralResponseContainer subtype. HTTP error
 * replies are read just like successful ones, so callers see the status code rather than an
 * exception. Only network failures with no reply at all become LoyaltyUnreachableException.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Entity;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace Pos.Loyalty.SessionM.Client
{
    public class SessionMRequest
    {
        private const string ContentTypeHeaderValue = "application/json; charset=UTF-8";
        /// <summary>
        /// Applied as HttpWebRequest.Timeout, so it limits both the request stream and the
        /// GetResponse call.
        /// </summary>
        private const int TimeoutMilliseconds = 15000;
        private readonly Dictionary<string, string> _headerValues = new Dictionary<string, string>();
        private readonly Dictionary<string, object> _queryParameters = new Dictionary<string, object>();
        private readonly string _additionalUrlText;
        private readonly string _baseUrl;
        private readonly object _body;
        private readonly LoyaltyLogger _log;
        private readonly string _path;
        private readonly string _requestId;
        /// <summary>
        /// Null fields are left out of outgoing JSON, so unset strings and arrays in the request
        /// models are omitted rather than sent as null.
        /// </summary>
        private readonly JsonSerializerSettings RequestSerializerSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        private string _httpRequestMethod;

        /// <summary>
        /// apiKey is placed after 'Basic ' unchanged, so any encoding it needs must be done by the
        /// caller. The request id comes from the logger, which is built with the order id, and it
        /// tags every log line for this call.
        /// </summary>
        public SessionMRequest(string baseUrl, string path, string apiKey, object body = null, string httpRequestMethod = null, string additionalUrlText = null, ILogger logger = null, LocalRequestInfo info = null)
        {
            _additionalUrlText = additionalUrlText;
            _baseUrl = baseUrl.ArgumentNotNull("rootUrl");
            _body = body;
            _headerValues.Add("Authorization", "Basic " + apiKey);
            _httpRequestMethod = httpRequestMethod;
            _log = new LoyaltyLogger(logger, GetType().Name, info?.OrderId, "M");
            _path = path.ArgumentNotNull(nameof(path));
            _requestId = _log.GetRequestId();
        }

        /// <summary>
        /// Leaves the method and additionalUrlText null, so the HTTP verb follows only from whether
        /// a body is given.
        /// </summary>
        internal SessionMRequest(string baseUrl, string path, string apiKey, object body, ILogger logger, LocalRequestInfo info) : this(baseUrl, path, apiKey, body, null, null, logger, info) { }
        #region Privates

        /// <summary>
        /// With no body, the method defaults to GET and nothing is written. With a body, it
        /// defaults to POST, the content type is set to JSON and the serialized body is written at
        /// once. Opening the request stream connects to the server, so a network failure can
        /// surface here; that is why SendRequest puts this call under its own WebException handler.
        /// </summary>
        private HttpWebRequest CreateHttpWebRequest()
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(CreateUrl());
            httpWebRequest.Timeout = TimeoutMilliseconds;
            foreach (var headerValue in _headerValues)
            {
                httpWebRequest.Headers.Add($"{headerValue.Key}:{headerValue.Value}");
            }
            if (_body == null)
            {
                httpWebRequest.Method = _httpRequestMethod ?? "GET";
            }
            else
            {
                httpWebRequest.Method = _httpRequestMethod ?? "POST";
                httpWebRequest.ContentType = ContentTypeHeaderValue;

                var json = JsonConvert.SerializeObject(_body, RequestSerializerSettings);
                // Disposing the writer flushes and closes the request stream, so the body is
                // complete before GetResponse is called.
                using (var streamwriter = httpWebRequest.GetRequestStream())
                {
                    using (var writer = new StreamWriter(streamwriter))
                    {
                        writer.Write(json);
                    }
                }

            }
            return httpWebRequest;
        }

        private string CreateUrl()
        {
            return CreateUrl(_baseUrl, _path, _queryParameters, _additionalUrlText);
        }

        /// <summary>
        /// Joins base and path with exactly one slash: '.../api/' and '/v1/users/' give
        /// '.../api/v1/users'. A string value makes one pair, a string[] repeats the key for each
        /// item, and any other value uses ToString. A null value or a bad base URL throws, and the
        /// catch turns that into an empty URL.
        /// </summary>
        public string CreateUrl(string baseUrl, string path, Dictionary<string, object> queryParameters, string additionalUrlText)
        {
            try
            {
                var uri = new UriBuilder(baseUrl.TrimEnd('/') + "/" + path.TrimStart('/').TrimEnd('/'));

                var queryString = "";
                if (queryParameters?.Count > 0)
                {
                    var values = new List<Tuple<string, string>>();
                    foreach (var pair in queryParameters)
                    {
                        if (pair.Value is string)
                        {
                            values.Add(Tuple.Create(pair.Key, (string)pair.Value));
                        }
                        else if (pair.Value is string[])
                        {
                            foreach (var item in (string[])pair.Value)
                            {
                                values.Add(Tuple.Create(pair.Key, item));
                            }
                        }
                        else
                        {
                            values.Add(Tuple.Create(pair.Key, pair.Value.ToString()));
                        }
                    }

                    var queryValues = from i in values
                                      select string.Format(
                                          "{0}={1}",
                                          i.Item1,
                                          Uri.EscapeUriString(i.Item2).Replace("&", "%26")
                                                                     .Replace("#", "%23"));

                    queryString = string.Join("&", queryValues);
                }

                if (!string.IsNullOrEmpty(additionalUrlText))
                {
                    // Appended with no separator, so this text must carry its own leading '&' when
                    // pairs come before it.
                    queryString += additionalUrlText;
                }

                uri.Query = queryString;

                return uri.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// A thin wrapper over Json.NET with default settings; empty input gives null.
        /// </summary>
        public T DeserializeResponse<T>(string jsonResponse)
        {
            return JsonConvert.DeserializeObject<T>(jsonResponse);
        }

        /// <summary>
        /// Used for logging only. It breaks the text before each '&amp;' so that a long query reads
        /// one pair per line.
        /// </summary>
        private string FormatURLQueryValues(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return str;

            return str.Replace("&", LoyaltyProviderHelper.NL + "&");
        }
        #endregion Privates

        public TResponse SendRequest<TResponse>() where TResponse : GeneralResponseContainer
        {
            // Errors while serializing or prettifying are swallowed. The log then shows an empty
            // or unformatted body, and the request itself still goes ahead.
            string GetHttpWebRequestBody()
            {
                var requestBody = "";
                try
                {
                    requestBody = JsonConvert.SerializeObject(_body, RequestSerializerSettings);
                    requestBody = LoyaltyProviderHelper.PrettifyJson(requestBody);
                }
                catch { }
                return requestBody;
            }

            var httpResponseCode = -1;
            TResponse r = null;
            var responseString = "";
            var rawResponseString = "";

            // Logged before any network work. The URL and body are built again here just for the
            // log, so they match what is sent in content but not in layout.
            var message = $"SessionM API request starting ({_path} - {_requestId}):"    + LoyaltyProviderHelper.NL +
                   $"Method: {_path}"                                                   + LoyaltyProviderHelper.NL +
                   $"URL: {FormatURLQueryValues(CreateUrl())}"                          + LoyaltyProviderHelper.NL +
                   $"Body: {GetHttpWebRequestBody()}"                                   + LoyaltyProviderHelper.NL +
                   $"Additional URL Text: {_additionalUrlText}"                         + LoyaltyProviderHelper.NL;

            _log.LogInformation(message);

            HttpWebRequest httpWebRequest;
            var timer = Stopwatch.StartNew();
            try
            {
                httpWebRequest = CreateHttpWebRequest();
            }
            catch (WebException ex) when (ex.Response == null)
            {
                _log.LogError($"SessionM network error for ({_path} - {_requestId} - {timer.ElapsedMilliseconds:N0} ms): {ex.Message}{LoyaltyProviderHelper.NL}", ex);
                throw new LoyaltyUnreachableException(Properties.Resources.SessionM_Unavailable, ex);
            }
            _log.LogInformation($"SessionM API request connected ({_path} - {_requestId} - {timer.ElapsedMilliseconds:N0} ms)");
            try
            {
                using (WebResponse response = httpWebRequest.GetResponse())
                {
                    rawResponseString = LoyaltyProviderHelper.ParseResponse(response);
                    responseString = LoyaltyProviderHelper.PrettifyJson(rawResponseString);
                    httpResponseCode = (int)((HttpWebResponse)response).StatusCode;
                }
            }
            catch (WebException ex) when (ex.Response == null)
            {
                _log.LogError($"SessionM network error while getting response for ({_path} - {_requestId} - {timer.ElapsedMilliseconds:N0} ms): {ex.Message}{LoyaltyProviderHelper.NL}", ex);
                throw new LoyaltyUnreachableException(Properties.Resources.SessionM_Unavailable, ex);
            }
            catch (WebException ex)
            {
                using (WebResponse response = ex.Response)
                {
                    rawResponseString = LoyaltyProviderHelper.ParseResponse(response);
                    responseString = LoyaltyProviderHelper.PrettifyJson(rawResponseString);
                    httpResponseCode = (int)((HttpWebResponse)response).StatusCode;
                }
            }
            _log.LogInformation($"SessionM API response ({_path} - {_requestId} - {timer.ElapsedMilliseconds:N0} ms):{LoyaltyProviderHelper.NL}"  +
                                $"HTTP response code: {httpResponseCode}{LoyaltyProviderHelper.NL}"                                                  +
                                $"Response: {responseString}");
            // A deserialization failure is logged but not thrown, so callers must handle a null
            // return.
            try
            {
                r = DeserializeResponse<TResponse>(rawResponseString);
            }
            catch (Exception e)
            {
                _log.LogError($"Error deserializing SessionM response ({_path} - {_requestId} - {timer.ElapsedMilliseconds:N0} ms):{LoyaltyProviderHelper.NL}{rawResponseString}", e);
            }
            // The HTTP status is not part of the JSON body, so it is copied onto the result
            // afterwards.
            if (r != null)
                r.httpResponseCode = httpResponseCode;

            return r;
        }
    }
}
