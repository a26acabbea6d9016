/*
 * Converts API requests and responses between objects and wire text. For each call it picks JSON
 * or XML from AesdkConfig.IS_JSON and delegates to JsonHelper or XmlHelper. The parsing entry
 * points set response code 40007 with INVALID REQUEST through their ref parameters and then
 * rethrow, so the caller gets both the exception and a ready error code. The generic-response
 * builders produce a ResponseCode/ResponseText body under a named root, with a nested layout for
 * TransResponse, and they return an empty string or null on failure instead of throwing. For XML,
 * a response can be pruned by spec version through a reflection walk before it is serialized.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using UtilityManager;

namespace UtilityManager
{
    public static class ApiHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public static string GetRootTag(string strRequest, ref string strResponseCode, ref string strResponseText)
        {
            // get the root tag name e.g. for xml-> <RspBillPaymentTxn> and for json-> {"PayUsingUPI" : {
            try
            {
                if (AesdkConfig.IS_JSON)
                    return JsonHelper.GetRootTagNameFromJson(strRequest);
                else
                    return XmlHelper.GetRootTagNameFromXml(strRequest);
            }
            catch (Exception ex)
            {
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                Log.Error($"{AesdkMethod.GetThreadID()}Error in GetRootTag: {ex.Message}");
                throw;
            }
        }

        public static object DeSerializeApi(int intThreadId, string strRequestName, string strRequest, Type typeClass, ref string strResponseCode, ref string strResponseText)
        {
            try
            {
                if (AesdkConfig.IS_JSON)
                {
                    // In JSON mode the request goes through RemoveOuterBraces with the request
                    // name before it is deserialized into typeClass.
                    strRequest = JsonHelper.RemoveOuterBraces(strRequestName, strRequest);
                    return JsonHelper.DeSerializeJson(strRequest, typeClass, true);
                }
                else
                    return XmlHelper.DeSerializeXml(strRequest, typeClass);
            }
            catch (Exception ex)
            {
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                Log.Error($"{AesdkMethod.GetThreadID(intThreadId)}Error in DeSerializeApi: {ex.Message}");
                throw;
            }
        }

        public static string SerializeApi(string strResponseName, object objResponse)
        {
            try
            {
                if (AesdkConfig.IS_JSON)
                {
                    // The object is serialized without a name and then passed to AddOuterBraces
                    // together with strResponseName.
                    string response = JsonHelper.SerializeJson(objResponse, true, false);
                    return JsonHelper.AddOuterBraces(strResponseName, response);
                }
                else
                    return XmlHelper.SerializeXml(objResponse);
            }
            catch (Exception ex)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in SerializeApi: {ex.Message}");
                throw;
            }
        }

        public static string BuildGenericResponse(string strRequest, string strResponseName, string strResponseCode, string strResponseText)
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In BuildGenericResponse: " + strResponseText);

                if (string.IsNullOrEmpty(strResponseName))
                {
                    //if response name is not given, take if from request
                    foreach (string name in AesdkConstant.HT_API_REQUEST_NAMES)
                    {
                        // This is a substring match over HT_API_REQUEST_NAMES, so the first name
                        // found anywhere in the request wins. Every occurrence of Request in that
                        // name is replaced, so a name such as SaleRequest yields SaleResponse.
                        if (strRequest.Contains(name))
                        {
                            strResponseName = name.Replace("Request", "Response");
                            Log.Info(AesdkMethod.GetThreadID() + "Found generic response name in request list: " + strResponseName);
                            break;
                        }
                    }

                }
                // Falls back to Error when no name was given and none of the listed names matched.
                if (string.IsNullOrEmpty(strResponseName))
                    strResponseName = "Error";

                if (AesdkConfig.IS_JSON)
                {
                    JObject objJSonRequest = BuildGenericJsonResponse(strResponseName, strResponseCode, strResponseText);
                    return JsonHelper.SerializeJson(objJSonRequest, true, false);
                }
                else
                {
                    XElement obj = BuildGenericXmlResponse(strResponseName, strResponseCode, strResponseText);
                    return XmlHelper.SerializeXml(obj);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in BuildGenericResponse: " + ex.Message);
                // Any failure returns an empty string instead of an exception. This includes a
                // null request while names are being searched.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a JObject or an XElement typed as object, so the caller has to serialize it with
        /// the same IS_JSON setting. Returns null on failure.
        /// </summary>
        public static object BuildGenericResponseObject(string strResponseName, string strResponseCode, string strResponseText)
        {
            // used for building generic response object, n later it could be sent for serialization
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In BuildGenericResponse: " + strResponseText);

                if (string.IsNullOrEmpty(strResponseName))
                    strResponseName = "Error";

                if (AesdkConfig.IS_JSON)
                {
                    return BuildGenericJsonResponse(strResponseName, strResponseCode, strResponseText);
                }
                else
                {
                    return BuildGenericXmlResponse(strResponseName, strResponseCode, strResponseText);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in BuildGenericResponseObject: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Unlike the two builders above, no Error fallback is applied here when the response name
        /// is empty.
        /// </summary>
        public static string BuildGenericBeltetraResponse(string strResponseName, string strResponseCode, string strResponseText)
        {
            try
            {
                // BelteTra response is sent in always in JSON
                JObject objJSonRequest = BuildGenericJsonResponse(strResponseName, strResponseCode, strResponseText);
                return JsonHelper.SerializeJson(objJSonRequest, true, false);
            }
            catch (Exception ex)
            {
                Log.Error("Error in BuildGenericBeltetraResponse: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Neither this method nor MaskApiLog has a try block, so formatting or masking errors
        /// reach the caller.
        /// </summary>
        public static string PrintApiLog(string strData)
        {
            if (AesdkConfig.IS_JSON)
            {
                return JsonHelper.PrintJson(strData);
            }
            else
                return XmlHelper.PrintXml(strData);
        }
        public static string MaskApiLog(string strData)
        {
            if (AesdkConfig.IS_JSON)
            {
                return LoggerHelper.MaskJsonRequest(strData);
            }
            else
                return LoggerHelper.MaskXmlRequest(strData);
        }
       
        public static IdentityData GetIdentityDataFromPosRequest(string strRequest)
        {
            IdentityData identityData = new IdentityData();
            try
            {

                if (AesdkConfig.IS_JSON)
                {
                    // In JSON the fields are read from the first top-level property. For
                    // {"Sale":{"POSID":"7"}}, First.Path is Sale and POSID becomes 7. A missing
                    // key gives null through ?.
                    JObject objJSonRequest = JObject.Parse(strRequest);
                    identityData.POSID = objJSonRequest[objJSonRequest.First.Path]["POSID"]?.ToString();
                    identityData.APPID = objJSonRequest[objJSonRequest.First.Path]["APPID"]?.ToString();
                    identityData.CCTID = objJSonRequest[objJSonRequest.First.Path]["CCTID"]?.ToString();
                }
                else
                {
                    XmlDocument objSchema = new XmlDocument();
                    // A null XmlResolver stops LoadXml from resolving any external resources the
                    // document refers to.
                    objSchema.XmlResolver = null;
                    objSchema.LoadXml(strRequest);
                    // Tags are searched anywhere in the document and the first match is taken.
                    // XmlNodeList returns null for an absent index, so a missing tag leaves the
                    // field null.
                    identityData.POSID = objSchema.GetElementsByTagName("POSID")[0]?.InnerText;
                    identityData.APPID = objSchema.GetElementsByTagName("APPID")[0]?.InnerText;
                    identityData.CCTID = objSchema.GetElementsByTagName("CCTID")[0]?.InnerText;
                }
            }
            catch (Exception ex)
            {
                // On a parse failure the exception is logged and the object is returned with
                // whatever fields were set before the failure.
                Log.Error($"Error in GetIdentityData: {ex.Message}");
            }

            return identityData;
        }

        private static JObject BuildGenericJsonResponse(string strResponseName, string strResponseCode, string strResponseText)
        {
            JObject jObj;
            // Only TransResponse gets the nested TransDetailsData.TransDetailData layout, with the
            // code and text inside a one-element array. Any other name gives {name:{ResponseCode,
            // ResponseText}}.
            if (strResponseName == "TransResponse")
            {
                jObj = new JObject()
                {
                    {
                        strResponseName,new JObject()
                        {
                            {"TransDetailsData",
                                new JObject()
                                {
                                    { "TransDetailData",new JArray()
                                        {
                                            new JObject()
                                            {
                                                { "ResponseCode",strResponseCode },
                                                { "ResponseText",strResponseText }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }
            else
            {
                jObj = new JObject() { { strResponseName, new JObject() { { "ResponseCode", strResponseCode.ToString() }, { "ResponseText", strResponseText } } } };
            }

            return jObj;
        }

        private static XElement BuildGenericXmlResponse(string strResponseName, string strResponseCode, string strResponseText)
        {
            XElement obj;
            // Uses the same layout as the JSON builder, except that TransDetailData is a single
            // element rather than an array.
            if (strResponseName == "TransResponse")
            {
                obj = new XElement(strResponseName,
                    new XElement("TransDetailsData", new XElement("TransDetailData",
                        new XElement("ResponseCode", strResponseCode),
                        new XElement("ResponseText", strResponseText))
                        )
                    );
            }
            else
            {
                obj = new XElement(strResponseName, new XElement("ResponseCode", strResponseCode), new XElement("ResponseText", strResponseText));
            }

            return obj;
        }
        public static string SerializeApiBySpecVersion(int threadId, Type responseType, string strResponseName, string specVersion, object objResponse)
        {
            try
            {
                if (AesdkConfig.IS_JSON)
                {
                    // In JSON mode version handling is left to SerializeJsonBySpecVersion.
                    // DoSpecVersionValidation runs only for XML.
                    string response = JsonHelper.SerializeJsonBySpecVersion(objResponse, specVersion, false);
                    return JsonHelper.AddOuterBraces(strResponseName, response);
                }
                else
                {
                    // objResponse is pruned in place before serialization, so properties newer
                    // than specVersion are null when it is written.
                    DoSpecVersionValidation(threadId, responseType, specVersion, ref objResponse);
                    return XmlHelper.SerializeXml(objResponse);
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Walks the public properties of responseType by reflection. It sets to null every
        /// property whose AdsdkSpecAttribute version ranks above aesdkSpecVersion, then recurses
        /// into class-typed values other than strings. Ranks come from HtAdsdkSpecVersion. If the
        /// target maps to 3 and an attribute maps to 4, then 4 &gt; 3 and the property is set to
        /// null, while an attribute mapping to 3 keeps it. A version missing from that table makes
        /// the lookup or parse fail, and the exception is rethrown.
        /// </summary>
        public static void DoSpecVersionValidation(int threadId, Type responseType, string aesdkSpecVersion, ref object response)
        {
            try
            {
                PropertyInfo[] responseObjTypePropertyinfo = responseType.GetProperties();
                int aesdkSpecVersionIntValue = int.Parse(AesdkConstant.HtAdsdkSpecVersion[aesdkSpecVersion].ToString());
                int count = 0;
                foreach (PropertyInfo element in responseObjTypePropertyinfo)
                {
                    Type type = element.PropertyType;
                    if (element != null)
                    {
                        String name = element.Name;

                        AdsdkSpecAttribute[] attributes = (AdsdkSpecAttribute[])element.GetCustomAttributes(typeof(AdsdkSpecAttribute), false);
                        foreach (AdsdkSpecAttribute attribute in attributes)
                        {
                            // Pruning happens before the value is read below, so a nulled property
                            // is never walked into.
                            if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[attribute.Version].ToString()) > aesdkSpecVersionIntValue)
                            {
                                element.SetValue(response, null);
                            }
                        }
                        object obj = new object();
                        // List elements are reached through the Item indexer, which needs the
                        // count taken from an earlier Count property. The walk therefore relies on
                        // Count being visited before Item. If count is still zero, no element is
                        // checked.
                        if (name == "Item")
                        {
                            //for class inside another class aka list
                            for (int i = 0; i < count; i++)
                            {
                                // Each element is walked using the indexer's property type.
                                // Because obj refers to the element itself, that element's own
                                // properties are pruned in place.
                                obj = element.GetValue(response, new object[] { i });
                                if (type.IsClass && type.Name != "String" && obj != null)
                                {
                                    DoSpecVersionValidation(threadId, type, aesdkSpecVersion, ref obj);
                                }
                            }
                            // Reset so that a later indexer does not reuse this list's count.
                            count = 0;
                        }
                        else
                        {
                            obj = element.GetValue(response, null);
                            if (name == "Count")
                            {
                                int.TryParse(obj.ToString(), out count);
                            }
                        }

                        // Item is excluded here because its elements were already walked in the
                        // loop above.
                        if (type.IsClass && type.Name != "String" && obj != null && name != "Item")
                        {
                            DoSpecVersionValidation(threadId, type, aesdkSpecVersion, ref obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                throw;
            }
        }
    }
}
