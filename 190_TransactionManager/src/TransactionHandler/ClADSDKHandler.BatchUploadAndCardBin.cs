/*
 * Schedules a daily batch upload and log upload at a configured time shifted by a per-store minute
 * offset, and answers card BIN requests by extracting a card number, classifying it through the
 * BIN lookup and deciding which fleet prompts apply. CheckBatchUpload stores the target hour and
 * minute in instance fields, and a 59-second timer compares the clock with them in
 * CallBatchUploadTimer before starting the status-check timer and then LogUpload. ParseBinRequest
 * calls GetCardNumber, then ClBinManagement.GetBin, then GetPromts, and turns failures into
 * response codes instead of throwing to its caller. GetCardNumber writes its working strings into
 * instance fields, and TrackDataPresent, set while the number is extracted, is read later in the
 * debit check. The overloads that take an extra bool read separate Track1Data and Track2Data
 * fields instead of one combined TrackData string.
 */
using System;
using System.Collections;
using System.IO;
using System.Timers;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;
using TransactionManager.MessageBuilder;
using TransactionManager.BinManagement;
using static TransactionManager.MessageBuilder.APIGetDetails;
using ServiceManager.SecurityManager;
using System.Globalization;
using ServiceManager.LoggerManager;
using LoggerManager = ServiceManager.LoggerManager;


namespace TransactionManager.TransactionHandler
{
    /// <summary>
    /// All the scenario handeling from the SDK client in done in this class.
    /// </summary>
    public partial class ClADSDKHandler
    {
        // C116378 - CheckBatchUpload
        private void CheckBatchUpload()
        {
            // Any failure in the scheduling steps lands in the outer catch, which only logs, so no
            // timer is created and neither the batch upload nor the log upload is scheduled.
            try
            {
                string strBATCH_UPLOADING_TIME = string.Empty;
                // The value is expected in "HH:mm" form, because both the Split on ':' and the
                // ParseExact call below depend on that shape.
                strBATCH_UPLOADING_TIME = AESDK_CONFIG.BATCH_UPLOADING_TIME;

                log.Info(GlobalVar.gThreadNo(0) + "BATCHUPLOADINGTIME from Config >>> " + strBATCH_UPLOADING_TIME);
                // strTimeArray[0] is the hour text; for "23:00" it is "23".
                string[] strTimeArray = strBATCH_UPLOADING_TIME.Split(':');

                try
                {
                    // This hour is provisional, because the steps below replace strBatchUploadHrs
                    // with the hour of the time after the store offset is added.
                    strBatchUploadHrs = int.Parse(strTimeArray[0].ToString());
                }
                catch (Exception ex)
                {
                    // The fallback hour is 23 when the hour text is not an integer, for example a
                    // config value with letters before the colon.
                    strBatchUploadHrs = 23;
                    log.Error(GlobalVar.gThreadNo(0) + "Exception in Getting BatchUpload Timer Hours from Config : >>> : " + ex.Message);
                }

                // The offset comes from the last two characters of the store id, which spreads
                // stores that share one configured time across different minutes of the hour.
                strBatchUploadMins = GetMinsToRunKeyExchange();

                // ParseExact puts the time on today's date, but only the hour and minute are kept
                // below, so the date has no effect.
                DateTime dt = DateTime.ParseExact(strBATCH_UPLOADING_TIME, "HH:mm", CultureInfo.InvariantCulture);
                // For example, "23:00" plus 45 minutes gives 23:45, and "23:30" plus 45 gives
                // 00:15 on the next day, which the "HH:mm" formatting below reduces to hour 0 and
                // minute 15.
                DateTime newTime = dt.AddMinutes(strBatchUploadMins);


                // Re-splitting the shifted time sets both targets, so the minute stored here is
                // the configured minute plus the offset, not the bare offset.
                var strupdateAltTime = newTime.ToString("HH:mm").Split(':');
                try
                {
                    strBatchUploadHrs = int.Parse(strupdateAltTime[0].ToString());
                    strBatchUploadMins = int.Parse(strupdateAltTime[1].ToString());
                }
                catch (Exception)
                {

                    // If splitting or parsing fails, the hour falls back to the current hour, and
                    // the minute keeps whatever value it already held.
                    strBatchUploadHrs = DateTime.Now.Hour;
                }

                log.Info(GlobalVar.gThreadNo(0) + "Batch Upload will perform at >>>  Hrs:" + strBatchUploadHrs + ", Mins:" + strBatchUploadMins);
                System.Timers.Timer myTimer = new System.Timers.Timer();
                // Each Elapsed event runs CallBatchUploadTimer on a thread-pool thread, so the
                // upload work runs off the thread that called CheckBatchUpload.
                myTimer.Elapsed += new ElapsedEventHandler(CallBatchUploadTimer);
                // The interval is shorter than a minute, so the clock normally passes through the
                // target minute with at least one tick landing inside it.
                myTimer.Interval = 59 * 1000;
                myTimer.Enabled = true;
                myTimer.Start();
            }
            catch (Exception ex1)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in CheckBatchUpload : " + ex1.Message, 1, log);


            }
        }       

        /// <summary>
        /// Based on the hrs and mins from initilised from CheckBatchUpload function.
        /// Batch uploading is done at the specifiied Hours and Mins.
        /// Curr Timer interval 59 seconds.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void CallBatchUploadTimer(object source, ElapsedEventArgs e)
        {
            // Exceptions from the upload calls are logged here, and the timer keeps firing, so the
            // comparison runs on later ticks and matches again at the same time the next day.
            try
            {
                int intHour = DateTime.Now.Hour;
                int intMin = DateTime.Now.Minute;

                // Only the hour and minute are compared, so any tick inside the matching minute
                // triggers the work; targets 0 and 15 match ticks from 00:15:00 to 00:15:59.
                if (strBatchUploadHrs == intHour && strBatchUploadMins == intMin)
                {
                    LoggerManager.Logger.Write_Info_Log("==== STARTING BATCH UPLOAD ====", 1, log);
                    // A new manager instance is created for each run, and LogUpload runs on this
                    // same thread after StartTimerForStatusCheck returns.
                    ClLanteZaMPOSSaFManager objBatchUpload = new ClLanteZaMPOSSaFManager();
                    objBatchUpload.StartTimerForStatusCheck();

                    // LogUpload does its own registration and flag checks and catches its own
                    // errors, so this call does not need extra guarding.
                    LogUpload();
                }
            }
            catch (Exception ex)
            {

                log.Error(GlobalVar.gThreadNo(0) + "In CallBatchUploadTimer - Exception : " + ex.Message);
            }
        }// END OF CallBatchUploadTimer

        /// <summary>
        /// Turns the last two characters of STORE_ID into a minute offset: they are parsed as an
        /// integer and reduced modulo 60, a result of 0 becomes 10, and a failure to read or parse
        /// gives 5. For example, an id ending in "75" gives 15, an id ending in "60" gives 0 and
        /// then 10, and an id ending in "AB" gives 5.
        /// </summary>
        private int GetMinsToRunKeyExchange()
        {
            int mins = 0;
            try
            {
                string posName = HardwareInfo.GetMachineName();
                string strStoreId = AESDK_CONFIG.STORE_ID;
                string lastDigits = string.Empty;
                // A null store id throws here and goes to the outer catch, which returns 5. An id
                // shorter than two characters makes Substring throw outside the inner try, so it
                // also ends at 5.
                lastDigits = strStoreId.Substring(strStoreId.Length - 2);
                try
                {
                    // int.Parse accepts a leading sign, so a suffix such as "-5" parses to -5 and
                    // enters the branch below.
                    mins = int.Parse(lastDigits);
                    // The branch parses the same two characters again and gets the same negative
                    // value; C# remainder keeps the sign, so "-5" ends as -5 and the upload time
                    // moves five minutes earlier.
                    if (mins < 0)
                    {
                        lastDigits = strStoreId.Substring(strStoreId.Length - 2);
                        mins = int.Parse(lastDigits);
                        log.Info(GlobalVar.gThreadNo(0) + "In GetMinsToRunKeyExchange - Use Store Id to get Min, POS name has '-' char.");
                    }
                    // Values from 60 to 99 wrap to 0 to 39, so 75 becomes 15, while values below
                    // 60 are unchanged.
                    mins = mins % 60;
                }
                catch
                {
                    // The retry repeats the same parse, so a suffix that is not numeric fails
                    // again and falls through to 5.
                    try
                    {
                        lastDigits = strStoreId.Substring(strStoreId.Length - 2);
                        mins = int.Parse(lastDigits);
                        mins = mins % 60;
                    }
                    catch
                    {
                        mins = 5;
                    }
                }

                //if minute is 0 reset to 10 so job will start after 10 minutes.
                if (mins == 0 )
                {
                    log.Info(GlobalVar.gThreadNo(0) + "In GetMinsToRunKeyExchange - Adding 10 Min As Minutes are :" + mins);
                    // Only an exact zero is adjusted, so suffixes "00" and "60" both become 10,
                    // while a negative remainder passes through unchanged.
                    mins += 10;
                }
            }
            catch (Exception ex1)
            {
                // The fallback is used when the store id is null or shorter than two characters.
                mins = 5;
                log.Error(1 + "Exception in GetMinsToRunKeyExchange : " + ex1.Message);
            }
            // CheckBatchUpload adds the returned value as minutes to the configured upload time.
            return mins;
        }


        #region STAR_HOST LOG UPLOAD

        /// <summary>
        /// Runs only when the SDK is registered and UPLOAD_LOG is true; otherwise it logs why it
        /// skipped and returns. Credentials from ClTransactionMgrHelper are passed directly to
        /// ClUploadLog.UploadLog. Any exception from either call is logged and not rethrown, so
        /// callers such as the timer callback carry on.
        /// </summary>
        public void LogUpload()
        {
            try
            {
                if (AESDK_CONFIG.IS_REGISTERED)
                {
                    // added for Registered Without bin upload, so only Logupload should be skipped.
                    if (!AESDK_CONFIG.UPLOAD_LOG)
                    {
                        LoggerManager.Logger.Write_Info_Log("LOG UPLOAD FLAG SET TO FALSE - LOG UPLOAD PROCESS SKIPPED", 1, log);
                        return;
                    }
                    // New helper and uploader objects are created on each call, and this method
                    // keeps no reference to them afterwards.
                    ClTransactionMgrHelper objHelper = new ClTransactionMgrHelper();
                    ClUploadLog objUpldLog = new ClUploadLog();
                    JSONPARAMS parameters = objHelper.GetLogUploadCredentials();
                    objUpldLog.UploadLog(parameters);
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("AESDK not registered - LOG UPLOAD PROCESS SKIPPED", 1, log);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in LOG_UPLOAD : " + ex.Message, 1, log);

            }
        }


        #endregion

        #region BIN CODE

        /// <summary>
        /// Builds a BIN response in three stages: it copies the identifiers and preset approval
        /// values, extracts the card number according to CardDataSource, then classifies the card
        /// and attaches fleet prompts. An exception in extraction or prompting gives 40006 "Invalid
        /// Card", and a three-character card type ending in D read from track 1 gives 40089. The
        /// request is changed as well, because its CardNumber is overwritten with the extracted
        /// number.
        /// </summary>
        private GetCardBINResponse ParseBinRequest(GetCardBINRequest objRequest)
        {
            GetCardBINResponse objResponse = new GetCardBINResponse();

            try
            {
                #region Sucess response

                objResponse.POSID = objRequest.POSID;
                objResponse.APPID = objRequest.APPID;
                objResponse.CCTID = objRequest.CCTID;
                // The approval values are set first and replaced on each failure path, so any path
                // that reaches the end keeps 00000 and "Approved".
                objResponse.ResponseCode = "00000";
                objResponse.ResponseText = "Approved";
                // "S" is the default entry mode; only the keyed branch for source "3" changes it
                // to "K".
                objResponse.CardEntryMode = "S";
                #endregion

                // Source "1" passes mode 1 (track 1, split on '^'), "2" passes mode 2 and "4"
                // passes mode 4 (track 2, split on '=', mode 4 after a '~' split), and "6" maps to
                // mode 3, the split on 'D'. Source "3" keeps the number sent in the request, and
                // any other value leaves CardNumber as sent.
                if (objRequest.CardDataInfo.CardDataSource == "1")
                {
                    // TrackDataPresent is an instance field. In this file it is set to 1 only
                    // here, and it is read in the debit check further down.
                    TrackDataPresent = 1;
                    // GetCardNumber catches its own errors and returns whatever strTrackCardNumber
                    // held, which is empty when the failure came before assignment, so a bad track
                    // reaches GetBin as an empty number instead of this catch.
                    objRequest.CardNumber = GetCardNumber(objRequest, 1);
                }
                else if (objRequest.CardDataInfo.CardDataSource == "2")
                {
                    objRequest.CardNumber = GetCardNumber(objRequest, 2);
                }
                else if (objRequest.CardDataInfo.CardDataSource == "4")
                {
                    objRequest.CardNumber = GetCardNumber(objRequest, 4);

                }
                else if (objRequest.CardDataInfo.CardDataSource == "6")
                {
                    objRequest.CardNumber = GetCardNumber(objRequest, 3);
                }
                else if (objRequest.CardDataInfo.CardDataSource == "3")
                {
                    // For keyed entry the number is taken as sent, and "K" is recorded only when
                    // it is present; an empty keyed number stays "S" and goes to GetBin empty.
                    if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {
                        objResponse.CardEntryMode = "K";
                    }
                }

            }
            catch (Exception)
            {
                // Reached when reading CardDataInfo or its CardDataSource throws, for example when
                // CardDataInfo is null; 40006 replaces the preset 00000.
                objResponse.ResponseText = "Invalid Card";
                objResponse.ResponseCode = "40006";
                return objResponse;
            }

            try
            {
                // Only the masked form of the card number is written to the log.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "ParseBinRequest GetCardBINResponse bin : " + GlobalVar.Masking(objRequest.CardNumber));
                //Call GetBin
                string cardtype = string.Empty;

                ClBinManagement objBIN = new ClBinManagement();
                // For source "6" the lookup uses the value under key "4F" from the EMV details
                // together with the card number; every other source looks up by card number alone.
                if (objRequest.CardDataInfo.CardDataSource == "6")
                {
                    #region AID and Card BIN
                    try
                    {
                        // If the EMV details are missing or have no "4F" entry, cardtype stays
                        // empty; an empty type passes both checks below, and GetPromts returns
                        // every prompt flag as "N".
                        if (!string.IsNullOrEmpty(objRequest.CardDataInfo.EMVDetailsData))
                        {
                            Hashtable htAIDData = GetAIDdata(objRequest.CardDataInfo.EMVDetailsData);
                            // Hashtable keys are unique, so GetBin runs at most once in this loop.
                            foreach (DictionaryEntry htResData in htAIDData)
                            {
                                if (Convert.ToString(htResData.Key) == "4F")
                                {
                                    cardtype = objBIN.GetBin(Convert.ToString(htResData.Value), objRequest.CardNumber);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Errors while parsing the AID or during its lookup are logged and
                        // swallowed, leaving cardtype as it was instead of failing the request.
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in getting AID : " + ex.Message);
                    }
                    #endregion
                }
                else
                {
                    cardtype = objBIN.GetBin(objRequest.CardNumber);
                }
              
                // These are substring checks, so a type containing "invalid" or "XXC" anywhere is
                // rejected; a null cardtype would throw here, and the outer catch would answer
                // with the same 40006.
                if (cardtype.Contains("invalid") || cardtype.Contains("XXC"))
                {
                    #region Invalid Card

                    objResponse.ResponseText = "Invalid Card";
                    objResponse.ResponseCode = "40006";
                    return objResponse;

                    #endregion
                }

                // Length is checked first, so Substring(2, 1) cannot throw. A three-character type
                // ending in D is refused only when TrackDataPresent is 1; the same type from
                // source "2" passes.
                if (cardtype.Length == 3 && (cardtype.Substring(2, 1) == "D" && TrackDataPresent == 1))
                {
                    #region  Debit Card With Track 1 Present

                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "- Debit Card With Track 1 Present");
                    objResponse.ResponseText = "Card Read Error";
                    objResponse.ResponseCode = "40089";
                    return objResponse;
                    #endregion
                }

                // CardType is set only after both rejection checks, so the early returns above
                // carry no card type.
                objResponse.CardType = cardtype;


                FleetPromptsData objFleetPrompts = new FleetPromptsData();


                // GetPromts rethrows its errors. The catch below then returns the response marked
                // as an invalid card.
                objFleetPrompts = GetPromts(cardtype, objRequest);



                // Prompts are attached last, so on the approved path the response carries 00000,
                // CardType and these flags together.
                objResponse.FleetPromptsData = objFleetPrompts;



            }
            catch (Exception)
            {
                // Catches failures from GetBin, the card type checks and GetPromts; the CardType
                // set above stays on the response, but the code becomes 40006.
                objResponse.ResponseText = "Invalid Card";
                objResponse.ResponseCode = "40006";
                return objResponse;
            }


            return objResponse;
        }

        /// <summary>
        /// Splits the EMV text on "%1E" into entries, then splits each entry containing "%7E" into
        /// a key and a value. For example, "4F%7EABC%1E5A%7E123" gives {4F: ABC, 5A: 123}. Entries
        /// without "%7E" are skipped. An entry with several "%7E" markers keeps only the text
        /// between the first two. A duplicate key makes Hashtable.Add throw, which stops parsing
        /// and returns only the entries added so far.
        /// </summary>
        private Hashtable GetAIDdata(string strEMV)
        {
            Hashtable htAIDData = new Hashtable();

            try
            {
                string[] strEmvArry = strEMV.Split(new string[] { "%1E" }, StringSplitOptions.None);
                for (int j = 0; j <= strEmvArry.Length - 1; j++)
                {
                    if (strEmvArry[j].Contains("%7E"))
                    {
                        string[] charChecks = Convert.ToString(strEmvArry[j]).Split(new string[] { "%7E" }, StringSplitOptions.None);
                        htAIDData.Add(charChecks[0], charChecks[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in GetAIDdata  : " + ex.Message);
            }
            return htAIDData;

        }

        /// <summary>
        /// Starts with all eleven prompt flags set to "N", then sets some to "Y" by card type:
        /// fixed sets for FOF and for FMF and FWF, a digit read from the track for MCF, VIF and
        /// VGF, and a list read from FleetpromtCodes.ini for WXF. Any other type keeps every flag
        /// "N". PurchaseRestrictionsCodeFlag comes from GetRestrictionCode for every type.
        /// Exceptions are logged and rethrown, and ParseBinRequest answers them with 40006.
        /// </summary>
        private FleetPromptsData GetPromts(string strCardType, GetCardBINRequest objRequest)
        {
            FleetPromptsData objFleetPromptsData = new FleetPromptsData();

            objFleetPromptsData.OdometerFlag = "N";
            objFleetPromptsData.VehicleNumberFlag = "N";
            objFleetPromptsData.JobNumberFlag = "N";
            objFleetPromptsData.DriverIDNumberFlag = "N";
            objFleetPromptsData.EmployeeIDNumberFlag = "N";
            objFleetPromptsData.LicenseNumberFlag = "N";
            objFleetPromptsData.JobIDFlag = "N";
            objFleetPromptsData.DeptNumberFlag = "N";
            objFleetPromptsData.CustomerDataFlag = "N";
            objFleetPromptsData.UserIDFlag = "N";
            objFleetPromptsData.VehicleIDNumberFlag = "N";


            try
            {

                string strTrackData = "";

                // The track text is the raw TrackData field, so for source "4" it still holds the
                // '~'-joined form, and the searches below run over the whole string.
                if (!string.IsNullOrEmpty(objRequest.CardDataInfo.TrackData))
                    strTrackData = objRequest.CardDataInfo.TrackData;



                if (strCardType == "FOF")
                {
                    objFleetPromptsData.OdometerFlag = "Y";
                    objFleetPromptsData.VehicleNumberFlag = "Y";
                }
                else if (strCardType == "FMF" || strCardType == "FWF")
                {
                    objFleetPromptsData.OdometerFlag = "Y";
                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                }
                else if (strCardType == "MCF" || strCardType == "VIF")
                {

                    // 99 matches no case below, so a card with neither track data nor a card
                    // number gets no prompts.
                    int p = 99;
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        // Reads the digit just before the first '?'. If that digit is 3, odometer
                        // and driver ID are set. With no '?' the index becomes -2, Substring
                        // throws and the error is rethrown; a non-digit there makes int.Parse
                        // throw the same way.
                        int strChk = strTrackData.IndexOf('?') - 1;
                        p = int.Parse(strTrackData.Substring(strChk, 1));
                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {
                        // Keyed entry without track data uses case 1, which sets odometer and
                        // employee ID.
                        p = 1;
                    }
                    // Values with no case (0, 5, 7, 8, 9) leave every flag "N", and case 6 sets
                    // flags only for VIF, so an MCF card with 6 gets none.
                    switch (p)
                    {
                        case 1:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                            break;
                        case 2:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                            break;
                        case 3:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            break;
                        case 4:

                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                        case 6:
                            if (strCardType == "VIF")
                            {
                                objFleetPromptsData.VehicleIDNumberFlag = "Y";
                                objFleetPromptsData.DriverIDNumberFlag = "Y";
                            }

                            break;
                    }
                }
                else if (strCardType == "VGF")
                {
                    int p = 99;
      
                    if (!string.IsNullOrEmpty(strTrackData))
                    {

                        int strChk = strTrackData.IndexOf("^");
                        // When the first '^' is at index 21, the digit is the fifth character
                        // after the second '^': with the second '^' at index 40, p comes from
                        // index 45. If there is no second '^', IndexOf gives -1, so the digit
                        // comes from index 4.
                        if (strTrackData.IndexOf("^") == 21)
                        {
                            int strChk1 = (strTrackData.IndexOf('^', strTrackData.IndexOf('^') + 1)) + 5;
                            p = int.Parse(strTrackData.Substring(strChk1, 1));
                        }
                        else if (strTrackData.Contains("="))
                        {
                            // For example, in "1234=25123" the '=' is at index 4, index 9 holds
                            // '3', and p = 3 sets both driver ID and odometer; track text matching
                            // neither form leaves p at 99 and every flag "N".
                            int strChk1 = (strTrackData.IndexOf('=')) + 5;
                            p = int.Parse(strTrackData.Substring(strChk1, 1));
                        }

                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber) && !string.IsNullOrEmpty(objRequest.FleetPromptCode))
                    {
                        // Keyed VGF cards take p from the first character of FleetPromptCode; a
                        // non-digit there throws and is rethrown.
                        p = int.Parse(objRequest.FleetPromptCode.Substring(0, 1));
                    }

                    // Only 1, 2 and 3 set flags; any other digit leaves every flag "N".
                    switch (p)
                    {
                        case 1:

                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            break;
                        case 2:

                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                        case 3:

                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                    }
                }
                else if (strCardType == "WXF")
                {
                    // strPathName is an instance field holding the directory, and the prompt lists
                    // are read from section "WEX" of this file.
                    string iniPath = strPathName + "\\FleetpromtCodes.ini";
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "strPathName : " + strPathName);
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "INI File path : " + iniPath);

                    ClINIHandler objINI = new ClINIHandler(iniPath);
                    if (!string.IsNullOrEmpty(strTrackData))
                    {

                        // Track data without '=' sets no WEX prompts, so every flag stays "N".
                        if (strTrackData.Contains("="))
                        {
                            int strChk1 = (strTrackData.IndexOf('=')) + 5;
                            // i is the fifth character after '=' and j is the digit just before
                            // the first '?'. Joined, they form the INI key, so i = 1 and j = 2
                            // read key "12".
                            int i = int.Parse(strTrackData.Substring(strChk1, 1));
                            strChk1 = strTrackData.IndexOf('?') - 1;
                            int j = int.Parse(strTrackData.Substring(strChk1, 1));
                            string strPromtsList = objINI.Read("WEX", i.ToString() + j.ToString());

                            // The value is a comma-separated list of flag names; each name is
                            // trimmed and matched exactly, case included, and unknown names are
                            // ignored, so "OdometerFlag, DriverIDNumberFlag" sets those two flags.
                            string[] strEachItem = strPromtsList.Split(',');
                            foreach (string strItemPrompt in strEachItem)
                            {

                                if ((strItemPrompt.Trim()) == "OdometerFlag")
                                {

                                    objFleetPromptsData.OdometerFlag = "Y";

                                }
                                else if ((strItemPrompt.Trim()) == "VehicleNumberFlag")
                                {
                                    objFleetPromptsData.VehicleNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobNumberFlag")
                                {
                                    objFleetPromptsData.JobNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DriverIDNumberFlag")
                                {
                                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "EmployeeIDNumberFlag")
                                {
                                    objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobIDFlag")
                                {
                                    objFleetPromptsData.JobIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DeptNumberFlag")
                                {
                                    objFleetPromptsData.DeptNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "CustomerDataFlag")
                                {
                                    objFleetPromptsData.CustomerDataFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "UserIDFlag")
                                {
                                    objFleetPromptsData.UserIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "VehicleIDNumberFlag")
                                {
                                    objFleetPromptsData.VehicleIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "LicenseNumberFlag")
                                {
                                    objFleetPromptsData.LicenseNumberFlag = "Y";
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {
                        if (!string.IsNullOrEmpty(objRequest.FleetPromptCode))
                        {

                            // Keyed WXF cards with a prompt code use the code itself as the INI
                            // key and always set VehicleNumberFlag. This list has no entry for
                            // VehicleIDNumberFlag, so that flag stays "N" on this path.
                            string strPromtsList = objINI.Read("WEX", objRequest.FleetPromptCode);
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                            string[] strEachItem = strPromtsList.Split(',');
                            foreach (string strItemPrompt in strEachItem)
                            {

                                if ((strItemPrompt.Trim()) == "OdometerFlag")
                                {

                                    objFleetPromptsData.OdometerFlag = "Y";

                                }
                                else if ((strItemPrompt.Trim()) == "JobNumberFlag")
                                {
                                    objFleetPromptsData.JobNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DriverIDNumberFlag")
                                {
                                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "EmployeeIDNumberFlag")
                                {
                                    objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobIDFlag")
                                {
                                    objFleetPromptsData.JobIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DeptNumberFlag")
                                {
                                    objFleetPromptsData.DeptNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "CustomerDataFlag")
                                {
                                    objFleetPromptsData.CustomerDataFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "UserIDFlag")
                                {
                                    objFleetPromptsData.UserIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "LicenseNumberFlag")
                                {
                                    objFleetPromptsData.LicenseNumberFlag = "Y";
                                }
                            }
                        }
                        else
                        {
                            // Keyed WXF cards without a prompt code get odometer, driver ID and
                            // vehicle number prompts.
                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                        }
                    }


                }
                // Set after the branches, so every card type, including types with no prompt
                // rules, gets a restriction code; an exception from GetRestrictionCode is rethrown
                // like the others.
                objFleetPromptsData.PurchaseRestrictionsCodeFlag = GetRestrictionCode(strCardType, objRequest);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in Get Promt Data  : " + ex.Message);
                // throw; keeps the original stack trace, and ParseBinRequest's catch turns the
                // exception into 40006.
                throw;
            }
            return objFleetPromptsData;
        }

        /// <summary>
        /// Applies the same flag rules as the two-argument GetPromts, but reads the track text from
        /// TrackDataDetails, preferring Track1Data over Track2Data, and passes true to
        /// GetRestrictionCode. The bool argument selects this overload.
        /// </summary>
        private FleetPromptsData GetPromts(string strCardType, GetCardBINRequest objRequest, bool isBackward)
        {
            FleetPromptsData objFleetPromptsData = new FleetPromptsData();

            objFleetPromptsData.OdometerFlag = "N";
            objFleetPromptsData.VehicleNumberFlag = "N";
            objFleetPromptsData.JobNumberFlag = "N";
            objFleetPromptsData.DriverIDNumberFlag = "N";
            objFleetPromptsData.EmployeeIDNumberFlag = "N";
            objFleetPromptsData.LicenseNumberFlag = "N";
            objFleetPromptsData.JobIDFlag = "N";
            objFleetPromptsData.DeptNumberFlag = "N";
            objFleetPromptsData.CustomerDataFlag = "N";
            objFleetPromptsData.UserIDFlag = "N";
            objFleetPromptsData.VehicleIDNumberFlag = "N";


            try
            {

                string strTrackData = "";

                // When both tracks are present, track 1 wins, so the '?', '^' and '=' searches
                // below then run on the track 1 text.
                if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data))
                    strTrackData = objRequest.TrackDataDetails.Track1Data;
                else if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
                    strTrackData = objRequest.TrackDataDetails.Track2Data;

                if (strCardType == "FOF")
                {
                    objFleetPromptsData.OdometerFlag = "Y";
                    objFleetPromptsData.VehicleNumberFlag = "Y";
                }
                else if (strCardType == "FMF" || strCardType == "FWF")
                {
                    objFleetPromptsData.OdometerFlag = "Y";
                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                }
                else if (strCardType == "MCF" || strCardType == "VIF")
                {

                    int p = 99;
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        int strChk = strTrackData.IndexOf('?') - 1;
                        // Same rule as the other overload: the digit before the first '?' picks
                        // the case, and a missing '?' or a non-digit throws and is rethrown.
                        p = int.Parse(strTrackData.Substring(strChk, 1));
                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {
                        p = 1;
                    }
                    switch (p)
                    {
                        case 1:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                            break;
                        case 2:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                            break;
                        case 3:

                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            break;
                        case 4:

                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                        case 6:
                            if (strCardType == "VIF")
                            {
                                objFleetPromptsData.VehicleIDNumberFlag = "Y";
                                objFleetPromptsData.DriverIDNumberFlag = "Y";
                            }

                            break;
                    }
                }
                else if (strCardType == "VGF")
                {
                    int p = 99;
                    if (!string.IsNullOrEmpty(strTrackData))
                    {

                        int strChk = strTrackData.IndexOf("^");
                        // The same positions apply here: the fifth character after the second '^'
                        // when the first '^' is at index 21, otherwise the fifth character after
                        // the first '='.
                        if (strTrackData.IndexOf("^") == 21)
                        {
                            int strChk1 = (strTrackData.IndexOf('^', strTrackData.IndexOf('^') + 1)) + 5;
                            p = int.Parse(strTrackData.Substring(strChk1, 1));
                        }
                        else if (strTrackData.Contains("="))
                        {
                            int strChk1 = (strTrackData.IndexOf('=')) + 5;
                            p = int.Parse(strTrackData.Substring(strChk1, 1));
                        }
                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber) && !string.IsNullOrEmpty(objRequest.FleetPromptCode))
                    {
                        p = int.Parse(objRequest.FleetPromptCode.Substring(0, 1));
                    }

                    switch (p)
                    {
                        case 1:

                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            break;
                        case 2:

                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                        case 3:

                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            objFleetPromptsData.OdometerFlag = "Y";
                            break;
                    }
                }
                else if (strCardType == "WXF")
                {
                    string iniPath = strPathName + "\\FleetpromtCodes.ini";
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "strPathName : " + strPathName);
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "INI File path : " + iniPath);

                    ClINIHandler objINI = new ClINIHandler(iniPath);
                    if (!string.IsNullOrEmpty(strTrackData))
                    {

                        if (strTrackData.Contains("="))
                        {
                            int strChk1 = (strTrackData.IndexOf('=')) + 5;
                            int i = int.Parse(strTrackData.Substring(strChk1, 1));
                            strChk1 = strTrackData.IndexOf('?') - 1;
                            // Both digits come from the chosen track; with Track1Data preferred,
                            // the '=' and '?' are searched in track 1 whenever it is present.
                            int j = int.Parse(strTrackData.Substring(strChk1, 1));
                            string strPromtsList = objINI.Read("WEX", i.ToString() + j.ToString());

                            string[] strEachItem = strPromtsList.Split(',');
                            foreach (string strItemPrompt in strEachItem)
                            {

                                if ((strItemPrompt.Trim()) == "OdometerFlag")
                                {

                                    objFleetPromptsData.OdometerFlag = "Y";

                                }
                                else if ((strItemPrompt.Trim()) == "VehicleNumberFlag")
                                {
                                    objFleetPromptsData.VehicleNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobNumberFlag")
                                {
                                    objFleetPromptsData.JobNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DriverIDNumberFlag")
                                {
                                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "EmployeeIDNumberFlag")
                                {
                                    objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobIDFlag")
                                {
                                    objFleetPromptsData.JobIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DeptNumberFlag")
                                {
                                    objFleetPromptsData.DeptNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "CustomerDataFlag")
                                {
                                    objFleetPromptsData.CustomerDataFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "UserIDFlag")
                                {
                                    objFleetPromptsData.UserIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "VehicleIDNumberFlag")
                                {
                                    objFleetPromptsData.VehicleIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "LicenseNumberFlag")
                                {
                                    objFleetPromptsData.LicenseNumberFlag = "Y";
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {

                        if (!string.IsNullOrEmpty(objRequest.FleetPromptCode))
                        {

                            // As in the other overload, the prompt code is the INI key, vehicle
                            // number is always requested, and VehicleIDNumberFlag is not read from
                            // the list.
                            string strPromtsList = objINI.Read("WEX", objRequest.FleetPromptCode);
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                            string[] strEachItem = strPromtsList.Split(',');
                            foreach (string strItemPrompt in strEachItem)
                            {

                                if ((strItemPrompt.Trim()) == "OdometerFlag")
                                {

                                    objFleetPromptsData.OdometerFlag = "Y";

                                }
                                else if ((strItemPrompt.Trim()) == "JobNumberFlag")
                                {
                                    objFleetPromptsData.JobNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DriverIDNumberFlag")
                                {
                                    objFleetPromptsData.DriverIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "EmployeeIDNumberFlag")
                                {
                                    objFleetPromptsData.EmployeeIDNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "JobIDFlag")
                                {
                                    objFleetPromptsData.JobIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "DeptNumberFlag")
                                {
                                    objFleetPromptsData.DeptNumberFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "CustomerDataFlag")
                                {
                                    objFleetPromptsData.CustomerDataFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "UserIDFlag")
                                {
                                    objFleetPromptsData.UserIDFlag = "Y";
                                }
                                else if ((strItemPrompt.Trim()) == "LicenseNumberFlag")
                                {
                                    objFleetPromptsData.LicenseNumberFlag = "Y";
                                }
                            }
                        }
                        else
                        {
                            objFleetPromptsData.OdometerFlag = "Y";
                            objFleetPromptsData.DriverIDNumberFlag = "Y";
                            objFleetPromptsData.VehicleNumberFlag = "Y";
                        }
                    }
                }

                // Passing true here routes the restriction lookup through the same overload style
                // as this method.
                objFleetPromptsData.PurchaseRestrictionsCodeFlag = GetRestrictionCode(strCardType, objRequest, true);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in FleetPromptsData : " + ex.Message);
                throw;
            }
            return objFleetPromptsData;
        }
        #endregion

        /// <summary>
        /// Extracts the card number from CardDataInfo.TrackData by mode: 4 splits on '~' and treats
        /// the second part as track 2, 2 treats TrackData as track 2, 1 treats it as track 1, and 3
        /// takes the text before the first 'D'. The result and the intermediate strings go into
        /// instance fields, so they reflect only the latest call. On an exception the error is
        /// logged and the current strTrackCardNumber is returned.
        /// </summary>
        private string GetCardNumber(GetCardBINRequest objRequest, int Trackpresent)
        {
            try
            {
                strTrackCardNumber = string.Empty;

                if (Trackpresent == 4)
                {
                    string[] words = objRequest.CardDataInfo.TrackData.Split('~');
                    // Without a '~' there is no second part, so words[1] throws and the method
                    // returns an empty number.
                    strTrack2 = words[1].ToString();
                    strTrack2Data = strTrack2.Split('=');
                    // For example, words[1] ";1234=2512" splits to ";1234", and Substring(1, 4)
                    // gives "1234" after the first character is dropped.
                    strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
                }
                else if (Trackpresent == 2)
                {
                    strTrack2 = objRequest.CardDataInfo.TrackData;
                    strTrack2Data = strTrack2.Split('=');
                    strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);


                }
                else if (Trackpresent == 1)
                {
                    strTrack1 = objRequest.CardDataInfo.TrackData;
                    strTrack1Data = strTrack1.Split('^');

                    // For example, "%B1234^NAME^2512" gives the first piece "%B1234", and
                    // Substring(2, 4) gives "1234" after two leading characters are dropped.
                    strTrackCardNumber = strTrack1Data[0].Substring(2, strTrack1Data[0].Length - 2);
                }
                else if (Trackpresent == 3 && objRequest.CardDataInfo.TrackData.Contains("D"))
                {
                    strTrack2 = objRequest.CardDataInfo.TrackData;
                    strTrack2Data = strTrack2.Split('D');

                    // Mode 3 strips no prefix, so "1234D2512" gives "1234"; TrackData without a
                    // 'D', or any unlisted mode, leaves the number empty.
                    strTrackCardNumber = strTrack2Data[0];
                }

                strPrintLog = string.Empty;

                // The '#' and ';' placed around the number are the same delimiters passed to
                // GlobalVar.Masking below, and the number is logged only through that call.
                strPrintLog = "#" + strTrackCardNumber + ";";

                // The card number is logged only when LOG_DEBUG_MODE is on.
                if (AESDK_CONFIG.LOG_DEBUG_MODE)
                {
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                }

            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in GetCardNumber : " + ex.Message);

            }
            return strTrackCardNumber;
        }

        /// <summary>
        /// Reads TrackDataDetails instead of TrackData: modes 2 and 3 both take Track2Data and drop
        /// its first character before '=', and mode 1 takes Track1Data and drops two characters
        /// before '^'. Any other mode returns an empty string. It uses the same instance fields and
        /// error handling as the other overload.
        /// </summary>
        private string GetCardNumber(GetCardBINRequest objRequest, int Trackpresent, bool isBackword)
        {
            try
            {
                strTrackCardNumber = string.Empty;

                if (Trackpresent == 3 || Trackpresent == 2)
                {
                    strTrack2 = objRequest.TrackDataDetails.Track2Data;
                    strTrack2Data = strTrack2.Split('=');
                    // A null or empty Track2Data makes the split or Substring throw, so the catch
                    // logs the error and the method returns an empty number.
                    strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
                }
                else if (Trackpresent == 1)
                {
                    strTrack1 = objRequest.TrackDataDetails.Track1Data;
                    strTrack1Data = strTrack1.Split('^');

                    strTrackCardNumber = strTrack1Data[0].Substring(2, strTrack1Data[0].Length - 2);
                }

                strPrintLog = string.Empty;

                strPrintLog = "#" + strTrackCardNumber + ";";

                if (AESDK_CONFIG.LOG_DEBUG_MODE)
                {
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                }

            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception in GetCardNumber(Backward) : " + ex.Message);

            }
            return strTrackCardNumber;
        }
    }
}
