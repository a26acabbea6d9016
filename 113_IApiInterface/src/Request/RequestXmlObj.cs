/*
 * Request classes that carry XmlRoot element names for XML mapping and, through BuildRequest, wrap
 * themselves in a JSON envelope for forwarding. Each request class is paired with a *JsonRequest
 * class that holds the request itself plus an AdditionalInfo carrying the thread id as a string.
 * Each BuildRequest casts the incoming object, places it in its wrapper, adjusts a few fields in
 * place, and fills the caller's IdentityData with POSID, APPID, CCTID, a timeout and the thread
 * id. Any exception is caught and turned into response code 40007 "INVALID REQUEST", with
 * isSendResponseToPos set and a null return, so callers must test for null before using the
 * wrapper. Helper types model the card BIN request's sub-elements and a key/value tag list that
 * BuildRequest turns into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    #region DeviceDataRequest

    /// <summary>
    /// XmlRoot pins the element name to "DeviceDataRequest". The same string is used below as the
    /// key for the timeout lookup.
    /// </summary>
    [XmlRoot(ElementName = "DeviceDataRequest")]
    public class DeviceDataRequest : RequestBase
    {
        /// <summary>
        /// BuildRequest does not read these fields. They reach the JSON envelope exactly as they
        /// were set, and DataLength is not compared with OperationData.
        /// </summary>
        public string SessionId { get; set; }

        public string OperationType { get; set; }

        public string Operation { get; set; }

        public string DataType { get; set; }

        public string DataLength { get; set; }

        public string OperationData { get; set; }

        /// <summary>
        /// On success, the three response outputs are left untouched and only objIdentityData is
        /// written. On failure, the outputs are set and null is returned. The return type is
        /// object, so the caller must know which wrapper type to expect.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
               ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                // The cast does not copy: the wrapper holds the same instance the caller passed
                // in, so any later edit is visible through objRequest. If objRequest is some other
                // type, the InvalidCastException goes to the catch. If it is null, the cast yields
                // null and the POSID read below throws instead.
                DeviceDataJsonRequest deviceDataJsonRequest = new DeviceDataJsonRequest()
                {
                    DeviceDataRequest = (DeviceDataRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                // POSID, APPID and CCTID come from RequestBase and are copied straight from the
                // request. These identity fields, not the wrapper, are what the caller receives in
                // objIdentityData.
                objIdentityData.POSID = deviceDataJsonRequest.DeviceDataRequest.POSID;
                objIdentityData.APPID = deviceDataJsonRequest.DeviceDataRequest.APPID;
                objIdentityData.CCTID = deviceDataJsonRequest.DeviceDataRequest.CCTID;
                // The timeout comes from a lookup keyed by the request's element name, not from
                // any field in the message.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("DeviceDataRequest");
                objIdentityData.ThreadID = intThreadID;

                return deviceDataJsonRequest;
            }
            catch (Exception ex)
            {
                // Failure path. Any identity fields written before the exception keep their
                // values, so objIdentityData may come back partly filled.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for DeviceDataRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// JSON envelope for DeviceDataRequest. JsonProperty fixes the wire names, so renaming the C#
    /// properties does not change the output.
    /// </summary>
    public class DeviceDataJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "DeviceDataRequest")]
        public DeviceDataRequest DeviceDataRequest { get; set; }

        /// <summary>
        /// AdditionalInfo is the type nested in BeltetraJsonRequestBase. BuildRequest fills only
        /// its ThreadID, using intThreadID.ToString().
        /// </summary>
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
    #endregion

    #region DeviceOperationRequest

    /// <summary>
    /// Same shape as DeviceDataRequest without the DataLength and OperationData fields. Its
    /// BuildRequest changes no request field.
    /// </summary>
    [XmlRoot(ElementName = "DeviceOperationRequest")]
    public class DeviceOperationRequest : RequestBase
    {
        public string SessionId { get; set; }

        public string OperationType { get; set; }

        public string Operation { get; set; }

        public string DataType { get; set; }

        /// <summary>
        /// Follows the common pattern. The cast, the identity copy and the timeout key
        /// "DeviceOperationRequest" are all tied to this class.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
               ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                DeviceOperationJsonRequest deviceOperationJsonRequest = new DeviceOperationJsonRequest()
                {
                    DeviceOperationRequest = (DeviceOperationRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                objIdentityData.POSID = deviceOperationJsonRequest.DeviceOperationRequest.POSID;
                objIdentityData.APPID = deviceOperationJsonRequest.DeviceOperationRequest.APPID;
                objIdentityData.CCTID = deviceOperationJsonRequest.DeviceOperationRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("DeviceOperationRequest");
                objIdentityData.ThreadID = intThreadID;

                return deviceOperationJsonRequest;
            }
            catch (Exception ex)
            {
                // Same failure contract as the other requests: the POS is sent code 40007 with
                // text "INVALID REQUEST", and null is returned.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for DeviceOperationRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope whose JSON property name matches the request's XmlRoot name.
    /// </summary>
    public class DeviceOperationJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "DeviceOperationRequest")]
        public DeviceOperationRequest DeviceOperationRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region GetOLTransDetailsRequest

    /// <summary>
    /// Declares no fields of its own, so only the members inherited from RequestBase travel inside
    /// the envelope.
    /// </summary>
    [XmlRoot(ElementName = "GetOLTransDetailsRequest")]
    public class GetOLTransDetailsRequest : RequestBase
    {
        /// <summary>
        /// Changes nothing in the request. It wraps it, copies identity and uses the timeout keyed
        /// "GetOLTransDetailsRequest".
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
          ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetOLTransDetailsJsonRequest getOLTransDetailsJsonRequest = new GetOLTransDetailsJsonRequest()
                {
                    GetOLTransDetailsRequest = (GetOLTransDetailsRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                objIdentityData.POSID = getOLTransDetailsJsonRequest.GetOLTransDetailsRequest.POSID;
                objIdentityData.APPID = getOLTransDetailsJsonRequest.GetOLTransDetailsRequest.APPID;
                objIdentityData.CCTID = getOLTransDetailsJsonRequest.GetOLTransDetailsRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetOLTransDetailsRequest");
                objIdentityData.ThreadID = intThreadID;

                return getOLTransDetailsJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetOLTransDetailsJsonRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope pairing GetOLTransDetailsRequest with AdditionalInfo.
    /// </summary>
    public class GetOLTransDetailsJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "GetOLTransDetailsRequest")]
        public GetOLTransDetailsRequest GetOLTransDetailsRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region InitiateBeltetraLogUploadRequest

    /// <summary>
    /// Has no XmlRoot attribute, so XmlSerializer uses the class name itself as the root element
    /// name.
    /// </summary>
    public class InitiateBeltetraLogUploadRequest : RequestBase
    {
        /// <summary>
        /// Marked with AdsdkSpec Version "6.128", the same tag every SessionId in this file
        /// carries.
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Standard wrap-and-identify step. The timeout key is the class name
        /// "InitiateBeltetraLogUploadRequest".
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
                 ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                InitiateBeltetraLogUploadJsonRequest initiateBeltetraLogUploadJsonRequest = new InitiateBeltetraLogUploadJsonRequest()
                {
                    InitiateBeltetraLogUploadRequest = (InitiateBeltetraLogUploadRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                objIdentityData.POSID = initiateBeltetraLogUploadJsonRequest.InitiateBeltetraLogUploadRequest.POSID;
                objIdentityData.APPID = initiateBeltetraLogUploadJsonRequest.InitiateBeltetraLogUploadRequest.APPID;
                objIdentityData.CCTID = initiateBeltetraLogUploadJsonRequest.InitiateBeltetraLogUploadRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("InitiateBeltetraLogUploadRequest");
                objIdentityData.ThreadID = intThreadID;

                return initiateBeltetraLogUploadJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for InitiateBeltetraLogUploadRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope for the log upload request, with the same two-property layout as the others.
    /// </summary>
    public class InitiateBeltetraLogUploadJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "InitiateBeltetraLogUploadRequest")]
        public InitiateBeltetraLogUploadRequest InitiateBeltetraLogUploadRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region CloseTransactionRequest

    /// <summary>
    /// Has no XmlRoot, so the class name is the root element. The nested ECOMMInfo uses the
    /// three-field ECOMMInfo1 shape.
    /// </summary>
    public class CloseTransactionRequest : RequestBase
    {
        public string CloseReasonCode { get; set; }

        public string OrigGaldeNoTicketNum { get; set; }

        [AdsdkSpec(Version = "6.117")]
        public string OrigTransactionIdentifier { get; set; }

        [AdsdkSpec(Version = "6.127")]
        public string EndWIC { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string ProcessingMode { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        public string InvoiceNumber { get; set; }

        public string TransactionDate { get; set; }

        public string TransactionTime { get; set; }

        /// <summary>
        /// Typed as ECOMMInfo1. As a member, its XML element name comes from this property name,
        /// not from ECOMMInfo1's XmlRoot.
        /// </summary>
        public ECOMMInfo1 ECOMMInfo { get; set; }

        [AdsdkSpec(Version = "6.138")]
        public string BackgroundImage { get; set; }

        [AdsdkSpec(Version = "6.137")]
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// Besides the common steps, this rewrites LanguageIndicator on the request object before
        /// the identity copy.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
                   ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                CloseTransactionJsonRequest closeTransactionJsonRequest = new CloseTransactionJsonRequest()
                {
                    CloseTransactionRequest = (CloseTransactionRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                // Replaces LanguageIndicator on the caller's instance with whatever
                // SetLanguageIndicator returns. This runs before any identity field is set, so a
                // throw here leaves objIdentityData untouched.
                closeTransactionJsonRequest.CloseTransactionRequest.LanguageIndicator =
                    AesdkMethod.SetLanguageIndicator(closeTransactionJsonRequest.CloseTransactionRequest.LanguageIndicator);

                // Identity is copied after the language change. That order does not matter to the
                // copied values, because they come from different fields.
                objIdentityData.POSID = closeTransactionJsonRequest.CloseTransactionRequest.POSID;
                objIdentityData.APPID = closeTransactionJsonRequest.CloseTransactionRequest.APPID;
                objIdentityData.CCTID = closeTransactionJsonRequest.CloseTransactionRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("CloseTransactionRequest");
                objIdentityData.ThreadID = intThreadID;

                return closeTransactionJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for CloseTransactionRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope for CloseTransactionRequest. It is serialized with the language indicator already
    /// rewritten.
    /// </summary>
    public class CloseTransactionJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "CloseTransactionRequest")]
        public CloseTransactionRequest CloseTransactionRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    /// <summary>
    /// Shares the XmlRoot name "ECOMMInfo" with ECOMMInfo2. The two classes are different shapes of
    /// the same element, used by different requests.
    /// </summary>
    [XmlRoot(ElementName = "ECOMMInfo")]
    public class ECOMMInfo1
    {
        public string MerchantIdentifier { get; set; }

        public string StoreID { get; set; }

        public string TerminalID { get; set; }
    }

    #endregion

    #region EmailOptionRequest

    /// <summary>
    /// Carries display prompts and a TimeOut. BuildRequest uses the TimeOut both for the forwarded
    /// value and for the caller's wait.
    /// </summary>
    [XmlRoot(ElementName = "EmailOptionRequest")]
    public class EmailOptionRequest : RequestBase
    {
        public string Header { get; set; }

        /// <summary>
        /// Kept as a string so that a missing or non-numeric value can reach BuildRequest, which
        /// falls back to the configured timeout.
        /// </summary>
        public string TimeOut { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string MessagePosition { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string MessageLine1 { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string MessageLine2 { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string ButtonText1 { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string ButtonText2 { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string ButtonText3 { get; set; }

        [AdsdkSpec(Version = "6.124")]
        public string ButtonText4 { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        [AdsdkSpec(Version = "6.138")]
        public string BackgroundImage { get; set; }

        [AdsdkSpec(Version = "6.138")]
        public string MessageLine3 { get; set; }

        /// <summary>
        /// Handles the language indicator, then picks the timeout from the message when TimeOut
        /// parses, otherwise from configuration.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
                  ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                EmailOptionJsonRequest emailOptionJsonRequest = new EmailOptionJsonRequest()
                {
                    EmailOptionRequest = (EmailOptionRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                // Rewrites the language indicator in place, as CloseTransactionRequest does,
                // before the timeout handling.
                emailOptionJsonRequest.EmailOptionRequest.LanguageIndicator = 
                    AesdkMethod.SetLanguageIndicator(emailOptionJsonRequest.EmailOptionRequest.LanguageIndicator);

                // tmrVal is read only when TryParse succeeds.
                int tmrVal;
                // Example: TimeOut "30" is forwarded as "29" while Timeout holds 30, so the
                // forwarded value is always one below the stored one. "0" becomes "-1" with
                // Timeout 0. A null, empty, non-numeric or out-of-range value such as "abc" or
                // "99999999999" fails TryParse. In that case TimeOut stays as received and the
                // configured value is used.
                if (int.TryParse(emailOptionJsonRequest.EmailOptionRequest.TimeOut, out tmrVal))
                {
                    emailOptionJsonRequest.EmailOptionRequest.TimeOut = System.Convert.ToString(tmrVal - 1);
                    objIdentityData.Timeout = tmrVal;
                }
                else
                {
                    // Fallback path, keyed by "EmailOptionRequest", matching the XmlRoot name.
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("EmailOptionRequest");
                }

                // Here the identity copy comes after the timeout is set, unlike the fixed-timeout
                // requests. The resulting objIdentityData is the same either way.
                objIdentityData.POSID = emailOptionJsonRequest.EmailOptionRequest.POSID;
                objIdentityData.APPID = emailOptionJsonRequest.EmailOptionRequest.APPID;
                objIdentityData.CCTID = emailOptionJsonRequest.EmailOptionRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;

                return emailOptionJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for EmailOptionRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope for EmailOptionRequest. It carries the decremented TimeOut string.
    /// </summary>
    public class EmailOptionJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "EmailOptionRequest")]
        public EmailOptionRequest EmailOptionRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region FloorLimitOverrideRequest

    /// <summary>
    /// Limit and count values stay strings. BuildRequest neither parses nor range-checks them.
    /// </summary>
    [XmlRoot(ElementName = "FloorLimitOverrideRequest")]
    public class FloorLimitOverrideRequest : RequestBase
    {
        public string OfflineTransAmountLimit { get; set; }

        public string OfflinePLCCTransAmountLimit { get; set; }

        public string OfflineTransCountLimit { get; set; }

        public string GaldeNoTicketNum { get; set; }

        public string OverrideFlag { get; set; }

        public string ActionCode { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Standard wrapper build with the timeout keyed "FloorLimitOverrideRequest". No request
        /// field is altered.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
               ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                FloorLimitOverrideJsonRequest floorLimitOverrideJsonRequest = new FloorLimitOverrideJsonRequest()
                {
                    FloorLimitOverrideRequest = (FloorLimitOverrideRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                objIdentityData.POSID = floorLimitOverrideJsonRequest.FloorLimitOverrideRequest.POSID;
                objIdentityData.APPID = floorLimitOverrideJsonRequest.FloorLimitOverrideRequest.APPID;
                objIdentityData.CCTID = floorLimitOverrideJsonRequest.FloorLimitOverrideRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("FloorLimitOverrideRequest");
                objIdentityData.ThreadID = intThreadID;

                return floorLimitOverrideJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for FloorLimitOverrideRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope for the floor limit override request.
    /// </summary>
    public class FloorLimitOverrideJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "FloorLimitOverrideRequest")]
        public FloorLimitOverrideRequest FloorLimitOverrideRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region GetAccountLookupRequest

    /// <summary>
    /// Lookup request whose TimeOut is handled the same way as EmailOptionRequest's: decremented
    /// when numeric, replaced by configuration otherwise.
    /// </summary>
    [XmlRoot(ElementName = "GetAccountLookupRequest")]
    public class GetAccountLookupRequest : RequestBase
    {
        public string Header { get; set; }

        public string MessageLine1 { get; set; }

        public string MessageLine2 { get; set; }

        public string LookUpFlag { get; set; }

        public string LookupType { get; set; }

        public string TokenValidateFlag { get; set; }

        public string LookupPhone { get; set; }

        public string LookupZIP { get; set; }

        public string LookupSSN { get; set; }

        public string LookupAccount { get; set; }

        public string ShowResponse { get; set; }

        public string TransactionDate { get; set; }

        public string TransactionTime { get; set; }

        /// <summary>
        /// String timeout read by BuildRequest. A value like "45" is forwarded as "44", with 45
        /// kept for the caller.
        /// </summary>
        public string TimeOut { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        [AdsdkSpec(Version = "6.139")]
        public string SubCardType { get; set; }

        [AdsdkSpec(Version = "6.139")]
        public string IDData { get; set; }

        [AdsdkSpec(Version = "6.139")]
        public string DateOfBirth { get; set; }

        [AdsdkSpec(Version = "6.140")]
        public string SubTransType { get; set; }

        [AdsdkSpec(Version = "6.140")]
        public string OrigTransactionIdentifier { get; set; }

        /// <summary>
        /// Applies the language rewrite and the parse-or-default timeout, then copies identity.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
               ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetAccountLookupJsonRequest getAccountLookupJsonRequest = new GetAccountLookupJsonRequest()
                {
                    GetAccountLookupRequest = (GetAccountLookupRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                getAccountLookupJsonRequest.GetAccountLookupRequest.LanguageIndicator =
                    AesdkMethod.SetLanguageIndicator(getAccountLookupJsonRequest.GetAccountLookupRequest.LanguageIndicator);

                // Same rule as EmailOptionRequest: the parsed n goes to objIdentityData.Timeout
                // and n-1 is written back into TimeOut. When parsing fails, the timeout comes from
                // the "GetAccountLookupRequest" entry.
                int tmrVal;
                if (int.TryParse(getAccountLookupJsonRequest.GetAccountLookupRequest.TimeOut, out tmrVal))
                {
                    getAccountLookupJsonRequest.GetAccountLookupRequest.TimeOut = System.Convert.ToString(tmrVal - 1);
                    objIdentityData.Timeout = tmrVal;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetAccountLookupRequest");
                }

                objIdentityData.POSID = getAccountLookupJsonRequest.GetAccountLookupRequest.POSID;
                objIdentityData.APPID = getAccountLookupJsonRequest.GetAccountLookupRequest.APPID;
                objIdentityData.CCTID = getAccountLookupJsonRequest.GetAccountLookupRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;

                return getAccountLookupJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetAccountLookupRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// Envelope for GetAccountLookupRequest.
    /// </summary>
    public class GetAccountLookupJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "GetAccountLookupRequest")]
        public GetAccountLookupRequest GetAccountLookupRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    #endregion

    #region GetCardBin

    /// <summary>
    /// The richest request here: nested card, ECOMM, loyalty and tag data. Its BuildRequest is the
    /// only one that normalizes nested objects before wrapping.
    /// </summary>
    [XmlRoot(ElementName = "GetCardBINRequest")]
    public class GetCardBINRequest : RequestBase
    {
        public string LookUpFlag { get; set; }

        public string AllowKeyedEntry { get; set; }

        public string EntrySource { get; set; }

        public string CardNumber { get; set; }

        public string KI { get; set; }

        public string KIType { get; set; }

        public string TenderAmount { get; set; }

        public string ProcessingMode { get; set; }

        public string AllowManualFallback { get; set; }

        public string PromptConfirmFlag { get; set; }

        public string HeaderMessage { get; set; }

        /// <summary>
        /// May arrive absent. BuildRequest then replaces it with an empty instance.
        /// </summary>
        public CustomerInfoValidation CustomerInfoValidation { get; set; }

        public ECOMMInfo2 ECOMMInfo { get; set; }

        public CardDataInfo1 CardDataInfo { get; set; }

        [AdsdkSpec(Version = "6.12")]
        public LoyaltyPassData LoyaltyPassData { get; set; }

        [AdsdkSpec(Version = "6.116")]
        public string CRMToken { get; set; }

        /// <summary>
        /// BuildRequest clears this to an empty string when the request's spec version ranks above
        /// "6.12".
        /// </summary>
        [AdsdkSpec(Version = "6.12")]
        public string CashBackAmount { get; set; }

        [AdsdkSpec(Version = "6.121")]
        public string CashBackFlag { get; set; }

        [AdsdkSpec(Version = "6.126")]
        public string FeedbackFlag { get; set; }

        [AdsdkSpec(Version = "6.126")]
        public string CVVFlag { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string TransactionType { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string CardType { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }

        /// <summary>
        /// Filled from XML as a Tags list. BuildRequest moves the pairs into DictTags and then
        /// drops the list.
        /// </summary>
        public AdditionalTags AdditionalTags { get; set; }

        [AdsdkSpec(Version = "6.132")]
        public string ProcessorResponseCode { get; set; }

        [AdsdkSpec(Version = "6.132")]
        public string ProcessorResponseText { get; set; }

        [AdsdkSpec(Version = "6.137")]
        public string PromptForFleetValues { get; set; }

        [AdsdkSpec(Version = "6.141")]
        public string ProcessorFailoverIndicator { get; set; }

        [AdsdkSpec(Version = "6.143")]
        public string BinRangeIdentifier { get; set; }

        [AdsdkSpec(Version = "6.144")]
        public string PinPromptIndicator { get; set; }


        /// <summary>
        /// Steps run in this order: language rewrite, cash back clearing by spec version,
        /// CustomerInfoValidation default, tag list to dictionary, identity copy. A throw at any
        /// step skips the rest and returns null with code 40007.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
               ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetCardBinJsonRequest getCardBinJsonRequest = new GetCardBinJsonRequest()
                {
                    GetCardBinRequest = (GetCardBINRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() }
                };

                getCardBinJsonRequest.GetCardBinRequest.LanguageIndicator =
                    AesdkMethod.SetLanguageIndicator(getCardBinJsonRequest.GetCardBinRequest.LanguageIndicator);

                // ADSDKSpecVer is inherited. The helper turns it into the key used for the table
                // lookup on the next line.
                var aDSDKSpecVersion = AesdkMethod.GetAdsdkSpecVersion(getCardBinJsonRequest.GetCardBinRequest.ADSDKSpecVer);

                // Both table entries are converted with ToString and int.Parse, then compared as
                // integers. With illustrative values, if the request's entry were 5 and the "6.12"
                // entry 3, cash back would be cleared; equal values keep it. If the key is missing
                // or a value is not an integer, an exception sends the request to the 40007 path.
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[aDSDKSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.12"].ToString()))
                {
                    getCardBinJsonRequest.GetCardBinRequest.CashBackAmount = string.Empty;
                }

                // An absent CustomerInfoValidation becomes a new instance whose three flags are
                // null. An existing instance is kept as is.
                if (getCardBinJsonRequest.GetCardBinRequest.CustomerInfoValidation == null)
                    getCardBinJsonRequest.GetCardBinRequest.CustomerInfoValidation = new CustomerInfoValidation();
                
                // Runs only when AdditionalTags exists. DictTags is created anew, so anything it
                // held before is discarded.
                if (getCardBinJsonRequest.GetCardBinRequest.AdditionalTags != null)
                {
                    getCardBinJsonRequest.GetCardBinRequest.AdditionalTags.DictTags = new Dictionary<string, string>();
                    if (getCardBinJsonRequest.GetCardBinRequest.AdditionalTags.Tags != null)
                    {
                        // If Tags is present but its Tag list is null, the foreach throws and the
                        // request ends with 40007.
                        foreach (var tag in getCardBinJsonRequest.GetCardBinRequest.AdditionalTags.Tags.Tag)
                        {
                            // Pairs with a null or empty key or value are skipped. Example: Key
                            // "A" with Value "" is dropped. A repeated key such as "A" twice makes
                            // Add throw, and the request ends with 40007.
                            if (!string.IsNullOrEmpty(tag.Key) && !string.IsNullOrEmpty(tag.Value))
                                getCardBinJsonRequest.GetCardBinRequest.AdditionalTags.DictTags.Add(tag.Key.ToString(), tag.Value.ToString());
                        }
                    }

                    // Clearing Tags leaves DictTags as the only holder of the pairs. This happens
                    // even when Tags was already null.
                    getCardBinJsonRequest.GetCardBinRequest.AdditionalTags.Tags = null;
                }

                objIdentityData.POSID = getCardBinJsonRequest.GetCardBinRequest.POSID;
                objIdentityData.APPID = getCardBinJsonRequest.GetCardBinRequest.APPID;
                objIdentityData.CCTID = getCardBinJsonRequest.GetCardBinRequest.CCTID;
                // The key is "GetCardBINRequest" with BIN in capitals, matching the XmlRoot and
                // the JSON name rather than the wrapper class name.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetCardBINRequest");
                objIdentityData.ThreadID = intThreadID;

                return getCardBinJsonRequest;
            }
            catch (Exception ex)
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                this.LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetCardBINRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    /// <summary>
    /// The C# property is GetCardBinRequest, but JsonProperty makes the wire name
    /// "GetCardBINRequest".
    /// </summary>
    public class GetCardBinJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty(PropertyName = "GetCardBINRequest")]
        public GetCardBINRequest GetCardBinRequest { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }

    }

    /// <summary>
    /// Holds one field. MerchantURL is tagged "6.128", while the LoyaltyPassData property itself is
    /// tagged "6.12".
    /// </summary>
    public class LoyaltyPassData
    {
        [AdsdkSpec(Version = "6.128")]
        public string MerchantURL { get; set; }
    }

    /// <summary>
    /// Three validation flags kept as strings. BuildRequest ensures an instance exists, but it does
    /// not fill in any flag.
    /// </summary>
    public class CustomerInfoValidation
    {
        public string ValidateEmail { get; set; }

        public string ValidatePhoneNum { get; set; }

        public string ValidateZipCode { get; set; }
    }

    /// <summary>
    /// XmlRoot names this "CardDataInfo". As the CardDataInfo member of GetCardBINRequest, it takes
    /// its element name from that property.
    /// </summary>
    [XmlRoot(ElementName = "CardDataInfo")]
    public class CardDataInfo1
    {
        public string CardDataSource { get; set; }

        public string EncryptionMode { get; set; }

        public string TrackData { get; set; }

        public string EMVDetailsData { get; set; }

        [AdsdkSpec(Version = "6.139")]
        public string TokenizedTrackData { get; set; }
    }

    /// <summary>
    /// The ECOMMInfo shape used by GetCardBINRequest. It adds CVV and CardIdentifier to the three
    /// identifiers in ECOMMInfo1.
    /// </summary>
    [XmlRoot(ElementName = "ECOMMInfo")]
    public class ECOMMInfo2
    {
        public string MerchantIdentifier { get; set; }

        public string StoreID { get; set; }

        public string TerminalID { get; set; }

        public string CVV { get; set; }

        public string CardIdentifier { get; set; }
    }

    /// <summary>
    /// Holds both forms of the tag data. Tags is filled from XML, while DictTags is marked
    /// XmlIgnore and exists only for BuildRequest's conversion.
    /// </summary>
    [XmlRoot(ElementName = "AdditionalTags")]
    public class AdditionalTags
    {
        [XmlElement(ElementName = "Tags")]
        public Tags Tags { get; set; }

        [XmlIgnore]
        public Dictionary<string, string> DictTags { get; set; }
    }

    /// <summary>
    /// XmlElement on a List property makes XmlSerializer read the repeated Tag elements directly
    /// under Tags, with no extra wrapper element.
    /// </summary>
    [XmlRoot(ElementName = "Tags")]
    public class Tags
    {
        [XmlElement(ElementName = "Tag")]
        public List<Tag> Tag { get; set; }
    }

    /// <summary>
    /// One key/value pair. BuildRequest copies it into DictTags only when both strings are
    /// non-empty.
    /// </summary>
    [XmlRoot(ElementName = "Tag")]
    public class Tag
    {
        [XmlElement(ElementName = "Key")]
        public string Key { get; set; }

        [XmlElement(ElementName = "Value")]
        public string Value { get; set; }
    }

    #endregion
}
