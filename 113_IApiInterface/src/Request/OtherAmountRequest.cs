/*
 * Forwards an other-amount prompt after checking and adjusting it in BuildRequest. The language
 * indicator is replaced, the number of ButtonData entries must equal NumberofButtons, and the
 * buttons are packed into one delimited string. A numeric TimeOut is forwarded two lower, while
 * the full value becomes the identity-data timeout. A button mismatch is refused with 40001 and
 * any exception with 40007. Both return null with the answer flagged for the POS.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "OtherAmountRequest")]
    public class OtherAmountRequest : RequestBase
    {
        public string HeaderText { get; set; }
        public string MessageLine1 { get; set; }
        public string MessageLine2 { get; set; }
        public string NumberofButtons { get; set; }
        [XmlElement(ElementName="ButtonsData")]
        public ButtonsData ButtonsData { get; set; }
        public string LabelText { get; set; }
        public string MaxInputLength { get; set; }
        public string Button1Text { get; set; }
        public string Button2Text { get; set; }
        [AdsdkSpec(Version = "6.124")]
        public String PromptType { get; set; }
        [AdsdkSpec(Version = "6.124")]
        public String LabelSymbol { get; set; }
        [AdsdkSpec(Version = "6.124")]
        public String AmountForCalculation { get; set; }
        public string TimeOut { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public String LanguageIndicator { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
            ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                OtherAmountJsonRequest objOtherAmountJsonRequest = new OtherAmountJsonRequest();
                objOtherAmountJsonRequest.OtherAmountRequest = (OtherAmountRequest)objRequest;
                objOtherAmountJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                objOtherAmountJsonRequest.OtherAmountRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objOtherAmountJsonRequest.OtherAmountRequest.LanguageIndicator);

                string strButtonDetail = null;
                // Button checks run only when ButtonsData and its list are both present. Without
                // them, NumberofButtons is never compared.
                if (objOtherAmountJsonRequest.OtherAmountRequest.ButtonsData != null && objOtherAmountJsonRequest.OtherAmountRequest.ButtonsData.ButtonData != null)
                {
                    int intButtonCount = objOtherAmountJsonRequest.OtherAmountRequest.ButtonsData.ButtonData.Count;
                    // NumberofButtons goes through Convert.ToInt32, so a null value counts as 0
                    // and non-numeric text throws, ending as 40007. Example: three ButtonData
                    // elements with NumberofButtons "2" give 40001 BUTTON DATA MISMATCH.
                    if (intButtonCount != Convert.ToInt32(objOtherAmountJsonRequest.OtherAmountRequest.NumberofButtons))
                    {
                        isSendResponseToPos = true;
                        strResponseCode = "40001";
                        strResponseText = "BUTTON DATA MISMATCH";
                        return null;
                    }

                    foreach (ButtonData objButtonDataList in objOtherAmountJsonRequest.OtherAmountRequest.ButtonsData.ButtonData)
                    {
                        // Each button adds its DisplayItem, "~", its ReturnAmount and the ASCII
                        // record separator \x1e.
                        strButtonDetail = strButtonDetail + objButtonDataList.DisplayItem + "~" + objButtonDataList.ReturnAmount + "\x1e";
                    }

                    // The trailing separator is cut off. Example: buttons ("$10","10") and
                    // ("$20","20") give "$10~10\x1e$20~20".
                    if (!String.IsNullOrEmpty(strButtonDetail.Trim()))
                        strButtonDetail = strButtonDetail.Substring(0, strButtonDetail.Length - 1);
                }

                // Example: TimeOut "60" is forwarded as "58" and identity Timeout becomes 60. A
                // non-numeric TimeOut keeps its text, and the timeout configured for
                // "OtherAmountRequest" is used.
                if (Int32.TryParse(objOtherAmountJsonRequest.OtherAmountRequest.TimeOut, out int intTimeOut))
                {
                    objOtherAmountJsonRequest.OtherAmountRequest.TimeOut = Convert.ToString(intTimeOut - 2);
                    objIdentityData.Timeout = intTimeOut;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("OtherAmountRequest");
                }

                objIdentityData.POSID = objOtherAmountJsonRequest.OtherAmountRequest.POSID;
                objIdentityData.APPID = objOtherAmountJsonRequest.OtherAmountRequest.APPID;
                objIdentityData.CCTID = objOtherAmountJsonRequest.OtherAmountRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;

                return objOtherAmountJsonRequest;

            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for OtherAmountRequest: " + ex.Message.ToString());
                return null;
            }
        }

    }

    [XmlRoot(ElementName="ButtonsData")]
    public class ButtonsData
    {
        /// <summary>
        /// Repeated ButtonData elements under ButtonsData deserialize into this list, whose count
        /// is checked against NumberofButtons.
        /// </summary>
        [XmlElement(ElementName="ButtonData")]
        public List<ButtonData> ButtonData { get; set; }
    }

    [XmlRoot(ElementName="ButtonData")]
    public class ButtonData
    {
        public string DisplayItem { get; set; }
        public string ReturnAmount { get; set; }
    }

    public class OtherAmountJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("OtherAmountRequest")]
        public OtherAmountRequest OtherAmountRequest { get; set; }
        
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
