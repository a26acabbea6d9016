/*
 * Adds four service calls to the POS client: refunding a payment, looking up payment status,
 * fetching the active discount basket and fetching an auto-selected loyalty discount basket. Each
 * method first checks _enableTCP. When it is set, the method wraps its own name, the type name of
 * its single parameter and the serialized argument in a JObject, hands that to SendTCPRequest, and
 * skips every later step. Otherwise it logs a start entry under a fresh log id and requires
 * IsParamsSet() to pass. It then builds a token Authorization header from _locationKey and
 * _businessKey and calls ServiceCaller with either a JSON body (POST) or query pairs (GET).
 * Results are wrapped in FenletecResponse, with parsed Data only on HTTP 200, the raw body in
 * Message, and Status derived from the HTTP code or the exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;

namespace Fenletec.PosLib
{
    public partial class FenletecPosClient
    {
        #region Payment Request

        /// <summary>
        /// Sends a refund as a POST with the whole PaymentRequest as the JSON body and returns the
        /// parsed PaymentResponse on HTTP 200. Failures come back as a response object rather than
        /// a thrown exception, because both catch blocks turn them into a status.
        /// </summary>
        public FenletecResponse<PaymentResponse> PaymentRefund(PaymentRequest requestModel)
        {
            // The relay branch returns before the log id is created and before IsParamsSet runs,
            // so neither the parameter check nor the logging below applies to TCP calls.
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // Reflection yields the relay routing keys, here the method name PaymentRefund and
                // the parameter type name PaymentRequest. Renaming the method or its parameter
                // type changes what the relay receives.
                string className = m.GetParameters()[0].ParameterType.Name;
                JObject tcpSendProperties = new JObject();
                tcpSendProperties.Add("method", m.Name);
                tcpSendProperties.Add("className", className);
                // The model is serialized and re-parsed so it is nested under data as a JSON
                // object, not as an escaped string.
                tcpSendProperties.Add("data", JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<PaymentResponse>(tcpSendProperties);
            }
            // The same log id prefixes every log entry of this call and is also handed to
            // ServiceCaller.
            string logGuid = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logGuid}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection nvc = new NameValueCollection();
                    // The header value has the form Token token=<location key>,btoken=<business
                    // key>, with both keys read from client fields at call time.
                    nvc.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    var reqBody = JObject.FromObject(requestModel).ToString();
                    // An empty string is passed as the terminal id when _terminalID is null or
                    // empty, the same fallback used in every log call in this file.
                    var responseFromServer = ServiceCaller.PostRequest(Common.AppUtility.Constants.PAYMENT_REFUND, nvc, reqBody, logGuid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog($"[{logGuid}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {responseFromServer.HttpStatusCode}", LogType.DEBUG_API_RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    // Only exactly 200 counts as success. Any other code, including other 2xx
                    // codes such as 201, falls to the else branch with Data null.
                    if (responseFromServer.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // A body that does not match PaymentResponse throws inside the try and
                        // ends in the general catch below, reported as ResponseStatus.Exception.
                        var responseModel = JsonConvert.DeserializeObject<PaymentResponse>(responseFromServer.Message);

                        // Message keeps the raw JSON body alongside the parsed Data. Status comes
                        // from the enum name of the HTTP code, so 200 becomes the text OK, which
                        // ToEnum parses into ResponseStatus.
                        return new FenletecResponse<PaymentResponse>()
                        {
                            Data = responseModel,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                    else
                    {
                        // The server body is still passed back in Message so callers can read the
                        // error text. For a 404, the status name NotFound is what ToEnum receives.
                        return new FenletecResponse<PaymentResponse>()
                        {
                            Data = null,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                }
                catch (WebException wex)
                {
                    // The compiler requires WebException to be caught before Exception. Its Status
                    // is a WebExceptionStatus whose name, for example Timeout, is mapped onto
                    // ResponseStatus the same way as HTTP codes.
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", wex);
                    // Data is not assigned in this branch, unlike the other failure paths, which
                    // set it to null explicitly.
                    return new FenletecResponse<PaymentResponse>()
                    {
                        Message = wex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(wex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    // Any other failure, including JSON errors, is logged with the exception, but
                    // only the fixed text Exception. is returned to the caller.
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<PaymentResponse>()
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                // Reached when IsParamsSet() is false, so no request is made and only this fixed
                // result is returned.
                Logger.ExclusiveLog($"[{logGuid}] Parameters not set.", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<PaymentResponse>()
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParametersNotSet
                };
            }
        }

        #endregion

        #region Payment Status Request

        /// <summary>
        /// Queries payment status with a GET whose query pairs come from the dictionary. It expects
        /// a JSON array and returns it as a list of PaymentResponse.
        /// </summary>
        public FenletecResponse<List<PaymentResponse>> PaymentStatus(Dictionary<PaymentLookupParameter, string> requestParameters)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // Here the parameter type is a closed generic Dictionary, whose Type.Name is
                // Dictionary`2, so that is the className the relay receives.
                string className = m.GetParameters()[0].ParameterType.Name;
                JObject tcpSendProperties = new JObject();
                // As in the other methods, this relay message carries the lookup parameters under "data".
                tcpSendProperties.Add("className", className);
                tcpSendProperties.Add("method", m.Name);
                // JToken.Parse is used because the serialized argument need not be an object: a
                // null dictionary serializes to null, which JToken.Parse accepts and JObject.Parse
                // would reject. Enum keys are written by their member names.
                tcpSendProperties.Add("data", JToken.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(requestParameters)));
                return SendTCPRequest<List<PaymentResponse>>(tcpSendProperties);
            }
            string logGuid = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logGuid}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));

                    // The list stays null when the dictionary is empty, so GetRequest then
                    // receives null rather than an empty list. A null dictionary throws at the
                    // foreach and is reported through the general catch.
                    List<KeyValuePair<string, string>> nameValueCollection = null;
                    foreach (var item in requestParameters)
                    {
                        if (nameValueCollection == null)
                        {
                            nameValueCollection = new List<KeyValuePair<string, string>>();
                        }
                        // Keys are the enum member names lower-cased, so a member spelled TxnRef
                        // would be sent as txnref. Values pass through unchanged.
                        nameValueCollection.Add(new KeyValuePair<string, string>(item.Key.ToString().ToLower(), item.Value));
                    }
                    // The lookup goes out as a GET, so the pairs built above are the only request
                    // data besides the Authorization header.
                    var responseFromServer = ServiceCaller.GetRequest(Common.AppUtility.Constants.PAYMENT_STATUS, nvc, nameValueCollection, logGuid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog($"[{logGuid}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {responseFromServer.HttpStatusCode}", LogType.DEBUG_API_RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (responseFromServer.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // A success body that is a single object rather than an array fails here
                        // and is reported as ResponseStatus.Exception.
                        var responseModel = JsonConvert.DeserializeObject<List<PaymentResponse>>(responseFromServer.Message);

                        return new FenletecResponse<List<PaymentResponse>>()
                        {
                            Data = responseModel,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                    else
                    {
                        return new FenletecResponse<List<PaymentResponse>>()
                        {
                            Data = null,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                }
                catch (WebException wex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", wex);
                    return new FenletecResponse<List<PaymentResponse>>()
                    {
                        Message = wex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(wex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<List<PaymentResponse>>()
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                Logger.ExclusiveLog($"[{logGuid}] Parameters not set.", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<List<PaymentResponse>>()
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParametersNotSet
                };
            }
        }

        #endregion

        #region Discount Basket Active

        /// <summary>
        /// Fetches the active discount basket with a GET. Unlike PaymentStatus, the query pairs are
        /// built from the request model by GetNameValueCollection rather than from a dictionary.
        /// </summary>
        public FenletecResponse<DiscountBasketResponse> GetActiveDiscountBasket(ActiveDiscountBasketRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The routing keys here are GetActiveDiscountBasket and
                // ActiveDiscountBasketRequest.
                string className = m.GetParameters()[0].ParameterType.Name;
                JObject tcpSendProperties = new JObject();
                tcpSendProperties.Add("method", m.Name);
                tcpSendProperties.Add("className", className);
                tcpSendProperties.Add("data", JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<DiscountBasketResponse>(tcpSendProperties);
            }
            string logGuid = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logGuid}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // Whatever GetNameValueCollection returns is passed to GetRequest unchanged as
                    // the query pairs.
                    var nameValueCollection = GetNameValueCollection<ActiveDiscountBasketRequest>(requestModel);
                    var responseFromServer = ServiceCaller.GetRequest(Common.AppUtility.Constants.DISCOUNT_ACTIVE_API_URL, nvc, nameValueCollection, logGuid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog($"[{logGuid}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {responseFromServer.HttpStatusCode}", LogType.DEBUG_API_RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (responseFromServer.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // Deserialized with default settings, so an explicit null in the JSON
                        // overwrites any default value a DiscountBasketResponse property has.
                        // GetAutoSelectDiscountBasket differs on this point.
                        var responseModel = JsonConvert.DeserializeObject<DiscountBasketResponse>(responseFromServer.Message);

                        return new FenletecResponse<DiscountBasketResponse>()
                        {
                            Data = responseModel,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                    else
                    {
                        return new FenletecResponse<DiscountBasketResponse>()
                        {
                            Data = null,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                }
                catch (WebException wex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", wex);
                    return new FenletecResponse<DiscountBasketResponse>()
                    {
                        Message = wex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(wex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<DiscountBasketResponse>()
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                Logger.ExclusiveLog($"[{logGuid}] Parameters not set.", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<DiscountBasketResponse>()
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParametersNotSet
                };
            }
        }

        #endregion

        #region Auto Select Loyalty Discount Basket

        /// <summary>
        /// Requests the loyalty discount basket selected for the lookup request, sends the request
        /// as a POST JSON body, and returns the result as a DiscountBasketResponse.
        /// </summary>
        public FenletecResponse<DiscountBasketResponse> GetAutoSelectDiscountBasket(DiscountLookupRequest requestModel)
        {
            if (_enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                // The routing keys here are GetAutoSelectDiscountBasket and DiscountLookupRequest.
                string className = m.GetParameters()[0].ParameterType.Name;
                JObject tcpSendProperties = new JObject();
                tcpSendProperties.Add("method", m.Name);
                tcpSendProperties.Add("className", className);
                tcpSendProperties.Add("data", JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<DiscountBasketResponse>(tcpSendProperties);
            }
            string logGuid = Utility.GetLogId();
            Logger.ExclusiveLog($"[{logGuid}] Method : {MethodBase.GetCurrentMethod().Name}", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // JObject.FromObject serializes with Newtonsoft's default serializer, and
                    // ToString produces the indented JSON text used as the body.
                    var reqBody = JObject.FromObject(requestModel).ToString();
                    var responseFromServer = ServiceCaller.PostRequest(Common.AppUtility.Constants.DISCOUNT_AUTOSELECT_API_URL, nvc, reqBody, logGuid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    Logger.ExclusiveLog($"[{logGuid}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {responseFromServer.HttpStatusCode}", LogType.DEBUG_API_RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");

                    if (responseFromServer.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // NullValueHandling.Ignore skips properties that are null in the JSON, so
                        // the matching DiscountBasketResponse properties keep the values they get
                        // at construction instead of being set to null.
                        var responseModel = JsonConvert.DeserializeObject<DiscountBasketResponse>(responseFromServer.Message, new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        });

                        return new FenletecResponse<DiscountBasketResponse>()
                        {
                            Data = responseModel,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                    else
                    {
                        return new FenletecResponse<DiscountBasketResponse>()
                        {
                            Data = null,
                            Message = responseFromServer.Message,
                            Status = Utility.ToEnum<ResponseStatus>(responseFromServer.HttpStatusCode.ToString())
                        };
                    }
                }
                catch (WebException wex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", wex);
                    return new FenletecResponse<DiscountBasketResponse>()
                    {
                        Message = wex.Message,
                        Status = Utility.ToEnum<ResponseStatus>(wex.Status.ToString())
                    };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog($"[{logGuid}] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<DiscountBasketResponse>()
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                Logger.ExclusiveLog($"[{logGuid}] Parameters not set.", LogType.START, ServiceCaller.LogLevel, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<DiscountBasketResponse>()
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParametersNotSet
                };
            }
        }

        #endregion
    }
}
