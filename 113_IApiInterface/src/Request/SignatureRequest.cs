/*
 * Prepares a signature capture request. BuildRequest wraps the incoming SignatureRequest as the
 * JSON body, normalises its language indicator, and fills objIdentityData with the identity fields
 * and the configured timeout. ButtonMsg and ListData carry button captions and display paragraphs,
 * and the constructor creates them so a new request starts with empty rather than null values.
 */
using System;
using System.Collections.Generic;
using IApiInterface.Response;
using UtilityManager;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "SignatureRequest")]
    public class SignatureRequest : RequestBase
    {
        /// <summary>
        /// A deserializer that calls this constructor starts from these objects, so input that
        /// omits ButtonMsg or ListData leaves them empty rather than null.
        /// </summary>
        public SignatureRequest()
        {
            ButtonMsg = new ButtonMsg();
            ListData = new ListData();
            ListData.Paragraph = new List<string>();
        }
        //16.1.1
        public string TransactionIdentifier { get; set; }
        //16.1.2
        public string SignUploadFlag { get; set; }
        //16.1.4
        public string SignatureData { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public string SignatureType { get; set; }
        //16.1.5
        public string HeaderLine { get; set; }
        public ButtonMsg ButtonMsg { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public ListData ListData { get; set; }
        //16.1.6
        public string CustomDisplay1 { get; set; }
        //16.1.7
        public string CustomDisplay2 { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string ECAFlag { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                SignatureJsonRequest objSignatureRequest = new SignatureJsonRequest
                {
                    SignatureRequest = (SignatureRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() }
                };

                // The indicator is replaced by whatever AesdkMethod.SetLanguageIndicator returns;
                // the change is visible to the caller because the wrapper holds the same request
                // object.
                objSignatureRequest.SignatureRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objSignatureRequest.SignatureRequest.LanguageIndicator);

                objIdentityData.POSID = objSignatureRequest.SignatureRequest.POSID;
                objIdentityData.APPID = objSignatureRequest.SignatureRequest.APPID;
                objIdentityData.CCTID = objSignatureRequest.SignatureRequest.CCTID;
                // Unlike the list and screen requests, no timeout is read from the request; the
                // configured value is always used.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("SignatureRequest");
                objIdentityData.ThreadID = intThreadID;

                return objSignatureRequest;
            }
            catch (Exception ex)
            {
                // Any exception, including a wrong request type in the cast, becomes INVALID
                // REQUEST with code 40007 and a null result.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for SignatureRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    [XmlRoot(ElementName = "ButtonMsg")]
    public class ButtonMsg
    {
        [AdsdkSpec(Version = "6.113")]
        public string ButtonSizeFlag { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public string Button1Text { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public string Button2Text { get; set; }
        [AdsdkSpec(Version = "6.113")]
        public string Button3Text { get; set; }
        [AdsdkSpec(Version = "6.125")]
        public string Button4Text { get; set; }
    }

    /// <summary>
    /// Paragraph strings appear as repeated Paragraph elements, with no wrapping list element.
    /// </summary>
    [XmlRoot(ElementName = "ListData")]
    public class ListData
    {
        [AdsdkSpec(Version = "6.113")]
        [XmlElement(ElementName = "Paragraph")]
        public List<string> Paragraph { get; set; }
    }

    public class SignatureJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("SignatureRequest")]
        public SignatureRequest SignatureRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
