/*
 * Forwards a lane display request after one change: its LanguageIndicator is replaced by the value
 * AesdkMethod.SetLanguageIndicator returns for it. BuildRequest wraps the request with the thread
 * ID. It fills identity data with the request's IDs and a timeout looked up by the name
 * "LaneRequest". Any failure is answered to the POS as 40007 with a null return.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "LaneRequest")]
    public class LaneRequest : RequestBase
    {
        public string LaneType { get; set; }
        public string DisplayType { get; set; }
        public string HeaderText { get; set; }
        public string MessageLine1 { get; set; }
        public string MessageLine2 { get; set; }
        [AdsdkSpec(Version = "6.145")]
        public String MessageLine3 { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public String LanguageIndicator { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
            ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                LaneJsonRequest objLaneJsonRequest = new LaneJsonRequest();
                // A null objRequest passes the cast and throws at the next member access, which
                // lands in the catch block.
                objLaneJsonRequest.LaneRequest = (LaneRequest) objRequest;
                objLaneJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo {ThreadID = intThreadID.ToString()};

                // The replacement is written back into the incoming object, which is the same
                // instance serialized in the wrapper.
                objLaneJsonRequest.LaneRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objLaneJsonRequest.LaneRequest.LanguageIndicator);

                objIdentityData.POSID = objLaneJsonRequest.LaneRequest.POSID;
                objIdentityData.APPID = objLaneJsonRequest.LaneRequest.APPID;
                objIdentityData.CCTID = objLaneJsonRequest.LaneRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("LaneRequest");
                objIdentityData.ThreadID = intThreadID;

                return objLaneJsonRequest;

            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for LaneRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class LaneJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("LaneRequest")]
        public LaneRequest LaneRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
