/*
 * Prepares a list-selection screen request. BuildRequest wraps the incoming ShowListRequest
 * instance in a ShowListJsonRequest, normalises its language indicator, shortens the screen
 * timeout sent to the device and fills objIdentityData. Because the wrapper holds the same object,
 * these edits also change the caller's request. ListData1, OptionsMsg and LineItem give the XML
 * shape of the list paragraphs and option values.
 */
using System;
using System.Collections.Generic;
using IApiInterface.Response;
using UtilityManager;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "ShowListRequest")]
    public class ShowListRequest : RequestBase
    {
        //25.1.1
        public string HeaderText { get; set; }
        //25.1.2
        public string OptionsType { get; set; }
        //25.1.3
        public ListData1 ListData { get; set; }
        //25.1.4
        public string ScreenTimeOut { get; set; }
        //25.1.5
        public string ButtonText1 { get; set; }
        //25.1.6
        public string ButtonText2 { get; set; }
        [AdsdkSpec(Version = "6.125")]
        public string ButtonText3 { get; set; }
        [AdsdkSpec(Version = "6.125")]
        public string FontStyle { get; set; }
        //25.1.7
        public string AllowCancel { get; set; }
        [AdsdkSpec(Version = "6.115")]
        public string OptionsMsgCount { get; set; }
        public OptionsMsg OptionsMsg { get; set; }
        [AdsdkSpec(Version = "6.115")]
        public string CustomDisplay1 { get; set; }
        [AdsdkSpec(Version = "6.115")]
        public string CustomDisplay2 { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public string BackgroundImage { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                // A cast to ShowListRequest keeps the same reference, so later assignments through
                // the wrapper write into objRequest.
                ShowListJsonRequest objShowListRequest = new ShowListJsonRequest
                {
                    ShowListRequest = (ShowListRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() }
                };

                // The indicator is replaced by whatever AesdkMethod.SetLanguageIndicator returns
                // for the POS value.
                objShowListRequest.ShowListRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objShowListRequest.ShowListRequest.LanguageIndicator);

                int intTimout;
                // A numeric timeout is split: the device is sent two less than the wait recorded
                // in objIdentityData, so the device's own timeout ends first. For example, "30"
                // sends 28 and sets Timeout to 30. A null, empty or non-numeric value is sent
                // unchanged, and the configured timeout is used instead.
                if (int.TryParse(objShowListRequest.ShowListRequest.ScreenTimeOut, out intTimout))
                {
                    objShowListRequest.ShowListRequest.ScreenTimeOut = Convert.ToString(intTimout - 2);
                    objIdentityData.Timeout = intTimout;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("ShowListRequest");
                }

                objIdentityData.POSID = objShowListRequest.ShowListRequest.POSID;
                objIdentityData.APPID = objShowListRequest.ShowListRequest.APPID;
                objIdentityData.CCTID = objShowListRequest.ShowListRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;

                return objShowListRequest;
            }
            catch (Exception ex)
            {
                // Any exception, including a wrong request type in the cast, becomes INVALID
                // REQUEST with code 40007 and a null result.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for ShowListRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Maps to the XML element ListData; it needs a different class name because ListData is
    /// already declared in this namespace for SignatureRequest.
    /// </summary>
    [XmlRoot(ElementName = "ListData")]
    public class ListData1
    {
        /// <summary>
        /// Paragraphs appear as repeated Paragraph elements, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "Paragraph")]
        public List<string> Paragraph { get; set; }
    }

    [XmlRoot(ElementName = "OptionsMsg")]
    public class OptionsMsg
    {
        /// <summary>
        /// Option lines appear as repeated LineItem elements, each holding one OptionsValue.
        /// </summary>
        [XmlElement(ElementName = "LineItem")]
        public List<LineItem> LineItem { get; set; }
    }

    [XmlRoot(ElementName = "LineItem")]
    public class LineItem
    {
        [XmlElement(ElementName = "OptionsValue")]
        public string OptionsValue { get; set; }
    }

    public class ShowListJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("ShowListRequest")]
        public ShowListRequest ShowListRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
