/*
 * Fills one GetCardBINResponse on one of several paths and hands it, with the original request, to
 * a single BuildGenericResponse call. Ids come from ObjTelbedorBELTETRAHelper.GetIdentityData or
 * from the stored GlobalVar.strBELTETRARequest. The terminal's reply arrives through ParseResponse
 * as a ClGaldeNoResponse, and htSpecVersion ranks spec versions for trimming. Path choice and
 * trimming also read process-wide state: GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED,
 * GlobalVar.AESDKSpecVersion and AESDK_CONFIG.CLIENT_MODE, and these must already describe the
 * current request. On the current reply path the steps run in a fixed order: copy fields,
 * normalise the code, set the text, fall back for ids, then trim by version.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using static TransactionManager.MessageBuilder.APIGetDetails;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        #region Methods
        #region Get Card BIN Response Messages
        /// <summary>
        /// Builds the Get Card BIN reply and returns it as the string produced by
        /// BuildGenericResponse. Training mode takes priority. Next comes the reply without a
        /// terminal response, which uses strResponseCode and strResponseText. Last is the reply
        /// parsed from strBELTETRAResponse, which has an old-BELTETRA form and a current form. Only the
        /// current form fills the fleet, loyalty and e-commerce data and is trimmed to the caller's
        /// spec version. strRequest feeds training mode, the id lookups and BuildGenericResponse.
        /// On any exception the error is logged and the return value is an empty string, never null
        /// from this method itself.
        /// </summary>
        public string BuildGetCardBINResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // This stays empty if anything throws before BuildGenericResponse returns, so callers
            // get an empty string instead of an exception.
            string strValue = string.Empty;

            // The spec-version trimming further down has its own inner try. Only failures outside
            // that block reach the catch at the end of this method, and those are the failures
            // that discard the whole reply.
            try
            {
                // Created up front so the error branch and both BELTETRA branches fill the same
                // instance. The training branch replaces it with one built from the request.
                GetCardBINResponse objGetCardBINResponse = new GetCardBINResponse();

                // Training mode overrides flgIsBELTETRAResponse. strBELTETRAResponse, strResponseCode and
                // strResponseText are ignored on this branch.
                if (flgBuildTrainingModeResponse)
                {
                    // The constructor receives both the flag and strRequest. None of the field
                    // assignments later in this method run on this path, so the training reply
                    // reaches BuildGenericResponse exactly as that constructor built it, with no
                    // code normalisation and no version trimming.
                    objGetCardBINResponse = new GetCardBINResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else
                {

                    // Builds the reply used when there is no terminal response to parse. The ids
                    // come from strRequest, and the code and text are used exactly as passed in;
                    // they are not widened to five digits as on the BELTETRA branch. The other fields
                    // are set to empty strings rather than left unset. Spec-version filtering is
                    // never applied on this branch.
                    if (flgIsBELTETRAResponse == false)
                    {
                        // Anything GetIdentityData throws ends in the outer catch, and the method
                        // then returns an empty string.
                        IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                        // IdentityData names its members differently from the reply. AppID goes to
                        // APPID, PosID goes to POSID and BeltetraID goes to CCTID. The
                        // all-ids-missing fallback on the current reply path uses the same mapping
                        // from the same source.
                        objGetCardBINResponse.APPID = objIdentityData.AppID;
                        objGetCardBINResponse.POSID = objIdentityData.PosID;
                        objGetCardBINResponse.CCTID = objIdentityData.BeltetraID;

                        // Fields set to string.Empty here go into the reply object as empty
                        // values. Fields this path never assigns, such as SubCardType, SessionId,
                        // FleetPromptsData, LoyaltyPassData and ECOMMInfo, keep whatever the
                        // parameterless GetCardBINResponse constructor gave them.
                        objGetCardBINResponse.KI = string.Empty;
                        objGetCardBINResponse.KIType = string.Empty;
                        objGetCardBINResponse.CardType = string.Empty;
                        objGetCardBINResponse.CardToken = string.Empty;
                        objGetCardBINResponse.CardTokenDetailData = string.Empty;
                        objGetCardBINResponse.FirstName = string.Empty;
                        objGetCardBINResponse.LastName = string.Empty;
                        objGetCardBINResponse.CardExpiryDate = string.Empty;
                        objGetCardBINResponse.CustomerInfoValidationResult = string.Empty;
                        objGetCardBINResponse.CustomerIdentifier = string.Empty;
                        // A null strResponseCode or strResponseText is passed on as null, because
                        // no default is substituted on this path.
                        objGetCardBINResponse.ResponseCode = strResponseCode;
                        objGetCardBINResponse.ResponseText = strResponseText;
                        objGetCardBINResponse.InputText = string.Empty;
                        objGetCardBINResponse.GiftCardTypePassCode = string.Empty;
                        // Processor Failover Support CR
                        objGetCardBINResponse.ProcessorFailoverIndicator = string.Empty;
                        //Alternate Payment Support
                        objGetCardBINResponse.AlternatePaymentData = string.Empty;
                        //PAYMENT-30 Get CRM Token in BELTETRA
                        objGetCardBINResponse.CRMToken = string.Empty;

                        // The three ids were already copied out as strings, so clearing this local
                        // has no effect on what the reply carries.
                        objIdentityData = null;
                    }
                    else
                    {
                        ClGaldeNoResponse objGetCardBINTelbedor = new ClGaldeNoResponse();
                        // The result of ParseResponse replaces the instance created on the line
                        // above. Anything it throws ends in the outer catch, which returns an
                        // empty string.
                        objGetCardBINTelbedor = ParseResponse(strBELTETRAResponse);

                        // When the old-BELTETRA flag is set, the reply always reports
                        // "00000"/"APPROVAL" whatever code the terminal returned. It carries only
                        // the three ids and the card token. None of the other fields are copied,
                        // the identity fallback further down is not applied, and spec-version
                        // filtering never runs on this branch.
                        if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                        {
                            // One empty id is enough to take all three ids from the stored
                            // request. The fallback on the other branch replaces them only when
                            // all three are empty.
                            if (string.IsNullOrEmpty(objGetCardBINTelbedor.APPID)
                                    || string.IsNullOrEmpty(objGetCardBINTelbedor.POSID)
                                    || string.IsNullOrEmpty(objGetCardBINTelbedor.CCTID))
                            {
                                XmlSerializer serializer = null;
                                GetCardBINRequest objGetCardBINRequest = new GetCardBINRequest();

                                // A new XmlSerializer for GetCardBINRequest is constructed on
                                // every call that reaches this point. The stored request's root
                                // element has to be one that this serializer accepts for that
                                // type.
                                serializer = new XmlSerializer(typeof(GetCardBINRequest));
                                // The ids come from GlobalVar.strBELTETRARequest, not from strRequest.
                                // If that string is null, the StringReader constructor throws. If
                                // its XML does not deserialize as GetCardBINRequest, Deserialize
                                // throws InvalidOperationException. Either way the outer catch
                                // logs it and the method returns an empty string.
                                objGetCardBINRequest = (GetCardBINRequest)serializer.Deserialize(new System.IO.StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));

                                // All three ids are overwritten together, including any the
                                // terminal did return. For example, a terminal reply with an empty
                                // APPID but a POSID of "7" still goes out with the POSID from the
                                // stored request, not "7".
                                objGetCardBINResponse.APPID = objGetCardBINRequest.APPID;
                                objGetCardBINResponse.POSID = objGetCardBINRequest.POSID;
                                objGetCardBINResponse.CCTID = objGetCardBINRequest.CCTID;
                            }
                            else
                            {
                                //BELTETRA v5.1.9
                                objGetCardBINResponse.APPID = objGetCardBINTelbedor.APPID;
                                // This branch is reached only when all three terminal ids are
                                // non-empty, so the reply repeats them unchanged.
                                objGetCardBINResponse.POSID = objGetCardBINTelbedor.POSID;
                                objGetCardBINResponse.CCTID = objGetCardBINTelbedor.CCTID;
                            }

                            // Set before the token check, so a non-numeric token can replace the
                            // text while the code stays "00000".
                            objGetCardBINResponse.ResponseCode = "00000";
                            // Nothing later on this path changes ResponseCode. An old-BELTETRA
                            // reply therefore always reports this approval code, even when the
                            // terminal itself declined.
                            objGetCardBINResponse.ResponseText = "APPROVAL";

                            double result = 0;

                            // CLIENT_MODE is read from configuration at call time. Whether the
                            // numeric token check runs therefore depends on how the process is
                            // configured, not on any argument of this method.
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.CLIENT_MODE == EnumCLIENT_MODE.BELTETRA)
                            {
                                // double.TryParse uses the current culture and its default number
                                // styles. Signs, a decimal point, an exponent and thousands
                                // separators are therefore accepted: "123456", "-5" and "1E5" all
                                // pass. A null or empty token fails. The parsed number in result
                                // is not used; only success matters.
                                if (double.TryParse(objGetCardBINTelbedor.CardToken, out result))
                                {
                                    // The token string is copied as received, not the parsed
                                    // double, so its formatting survives. For example, "0012" goes
                                    // out as "0012", not "12".
                                    objGetCardBINResponse.CardToken = objGetCardBINTelbedor.CardToken;
                                }
                                else
                                {
                                    // A token that does not parse goes to the caller as
                                    // ResponseText, and CardToken is not set. A null token leaves
                                    // ResponseText null.
                                    objGetCardBINResponse.ResponseText = objGetCardBINTelbedor.CardToken;
                                }
                            }
                            else
                            {
                                // Outside BELTETRA client mode the token is copied without the numeric
                                // check.
                                objGetCardBINResponse.CardToken = objGetCardBINTelbedor.CardToken;
                            }
                        }
                        else
                        {
                            // The ids may be empty here. They are refilled from strRequest further
                            // down only when all three are missing.
                            objGetCardBINResponse.APPID = objGetCardBINTelbedor.APPID;
                            objGetCardBINResponse.POSID = objGetCardBINTelbedor.POSID;
                            objGetCardBINResponse.CCTID = objGetCardBINTelbedor.CCTID;
                            // The terminal's raw code is stored first; the steps below normalise
                            // it to five characters.
                            objGetCardBINResponse.ResponseCode = objGetCardBINTelbedor.ResponseCode;

                            // The parsed response spells this FallBackIndicator, and the reply
                            // spells it FallbackIndicator.
                            objGetCardBINResponse.FallbackIndicator = objGetCardBINTelbedor.FallBackIndicator;
                            // EmvData and FallbackIndicator are copied without checks. Version
                            // trimming never touches EmvData. FallbackIndicator reaches the caller
                            // only when the spec version ranks at 6.129 or above, or when no spec
                            // version is set.
                            objGetCardBINResponse.EmvData = objGetCardBINTelbedor.EmvData;

                            // Only the exact strings "00" and "000" count as approval and are
                            // widened to "00000". The comparison is exact and untrimmed, so " 00"
                            // and "0000" are not mapped here and become "10000" below. ToUpper has
                            // no effect on digits. A null ResponseCode throws on Length, and the
                            // outer catch then makes the method return an empty string.
                            if (objGetCardBINTelbedor.ResponseCode.Length >= 2)
                            {
                                // Trace for "000": the length is 3, the comparison matches, and
                                // the reply code becomes "00000". The padding test below then sees
                                // five characters and leaves it alone. A one-character code such
                                // as "0" fails the length test here, so it is never treated as
                                // approval.
                                if (objGetCardBINTelbedor.ResponseCode.ToUpper() == "00" || objGetCardBINTelbedor.ResponseCode.ToUpper() == "000")
                                    objGetCardBINResponse.ResponseCode = "00000";
                            }

                            // This test reads the reply's code after the approval mapping, so a
                            // mapped "00000" is left alone. A code of five or more characters
                            // after trimming passes through as received, for example "12345" or
                            // "123456".
                            if (objGetCardBINResponse.ResponseCode.Trim().Length < 5)
                            {
                                // A short code gets a leading "1", and the terminal's trimmed code
                                // is zero-padded to four digits. Examples: "05" becomes "10005",
                                // "123" becomes "10123", "0" becomes "10000", an empty code
                                // becomes "10000", and "1234" becomes "11234".
                                objGetCardBINResponse.ResponseCode = "1" + objGetCardBINTelbedor.ResponseCode.Trim().PadLeft(4, '0');
                            }

                            // The test reads the normalised reply code. It is true for a terminal
                            // code of "00", "000" or "00000". It is false for "10000", which "0"
                            // and an empty code both become, so neither of those is reported as
                            // approval.
                            if (objGetCardBINResponse.ResponseCode == "00000")
                            {
                                // Only approvals write this Info line. A decline on this path logs
                                // nothing unless an exception is caught.
                                log.Info(ServiceManager.UtilityManager.GlobalVar.THREAD_ID + "Setting Response text for GCB");
                                // The approval text is written onto the parsed response, not onto
                                // the reply, because the step below copies ResponseText from the
                                // parsed response. If this moved below that copy, approvals would
                                // carry the terminal's own text. A five-character "00000" passed
                                // straight through from the terminal also counts as approval.
                                objGetCardBINTelbedor.ResponseText = "APPROVAL";
                            }

                            // A non-empty AuthorizationResponseText always wins, even over the
                            // "APPROVAL" set just above. The terminal's ResponseText is used only
                            // when AuthorizationResponseText is null or empty.
                            if (!string.IsNullOrEmpty(objGetCardBINTelbedor.AuthorizationResponseText))
                                objGetCardBINResponse.ResponseText = objGetCardBINTelbedor.AuthorizationResponseText;
                            else
                                objGetCardBINResponse.ResponseText = objGetCardBINTelbedor.ResponseText;

                            // KI, KIType, CardType, CardToken and the other card fields are copied
                            // without checks. Unlike the old-BELTETRA path, a non-numeric
                            // CardToken stays a token here and never replaces ResponseText.
                            objGetCardBINResponse.KI = objGetCardBINTelbedor.KI;
                            objGetCardBINResponse.KIType = objGetCardBINTelbedor.KIType;

                            objGetCardBINResponse.CardType = objGetCardBINTelbedor.CardType;
                            // SubCardType reaches the caller only when the spec version ranks at
                            // 6.126 or above, or when no spec version is set. Every lower branch
                            // nulls it.
                            objGetCardBINResponse.SubCardType = objGetCardBINTelbedor.SubCardType;

                            objGetCardBINResponse.CardToken = objGetCardBINTelbedor.CardToken;

                            objGetCardBINResponse.CardEntryMode = objGetCardBINTelbedor.CardEntryMode;//FDR Story #7257:BELTETRA and Pass through Code Change (INPUT MESSAGES + HostMessageParser file)

                            objGetCardBINResponse.CardTokenDetailData = objGetCardBINTelbedor.CardTokenDetailData;

                            // The parsed response spells this SessionID, and the reply spells it
                            // SessionId. It survives trimming only at rank 6.128 or above, because
                            // the branch from 6.126 up to below 6.128 still removes it.
                            objGetCardBINResponse.SessionId = objGetCardBINTelbedor.SessionID; //FDR Story #2042: Supporting Session Key over BELTETRA API

                            // When both names are empty, the whole cardholder name goes into
                            // LastName, and FirstName keeps whatever the new reply object held.
                            // When either name is present, both are copied as received, including
                            // an empty one.
                            if (string.IsNullOrEmpty(objGetCardBINTelbedor.FirstName)
                                && string.IsNullOrEmpty(objGetCardBINTelbedor.LastName))
                            {
                                // CardHolderName is not split into parts. A value such as "A B"
                                // ends up whole in LastName.
                                objGetCardBINResponse.LastName = objGetCardBINTelbedor.CardHolderName;
                            }
                            else
                            {
                                objGetCardBINResponse.FirstName = objGetCardBINTelbedor.FirstName;
                                objGetCardBINResponse.LastName = objGetCardBINTelbedor.LastName;
                            }

                            // CardDataSource is always an empty string on this branch and is never
                            // taken from the terminal. Spec versions ranked below 6.126 drop it.
                            objGetCardBINResponse.CardDataSource = string.Empty;

                            // CashBackAmount is copied as received and reaches the caller only at
                            // rank 6.121 or above. The branch from 6.12 up to below 6.121 is the
                            // highest-ranked one that removes it.
                            objGetCardBINResponse.CashBackAmount = objGetCardBINTelbedor.CashBackAmount;

                            objGetCardBINResponse.WICResult = objGetCardBINTelbedor.WICResult;

                            // FleetPromptCode and PurchaseRestrictionsCode are removed for spec
                            // versions ranked below 6.9 and kept from 6.9 on. Within that range
                            // they are filtered independently of the trimming applied inside
                            // FleetPromptsData.
                            objGetCardBINResponse.FleetPromptCode = objGetCardBINTelbedor.FleetPromptCode;

                            objGetCardBINResponse.PurchaseRestrictionsCode = objGetCardBINTelbedor.PurchaseRestrictionsCode;

                            // A new FleetPromptsData is always assigned, so the reply carries the
                            // object even when the terminal sent no fleet data. Only a version
                            // branch below 6.9 removes it.
                            objGetCardBINResponse.FleetPromptsData = new FleetPromptsData();

                            // The prompt pairs fall into two groups that the trimming treats
                            // differently. The first group runs from Odometer through
                            // VehicleIDNumber: ranks from 6.9 up to below 6.137 clear its values
                            // but keep its flags. The second group starts at TrailerNumber: every
                            // rank below 6.147 loses both flag and value. Below 6.9 the whole
                            // object is removed.
                            objGetCardBINResponse.FleetPromptsData.OdometerFlag = objGetCardBINTelbedor.OdometerFlag;
                            objGetCardBINResponse.FleetPromptsData.Odometer = objGetCardBINTelbedor.Odometer;

                            objGetCardBINResponse.FleetPromptsData.VehicleNumberFlag = objGetCardBINTelbedor.VehicleNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = objGetCardBINTelbedor.VehicleNumber;

                            objGetCardBINResponse.FleetPromptsData.JobNumberFlag = objGetCardBINTelbedor.JobNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.JobNumber = objGetCardBINTelbedor.JobNumber;

                            objGetCardBINResponse.FleetPromptsData.DriverIDNumberFlag = objGetCardBINTelbedor.DriverIDNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = objGetCardBINTelbedor.DriverIDNumber;

                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumberFlag = objGetCardBINTelbedor.EmployeeIDNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = objGetCardBINTelbedor.EmployeeIDNumber;

                            objGetCardBINResponse.FleetPromptsData.LicenseNumberFlag = objGetCardBINTelbedor.LicenseNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = objGetCardBINTelbedor.LicenseNumber;

                            objGetCardBINResponse.FleetPromptsData.JobIDFlag = objGetCardBINTelbedor.JobIDFlag;
                            objGetCardBINResponse.FleetPromptsData.JobID = objGetCardBINTelbedor.JobID;

                            objGetCardBINResponse.FleetPromptsData.DeptNumberFlag = objGetCardBINTelbedor.DeptNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.DeptNumber = objGetCardBINTelbedor.DeptNumber;

                            objGetCardBINResponse.FleetPromptsData.CustomerDataFlag = objGetCardBINTelbedor.CustomerDataFlag;
                            objGetCardBINResponse.FleetPromptsData.CustomerData = objGetCardBINTelbedor.CustomerData;

                            objGetCardBINResponse.FleetPromptsData.UserIDFlag = objGetCardBINTelbedor.UserIDFlag;
                            objGetCardBINResponse.FleetPromptsData.UserID = objGetCardBINTelbedor.UserID;

                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumberFlag = objGetCardBINTelbedor.VehicleIDNumberFlag;
                            // VehicleIDNumber is the last pair of the first group. Every pair
                            // after it belongs to the group that the trimming clears in full, flag
                            // included.
                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = objGetCardBINTelbedor.VehicleIDNumber;

                            // PurchaseRestrictionsCodeFlag has no matching value inside
                            // FleetPromptsData; the code itself goes to the top-level
                            // PurchaseRestrictionsCode above.
                            objGetCardBINResponse.FleetPromptsData.PurchaseRestrictionsCodeFlag = objGetCardBINTelbedor.PurchaseRestrictionsCodeFlag;

                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = objGetCardBINTelbedor.TrailerNumberFlag;
                            // TrailerNumber opens the second group. From rank 6.9 up to below
                            // 6.147, the branches set both its flag and its value to null.
                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = objGetCardBINTelbedor.TrailerNumber;

                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = objGetCardBINTelbedor.ReeferHoursFlag;
                            objGetCardBINResponse.FleetPromptsData.ReeferHours = objGetCardBINTelbedor.ReeferHours;

                            //AdvFleetDolDol
                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = objGetCardBINTelbedor.ExtendedDriverIDFlag;
                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = objGetCardBINTelbedor.ExtendedDriverID;

                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = objGetCardBINTelbedor.UnitNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.UnitNumber = objGetCardBINTelbedor.UnitNumber;

                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = objGetCardBINTelbedor.FleetDriverLicenseStateFlag;
                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = objGetCardBINTelbedor.FleetDriverLicenseState;

                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = objGetCardBINTelbedor.VehicleLicenseStateFlag;
                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = objGetCardBINTelbedor.VehicleLicenseState;

                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = objGetCardBINTelbedor.TrailerLicenseFlag;
                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = objGetCardBINTelbedor.TrailerLicense;

                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = objGetCardBINTelbedor.TrailerLicenseStateFlag;
                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = objGetCardBINTelbedor.TrailerLicenseState;

                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = objGetCardBINTelbedor.FleetIDFlag;
                            objGetCardBINResponse.FleetPromptsData.FleetID = objGetCardBINTelbedor.FleetID;

                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = objGetCardBINTelbedor.MaintainanceIDFlag;
                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = objGetCardBINTelbedor.MaintainanceID;

                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = objGetCardBINTelbedor.HubometerFlag;
                            objGetCardBINResponse.FleetPromptsData.Hubometer = objGetCardBINTelbedor.Hubometer;

                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = objGetCardBINTelbedor.TripNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.TripNumber = objGetCardBINTelbedor.TripNumber;
                            //AdvFleetDolDol Ends

                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = objGetCardBINTelbedor.VoyagerDataFlag;
                            // VoyagerData, VehicleLicenseNumber and PONumber also belong to the
                            // second group. With a spec version set, they reach the caller only at
                            // rank 6.147 or above.
                            objGetCardBINResponse.FleetPromptsData.VoyagerData = objGetCardBINTelbedor.VoyagerData;

                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = objGetCardBINTelbedor.VehicleLicenseNumberFlag;
                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = objGetCardBINTelbedor.VehicleLicenseNumber;

                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = objGetCardBINTelbedor.PONumberFlag;
                            objGetCardBINResponse.FleetPromptsData.PONumber = objGetCardBINTelbedor.PONumber;
                            // The parsed response names the expiry CardExp, and the reply names it
                            // CardExpiryDate. The value is copied as received, with no date
                            // parsing or reformatting, and no version branch removes it.
                            objGetCardBINResponse.CardExpiryDate = objGetCardBINTelbedor.CardExp;

                            objGetCardBINResponse.CustomerInfoValidationResult = objGetCardBINTelbedor.CustomerInfoValidationResult;

                            objGetCardBINResponse.CustomerIdentifier = objGetCardBINTelbedor.CustomerIdentifier;

                            objGetCardBINResponse.Level3Capable = objGetCardBINTelbedor.Level3Capable;

                            objGetCardBINResponse.ProcessorToken = objGetCardBINTelbedor.ProcessorToken;

                            // This is always an object, never null, on this branch. Its values are
                            // filled only when JParamData is non-empty; otherwise it stays as
                            // constructed.
                            objGetCardBINResponse.LoyaltyPassData = new LoyaltyPassData();

                            // JParamData decides whether StateIdentifier and the loyalty values
                            // are filled, not whether LoyaltyPassData exists. The object is
                            // removed only for spec versions ranked below 6.12, whatever
                            // JParamData holds.
                            if (!string.IsNullOrEmpty(objGetCardBINTelbedor.JParamData))
                            {
                                // The match includes the double quotes, so only the quoted token
                                // "350.3.1" counts; a quoted "350.3.10" does not. When the check
                                // fails, StateIdentifier is left unset.
                                if (Convert.ToString(objGetCardBINTelbedor.JParamData).Contains("\"350.3.1\""))
                                {
                                    // StateIdentifier reaches the caller only at rank 6.115 or
                                    // above. Every branch ranked below that nulls it, even when
                                    // the JParamData check matched.
                                    objGetCardBINResponse.StateIdentifier = objGetCardBINTelbedor.StateIdentifier;
                                }
                                // LoyaltyToken, PASSData and LoyaltyStatus are copied whenever
                                // JParamData is non-empty, whether or not the check above matched.
                                objGetCardBINResponse.LoyaltyPassData.LoyaltyToken = objGetCardBINTelbedor.LoyaltyToken;                                
                                objGetCardBINResponse.LoyaltyPassData.PASSData = objGetCardBINTelbedor.PASSData;
                                // The parsed LoyaltyStatus becomes LoyaltyPassData.Status, while
                                // LoyaltyToken and PASSData keep their names.
                                objGetCardBINResponse.LoyaltyPassData.Status = objGetCardBINTelbedor.LoyaltyStatus;
                            }
                            // DCCOffered is copied whatever JParamData holds. The trimming removes
                            // it only for spec versions ranked below 6.8.
                            objGetCardBINResponse.DCCOffered = objGetCardBINTelbedor.DCCOffered;

                            // This is always present on this branch, and no version branch removes
                            // it. The fields are renamed: StoreIdentifier becomes StoreId,
                            // TerminalID becomes TerminalId, and TransactionToken becomes
                            // OneTimeToken.
                            objGetCardBINResponse.ECOMMInfo = new ECOMMInfo();
                            objGetCardBINResponse.ECOMMInfo.MerchantIdentifier = objGetCardBINTelbedor.MerchantIdentifier;
                            objGetCardBINResponse.ECOMMInfo.StoreId = objGetCardBINTelbedor.StoreIdentifier;
                            objGetCardBINResponse.ECOMMInfo.TerminalId = objGetCardBINTelbedor.TerminalID;
                            objGetCardBINResponse.ECOMMInfo.OneTimeToken = objGetCardBINTelbedor.TransactionToken;

                            // LanguageIndicator reaches the caller only at rank 6.130 or above.
                            // The branch from 6.129 up to below 6.130 is the highest-ranked one
                            // that nulls it.
                            objGetCardBINResponse.LanguageIndicator = objGetCardBINTelbedor.LanguageIndicator;
                            // InputText reaches the caller only at rank 6.140 or above. The branch
                            // from 6.137 up to below 6.140 is the highest-ranked one that removes
                            // it.
                            objGetCardBINResponse.InputText = objGetCardBINTelbedor.InputText;
                            // GiftCardTypePassCode and ProcessorFailoverIndicator share a
                            // threshold: both go out only at rank 6.141 or above.
                            // AlternatePaymentData needs rank 6.150 or above, and CRMToken needs
                            // 6.151 or above. All of these are kept when no spec version is set.
                            objGetCardBINResponse.GiftCardTypePassCode = objGetCardBINTelbedor.GiftCardTypePassCode;

                            // Processor Failover Support CR
                            objGetCardBINResponse.ProcessorFailoverIndicator = objGetCardBINTelbedor.ProcessorFailoverIndicator;

                            //Alternate Payment Support
                            objGetCardBINResponse.AlternatePaymentData = objGetCardBINTelbedor.AlternatePaymentData;

                            //PAYMENT-30 Get CRM Token in BELTETRA
                            //PAYMENT-200 fix - check to get OttToken if CrmToken not available
                            if (string.IsNullOrEmpty(System.Convert.ToString(objGetCardBINTelbedor.CrmToken)))
                            {
                                // MERCHANT_TOKEN is used only when CrmToken is null or empty. When
                                // both are present, CrmToken wins.
                                objGetCardBINResponse.CRMToken = objGetCardBINTelbedor.MERCHANT_TOKEN;
                            }
                            else 
                            {
                                // Convert.ToString does not change the outcome of the check above,
                                // because IsNullOrEmpty treats null and empty alike. Example:
                                // CrmToken "" with MERCHANT_TOKEN "T1" gives CRMToken "T1", while
                                // CrmToken "C1" gives "C1" whatever MERCHANT_TOKEN holds.
                                objGetCardBINResponse.CRMToken = objGetCardBINTelbedor.CrmToken;
                            }

                            // This fallback needs all three ids to be empty. A response carrying
                            // any one id keeps the other two as received, even if they are empty.
                            if (string.IsNullOrEmpty(objGetCardBINTelbedor.APPID)
                                && string.IsNullOrEmpty(objGetCardBINTelbedor.POSID)
                                && string.IsNullOrEmpty(objGetCardBINTelbedor.CCTID))
                            {
                                // The ids come from strRequest, the same source the error branch
                                // uses.
                                IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                                // Unlike the old-BELTETRA path, this fallback reads strRequest
                                // through GetIdentityData rather than deserializing
                                // GlobalVar.strBELTETRARequest. If GetIdentityData throws here,
                                // the outer catch discards the whole reply, not just the ids.
                                objGetCardBINResponse.APPID = objIdentityData.AppID;
                                objGetCardBINResponse.POSID = objIdentityData.PosID;
                                objGetCardBINResponse.CCTID = objIdentityData.BeltetraID;
                            }

                            // Nothing reads the parsed response after this point; the filtering
                            // below works only on objGetCardBINResponse.
                            objGetCardBINTelbedor = null;

                            // Filtering runs after every field has been filled, so any field
                            // assigned after this block would skip it. When AESDKSpecVersion is
                            // null or empty, nothing is removed. Exceptions here are logged
                            // without the stack trace, and the reply is still built with whatever
                            // had been nulled.
                            try
                            {
                                //Modify the response contents as per the spec version
                                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                                {
                                    // No branch touches these fields, so every version receives
                                    // them: KI, KIType, CardType, CardToken, CardEntryMode,
                                    // CardTokenDetailData, FirstName, LastName, CardExpiryDate,
                                    // CustomerInfoValidationResult, CustomerIdentifier,
                                    // Level3Capable, ProcessorToken, EmvData, WICResult,
                                    // DCCOffered from 6.8 on, and ECOMMInfo.
                                    string strSpecVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                                    // Versions are compared by the integer rank stored in
                                    // htSpecVersion, not by the version text. Read as decimals,
                                    // "6.9" would sort above "6.115". Read as strings, "6.9" would
                                    // sort above "6.12". The chain tests 6.8, 6.9, 6.115, 6.12,
                                    // 6.121 and so on in that order, so it picks the right branch
                                    // only if htSpecVersion ranks the keys in the order written
                                    // here. The first branch whose threshold the caller's version
                                    // is below wins. A version ranked at or above "6.151" matches
                                    // no branch and keeps every field. If a rank is not an
                                    // integer, int.Parse throws inside a condition. Every
                                    // condition up to the chosen branch is evaluated before that
                                    // branch's body runs, so any exception raised by a condition
                                    // stops the chain before anything is nulled. The catch below
                                    // then logs it, and the reply goes out unfiltered.
                                    if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.8"].ToString()))
                                    {
                                        // Ranked below 6.8: this branch removes everything the
                                        // later branches remove, plus DCCOffered. DCCOffered is
                                        // the only difference from the next branch. Each branch
                                        // lists its whole set of fields instead of falling through
                                        // to the next one. So a field introduced for a later
                                        // version has to be nulled in every branch below its
                                        // threshold, or callers on older versions will receive it.
                                        objGetCardBINResponse.DCCOffered = null;
                                        // Trimming hides a field only by setting it to null, so
                                        // for each removed field the reply object carries null,
                                        // not an empty string. Fields that were already empty,
                                        // such as CardDataSource, become null as well.
                                        objGetCardBINResponse.FleetPromptCode = null;
                                        objGetCardBINResponse.PurchaseRestrictionsCode = null;
                                        // Removing the whole object also removes every fleet flag.
                                        // The branches ranked from 6.9 up keep at least some
                                        // flags.
                                        objGetCardBINResponse.FleetPromptsData = null;
                                        objGetCardBINResponse.StateIdentifier = null;
                                        objGetCardBINResponse.LoyaltyPassData = null;
                                        objGetCardBINResponse.CashBackAmount = null;
                                        objGetCardBINResponse.CardDataSource = null;
                                        objGetCardBINResponse.SubCardType = null;
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.9"].ToString()))
                                    {
                                        // Ranked from 6.8 up to below 6.9: DCCOffered is kept.
                                        // FleetPromptCode, PurchaseRestrictionsCode and the whole
                                        // FleetPromptsData object are still removed, along with
                                        // every newer field.
                                        objGetCardBINResponse.FleetPromptCode = null;
                                        objGetCardBINResponse.PurchaseRestrictionsCode = null;
                                        // As in the branch above, the whole FleetPromptsData
                                        // object goes, so none of its flags or values reach a
                                        // caller ranked below 6.9.
                                        objGetCardBINResponse.FleetPromptsData = null;
                                        objGetCardBINResponse.StateIdentifier = null;
                                        objGetCardBINResponse.LoyaltyPassData = null;
                                        objGetCardBINResponse.CashBackAmount = null;
                                        objGetCardBINResponse.CardDataSource = null;
                                        objGetCardBINResponse.SubCardType = null;
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.115"].ToString()))
                                    {
                                        // Ranked from 6.9 up to below 6.115: FleetPromptCode,
                                        // PurchaseRestrictionsCode and FleetPromptsData are kept,
                                        // but only in part; see the fleet block. StateIdentifier
                                        // and every newer field are removed.
                                        objGetCardBINResponse.StateIdentifier = null;
                                        // LoyaltyPassData is removed as a whole in every branch
                                        // ranked below 6.12, including any token, PASSData and
                                        // status copied in from JParamData.
                                        objGetCardBINResponse.LoyaltyPassData = null;
                                        objGetCardBINResponse.CashBackAmount = null;
                                        objGetCardBINResponse.CardDataSource = null;
                                        objGetCardBINResponse.SubCardType = null;
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // Only the values of the first group of prompts,
                                            // Odometer through VehicleIDNumber, are cleared. Their
                                            // flags, such as OdometerFlag, stay, as does
                                            // PurchaseRestrictionsCodeFlag, so those flags still
                                            // reach the caller without their values. Prompts from
                                            // TrailerNumber onward lose both flag and value.
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            // VehicleNumber and the other first-group values up to
                                            // VehicleIDNumber become null here while their flags
                                            // stay set as received.
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        // InputText, GiftCardTypePassCode,
                                        // ProcessorFailoverIndicator, AlternatePaymentData and
                                        // CRMToken are removed in every branch ranked below 6.137.
                                        // Each branch repeats these lines rather than sharing
                                        // them.
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.12"].ToString()))
                                    {
                                        // Ranked from 6.115 up to below 6.12: StateIdentifier is
                                        // kept. LoyaltyPassData and every newer field are removed,
                                        // and fleet data is trimmed as in the previous branch.
                                        objGetCardBINResponse.LoyaltyPassData = null;
                                        // Suppose htSpecVersion ranks "6.115" at 4 and "6.12" at
                                        // 5, and the caller's version ranks 4. The tests against
                                        // 6.8, 6.9 and 6.115 all fail, this test passes, and this
                                        // body runs.
                                        objGetCardBINResponse.CashBackAmount = null;
                                        objGetCardBINResponse.CardDataSource = null;
                                        objGetCardBINResponse.SubCardType = null;
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // This fleet block clears the same fields as the one
                                            // in the branch from 6.9 up to below 6.115. Any change
                                            // to one needs the same change in each of these
                                            // copies.
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.121"].ToString()))
                                    {
                                        // Ranked from 6.12 up to below 6.121: LoyaltyPassData is
                                        // kept. CashBackAmount and every newer field are removed.
                                        objGetCardBINResponse.CashBackAmount = null;
                                        // CardDataSource is nulled alongside CashBackAmount in
                                        // this branch and in every branch ranked below it.
                                        objGetCardBINResponse.CardDataSource = null;
                                        objGetCardBINResponse.SubCardType = null;
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // The fleet trimming here matches the earlier
                                            // branches: first-group values are cleared and their
                                            // flags kept, and the second group is cleared in full.
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.126"].ToString()))
                                    {
                                        // Ranked from 6.121 up to below 6.126: CashBackAmount and
                                        // CardDataSource are kept. SubCardType and every newer
                                        // field are removed.
                                        objGetCardBINResponse.SubCardType = null;
                                        // SessionId, FallbackIndicator and LanguageIndicator are
                                        // still removed here, together with the first-group fleet
                                        // values and the whole second group.
                                        objGetCardBINResponse.SessionId = null;
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                                    {                                    
                                        // Ranked from 6.126 up to below 6.128: SubCardType is
                                        // kept. SessionId, FallbackIndicator and LanguageIndicator
                                        // are removed.
                                        objGetCardBINResponse.SessionId = null;
                                        // FallbackIndicator and LanguageIndicator go with
                                        // SessionId in this range. The next branch keeps SessionId
                                        // but still removes these two.
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                                    {
                                        // Ranked from 6.128 up to below 6.129: SessionId is kept.
                                        // FallbackIndicator and LanguageIndicator are removed.
                                        objGetCardBINResponse.FallbackIndicator = null;
                                        // In this range only FallbackIndicator and
                                        // LanguageIndicator are removed among the top-level fields
                                        // before the fleet block.
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.130"].ToString()))
                                    {                                    
                                        // Ranked from 6.129 up to below 6.130: FallbackIndicator
                                        // is kept. Among the top-level fields before the fleet
                                        // block, only LanguageIndicator is removed.
                                        objGetCardBINResponse.LanguageIndicator = null;

                                        // The fleet block in this branch clears exactly the same
                                        // fields as every branch from 6.9 up to below 6.137.
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.137"].ToString()))
                                    {

                                        // Ranked from 6.130 up to below 6.137: LanguageIndicator
                                        // is kept. The first group of fleet values is still
                                        // cleared here, unlike in the next branch.
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // A caller ranked in this range receives the
                                            // first-group flags, such as OdometerFlag, but not
                                            // their values.
                                            objGetCardBINResponse.FleetPromptsData.Odometer = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.DriverIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.EmployeeIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.LicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.JobID = null;
                                            objGetCardBINResponse.FleetPromptsData.DeptNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.CustomerData = null;
                                            objGetCardBINResponse.FleetPromptsData.UserID = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleIDNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        // All five trailing fields are removed here as well. Only
                                        // from the next branch on do these removals start to
                                        // differ.
                                        objGetCardBINResponse.InputText = null;
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.140"].ToString()))
                                    {

                                        // Ranked from 6.137 up to below 6.140: InputText,
                                        // GiftCardTypePassCode and ProcessorFailoverIndicator are
                                        // removed.
                                        objGetCardBINResponse.InputText = null;
                                        // GiftCardTypePassCode and ProcessorFailoverIndicator are
                                        // removed together in every branch ranked below 6.141.
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;

                                        // From this branch upward, Odometer through
                                        // VehicleIDNumber keep their values, and only prompts from
                                        // TrailerNumber onward are cleared.
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // A caller ranked at or above 6.137 receives both flag
                                            // and value for Odometer through VehicleIDNumber. Only
                                            // the second group, starting here, is still cleared.
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.141"].ToString()))
                                    {

                                        // Ranked from 6.140 up to below 6.141: InputText is kept.
                                        // GiftCardTypePassCode, ProcessorFailoverIndicator, the
                                        // newer fleet prompts, AlternatePaymentData and CRMToken
                                        // are removed.
                                        objGetCardBINResponse.GiftCardTypePassCode = null;
                                        // Processor Failover Support CR
                                        objGetCardBINResponse.ProcessorFailoverIndicator = null;

                                        // This fleet trimming matches the branch before. The only
                                        // difference between the two branches is that InputText is
                                        // no longer nulled.
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.147"].ToString()))
                                    {

                                        // Ranked from 6.141 up to below 6.147:
                                        // GiftCardTypePassCode and ProcessorFailoverIndicator are
                                        // kept. The fleet prompts from TrailerNumber onward,
                                        // AlternatePaymentData and CRMToken are still removed.
                                        if (objGetCardBINResponse.FleetPromptsData != null)
                                        {
                                            // From rank 6.141 the top-level fields are all kept
                                            // except AlternatePaymentData and CRMToken. The second
                                            // fleet group is still cleared below, flag and value.
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHoursFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ReeferHours = null;
                                            //AdvFleetDolDol
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.ExtendedDriverID = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.UnitNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetDriverLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicense = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseStateFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TrailerLicenseState = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.FleetID = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceIDFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.TripNumber = null;
                                            //AdvFleetDolDol Ends
                                            objGetCardBINResponse.FleetPromptsData.VoyagerDataFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VoyagerData = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.VehicleLicenseNumber = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumberFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.PONumber = null;

                                            objGetCardBINResponse.FleetPromptsData.MaintainanceID = null;
                                            objGetCardBINResponse.FleetPromptsData.HubometerFlag = null;
                                            objGetCardBINResponse.FleetPromptsData.Hubometer = null;
                                        }
                                        //Alternate Payment Support
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.150"].ToString()))
                                    {
                                        // Ranked from 6.147 up to below 6.150: every
                                        // FleetPromptsData field is kept, and only
                                        // AlternatePaymentData and CRMToken are removed. The
                                        // branch after this one, up to below 6.151, removes
                                        // CRMToken alone.
                                        objGetCardBINResponse.AlternatePaymentData = null;
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                    else if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.151"].ToString()))
                                    {
                                        //PAYMENT-30 Get CRM Token
                                        objGetCardBINResponse.CRMToken = null;
                                    }
                                }
                                //Modify the response contents as per the spec version code ends
                            }
                            catch (Exception ex)
                            {
                                //Don't throw any exception. Continue with response build
                                log.Error("Got exception => " + ex.Message);
                            }
                        }
                    }
                }

                // All branches reach this call with the reply object and the original request,
                // including training mode and the old-BELTETRA reply.
                strValue = BuildGenericResponse(objGetCardBINResponse, strRequest, 1);

            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is not rethrown, so strValue is still
                // empty when returned, even if BuildGenericResponse itself threw.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetCardBINResponse => " + ex.Message);
            }

            // Each call builds a fresh reply object. GlobalVar, AESDK_CONFIG and htSpecVersion are
            // only read, and the only outward effect besides the return value is logging.
            return strValue;
        }
        #endregion

        #endregion
    }
}
