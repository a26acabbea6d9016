/*
 * Sends four loyalty operations to a server and wraps each result in a common response object: a
 * checkin, creating a redemption, listing active redemptions and checking whether a redemption is
 * possible. Every method runs in the same order. When _enableTCP is set, it packs its own name,
 * its parameter type name and the serialized request into a JSON envelope and returns whatever
 * SendTCPRequest or SendTCPAdvRequest gives back. Otherwise it takes a log id and checks
 * IsParamsSet. It then builds a token Authorization header from _locationKey and _businessKey,
 * calls ServiceCaller, and turns the HTTP status, or the WebExceptionStatus on a transport
 * failure, into a ResponseStatus by name.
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
        /// Post checkin
        /// </summary>
        /// <param name="requestModel">CheckinRequest object</param>
        /// <returns>FenletecResponse<CheckinResponse></returns>
        public FenletecResponse<CheckinResponse> Checkin(CheckinRequest requestModel)
        {
            // Assigned only on the HTTP path, because the TCP branch returns before a log id is
            // taken, so nothing inside that branch may read it.
            string logId;
           

            #region TCP Optimization
            // The TCP branch returns before the method log entry and before IsParamsSet, so this
            // method makes neither check on that path.
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                // MethodBase.GetCurrentMethod() yields this method, so the envelope carries
                // "Checkin" as method and "CheckinRequest", the type name of the first parameter,
                // as className. Renaming the method or its parameter type changes what is sent.
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject request = new JObject();
                request.Add("method", method.Name);
                request.Add("className", requestModelName);
                // The model is serialized and parsed back into a JObject so it nests as an object
                // under "data". A model that does not serialize to a JSON object, such as a null
                // model giving "null", makes JObject.Parse throw, and since this runs outside the
                // try block the exception reaches the caller.
                request.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<CheckinResponse>(request);
            }
            #endregion
            // One id per call prefixes every log line below and is handed to ServiceCaller, so all
            // entries of one request can be matched up.
            logId = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logId}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // The whole try/catch is the body of this if. When IsParamsSet returns false no
            // request is sent, and the else branch returns ParamsNotSet.
            if(IsParamsSet())
                try
                {
                    NameValueCollection header = new NameValueCollection();
                    // Both keys travel in one header value. With _locationKey "L1" and
                    // _businessKey "B2" it reads "Token token=L1,btoken=B2".
                    header.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // The body is the model converted to JSON text. A failure while converting it
                    // is caught by the general catch below and reported as
                    // ResponseStatus.Exception.
                    string strRequest = JObject.FromObject(requestModel).ToString();
                    // An empty string stands in for a null or empty terminal ID, the same choice
                    // made in every log call of this file.
                    APIResponse response = ServiceCaller.PostRequest(Constants.CHECKIN_API_URL, header, strRequest, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog($"[{logId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.RestRequest, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    // Only 200 OK gets a deserialized Data. Any other status that still comes back
                    // as a response falls through to the return below.
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        
                        CheckinResponse responseObj=JsonConvert.DeserializeObject<CheckinResponse>(response.Message);
                        // Message keeps the raw response text next to the parsed object. Status
                        // comes from the enum name of the status code, so HttpStatusCode.OK is
                        // looked up as "OK" in ResponseStatus.
                        return new FenletecResponse<CheckinResponse>
                        {
                            Data = responseObj,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };

                    }
                     // For a non-OK status the server text is passed on as Message with Data null.
                     // The status name is looked up the same way, so HttpStatusCode.NotFound
                     // becomes a lookup of "NotFound".
                     return new FenletecResponse<CheckinResponse>
                        {
                            Data = null,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                }
                catch (WebException ex)
                {
                    // Handles transport failures raised as WebException. This catch sits before
                    // the general one so these failures keep their WebExceptionStatus name; for
                    // example, WebExceptionStatus.Timeout is mapped through "Timeout". Data is not
                    // assigned in this response.
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "",ex);
                    return new FenletecResponse<CheckinResponse>
                    {
                        Message = ex.Message,
                        Status = Utility.ToEnum<ResponseStatus>( ex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    // Any other failure ends here with the fixed message "Exception.", including
                    // JSON errors while building the body or reading the reply. The details go
                    // only to the log.
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<CheckinResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            else
            {
                // logId was set before IsParamsSet ran, so this entry still carries the call's id.
                Logger.ExclusiveLog($"[{logId}] Parameters not set.", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<CheckinResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Post redemption
        /// </summary>
        /// <param name="requestModel">RedemptionRequest object</param>
        /// <returns>FenletecResponse<RedemptionResponse></returns>
        public FenletecResponse<RedemptionResponse> RedemptionCreate(RedemptionRequest requestModel)
        {
            // Follows Checkin step for step. Only the endpoint and the request and response types
            // differ.
            string logId;
          
            #region TCP Optimization
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                // Here the envelope names "RedemptionCreate" and "RedemptionRequest".
                // RedemptionPossible sends the same className, so only the method field tells the
                // two envelopes apart.
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject request = new JObject();
                request.Add("method", method.Name);
                request.Add("className", requestModelName);
                request.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<RedemptionResponse>(request);
            }
            #endregion
            logId = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logId}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // As in Checkin, a false result skips the try block entirely and goes to the
            // ParamsNotSet branch at the end.
            if (IsParamsSet())
                try
                {
                    NameValueCollection header = new NameValueCollection();
                    header.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    string strRequest = JObject.FromObject(requestModel).ToString();
                    // Sends the same header and the same kind of JSON body as Checkin, posted to
                    // CREATE_OR_VOID_REDEMPTION_API_URL.
                    APIResponse response = ServiceCaller.PostRequest(Constants.CREATE_OR_VOID_REDEMPTION_API_URL, header, strRequest, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog($"[{logId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.RestRequest, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                       
                        // The reply is read as a single RedemptionResponse object, the same type
                        // RedemptionPossible returns.
                        RedemptionResponse responseObj = JsonConvert.DeserializeObject<RedemptionResponse>(response.Message);
                        return new FenletecResponse<RedemptionResponse>
                        {
                            Data = responseObj,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }
                    // A non-OK status returns with Data null and the server text in Message, so
                    // callers must check Status before using Data.
                    return new FenletecResponse<RedemptionResponse>
                        {
                            Data = null,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                }
                catch (WebException ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // As in Checkin, Data is left unassigned and the status name comes from
                    // ex.Status rather than from an HTTP code.
                    return new FenletecResponse<RedemptionResponse>
                    {
                        Message = ex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Serialization and parsing errors land here too, hidden behind the fixed
                    // "Exception." message.
                    return new FenletecResponse<RedemptionResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            else
            {
                Logger.ExclusiveLog($"[{logId}] Parameters not set.", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Returned without any network call, with Data null.
                return new FenletecResponse<RedemptionResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Get list of active redemptions
        /// </summary>
        /// <param name="requestModel">ActiveRedemptionRequest object</param>
        /// <returns>FenletecAdvancedResponse<ActiveRedemptionResponse></returns>
        public FenletecAdvancedResponse<ActiveRedemptionResponse> ActiveRedemptions(ActiveRedemptionRequest requestModel)
        {
            // Unlike the other three methods, this one sends a GET with query pairs and returns a
            // list wrapped in FenletecAdvancedResponse.
            string logId;
          
            #region TCP Optimization
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                // For this method the envelope carries "ActiveRedemptions" as method and
                // "ActiveRedemptionRequest" as className.
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject request = new JObject();
                request.Add("method", method.Name);
                request.Add("className", requestModelName);
                request.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                // A list result comes back through SendTCPAdvRequest rather than SendTCPRequest.
                // This keeps the FenletecAdvancedResponse shape that the HTTP path returns.
                return SendTCPAdvRequest<ActiveRedemptionResponse>(request);
            }
            #endregion
            logId = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logId}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // The same IsParamsSet gate as the POST methods applies before any query is built.
            if (IsParamsSet())
                try
                {
                    NameValueCollection header = new NameValueCollection();
                    header.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                   
                    // GetNameValueCollection turns the model into key/value pairs, which
                    // GetRequest receives in place of a JSON body, so no JObject is built on this
                    // path.
                    List<KeyValuePair<string, string>> reqPair = GetNameValueCollection<ActiveRedemptionRequest>(requestModel);
                    // Takes the same Authorization header and terminal ID handling as the POST
                    // methods, but calls GetRequest against ACTIVE_REDEMPTIONS.
                    APIResponse response = ServiceCaller.GetRequest(Constants.ACTIVE_REDEMPTIONS, header, reqPair, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    
                    Logger.ExclusiveLog($"[{logId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.RestRequest, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // The reply must be a JSON array, and each element becomes an
                        // ActiveRedemptionResponse. A reply holding a single object makes the
                        // deserializer throw, and the general catch then reports
                        // ResponseStatus.Exception.
                        List<ActiveRedemptionResponse> responseObj = JsonConvert.DeserializeObject<List<ActiveRedemptionResponse>>(response.Message);
                        return new FenletecAdvancedResponse<ActiveRedemptionResponse>
                        {
                            Data = responseObj,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }
                    // A non-OK status gives a null list rather than an empty one.
                    return new FenletecAdvancedResponse<ActiveRedemptionResponse>
                        {
                            Data = null,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                }
                catch (WebException ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Data is not assigned for transport failures, matching the other methods.
                    return new FenletecAdvancedResponse<ActiveRedemptionResponse>
                    {
                        Message = ex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Reports any non-transport failure, including a reply body that is not a
                    // list, with the fixed "Exception." message.
                    return new FenletecAdvancedResponse<ActiveRedemptionResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            else
            {
                Logger.ExclusiveLog($"[{logId}] Parameters not set.", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Same ParamsNotSet result as the other methods, with a null list.
                return new FenletecAdvancedResponse<ActiveRedemptionResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Check if redeem possible
        /// </summary>
        /// <param name="requestModel">RedemptionRequest object</param>
        /// <returns>FenletecResponse<RedemptionResponse></returns>
        public FenletecResponse<RedemptionResponse> RedemptionPossible(RedemptionRequest requestModel)
        {
            // Takes the same request and response types as RedemptionCreate; only the endpoint and
            // the method name in the TCP envelope differ.
            string logId;
          
            #region TCP Optimization
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject request = new JObject();
                request.Add("method", method.Name);
                request.Add("className", requestModelName);
                request.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                // This envelope differs from RedemptionCreate's only in its method value,
                // "RedemptionPossible".
                return SendTCPRequest<RedemptionResponse>(request);
            }
            #endregion
            logId = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logId}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // When the parameters are missing, the check is not sent to the server and the
            // ParamsNotSet result below is returned.
            if (IsParamsSet())
                try
                {
                    NameValueCollection header = new NameValueCollection();
                    header.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    string strRequest = JObject.FromObject(requestModel).ToString();
                    // Posts the same header and JSON body shape as RedemptionCreate, but to
                    // POSSIBLE_REDEMPTION_API_URL.
                    APIResponse response = ServiceCaller.PostRequest(Constants.POSSIBLE_REDEMPTION_API_URL, header, strRequest, logId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog($"[{logId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.RestRequest, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // On 200 OK the reply is parsed into a RedemptionResponse, while Message
                        // keeps the raw text for callers that read it directly.
                        RedemptionResponse responseObj = JsonConvert.DeserializeObject<RedemptionResponse>(response.Message);
                        return new FenletecResponse<RedemptionResponse>
                        {
                            Data = responseObj,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }
                    // Any other HTTP status yields Data null, with the status name mapped into
                    // ResponseStatus.
                    return new FenletecResponse<RedemptionResponse>
                        {
                            Data = null,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                }
                catch (WebException ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Maps a transport failure by its WebExceptionStatus name; Data stays
                    // unassigned.
                    return new FenletecResponse<RedemptionResponse>
                    {
                        Message = ex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logId}] Exception occured.", LogType.FileLog, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Every other exception is logged with logId and reduced to
                    // ResponseStatus.Exception.
                    return new FenletecResponse<RedemptionResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            else
            {
                Logger.ExclusiveLog($"[{logId}] Parameters not set.", LogType.JSON, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                // Returned when IsParamsSet is false, without contacting the server.
                return new FenletecResponse<RedemptionResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }
        
    }
}
