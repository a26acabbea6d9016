/*
 * Turns the device's reply to a WIC card request into the object returned to the POS, and supplies
 * a fixed reply for training mode. BuildResponse deserialises the JSON envelope only when the
 * return code is "1", using a resolver built from the AdsdkSpecVersion stored in IdentityData. Any
 * other code produces a bare response that echoes the identity fields with that code and text.
 * Prescription data nests PrescriptionData, then PrescriptionItems, then a list of
 * PrescriptionItem. Each level carries JsonProperty names for the JSON form and XmlElement names
 * for the XML form.
 */
#region NameSpaceReferences
using WICCardRequest = IApiInterface.Request.WICCardRequest;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;
#endregion
namespace IApiInterface.Response
{
    /// <summary>
    /// The properties tagged with AdsdkSpec versions, SessionId and WICResult, are the ones a
    /// version-aware resolver can include or drop.
    /// </summary>
    [XmlRoot(ElementName = "WICCardResponse")]
    public class WICCardResponse : ResponseBase
    {
        #region Public Members

        /// <summary>
        /// ProcessorResponseCode 
        /// </summary>
        public string ProcessorResponseCode { get; set; }

        /// <summary>
        /// CardToken 
        /// </summary>
        public string CardToken { get; set; }

        /// <summary>
        /// StateIdentifier 
        /// </summary>
        public string StateIdentifier { get; set; }

        /// <summary>
        /// BenefitBeginningDate 
        /// </summary>
        public string BenefitBeginningDate { get; set; }

        /// <summary>
        /// BenefitExpiryDate 
        /// </summary>
        public string BenefitExpiryDate { get; set; }

        /// <summary>
        /// IssuerEntity 
        /// </summary>
        public string IssuerEntity { get; set; }

        /// <summary>
        /// ICCData 
        /// </summary>
        public string ICCData { get; set; }

        /// <summary>
        /// LanguageIndicator 
        /// </summary>
        public string LanguageIndicator { get; set; }

        /// <summary>
        /// Prescription Data
        /// </summary>
        [XmlElement(ElementName = "PrescriptionData")]
        public PrescriptionData PrescriptionData { get; set; }

        /// <summary>
        /// SessionId
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// WICResult
        /// </summary>
        [AdsdkSpec(Version = "6.130")]
        public string WICResult { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Build final response object to send to POS.
        /// </summary>
        /// <param name="objIdentity">Return object which is returned from host</param>
        /// <param name="intThreadId">local intThreadId</param>
        /// <param name="strReturnCode">Return code from host</param>
        /// <param name="strResponse">Return result from PED DLL</param>
        /// <returns>Response object to be send to POS</returns>
        public override object BuildResponse(IdentityData objIdentity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                // "1" is the only code that leads to parsing; any other code is passed through, so
                // "40005" with some text becomes ResponseCode "40005" with that text as
                // ResponseText.
                if (strReturnCode == "1")
                {
                    // objIdentity is dereferenced without ?. here, so a null identity throws and
                    // ends in the catch's generic response.
                    var json = JsonConvert.DeserializeObject<WICCardJsonResponse>(strResponse, new JsonSerializerSettings
                    {
                        ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdentity.AdsdkSpecVersion, false)
                    });
                    // A reply with no "WICCardResponse" key returns null here, while a JSON
                    // literal null makes json null and throws into the catch.
                    return json.WICCardResponse;
                }
                else
                {
                    // The ?. operators let a null objIdentity still produce a response with null
                    // identity fields.
                    return new WICCardResponse()
                    {
                        POSID = objIdentity?.POSID,
                        APPID = objIdentity?.APPID,
                        CCTID = objIdentity?.CCTID,
                        ResponseCode = strReturnCode,
                        ResponseText = strResponse
                    };
                }
            }
            catch (Exception exp)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building WICCardResponse: " + exp.Message.ToString());
                // Parse failures become a fixed 40005 "Invalid PED Response" built by ApiHelper
                // and carry no identity fields.
                return ApiHelper.BuildGenericResponseObject("WICCardResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// To build the response text form device to Pos 
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // There is no try here, so a wrong request type throws InvalidCastException out to the
            // caller.
            WICCardRequest request = (WICCardRequest)objRequest;

            // The canned reply approves with "00000" and copies only the identity fields from the
            // request; every other field is empty or fixed.
            return new WICCardResponse()
            {
                //For Json
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                SessionId = string.Empty,
                WICResult = string.Empty,

                //For Xml
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode",
                LanguageIndicator = "00",
                ProcessorResponseCode = string.Empty,
                CardToken = string.Empty,
                PrescriptionData = new PrescriptionData()
                {
                    PrescriptionDataCount = "2",
                    DisplayOnly = string.Empty,
                    PrescriptionItems = new PrescriptionItems()
                    {
                        PrescriptionItem = new List<PrescriptionItem>()
                        {
                            new PrescriptionItem()
                            {
                                // The two items are identical, and PrescriptionDataCount "2" is
                                // kept as a string that matches the list length.
                                Category = "000",
                                SubCategory = string.Empty,
                                Quantity = "10"
                            },
                            new PrescriptionItem()
                            {
                                Category = "000",
                                SubCategory = string.Empty,
                                Quantity = "10"
                            }
                        }
                    }
                },
                StateIdentifier = string.Empty,
                BenefitBeginningDate = string.Empty,
                IssuerEntity = string.Empty,
                ICCData = string.Empty,
                BenefitExpiryDate = string.Empty
            };
        }
        #endregion
    }

    #region PrescriptionData
    /// <summary>
    /// DisplayOnly has no JsonProperty, so in JSON it uses its C# name, while the other two use the
    /// dotted keys.
    /// </summary>
    [XmlRoot(ElementName = "PrescriptionData")]
    public class PrescriptionData
    {
        /// <summary>
        /// PrescriptionData count
        /// </summary>
        [JsonProperty("300.57.1")]
        [XmlElement(ElementName = "PrescriptionDataCount")]
        public string PrescriptionDataCount { get; set; }

        /// <summary>
        /// PrescriptionItems list
        /// </summary>
        [JsonProperty("300.57.2")]
        [XmlElement(ElementName = "PrescriptionItems")]
        public PrescriptionItems PrescriptionItems { get; set; }

        /// <summary>
        /// DisplayOnly
        /// </summary>
        [XmlElement(ElementName = "DisplayOnly")]
        public string DisplayOnly { get; set; }
    }

    /// <summary>
    /// ItemNumber, AvailableUnits and UnitofMeasure have no JsonProperty, so in JSON they appear
    /// under their C# names.
    /// </summary>
    [XmlRoot(ElementName = "PrescriptionItem")]
    public class PrescriptionItem
    {
        /// <summary>
        /// ItemNumber
        /// </summary>       
        [XmlElement(ElementName = "ItemNumber")]
        public string ItemNumber { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        [JsonProperty("300.57.2.1.2")]
        [XmlElement(ElementName = "Category")]
        public string Category { get; set; }

        /// <summary>
        /// SubCategory
        /// </summary>
        [JsonProperty("300.57.2.1.3")]
        [XmlElement(ElementName = "SubCategory")]
        public string SubCategory { get; set; }

        /// <summary>
        /// AvailableUnits
        /// </summary>
        [XmlElement(ElementName = "AvailableUnits")]
        public string AvailableUnits { get; set; }

        /// <summary>
        /// UnitofMeasure
        /// </summary>
        [XmlElement(ElementName = "UnitofMeasure")]
        public string UnitofMeasure { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        [JsonProperty("300.57.2.1.4")]
        [XmlElement(ElementName = "Quantity")]
        public string Quantity { get; set; }
    }

    /// <summary>
    /// XmlElement on a list makes XmlSerializer write each item as a repeated PrescriptionItem
    /// element directly inside PrescriptionItems, with no extra wrapper.
    /// </summary>
    [XmlRoot(ElementName = "PrescriptionItems")]
    public class PrescriptionItems
    {
        /// <summary>
        /// prescription item object
        /// </summary>
        [JsonProperty("300.57.2.1")]
        [XmlElement(ElementName = "PrescriptionItem")]
        public List<PrescriptionItem> PrescriptionItem { get; set; }
    }
    #endregion

    #region Json
    /// <summary>
    /// This is the shape parsed in BuildResponse: the response sits under "WICCardResponse", and
    /// "AdditionalInfo" is read but not used there.
    /// </summary>
    public class WICCardJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("WICCardResponse")]
        public WICCardResponse WICCardResponse { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
    #endregion
}
