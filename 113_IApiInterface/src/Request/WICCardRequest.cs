/*
 * Models a WIC card request, its prescription and block data, and its JSON envelope. BuildRequest
 * takes the same path as the upload request. It wraps the request in WICCardJsonRequest, adds the
 * thread ID, settles the timeout from ScreenTimeOut and copies POSID, APPID and CCTID into
 * IdentityData. The prescription classes only give the nested XML its element names.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityManager;
using static IApiInterface.Request.BeltetraJsonRequestBase;

namespace IApiInterface.Request
{
    #region WICCardData

    [XmlRoot(ElementName = "WICCardRequest")]
    public class WICCardRequest : RequestBase
    {
        public string Header { get; set; }
        public string MessageLine1 { get; set; }
        public string MessageLine2 { get; set; }
        public string WICTransType { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
        /// <summary>
        /// LangIndicator and LanguageIndicator both exist. BuildRequest passes only
        /// LanguageIndicator through SetLanguageIndicator and leaves this one untouched.
        /// </summary>
        public string LangIndicator { get; set; }
        public PrescriptionData PrescriptionData { get; set; }
        public BlockWICTrans BlockWICTrans { get; set; }
        public string ScreenTimeOut { get; set; }
        /// <summary>
        /// DisplayOnly appears both here and inside PrescriptionData, and the two hold separate
        /// values.
        /// </summary>
        public string DisplayOnly { get; set; }
        [AdsdkSpec(Version = "6.127")]
        public string HotCardListDate { get; set; }
        [AdsdkSpec(Version = "6.127")]
        public string HotCardListTime { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                WICCardJsonRequest objWICCardJsonRequest = new WICCardJsonRequest();
                // The wrapper holds the caller's object itself, so the language and screen timeout
                // changes below also show on objRequest.
                objWICCardJsonRequest.WICCardRequest = (WICCardRequest)objRequest;
                // If objRequest is not a WICCardRequest, the cast above throws; if it is null,
                // this line throws. Either way the catch returns code 40007.
                objWICCardJsonRequest.WICCardRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objWICCardJsonRequest.WICCardRequest.LanguageIndicator);
                objWICCardJsonRequest.AdditionalInfo = new AdditionalInfo()
                {
                    ThreadID = intThreadID.ToString()
                };
                int sessionTimeOut;
                // Example: a ScreenTimeOut of "60" is sent as "58" and the identity timeout is 60.
                // If the value cannot be parsed, ScreenTimeOut is sent unchanged and the timeout
                // comes from configuration for WICCardRequest.
                if(int.TryParse(objWICCardJsonRequest.WICCardRequest.ScreenTimeOut, out sessionTimeOut))
                {
                    objWICCardJsonRequest.WICCardRequest.ScreenTimeOut = Convert.ToString((sessionTimeOut - 2));
                    objIdentityData.Timeout = sessionTimeOut;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("WICCardRequest");
                }
                objIdentityData.POSID = objWICCardJsonRequest.WICCardRequest.POSID;
                objIdentityData.APPID = objWICCardJsonRequest.WICCardRequest.APPID;
                objIdentityData.CCTID = objWICCardJsonRequest.WICCardRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;
                return objWICCardJsonRequest;
            }
            catch (Exception ex)
            {
                // On failure, the caller gets null plus the code, the text and a flag to answer
                // the POS directly.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for WICCardRequest: " + ex.Message.ToString());
                return null;
            }
        }

    }

    [XmlRoot(ElementName = "BlockWICTrans")]
    public class BlockWICTrans
    {
        public string State { get; set; }
        public string BlockReason { get; set; }
    }

    [XmlRoot(ElementName = "PrescriptionData")]
    public class PrescriptionData
    {
        [XmlElement(ElementName = "PrescriptionDataCount")]
        public string PrescriptionDataCount { get; set; }

        [XmlElement(ElementName = "PrescriptionItems")]
        public PrescriptionItems PrescriptionItems { get; set; }

        [XmlElement(ElementName = "DisplayOnly")]
        public string DisplayOnly { get; set; }
    }

    [XmlRoot(ElementName = "PrescriptionItems")]
    public class PrescriptionItems
    {

        /// <summary>
        /// No constructor creates this list, so unlike Level3Products it stays null until set. Each
        /// item becomes a repeated PrescriptionItem element.
        /// </summary>
        [XmlElement(ElementName = "PrescriptionItem")]
        public List<PrescriptionItem> PrescriptionItem { get; set; }
    }

    [XmlRoot(ElementName = "PrescriptionItem")]
    public class PrescriptionItem
    {
        [XmlElement(ElementName = "ItemNumber")]
        public string ItemNumber { get; set; }

        [XmlElement(ElementName = "Category")]
        public string Category { get; set; }

        [XmlElement(ElementName = "SubCategory")]
        public string SubCategory { get; set; }

        [XmlElement(ElementName = "AvailableUnits")]
        public string AvailableUnits { get; set; }

        [XmlElement(ElementName = "UnitofMeasure")]
        public string UnitofMeasure { get; set; }

        [XmlElement(ElementName = "Quantity")]
        public string Quantity { get; set; }

    }

    #endregion

    /// <summary>
    /// Newtonsoft writes this envelope as a WICCardRequest member and an AdditionalInfo member
    /// carrying the thread ID.
    /// </summary>
    public class WICCardJsonRequest :BeltetraJsonRequestBase
    {

            [JsonProperty("WICCardRequest")]
            public WICCardRequest WICCardRequest { get; set; }

            [JsonProperty("AdditionalInfo")]
            public AdditionalInfo AdditionalInfo { get; set; }
     }


}
