/*
 * Sends GET, POST, DELETE and PUT calls to a configured server and wraps the outcome in an
 * APIResponse that carries the body or error text, the status code and the response headers.
 * Static properties hold the shared configuration: base URLs, user agent, signing secret, and
 * retry, queueing and log settings, which each call reads when it sends. Each method joins a base
 * URL and an endpoint, can add an x-pch-digest header from Utility.GenerateXPchDigest over the
 * path plus the query or body, logs the request and then reads the response. A failure that has an
 * HTTP response becomes an APIResponse with parsed error text, after up to three attempts when
 * retries are on; a failure with no response is retried and then rethrown. POST and PUT can also
 * pass failed calls to Utility.PushChecksToQueue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Fenletec.PosLib
{
    /// <summary>
    /// Every setting is static and read at send time, so a change takes effect on the next request
    /// made by any caller.
    /// </summary>
    public static class ServiceCaller
    {
        /// <summary>
        /// Timeout in milliseconds for each single attempt; it is also handed to
        /// Utility.PushChecksToQueue.
        /// </summary>
        static int _timeout = 10000;//10 seconds
        /// <summary>
        /// One shared Revalidate policy reused by every GET: a cached copy is served only after the
        /// server confirms it is current.
        /// </summary>
        static HttpRequestCachePolicy _cachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Revalidate);
        /// <summary>
        /// This must be the server url
        /// Setter used in the App
        /// </summary>
        public static string BaseUrl { get; set; }
        /// <summary>
        /// Used in place of BaseUrl only by POST and PUT, and only when the endpoint equals
        /// Constants.DATASINK_API_URL exactly.
        /// </summary>
        public static string DataSinkBaseUrl { get; set; }
        /// <summary>
        /// Turns on the x-pch-digest header. GET, POST and PUT also require a non-empty
        /// ClientSecret; DELETE checks only this flag.
        /// </summary>
        public static bool IsXPchEnabled { get; set; }
        /// <summary>
        /// Key passed with the signed text to Utility.GenerateXPchDigest.
        /// </summary>
        public static string ClientSecret { get; set; }

        /// <summary>
        /// Set as each request's User-Agent and written into every logged header block under the
        /// key UserAgent.
        /// </summary>
        public static string UserAgent { get; set; }

        /// <summary>
        /// When true, a failed attempt may be repeated, up to three attempts per call; when false,
        /// the first failure decides the result.
        /// </summary>
        public static bool IsRetryCalls { get; set; }
        /// <summary>
        /// Passed unchanged to Utility.PushChecksToQueue; nothing else here reads it.
        /// </summary>
        public static string DbPath { get; set; }
        /// <summary>
        /// Lets POST and PUT pass failed calls to Utility.PushChecksToQueue; GET and DELETE never
        /// queue.
        /// </summary>
        public static bool IsQueueingEnabled { get; set; }

        public static bool IsEnableTCP { get; set; }

        /// <summary>
        /// Forwarded as the level argument to every Logger.ExclusiveLog call.
        /// </summary>
        public static int LogLevel { get; set; }

        /// <summary>
        /// Method to process the GET request
        /// </summary>
        /// <param name="endpoint">Must not start with forward slash</param>
        /// <param name="headers"></param>
        /// <param name="content">List of key value.</param>
        /// <returns></returns>
        public static APIResponse GetRequest(string endpoint, NameValueCollection headers = null, List<KeyValuePair<string, string>> content = null, string logId = "", string terminalID = null)
        {
            // Builds a query string from content, signs and logs the request, then returns the
            // body and status. postData is declared outside the loop and keeps the last encoded
            // pair, which is what the log shows as the request body.
            string postData = "";
            // Trace of the counter: it starts at 3 and drops by one on each failure, and a retry
            // needs a value above zero after the drop, so the sequence 3, 2, 1, 0 allows at most
            // three attempts.
            int numberOfRetries = 3;
            while (numberOfRetries > 0)
            {
                try
                {
                    // Stays empty when content is null, so the URL is then BaseUrl plus endpoint
                    // with no question mark.
                    string contentData = string.Empty;
                    if (content != null)
                    {
                        List<string> contentList = new List<string>();
                        foreach (var item in content)
                        {
                            // Key and value are URL-encoded separately, so an & or = inside a
                            // value cannot split a pair; for example ("name", "a b") becomes
                            // name=a+b.
                            postData = string.Format("{0}={1}", HttpUtility.UrlEncode(item.Key), HttpUtility.UrlEncode(item.Value));
                            contentList.Add(postData);
                        }
                        string finalData = string.Empty;
                        foreach (string s in contentList)
                        {
                            // Joins pairs with & and no leading separator: [a=1, b=2] gives
                            // a=1&b=2. An empty but non-null list leaves finalData empty.
                            finalData += string.IsNullOrEmpty(finalData) ? s : "&" + s;
                        }
                        // The question mark is added even for an empty list, which gives a URL
                        // ending in ?. contentData keeps the ?, and that exact text is signed
                        // later.
                        contentData = string.Concat("?", finalData);
                    }
                    // Plain concatenation with no separator added, which is why endpoint must not
                    // start with a slash. A null BaseUrl counts as an empty string here.
                    var requestUrl = string.Concat(BaseUrl, endpoint, contentData);
                    // DefaultCachePolicy is a process-wide static on HttpWebRequest, so this also
                    // sets the default for later requests in the process, including POST, PUT and
                    // DELETE, which set no policy of their own.
                    HttpWebRequest.DefaultCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Revalidate);
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    httpWebRequest.Method = "GET";
                    httpWebRequest.Timeout = _timeout;
                    httpWebRequest.UserAgent = UserAgent;
                    httpWebRequest.CachePolicy = _cachePolicy;
                    if (IsXPchEnabled && !String.IsNullOrEmpty(ClientSecret))
                    {
                        Uri xpchurl = new Uri(requestUrl);
                        var path = xpchurl.AbsolutePath;
                        var query = contentData;
                        // AbsolutePath excludes the query, so contentData is appended back: path
                        // /api/orders with ?id=5 signs /api/orders?id=5. Host and scheme are not
                        // part of the signed text.
                        string xpch_digest = Utility.GenerateXPchDigest(path + query, ClientSecret);
                        // GET alone creates a header collection when signing. POST, PUT and DELETE
                        // write to the caller's collection, so a null headers argument there
                        // throws.
                        if (headers == null)
                        {
                            headers = new NameValueCollection();
                        }
                        // Sets the digest on the caller's collection, so the caller still sees the
                        // header after the call returns.
                        headers["x-pch-digest"] = xpch_digest;
                    }

                    // A JSON copy of the headers built only for the log line; it does not change
                    // what is sent. JObject.Add throws on an existing key, so a caller header
                    // named exactly UserAgent fails here.
                    var requestHeaders = new JObject();
                    requestHeaders.Add("UserAgent", UserAgent);
                    // Headers
                    if (headers != null)
                    {
                        foreach (string key in headers.AllKeys)
                        {
                            // The WebHeaderCollection indexer rejects restricted headers such as
                            // Content-Type or User-Agent, so those must come through the request
                            // properties and not through headers.
                            httpWebRequest.Headers[key] = headers[key];
                            requestHeaders.Add(key, headers[key]);
                        }
                    }
                    // JObject.ToString spreads the JSON over several lines; removing the line
                    // breaks keeps the headers on one log line.
                    var strHeaders = requestHeaders.ToString().Replace("\n", "").Replace("\r", "");
                    // Collapses every run of whitespace to one space so the logged body fits on
                    // one line.
                    postData = Regex.Replace(postData, @"\s+", " ");
                    var reqStr = "\nRequest Headers: " + strHeaders + (!string.IsNullOrEmpty(postData) ? "\nRequest Body: " + postData : "");
                    // A null or empty terminalID reaches the logger as an empty string.
                    Logger.ExclusiveLog("[" + logId + "] Request Uri: " + requestUrl + reqStr, LogType.DEBUG, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                    string responseBody = string.Empty;
                    // GetResponse throws WebException for 4xx and 5xx statuses as well as for
                    // timeouts and connection failures, so only success responses reach the lines
                    // below.
                    var response = ((HttpWebResponse)httpWebRequest.GetResponse());
                    using (var stream = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                            string responseStr = Regex.Replace(responseBody, @"\s+", " ");
                            Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseStr, LogType.RESPONSE, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                    }
                    numberOfRetries = 0;
                    return new APIResponse()
                    {
                        Message = responseBody,
                        HttpStatusCode = response.StatusCode,
                        Headers = response.Headers
                    };
                }
                catch (WebException ex)
                {
                    // Counts this failure before deciding; the retry checks below see the value
                    // after the drop.
                    numberOfRetries--;
                    // A response means the server answered with an error status. No response means
                    // none arrived, for example after a timeout or a failed name lookup.
                    if (ex.Response != null)
                    {
                        var resp = (HttpWebResponse)ex.Response;
                        // The error body is read before the retry decision, so it is logged for
                        // every failed attempt and not only the last one.
                        string responseText = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                        Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseText.Replace("\n", "").Replace("\r", ""), LogType.RESPONSE, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        // GET retries only a 500. Other statuses such as 502 or 503 are returned
                        // at once, unlike the other three methods.
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            if (resp.StatusCode == HttpStatusCode.InternalServerError)
                            {
                                // continue goes back to the while test, which builds and sends a
                                // new request.
                                continue;
                            }
                        }
                        numberOfRetries = 0;
                        string errorMsg = string.Empty;
                        try
                        {
                            // A body containing the text error anywhere is read as an
                            // ErrorResponse and its Error field is used. Otherwise the body is
                            // read as a JSON array and only its first item is kept, so ["x","y"]
                            // gives x. A parse failure is logged and leaves errorMsg empty.
                            errorMsg = responseText.Contains("error") ? JsonConvert.DeserializeObject<ErrorResponse>(responseText).Error : JsonConvert.DeserializeObject<JArray>(responseText)[0].ToString();
                        }
                        catch (Exception exc)
                        {
                            Logger.ExclusiveLog("[" + logId + "] Exception: " + exc.Message, LogType.EXCEPTION, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                        // When no text was parsed, the WebException message is used instead.
                        return new APIResponse()
                        {
                            Message = string.IsNullOrEmpty(errorMsg) ? ex.Message : errorMsg,
                            HttpStatusCode = resp.StatusCode,
                            Headers = resp.Headers
                        };
                    }
                    else
                    {
                        // With no response there is no status to check, so each such failure is
                        // retried while attempts remain.
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            continue;
                        }
                        // A throw inside a catch clause is not caught by the sibling catch
                        // (Exception) below; it leaves the method directly.
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Reached for errors that are not WebException, such as a malformed URL; these
                    // are never retried.
                    throw ex;
                }
            }
            return null;
        }
        /// <summary>
        /// This method call POST Request of WEB API 
        /// ***** Do not Use for Login *****
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static APIResponse PostRequest(string endpoint, NameValueCollection headers, string content, string logId = "", string terminalID = null)
        {
            // Sends content as a JSON body and returns the body and status; the counter works as
            // in GetRequest. requestUrl is declared outside the loop because the catch blocks need
            // it to decide on queueing.
            int numberOfRetries = 3;
            string requestUrl = null;
            while (numberOfRetries > 0)
            {
                try
                {
                    #region PostRequest
                    // Only an exact match with Constants.DATASINK_API_URL goes to DataSinkBaseUrl;
                    // any other endpoint, even one that contains that text, uses BaseUrl.
                    if (Constants.DATASINK_API_URL == endpoint)
                    {
                        requestUrl = string.Concat(DataSinkBaseUrl, endpoint);
                    }
                    else
                    {
                        requestUrl = string.Concat(BaseUrl, endpoint);
                    }
                    // WebRequest.Create throws UriFormatException for a relative or malformed URL.
                    // That goes to the catch (Exception) below and is not retried.
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Timeout = _timeout;
                    httpWebRequest.UserAgent = UserAgent;
                    // Data sink calls are not signed here, even when signing is on.
                    if (IsXPchEnabled && !String.IsNullOrEmpty(ClientSecret) && Constants.DATASINK_API_URL != endpoint)
                    {
                        Uri xpchurl = new Uri(requestUrl);
                        var path = xpchurl.AbsolutePath;
                        var query = content;
                        // The signed text is the path followed directly by the raw body, such as
                        // /api/orders{"id":5}. It is signed before whitespace is collapsed for the
                        // log, so it matches the bytes that are sent.
                        string xpch_digest = Utility.GenerateXPchDigest(path + query, ClientSecret);
                        headers["x-pch-digest"] = xpch_digest;
                    }
                    var requestHeaders = new JObject();
                    requestHeaders.Add("UserAgent", UserAgent);
                    if (headers != null)
                    {
                        foreach (string key in headers.AllKeys)
                        {
                            httpWebRequest.Headers[key] = headers[key];
                            requestHeaders.Add(key, headers[key]);
                        }
                    }
                    var strHeaders = requestHeaders.ToString().Replace("\n", "").Replace("\r", "");
                    // Regex.Replace throws on a null content, which reaches the catch (Exception)
                    // and is rethrown without a retry. An empty string is accepted and logs no
                    // body line.
                    var postData = Regex.Replace(content, @"\s+", " ");
                    var reqStr = "\nRequest Headers: " + strHeaders + (!string.IsNullOrEmpty(postData) ? "\nRequest Body: " + postData : "");
                    Logger.ExclusiveLog("[" + logId + "] Request Uri: " + requestUrl + reqStr, LogType.DEBUG, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                    //convert string to byte
                    var data = Encoding.UTF8.GetBytes(content);
                    // GetRequestStream opens the connection, so connection failures can already
                    // surface here as WebException, before GetResponse is called.
                    using (var stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    string responseBody = string.Empty;
                    HttpWebResponse httpResponse = null;
                    // Error statuses throw here and are handled in the catch, so this path sees
                    // only success responses.
                    httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                            string resStr = responseBody.Replace("\n", "").Replace("\r", "");
                            Logger.ExclusiveLog("[" + logId + "] Response Body: " + resStr, LogType.RESPONSE, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                    }
                    numberOfRetries = 0;
                    return new APIResponse()
                    {
                        Message = responseBody,
                        HttpStatusCode = httpResponse.StatusCode,
                        Headers = httpResponse.Headers
                    };
                    #endregion PostRequest

                }
                catch (WebException ex)
                {
                    // The counter drops before the status check, so the third failure leaves 0 and
                    // is not retried.
                    numberOfRetries--;
                    if (ex.Response != null)
                    {
                        var resp = (HttpWebResponse)ex.Response;
                        string responseText = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                        Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseText.Replace("\n", "").Replace("\r", ""), LogType.ERROR, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        // Retries only 500, 502 and 503 while attempts remain. Any other status,
                        // such as 400, goes straight on to queueing and parsing.
                        if (IsRetryCalls && numberOfRetries > 0 && (resp.StatusCode == HttpStatusCode.InternalServerError
                            || resp.StatusCode == HttpStatusCode.ServiceUnavailable || resp.StatusCode == HttpStatusCode.BadGateway))
                        {
                            continue;
                        }
                        // && binds tighter than ||. A check is queued only when queueing is on, and
                        // then when the URL contains "checkins" or "receipt_details", or when the
                        // final status is 500, 502 or 503.
                        if (IsQueueingEnabled && ((requestUrl.Contains("checkins") || requestUrl.Contains("receipt_details"))
                                || (resp.StatusCode == HttpStatusCode.InternalServerError || resp.StatusCode == HttpStatusCode.ServiceUnavailable
                               || resp.StatusCode == HttpStatusCode.BadGateway)))
                        {
                            // Queued with the same body, headers (including any digest already
                            // set), URL and timeout as the failed attempt; the error response is
                            // still returned below.
                            Utility.PushChecksToQueue(content, "POST", _timeout, UserAgent, headers, requestUrl, DbPath, !string.IsNullOrEmpty(terminalID) ? terminalID : "", LogLevel);
                        }
                        numberOfRetries = 0;
                        string errorMsg = string.Empty;
                        try
                        {
                            // A plain substring test on the raw text, so a body that mentions
                            // error anywhere is parsed as an ErrorResponse.
                            if (responseText.Contains("error"))
                            {
                                errorMsg = JsonConvert.DeserializeObject<ErrorResponse>(responseText).Error;
                            }
                            else
                            {
                                // Every array item is kept and joined with " | ", unlike GET,
                                // which keeps only the first item.
                                foreach (var item in JsonConvert.DeserializeObject<JArray>(responseText))
                                {
                                    errorMsg += item.ToString() + " | ";
                                }
                                // Removes the trailing separator: ["a","b"] builds "a | b | ",
                                // then Trim gives "a | b |", TrimEnd('|') gives "a | b " and the
                                // last Trim gives "a | b".
                                errorMsg = errorMsg.Trim().TrimEnd('|').Trim();
                            }
                            Logger.ExclusiveLog("[" + logId + "] Warning: " + errorMsg, LogType.WARN, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                        catch (Exception exc)
                        {
                            Logger.ExclusiveLog("[" + logId + "] Exception: " + exc.Message, LogType.EXCEPTION, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                            // Unlike GET, a parse failure returns the parser's own message, not
                            // the WebException message.
                            errorMsg = exc.Message;
                        }
                        return new APIResponse()
                        {
                            Message = errorMsg,
                            HttpStatusCode = resp.StatusCode,
                            Headers = resp.Headers
                        };
                    }
                    else
                    {
                        // With no status to check, each no-response failure is retried while
                        // attempts remain, before any queueing.
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            continue;
                        }
                        // Only the last failed attempt with no response gets here, and only check
                        // URLs are queued; the status rule above cannot apply without a status.
                        if (IsQueueingEnabled)
                        {
                            if (requestUrl.Contains("checkins") || requestUrl.Contains("receipt_details"))
                            {
                                Utility.PushChecksToQueue(content, "POST", _timeout, UserAgent, headers, requestUrl, DbPath, !string.IsNullOrEmpty(terminalID) ? terminalID : "", LogLevel);
                            }
                        }
                        // The exception still reaches the caller after queueing, so a queued call
                        // also reports failure.
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Errors that are not WebException, including a null content, are rethrown at
                    // once, with no retry and no queueing.
                    throw ex;
                }
            }
            return null;
        }
        /// <summary>
        /// This method call DELETE Request of WEB API 
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static APIResponse DeleteRequest(string endpoint, NameValueCollection headers, string content, string logId = "", string terminalID = null)
        {
            // Sends content as a JSON body with the DELETE verb. The URL always uses BaseUrl, and
            // failures are never queued. The counter works as in GetRequest.
            int numberOfRetries = 3;
            while (numberOfRetries > 0)
            {
                try
                {
                    var requestUrl = string.Concat(BaseUrl, endpoint);
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "DELETE";
                    httpWebRequest.Timeout = _timeout;
                    httpWebRequest.UserAgent = UserAgent;
                    // Signs whenever the flag is on, without the ClientSecret check that the other
                    // methods make.
                    if (IsXPchEnabled)
                    {
                        Uri xpchurl = new Uri(requestUrl);
                        var path = xpchurl.AbsolutePath;
                        var query = content;
                        string xpch_digest = Utility.GenerateXPchDigest(path + query, ClientSecret);
                        headers["x-pch-digest"] = xpch_digest;
                    }
                    var requestHeaders = new JObject();
                    requestHeaders.Add("UserAgent", UserAgent);
                    if (headers != null)
                    {
                        foreach (string key in headers.AllKeys)
                        {
                            httpWebRequest.Headers[key] = headers[key];
                            requestHeaders.Add(key, headers[key]);
                        }
                    }
                    var strHeaders = requestHeaders.ToString().Replace("\n", "").Replace("\r", "");
                    // content must not be null, as in PostRequest; an empty string logs no body
                    // line.
                    var postData = Regex.Replace(content, @"\s+", " ");
                    var reqStr = "\nRequest Headers: " + strHeaders + (!string.IsNullOrEmpty(postData) ? "\nRequest Body: " + postData : "");
                    Logger.ExclusiveLog("[" + logId + "] Request Uri: " + requestUrl + reqStr, LogType.DEBUG, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                    //convert string to byte
                    var data = Encoding.UTF8.GetBytes(content);
                    // A body is written even for DELETE; an empty content writes zero bytes.
                    using (var stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    string responseBody = string.Empty;
                    HttpWebResponse httpResponse = null;
                    httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                            string responseStr = responseBody.Replace("\n", "").Replace("\r", "");
                            Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseStr, LogType.RESPONSE, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                    }
                    numberOfRetries = 0;
                    return new APIResponse()
                    {
                        Message = responseBody,
                        HttpStatusCode = httpResponse.StatusCode,
                        Headers = httpResponse.Headers
                    };
                }
                catch (WebException ex)
                {
                    numberOfRetries--;
                    if (ex.Response != null)
                    {
                        var resp = (HttpWebResponse)ex.Response;
                        string responseText = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                        Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseText.Replace("\n", "").Replace("\r", ""), LogType.ERROR, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        // The same three retryable statuses as POST and PUT: 500, 502 and 503.
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            if (resp.StatusCode == HttpStatusCode.InternalServerError
                                 || resp.StatusCode == HttpStatusCode.ServiceUnavailable || resp.StatusCode == HttpStatusCode.BadGateway)
                            {
                                continue;
                            }
                        }
                        numberOfRetries = 0;
                        string errorMsg = string.Empty;
                        try
                        {
                            if (responseText.Contains("error"))
                            {
                                errorMsg = JsonConvert.DeserializeObject<ErrorResponse>(responseText).Error;
                            }
                            else
                            {
                                foreach (var item in JsonConvert.DeserializeObject<JArray>(responseText))
                                {
                                    errorMsg += item.ToString() + " | ";
                                }
                                errorMsg = errorMsg.Trim().TrimEnd('|').Trim();
                            }
                            // Unlike POST and PUT, line breaks are removed from the warning text
                            // before it is logged.
                            Logger.ExclusiveLog("[" + logId + "] Warning: " + errorMsg.Replace("\n", "").Replace("\r", ""), LogType.WARN, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                        catch (Exception exc)
                        {
                            Logger.ExclusiveLog("[" + logId + "] Exception: " + exc.Message, LogType.EXCEPTION, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                            errorMsg = exc.Message;
                        }
                        return new APIResponse()
                        {
                            Message = errorMsg,
                            HttpStatusCode = resp.StatusCode,
                            Headers = resp.Headers
                        };
                    }
                    else
                    {
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            continue;
                        }
                        // Leaves the method directly; the catch (Exception) below does not log
                        // this WebException.
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Only DELETE logs an error that is not a WebException, with the exception
                    // attached, before rethrowing it.
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.EXCEPTION, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "", ex);
                    throw ex;
                }
            }
            return null;
        }
        /// <summary>
        /// This method call PUT Request of WEB API 
        /// ****** Do not use for Configure Menu API ******
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static APIResponse PutRequest(string endpoint, NameValueCollection headers, string content, string logId = "", string terminalID = null)
        {
            // Same flow as PostRequest with the PUT verb, including the data sink URL choice and
            // queueing. requestUrl sits outside the loop so the catch blocks can read it.
            int numberOfRetries = 3;
            string requestUrl = null;
            while (numberOfRetries > 0)
            {
                try
                {
                    #region PostRequest
                    // Exact match only, as in PostRequest; every other endpoint uses BaseUrl.
                    if (Constants.DATASINK_API_URL == endpoint)
                    {
                        requestUrl = string.Concat(DataSinkBaseUrl, endpoint);
                    }
                    else
                    {
                        requestUrl = string.Concat(BaseUrl, endpoint);
                    }
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "PUT";
                    httpWebRequest.Timeout = _timeout;
                    httpWebRequest.UserAgent = UserAgent;
                    // Unlike POST, this condition does not exclude the data sink endpoint, so a
                    // data sink PUT is signed when signing is on.
                    if (IsXPchEnabled && !String.IsNullOrEmpty(ClientSecret))
                    {
                        Uri xpchurl = new Uri(requestUrl);
                        var path = xpchurl.AbsolutePath;
                        var query = content;
                        string xpch_digest = Utility.GenerateXPchDigest(path + query, ClientSecret);
                        headers["x-pch-digest"] = xpch_digest;
                    }
                    var requestHeaders = new JObject();
                    requestHeaders.Add("UserAgent", UserAgent);
                    if (headers != null)
                    {
                        foreach (string key in headers.AllKeys)
                        {
                            httpWebRequest.Headers[key] = headers[key];
                            requestHeaders.Add(key, headers[key]);
                        }
                    }
                    var strHeaders = requestHeaders.ToString().Replace("\n", "").Replace("\r", "");
                    // A null content throws here and is rethrown without a retry; an empty string
                    // is accepted.
                    var postData = Regex.Replace(content, @"\s+", " ");
                    var reqStr = "\nRequest Headers: " + strHeaders + (!string.IsNullOrEmpty(postData) ? "\nRequest Body: " + postData : "");
                    Logger.ExclusiveLog("[" + logId + "] Request Uri: " + requestUrl + reqStr, LogType.DEBUG, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                    //convert string to byte
                    var data = Encoding.UTF8.GetBytes(content);
                    using (var stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    string responseBody = string.Empty;
                    HttpWebResponse httpResponse = null;
                    httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                            string responseStr = responseBody.Replace("\n", "").Replace("\r", "");
                            Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseStr, LogType.RESPONSE, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                    }
                    numberOfRetries = 0;
                    return new APIResponse()
                    {
                        Message = responseBody,
                        HttpStatusCode = httpResponse.StatusCode,
                        Headers = httpResponse.Headers
                    };
                    #endregion PostRequest

                }
                catch (WebException ex)
                {
                    numberOfRetries--;
                    if (ex.Response != null)
                    {
                        var resp = (HttpWebResponse)ex.Response;
                        string responseText = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                        Logger.ExclusiveLog("[" + logId + "] Response Body: " + responseText.Replace("\n", "").Replace("\r", ""), LogType.ERROR, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        // The retryable statuses match POST: 500, 502 and 503.
                        if (IsRetryCalls && numberOfRetries > 0 && (resp.StatusCode == HttpStatusCode.InternalServerError
                            || resp.StatusCode == HttpStatusCode.ServiceUnavailable || resp.StatusCode == HttpStatusCode.BadGateway))
                        {
                            continue;
                        }
                        // Same condition as in POST. Nothing is queued when queueing is off; a
                        // 500, 502 or 503 is queued even when the URL is not a check URL.
                        if (IsQueueingEnabled && ((requestUrl.Contains("checkins") || requestUrl.Contains("receipt_details"))
                                || (resp.StatusCode == HttpStatusCode.InternalServerError || resp.StatusCode == HttpStatusCode.ServiceUnavailable
                               || resp.StatusCode == HttpStatusCode.BadGateway)))
                        {
                            Utility.PushChecksToQueue(content, "POST", _timeout, UserAgent, headers, requestUrl, DbPath, !string.IsNullOrEmpty(terminalID) ? terminalID : "", LogLevel);
                        }
                        numberOfRetries = 0;
                        string errorMsg = string.Empty;
                        try
                        {
                            // Error text is built as in PostRequest, so an array ["a","b"] becomes
                            // a | b.
                            if (responseText.Contains("error"))
                            {
                                errorMsg = JsonConvert.DeserializeObject<ErrorResponse>(responseText).Error;
                            }
                            else
                            {
                                foreach (var item in JsonConvert.DeserializeObject<JArray>(responseText))
                                {
                                    errorMsg += item.ToString() + " | ";
                                }
                                errorMsg = errorMsg.Trim().TrimEnd('|').Trim();
                            }
                            Logger.ExclusiveLog("[" + logId + "] Warning: " + errorMsg, LogType.WARN, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                        }
                        catch (Exception exc)
                        {
                            Logger.ExclusiveLog("[" + logId + "] Exception: " + exc.Message, LogType.EXCEPTION, LogLevel, !string.IsNullOrEmpty(terminalID) ? terminalID : "");
                            errorMsg = exc.Message;
                        }
                        return new APIResponse()
                        {
                            Message = errorMsg,
                            HttpStatusCode = resp.StatusCode,
                            Headers = resp.Headers
                        };
                    }
                    else
                    {
                        // No-response failures are retried first; only the final one reaches the
                        // queueing check.
                        if (IsRetryCalls && numberOfRetries > 0)
                        {
                            continue;
                        }
                        if (IsQueueingEnabled)
                        {
                            if (requestUrl.Contains("checkins") || requestUrl.Contains("receipt_details"))
                            {
                                Utility.PushChecksToQueue(content, "POST", _timeout, UserAgent, headers, requestUrl, DbPath, !string.IsNullOrEmpty(terminalID) ? terminalID : "", LogLevel);
                            }
                        }
                        // Rethrown to the caller even when the call was queued.
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    // Errors that are not WebException are rethrown at once, with no retry and no
                    // queueing.
                    throw ex;
                }
            }
            return null;
        }
    }
}
