/*
 * Answers part of a configuration-parameter query locally and forwards the rest. Entries with
 * indicator "2" or "0" are looked up in static AesdkConfig properties, and each answer is appended
 * to the static string AesdkVariable.GetParamInfoTagFromRequest. Indicator "2" entries are then
 * removed from the request, while other entries stay. A missing or empty details list, or more
 * than 20 remaining entries, gets a response code for the POS and a null return. Otherwise the
 * pruned request is wrapped with the thread ID and identity data is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using ServiceProvider;
using UtilityManager;
using ParamInfo = IApiInterface.Response.ParamInfo;

namespace IApiInterface.Request
{
    public class GetConfigParamRequest : RequestBase
    {
        /// <summary>
        /// Static values are read from this type by reflection to answer the locally resolved
        /// parameters.
        /// </summary>
        public static Type Type = typeof(AesdkConfig);
        /// <summary>
        /// Indicator values are compared after trimming. "2" is answered locally and removed, "0"
        /// is answered locally and also kept for forwarding, and "1" is only forwarded.
        /// </summary>
        private const string ADSDK_Indicator = "2";
        private const string BELTETRA_Indicator = "1";
        private const string ADSDK_BELTETRA_Indicator = "0";

        [XmlElement(ElementName = "GetConfigParamDetails")]
        public GetConfigParamDetails GetConfigParamDetails { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }

        public override Object BuildRequest(Object objRequest, int intThreadID, ref IdentityData objIdentityData,
           ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetConfigParamRequest objReq = (GetConfigParamRequest)objRequest;
                // A missing details element or an empty list is refused with 40007. A null
                // ParamInfo list throws on Count and ends in the catch block with the same code.
                if (objReq.GetConfigParamDetails == null || objReq.GetConfigParamDetails.ParamInfo.Count == 0)
                {
                    isSendResponseToPos = true;
                    strResponseCode = "40007";
                    strResponseText = "INVALID REQUEST";
                    LogInfoMessage(AesdkMethod.GetThreadID() + "Received GetConfigParamRequest - GetConfigParamDetails is empty");
                    return null;
                }

                // This is the index of the entry being examined. It advances only when an entry
                // stays in the list, because a removal shifts the next entry into the same index.
                // Example: resolved entries with indicators "2", "1", "0" leave currentIndex at 2
                // and a list of two entries.
                int currentIndex = 0;
                if (objReq.GetConfigParamDetails != null && objReq.GetConfigParamDetails.ParamInfo != null)
                {
                    // Answers accumulate in this static string, so it is cleared before any entry
                    // of this request is appended.
                    AesdkVariable.GetParamInfoTagFromRequest = String.Empty;
                    // The loop bound is the original count, taken once, because entries are
                    // removed during the loop. Entries are addressed through currentIndex, never
                    // through i.
                    for (int count = objReq.GetConfigParamDetails.ParamInfo.Count, i = 0; i < count; i += 1)
                    {
                        var strIndicator = objReq.GetConfigParamDetails.ParamInfo[currentIndex].FFIndicator.Trim();
                        // Upper-casing and trimming apply only to the alias lookup. The answer
                        // below records ParameterID as received.
                        var strParameter = objReq.GetConfigParamDetails.ParamInfo[currentIndex].ParameterID.ToUpper().Trim();
                        if (strIndicator == ADSDK_Indicator || strIndicator == ADSDK_BELTETRA_Indicator)
                        {
                            Tuple<string, string> paraTuple;
                            // The alias table maps the ID to a tuple whose Item1 is the name of
                            // the AesdkConfig property that holds the value.
                            if (AesdkConfig.DicAesdkConfigAliases.TryGetValue(strParameter, out paraTuple))
                            {
                                foreach (var propertyInfo in Type.GetProperties())
                                {
                                    if (Convert.ToString(propertyInfo.Name) == Convert.ToString(paraTuple.Item1))
                                    {
                                        // Each answer is appended as a JSON-like object followed
                                        // by ";", with FFIndicator always written as "2". Example:
                                        // ID "abc" with value 5 adds
                                        // {"FFIndicator":"2","ParameterID":"abc","ParameterValue":"5"};.
                                        AesdkVariable.GetParamInfoTagFromRequest = AesdkVariable.GetParamInfoTagFromRequest + "{\"FFIndicator\":\"2\",\"ParameterID\":\"" + objReq.GetConfigParamDetails.ParamInfo[currentIndex].ParameterID
                                            + "\",\"ParameterValue\":\"" + Convert.ToString(propertyInfo.GetValue(null, null)) + "\"};";
                                        // Only indicator "2" entries are removed from the forwarded
                                        // list; indicator "0" entries stay for the terminal.
                                        if (strIndicator == ADSDK_Indicator)
                                        {
                                            objReq.GetConfigParamDetails.ParamInfo.RemoveAt(currentIndex);
                                            break;
                                        }
                                        currentIndex += 1;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // An ID missing from the alias table is still answered, with the
                                // value "INVALID REQUEST". It is removed or kept by the same
                                // indicator rule.
                                AesdkVariable.GetParamInfoTagFromRequest = AesdkVariable.GetParamInfoTagFromRequest + "{\"FFIndicator\":\"2\",\"ParameterID\":\"" + objReq.GetConfigParamDetails.ParamInfo[currentIndex].ParameterID
                                      + "\",\"ParameterValue\":\"" + "INVALID REQUEST" + "\"};";
                                if (strIndicator == ADSDK_Indicator)
                                {
                                    objReq.GetConfigParamDetails.ParamInfo.RemoveAt(currentIndex);
                                }
                                else
                                {
                                    currentIndex += 1;
                                }
                            }
                        }
                        else
                        {
                            currentIndex += 1;
                        }
                    }

                    // The limit applies to the entries that stayed, not to the number received.
                    // Example: 25 entries, of which 5 carry indicator "2", leave 20 and pass,
                    // while 21 kept entries get 40008.
                    if (currentIndex > 20)
                    {
                        isSendResponseToPos = true;
                        strResponseCode = "40008";
                        strResponseText = "Parameter Count Limit Exceeded";
                        LogInfoMessage(AesdkMethod.GetThreadID() + "Received GetConfigParamRequest - Count Limit Exceeded: " + objReq.GetConfigParamDetails.ParamInfo.Count);
                        return null;
                    }
                }

                GetConfigParamJsonRequest objGetConfigParamJsonRequest = new GetConfigParamJsonRequest();
                objGetConfigParamJsonRequest.GetConfigParamRequest = objReq;
                objGetConfigParamJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                objIdentityData.POSID = objReq.POSID;
                objIdentityData.APPID = objReq.APPID;
                objIdentityData.CCTID = objReq.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetConfigParamRequest");
                objIdentityData.ThreadID = intThreadID;
                return objGetConfigParamJsonRequest;
              
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast of objRequest, is reported to the POS as
                // 40007 and logged.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetConfigParamRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    [XmlRoot(ElementName = "GetConfigParamDetails")]
    public class GetConfigParamDetails
    {

        [XmlElement(ElementName = "ParamInfo")]
        public List<ParamInfo> ParamInfo { get; set; }
    }

    internal class GetConfigParamJsonRequest : BeltetraJsonRequestBase
    {
        public GetConfigParamRequest GetConfigParamRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
