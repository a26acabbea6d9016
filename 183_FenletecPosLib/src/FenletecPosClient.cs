/*
 * Sends loyalty API calls for a point-of-sale terminal, either over TCP through SendTCPRequest or
 * directly over HTTP through ServiceCaller. The constructor copies the configuration into private
 * fields and pushes URLs, credentials, retry, queueing, database path and log level onto
 * ServiceCaller, so it must finish before any request method runs. Every API method shown first
 * checks _enableTCP; if it is set, it packs the method name (and for methods with a parameter, the
 * request type name and serialized data) into a JObject and returns whatever SendTCPRequest gives
 * back. Otherwise it takes a log id, checks IsParamsSet, builds a token Authorization header,
 * calls ServiceCaller and maps the HTTP or WebException status name onto ResponseStatus.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.IO;
using System.Reflection;

namespace Fenletec.PosLib
{
    public partial class FenletecPosClient
    {
        private string _locationKey { get; set; }
        private string _businessKey { get; set; }
        /// <summary>
        /// Chooses the transport in every API method shown; in the constructor it also decides
        /// between SetQueueServiceConfig and creating the pending request table.
        /// </summary>
        private bool _enableTCP { get; set; }
        private TCP _tcp { get; set; }
        /// <summary>
        /// Passed to every log call and to ServiceCaller, with null or empty replaced by "" at each
        /// call site.
        /// </summary>
        private string _terminalID { get; set; }
        private int _logLevel { get; set; }
        private FenletecConfiguration _fenletecConfig { get; set; }
        /// <summary>
        /// POS SDK constructor.
        /// </summary>
        /// <param name="configuration">Client configuration: location key, business key, optional client secret, environment and config path. If no config path is given, the FENLETEC_SDK_PATH environment variable is used.</param>
        public FenletecPosClient(FenletecConfiguration configuration)
        {
            // The field copies are taken before the ConfigPath fallback below, so none of them
            // depend on it.
            _fenletecConfig = configuration;
            _locationKey = configuration.LocationKey;
            _businessKey = configuration.BusinessKey;
            _enableTCP = configuration.EnableTCP;
            _tcp = configuration.TCP;
            _terminalID = configuration.TerminalID;

            // Falls back to the FENLETEC_SDK_PATH environment variable. A missing variable yields
            // null, which is turned into "" so that Path.Combine below gets a string to work with.
            if (string.IsNullOrEmpty(configuration.ConfigPath))
            {
                configuration.ConfigPath = Environment.GetEnvironmentVariable("FENLETEC_SDK_PATH");
                configuration.ConfigPath = string.IsNullOrEmpty(configuration.ConfigPath) ? "" : configuration.ConfigPath;
            }
            // Must run before any request, because it sets the base URLs ServiceCaller builds
            // request addresses from.
            SetAPIUrls(configuration);

            // ClientSecret and IsXPchEnabled are only ever set here, and only when a secret is
            // given; with no secret they are left as they were.
            if (!string.IsNullOrEmpty(configuration.ClientSecret))
            {
                ServiceCaller.ClientSecret = configuration.ClientSecret;
                ServiceCaller.IsXPchEnabled = true;
            }
            ServiceCaller.UserAgent = Utility.GetUserAgent(configuration);
            ServiceCaller.IsRetryCalls = configuration.IsRetryCalls;
            // With an empty ConfigPath, Path.Combine("", "Data") gives the relative path "Data",
            // resolved against the process working directory.
            ServiceCaller.DbPath = System.IO.Path.Combine(configuration.ConfigPath, "Data");
            ServiceCaller.IsQueueingEnabled = configuration.IsQueueingEnabled;
            ServiceCaller.IsEnableTCP = _enableTCP;
            ServiceCaller.LogLevel = configuration.LogLevel;
            // The directory is created before the pending request table so the table's database
            // location exists.
            Utility.CreateDirectory(configuration, null);
            // The pending request table is created only for the direct HTTP path with queueing on;
            // with TCP enabled it is skipped even when IsQueueingEnabled is true.
            if (configuration.IsQueueingEnabled && !configuration.EnableTCP)
            {
                Utility.CreatePendingRequestTable(configuration, null);
            }
            // Routes Logger output through this instance's Loggly method.
            Logger.actionMethod = Loggly;
            // Queue service settings are applied only in TCP mode.
            if (_enableTCP)
            {
                SetQueueServiceConfig();
            }
        }
        /// <summary>
        /// Public, so calling it again later re-targets ServiceCaller without rebuilding the
        /// client.
        /// </summary>
        public void SetAPIUrls(FenletecConfiguration configuration)
        {
            string URL = configuration.POSUrl;
            string ISL_URL = configuration.ISLUrl;

            // Sandbox replaces both configured URLs; every other environment uses POSUrl and
            // ISLUrl as given.
            if (configuration.Environment == FenletecEnvironment.Sandbox)
            {
                URL = "https://sandbox.loyalty-api.example";
                ISL_URL = "https://isl-sandbox.loyalty-api.example";
            }
            ServiceCaller.BaseUrl = URL + "/api/pos";
            ServiceCaller.DataSinkBaseUrl = ISL_URL;
        }
        /// <summary>
        /// This method will return Program Meta Data.
        /// </summary>
        /// <returns>ProgramMetaResponse: ProgramID & ProgramName</returns>
        public FenletecResponse<ProgramMetaResponse> MetaAPI()
        {
            // MetaAPI takes no parameters, so the TCP payload carries only the method name, with
            // no className or data.
            if (_enableTCP)
            {
                Logger.ExclusiveLog(" Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                MethodBase method = MethodBase.GetCurrentMethod();
                JObject jObject = new JObject();
                jObject.Add("method", method.Name);
                return SendTCPRequest<ProgramMetaResponse>(jObject);
            }
            // The log id prefixes every log line of this call and is passed to ServiceCaller, so
            // one request's entries can be matched up.
            string LogId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + LogId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // When the check fails, the method returns PARAMS_NOT_SET without making any network
            // call.
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headerKeyValues = new NameValueCollection();
                    // With location key "L1" and business key "B1", the header value is "Token
                    // token=L1,btoken=B1".
                    headerKeyValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // No query parameters are needed for the metadata request, so null is passed.
                    APIResponse apiResponse = ServiceCaller.GetRequest(Constants.PROGRAM_META_API_URL, headerKeyValues, null, LogId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + LogId + "] " + (MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode), LogType.TRACE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    // Only 200 OK is deserialized; any other code, for example 404, returns Data
                    // null with the raw body in Message and a status parsed from the enum name
                    // "NotFound".
                    if (apiResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        ProgramMetaResponse response = JsonConvert.DeserializeObject<ProgramMetaResponse>(apiResponse.Message);
                        // Status comes from the HttpStatusCode name, here "OK", so ResponseStatus
                        // needs a member with a matching name for the conversion to work; Message
                        // still carries the raw JSON.
                        return new FenletecResponse<ProgramMetaResponse> { Data = response, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        return new FenletecResponse<ProgramMetaResponse> { Data = null, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (System.Net.WebException ex)
                {
                    // WebException is caught before the general handler so its transport status is
                    // kept rather than collapsed into EXCEPTION.
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // The WebExceptionStatus name, for example "Timeout" or "ConnectFailure", is
                    // converted to ResponseStatus; Data is left at its default.
                    return new FenletecResponse<ProgramMetaResponse> { Message = ex.Message, Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString()) };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // The caller gets only a fixed message; the exception details go only to the
                    // error log.
                    return new FenletecResponse<ProgramMetaResponse> { Data = null, Message = "Exception occured.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + LogId + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<ProgramMetaResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMS_NOT_SET };
            }
        }

        /// <summary>
        /// This method makes call to the API to look up the user associated with the request passed.
        /// </summary>
        /// <param name="requestModel">User lookup request</param>
        /// <returns>UserLookupResponse: User Details</returns>
        public FenletecResponse<UserLookupResponse> UserLookup(UserLookupRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                // GetParameters()[0] is the requestModel parameter, so className becomes
                // "UserLookupRequest" and method becomes "UserLookup".
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject jObject = new JObject();
                jObject.Add("method", method.Name);
                jObject.Add("className", requestModelName);
                // The model is serialized and re-parsed to embed it as a JSON object; a null
                // requestModel serializes to "null", which JObject.Parse rejects with an exception
                // that is not caught here.
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<UserLookupResponse>(jObject);
            }
            string LogId = Utility.GetLogId();

            Logger.ExclusiveLog("[" + LogId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headerKeyValues = new NameValueCollection();
                    headerKeyValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // The request model is turned into key/value pairs that GetRequest receives
                    // alongside the URL, instead of a request body.
                    List<KeyValuePair<string, string>> nameValueCollection = GetNameValueCollection<UserLookupRequest>(requestModel);
                    APIResponse apiResponse = ServiceCaller.GetRequest(Constants.USER_LOOKUP_API_URL, headerKeyValues, nameValueCollection, LogId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + LogId + "] " + (MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode), LogType.TRACE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (apiResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // Only a 200 OK body is deserialized; other status codes fall through to a
                        // null-Data response below.
                        UserLookupResponse response = JsonConvert.DeserializeObject<UserLookupResponse>(apiResponse.Message);

                        return new FenletecResponse<UserLookupResponse> { Data = response, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        return new FenletecResponse<UserLookupResponse> { Data = null, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (System.Net.WebException ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<UserLookupResponse> { Message = ex.Message, Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString()) };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Same fixed-message pattern as MetaAPI, with only the wording of Message
                    // differing.
                    return new FenletecResponse<UserLookupResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + LogId + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<UserLookupResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMS_NOT_SET };
            }
        }
        /// <summary>
        /// Follows the same TCP-or-HTTP flow as UserLookup, differing in the endpoint, the request
        /// and response types and how nulls are deserialized.
        /// </summary>
        public FenletecResponse<UserFindResponse> UserFind(UserFindRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                // Resolves to className "UserFindRequest" and method "UserFind" for the TCP
                // payload.
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject jObject = new JObject();
                jObject.Add("method", method.Name);
                jObject.Add("className", requestModelName);
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<UserFindResponse>(jObject);
            }
            string LogId = Utility.GetLogId();

            Logger.ExclusiveLog("[" + LogId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headerKeyValues = new NameValueCollection();
                    headerKeyValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // The find request is sent as key/value pairs on a GET, like the lookup.
                    List<KeyValuePair<string, string>> nameValueCollection = GetNameValueCollection<UserFindRequest>(requestModel);
                    APIResponse apiResponse = ServiceCaller.GetRequest(Constants.USER_FIND_API_URL, headerKeyValues, nameValueCollection, LogId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + LogId + "] " + (MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode), LogType.TRACE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (apiResponse.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // NullValueHandling.Ignore skips JSON nulls, so properties that arrive as
                        // null keep whatever default UserFindResponse gives them instead of being
                        // overwritten.
                        UserFindResponse response = JsonConvert.DeserializeObject<UserFindResponse>(apiResponse.Message, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                        return new FenletecResponse<UserFindResponse> { Data = response, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                    else
                    {
                        return new FenletecResponse<UserFindResponse> { Data = null, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                    }
                }
                catch (System.Net.WebException ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<UserFindResponse> { Message = ex.Message, Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString()) };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<UserFindResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + LogId + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<UserFindResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMS_NOT_SET };
            }
        }
        /// <summary>
        /// This method will attempt to void a previously created redemption code.
        /// </summary>
        /// <param name="requestModel">Void redemption request</param>
        public FenletecResponse<string> VoidRedemption(VoidRedemptionRequest requestModel)
        {
            if (_enableTCP)
            {
                // The TCP payload uses className "VoidRedemptionRequest"; the response type is
                // string because the HTTP path returns no parsed data.
                MethodBase method = MethodBase.GetCurrentMethod();
                string requestModelName = method.GetParameters()[0].ParameterType.Name;
                JObject jObject = new JObject();
                jObject.Add("method", method.Name);
                jObject.Add("className", requestModelName);
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<string>(jObject);
            }
            string LogId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + LogId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headerKeyValues = new NameValueCollection();
                    headerKeyValues.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // The request is serialized to a JSON body and sent with DELETE to the same
                    // URL constant used for creating redemptions, so the HTTP verb is what marks
                    // this call as a void.
                    string data = JObject.FromObject(requestModel).ToString();
                    APIResponse apiResponse = ServiceCaller.DeleteRequest(Constants.CREATE_OR_VOID_REDEMPTION_API_URL, headerKeyValues, data, LogId, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + LogId + "]  " + (MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode), LogType.TRACE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    // No status check happens here: every HTTP response, success or failure,
                    // returns Data as an empty string, so callers must read Status to know whether
                    // the void succeeded.
                    return new FenletecResponse<string> { Data = string.Empty, Message = apiResponse.Message, Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString()) };
                }
                catch (System.Net.WebException ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // As in the other methods, a WebException's status name becomes the
                    // ResponseStatus and the server message is passed through.
                    return new FenletecResponse<string> { Message = ex.Message, Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString()) };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("[" + LogId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<string> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + LogId + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<string> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.PARAMS_NOT_SET };
            }
        }
        /// <summary>
        /// A public LoggerCallback delegate field that callers can assign directly.
        /// </summary>
        public FenletecPosClient.LoggerCallback loggingAction;
    }
}
