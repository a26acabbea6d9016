/*
 * Sends a typed request as JSON to a versioned REST payment API and turns the JSON reply back into
 * a typed response. ProcessPost serializes the request, ProcessRequest builds the URL and asks
 * BuildHttpWebRequest for a configured request, then writes the body and reads the reply text.
 * Failures inside ProcessRequest are logged and rethrown as ExternalPaymentException, and
 * HandleWebProtocolError pulls a readable message out of 422 replies. The only state held between
 * calls is the logger.
 */
using Microsoft.Extensions.Logging;
using Pos.ExternalPayments.LevelUp.Structures;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Pos.ExternalPayments.LevelUp.Core.Handlers
{
    //interface for DI
    public interface ILevelUpWebRequestHandler
    {
        /// <summary>
        /// Serializes the request, posts it to the endpoint chosen by requestType and urlSuffix
        /// with an Authorization header picked by tokenType, and returns the deserialized reply.
        /// </summary>
        TResponse ProcessPost<TRequest, TResponse>(TRequest request, LevelUpConnectionProperties levelUpConnectionProperties,
            LevelUpExternalPaymentProviderBase.TokenType tokenType, string requestType, string urlSuffix, string appToken, string userToken = null);
    }

    public class LevelUpWebRequestHandler : ILevelUpWebRequestHandler
    {
        //variables
        private ILogger _logger;

        public LevelUpWebRequestHandler(ILoggerFactory loggerFactory)
        {
            // The logger category is the interface type, so log entries are grouped under the
            // interface name rather than the class name.
            _logger = loggerFactory.CreateLogger<ILevelUpWebRequestHandler>();
        }

        public TResponse ProcessPost<TRequest, TResponse>(TRequest request, LevelUpConnectionProperties levelUpConnectionProperties,
            LevelUpExternalPaymentProviderBase.TokenType tokenType, string requestType, string urlSuffix, string appToken, string userToken = null)
        {
            // Both serializers are built per call from the generic types, so TRequest and
            // TResponse must be types DataContractJsonSerializer can handle.
            DataContractJsonSerializer requestSerializer = new DataContractJsonSerializer(typeof(TRequest));
            DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(TResponse));

            string message = GetJsonString(requestSerializer, request);

            // The argument order here differs from the parameter order of ProcessRequest
            // (userToken before appToken), so each value must go to its matching slot.
            string result = ProcessRequest(levelUpConnectionProperties, tokenType, requestType, urlSuffix, message, userToken, appToken);

            // The reply string is encoded back to UTF-16 bytes in memory so the serializer can
            // read it as a stream.
            var _strRes = new MemoryStream(Encoding.Unicode.GetBytes(result));
            TResponse response = (TResponse)responseSerializer.ReadObject(_strRes);
            _strRes.Close();

            return response;
        }

        private string GetJsonString(DataContractJsonSerializer serializer, object obj)
        {
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, obj);
            // The serializer writes bytes into the memory stream, which are decoded into the
            // string that becomes the HTTP body.
            return Encoding.Default.GetString(stream.ToArray());
        }

        private string ProcessRequest(LevelUpConnectionProperties connectionProperties, LevelUpExternalPaymentProviderBase.TokenType tokenType,
            string requestType, string urlSuffix, string message, string userToken, string appToken, string method = "POST")
        {
            // The URL is the base Url plus a fixed "/v15/" segment, the request type and an
            // optional suffix; for example Url "U", requestType "orders", suffix "7" gives
            // "U/v15/orders/7", and an empty suffix gives "U/v15/orders".
            string uriString = String.Empty;

            if (string.IsNullOrEmpty(urlSuffix))
            {
                uriString = String.Format("{0}/v15/{1}", connectionProperties.Url, requestType);
            }
            else
            {
                uriString = String.Format("{0}/v15/{1}/{2}", connectionProperties.Url, requestType, urlSuffix);
            }

            HttpWebRequest webRequest = this.BuildHttpWebRequest(connectionProperties, uriString, method, tokenType, userToken, appToken);

            try
            {
                // Only POST requests get a body; ProcessPost never passes a method, so its calls
                // always write the message.
                if (method == "POST")
                {
                    using (var streamWriter = new StreamWriter(webRequest.GetRequestStream()))
                    {
                        streamWriter.Write(message);
                    }
                };

                using (var streamReader = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                {
                    return streamReader.ReadToEnd();
                }
            }
            catch (ProtocolViolationException ex)
            {
                _logger?.LogWarning(ex, $"LevelUp Error processing transaction: { ex.Message }");
                throw new ExternalPaymentException(ex.Message);
            }
            catch (WebException ex)
            {
                string errorMessage = ex.Message;
                // ProtocolError means the server answered with an HTTP error status, so
                // ex.Response holds the reply whose body may carry a more specific message.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var httpWebResponse = (System.Net.HttpWebResponse)ex.Response;
                    errorMessage = HandleWebProtocolError(httpWebResponse, errorMessage);
                }
                _logger?.LogWarning(ex, $"LevelUp Error processing transaction: { errorMessage }");
                throw new ExternalPaymentException(errorMessage);
            }
            catch (Exception ex)
            {
                _logger?.LogWarning(ex, $"LevelUp Error processing transaction: { ex.Message }");
                throw new ExternalPaymentException(ex.Message);
            }
        }

        /// <summary>
        /// Sets a URL format failure as ExternalPaymentException; this runs before ProcessRequest's
        /// try block, so that exception is not logged there.
        /// </summary>
        private HttpWebRequest BuildHttpWebRequest(LevelUpConnectionProperties connectionProperties, string uriString, string method,
            LevelUpExternalPaymentProviderBase.TokenType tokenType, string userToken, string appToken)
        {
            HttpWebRequest webrequest = null;

            try
            {
                webrequest = (HttpWebRequest)WebRequest.Create(uriString);
            }
            catch (UriFormatException ex)
            {
                throw new ExternalPaymentException(ex);
            }

            webrequest.Accept = "application/json";
            webrequest.ContentType = "application/json";
            webrequest.Method = method;
            // Not waiting for a 100-Continue reply, using HTTP/1.0 and turning off keep-alive
            // makes each call send its body at once on a connection that is not reused.
            webrequest.ServicePoint.Expect100Continue = false;
            webrequest.ProtocolVersion = HttpVersion.Version10;
            webrequest.KeepAlive = false;

            string authorization = null;
            // For example Merchant with token M gives `token merchant="M"`, and MerchantAndUser
            // with user token T gives `token merchant="M", user="T"`; a token type not listed
            // leaves authorization null.
            switch (tokenType)
            {
                case LevelUpExternalPaymentProviderBase.TokenType.App:
                    authorization = String.Format("token {0}", appToken);
                    break;

                case LevelUpExternalPaymentProviderBase.TokenType.Locations:
                    authorization = "token " + connectionProperties.MerchantToken;
                    break;

                case LevelUpExternalPaymentProviderBase.TokenType.Merchant:
                    authorization = String.Format("token merchant=\"{0}\"", connectionProperties.MerchantToken);
                    break;

                case LevelUpExternalPaymentProviderBase.TokenType.MerchantAndUser:
                    authorization = String.Format("token merchant=\"{0}\", user=\"{1}\"", connectionProperties.MerchantToken, userToken);
                    break;
            }

            // The header is added only when a case above set a value, so a request with an
            // unmatched token type is sent without Authorization.
            if (!string.IsNullOrEmpty(authorization))
            {
                webrequest.Headers["Authorization"] = authorization;
            }

            return webrequest;
        }

        private string HandleWebProtocolError(HttpWebResponse httpWebResponse, string errorMessage)
        {
            // A 404 and any status other than 422 keep the original WebException message.
            switch ((int)httpWebResponse.StatusCode)
            {
                case 404:
                    // Not Found
                    break;
                case 422:
                    // Unprocessable Entity
                    using (var reader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var result = reader.ReadToEnd();
                        var serializer = new DataContractJsonSerializer(typeof(arrayErrorObject[]));
                        arrayErrorObject[] errors = null;
                        using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(result)))
                        {
                            errors = (arrayErrorObject[])serializer.ReadObject(ms);
                        }
                        // A 422 body is expected to be a JSON array of error objects; only the
                        // first entry's message is used, and an empty array or a missing error
                        // falls through to the original message.
                        var error = errors.FirstOrDefault();
                        if (error?.error != null)
                        {
                            return error.error.message;
                        }
                    }
                    break;
            }
            return errorMessage;
        }
    }
}
