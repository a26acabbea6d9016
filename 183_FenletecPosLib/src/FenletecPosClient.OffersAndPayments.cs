/*
 * Gives the POS client calls for applicable offers, barcode generation, and creating, updating and
 * voiding payments. Each method first checks _enableTCP. If it is set, the method wraps its own
 * name, its parameter's type name and the serialized request in a JObject, hands it to
 * SendTCPRequest or SendTCPAdvRequest, and returns that result. Otherwise the offer and payment
 * methods log under a fresh correlation id, check IsParamsSet, send an HTTP call through
 * ServiceCaller with a key-based Authorization header, and turn the status and body into a
 * response object; exceptions come back as responses rather than being thrown. GenerateBarcode
 * skips HTTP and builds the barcode locally through Utility.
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
        #region Public Methods - Apis

        /// <summary>
        /// Looks up offers with an HTTP GET and returns the advanced response type, whose Data
        /// holds a list of offers rather than a single object.
        /// </summary>
        public FenletecAdvancedResponse<ApplicableOfferResponse> ApplicableOffer(ApplicableOfferRequest requestModel)
        {
            // On the TCP path the request is only forwarded. No correlation id, logging or
            // IsParamsSet check happens here, so the receiving side must do its own validation.
            if (this._enableTCP)
            {
                // The envelope values come from reflection, so renaming this method or its
                // parameter type changes the "method" and "className" strings the TCP receiver
                // gets.
                MethodBase m = MethodBase.GetCurrentMethod();
                string className = m.GetParameters()[0].ParameterType.Name;    //className = "ApplicableOfferRequest"
                JObject jsonObject = new JObject();
                jsonObject.Add("method", m.Name);
                jsonObject.Add("className", className);
                // The model is serialized and re-parsed so that "data" is a nested JSON object,
                // not a quoted string. A null request serializes to null, JObject.Parse then
                // throws, and because this is outside any try the exception reaches the caller.
                jsonObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPAdvRequest<ApplicableOfferResponse>(jsonObject);
            }


            // The correlation id prefixes every log line for this call and is also passed to
            // ServiceCaller, so the request and response entries can be matched up.
            var logCorrelationId = Utility.GetLogId();
            // A null terminal id is turned into an empty string before it reaches the logger;
            // every log call in this file repeats that step.
            Logger.ExclusiveLog("[" + logCorrelationId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

            // When IsParamsSet returns false, no network call is made and the else branch returns
            // ResponseStatus.ParamsNotSet.
            if (IsParamsSet())
            {
                try
                {
                    var requestheader = new NameValueCollection();
                    // The header carries both keys in one value; for example, location key "L1"
                    // and business key "B1" give "Token token=L1,btoken=B1".
                    requestheader.Add("Authorization", "Token token=" + this._locationKey + ",btoken=" + this._businessKey);

                    // The model is flattened into name/value pairs because GetRequest takes a
                    // NameValueCollection instead of a JSON body.
                    var request = GetNameValueCollection(requestModel);

                    APIResponse response = ServiceCaller.GetRequest(Constants.APPLICABLE_OFFERS_URL, requestheader, request, logCorrelationId, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    Logger.ExclusiveLog($"[{logCorrelationId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    // Only an exact 200 is parsed. Any other code, including other 2xx codes,
                    // falls through to the Data = null result, still with its status mapped from
                    // the code name.
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // The body is expected to be a JSON array. A single object or invalid JSON
                        // throws here, and the general catch below turns it into
                        // ResponseStatus.Exception.
                        var data = JsonConvert.DeserializeObject<List<ApplicableOfferResponse>>(response.Message);
                        // Status is parsed from the enum name of the HTTP code; for example,
                        // HttpStatusCode.OK gives "OK", which Utility.ToEnum maps to
                        // ResponseStatus. The raw body is also kept in Message.
                        return new FenletecAdvancedResponse<ApplicableOfferResponse>
                        {
                            Data = data,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }

                    // On a non-OK status the raw body stays in Message, so callers can still read
                    // any error text the server sent.
                    return new FenletecAdvancedResponse<ApplicableOfferResponse>
                    {
                        Data = null,
                        Message = response.Message,
                        Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                    };
                }
                catch (WebException exp)
                {
                    // The status here comes from the WebExceptionStatus name, such as "Timeout" or
                    // "ProtocolError", not from an HTTP code. Data is left at its default.
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecAdvancedResponse<ApplicableOfferResponse>
                    {
                        Message = exp.Message,
                        Status = Utility.ToEnum<ResponseStatus>(exp.Status.ToString())
                    };
                }
                catch (Exception exp)
                {
                    // Any other failure, such as a deserialization error, reaches the caller only
                    // as the text "Exception."; the details are kept only in the error log.
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecAdvancedResponse<ApplicableOfferResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                // No request is built when parameters are missing, so the caller gets ParamsNotSet
                // instead of an HTTP status.
                Logger.ExclusiveLog("[" + logCorrelationId + "] Parameters not set.", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);
                return new FenletecAdvancedResponse<ApplicableOfferResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Makes a barcode without any HTTP call or IsParamsSet check.
        /// </summary>
        public FenletecResponse<BarcodeResponse> GenerateBarcode(BarcodeConfig config)
        {
            // Uses SendTCPRequest, not the advanced variant, because the result is a single object
            // rather than a list.
            if (this._enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                string className = m.GetParameters()[0].ParameterType.Name;    //className = "BarcodeConfig"
                JObject jsonObject = new JObject();
                jsonObject.Add("method", m.Name);
                jsonObject.Add("className", className);
                jsonObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(config)));
                return SendTCPRequest<BarcodeResponse>(jsonObject);
            }

            // Unlike the logging calls elsewhere, this passes _terminalID through as is, without
            // turning null into an empty string.
            return Utility.GenerateBarcode(config, this._terminalID, ServiceCaller.LogLevel);
        }

        /// <summary>
        /// Creates a payment by POSTing the request as a JSON body.
        /// </summary>
        public FenletecResponse<PaymentResponse> PaymentInitiate(PaymentCreateRequest requestModel)
        {
            if (this._enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                string className = m.GetParameters()[0].ParameterType.Name;    //className = "PaymentCreateRequest"
                JObject jsonObject = new JObject();
                jsonObject.Add("method", m.Name);
                jsonObject.Add("className", className);
                jsonObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<PaymentResponse>(jsonObject);
            }


            var logCorrelationId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logCorrelationId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

            if (IsParamsSet())
            {
                try
                {
                    var requestheader = new NameValueCollection();
                    requestheader.Add("Authorization", "Token token=" + this._locationKey + ",btoken=" + this._businessKey);
                    // FromObject uses the model's serialized property names, and the Remove calls
                    // below depend on those names being "user_as_qrcode" and "qr_code". A null
                    // request throws here, and the general catch returns ResponseStatus.Exception.
                    var jsonObj = JObject.FromObject(requestModel);

                    // Only one of the two codes is sent. If UserAsQRcode is empty and QRCode is
                    // set, user_as_qrcode is dropped and qr_code is kept. In every other case
                    // qr_code is dropped; for example, when both are set, user_as_qrcode wins.
                    // JObject.Remove returns false for a missing key instead of throwing.
                    if (string.IsNullOrEmpty(requestModel.UserAsQRcode) && !string.IsNullOrEmpty(requestModel.QRCode))
                        jsonObj.Remove("user_as_qrcode");
                    else
                        jsonObj.Remove("qr_code");

                    var requestBody = jsonObj.ToString();
                    // The body is the trimmed JObject text, so the removed property is not in the
                    // payload at all rather than being sent as null.
                    APIResponse response = ServiceCaller.PostRequest(Constants.PAYMENT, requestheader, requestBody, logCorrelationId, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    Logger.ExclusiveLog($"[{logCorrelationId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // A successful payment response is read as one object; if the body does
                        // not match PaymentResponse, the general catch below handles the
                        // exception.
                        var data = JsonConvert.DeserializeObject<PaymentResponse>(response.Message);
                        return new FenletecResponse<PaymentResponse>
                        {
                            Data = data,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }

                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = response.Message,
                        Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                    };
                }
                catch (WebException exp)
                {
                    // Same handling as the other methods: the WebExceptionStatus name becomes the
                    // response status and the exception message becomes Message.
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Message = exp.Message,
                        Status = Utility.ToEnum<ResponseStatus>(exp.Status.ToString())
                    };
                }
                catch (Exception exp)
                {
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                // No payment is sent when parameters are missing; the caller receives ParamsNotSet
                // and a null Data.
                Logger.ExclusiveLog("[" + logCorrelationId + "] Parameters not set.", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);
                return new FenletecResponse<PaymentResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Updates an existing payment with an HTTP PUT. The payment reference travels in the query
        /// string, not in the body.
        /// </summary>
        public FenletecResponse<PaymentResponse> PaymentUpdate(PaymentUpdateRequest requestModel)
        {
            if (this._enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                string className = m.GetParameters()[0].ParameterType.Name;    //className = "PaymentUpdateRequest"
                JObject jsonObject = new JObject();
                jsonObject.Add("method", m.Name);
                jsonObject.Add("className", className);
                jsonObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<PaymentResponse>(jsonObject);
            }


            var logCorrelationId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logCorrelationId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

            if (IsParamsSet())
            {
                try
                {
                    var requestheader = new NameValueCollection();
                    requestheader.Add("Authorization", "Token token=" + this._locationKey + ",btoken=" + this._businessKey);
                    JObject jsonObj = JObject.FromObject(requestModel);
                    // The reference id is removed from the body because it is appended to the URL
                    // below; this relies on the serialized name being "payment_reference_id".
                    jsonObj.Remove("payment_reference_id");
                    var requestBody = jsonObj.ToString();

                    // The id is added to the URL as is, with no encoding; for example, an id of
                    // "abc" gives the PAYMENT constant followed by "?payment_reference_id=abc".
                    APIResponse response = ServiceCaller.PutRequest((Constants.PAYMENT + "?payment_reference_id=" + requestModel.PaymentReferenceId), requestheader, requestBody, logCorrelationId, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    Logger.ExclusiveLog($"[{logCorrelationId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // The update response has the same shape as the create response, so the
                        // same PaymentResponse type is used.
                        var data = JsonConvert.DeserializeObject<PaymentResponse>(response.Message);
                        return new FenletecResponse<PaymentResponse>
                        {
                            Data = data,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }

                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = response.Message,
                        Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                    };
                }
                catch (WebException exp)
                {
                    // The WebException status name sets the result status, so a timeout is
                    // reported differently from an HTTP error response.
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Message = exp.Message,
                        Status = Utility.ToEnum<ResponseStatus>(exp.Status.ToString())
                    };
                }
                catch (Exception exp)
                {
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                // Without the location and business keys the update is skipped entirely and
                // returns ParamsNotSet.
                Logger.ExclusiveLog("[" + logCorrelationId + "] Parameters not set.", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);
                return new FenletecResponse<PaymentResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }

        /// <summary>
        /// Voids a payment with an HTTP DELETE, putting the reference in the query string and also
        /// sending a JSON body.
        /// </summary>
        public FenletecResponse<PaymentResponse> PaymentVoid(PaymentRequest requestModel)
        {
            if (this._enableTCP)
            {
                MethodBase m = MethodBase.GetCurrentMethod();
                string className = m.GetParameters()[0].ParameterType.Name;    //className = "PaymentRequest"
                JObject jsonObject = new JObject();
                jsonObject.Add("method", m.Name);
                jsonObject.Add("className", className);
                jsonObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<PaymentResponse>(jsonObject);
            }


            var logCorrelationId = Utility.GetLogId();
            Logger.ExclusiveLog("[" + logCorrelationId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

            if (IsParamsSet())
            {
                try
                {
                    var requestheader = new NameValueCollection();
                    requestheader.Add("Authorization", "Token token=" + this._locationKey + ",btoken=" + this._businessKey);
                    // Unlike PaymentUpdate, payment_reference_id is not removed here, so the
                    // reference is sent in both the URL and the body.
                    var requestBody = JObject.FromObject(requestModel).ToString();

                    // DeleteRequest takes a body as well as the URL, so the full request model is
                    // sent with the delete.
                    APIResponse response = ServiceCaller.DeleteRequest((Constants.PAYMENT + "?payment_reference_id=" + requestModel.PaymentReferenceId), requestheader, requestBody, logCorrelationId, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    Logger.ExclusiveLog($"[{logCorrelationId}] {MethodBase.GetCurrentMethod().Name} Received API Call Response. Status: {response.HttpStatusCode.ToString()}", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // A successful void returns a PaymentResponse parsed from the body, the
                        // same as create and update.
                        var data = JsonConvert.DeserializeObject<PaymentResponse>(response.Message);
                        return new FenletecResponse<PaymentResponse>
                        {
                            Data = data,
                            Message = response.Message,
                            Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                        };
                    }

                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = response.Message,
                        Status = Utility.ToEnum<ResponseStatus>(response.HttpStatusCode.ToString())
                    };
                }
                catch (WebException exp)
                {
                    // A transport failure during the void is logged with the correlation id and
                    // returned with the WebExceptionStatus name as its status.
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Message = exp.Message,
                        Status = Utility.ToEnum<ResponseStatus>(exp.Status.ToString())
                    };
                }
                catch (Exception exp)
                {
                    Logger.ExclusiveLog("[" + logCorrelationId + "] Exception occured.", LogType.Error, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID, exp);
                    return new FenletecResponse<PaymentResponse>
                    {
                        Data = null,
                        Message = "Exception.",
                        Status = ResponseStatus.Exception
                    };
                }
            }
            else
            {
                // Missing parameters stop the void before any request is built and return
                // ParamsNotSet.
                Logger.ExclusiveLog("[" + logCorrelationId + "] Parameters not set.", LogType.Debug, ServiceCaller.LogLevel, string.IsNullOrEmpty(this._terminalID) ? "" : this._terminalID);
                return new FenletecResponse<PaymentResponse>
                {
                    Data = null,
                    Message = "Parameters not set.",
                    Status = ResponseStatus.ParamsNotSet
                };
            }
        }



        #endregion
    }
}
