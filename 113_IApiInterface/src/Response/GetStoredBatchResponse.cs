/*
 * Turns the device's answer to a stored-batch query into a GetStoredBatchResponse, or builds a
 * canned one in training mode. BuildResponse takes a return code and a payload. On code "1" it
 * reads the payload as JSON wrapped in a GetStoredBatchJsonResponse envelope and returns the inner
 * object. On any other code it returns a response that carries the code and text through as they
 * are. BatchDetails holds a list of LineItem name/value pairs. XmlElement on that list writes each
 * entry as a repeated LineItem element with no wrapper. The training path fills the same structure
 * with fixed values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetStoredBatchResponse.
    /// </summary>
    [XmlRoot(ElementName = "GetStoredBatchResponse")]
    public class GetStoredBatchResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the batch details.
        /// </summary>
        /// <value>
        /// The batch details.
        /// </value>
        [XmlElement(ElementName = "BatchDetails")]
        public BatchDetails BatchDetails { get; set; }

        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Builds the response.
        /// </summary>
        /// <param name="objIdenitity">The object idenitity.</param>
        /// <param name="intThreadId">The int thread identifier.</param>
        /// <param name="strReturnCode">The string return code.</param>
        /// <param name="strResponse">The string response.</param>
        /// <returns>System.Object.</returns>
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            // Every failure inside this block, including a null identity on the JSON path, ends in
            // the generic 40005 response instead of an exception reaching the caller.
            try
            {
                // Only the exact string "1" selects the JSON path. Codes such as "01" or " 1" fall
                // through to the pass-through branch.
                if (strReturnCode == "1")
                {
                    // The contract resolver is built from the caller's spec version, so
                    // version-tagged members such as SessionId are resolved against it. Here
                    // objIdenitity is dereferenced without a null check; a null identity throws
                    // and is caught below.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    // A null strResponse makes Newtonsoft throw. A payload of the literal null
                    // yields a null envelope, so the next line throws. Both cases end in the
                    // catch.
                    var response = JsonConvert.DeserializeObject<GetStoredBatchJsonResponse>(strResponse, jsonSerializerSettings);

                    // If the JSON has no GetStoredBatchResponse key, the property is null and null
                    // is returned without any error.
                    return response.GetStoredBatchResponse;
                }

                // This branch uses null-conditional access, so a missing identity leaves POSID,
                // APPID and CCTID null instead of failing. strResponse becomes ResponseText, so on
                // this path it holds the device's message, not JSON. BatchDetails and SessionId
                // stay null.
                var responseObject = new GetStoredBatchResponse
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };

                // The returned object is new; the instance BuildResponse was called on is not
                // changed.
                return responseObject;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, prefixed with the thread label from
                // intThreadId; the stack trace is dropped.
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetStoredBatchResponse: " + ex.Message.ToString());
                // The fallback comes from ApiHelper with the element name
                // "GetStoredBatchResponse", so it is not necessarily a GetStoredBatchResponse
                // instance. Callers should not cast the result blindly.
                return ApiHelper.BuildGenericResponseObject("GetStoredBatchResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // This cast sits outside any try block. A request of another type throws
            // InvalidCastException to the caller. A null request casts to null and then fails on
            // request.POSID.
            var request = (IApiInterface.Request.GetStoredBatchRequest)objRequest;

            // Only the three identity fields come from the request; every other value is fixed.
            // SessionId is set to an empty string here, while BuildResponse's error branch leaves
            // it null.
            var responseObject = new GetStoredBatchResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode",
                BatchDetails = new BatchDetails()
                {
                    LineItem = new List<LineItem>()
                    {
                        new LineItem()
                        {
                            // There are sixteen entries, and the list order is the order they are
                            // serialized in. All values are strings, so limits such as "100.00"
                            // and "600.00" stay text and are never parsed as numbers here.
                            BatchType = "Offline Sale Transaction Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Void Transaction Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Refund Transaction Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Pending Transaction Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Pending Reason",
                            BatchTypeValue = "Host Connection Fail"
                        },
                        new LineItem()
                        {
                            BatchType = "Reversal Transaction Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Signature Count",
                            BatchTypeValue = "10"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Transaction Count Limit",
                            BatchTypeValue = "50"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Transaction Amount Limit",
                            BatchTypeValue = "100.00"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Processor IVR Count",
                            BatchTypeValue = "2"
                        },
                        new LineItem()
                        {
                            BatchType = "Offline Telbedor IVR Count",
                            BatchTypeValue = "2"
                        },
                        new LineItem()
                        {
                            BatchType = "PLCC Offline Transaction Amount Limit",
                            BatchTypeValue = "600.00"
                        },
                        new LineItem()
                        {
                            BatchType = "Debit Settlement Status",
                            BatchTypeValue = "2"
                        },
                        new LineItem()
                        {
                            BatchType = "Credit Settlement Count",
                            BatchTypeValue = "2"
                        },
                        new LineItem()
                        {
                            BatchType = "Debit Settlement Count",
                            BatchTypeValue = "2"
                        },
                        new LineItem()
                        {
                            BatchType = "Credit Settlement Status",
                            BatchTypeValue = "2"
                        }
                    }
                }
            };

            // Each call builds a fresh object and list, so callers may change the result without
            // affecting later training responses.
            return responseObject;
        }
    }

    /// <summary>
    /// Class BatchDetails.
    /// </summary>
    [XmlRoot(ElementName = "BatchDetails")]
    public class BatchDetails
    {
        /// <summary>
        /// Gets or sets the line item.
        /// </summary>
        /// <value>
        /// The line item.
        /// </value>
        [XmlElement(ElementName = "LineItem")]
        public List<LineItem> LineItem { get; set; }
    }

    /// <summary>
    /// Class LineItem.
    /// </summary>
    [XmlRoot(ElementName = "LineItem")]
    public class LineItem
    {
        /// <summary>
        /// Gets or sets the type of the batch.
        /// </summary>
        /// <value>
        /// The type of the batch.
        /// </value>
        [XmlElement(ElementName = "BatchType")]
        public string BatchType { get; set; }

        /// <summary>
        /// Gets or sets the batch type value.
        /// </summary>
        /// <value>
        /// The batch type value.
        /// </value>
        [XmlElement(ElementName = "BatchTypeValue")]
        public string BatchTypeValue { get; set; }
    }

    /// <summary>
    /// Class GetStoredBatchJsonResponse.
    /// </summary>
    public class GetStoredBatchJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get stored batch response.
        /// </summary>
        /// <value>
        /// The get stored batch response.
        /// </value>
        [JsonProperty("GetStoredBatchResponse")]
        public GetStoredBatchResponse GetStoredBatchResponse { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
