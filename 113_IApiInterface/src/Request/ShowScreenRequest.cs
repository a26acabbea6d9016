/*
 * Prepares a message screen request. BuildRequest wraps the incoming ShowScreenRequest instance as
 * the JSON body, normalises its language indicator, defaults LineDisplay, shortens the device
 * timeout and fills objIdentityData. Because the wrapper holds the same object, these edits also
 * change the caller's request. ButtonMsg1 is the XML shape of the button captions.
 */
using System;
using IApiInterface.Response;
using UtilityManager;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    public class ShowScreenRequest : RequestBase
    {
        public string Header { get; set; }
        //26.1.1
        public string MessageLine1 { get; set; }
        //26.1.2
        public string MessageLine2 { get; set; }
        //26.1.3
        public string MessageLine3 { get; set; }
        //26.1.4
        public string MessageLine4 { get; set; }
        //26.1.5
        public string MessageLine5 { get; set; }
        //26.1.6
        public string MessageLine6 { get; set; }
        //26.1.7
        public string ShowCheckBox { get; set; }
        //26.1.8
        public string CheckBoxText { get; set; }
        //26.1.9
        public string ActivityFlag { get; set; }
        //26.1.10
        public ButtonMsg1 ButtonMsg { get; set; }
        //26.1.11
        public string TimeOut { get; set; }
        //26.1.12
        public string LineDisplay { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public string BackgroundImage { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string QRCodeURL { get; set; }
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                ShowScreenJsonRequest objShowScreenRequest = new ShowScreenJsonRequest
                {
                    ShowScreenRequest = (ShowScreenRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() }
                };

                // The indicator is replaced by whatever AesdkMethod.SetLanguageIndicator returns
                // for the POS value.
                objShowScreenRequest.ShowScreenRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objShowScreenRequest.ShowScreenRequest.LanguageIndicator);

                // A null or empty LineDisplay is sent as "1"; any other value passes through
                // unchecked.
                if (string.IsNullOrEmpty(objShowScreenRequest.ShowScreenRequest.LineDisplay))
                {
                    objShowScreenRequest.ShowScreenRequest.LineDisplay = "1";
                }

                int intTimout;
                // A numeric TimeOut sends the device two less than the recorded wait, e.g. "20"
                // sends 18 and sets Timeout to 20. A non-numeric or missing value is sent
                // unchanged, and the configured timeout is used.
                if (int.TryParse(objShowScreenRequest.ShowScreenRequest.TimeOut, out intTimout))
                {
                    objShowScreenRequest.ShowScreenRequest.TimeOut = Convert.ToString(intTimout - 2);
                    objIdentityData.Timeout = intTimout;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("ShowScreenRequest");
                }

                objIdentityData.POSID = objShowScreenRequest.ShowScreenRequest.POSID;
                objIdentityData.APPID = objShowScreenRequest.ShowScreenRequest.APPID;
                objIdentityData.CCTID = objShowScreenRequest.ShowScreenRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;

                return objShowScreenRequest;
            }
            catch (Exception ex)
            {
                // Any exception, including a wrong request type in the cast, becomes INVALID
                // REQUEST with code 40007 and a null result.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for ShowScreenRequest: " + ex.Message.ToString());
                return null;
            }
        }

    }

    /// <summary>
    /// Maps to the XML element ButtonMsg; it needs another class name because ButtonMsg is already
    /// declared in this namespace, and unlike that class it has no Button4Text.
    /// </summary>
    [XmlRoot(ElementName = "ButtonMsg")]
    public class ButtonMsg1
    {
        public string ButtonSizeFlag { get; set; }
        public string Button1Text { get; set; }
        public string Button2Text { get; set; }
        public string Button3Text { get; set; }
    }

    public class ShowScreenJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("ShowScreenRequest")]
        public ShowScreenRequest ShowScreenRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

}
