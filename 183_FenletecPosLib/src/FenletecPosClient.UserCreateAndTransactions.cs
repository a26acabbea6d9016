/*
 * Five public operations of the client follow one pattern. When _enableTCP is set, the call name
 * (and, for methods with a request, the parameter type name and the serialized model) is packed
 * into a JObject and returned through SendTCPRequest. Otherwise each call logs under a fresh log
 * id and checks IsParamsSet. It then sends an HTTP request through ServiceCaller with an
 * Authorization header built from _locationKey and _businessKey, and wraps the outcome in a
 * FenletecResponse. HTTP status names and WebException status names are turned into ResponseStatus
 * values through Utility.ToEnum. Failures inside the HTTP path come back as responses instead of
 * being thrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;

namespace Fenletec.PosLib
{
    public partial class FenletecPosClient
    {
        /// <summary>
        /// This method is used to Create a new User.
        /// </summary>
        /// <returns>Fenletec.PosLib.Common.Models.FenletecResponse<Fenletec.PosLib.Common.Models.UserCreateResponse></returns>
        public FenletecResponse<UserCreateResponse> UserCreate(UserCreateRequest requestModel)
        {
            // The TCP branch returns before a log id is made and before IsParamsSet is checked, so
            // neither applies on this path. It also sits outside the try blocks below, so anything
            // thrown while building the envelope or sending it reaches the caller.
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The envelope carries the name of the first parameter's type ("UserCreateRequest"
                // here) next to the method name ("UserCreate"). Reflection keeps both values in
                // step with the method's actual signature.
                string ClassName = m.GetParameters()[0].ParameterType.Name;
                var data = new JObject();
                data.Add("method", m.Name);
                data.Add("className", ClassName);
                // Serializing and then parsing nests the model as a JSON object, not as an escaped
                // string. This uses default serializer settings, so null properties are kept,
                // unlike the HTTP body built below.
                data.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<UserCreateResponse>(data);
            }
            // The same logId prefixes every log line of this call and is passed to ServiceCaller,
            // so the request and response entries of one call can be matched.
            string logId = Utility.GetLogId();
            // Every log call in this file passes _terminalID, or an empty string when it is null
            // or empty.
            Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

            // When the required settings are missing, no request is sent and the caller gets
            // PARAMSNOTSET instead.
            if (IsParamsSet())
            {
                try
                {
                    var headerValues = new NameValueCollection();
                    // For example, a location key "L1" and business key "B2" give the header value
                    // "Token token=L1,btoken=B2".
                    headerValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // Null-valued properties are left out of the body and the JSON is indented.
                    // The other methods in this file build their bodies with JObject.FromObject
                    // and default settings instead.
                    var postData = JsonConvert.SerializeObject(requestModel, Formatting.Indented, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    }).ToString();

                    // POST the user payload and wait for the APIResponse, whose Message holds the
                    // response body text.
                    APIResponse objAPIResponse = ServiceCaller.PostRequest(Constants.CREATE_USER_API_URL, headerValues, postData, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + objAPIResponse.HttpStatusCode.ToString(), LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    // Only 200 OK counts as success. Any other status, including other 2xx codes,
                    // returns null Data with the raw body in Message.
                    if (objAPIResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // The body is parsed into the typed model. Message still carries the raw
                        // JSON, so callers can read either.
                        UserCreateResponse objResponse = JsonConvert.DeserializeObject<UserCreateResponse>(objAPIResponse.Message);
                        // The status enum name (for example "OK") is passed to Utility.ToEnum to
                        // produce the ResponseStatus value.
                        return new FenletecResponse<UserCreateResponse> { Data = objResponse, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        // The server's body is passed through unchanged so callers can inspect
                        // error details.
                        return new FenletecResponse<UserCreateResponse> { Data = null, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (WebException webexception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", webexception);
                    return new FenletecResponse<UserCreateResponse> { Message = webexception.Message, Status = Utility.ToEnum<ResponseStatus>(webexception.Status.ToString()) };
                }
                catch (Exception exception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exception);
                    return new FenletecResponse<UserCreateResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                // Logged at INFORMATIONAL level, since a missing setting is reported to the caller
                // rather than treated as an error.
                Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<UserCreateResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMSNOTSET };
            }
        }

        /// <summary>
        /// This method is used to fetch Location Configuration.
        /// </summary>
        /// <returns>Fenletec.PosLib.Common.Models.FenletecResponse<Fenletec.PosLib.Common.Models.LocationConfigResponse></returns>
        public FenletecResponse<LocationConfigResponse> LocationConfiguration()
        {
            if (_enableTCP)
            {
                // This method takes no parameters, so the TCP envelope holds only the method name,
                // with no className or data entries.
                MethodBase m = MethodBase.GetCurrentMethod();
                var data = new JObject();
                data.Add("method", m.Name);
                return SendTCPRequest<LocationConfigResponse>(data);
            }
            // From here on the flow matches UserCreate: log the call, check IsParamsSet, send the
            // request, then map the status.
            string logId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

            if (IsParamsSet())
            {
                try
                {
                    var headerValues = new NameValueCollection();
                    headerValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // No query string parameters are sent; a null list is passed to
                    // ServiceCaller.GetRequest as is.
                    List<KeyValuePair<string, string>> ListqueryStringParams = null;

                    // The configuration is fetched with a GET, so only the header and the URL from
                    // Constants are sent.
                    APIResponse objAPIResponse = ServiceCaller.GetRequest(Constants.LOCATION_CONFIGURATION_API_URL, headerValues, ListqueryStringParams, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + objAPIResponse.HttpStatusCode.ToString(), LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (objAPIResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // On 200 OK the body is deserialized into LocationConfigResponse; Message
                        // keeps the raw text.
                        LocationConfigResponse objResponse = JsonConvert.DeserializeObject<LocationConfigResponse>(objAPIResponse.Message);
                        return new FenletecResponse<LocationConfigResponse> { Data = objResponse, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        // Non-OK responses return null Data and the body in Message, with Status
                        // taken from the HTTP status name.
                        return new FenletecResponse<LocationConfigResponse> { Data = null, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (WebException webexception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", webexception);
                    // The WebException handling mirrors UserCreate, so network-level failures
                    // report their WebExceptionStatus name as the status.
                    return new FenletecResponse<LocationConfigResponse> { Message = webexception.Message, Status = Utility.ToEnum<ResponseStatus>(webexception.Status.ToString()) };
                }
                catch (Exception exception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exception);
                    // Unexpected exceptions are logged with full detail and reported only as
                    // status EXCEPTION.
                    return new FenletecResponse<LocationConfigResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<LocationConfigResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMSNOTSET };
            }
        }

        /// <summary>
        /// This method is used to send receipt details to the Data Sink.
        /// </summary>
        /// <returns>Fenletec.PosLib.Common.Models.FenletecResponse<string></returns>
        public FenletecResponse<string> ReceiptDataSink(ReceiptDetailRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The envelope names "ReceiptDetailRequest" as the class and "ReceiptDataSink" as
                // the method.
                string ClassName = m.GetParameters()[0].ParameterType.Name;
                var data = new JObject();
                data.Add("method", m.Name);
                data.Add("className", ClassName);
                // The model is nested as a JSON object through a serialize-then-parse round trip
                // with default settings.
                data.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<string>(data);
            }
            string logId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

            // The sink call is skipped entirely when IsParamsSet returns false.
            if (IsParamsSet())
            {
                try
                {
                    var headerValues = new NameValueCollection();
                    headerValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // JObject.FromObject uses the default serializer, so null properties are
                    // written into the body, unlike UserCreate's body.
                    string postData = JObject.FromObject(requestModel).ToString();
                    // POST the receipt to the data sink endpoint.
                    APIResponse objAPIResponse = ServiceCaller.PostRequest(Constants.DATASINK_API_URL, headerValues, postData, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + objAPIResponse.HttpStatusCode.ToString(), LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (objAPIResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // No typed model is involved: on 200 OK the raw body text is returned as
                        // both Data and Message.
                        return new FenletecResponse<string> { Data = objAPIResponse.Message, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        // On any other status Data is null while Message still holds the body, so
                        // callers can tell success apart by Data or by Status.
                        return new FenletecResponse<string> { Data = null, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (WebException webexception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", webexception);
                    // Data stays at its default here as well, matching the other WebException
                    // handlers.
                    return new FenletecResponse<string> { Message = webexception.Message, Status = Utility.ToEnum<ResponseStatus>(webexception.Status.ToString()) };
                }
                catch (Exception exception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exception);
                    return new FenletecResponse<string> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Same PARAMSNOTSET response shape as every other method in this file.
                return new FenletecResponse<string> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMSNOTSET };
            }
        }

        /// <summary>
        /// This method is used to Void Multiple Redemption.
        /// </summary>
        /// <returns>Fenletec.PosLib.Common.Models.FenletecResponse<string></returns>
        public FenletecResponse<string> VoidMultipleRedemption(VoidMultipleRedemptionRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The envelope names "VoidMultipleRedemptionRequest" as the class.
                string ClassName = m.GetParameters()[0].ParameterType.Name;
                var data = new JObject();
                data.Add("method", m.Name);
                data.Add("className", ClassName);
                data.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                // The result type is string, matching the HTTP path, which returns no typed model.
                return SendTCPRequest<string>(data);
            }
            string logId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

            if (IsParamsSet())
            {
                try
                {
                    var headerValues = new NameValueCollection();
                    // The same header scheme as the other calls: location key then business key.
                    headerValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // The void request is sent as a JSON body even though the HTTP verb below is
                    // DELETE.
                    string postData = JObject.FromObject(requestModel).ToString();
                    // DeleteRequest receives the body text, so the redemptions to void travel in
                    // the body rather than in the URL.
                    APIResponse objAPIResponse = ServiceCaller.DeleteRequest(Constants.VOID_MULTIPLE_REDEMPTION_URL, headerValues, postData, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + objAPIResponse.HttpStatusCode.ToString(), LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    // There is no OK check here: every HTTP response, success or failure, returns
                    // Data as an empty string and the body in Message. Callers must read Status to
                    // learn the outcome.
                    return new FenletecResponse<string> { Data = string.Empty, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                }
                catch (WebException webexception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", webexception);
                    // Network-level failures are mapped by WebExceptionStatus name as in the other
                    // methods.
                    return new FenletecResponse<string> { Message = webexception.Message, Status = Utility.ToEnum<ResponseStatus>(webexception.Status.ToString()) };
                }
                catch (Exception exception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exception);
                    return new FenletecResponse<string> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Returned without any request being sent.
                return new FenletecResponse<string> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMSNOTSET };
            }
        }

        /// <summary>
        /// This method is used to Create Transaction.
        /// </summary>
        /// <returns>Fenletec.PosLib.Common.Models.FenletecResponse<Fenletec.PosLib.Common.Models.TransactionResponse></returns>
        public FenletecResponse<TransactionResponse> CreateTransaction(TransactionRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The envelope names "TransactionRequest" as the class and "CreateTransaction" as
                // the method.
                string ClassName = m.GetParameters()[0].ParameterType.Name;
                var data = new JObject();
                data.Add("method", m.Name);
                data.Add("className", ClassName);
                data.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                // The TCP path is expected to yield the same TransactionResponse type as the HTTP
                // path.
                return SendTCPRequest<TransactionResponse>(data);
            }
            string logId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

            if (IsParamsSet())
            {
                try
                {
                    var headerValues = new NameValueCollection();
                    headerValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // The transaction model is serialized with default settings, so null
                    // properties are included in the POST body.
                    string postData = JObject.FromObject(requestModel).ToString();
                    // POST the transaction to the create-transaction endpoint.
                    APIResponse objAPIResponse = ServiceCaller.PostRequest(Constants.CREATE_TRANSACTION_URL, headerValues, postData, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    // This response status line is logged at INFORMATIONAL level, unlike the DEBUG
                    // level used by the other methods. It therefore appears under a less verbose
                    // ServiceCaller.LogLevel setting.
                    Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + objAPIResponse.HttpStatusCode.ToString(), LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (objAPIResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // On 200 OK the body is deserialized into TransactionResponse. A malformed
                        // body throws and is handled by the generic catch below.
                        TransactionResponse objResponse = JsonConvert.DeserializeObject<TransactionResponse>(objAPIResponse.Message);
                        return new FenletecResponse<TransactionResponse> { Data = objResponse, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        // Non-OK statuses return null Data with the server body in Message.
                        return new FenletecResponse<TransactionResponse> { Data = null, Message = objAPIResponse.Message, Status = Utility.ToEnum<ResponseStatus>(objAPIResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (WebException webexception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", webexception);
                    // Network failures return the WebException message and its status name mapped
                    // to ResponseStatus.
                    return new FenletecResponse<TransactionResponse> { Message = webexception.Message, Status = Utility.ToEnum<ResponseStatus>(webexception.Status.ToString()) };
                }
                catch (Exception exception)
                {
                    Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exception);
                    // Any other exception is reported as EXCEPTION, with the exception itself
                    // written to the log.
                    return new FenletecResponse<TransactionResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATIONAL, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Returned when IsParamsSet fails, without any request being sent.
                return new FenletecResponse<TransactionResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMSNOTSET };
            }
        }
    }
}
