/*
 * Sends discount-basket, discount-lookup and batch-redemption requests for this client and wraps
 * each outcome in a FenletecResponse carrying the parsed data, the raw message and a
 * ResponseStatus. Each public method first checks _enableTCP. If it is set, the request is packed
 * into a JSON envelope and handed to SendTCPRequest. Otherwise the method checks IsParamsSet,
 * builds an Authorization header from _locationKey and _businessKey, calls the matching URL
 * through ServiceCaller, and deserializes the body only on HTTP 200. The TCP check comes before
 * logging and the parameter check, so the TCP path does neither.
 */
using System;
using System.Web;
using System.Net;
using System.Security.Cryptography;
using System.Data.SQLite;
using System.Collections.Specialized;
using Fenletec.PosLib.Common.Models;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using System.Reflection;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Fenletec.PosLib
{
    public partial class FenletecPosClient
    {
        /// <summary>
        /// Adds items to the discount basket with an HTTP POST to DISCOUNT_SELECT_API_URL, or
        /// forwards the request over TCP. Results come back in one of three ways: parsed data on
        /// 200, a null Data with the raw body otherwise, or an error status when an exception is
        /// caught.
        /// </summary>
        public FenletecResponse<DiscountBasketResponse> AddItemsToDiscountBasket(AddItemsToDiscountBasketRequest requestModel)
    {
      FenletecResponse<DiscountBasketResponse> fenletecResponse;
      // When TCP is enabled, the method returns here, before a log id is created or IsParamsSet is
      // consulted. Any such checks on that path happen behind SendTCPRequest.
      if (this._enableTCP)
      {
        MethodBase currentMethod = MethodBase.GetCurrentMethod();
        // The envelope's className is the simple type name of the first parameter, here
        // "AddItemsToDiscountBasketRequest", read by reflection. Changing the parameter type or
        // its order changes what is sent.
        string name = currentMethod.GetParameters().ToArray<ParameterInfo>()[0].ParameterType.Name;
        JObject jtcpRequest = new JObject();
        jtcpRequest.Add("method", currentMethod.Name);
        jtcpRequest.Add("className", name);
        // The model is serialized to a string and parsed back so it can sit as a nested JSON
        // object under "data" instead of as an escaped string.
        jtcpRequest.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
        return this.SendTCPRequest<DiscountBasketResponse>(jtcpRequest);
      }
      // One log id is shared by every log line of this call, so the request, response and any
      // exception can be matched up in the log.
      string logId = Utility.GetLogId();
      // A null or empty _terminalID is passed as "", so the logger and ServiceCaller are never
      // given null for the terminal.
      Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
      // Without the required parameters, no HTTP call is made and the else branch returns
      // PARAM_INVALID.
      if (this.IsParamsSet())
      {
        try
        {
          NameValueCollection nameValueCollection = new NameValueCollection();
          // The location key and business key travel together in one header value, in the form
          // "Token token=<location>,btoken=<business>".
          nameValueCollection.Add("Authorization", string.Format("Token token={0},btoken={1}", this._locationKey, this._businessKey));
          // JObject.ToString() with no arguments produces indented JSON. This is what is sent as
          // the request body.
          string data = JObject.FromObject(requestModel).ToString();
          APIResponse apiResponse = ServiceCaller.PostRequest(Constants.DISCOUNT_SELECT_API_URL, nameValueCollection, data, logId, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "");
          Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode, LogType.RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
          // Only an exact 200 is parsed. Any other status, such as 201, takes the branch below
          // with Data left null.
          if (apiResponse.HttpStatusCode == HttpStatusCode.OK)
          {
            // A body that is not valid JSON for DiscountBasketResponse throws here. The general
            // catch below handles it, so the caller gets EXCEPTION rather than OK.
            DiscountBasketResponse basketResponse = JsonConvert.DeserializeObject<DiscountBasketResponse>(apiResponse.Message);
            return new FenletecResponse<DiscountBasketResponse>()
            {
              Data = basketResponse,
              Message = apiResponse.Message,
              Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
            };
          }
          // Non-200 replies keep the raw response body in Message, so the server's error text
          // still reaches the caller.
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Data = null,
            Message = apiResponse.Message,
            Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
          };
        }
        catch (WebException ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Message = ex.Message,
            Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
          };
        }
        catch (Exception ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Data = null,
            Message = "Exception.",
            Status = ResponseStatus.EXCEPTION
          };
        }
      }
      else
      {
        Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
        fenletecResponse = new FenletecResponse<DiscountBasketResponse>()
        {
          Data = null,
          Message = "Parameters not set.",
          Status = ResponseStatus.PARAM_INVALID
        };
      }
      // This return is reached only from the else branch. Every other path returns directly inside
      // the try or the catch blocks.
      return fenletecResponse;
    }

    /// <summary>
    /// Removes items from the discount basket. It follows the same flow as
    /// AddItemsToDiscountBasket, but uses an HTTP DELETE to DISCOUNT_UNSELECT_API_URL with the
    /// model sent as the request body.
    /// </summary>
    public FenletecResponse<DiscountBasketResponse> RemoveItemsFromDiscountBasket(RemoveItemsFromDiscountBasketRequest requestModel)
    {
      FenletecResponse<DiscountBasketResponse> fenletecResponse;
      if (this._enableTCP)
      {
        MethodBase currentMethod = MethodBase.GetCurrentMethod();
        // Here the envelope's className becomes "RemoveItemsFromDiscountBasketRequest", taken from
        // this method's first parameter.
        string name = currentMethod.GetParameters().ToArray<ParameterInfo>()[0].ParameterType.Name;
        JObject jtcpRequest = new JObject();
        jtcpRequest.Add("method", currentMethod.Name);
        jtcpRequest.Add("className", name);
        jtcpRequest.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
        return this.SendTCPRequest<DiscountBasketResponse>(jtcpRequest);
      }
      string logId = Utility.GetLogId();
      Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
      if (this.IsParamsSet())
      {
        try
        {
          NameValueCollection nameValueCollection = new NameValueCollection();
          nameValueCollection.Add("Authorization", string.Format("Token token={0},btoken={1}", this._locationKey, this._businessKey));
          string data = JObject.FromObject(requestModel).ToString();
          // DeleteRequest is given a JSON body, so the items to remove are identified by the body
          // and not by the URL.
          APIResponse apiResponse = ServiceCaller.DeleteRequest(Constants.DISCOUNT_UNSELECT_API_URL, nameValueCollection, data, logId, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "");
          Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode, LogType.RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
          if (apiResponse.HttpStatusCode == HttpStatusCode.OK)
          {
            // This parse uses default settings, so a JSON null sets the matching property to null,
            // unlike the lookup and batch methods below.
            DiscountBasketResponse basketResponse = JsonConvert.DeserializeObject<DiscountBasketResponse>(apiResponse.Message);
            return new FenletecResponse<DiscountBasketResponse>()
            {
              Data = basketResponse,
              Message = apiResponse.Message,
              Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
            };
          }
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Data = null,
            Message = apiResponse.Message,
            Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
          };
        }
        catch (WebException ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Message = ex.Message,
            Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
          };
        }
        catch (Exception ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountBasketResponse>()
          {
            Data = null,
            Message = "Exception.",
            Status = ResponseStatus.EXCEPTION
          };
        }
      }
      else
      {
        Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
        fenletecResponse = new FenletecResponse<DiscountBasketResponse>()
        {
          Data = null,
          Message = "Parameters not set.",
          Status = ResponseStatus.PARAM_INVALID
        };
      }
      return fenletecResponse;
    }

    /// <summary>
    /// Looks up discounts with an HTTP POST of the DiscountLookupRequest to
    /// DISCOUNT_LOOKUP_API_URL, or forwards it over TCP. The response is wrapped in the same way as
    /// the basket calls.
    /// </summary>
    public FenletecResponse<DiscountLookupResponse> DiscountLookup(DiscountLookupRequest requestModel)
    {
      FenletecResponse<DiscountLookupResponse> fenletecResponse;
      if (this._enableTCP)
      {
        MethodBase currentMethod = MethodBase.GetCurrentMethod();
        // Over TCP, the envelope's className is "DiscountLookupRequest".
        string name = currentMethod.GetParameters().ToArray<ParameterInfo>()[0].ParameterType.Name;
        JObject jtcpRequest = new JObject();
        jtcpRequest.Add("method", currentMethod.Name);
        jtcpRequest.Add("className", name);
        jtcpRequest.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
        return this.SendTCPRequest<DiscountLookupResponse>(jtcpRequest);
      }
      string logId = Utility.GetLogId();
      Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
      if (this.IsParamsSet())
      {
        try
        {
          NameValueCollection nameValueCollection = new NameValueCollection();
          nameValueCollection.Add("Authorization", string.Format("Token token={0},btoken={1}", this._locationKey, this._businessKey));
          string data = JObject.FromObject(requestModel).ToString();
          // The lookup is sent as a POST with a JSON body, carrying the same Authorization header
          // as the basket calls.
          APIResponse apiResponse = ServiceCaller.PostRequest(Constants.DISCOUNT_LOOKUP_API_URL, nameValueCollection, data, logId, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "");
          Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode, LogType.RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
          if (apiResponse.HttpStatusCode == HttpStatusCode.OK)
          {
            // NullValueHandling.Ignore skips JSON properties whose value is null, so those members
            // keep whatever value DiscountLookupResponse initializes them to instead of being
            // overwritten with null.
            DiscountLookupResponse discountLookupResponse = JsonConvert.DeserializeObject<DiscountLookupResponse>(apiResponse.Message, new JsonSerializerSettings()
            {
              NullValueHandling = NullValueHandling.Ignore
            });
            return new FenletecResponse<DiscountLookupResponse>()
            {
              Data = discountLookupResponse,
              Message = apiResponse.Message,
              Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
            };
          }
          // On a non-200 reply Data stays null. Callers should check Status before reading Data.
          return new FenletecResponse<DiscountLookupResponse>()
          {
            Data = null,
            Message = apiResponse.Message,
            Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
          };
        }
        catch (WebException ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountLookupResponse>()
          {
            Message = ex.Message,
            Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
          };
        }
        catch (Exception ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<DiscountLookupResponse>()
          {
            Data = null,
            Message = "Exception.",
            Status = ResponseStatus.EXCEPTION
          };
        }
      }
      else
      {
        Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
        fenletecResponse = new FenletecResponse<DiscountLookupResponse>()
        {
          Data = null,
          Message = "Parameters not set.",
          Status = ResponseStatus.PARAM_INVALID
        };
      }
      return fenletecResponse;
    }

    /// <summary>
    /// Asks whether a batch of redemptions could be applied, by posting the request to
    /// BATCH_REDEMPTIONS_API_URL with QueryOnly forced to true.
    /// </summary>
    public FenletecResponse<ProcessBatchRedemptionsResponse> BatchRedemptionDiscountsPossible(ProcessBatchRedemptionsRequest requestModel)
    {
      // check if discount is possible
      requestModel.QueryOnly = true;
      // QueryOnly is set before the TCP check, so both the TCP envelope and the HTTP body carry
      // true whatever value the caller supplied.
      FenletecResponse<ProcessBatchRedemptionsResponse> fenletecResponse;
      if (this._enableTCP)
      {
        MethodBase currentMethod = MethodBase.GetCurrentMethod();
        // The TCP envelope names the method "BatchRedemptionDiscountsPossible" and the class
        // "ProcessBatchRedemptionsRequest". The receiver gets this method name, not a separate
        // processing method.
        string name = currentMethod.GetParameters().ToArray<ParameterInfo>()[0].ParameterType.Name;
        JObject jtcpRequest = new JObject();
        jtcpRequest.Add("method", currentMethod.Name);
        jtcpRequest.Add("className", name);
        jtcpRequest.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
        return this.SendTCPRequest<ProcessBatchRedemptionsResponse>(jtcpRequest);
      }
      string logId = Utility.GetLogId();
      Logger.ExclusiveLog("[" + logId + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
      if (this.IsParamsSet())
      {
        try
        {
          NameValueCollection nameValueCollection = new NameValueCollection();
          nameValueCollection.Add("Authorization", string.Format("Token token={0},btoken={1}", this._locationKey, this._businessKey));
          // The body is serialized after QueryOnly was changed, so the flag set above is the one
          // the server receives.
          string data = JObject.FromObject(requestModel).ToString();
          // This is the same endpoint constant a full redemption request would use. In this file,
          // the only difference in what is sent is the QueryOnly flag.
          APIResponse apiResponse = ServiceCaller.PostRequest(Constants.BATCH_REDEMPTIONS_API_URL, nameValueCollection, data, logId, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "");
          Logger.ExclusiveLog("[" + logId + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + apiResponse.HttpStatusCode, LogType.RESPONSE, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
          if (apiResponse.HttpStatusCode == HttpStatusCode.OK)
          {
            // As in DiscountLookup, null JSON values are ignored during deserialization, so
            // properties of ProcessBatchRedemptionsResponse keep their initialized values when the
            // server sends null.
            ProcessBatchRedemptionsResponse redemptionsResponse = JsonConvert.DeserializeObject<ProcessBatchRedemptionsResponse>(apiResponse.Message, new JsonSerializerSettings()
            {
              NullValueHandling = NullValueHandling.Ignore
            });
            return new FenletecResponse<ProcessBatchRedemptionsResponse>()
            {
              Data = redemptionsResponse,
              Message = apiResponse.Message,
              Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
            };
          }
          // A refusal from the server arrives as a non-200 status. The body stays in Message with
          // Data null, which lets the caller tell a rejected query from a failed connection.
          return new FenletecResponse<ProcessBatchRedemptionsResponse>()
          {
            Data = null,
            Message = apiResponse.Message,
            Status = Utility.ToEnum<ResponseStatus>(apiResponse.HttpStatusCode.ToString())
          };
        }
        catch (WebException ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<ProcessBatchRedemptionsResponse>()
          {
            Message = ex.Message,
            Status = Utility.ToEnum<ResponseStatus>(ex.Status.ToString())
          };
        }
        catch (Exception ex)
        {
          Logger.ExclusiveLog("[" + logId + "] Exception occured.", LogType.ERROR, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", ex);
          return new FenletecResponse<ProcessBatchRedemptionsResponse>()
          {
            Data = null,
            Message = "Exception.",
            Status = ResponseStatus.EXCEPTION
          };
        }
      }
      else
      {
        Logger.ExclusiveLog("[" + logId + "] Parameters not set.", LogType.INFORMATION, ServiceCaller.LogLevel, !string.IsNullOrEmpty(this._terminalID) ? this._terminalID : "", null);
        fenletecResponse = new FenletecResponse<ProcessBatchRedemptionsResponse>()
        {
          Data = null,
          Message = "Parameters not set.",
          Status = ResponseStatus.PARAM_INVALID
        };
      }
      // This is reached only when parameters are not set. QueryOnly has already been set to true
      // on the model at this point.
      return fenletecResponse;
    }
    }
}
