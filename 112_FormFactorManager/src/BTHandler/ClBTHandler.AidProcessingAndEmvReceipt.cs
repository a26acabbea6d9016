/*
 * Handles several BT-side tasks on a shared handler. It adjusts the signature-receipt flag in an
 * approved POS transaction response and runs a server-triggered E355 firmware upgrade that answers
 * the POS with a response code. It loads per-processor AID tables from a JSON file into shared
 * list fields, and GetAIDProcessingType later reads those lists, together with the session's EMV
 * tags, to classify a card as debit or credit. It also builds EMV and MSD receipt lines from the
 * same session tags. LoadAIDProcessingData must run before any AID lookup, otherwise every lookup
 * falls back to Credit.
 */
using Ionic.Zip;
using log4net;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Common;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using System;
using System.Threading;
using TransactionManager;

using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using TransactionManager.SDKRegistration;
using UtilityManager = ServiceManager.UtilityManager;

namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Returns the POS response with SignatureReceiptFlag set on its first transaction detail,
        /// or returns strResponse unchanged when the request is type 89, the response cannot be
        /// parsed, the transaction is not approved, or anything throws. The flag comes from
        /// ClE355Communicator.signatureReceiptFlag, the value the card reported, combined with the
        /// amount limit, the credit test and the sale test below.
        /// </summary>
        public string TransRespForSignReceiptFlag(string strResponse, string strPOSRequest)
        {
            try
            {
                try
                {
                    // The request is parsed only to read its TransactionType. A parse failure is
                    // logged in the inner catch and the response is still processed as if the
                    // request were not type 89.
                    TransactionManager.MessageBuilder.APITransDetails.TransRequest objPOSReqInfo = ServiceManager.UtilityManager.GlobalVar.Deserialize<TransactionManager.MessageBuilder.APITransDetails.TransRequest>(strPOSRequest);
                    if (objPOSReqInfo != null)
                    {
                        // Type 89 requests skip flag handling completely, and the caller gets back
                        // exactly the string it passed in.
                        if (objPOSReqInfo.TransactionType == "89")
                        {
                            log.Info(THREAD_ID + "TransType 89 Found. Not going for SignatureFlag Setting.");
                            return strResponse;
                        }

                    }
                }
                catch (Exception ex)
                {
                    log.Info(THREAD_ID + "Exception in TransRespForSignReceiptFlag Request DeSerialize : " + ex.Message);
                }

                // Only the response is rewritten. If Deserialize returns null, the original string
                // is handed back further down.
                TransactionManager.MessageBuilder.TransResponse objPOSRespInfo = ServiceManager.UtilityManager.GlobalVar.Deserialize<TransactionManager.MessageBuilder.TransResponse>(strResponse);
                if (objPOSRespInfo != null)
                {
                    // Only the first detail entry is examined. An empty or null detail list throws
                    // here, and the outer catch returns the original response.
                    if (objPOSRespInfo.TransDetailsData.TransDetailData[0] != null)
                    {
                        string CardType = objPOSRespInfo.TransDetailsData.TransDetailData[0].CardType;
                        // The flag is set only for an approved result code "00000" that carries a
                        // card type. Declines and entries without a card type pass through
                        // untouched.
                        if (objPOSRespInfo.TransDetailsData.TransDetailData[0].ResponseCode == "00000" && !String.IsNullOrEmpty(CardType))
                        {
                            TransactionManager.MessageBuilder.TransDetailData TransDetailData = objPOSRespInfo.TransDetailsData.TransDetailData[0];
                            string TransactionTypeCode = TransDetailData.TransactionTypeCode;
                            string Cardtype = TransDetailData.CardType;
                            double amount = 0;
                            // If TotalApprovedAmount does not parse, amount stays 0, so the limit
                            // test below passes only when the configured limit is zero or less.
                            double.TryParse(TransDetailData.TotalApprovedAmount, out amount);
                            bool isCredit = false;
                            // Substring(2) takes everything from the third character on, so only a
                            // three-character type ending in "C" counts. For example "XYC" gives
                            // "C" and is credit, "XYCZ" gives "CZ" and is not, and "GCC" and "PLC"
                            // are excluded by name. A type shorter than two characters throws and
                            // ends in the outer catch.
                            if (Cardtype.Substring(2).ToUpper() == "C" &&
                                Cardtype.ToUpper() != "GCC" &&
                                Cardtype.ToUpper() != "PLC")
                            {
                                isCredit = true;
                            }

                            log.Info(THREAD_ID + " Signature Receipt Flag from Card " +
                                ClE355Communicator.signatureReceiptFlag);
                            // Each branch below assigns this value, so it is never left empty when
                            // written into the response.
                            string strSignatureReceiptFlag = string.Empty;

                            //check if the card is credit type.
                            if (amount >= ServiceManager.UtilityManager.AESDK_CONFIG.SIGTXNAMOUNTLIMIT & isCredit
                                & (TransactionTypeCode == "1" || TransactionTypeCode == "01"))
                            {
                                //Only if Sale transaction
                                //check if card said 4 or nothing
                                if (ClE355Communicator.signatureReceiptFlag ==
                                    ((int)SignatureReceiptFlag.ARQC_FullReceipt).ToString() ||
                                    ClE355Communicator.signatureReceiptFlag ==
                                    ((int)SignatureReceiptFlag.ARQC).ToString())
                                {
                                    // This path is reached only for a credit sale (type "1" or
                                    // "01") whose amount is at or above
                                    // AESDK_CONFIG.SIGTXNAMOUNTLIMIT. For example, with a limit of
                                    // 50, a credit sale of "75.00" where the card reported ARQC
                                    // also gets ARQC_FullReceipt.
                                    strSignatureReceiptFlag = ((int)SignatureReceiptFlag.ARQC_FullReceipt).ToString();
                                }
                                //check if card said 5
                                else if (ClE355Communicator.signatureReceiptFlag ==
                                    ((int)SignatureReceiptFlag.SignatureFlag).ToString())
                                {
                                    // A signature request from the card is passed to the POS only
                                    // on this qualifying credit-sale path.
                                    strSignatureReceiptFlag = ((int)SignatureReceiptFlag.SignatureFlag).ToString();
                                }
                                else if (ClE355Communicator.signatureReceiptFlag == ((int)SignatureReceiptFlag.Decline).ToString())
                                {
                                    strSignatureReceiptFlag = ((int)SignatureReceiptFlag.Decline).ToString();
                                }
                                //else all other
                                else
                                {
                                    // Any other value the card reported, including an empty one,
                                    // becomes ARQC on the qualifying path.
                                    strSignatureReceiptFlag = ((int)SignatureReceiptFlag.ARQC).ToString();
                                }
                            }
                            //not credit or sale type
                            else if (ClE355Communicator.signatureReceiptFlag ==
                                ((int)SignatureReceiptFlag.Decline).ToString())
                            {
                                // For debit cards, non-sale types or amounts under the limit, only
                                // a Decline from the card is kept as is.
                                strSignatureReceiptFlag = ((int)SignatureReceiptFlag.Decline).ToString();
                            }
                            //else all other
                            else
                            {
                                // Everything else collapses to ARQC here. A card that reported
                                // SignatureFlag on a 20.00 credit sale with a limit of 50 is sent
                                // ARQC, not SignatureFlag.
                                strSignatureReceiptFlag = ((int)SignatureReceiptFlag.ARQC).ToString();
                            }
                            log.Info(THREAD_ID + " SignatureReceiptFlag sent to POS - " + strSignatureReceiptFlag);

                            // Only detail entry 0 is changed. Any further entries keep whatever
                            // flag they arrived with.
                            objPOSRespInfo.TransDetailsData.TransDetailData[0].SignatureReceiptFlag =
                                strSignatureReceiptFlag;

                            // The caller gets a newly serialized string of the whole modified
                            // response object, not an edit of the original text.
                            return ServiceManager.UtilityManager.GlobalVar.Serialize<TransactionManager.MessageBuilder.TransResponse>(objPOSRespInfo);
                        }
                        else
                        {
                            // Non-approved or card-less transactions, a null first entry and an
                            // unparsed response all return the caller's original string.
                            return strResponse;
                        }
                    }
                    else
                    {
                        return strResponse;
                    }
                }
                else
                {
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                // Any failure during response handling is logged and the original response is
                // returned, so the caller always gets a usable string.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintCurrentThread) +
                    "Error in TransRespForSignReceiptFlag : " + ex.Message);
                return strResponse;
            }
        }


        /// <summary>
        /// Parameter : Input - XML Message
        /// Return - Success or Failure
        /// </summary>
        public string UpgradeE355Firmware(string input)
        {
            // Every exit path assigns a POS response built by objRespMsgBuilder. The codes are
            // 00000 for success, 40053 for a failed push, 40054 when no firmware trigger is found
            // and 40001 for an empty request or any exception.
            string strResponse = string.Empty;
            try
            {
                // Stays 0 unless the update upload runs. Only a return value of 1 counts as
                // success.
                int resultFlag = 0;

                //build GetAutoDownloadDetails request 
                string strGetAutoDownloadDetailsRequest = objWinRegistration.Build_GetAutoDownloadDetails_Request(ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                ClAutoInstallManager autoInstallManager = new ClAutoInstallManager();

                // An empty request string stops the upgrade before any server call and answers
                // 40001.
                if (!string.IsNullOrEmpty(strGetAutoDownloadDetailsRequest))
                {
                    DateTime requestTime = DateTime.Now;
                    // The request is sent with the code "07" and the current time, and the raw
                    // reply is logged before parsing.
                    string strGetAutoInstallResponse = DoGaldeNoCommunication(strGetAutoDownloadDetailsRequest, requestTime,
                            "07", THREAD_ID);
                    log.Info(THREAD_ID + "GetAutoDownloadDetails Response: " + strGetAutoInstallResponse);
                    JsonSerializerSettings sst = new JsonSerializerSettings();
                    sst.NullValueHandling = NullValueHandling.Ignore;
                    // The first three characters of the reply are skipped before JSON parsing, and
                    // null members are ignored. A null reply or one shorter than three characters
                    // throws and ends as 40001 in the catch.
                    ClGetAutoDownloadDetailsResponse objGetAutoInstallResponse = JsonConvert.DeserializeObject<ClGetAutoDownloadDetailsResponse>(strGetAutoInstallResponse.Substring(3), sst);
                    ServiceManager.UtilityManager.JSONPARAMS objParams = new ServiceManager.UtilityManager.JSONPARAMS();
                    // The FormFactorInstallation part of the server reply is turned into
                    // JSONPARAMS. Its trigger, download type, OS version and response fields drive
                    // everything below.
                    objParams = ParseJSONReponse(objGetAutoInstallResponse.FormFactorInstallation);

                    //if trigger for auto download is ON then only auto download process will happen
                    if (objParams.AutoDownloadFlag == "1" || objParams.AutoDownloadFlag == "01")
                    {
                        // Only download type "3" or "03" is treated as a firmware upgrade. Any
                        // other type with the trigger on gets the same 40054 answer as no trigger
                        // at all.
                        if (objParams.DownloadType == "3" || objParams.DownloadType == "03")
                        {
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Trigger for Firmware Upgrade has found");
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Going for SCP Download.");
                            // The returned file name is used below to build both folder paths, so
                            // the file is expected under that exact name.
                            string fileName = autoInstallManager.DownloadFileFromWinSCPHost(objParams);
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Downloaded file name received in GetDummyTemplate function : " + fileName);
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "File Downloaded Successfully");

                            String oldFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Data\\" + fileName;
                            String newFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\" + fileName;
                            // Moves the downloaded file from the LocalBackup folder into the Data
                            // folder under the base directory. File.Move throws if the source is
                            // missing or the destination already exists, which ends the upgrade
                            // with 40001.
                            System.IO.File.Move(newFilePath, oldFilePath);

                            // A return value of 1 from UploadesUpdatesForBELTETRA means success. Any
                            // other value is reported to the POS as a firmware push failure
                            // (40053) and to the server with status "012".
                            resultFlag = UploadesUpdatesForBELTETRA(objParams);

                            Thread.Sleep(10000); //Giving 10 sec time to prepare the file

                            // The POS response and the server status report are both decided from
                            // resultFlag after the wait.
                            if (resultFlag == 1)
                            {
                                // On success the POS gets 00000 APPROVAL, and the server is told
                                // status "000" with the OS version, MAC address, device "E355" and
                                // the BT form factor code.
                                strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000", "APPROVAL", null);
                                autoInstallManager.PerformConfirmEventUpgradeStatus("000",
                                    objParams.RESPONSE_TEXT, "03",
                                    objParams.OSVERSION, ServiceManager.UtilityManager.GlobalVar.GetMACAddress(), "E355",
                                    Installation_FormFactorCode.BT, string.Empty, resultFlag);
                                return strResponse;
                            }
                            else
                            {
                                // These two fields are overwritten before the status report, so
                                // the server receives the failure text rather than the one from
                                // the download details.
                                objParams.RESPONSE_CODE = "40000";
                                objParams.RESPONSE_TEXT = "FIRMWARE UPGRADE UPGRADE FAILED";
                                strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty,
                                    "40053", "Firmware Push Failure", null);
                                // The failure report uses status "012" and passes 1 as the last
                                // argument, not resultFlag.
                                autoInstallManager.PerformConfirmEventUpgradeStatus("012",
                                    objParams.RESPONSE_TEXT, "03",
                                    objParams.OSVERSION, ServiceManager.UtilityManager.GlobalVar.GetMACAddress(), "E355",
                                    Installation_FormFactorCode.BT, string.Empty, 1);
                                return strResponse;
                            }
                        }
                        else
                        {
                            // The trigger is on but the download type is something other than 3,
                            // so nothing is downloaded and the POS gets 40054.
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Trigger has found. But Trigger is NOT for Firmware Upgrade. Skip Firmware Upgrade.");
                            strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40054", "Trigger Not Found", null);
                            return strResponse;
                        }
                    }
                    else
                    {
                        // With AutoDownloadFlag other than "1" or "01" no download happens and the
                        // POS gets 40054.
                        log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Trigger Does NOT Found. Skip Firmware Upgrade.");
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40054", "Trigger Not Found", null);
                        return strResponse;
                    }
                }
                else
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received Empty GetAutoDownloadDetails Request.");
                    strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001", "REQUEST VALIDATION FAILED", null);
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed parse, download, move or upload, is logged and
                // reported to the POS as 40001 without a server status report.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Error in UpgradeE355Firmware : " + ex.Message);
                strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001", "REQUEST VALIDATION FAILED", null);
                return strResponse;
            }
        }

        public void LoadAIDProcessingData()
        {
            try
            {
                // Reads AIDProcessing.json from the application base directory. A missing file
                // throws and is only logged, which leaves the AID lists as they were.
                StreamReader sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "AIDProcessing.json");
                String input = sr.ReadToEnd();
                sr.Close();

                JsonSerializerSettings sst = new JsonSerializerSettings();
                sst.NullValueHandling = NullValueHandling.Ignore;

                // objInstallParams keeps the whole file with one section per processor, and only
                // one section is copied into the lists below.
                objInstallParams = JsonConvert.DeserializeObject<ClAIDProcessing>(input, sst);

                // PROCESSORMODE decides which processor section feeds the shared lists. A mode
                // that matches none of the branches leaves every list unchanged.
                int processorMode = ServiceManager.UtilityManager.AESDK_CONFIG.PROCESSORMODE;
                // Each branch replaces the Visa, MasterCard, Amex, Discover, CUP, DNA and JCB
                // lists with that processor's Data entries. A missing section or card entry throws
                // partway, and lists assigned before the throw keep their new values.
                if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.Quarevo)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading FDMS AID Processsing Data");
                    lstVisa = objInstallParams.FDMS.Visa.Data;
                    lstMasterCard = objInstallParams.FDMS.MasterCard.Data;
                    lstAmex = objInstallParams.FDMS.Amex.Data;
                    lstDiscover = objInstallParams.FDMS.Discover.Data;
                    lstCUP = objInstallParams.FDMS.CUP.Data;
                    lstDNA = objInstallParams.FDMS.DNA.Data;
                    lstJCB = objInstallParams.FDMS.JCB.Data;
                }
                else if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.TSYS)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading TSYS AID Processsing Data");
                    lstVisa = objInstallParams.TSYS.Visa.Data;
                    lstMasterCard = objInstallParams.TSYS.MasterCard.Data;
                    lstAmex = objInstallParams.TSYS.Amex.Data;
                    lstDiscover = objInstallParams.TSYS.Discover.Data;
                    lstCUP = objInstallParams.TSYS.CUP.Data;
                    lstDNA = objInstallParams.TSYS.DNA.Data;
                    lstJCB = objInstallParams.TSYS.JCB.Data;
                }
                else if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.Chase)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading CHASE AID Processsing Data");
                    lstVisa = objInstallParams.CHASE.Visa.Data;
                    lstMasterCard = objInstallParams.CHASE.MasterCard.Data;
                    lstAmex = objInstallParams.CHASE.Amex.Data;
                    lstDiscover = objInstallParams.CHASE.Discover.Data;
                    lstCUP = objInstallParams.CHASE.CUP.Data;
                    lstDNA = objInstallParams.CHASE.DNA.Data;
                    lstJCB = objInstallParams.CHASE.JCB.Data;
                }
                else if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.Elavon)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading Elavon AID Processsing Data");
                    lstVisa = objInstallParams.Elavon.Visa.Data;
                    lstMasterCard = objInstallParams.Elavon.MasterCard.Data;
                    lstAmex = objInstallParams.Elavon.Amex.Data;
                    lstDiscover = objInstallParams.Elavon.Discover.Data;
                    lstCUP = objInstallParams.Elavon.CUP.Data;
                    lstDNA = objInstallParams.Elavon.DNA.Data;
                    lstJCB = objInstallParams.Elavon.JCB.Data;
                }
                else if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.Cardnet)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading Cardnet AID Processsing Data");
                    lstVisa = objInstallParams.Cardnet.Visa.Data;
                    lstMasterCard = objInstallParams.Cardnet.MasterCard.Data;
                    lstAmex = objInstallParams.Cardnet.Amex.Data;
                    lstDiscover = objInstallParams.Cardnet.Discover.Data;
                    lstCUP = objInstallParams.Cardnet.CUP.Data;
                    lstDNA = objInstallParams.Cardnet.DNA.Data;
                    lstJCB = objInstallParams.Cardnet.JCB.Data;
                }
                else if (processorMode == (int)ServiceManager.UtilityManager.ProcessorType.Moneris)
                {
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Loading Moneris AID Processsing Data");
                    lstVisa = objInstallParams.Moneris.Visa.Data;
                    lstMasterCard = objInstallParams.Moneris.MasterCard.Data;
                    lstAmex = objInstallParams.Moneris.Amex.Data;
                    lstDiscover = objInstallParams.Moneris.Discover.Data;
                    lstCUP = objInstallParams.Moneris.CUP.Data;
                    lstDNA = objInstallParams.Moneris.DNA.Data;
                    lstJCB = objInstallParams.Moneris.JCB.Data;
                    // lstInterac is assigned only for Moneris. Other modes leave it at whatever it
                    // held before, and GetAIDProcessingType still searches it when it is not null.
                    lstInterac = objInstallParams.Moneris.Interac.Data;
                }
                // Reached only if every assignment in the chosen branch succeeded, or if no branch
                // matched at all.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "AID Data loaded successfully");
            }
            catch (Exception ex)
            {
                // Errors are only logged, so later lookups run against whatever the lists hold,
                // and null lists are skipped.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Error in LoadAIDProcessingData : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns Debit or Credit for the given AID. It first derives a CVM type from the first
        /// two characters of EMV tag 9F34 in the session, then passes it to GetProcessingType with
        /// the first matching entry from the AID lists. With no match or any exception it returns
        /// Credit.
        /// </summary>
        public int GetAIDProcessingType(string strAID)
        {
            try
            {
                string tagValue = string.Empty;
                // A missing tag leaves tagValue null, which is turned into an empty string below
                // and then falls through to NO CVM.
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue("9F34", out tagValue);
                if (!string.IsNullOrEmpty(tagValue))
                {
                    // Keeps only the first two hex characters of the tag, the byte that every
                    // comparison below tests. A one-character value throws and the method returns
                    // Credit.
                    tagValue = tagValue.Substring(0, 2);
                }

                log.Info(THREAD_ID + "CVMMethod from EMV tag : " + tagValue);

                tagValue = tagValue ?? string.Empty;

                string strPinByPass = string.Empty;
                ClientSessionManager.Instance.TokenSessionInfo.TryGetValue("IsPinByPass", out strPinByPass);

                string strCVMType = string.Empty;
                // Because && binds tighter than ||, this is three separate cases: a Visa or Visa
                // common debit RID with "28", a MasterCard RID with "01", or an Amex RID with
                // "41". An AID shorter than ten characters throws here and the method returns
                // Credit.
                if ((strAID.Substring(0, 10) == VISA_RID || strAID.Substring(0, 10) == VISA_COMMONDEBIT_RID) && tagValue == "28" || (strAID.Substring(0, 10) == MASTER_CARD_RID && tagValue == "01") || (strAID.Substring(0, 10) == AMEX_RID && tagValue == "41"))
                {
                    strCVMType = ((int)AIDProcessingFlag.CDCVM).ToString();
                    log.Info(THREAD_ID + "CVMMethod = CDCVM");
                }
                else if (tagValue.ToUpper() == "1E" || tagValue.ToUpper() == "0E" || tagValue.ToUpper() == "5E")
                {
                    // The CDCVM test runs first, so "01" on a MasterCard AID is CDCVM while "01"
                    // on any other AID falls to OFFLine PIN below.
                    strCVMType = ((int)AIDProcessingFlag.Signature).ToString();
                    log.Info(THREAD_ID + "CVMMethod = SIGNATURE");
                }
                else if (tagValue == "01" || tagValue == "41" || tagValue == "04" || tagValue == "44"
                    || tagValue.ToUpper() == "03" || tagValue.ToUpper() == "43"
                    || tagValue.ToUpper() == "05" || tagValue.ToUpper() == "45")
                {
                    // For example, tag 9F34 "4403..." gives "44" and OfflinePin, unless the CDCVM
                    // case above already matched.
                    strCVMType = ((int)AIDProcessingFlag.OfflinePin).ToString();
                    log.Info(THREAD_ID + "CVMMethod = OFFLine PIN");
                }
                else if (tagValue == "02" || tagValue == "42")
                {
                    // "02" and "42" are the only values treated as online PIN. The receipt method
                    // below also prints its PIN line for them.
                    strCVMType = ((int)AIDProcessingFlag.OnlinePin).ToString();
                    log.Info(THREAD_ID + "CVMMethod = ONLine PIN");
                }
                else
                {
                    // An empty tag or any value not listed above counts as NO CVM.
                    strCVMType = ((int)AIDProcessingFlag.NoCVM).ToString();
                    log.Info(THREAD_ID + "CVMMethod = NO CVM");
                }

                // The lists are searched in a fixed order, Visa, MasterCard, Amex, Discover, CUP,
                // DNA, JCB, then Interac. The first entry whose AID matches decides the result, so
                // an AID listed twice resolves from the earlier list.
                if (lstVisa != null)
                {
                    //1. Checking in the Visa List
                    foreach (var v in lstVisa)
                    {
                        if (v.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from Visa List");
                            return GetProcessingType(v, strCVMType);
                        }
                    }
                }

                if (lstMasterCard != null)
                {
                    //2. Checking in the MasterCard List                    
                    foreach (var mc in lstMasterCard)
                    {
                        if (mc.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from MasterCard List");
                            return GetProcessingType(mc, strCVMType);
                        }
                    }
                }

                if (lstAmex != null)
                {
                    //3. Checking in the Amex List
                    foreach (var a in lstAmex)
                    {
                        // Amex entries are matched against only the first ten characters of the
                        // AID, while every other list needs the full AID to be equal.
                        if (a.AID == strAID.Substring(0, 10))
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from Amex List");
                            return GetProcessingType(a, strCVMType);
                        }
                    }
                }

                if (lstDiscover != null)
                {
                    //4. Checking in the Discover List
                    foreach (var d in lstDiscover)
                    {
                        if (d.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from Discover List");
                            return GetProcessingType(d, strCVMType);
                        }
                    }
                }

                if (lstCUP != null)
                {
                    //5. Checking in the CUP List
                    foreach (var c in lstCUP)
                    {
                        if (c.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from CUP List");
                            return GetProcessingType(c, strCVMType);
                        }
                    }
                }

                if (lstDNA != null)
                {
                    //6. Checking in the DNA List
                    foreach (var dna in lstDNA)
                    {
                        if (dna.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from DNA List");
                            return GetProcessingType(dna, strCVMType);
                        }
                    }
                }

                if (lstJCB != null)
                {
                    //7. Checking in the JCB List
                    foreach (var j in lstJCB)
                    {
                        if (j.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from JCB List");
                            return GetProcessingType(j, strCVMType);
                        }
                    }
                }

                // Interac entries exist only after a Moneris load. In other modes this list may be
                // null and is then skipped.
                if (lstInterac != null)
                {
                    //8. Checking in the Interac List
                    foreach (var j in lstInterac)
                    {
                        if (j.AID == strAID)
                        {
                            log.Info(THREAD_ID + "Getting AID Processing type from Interac List");
                            return GetProcessingType(j, strCVMType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "Error in GetAIDProcessingType : " + ex.Message);
            }
            // Used when no list holds the AID, when all lists are null, and after any exception.
            return (int)AIDProcessingFlag.Credit;
        }

        /// <summary>
        /// Picks the field of AIDData that matches the CVM type: OnlinePin, OfflinePin, Signature,
        /// NoCVM or CDCVM. Only the value "D" in that field gives Debit. For example, strCVMFlag
        /// equal to the OfflinePin code with AIDData.OfflinePin "D" returns Debit, while "C", empty
        /// or null returns Credit.
        /// </summary>
        public int GetProcessingType(Data AIDData, string strCVMFlag)
        {
            // Starts as Credit, so an unknown CVM string or an exception such as a null AIDData
            // still returns Credit.
            int intCardType = (int)AIDProcessingFlag.Credit;
            try
            {
                if (strCVMFlag == ((int)AIDProcessingFlag.OnlinePin).ToString())
                {
                    if (AIDData.OnlinePin == "D")
                    {
                        intCardType = (int)AIDProcessingFlag.Debit;
                    }
                    else
                    {
                        intCardType = (int)AIDProcessingFlag.Credit;
                    }
                }
                else if (strCVMFlag == ((int)AIDProcessingFlag.OfflinePin).ToString())
                {
                    if (AIDData.OfflinePin == "D")
                    {
                        intCardType = (int)AIDProcessingFlag.Debit;
                    }
                    else
                    {
                        intCardType = (int)AIDProcessingFlag.Credit;
                    }
                }
                else if (strCVMFlag == ((int)AIDProcessingFlag.Signature).ToString())
                {
                    if (AIDData.Signature == "D")
                    {
                        intCardType = (int)AIDProcessingFlag.Debit;
                    }
                    else
                    {
                        intCardType = (int)AIDProcessingFlag.Credit;
                    }
                }
                else if (strCVMFlag == ((int)AIDProcessingFlag.NoCVM).ToString())
                {
                    if (AIDData.NoCVM == "D")
                    {
                        intCardType = (int)AIDProcessingFlag.Debit;
                    }
                    else
                    {
                        intCardType = (int)AIDProcessingFlag.Credit;
                    }
                }
                else if (strCVMFlag == ((int)AIDProcessingFlag.CDCVM).ToString())
                {
                    if (AIDData.CDCVM == "D")
                    {
                        intCardType = (int)AIDProcessingFlag.Debit;
                    }
                    else
                    {
                        intCardType = (int)AIDProcessingFlag.Credit;
                    }
                }
                else
                {
                    // A CVM string that matches none of the five codes is treated as credit
                    // without looking at AIDData.
                    intCardType = (int)AIDProcessingFlag.Credit;
                }

                // The log records only the final outcome, Debit or Credit, not which CVM field
                // produced it.
                if (intCardType == (int)AIDProcessingFlag.Debit)
                {
                    log.Info(THREAD_ID + "Card Type Set = DEBIT");
                }
                else
                {
                    log.Info(THREAD_ID + "Card Type Set = CREDIT");
                }
            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "Error in GetProcessingType : " + ex.Message);
            }
            return intCardType;
        }

        /// <summary>
        /// Builds EMV receipt lines from the arguments and the session EMV tags. The lines are
        /// amount, card description, approval code, then AID, TVR, IAD, TSI, ARC, cryptogram,
        /// preferred name and label when each tag is present, then TC and the response date and
        /// time. It can return null only if a failure happens before the object is created.
        /// </summary>
        public TransactionManager.MessageBuilder.AdditionalReceiptInfo GetAdditionalReceiptInfoForEMV(string strAmount, string strApprovalCode, string cardType, string entryMode, string strDate, string strTime, string strLanguageIndicator)
        {
            TransactionManager.MessageBuilder.AdditionalReceiptInfo additionalReceiptInfo = null;
            try
            {
                string strAmountField = string.Empty;
                string strCardField = string.Empty;
                string strApprCodeField = string.Empty;
                string strApplCodeField = string.Empty;
                string strAppPreName = string.Empty;
                string strAppLabel = string.Empty;


                // Language indicator "04" or "4" selects French labels. Every other value,
                // including null, selects English.
                if (strLanguageIndicator == "04" || strLanguageIndicator == "4")
                {
                    strAmountField = "Montant:";
                    strCardField = "Carte:";
                    strApprCodeField = "Code de confirmation:";
                    strApplCodeField = "CRYPTOGRAMME D'APPLICATION:";
                    strAppPreName = "NOM PREFERE DE L'APPLICATION:";
                    strAppLabel = "ETIQUETTE D'APPLICATION:";

                }
                else
                {
                    strAmountField = "Amount:";
                    strCardField = "CARD:";
                    strApprCodeField = "APPROVAL CODE:";
                    strApplCodeField = "APPLICATION CRYPTOGRAM:";
                    strAppPreName = "APPLICATION PREFERRED NAME:";
                    strAppLabel = "APPLICATION LABEL:";
                }

                // The object is created before any tag is read, so an exception later returns it
                // with the lines added so far.
                additionalReceiptInfo = new TransactionManager.MessageBuilder.AdditionalReceiptInfo();
                additionalReceiptInfo.Line = new List<string>();

                // The currency text is fixed, and strAmount is used exactly as given with no
                // formatting.
                additionalReceiptInfo.Line.Add(strAmountField + "USD $" + strAmount);
                string strTagKey = "50";
                string tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strCardType = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    // Tag 50 is stored in the session as hex and decoded to text here. With no tag
                    // the card description starts with a space.
                    strCardType = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                log.Info(THREAD_ID + "While getting Additional Rec. Info CardType " + cardType + " EntryMode " + entryMode);
                strCardType += " ";
                // The third character of cardType decides DEBIT. "GCC" has "C" there and is caught
                // by the next test. A cardType shorter than three characters throws and leaves
                // only the amount line.
                if (cardType.Substring(2, 1) == "D")
                {
                    //Debit
                    strCardType += "DEBIT";
                }
                else if (cardType == "GCC")
                {
                    strCardType += "GIFT";
                }
                else
                {
                    //Credit
                    strCardType += "CREDIT";
                }
                strCardType += " ";
                // Entry mode "6" adds EMV and "17" adds CTLS EMV. Any other mode leaves the
                // description ending in a space.
                if (entryMode == "6")
                {
                    strCardType += "EMV";
                }
                else if (entryMode == "17")
                {
                    strCardType += "CTLS EMV";
                }

                additionalReceiptInfo.Line.Add(strCardField + strCardType);
                additionalReceiptInfo.Line.Add(strApprCodeField + strApprovalCode);
                //Add EMV Tags
                strTagKey = "4F";
                // Each tag below is read again from the session, and its line is added only when
                // the value is non-empty. The raw hex is printed for AID, TVR, IAD, TSI, ARC and
                // the cryptogram.
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAID = tagValue;
                if (!String.IsNullOrEmpty(strAID))
                {
                    additionalReceiptInfo.Line.Add("AID:" + strAID);
                }
                strTagKey = "95";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strTVR = tagValue;
                if (!String.IsNullOrEmpty(strTVR))
                {
                    additionalReceiptInfo.Line.Add("TVR:" + strTVR);
                }
                strTagKey = "9F10";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strIAD = tagValue;
                if (!String.IsNullOrEmpty(strIAD))
                {
                    additionalReceiptInfo.Line.Add("IAD:" + strIAD);
                }
                strTagKey = "9B";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strTSI = tagValue;
                if (!String.IsNullOrEmpty(strTSI))
                {
                    additionalReceiptInfo.Line.Add("TSI:" + strTSI);
                }
                strTagKey = "8A";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strARC = tagValue;
                if (!String.IsNullOrEmpty(strARC))
                {
                    additionalReceiptInfo.Line.Add("ARC:" + strARC);
                }

                strTagKey = "9F26";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                // The cryptogram from tag 9F26 is printed twice, once under the application
                // cryptogram label and again as the TC line near the end.
                string strACryptogram = tagValue;
                if (!String.IsNullOrEmpty(strACryptogram))
                {
                    additionalReceiptInfo.Line.Add(strApplCodeField + strACryptogram);
                }
                strTagKey = "9F12";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAppPreferredName = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    // Tag 9F12 is hex-decoded like tag 50 before it is printed as the preferred
                    // name.
                    strAppPreferredName = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                if (!String.IsNullOrEmpty(strAppPreferredName))
                {
                    additionalReceiptInfo.Line.Add(strAppPreName + strAppPreferredName);
                }
                // Tag 50 was already decoded for the card description. It is decoded again here
                // for its own label line.
                strTagKey = "50";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAppLabels = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    strAppLabels = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                if (!String.IsNullOrEmpty(strAppLabels))
                {
                    additionalReceiptInfo.Line.Add(strAppLabel + strAppLabels);
                }

                // Uses the cryptogram value captured above rather than reading the session again.
                if (!String.IsNullOrEmpty(strACryptogram))
                {
                    additionalReceiptInfo.Line.Add("TC:" + strACryptogram);
                }
                // Date and time are always added, even when empty, because they come from the
                // arguments rather than tags.
                additionalReceiptInfo.Line.Add("RespDate:" + strDate);
                additionalReceiptInfo.Line.Add("RespTime:" + strTime);
            }
            catch (Exception ex)
            {
                log.Info("Error in GetAdditionalReceiptInfoForEMV : " + ex.Message);
            }
            // The object is returned even if an exception stopped it partway, so callers may get
            // fewer lines than normal.
            return additionalReceiptInfo;
        }

        /// <summary>
        /// Builds receipt lines for non-EMV entries: amount, card description and approval code,
        /// with no EMV tags read. The description is the name returned by GetFullCardType followed
        /// by DEBIT, GIFT or CREDIT and an entry mode. strDate and strTime are accepted but never
        /// added.
        /// </summary>
        public TransactionManager.MessageBuilder.AdditionalReceiptInfo GetAdditionalReceiptInfoForMSD(string strAmount, string strApprovalCode, string cardType, string entryMode, string strDate, string strTime, string strLanguageIndicator)
        {
            TransactionManager.MessageBuilder.AdditionalReceiptInfo additionalReceiptInfo = null;
            try
            {
                string strAmountField = string.Empty;
                string strCardField = string.Empty;
                string strApprCodeField = string.Empty;

                if (strLanguageIndicator == "04" || strLanguageIndicator == "4")
                {
                    strAmountField = "Montant:";
                    strCardField = "Carte:";
                    strApprCodeField = "Code de confirmation:";
                }
                else
                {
                    strAmountField = "Amount:";
                    strCardField = "CARD:";
                    strApprCodeField = "APPROVAL CODE:";
                }
                additionalReceiptInfo = new TransactionManager.MessageBuilder.AdditionalReceiptInfo();
                additionalReceiptInfo.Line = new List<string>();

                additionalReceiptInfo.Line.Add(strAmountField + "USD $" + strAmount);
                // The card name comes from the cardType code through GetFullCardType, not from tag
                // 50 as in the EMV versions.
                string strCardType = GetFullCardType(cardType);
                strCardType += " ";
                // The third-character test works as in the EMV method. A cardType shorter than
                // three characters throws, and the object is returned with only the amount line.
                if (cardType.Substring(2, 1) == "D")
                {
                    //Debit
                    strCardType += "DEBIT";
                }
                else if (cardType == "GCC")
                {
                    strCardType += "GIFT";
                }
                else
                {
                    //Credit
                    strCardType += "CREDIT";
                }
                strCardType += " ";
                // Entry mode "3" is KEYED and "9", "10" and "11" are CTLS MSD. Any other value,
                // including null, prints SWIPE.
                if (entryMode == "3")
                {
                    strCardType += "KEYED";
                }
                else if (entryMode == "9" ||
                    entryMode == "10" ||
                    entryMode == "11")
                {
                    strCardType += "CTLS MSD";
                }
                else
                {
                    strCardType += "SWIPE";
                }
                additionalReceiptInfo.Line.Add(strCardField + strCardType);
                additionalReceiptInfo.Line.Add(strApprCodeField + strApprovalCode);
            }
            catch (Exception ex)
            {
                log.Info("Error in GetAdditionalReceiptInfoForMSD : " + ex.Message);
            }
            // Returns null only if a failure occurs before the object is created, otherwise
            // whatever lines were added.
            return additionalReceiptInfo;
        }

        /// <summary>
        /// Builds a ReceiptDetails with a single ReceiptData tagged with the language indicator. It
        /// holds the same card, approval and EMV tag lines as GetAdditionalReceiptInfoForEMV, but
        /// without the amount, TC or date and time lines, and adds a PIN-verified line for PIN
        /// CVMs. strAmount, strDate and strTime are not used.
        /// </summary>
        public TransactionManager.MessageBuilder.ReceiptDetails GetReceiptDetailsInfoForEMV(string strAmount, string strApprovalCode, string cardType, string entryMode, string strDate, string strTime, string strLanguageIndicator)
        {
            // Created outside the try, so this method never returns null. The ReceiptData is
            // attached only as the last step.
            TransactionManager.MessageBuilder.ReceiptDetails responseReceiptDetails = new TransactionManager.MessageBuilder.ReceiptDetails();
            responseReceiptDetails.ReceiptData = new List<TransactionManager.MessageBuilder.ReceiptData>();
            TransactionManager.MessageBuilder.ReceiptData objReceiptData = new TransactionManager.MessageBuilder.ReceiptData();
            // LanguageIndicator is copied before the try, though the data object is added to the
            // result only if every step succeeds.
            objReceiptData.LanguageIndicator = strLanguageIndicator;
            try
            {
                string strCardField = string.Empty;
                string strApprCodeField = string.Empty;
                string strApplCodeField = string.Empty;
                string strAppPreName = string.Empty;
                string strAppLabel = string.Empty;
                string strPINVerified = string.Empty;


                if (strLanguageIndicator == "04" || strLanguageIndicator == "4")
                {
                    strCardField = "Carte:";
                    strApprCodeField = "Code de confirmation:";
                    strApplCodeField = "CRYPTOGRAMME D'APPLICATION:";
                    strAppPreName = "NOM PREFERE DE L'APPLICATION:";
                    strAppLabel = "ETIQUETTE D'APPLICATION:";
                    strPINVerified = "vérifié par broche";
                }
                else
                {
                    strCardField = "CARD:";
                    strApprCodeField = "APPROVAL CODE:";
                    strApplCodeField = "APPLICATION CRYPTOGRAM:";
                    strAppPreName = "APPLICATION PREFERRED NAME:";
                    strAppLabel = "APPLICATION LABEL:";
                    strPINVerified = "Verified By Pin";
                }

                // The line list lives in ReceiptInfo inside the single ReceiptData, not directly
                // on the returned object.
                objReceiptData.ReceiptInfo = new TransactionManager.MessageBuilder.ReceiptInfo();
                objReceiptData.ReceiptInfo.Line = new List<string>();

                // The card description is built from the decoded tag 50, the third character of
                // cardType and entry mode "6" or "17", as in GetAdditionalReceiptInfoForEMV.
                string strTagKey = "50";
                string tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strCardType = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    strCardType = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                log.Info(THREAD_ID + "While getting ReceiptDetails Info CardType " + cardType + " EntryMode " + entryMode);
                strCardType += " ";
                if (cardType.Substring(2, 1) == "D")
                {
                    //Debit
                    strCardType += "DEBIT";
                }
                else if (cardType == "GCC")
                {
                    strCardType += "GIFT";
                }
                else
                {
                    //Credit
                    strCardType += "CREDIT";
                }
                strCardType += " ";
                if (entryMode == "6")
                {
                    strCardType += "EMV";
                }
                else if (entryMode == "17")
                {
                    strCardType += "CTLS EMV";
                }

                // From here the lines match the additional receipt lines in order, up to and
                // including the application label.
                objReceiptData.ReceiptInfo.Line.Add(strCardField + strCardType);
                objReceiptData.ReceiptInfo.Line.Add(strApprCodeField + strApprovalCode);
                //Add EMV Tags
                strTagKey = "4F";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAID = tagValue;
                if (!String.IsNullOrEmpty(strAID))
                {
                    objReceiptData.ReceiptInfo.Line.Add("AID:" + strAID);
                }
                strTagKey = "95";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strTVR = tagValue;
                if (!String.IsNullOrEmpty(strTVR))
                {
                    objReceiptData.ReceiptInfo.Line.Add("TVR:" + strTVR);
                }
                strTagKey = "9F10";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strIAD = tagValue;
                if (!String.IsNullOrEmpty(strIAD))
                {
                    objReceiptData.ReceiptInfo.Line.Add("IAD:" + strIAD);
                }
                strTagKey = "9B";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strTSI = tagValue;
                if (!String.IsNullOrEmpty(strTSI))
                {
                    objReceiptData.ReceiptInfo.Line.Add("TSI:" + strTSI);
                }
                strTagKey = "8A";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strARC = tagValue;
                if (!String.IsNullOrEmpty(strARC))
                {
                    objReceiptData.ReceiptInfo.Line.Add("ARC:" + strARC);
                }

                strTagKey = "9F26";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strACryptogram = tagValue;
                if (!String.IsNullOrEmpty(strACryptogram))
                {
                    objReceiptData.ReceiptInfo.Line.Add(strApplCodeField + strACryptogram);
                }
                strTagKey = "9F12";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAppPreferredName = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    strAppPreferredName = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                if (!String.IsNullOrEmpty(strAppPreferredName))
                {
                    objReceiptData.ReceiptInfo.Line.Add(strAppPreName + strAppPreferredName);
                }
                strTagKey = "50";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                string strAppLabels = string.Empty;
                if (!String.IsNullOrEmpty(tagValue))
                {
                    strAppLabels = ServiceManager.UtilityManager.UtilsMethods.HexToString(tagValue);
                }
                if (!String.IsNullOrEmpty(strAppLabels))
                {
                    objReceiptData.ReceiptInfo.Line.Add(strAppLabel + strAppLabels);
                }

                // Tag 9F34 is read again here so the receipt can state PIN verification on its
                // own, independent of GetAIDProcessingType.
                strTagKey = "9F34";
                tagValue = string.Empty;
                ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strTagKey, out tagValue);
                // A missing tag becomes an empty string, so the comparisons below simply fail
                // instead of throwing.
                string strCVM = tagValue ?? string.Empty;
                if (!String.IsNullOrEmpty(strCVM))
                {
                    // A non-empty value shorter than two characters throws here, and the data
                    // object is then never added to the result.
                    strCVM = strCVM.Substring(0, 2);
                }
                if (strCVM == "01" || strCVM == "41" || strCVM == "04" || strCVM == "44" ||
                    strCVM.ToUpper() == "03" ||
                    strCVM.ToUpper() == "43" ||
                    strCVM.ToUpper() == "05" ||
                    strCVM.ToUpper() == "45" ||
                    strCVM == "02" ||
                    strCVM == "42")
                {
                    // Added for every code GetAIDProcessingType treats as offline PIN or online
                    // PIN. CDCVM, signature and no-CVM results print nothing.
                    objReceiptData.ReceiptInfo.Line.Add(strPINVerified);
                }

                // If any earlier step throws, this add is skipped and the caller receives a
                // ReceiptDetails with an empty ReceiptData list.
                responseReceiptDetails.ReceiptData.Add(objReceiptData);
            }
            catch (Exception ex)
            {
                log.Info(THREAD_ID + "Error in GetReceiptDetailsInfoForEMV : " + ex.Message);
            }
            // The returned object is always non-null, and it holds one ReceiptData on success or
            // none after an exception.
            return responseReceiptDetails;
        }
    }
}
