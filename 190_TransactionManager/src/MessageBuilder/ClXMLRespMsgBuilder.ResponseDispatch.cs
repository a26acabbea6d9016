/*
 * Turns a POS request, plus the payment terminal's reply when there is one, into the reply text
 * sent back to the POS. GetResponse picks one builder by searching the upper-cased request and
 * reply for known message names, then passSpecialChar turns numeric escapes in the result back
 * into characters. Each builder below handles three cases: a training object made by the type's
 * flag constructor, a reply built from only the caller's code and text when the terminal gave no
 * reply, or fields copied from the reply parsed by ParseResponse. Every builder below ends with
 * BuildGenericResponse on the original request, and a failure is logged and yields an empty
 * string. Two of them read the shared GlobalVar.AESDKSpecVersion and htSpecVersion to drop fields
 * for older clients.
 */
#region "Namespace"
using System;
using System.Xml.Serialization;
using log4net;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
#endregion

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        /// <summary>
        /// Every builder receives the same two flags in the same order. The training flag wins over
        /// everything else. The second flag says whether strBELTETRAResponse holds a terminal reply
        /// to copy from. BuildCIValidationResponse, BuildBELTETRAConfigurationResponse,
        /// BuildGetTokenResponse and BuildAESDKRegistrationResponse use strResponseCode and
        /// strResponseText only when there is no terminal reply. The result is the built reply
        /// after unescaping, or an empty string when no name matches or something throws.
        /// </summary>
        public string GetResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode = "", string strResponseText = "", ClGaldeNoResponse objClGaldeNoResponse = null)
        {
            // The only assignment that an exception can follow sits inside the inner try below. So
            // whenever the outer catch runs, this is still the empty string, and that is what the
            // caller gets.
            string strXMLResponse = string.Empty;
            // The whole dispatch is wrapped, so no exception from upper-casing, a builder or
            // anything else reaches the caller; failures show up only in the log.
            try
            {
                // The request and reply are upper-cased only for matching, so message names match
                // in any case. The original strings are still what each builder receives. A null
                // request or reply throws here; the outer catch logs it and the method returns an
                // empty string.
                string strRequestMsg = strRequest.ToUpper();
                // The two tests in each condition are joined with OR, so either text alone can
                // select a branch. When the request names one message and the reply names another,
                // the branch that comes first in this chain wins, even if it is not the one the
                // reply matches.
                string strResponseBELTETRA = strBELTETRAResponse.ToUpper();

                // Branches are tested in order and the first substring match wins. A message whose
                // name ends with an earlier name is taken by that earlier branch. Card BIN messages
                // go to the card BIN builder here; token messages reach the later token check.
                if (strRequestMsg.Contains("GETCARDBINREQUEST") || strResponseBELTETRA.Contains("GETCARDBINRESPONSE"))
                {
                    strXMLResponse = BuildGetCardBINResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CANCELLASTTRANSREQUEST") || strResponseBELTETRA.Contains("CANCELLASTTRANSRESPONSE"))
                {
                    // CANCELLASTTRANSREQUEST contains TRANSREQUEST, and CANCELLASTTRANSRESPONSE
                    // contains TRANSRESPONSE. This test must therefore stay above the transaction
                    // test; moved below it, cancel messages would be built by BuildTransResponse.
                    strXMLResponse = BuildCancelLastTransResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("TRANSREQUEST") || strResponseBELTETRA.Contains("TRANSRESPONSE"))
                {
                    // Only the transaction builder receives the caller's already parsed response
                    // object; every other builder parses the reply itself.
                    strXMLResponse = BuildTransResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText, objClGaldeNoResponse);
                }
                else if (strRequestMsg.Contains("CLOSETRANSACTIONREQUEST") || strResponseBELTETRA.Contains("CLOSETRANSACTIONRESPONSE"))
                {
                    // CLOSETRANSACTIONREQUEST has ACTION between TRANS and REQUEST, so it does not
                    // contain TRANSREQUEST and falls past the transaction test to this branch.
                    strXMLResponse = BuildCloseTransctionResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CCTTICKETDISPLAYREQUEST") || strResponseBELTETRA.Contains("CCTTICKETDISPLAYRESPONSE"))
                {
                    strXMLResponse = BuildBELTETRATicketDisplayResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETUSERINPUTREQUEST") || strResponseBELTETRA.Contains("GETUSERINPUTRESPONSE"))
                {
                    strXMLResponse = BuildGetUserInputResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SHOWLISTREQUEST") || strResponseBELTETRA.Contains("SHOWLISTRESPONSE"))
                {
                    strXMLResponse = BuildShowListResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SHOWSCREENREQUEST") || strResponseBELTETRA.Contains("SHOWSCREENRESPONSE") || strRequestMsg.Contains("CONFIRMEMAILREQUEST") || strResponseBELTETRA.Contains("CONFIRMEMAILRESPONSE"))
                {
                    // Show screen and confirm e-mail messages share one builder, so any of these
                    // four names is handled by BuildShowScreenResponse.
                    strXMLResponse = BuildShowScreenResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SIGNATUREREQUEST") || strResponseBELTETRA.Contains("SIGNATURERESPONSE"))
                {
                    // GETSIGNATURESTATUSREQUEST has STATUS between SIGNATURE and REQUEST. It does
                    // not contain SIGNATUREREQUEST, so it passes this branch and reaches its own
                    // branch further down.
                    strXMLResponse = BuildSignatureResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETSTATUSREQUEST") || strResponseBELTETRA.Contains("GETSTATUSRESPONSE"))
                {
                    strXMLResponse = BuildGetStatusResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETLISTINPUTREQUEST") || strResponseBELTETRA.Contains("GETLISTINPUTRESPONSE"))
                {
                    strXMLResponse = BuildGetListInputResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("BYPASSSCREENREQUEST") || strResponseBELTETRA.Contains("BYPASSSCREENRESPONSE"))
                {
                    strXMLResponse = BuildByPassScreenResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("INITADSDKREQUEST") || strResponseBELTETRA.Contains("INITADSDKRESPONSE"))
                {
                    // INITADSDK and INITAESDK differ by one letter and neither contains the other,
                    // so each reaches its own builder whatever their order.
                    strXMLResponse = BuildInitADSDKResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("INITAESDKREQUEST") || strResponseBELTETRA.Contains("INITAESDKRESPONSE"))
                {
                    strXMLResponse = BuildInitAESDKResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SESSIONREQUEST") || strResponseBELTETRA.Contains("SESSIONRESPONSE"))
                {
                    // SESSIONREQUEST is not inside GETSESSIONTOKENREQUEST because TOKEN sits
                    // between SESSION and REQUEST, so session token messages are not taken here.
                    strXMLResponse = BuildSessionResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("UPDATECARDREQUEST") || strResponseBELTETRA.Contains("UPDATECARDRESPONSE"))
                {
                    strXMLResponse = BuildUpdateCardResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("AESDKREGISTRATIONREQUEST") || strResponseBELTETRA.Contains("AESDKREGISTRATIONRESPONSE"))
                {
                    // DEREGISTRATIONREQUEST does not contain AESDKREGISTRATIONREQUEST, and a bare
                    // REGISTRATIONREQUEST is never tested. Deregistration therefore passes this
                    // branch and reaches its own near the end.
                    strXMLResponse = BuildAESDKRegistrationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("PLCCAPPLICATIONREQUEST") || strResponseBELTETRA.Contains("PLCCAPPLICATIONRESPONSE"))
                {
                    strXMLResponse = BuildPLCCApplicationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETSIGNATURESTATUSREQUEST") || strResponseBELTETRA.Contains("GETSIGNATURESTATUSRESPONSE"))
                {
                    strXMLResponse = BuildGetSignatureStatusResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("FLOORLIMITOVERRIDEREQUEST") || strResponseBELTETRA.Contains("FLOORLIMITOVERRIDERESPONSE"))
                {
                    strXMLResponse = BuildFloorLimitOverrideResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("EMAILOPTIONREQUEST") || strResponseBELTETRA.Contains("EMAILOPTIONRESPONSE"))
                {
                    strXMLResponse = BuildEmailOptionResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CALIBRATECCTREQUEST") || strResponseBELTETRA.Contains("CALIBRATECCTRESPONSE") || strRequestMsg.Contains("CALIBRATIONREQUEST") || strResponseBELTETRA.Contains("CALIBRATIONRESPONSE"))
                {
                    // Both calibration spellings, CALIBRATECCT and CALIBRATION, lead to the same
                    // builder.
                    strXMLResponse = BuildCalibrateBELTETRAResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("RESTARTCCTREQUEST") || strResponseBELTETRA.Contains("RESTARTCCTRESPONSE"))
                {
                    strXMLResponse = BuildRestartBELTETRAResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETCUSTOMERIDREQUEST") || strResponseBELTETRA.Contains("GETCUSTOMERIDRESPONSE"))
                {
                    strXMLResponse = BuildGetCustomerIDResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SETCASHBACKLIMITREQUEST") || strResponseBELTETRA.Contains("SETCASHBACKLIMITRESPONSE"))
                {
                    strXMLResponse = BuildSetCashBackLimitResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("OTHERAMOUNTREQUEST") || strResponseBELTETRA.Contains("OTHERAMOUNTRESPONSE"))
                {
                    strXMLResponse = BuildOtherAmountResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("UPLOADSTOREDBATCHREQUEST") || strResponseBELTETRA.Contains("UPLOADSTOREDBATCHRESPONSE"))
                {
                    // UPLOADSTOREDBATCHREQUEST and GETSTOREDBATCHREQUEST share STOREDBATCHREQUEST,
                    // but neither contains the other, so upload and get each reach their own
                    // builder.
                    strXMLResponse = BuildUploadStoredBatchResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("WICCARDREQUEST") || strResponseBELTETRA.Contains("WICCARDRESPONSE"))
                {
                    strXMLResponse = BuildWICCardResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETSTOREDBATCHREQUEST") || strResponseBELTETRA.Contains("GETSTOREDBATCHRESPONSE"))
                {
                    strXMLResponse = BuildGetStoredBatchResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETACCOUNTLOOKUPREQUEST") || strResponseBELTETRA.Contains("GETACCOUNTLOOKUPRESPONSE"))
                {
                    strXMLResponse = BuildGetAccountLookupResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("EXITADSDKREQUEST") || strResponseBELTETRA.Contains("EXITADSDKRESPONSE"))
                {
                    strXMLResponse = BuildExitADSDKResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETSCPDETAILSREQUEST") || strResponseBELTETRA.Contains("GETSCPDETAILSRESPONSE"))
                {
                    strXMLResponse = BuildGetSCPDetailsResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("LOGINREQUEST") || strResponseBELTETRA.Contains("LOGINRESPONSE"))
                {
                    strXMLResponse = BuildLoginResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETCONFIGREQUEST") || strResponseBELTETRA.Contains("GETCONFIGRESPONSE"))
                {
                    // GETCONFIGREQUEST is not a substring of GETCONFIGPARAMREQUEST because PARAM
                    // sits in between. Parameter reads are left for the GETCONFIGPARAM branch.
                    strXMLResponse = BuildGetConfigResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETCHECKDETAILREQUEST") || strResponseBELTETRA.Contains("GETCHECKDETAILRESPONSE"))
                {
                    strXMLResponse = BuildGetCheckDetailResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CHECKCONFIRMATIONREQUEST") || strResponseBELTETRA.Contains("CHECKCONFIRMATIONRESPONSE"))
                {
                    strXMLResponse = BuildCheckConfirmationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("PAYMENTCONFIRMATIONREQUEST") || strResponseBELTETRA.Contains("PAYMENTCONFIRMATIONRESPONSE"))
                {
                    strXMLResponse = BuildPaymentConfirmationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CLOSECHECKREQUEST") || strResponseBELTETRA.Contains("CLOSECHECKRESPONSE"))
                {
                    strXMLResponse = BuildCloseCheckResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETTOKENREQUEST") || strResponseBELTETRA.Contains("GETTOKENRESPONSE"))
                {
                    // Only text containing GETTOKENREQUEST lands here. GETSESSIONTOKENREQUEST and
                    // GETBILLERTOKENREQUEST have other words between GET and TOKEN, so they fall
                    // through to their own tests.
                    strXMLResponse = BuildGetTokenResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CCTCONFIGURATIONREQUEST") || strResponseBELTETRA.Contains("CCTCONFIGURATIONRESPONSE"))
                {
                    strXMLResponse = BuildBELTETRAConfigurationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("POSFEATUREDLISTREQUEST") || strResponseBELTETRA.Contains("POSFEATUREDLISTRESPONSE"))
                {
                    strXMLResponse = BuildPOSFeaturedListResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("CIVALIDATIONREQUEST") || strResponseBELTETRA.Contains("CIVALIDATIONRESPONSE"))
                {
                    strXMLResponse = BuildCIValidationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.ToUpper().Contains("GETSESSIONTOKENREQUEST") || strResponseBELTETRA.ToUpper().Contains("GETSESSIONTOKENRESPONSE"))
                {
                    strXMLResponse = BuildGetSessionTokenResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.ToUpper().Contains("GETBILLERTOKENREQUEST") || strResponseBELTETRA.ToUpper().Contains("GETBILLERTOKENRESPONSE"))
                {
                    strXMLResponse = BuildGetBILLERTokenResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.ToUpper().Contains("SETLIMITREQUEST") || strResponseBELTETRA.ToUpper().Contains("SETLIMITRESPONSE"))
                {
                    // SETCASHBACKLIMITREQUEST does not contain SETLIMITREQUEST and is tested
                    // earlier anyway, so only plain limit messages reach this builder.
                    strXMLResponse = BuildSetLimitResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SETSTATICIPADDRREQUEST") || strResponseBELTETRA.Contains("SETSTATICIPADDRRESPONSE"))
                {
                    strXMLResponse = BuildSetStaticIPAddrResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("ORDERREQUEST") || strResponseBELTETRA.Contains("ORDERRESPONSE"))
                {
                    // Being near the end, short names such as ORDERREQUEST and LANEREQUEST see
                    // only texts that no earlier, longer name has taken. Any remaining text that
                    // holds one of them anywhere, even inside a longer unknown name, is built
                    // here.
                    strXMLResponse = BuildOrderResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("LANEREQUEST") || strResponseBELTETRA.Contains("LANERESPONSE"))
                {
                    strXMLResponse = BuildLaneResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("SETCONFIGPARAMREQUEST") || strResponseBELTETRA.Contains("SETCONFIGPARAMRESPONSE"))
                {
                    strXMLResponse = BuildSetConfigParamResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("GETCONFIGPARAMREQUEST") || strResponseBELTETRA.Contains("GETCONFIGPARAMRESPONSE"))
                {
                    // SETCONFIGPARAM and GETCONFIGPARAM differ only in their first three letters,
                    // so each finds its own builder.
                    strXMLResponse = BuildGetConfigParamResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("DEREGISTRATIONREQUEST") || strResponseBELTETRA.Contains("DEREGISTRATIONRESPONSE"))
                {
                    strXMLResponse = BuildGetDeRegistrationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("FILEDOWNLOADERREQUEST") || strResponseBELTETRA.Contains("FILEDOWNLOADERRESPONSE"))
                {
                    strXMLResponse = BuildFileDownloaderResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("<UPGRADEREQUEST>") || strResponseBELTETRA.Contains("<UPGRADERESPONSE>"))
                {
                    // These last three tests include the angle brackets, so they match only an
                    // element written exactly as <UPGRADEREQUEST> and the like. The bare name
                    // inside other text, such as a JSON key, does not match them.
                    strXMLResponse = BuildUpgradeResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("<DEVICEOPERATIONREQUEST>") || strResponseBELTETRA.Contains("<DEVICEOPERATIONRESPONSE>"))
                {
                    strXMLResponse = BuildDeviceOperationResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                else if (strRequestMsg.Contains("<DEVICEDATAREQUEST>") || strResponseBELTETRA.Contains("<DEVICEDATARESPONSE>"))
                {
                    strXMLResponse = BuildDeviceDataResponse(flgBuildTrainingModeResponse, flgIsBELTETRAResponse, strRequest, strBELTETRAResponse, strResponseCode, strResponseText);
                }
                // This keeps the built message so a failure while unescaping still returns the
                // unescaped text rather than an empty string. If no branch matched, the message is
                // empty and stays empty.
                string strXMLResponseE = strXMLResponse;
                try
                {
                    // passSpecialChar runs on every result, including the empty string left when
                    // no branch matched. An empty string holds no escapes and comes back
                    // unchanged.
                    strXMLResponse = passSpecialChar(strXMLResponse);
                }
                catch (Exception ex)
                {
                    strXMLResponse = strXMLResponseE;
                    log.Error(GlobalVar.gThreadNo(1) + " Exception in Special charater parse GetResponse  : " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, without the stack trace or the exception type.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetResponse => " + ex.Message);
            } return strXMLResponse;
        }

        #region Response Methods

        #region PassSpecial Charaters

        /// <summary>
        /// This turns the numeric escapes #60; #61; #62; #38; #126; #123; #125; and #34; back into
        /// &lt; = &gt; &amp; ~ { } and ". For example, "#60;POSID#62;" becomes "&lt;POSID&gt;".
        /// Only the "#nn;" part is replaced, so "&amp;#60;" becomes "&amp;&lt;".
        /// </summary>
        public string passSpecialChar(string strResponse)
        {
            string strOldResponse = strResponse;
            // A null argument makes the first Contains throw. A null input therefore logs an error
            // and returns null, not an empty string.
            try
            {
                // Text without any of these escapes is returned unchanged and no log line is
                // written.
                if (strResponse.Contains("#60;") || strResponse.Contains("#61;") || strResponse.Contains("#62;") ||
                    strResponse.Contains("#38;") || strResponse.Contains("#126;") || strResponse.Contains("#123;") || strResponse.Contains("#125;") || strResponse.Contains("#34;"))
                {
                    // One info line is logged per call that finds any escape, however many escapes
                    // the text holds.
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Special char received in response.");
                    // The replacements run one after another over the whole string, and "#38;" is
                    // handled after "#60;" to "#62;". A "&" produced here is therefore not fed
                    // back into the earlier replacements.
                    strResponse = strResponse.Replace("#60;", "<");
                    strResponse = strResponse.Replace("#61;", "=");
                    strResponse = strResponse.Replace("#62;", ">");
                    strResponse = strResponse.Replace("#38;", "&");
                    strResponse = strResponse.Replace("#126;", "~");
                    strResponse = strResponse.Replace("#123;", "{");
                    strResponse = strResponse.Replace("#125;", "}");
                    // No replacement inserts a '#', so one pass per escape is enough and no new
                    // escape is created. For example, "#38;#34;" ends as an ampersand followed by
                    // a double quote.
                    strResponse = strResponse.Replace("#34;", "\"");
                }
            }
            catch (Exception ex)
            {
                // On failure the whole original input is returned, so the caller never gets a
                // partly unescaped string.
                strResponse = strOldResponse;
                log.Error(GlobalVar.gThreadNo(1) + " Exception in char : " + ex.Message);
            }
            // Text that holds none of the eight escapes is returned as the same string.
            return strResponse;
        }
        #endregion

        #region Private CIValidation Response
        /// <summary>
        /// This builds the card validation reply. In training mode it uses a canned object. For a
        /// failure before the terminal answered, it carries only the given code and text. Otherwise
        /// it carries the card number, type and expiry from the terminal reply.
        /// </summary>
        private string BuildCIValidationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strXMLResponse = string.Empty;
            try
            {
                // The default object is filled field by field in the reply and no-reply branches.
                // The training branch replaces it with a new one.
                CIValidationResponse objCIValidationResponse = new CIValidationResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The constructor taking the flag fills in training values. The request and
                    // reply are ignored in this branch.
                    objCIValidationResponse = new CIValidationResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // Unlike the configuration and token builders, this branch reads no identity
                    // from the request. POSID and the card fields are left unset, and only the
                    // code and text go out.
                    objCIValidationResponse.ResponseCode = strResponseCode;
                    objCIValidationResponse.ResponseText = strResponseText;
                }
                else
                {
                    ClGaldeNoResponse objPlCCApplicationResponse = new ClGaldeNoResponse();
                    // If ParseResponse returns null, the next line throws and the method returns
                    // an empty string.
                    objPlCCApplicationResponse = ParseResponse(strBELTETRAResponse);

                    // POSID is taken from the reply alone. There is no fallback to the request
                    // identity here, so a reply without POSID yields a response without one.
                    objCIValidationResponse.POSID = objPlCCApplicationResponse.POSID;
                    objCIValidationResponse.ResponseCode = objPlCCApplicationResponse.ResponseCode;
                    objCIValidationResponse.ResponseText = objPlCCApplicationResponse.ResponseText;
                    // The response carries the masked card number from the parsed reply, not a
                    // full number.
                    objCIValidationResponse.CardNumber = objPlCCApplicationResponse.MaskedCardNumber;
                    // CardType and CardExp are copied without reformatting; CardExp goes out as
                    // CardExpiryDate.
                    objCIValidationResponse.CardType = objPlCCApplicationResponse.CardType;
                    objCIValidationResponse.CardExpiryDate = objPlCCApplicationResponse.CardExp;
                }
                // Whichever of the three branches ran, the object is passed to
                // BuildGenericResponse together with the original request text, with the same
                // third argument as the other builders here.
                strXMLResponse = BuildGenericResponse(objCIValidationResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BELTETRAConfigurationResponse => " + ex.Message);
            }
            return strXMLResponse;
        }
        #endregion

        #region Private BELTETRAConfiguration Response
        /// <summary>
        /// This builds the terminal configuration reply and fills POSID from the reply, from the
        /// request identity, or from the raw request tag, in that order.
        /// </summary>
        private string BuildBELTETRAConfigurationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strXMLResponse = string.Empty;
            try
            {
                BELTETRAConfigurationResponse objBELTETRAConfigurationResponse = new BELTETRAConfigurationResponse();

                // Training mode ignores both request and reply. The spec-version check sits only
                // in the reply branch, so a training object keeps whatever SessionId its
                // constructor set.
                if (flgBuildTrainingModeResponse)
                {
                    objBELTETRAConfigurationResponse = new BELTETRAConfigurationResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // Only PosID from this identity goes into the response. AppID and BeltetraID
                    // are read just to decide whether the tag fallback below is needed.
                    IdentityData objidentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    // When the request yields no identity at all, POSID is read straight from the
                    // XML tag. This branch does not check the JSON setting.
                    if (string.IsNullOrEmpty(objidentity.PosID) && string.IsNullOrEmpty(objidentity.AppID) && string.IsNullOrEmpty(objidentity.BeltetraID))
                    {
                        objidentity.PosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                    }

                    objBELTETRAConfigurationResponse.POSID = objidentity.PosID;
                    // The caller's code and text go out unchanged, without the five-digit
                    // normalization that the token builder applies.
                    objBELTETRAConfigurationResponse.ResponseCode = strResponseCode;
                    objBELTETRAConfigurationResponse.ResponseText = strResponseText;
                    objidentity = null;
                }
                else
                {
                    ClGaldeNoResponse objPlCCApplicationResponse = new ClGaldeNoResponse();
                    objPlCCApplicationResponse = ParseResponse(strBELTETRAResponse);
                    // POSID, code and text are copied straight from the parsed reply. Unlike the
                    // token builder, the code is not padded to five characters.
                    objBELTETRAConfigurationResponse.POSID = objPlCCApplicationResponse.POSID;
                    objBELTETRAConfigurationResponse.ResponseCode = objPlCCApplicationResponse.ResponseCode;
                    objBELTETRAConfigurationResponse.ResponseText = objPlCCApplicationResponse.ResponseText;

                    // SessionID is copied here and may be cleared by the spec-version check below.
                    objBELTETRAConfigurationResponse.SessionId = objPlCCApplicationResponse.SessionID;

                    // The identity from the terminal reply is used only if at least one of APPID,
                    // POSID or CCTID is present. Otherwise the request identity is used instead.
                    if (string.IsNullOrEmpty(objPlCCApplicationResponse.APPID) && string.IsNullOrEmpty(objPlCCApplicationResponse.POSID) && string.IsNullOrEmpty(objPlCCApplicationResponse.CCTID))
                    {
                        IdentityData objidentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                        if (string.IsNullOrEmpty(objidentity.PosID) && string.IsNullOrEmpty(objidentity.AppID) && string.IsNullOrEmpty(objidentity.BeltetraID))
                        {
                            // The raw request is read with the JSON or the XML tag reader
                            // according to the configured message format, so the right reader must
                            // be picked here.
                            if (AESDK_CONFIG.ISJSON)
                            {
                                objidentity.PosID = GlobalVar.getJSONTagValue(strRequest, "POSID");
                            }
                            else
                            {
                                objidentity.PosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                            }
                        }
                        // Only POSID is taken from the fallback identity. It replaces a reply
                        // POSID that the condition above has already shown to be empty.
                        objBELTETRAConfigurationResponse.POSID = objidentity.PosID;
                    }

                    //Removing Session Token from Configuration Response if Spec Version is less then 6.128	
                    try
                    {
                        // htSpecVersion maps a version string to a number, so versions are
                        // compared by that order and not as text. Versions below 6.128 get no
                        // SessionId, so the field is left out for clients that predate it.
                        if (!string.IsNullOrEmpty(GlobalVar.AESDKSpecVersion))
                        {
                            // The version comes from the shared GlobalVar setting, not from this
                            // request or reply. The same request can therefore get a SessionId or
                            // not, depending on which version is set when the response is built.
                            string strSpecVersion = GlobalVar.AESDKSpecVersion;
                            // A client version missing from the table throws here. This inner
                            // catch logs it and the SessionId is kept, so the response is still
                            // sent.
                            if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                objBELTETRAConfigurationResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildBELTETRAConfigurationResponse => " + ex.Message);
                    }

                    objPlCCApplicationResponse = null;
                }

                // Only the reply branch can clear SessionId; the other two branches never touch it
                // before serialization.
                strXMLResponse = BuildGenericResponse(objBELTETRAConfigurationResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BELTETRAConfigurationResponse => " + ex.Message);
            }
            return strXMLResponse;
        }
        #endregion

        #region BuildGetTokenResponse
        /// <summary>
        /// This builds the token reply from the terminal data: token, card details, name, expiry,
        /// processor token and e-commerce identifiers. Identity falls back to the request when the
        /// reply has none.
        /// </summary>
        public string BuildGetTokenResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strXMLResponse = string.Empty;
            try
            {
                GetTokenResponse objGetCardBINResponse = new GetTokenResponse();

                // The training object skips everything below, including the code normalization, so
                // its code goes out as the constructor set it.
                if (flgBuildTrainingModeResponse)
                {
                    objGetCardBINResponse = new GetTokenResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // When the terminal never answered, APPID, POSID and CCTID still come from the
                    // request. The POS therefore sees its own identity next to the caller's code
                    // and text.
                    IdentityData objidentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    objGetCardBINResponse.APPID = objidentity.AppID;
                    objGetCardBINResponse.POSID = objidentity.PosID;
                    objGetCardBINResponse.CCTID = objidentity.BeltetraID;

                    objGetCardBINResponse.ResponseCode = strResponseCode;
                    objGetCardBINResponse.ResponseText = strResponseText;
                    objidentity = null;
                }
                else
                {
                    ClGaldeNoResponse objPlCCApplicationResponse = new ClGaldeNoResponse();
                    objPlCCApplicationResponse = ParseResponse(strBELTETRAResponse);
                    objGetCardBINResponse.APPID = objPlCCApplicationResponse.APPID;
                    objGetCardBINResponse.POSID = objPlCCApplicationResponse.POSID;
                    objGetCardBINResponse.CCTID = objPlCCApplicationResponse.CCTID;
                    objGetCardBINResponse.ResponseCode = objPlCCApplicationResponse.ResponseCode;

                    // "00" and "000" are both success and become "00000". Other codes are left as
                    // they are for the padding step below.
                    if (objPlCCApplicationResponse.ResponseCode.Length >= 2)
                    {
                        // ToUpper has no effect on digits. A one-character code such as "0" is not
                        // treated as success: it fails the length test and becomes "10000" in the
                        // padding step.
                        if (objPlCCApplicationResponse.ResponseCode.ToUpper() == "00" || objPlCCApplicationResponse.ResponseCode.ToUpper() == "000")
                            objGetCardBINResponse.ResponseCode = "00000";
                    }

                    // Codes still shorter than five characters get a leading "1" and are
                    // zero-padded to four digits. For example, "5" becomes "10005", "051" becomes
                    // "10051", and an empty code becomes "10000". A null code throws and the
                    // method returns an empty string.
                    if (objGetCardBINResponse.ResponseCode.Trim().Length < 5)
                    {
                        // This pads the code from the parsed reply, not the value set above. That
                        // is only equivalent because "00000" is already five characters long and
                        // skips this branch.
                        objGetCardBINResponse.ResponseCode = "1" + objPlCCApplicationResponse.ResponseCode.Trim().PadLeft(4, '0');
                    }
                    // The authorization text is preferred when present; otherwise the general
                    // response text is used.
                    if (!string.IsNullOrEmpty(objPlCCApplicationResponse.AuthorizationResponseText))
                        objGetCardBINResponse.ResponseText = objPlCCApplicationResponse.AuthorizationResponseText;
                    else
                        objGetCardBINResponse.ResponseText = objPlCCApplicationResponse.ResponseText;
                    // The card and key fields are copied unchanged; no masking or formatting of
                    // the token data is done here.
                    objGetCardBINResponse.KI = objPlCCApplicationResponse.KI;
                    objGetCardBINResponse.KIType = objPlCCApplicationResponse.KIType;
                    objGetCardBINResponse.CardType = objPlCCApplicationResponse.CardType;
                    objGetCardBINResponse.CardToken = objPlCCApplicationResponse.CardToken;
                    objGetCardBINResponse.CardEntryMode = objPlCCApplicationResponse.CardEntryMode;
                    objGetCardBINResponse.CardTokenDetailData = objPlCCApplicationResponse.CardTokenDetailData;

                    // When the reply has neither a first nor a last name, the whole cardholder
                    // name goes into LastName and FirstName stays unset.
                    if (string.IsNullOrEmpty(objPlCCApplicationResponse.FirstName) && string.IsNullOrEmpty(objPlCCApplicationResponse.LastName))
                    {
                        objGetCardBINResponse.LastName = objPlCCApplicationResponse.CardHolderName;
                    }
                    else
                    {
                        objGetCardBINResponse.FirstName = objPlCCApplicationResponse.FirstName;
                        objGetCardBINResponse.LastName = objPlCCApplicationResponse.LastName;
                    }
                    // The expiry, customer identifier and processor token are passed through
                    // exactly as they appear in the parsed reply.
                    objGetCardBINResponse.CardExpiryDate = objPlCCApplicationResponse.CardExp;
                    objGetCardBINResponse.CustomerIdentifier = objPlCCApplicationResponse.CustomerIdentifier;
                    objGetCardBINResponse.ProcessorToken = objPlCCApplicationResponse.ProcessorToken;
                    // A fresh ECOMMInfo is always attached in the terminal branch, even when all
                    // four of its values are empty.
                    objGetCardBINResponse.ECOMMInfo = new ECOMMInfo();
                    // StoreIdentifier, TerminalID and TransactionToken in the parsed reply go out
                    // as StoreId, TerminalId and OneTimeToken inside ECOMMInfo.
                    objGetCardBINResponse.ECOMMInfo.MerchantIdentifier = objPlCCApplicationResponse.MerchantIdentifier;
                    objGetCardBINResponse.ECOMMInfo.StoreId = objPlCCApplicationResponse.StoreIdentifier;
                    objGetCardBINResponse.ECOMMInfo.TerminalId = objPlCCApplicationResponse.TerminalID;
                    objGetCardBINResponse.ECOMMInfo.OneTimeToken = objPlCCApplicationResponse.TransactionToken;

                    // All three identity fields are replaced together, and only when all three are
                    // empty in the reply. A reply with just POSID keeps its empty APPID and CCTID.
                    if (string.IsNullOrEmpty(objPlCCApplicationResponse.APPID) && string.IsNullOrEmpty(objPlCCApplicationResponse.POSID) && string.IsNullOrEmpty(objPlCCApplicationResponse.CCTID))
                    {
                        IdentityData objidentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objGetCardBINResponse.APPID = objidentity.AppID;
                        objGetCardBINResponse.POSID = objidentity.PosID;
                        objGetCardBINResponse.CCTID = objidentity.BeltetraID;
                    }
                    objPlCCApplicationResponse = null;
                }
                // All three branches end here, so every token reply, including the training one,
                // goes through BuildGenericResponse with the original request.
                strXMLResponse = BuildGenericResponse(objGetCardBINResponse, strRequest, 1);

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildGetCardBINResponse => " + ex.Message);
            }
            return strXMLResponse;
        }
        #endregion

        #region BuildAESDKRegistrationResponse
        /// <summary>
        /// This builds the SDK registration reply. In the terminal branch, the result code and text
        /// come from the raw reply deserialized as JSON. The identity comes from the request.
        /// </summary>
        public string BuildAESDKRegistrationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strXMLResponse = string.Empty;
            try
            {

                AESDKRegistrationResponse objAESDKRegistrationResponse = new AESDKRegistrationResponse();

                // The training object still passes through the spec-version check that follows the
                // branches, so its CommunicationType can be cleared too.
                if (flgBuildTrainingModeResponse)
                {
                    objAESDKRegistrationResponse = new AESDKRegistrationResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // In this branch SessionId and CorpID come from the request identity. The
                    // terminal branch below does not set SessionId at all.
                    IdentityData objidentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    objAESDKRegistrationResponse.POSID = objidentity.PosID;
                    objAESDKRegistrationResponse.SessionId = objidentity.SessionId;
                    objAESDKRegistrationResponse.CommunicationType = Convert.ToString(AESDK_CONFIG.POS_MODE);
                    objAESDKRegistrationResponse.CorpID = objidentity.CorpID;
                    objAESDKRegistrationResponse.ResponseCode = strResponseCode;
                    objAESDKRegistrationResponse.ResponseText = strResponseText;
                    objidentity = null;
                }
                else
                {
                    ClGaldeNoResponse objPlCCApplicationResponse = new ClGaldeNoResponse();
                    // ParseResponse still runs first. If it throws, the JSON step is never reached
                    // and the method returns an empty string.
                    objPlCCApplicationResponse = ParseResponse(strBELTETRAResponse);

                    TransactionManager.SDKRegistration.RegisterFormfactor_ResponseData obj_RegisterFormfactor_ResponseData = new SDKRegistration.RegisterFormfactor_ResponseData();
                    // The raw terminal reply is deserialized directly as a JSON object, separately
                    // from ParseResponse above. A non-JSON reply throws, and the method returns an
                    // empty string.
                    obj_RegisterFormfactor_ResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<SDKRegistration.RegisterFormfactor_ResponseData>(strBELTETRAResponse);

                    Logger.Write_Info_Log("Parsing Host response.", 1, log);

                    // The same code rules as for tokens apply: "00" and "000" become "00000", and
                    // shorter codes become "1" plus four zero-padded digits, so "7" becomes
                    // "10007".
                    if (obj_RegisterFormfactor_ResponseData.Response_Code.Length >= 2)
                    {
                        // For example, "000" becomes "00000" here, while "0" is too short for this
                        // test and becomes "10000" below.
                        if (obj_RegisterFormfactor_ResponseData.Response_Code.ToUpper() == "00" || obj_RegisterFormfactor_ResponseData.Response_Code.ToUpper() == "000")
                            obj_RegisterFormfactor_ResponseData.Response_Code = "00000";
                    }

                    if (obj_RegisterFormfactor_ResponseData.Response_Code.Trim().Length < 5)
                    {
                        // A null Response_Code throws at the Length test above and ends in the
                        // outer catch.
                        obj_RegisterFormfactor_ResponseData.Response_Code = "1" + obj_RegisterFormfactor_ResponseData.Response_Code.Trim().PadLeft(4, '0');
                    }

                    objPlCCApplicationResponse.ResponseCode = objPlCCApplicationResponse.ResponseCode.PadLeft(5, '0');

                    // POSID and CorpID are taken from the request in its own format. The XML tag
                    // is "CorpID" while the JSON key is "CORPID".
                    if (AESDK_CONFIG.ISJSON)
                    {
                        objAESDKRegistrationResponse.POSID = GlobalVar.getJSONTagValue(strRequest, "POSID");
                        objAESDKRegistrationResponse.CorpID = GlobalVar.getJSONTagValue(strRequest, "CORPID");
                    }
                    else
                    {
                        objAESDKRegistrationResponse.POSID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                        objAESDKRegistrationResponse.CorpID = GlobalVar.Between(strRequest, "<CorpID>", "</CorpID>");
                    }
                    // CommunicationType is always the configured POS mode, not a value from the
                    // terminal reply.
                    objAESDKRegistrationResponse.CommunicationType = Convert.ToString(AESDK_CONFIG.POS_MODE);

                    // The code and text come from the JSON object, not from the ParseResponse
                    // result. Response_Text is passed on as is, with no fallback.
                    objAESDKRegistrationResponse.ResponseCode = obj_RegisterFormfactor_ResponseData.Response_Code;
                    objAESDKRegistrationResponse.ResponseText = obj_RegisterFormfactor_ResponseData.Response_Text;
                    objPlCCApplicationResponse = null;
                }

                //Removing CommunicationType from Response if Spec Version is less then 6.129
                try
                {
                    // This check sits after all three branches, so training and no-reply responses
                    // also lose CommunicationType when the client's version ranks below 6.129 in
                    // htSpecVersion.
                    if (!string.IsNullOrEmpty(GlobalVar.AESDKSpecVersion))
                    {
                        string strSpecVersion = GlobalVar.AESDKSpecVersion;
                        // An unknown client version or a missing 6.129 entry throws here. The
                        // inner catch logs it and CommunicationType is kept, so the response is
                        // still sent.
                        if (int.Parse(htSpecVersion[strSpecVersion].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                        {
                            objAESDKRegistrationResponse.CommunicationType = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildAESDKRegistrationResponse => " + ex.Message);
                }

                // The finished object is serialized against the original request, so the reply
                // follows the request's format.
                strXMLResponse = BuildGenericResponse(objAESDKRegistrationResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                // Failures in the request identity helper or in BuildGenericResponse also end
                // here, and the method returns an empty string.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildUpdateCardResponse => " + ex.Message);
            }
            return strXMLResponse;
        }
        #endregion
        #endregion

    }
}
