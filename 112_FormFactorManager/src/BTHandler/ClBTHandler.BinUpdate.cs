/*
 * Handles the BIN table upgrade and the GetCardBIN request for the card terminal. CheckUpgradeFile
 * runs on the bin timer and reads the scheduled download from UpgradeTime.DAT. It waits briefly
 * for a running transaction, then stops the timer and calls UpdateBin. UpdateBin downloads new
 * files, backs up BinFiles through TakeBackUp and CopyBinDirectory, installs the new files,
 * reports the result and restarts the service. ParseBinRequest turns a POS XML request into a
 * device card read and a card type, and returns JSON. Both paths share static ClE355Communicator
 * flags, ClientSessionManager session dictionaries and objGaldeNoResponse.
 */
using log4net;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using System;
using System.IO;
using System.Xml.Serialization;
using TransactionManager.BinManagement;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIGetDetails;
using TransactionManager.TransactionHandler;
using ServiceManager.RegistrationManager;
using ServiceManager.SecurityManager;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.Timers;


using POS_Settings = global::UtilityManager.AesdkConstant;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Acts as the timer handler that decides whether the BIN upgrade runs on this tick. It
        /// never throws: every failure, including a malformed schedule line, ends in the outer
        /// catch, and the timer stays as it was. Nothing happens at all when the schedule file does
        /// not exist.
        /// </summary>
        private void CheckUpgradeFile(object sender, ElapsedEventArgs e)
        {
            try
            {
                string dt_now = DateTime.Now.ToString();

                int binTimerTrigger_Hours = DateTime.Now.Hour;
                int binTimerTrigger_Min = DateTime.Now.Minute;

                // Each part of the time literal is parsed in its own try/catch, which logs and
                // sets 0 instead of aborting the check. A literal without ':' reaches the second
                // catch through the index error.
                string binTimerTrigger = "07:00";

                if (!string.IsNullOrEmpty(binTimerTrigger))
                {
                    int intBinTimer_Hours;
                    int intBinTimer_min;

                    string[] arrBT = binTimerTrigger.Split(':');

                    try
                    {
                        intBinTimer_Hours = int.Parse(arrBT[0].ToString());
                    }
                    catch (Exception ex)
                    {
                        intBinTimer_Hours = 0;
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Getting CheckUpgradeFile Hours from Config : >>> " + ex.Message);
                    }

                    try
                    {
                        intBinTimer_min = int.Parse(arrBT[1].ToString());
                    }
                    catch (Exception ex)
                    {
                        intBinTimer_min = 0;
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Getting CheckUpgradeFile Minute from Config : >>> " + ex.Message);
                    }

                    // The schedule file is read from the application's base directory.
                    string fileName = System.AppDomain.CurrentDomain.BaseDirectory;
                    fileName = fileName + "UpgradeTime.DAT";
                    FileInfo fi = new FileInfo(fileName);

                    string strLine = string.Empty;
                    string strDownloadDate = string.Empty;
                    string strDownloadTime = string.Empty;

                    // Today's date and time are built in the same shapes as the file's fields
                    // (MMddyyyy and HHmm), so they can be compared as plain strings below.
                    string currentDateStr = DateTime.Now.ToString("MMddyyyy");
                    string currentTimeStr = DateTime.Now.ToString("HHmm");

                    if (fi.Exists)
                    {
                        StreamReader sr = new StreamReader(fileName);
                        // Each line is split on '~' and overwrites the values from the line
                        // before, so only the last line counts. Its time field is cut to its first
                        // four characters, HHmm. A line without '~', or with a time shorter than
                        // four characters, throws and ends this tick's check.
                        while ((strLine = sr.ReadLine()) != null)
                        {
                            string[] strLine_arr = strLine.Split('~');
                            strDownloadDate = strLine_arr[0];
                            strDownloadTime = strLine_arr[1];
                            strDownloadTime = strDownloadTime.Substring(0, 4);
                        }
                        sr.Close();

                        log.Info(GlobalVar.gThreadNo(1) + "Current Date Time : " + currentDateStr + " ~ " + currentTimeStr);
                        log.Info(GlobalVar.gThreadNo(1) + "Download Date Time : " + strDownloadDate + " ~ " + strDownloadTime);

                        DateTime downloadDate = new DateTime();
                        // The date is read by position as MM, dd and yyyy. If the date is empty,
                        // the default DateTime (year 1) stays, which makes the day difference
                        // negative and triggers an upgrade at once.
                        if (!string.IsNullOrEmpty(strDownloadDate) && strDownloadDate != "")
                        {
                            int mm = System.Convert.ToInt32(strDownloadDate.Substring(0, 2));
                            int dd = System.Convert.ToInt32(strDownloadDate.Substring(2, 2));
                            int yy = System.Convert.ToInt32(strDownloadDate.Substring(4, 4));

                            downloadDate = new DateTime(yy, mm, dd);
                        }

                        // The difference is negative when the scheduled day has passed, zero on
                        // the day itself and positive when it is still ahead. For example, a date
                        // two days back gives -2 and an upgrade now, while today's date waits for
                        // the HHmm match below.
                        double differenceInDaysDouble = ((downloadDate.Date) - (DateTime.Now.Date)).TotalDays;

                        // Waits at most 100 × 150 ms = 15 s for the running transaction to finish.
                        // If it is still running after that, nothing happens on this tick and a
                        // later tick tries again.
                        if (transactionInProcess == true)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Another Transaction is in progress. Waiting....");
                            for (int count = 0; count < 100; count++)
                            {
                                Thread.Sleep(150);
                                if (transactionInProcess == false)
                                {
                                    break;
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Ready to perform Upgrade as transaction ends");
                        }
                        if (transactionInProcess == false)
                        {
                            // The timer is stopped before UpdateBin, so a later tick cannot start
                            // a second upgrade while files are being replaced.
                            // binUpgradeCheckInPregress is cleared once UpdateBin returns.
                            if (differenceInDaysDouble < 0)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + " *************UPGRADE Call - UpdateService Started Using CLBinUpgrade With Immediate Trigger*************");
                                //Stop the timer before starting upgrade
                                binTimer.Stop();
                                log.Info(GlobalVar.gThreadNo(1) + "Bin Upgrade Timer has stopped");
                                UpdateBin();
                                binUpgradeCheckInPregress = false;
                            }
                            else
                            {
                                // For today or a later date, only an exact match of both date and
                                // HHmm starts the upgrade, so a future date just waits. If no tick
                                // falls inside that minute, the next day's ticks see a past date
                                // and upgrade at once.
                                if (currentDateStr == strDownloadDate && currentTimeStr == strDownloadTime)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + " *************UPGRADE Call - UpdateService Started Using CLBinUpgrade With  Timely Trigger*************");
                                    //Stop the timer before starting upgrade
                                    binTimer.Stop();
                                    log.Info(GlobalVar.gThreadNo(1) + "Bin Upgrade Timer has stopped");
                                    UpdateBin();
                                    binUpgradeCheckInPregress = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CheckUpgradeFile : " + ex.Message);
            }
        }

        /// <summary>
        /// Downloads and installs new BIN files, then reports through
        /// PerformConfirmEventUpgradeStatus: "000" on success and "012" on any failure. Failures
        /// are missing SCP details, a "FAILED" download or an exception. Only the success path
        /// schedules the service restart.
        /// </summary>
        private void UpdateBin()
        {
            string binupgradedate = string.Empty;
            ClAutoInstallManager objAutoInstallManager = new ClAutoInstallManager();

            try
            {
                //Upgrade BIN Files
                string strUPStatus = string.Empty;

                //to show download in progress on the terminal screen
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    // The terminal screen is updated only when the device port is connected. The
                    // download and file work below do not depend on the device.
                    ClE355Communicator.Instance.ShowDownloadInProgress();
                }

                string srcDirPath = System.AppDomain.CurrentDomain.BaseDirectory;
                binupgradedate = System.AppDomain.CurrentDomain.BaseDirectory + "\\UpgradeTime.dat";
                // A null result means no download details, and that leads to the failure report in
                // the else branch.
                JSONPARAMS objJSONPARAMS = GetSCPDetails();
                if (objJSONPARAMS != null)
                {
                    //Go for Download: SCP
                    log.Info(GlobalVar.gThreadNo(1) + "Going for SCP Download.");
                    // The download returns either the name of the file saved under LocalBackup or
                    // the literal "FAILED". The failure path returns before any existing BIN file
                    // is touched.
                    string getUPfilename = objAutoInstallManager.DownloadFileFromWinSCPHost(objJSONPARAMS);
                    if (getUPfilename == "FAILED")
                    {
                        log.Info("Failed to Download Bin Files. Can not proceed");
                        //Send confirm Event Manager
                        log.Info(@"Sending ConfirmEventUpgradeStatus for Failure");
                        objJSONPARAMS.RESPONSE_CODE = "40000";
                        objJSONPARAMS.RESPONSE_TEXT = "BIN UPGRADE FAILED";
                        objJSONPARAMS.OSVERSION = string.Empty;

                        string UpgStatOSversion = ServiceManager.SecurityManager.HardwareInfo.GetOSVersion();
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", objJSONPARAMS.RESPONSE_TEXT, "19", UpgStatOSversion, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.EG20, String.Empty, 1);
                        return;
                    }

                    // Only the name without its extension is kept. The folder LocalBackup\<that
                    // name> is then used as the source of the new files, so the download and that
                    // folder must share a base name.
                    string modifiedFileName = System.IO.Path.GetFileNameWithoutExtension(srcDirPath + "LocalBackup\\" + getUPfilename);
                    log.Info(GlobalVar.gThreadNo(1) + "File Name With Out Extension : " + modifiedFileName);

                    //Take Old BIN Files BackUp
                    log.Info(GlobalVar.gThreadNo(1) + "Taking Old Bin Files BackUp");
                    // The current BinFiles are copied to a dated backup before they are
                    // overwritten. TakeBackUp swallows its own errors, so a failed backup does not
                    // stop the copy that follows.
                    TakeBackUp(srcDirPath + "BinFiles", srcDirPath + "LocalBackup", true);

                    //Copy All - New files from Temp folder to the Dependency Folder
                    log.Info(GlobalVar.gThreadNo(1) + "Copying New Bin Files");
                    // The new files are copied over BinFiles, replacing same-named files. Files
                    // found only in the old set stay in place, because nothing is deleted from
                    // BinFiles.
                    CopyBinDirectory(srcDirPath + "LocalBackup\\" + modifiedFileName, srcDirPath + "BinFiles");

                    log.Info(GlobalVar.gThreadNo(1) + "Downloaded file name received in GetDummyTemplate function : " + getUPfilename);
                    log.Info(GlobalVar.gThreadNo(1) + "File Downloaded Successfully");

                    //Delete the downloaded file from the LocalBackup
                    System.IO.File.Delete(srcDirPath + "LocalBackup\\" + getUPfilename);
                    log.Info(GlobalVar.gThreadNo(1) + "File " + getUPfilename + " Deleted Successfully");
                    //Remove the Temp Folder
                    if (System.IO.Directory.Exists(srcDirPath + "LocalBackup\\" + modifiedFileName))
                    {
                        // After the copy, the downloaded file and its folder are removed from
                        // LocalBackup, so only the dated backups are left there.
                        System.IO.Directory.Delete(srcDirPath + "LocalBackup\\" + modifiedFileName, true);
                        log.Info(GlobalVar.gThreadNo(1) + "Directory " + srcDirPath + "LocalBackup\\" + modifiedFileName + " Deleted successfully");
                    }

                    //Send to Confrm Manager
                    string getOSVersion = ServiceManager.SecurityManager.HardwareInfo.GetOSVersion();
                    log.Info(GlobalVar.gThreadNo(1) + "Sending ConfirmEventUpgradeStatus for Success. OS Version - " + getOSVersion);
                    // RESPONSE_TEXT here is whatever GetSCPDetails returned. The failure paths
                    // instead set it to "BIN UPGRADE FAILED" before reporting.
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("000", objJSONPARAMS.RESPONSE_TEXT, "19", getOSVersion, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.EG20, String.Empty, 1);

                    log.Info(GlobalVar.gThreadNo(1) + " ************* END OF Update Bin Files *************");
                    log.Info(string.Empty);

                    // The status call and logging finish before this 4 s pause. The restart then
                    // runs on a background thread, so UpdateBin returns to CheckUpgradeFile while
                    // the restart proceeds. IsBackground means that thread does not keep the
                    // process alive.
                    System.Threading.Thread.Sleep(4000);
                    ThreadStart ths = new ThreadStart(() =>
                    {
                        //AutoRestart Service//
                        GlobalVar.RestartTelbedorEnterpriseService();
                    });

                    Thread th2 = new Thread(ths);
                    th2.IsBackground = true;
                    th2.Start();
                }
                else
                {
                    //Failed. No Proceed
                    log.Info(GlobalVar.gThreadNo(1) + "SCP Details Not Received. Can Not Proceed with Upgrade");

                    //Send confirm Event Manager
                    log.Info(GlobalVar.gThreadNo(1) + "Sending ConfirmEventUpgradeStatus for Failure");
                    // A fresh JSONPARAMS is created because objJSONPARAMS is null on this path.
                    // Only its RESPONSE_TEXT reaches the status call.
                    objJSONPARAMS = new JSONPARAMS();
                    objJSONPARAMS.RESPONSE_CODE = "40000";
                    objJSONPARAMS.RESPONSE_TEXT = "BIN UPGRADE FAILED";
                    objJSONPARAMS.OSVERSION = string.Empty;

                    string UpgStatOSversion = ServiceManager.SecurityManager.HardwareInfo.GetOSVersion();
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", objJSONPARAMS.RESPONSE_TEXT, "19", UpgStatOSversion, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.EG20, String.Empty, 1);
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Error in UpdateBin() : " + ex.Message);
                //Send confirm Event Manager
                log.Info(GlobalVar.gThreadNo(1) + "Sending ConfirmEventUpgradeStatus for Failure");
                // Any exception is reported as "012" too, even one thrown after the new files were
                // already copied. An exception raised by this report itself propagates to
                // CheckUpgradeFile's catch.
                JSONPARAMS objJSONPARAMS = new JSONPARAMS();
                objJSONPARAMS.RESPONSE_CODE = "40000";
                objJSONPARAMS.RESPONSE_TEXT = "BIN UPGRADE FAILED";
                objJSONPARAMS.OSVERSION = string.Empty;

                string UpgStatOSversion = ServiceManager.SecurityManager.HardwareInfo.GetOSVersion();
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", objJSONPARAMS.RESPONSE_TEXT, "19", UpgStatOSversion, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.EG20, String.Empty, 1);
            }
        }

        #region Auto BIN Updates

        /// <summary>
        /// Copies source into destination\dd-MM-yyyy\HH-mm, adding \BinFiles when isBinFiles is
        /// set. For example, a run at 07:00 writes to LocalBackup\&lt;day&gt;\07-00\BinFiles. Two
        /// backups in the same minute share one folder, and the later one overwrites the earlier.
        /// Errors are logged and never thrown.
        /// </summary>
        public void TakeBackUp(string source, string destination, bool isBinFiles)
        {
            try
            {
                string sourcePath = string.Empty;
                sourcePath = source;
                string destinationPath = string.Empty;
                destinationPath = destination;
                //Check if Directory exists or not. If not, Create a new Folder
                if (!System.IO.Directory.Exists((destinationPath + "\\" + DateTime.Now.ToString("dd-MM-yyyy"))))
                {
                    System.IO.Directory.CreateDirectory((destinationPath + "\\" + DateTime.Now.ToString("dd-MM-yyyy")));
                }
                destinationPath = (destinationPath + ("\\" + DateTime.Now.ToString("dd-MM-yyyy")));
                //Check if Directory exists or not. If not, Create a new Folder
                if (!System.IO.Directory.Exists((destinationPath + "\\" + DateTime.Now.ToString("HH-mm"))))
                {
                    System.IO.Directory.CreateDirectory((destinationPath + "\\" + DateTime.Now.ToString("HH-mm")));
                }
                destinationPath = (destinationPath + ("\\" + DateTime.Now.ToString("HH-mm")));
                if (isBinFiles)
                {
                    destinationPath += "\\BinFiles";
                }
                //Create a new Sub Directory with the timestamp and copy the bin files

                try
                {
                    CopyBinDirectory(sourcePath, destinationPath);
                }
                catch (Exception ex)
                {
                    log.Error(GlobalVar.gThreadNo(1) + "Error occurred for copying directory while taking backup of files : " + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error occurred while taking backup of files : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies only the top-level files of source into destination, overwriting same-named
        /// files, and subfolders are not copied. Destination is created before the source is read,
        /// so a missing source still leaves an empty destination behind. It also throws
        /// DirectoryNotFoundException from GetFiles, which the caller must catch.
        /// </summary>
        public void CopyBinDirectory(string source, string destination)
        {
            DirectoryInfo dir = new DirectoryInfo(source);

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            FileInfo[] files = dir.GetFiles();
            int intCounter = 0;
            foreach (FileInfo file in files)
            {
                string dest = Path.Combine(destination, file.Name);
                file.CopyTo(dest, true);
                intCounter++;
            }
            log.Info((GlobalVar.gThreadNo(1) + "Total Files Copied = " + intCounter));
        }
        #endregion Auto BIN Updates

        /// <summary>
        /// Handles a GetCardBIN request: deserializes the XML, validates it for its spec version
        /// and reads the card in OPEN_BETA mode. It then works out the entry mode and card type and
        /// returns the response built by objRespMsgBuilder. Every path returns a response rather
        /// than throwing, and unexpected exceptions give "40001" "ADSDK Internal Error".
        /// </summary>
        private string ParseBinRequest(string strPOSRequest, int intClientNo)
        {

            try
            {
                // The language indicator is cleared first, so a failed request does not leave the
                // previous card's indicator behind. It is set again only at the end, and only when
                // a token exists.
                strGCBLanguageIndicator = string.Empty;

                GetCardBINRequest objRequest = new GetCardBINRequest();

                deserializer = new XmlSerializer(typeof(GetCardBINRequest));

                // A request that is not a GetCardBINRequest document throws here and lands in the
                // outer catch.
                object objXMLReqMsg = deserializer.Deserialize(new StringReader(strPOSRequest));


                GetCardBINRequest objGetCardBINRequest = (GetCardBINRequest)objXMLReqMsg;

                //--Resetting E355 communicator class values
                ClientSessionManager.Instance.TokenSessionInfo["EMVCardExipry"] = string.Empty;
                // The static device values and the session expiry left by the previous card are
                // reset before this card is read, because the communicator is shared across
                // requests.
                ClE355Communicator.isFallback = false;
                ClE355Communicator.ClerAll();
                //--Resetting E355 communicator class values

                //CNP-86 Changes
                if (objGetCardBINRequest.AllowKeyedEntry == "Y")
                    ClE355Communicator.isAllowKeyedEntry = true;
                else
                    ClE355Communicator.isAllowKeyedEntry = false;

                // htSpecVersion maps spec version strings to numbers. An unknown AESDKSpecVersion
                // falls back to the largest number in the table, so with values 10 and 25, 25 is
                // used. An empty table gives 0.
                string strSpecVersion = GlobalVar.AESDKSpecVersion;
                string strADSDK_SpecVersion = string.Empty;
                if (htSpecVersion.ContainsKey(strSpecVersion))
                {
                    strADSDK_SpecVersion = htSpecVersion[strSpecVersion].ToString();
                    log.Info(THREAD_ID + "Spec Vesion Value found : " + strADSDK_SpecVersion);
                }
                else
                {
                    int intSpecVersionValue;
                    int intADSDK_SpecVersion = 0;
                    //Take Max Version of Spec from Hashtable and set default value as per its highest value.
                    foreach (var objValue in htSpecVersion.Values)
                    {
                        intSpecVersionValue = Int32.Parse(objValue.ToString());
                        if (intSpecVersionValue > intADSDK_SpecVersion)
                        {
                            intADSDK_SpecVersion = intSpecVersionValue;
                        }
                    }
                    strADSDK_SpecVersion = intADSDK_SpecVersion.ToString();
                    log.Info(THREAD_ID + "Max Spec Vesion Value found : " + strADSDK_SpecVersion);
                }

                // The header and first message line go to the device only for versions up to the
                // "6.129" entry. A table without that key throws here.
                if (!(Int32.Parse(strADSDK_SpecVersion) > Int32.Parse(htSpecVersion["6.129"].ToString())))
                {
                    ClE355Communicator.HeaderMessage = objGetCardBINRequest.HeaderMessage;
                    ClE355Communicator.MessageLine1 = objGetCardBINRequest.MessageLine1;
                }


                log.Info(THREAD_ID + "Processsing Spec version validations for GetCardBIN  request");

                // The request is checked against a rule set derived from a clone of the base set
                // for its own ADSDKSpecVer. If the check fails, "40001" is returned with the
                // engine's list of errors.
                object objRuleSet = RULE_SET.Clone<GetCardBINRequest>(RULE_SET.GetCardBINRequest);
                objRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objGetCardBINRequest.ADSDKSpecVer, objRuleSet);

                VALIDATION_RESULT objValidationResult = new VALIDATION_RESULT();
                objValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objGetCardBINRequest, objRuleSet, true);

                if (!objValidationResult.IsValidRequest)
                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", objValidationResult.ErrorsInRequest, null);

                //----E355 Timeout
                int intTimeOutValue = AESDK_CONFIG.AUTH_TIME_OUT * 1000;
                //Set Response Variables
                objGaldeNoResponse.POSID = objGetCardBINRequest.POSID;
                // The response starts out as an approval with swipe entry "S", and later steps
                // refine its entry mode, type, token and card data.
                objGaldeNoResponse.APPID = objGetCardBINRequest.APPID;
                objGaldeNoResponse.CCTID = objGetCardBINRequest.CCTID;
                objGaldeNoResponse.ResponseCode = "00000";
                objGaldeNoResponse.ResponseText = "APPROVAL";
                objGaldeNoResponse.CardEntryMode = "S";
                // Entry source "K" or "B" with a card number present stores that number as both
                // track data and token. It is also marked as plain data, which later leaves the
                // KSN suffix off the card data.
                if ((objGetCardBINRequest.EntrySource == "K" || objGetCardBINRequest.EntrySource == "B") && !string.IsNullOrEmpty(objGetCardBINRequest.CardNumber))
                {
                    ClientSessionManager.Instance.TokenSessionInfo["TrackData"] = objGetCardBINRequest.CardNumber;
                    ClientSessionManager.Instance.TokenSessionInfo["Token"] = objGetCardBINRequest.CardNumber;
                    ClE355Communicator.isPlainData = true;
                }

                log.Info(THREAD_ID + "GET CARD BIN REQUEST objRequest.LookUpFlag :" + objGetCardBINRequest.LookUpFlag + " " + objGaldeNoResponse.Expiry_Date);

                // TrackDataDetails is replaced, so no track data from the request survives. Only
                // the swipe branch below fills it.
                objGetCardBINRequest.TrackDataDetails = new TrackDataDetails();

                int intCardReadStatus = 0;

                //CNP-86 Changes
                if(AESDK_CONFIG.POS_MODE == (int)POS_Settings.POS_MODE.OPEN_BETA)
                {
                    try
                    {
                        //Accept Card - Only for desktop
                        if (objGetCardBINRequest.EntrySource == "K" || objGetCardBINRequest.EntrySource == "B" && !string.IsNullOrEmpty(objGetCardBINRequest.CardNumber))
                        {
                            // Status 2 is the keyed result, so the device is not asked for a card.
                            intCardReadStatus = 2;
                        }
                        else
                        {
                            //CNP-86 - PAX Get Card Changes
                            if (string.IsNullOrEmpty(objGetCardBINRequest.TenderAmount))
                                objGetCardBINRequest.TenderAmount = "1.00";

                            // An empty tender amount is set to "1.00" just above, before the
                            // device read. Statuses 11, 7, 4 and 9 end the request with the
                            // responses below. Status 1 is a chip read, 2 a keyed number, and
                            // anything else is read as a swipe from the track data.
                            intCardReadStatus = GetCardDetailsFromE355(objGetCardBINRequest);
                        }

                        if (intCardReadStatus == 11)
                        {
                            log.Info(THREAD_ID + "Sending Bad Swipe Response");
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40089", "Card Read Error", null);
                        }
                        if (intCardReadStatus == 7)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40099", "BELTETRA NOT READY", null);
                        }
                        if (intCardReadStatus == 4)
                        {
                            //User Cancelled The Sale From Device - Response Code - 30001                    
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "30001", "Transaction Cancelled - Scrn SCrd", null);
                        }
                        else if (intCardReadStatus == 9)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "30002", "Screen Time Out", null);
                        }

                        if (intCardReadStatus == 1)
                        {
                            // On a chip read the number comes from the EMV tag data and the entry
                            // mode becomes "I", which later routes card typing through the AID.
                            objGetCardBINRequest.CardNumber = ClientSessionManager.Instance.EMVtagInfo["5A"];
                            objGaldeNoResponse.CardEntryMode = "I";
                        }
                        else if (intCardReadStatus == 2)
                        {
                            objGetCardBINRequest.CardNumber = ClientSessionManager.Instance.TokenSessionInfo["Token"];
                            objGaldeNoResponse.CardEntryMode = "K";
                        }
                        else
                        {
                            // On a swipe, track 1 is cut to the part between "%B" and "?" and
                            // prefixed with "%B" again. Track 2 is cut to the part between ";" and
                            // "." with ";" restored. Values that are empty or a lone NUL character
                            // are skipped, so that track stays unset.
                            string strTrack1Data = ClientSessionManager.Instance.TokenSessionInfo["Track1Data"];
                            string strTrack2Data = ClientSessionManager.Instance.TokenSessionInfo["Track2Data"];

                            if (!string.IsNullOrEmpty(strTrack1Data) && strTrack1Data != '\0'.ToString() && !string.IsNullOrEmpty(strTrack1Data.Trim()))
                            {
                                objGetCardBINRequest.TrackDataDetails.Track1Data = "%B" + GlobalVar.getStringInBetween(strTrack1Data, "%B", "?");
                            }

                            if (!string.IsNullOrEmpty(strTrack2Data) && strTrack2Data != '\0'.ToString())
                            {
                                objGetCardBINRequest.TrackDataDetails.Track2Data = ";" + GlobalVar.getStringInBetween(strTrack2Data, ";", ".");
                            }

                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //CNP-86 Changes

                int intEnrtyMode = 0;

                string strCardCardType = "C";

                // GetEntryMode gives the numeric entry mode. Modes 1, 2 and 4 take the card number
                // from GetCardNumber, while the others keep the number already in the request.
                intEnrtyMode = GetEntryMode(objGetCardBINRequest);

                if (intEnrtyMode == 1 || intEnrtyMode == 2 || intEnrtyMode == 4)//Manual Entry
                {                  
                    objGetCardBINRequest.CardNumber = GetCardNumber(objGetCardBINRequest, intEnrtyMode);
                    //Desktop Changes
                    if (ClE355Communicator.isTapMSR)
                    {
                        // With a tap-MSR read, these modes are renumbered 1→9, 2→10 and 4→11.
                        if (intEnrtyMode == 1)
                        {
                            intEnrtyMode = 9;
                        }
                        else if (intEnrtyMode == 2)
                        {
                            intEnrtyMode = 10;
                        }
                        else if (intEnrtyMode == 4)
                        {
                            intEnrtyMode = 11;
                        }
                    }
                    //Desktop Changes                    
                }
                else
                {
                    // When the read was not a chip, the mode becomes 3. The response entry mode
                    // becomes "K" whenever the request already holds a card number, even one
                    // filled from the device.
                    if (objGaldeNoResponse.CardEntryMode != "I")
                    {
                        intEnrtyMode = 3;
                        if (!string.IsNullOrEmpty(objGetCardBINRequest.CardNumber))
                        {
                            objGaldeNoResponse.CardEntryMode = "K";
                        }
                    }
                    //SmartChip - Read Application Label Here
                    else
                    {
                        // A chip read takes mode 6, or 17 when tapped. The AID from the EMV data
                        // then sets the card type suffix: "D" for the debit processing type and
                        // "C" for anything else.
                        intEnrtyMode = 6;//Smart Chip
                        string strApplicationLabel = ClientSessionManager.Instance.EMVtagInfo["4F"];
                        log.Info(THREAD_ID + "Processed AID : " + strApplicationLabel);

                        strCardCardType = GetAIDProcessingType(strApplicationLabel).ToString();

                        if (strCardCardType == ((int)ClValidationEngine.ProcessingType.Debit).ToString())
                            strCardCardType = "D";
                        else
                            strCardCardType = "C";

                        //Desktop Changes
                        if (ClE355Communicator.isTapEMV)
                        {
                            intEnrtyMode = 17;
                        }
                        //Desktop Changes
                    }
                }

                // Every 'F' is removed from the number regardless of case, so "1234ff" becomes
                // "1234". The number is upper-cased only when it contains an F.
                if (!string.IsNullOrEmpty(objGetCardBINRequest.CardNumber) && objGetCardBINRequest.CardNumber.ToUpper().Contains("F"))
                {
                    objGetCardBINRequest.CardNumber = objGetCardBINRequest.CardNumber.ToUpper().Replace("F", string.Empty);
                }


                // The entry mode is stored as text in the session, and strCardEntry reads it back
                // when the card data string is built below.
                ClientSessionManager.Instance.TokenSessionInfo["EntryMode"] = intEnrtyMode.ToString();

                //Read len=2 as card type for the  bin range of the  card number
                ClBinManagement objBinMgmt = new ClBinManagement();
                // GetBin returns the card type for the number's BIN range. Code below takes its
                // first two characters, so a result shorter than that throws into the outer catch
                // on a chip read.
                string strBinCardType = objBinMgmt.GetBin(objGetCardBINRequest.CardNumber);
                log.Info(THREAD_ID + "Original Card Type from Bin Ranges: " + strBinCardType);

                //For smart chip cards append the card type as C or D
                if (intEnrtyMode == 6 || intEnrtyMode == 17)
                {
                    // For chip reads, the third character is replaced by the AID-derived "C" or
                    // "D". One specific AID then replaces the whole type.
                    strBinCardType = strBinCardType.Substring(0, 2) + strCardCardType;
                    log.Info(THREAD_ID + "Card Type Changed to : " + strBinCardType);

                    string appLabel = ClientSessionManager.Instance.EMVtagInfo["4F"];
                    if (appLabel.Contains("A0000002771010") || appLabel.Contains("a0000002771010"))
                    {
                        strBinCardType = "IND";
                    }
                }
                try
                {
                    // A PIN bypass recorded for a non-chip card forces the suffix "C". Any
                    // exception in this check leaves the type unchanged.
                    if (ClientSessionManager.Instance.TokenSessionInfo["IsPinByPass"] == "Y"
                         && intEnrtyMode != 6 && intEnrtyMode != 17)
                    {
                        log.Info(THREAD_ID + "Pin Bypassed. Changing card type");
                        strBinCardType = strBinCardType.Substring(0, 2) + "C";
                        log.Info(THREAD_ID + "Card Type Changed to : " + strBinCardType);
                    }
                }
                catch (Exception ex)
                {

                }
                // A type containing "invalid" declines with "30008" before any device prompt is
                // shown.
                if (strBinCardType.Contains("invalid"))
                {
                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty,
                                                        "30008", "DECLINED", null);
                }

                //assign bin type as card type
                objGaldeNoResponse.CardType = strBinCardType;
                // The response token is the cleaned number, and the session token is overwritten
                // with it below, so later steps use the same value.
                objGaldeNoResponse.CardToken = objGetCardBINRequest.CardNumber;



                if (!string.IsNullOrEmpty(objGetCardBINRequest.LanguageIndicator))
                {
                    log.Info(THREAD_ID + "Language Indicator set to " + objGetCardBINRequest.LanguageIndicator);
                    objGaldeNoResponse.LanguageIndicator = objGetCardBINRequest.LanguageIndicator;
                }
                else
                {
                    log.Info(THREAD_ID + "Unable to set Language Indicator");
                }


                ClientSessionManager.Instance.TokenSessionInfo["Token"] = objGetCardBINRequest.CardNumber;

                //Desktop Changes
                if(AESDK_CONFIG.POS_MODE == (int)POS_Settings.POS_MODE.OPEN_BETA)
                { 
                    // Keyed entries prompt for the expiry on the device unless the type is PLC or
                    // GCC. The expiry is appended to the session track data after "%1D", while
                    // those two types get the separator alone. A "CANCELLED" result from the
                    // prompt ends the request with "30001".
                    if (objGaldeNoResponse.CardEntryMode == "K" || objGaldeNoResponse.CardEntryMode == "B")
                    {
                        if (objGaldeNoResponse.CardType != "PLC" && objGaldeNoResponse.CardType != "GCC")
                        {
                            if (ClE355Communicator.Instance.IsPortConnected)
                            {
                                ClE355Communicator.Instance.PromptForExpiryDate("102", 4, 4, "99");
                                if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] == "CANCELLED")
                                {
                                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "30001", "Transaction Cancelled - Scrn SCrd", null);
                                }
                                ClientSessionManager.Instance.TokenSessionInfo["TrackData"] += "%1D" + ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"];
                            }
                        }
                        else
                        {
                            ClientSessionManager.Instance.TokenSessionInfo["TrackData"] += "%1D";
                        }
                    }
                }
                //Desktop Changes

                //This piece will hold card Dukpt details and read from the terminal
                if (AESDK_CONFIG.POS_MODE == (int)POS_Settings.POS_MODE.OPEN_BETA)
                {
                    string cardTrackData = string.Empty;
                    // Plain data is sent as it is. Device-read data gets "~", the session KSN and
                    // a fixed field of sixteen zeros appended.
                    if (ClE355Communicator.isPlainData)
                    {
                        cardTrackData = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                    }
                    else
                    {
                        cardTrackData = ClientSessionManager.Instance.TokenSessionInfo["TrackData"] + "~" + ClientSessionManager.Instance.TokenSessionInfo["KSN"] + "~0000000000000000";
                    }

                    strCardEntry = ClientSessionManager.Instance.TokenSessionInfo["EntryMode"];
                    // strCardDataInfo joins the entry mode, the track data and the card number
                    // with the ASCII file separator (0x1C).
                    strCardDataInfo = strCardEntry + "\u001c" + cardTrackData + "\u001c" + objGetCardBINRequest.CardNumber;

                    string details = string.Empty;
                    //----Smart chip Card
                    if (intCardReadStatus == 1)
                    {
                        string strData = "5F20";
                        string detailsV1 = string.Empty;
                        ClientSessionManager.Instance.EMVtagInfo.TryGetValue(strData, out detailsV1);
                        details = strData + "%7E" + detailsV1 + "%1E";
                    }
                    //GiftCard - Build the gift card number from the card data
                    else if (strBinCardType == "GCC")
                    {
                        // For gift cards, orgGiftCardNo is the keyed number for K or B entry.
                        // Otherwise it is built from the track data by BuildGiftCardNo.
                        if (objGaldeNoResponse.CardEntryMode == "K" || objGaldeNoResponse.CardEntryMode == "B")
                        {
                            ClE355Communicator.orgGiftCardNo = objGetCardBINRequest.CardNumber;
                        }
                        else
                        {
                            ClE355Communicator.orgGiftCardNo = BuildGiftCardNo(cardTrackData);
                        }
                    }
                    else if (strBinCardType.Substring(2) == "D")
                    {
                        //Not smart chip and Pin By pass
                        if (intEnrtyMode != 6)
                        {
                            // This branch is reached only when the type is exactly three
                            // characters ending in "D" and the read was not mode 6. If the device
                            // is connected, a PIN prompt follows a 500 ms pause. "CANCELLED" ends
                            // the request with "30001", and "BYPASS" changes the third character
                            // to "C".
                            if (ClE355Communicator.Instance.IsPortConnected)
                            {
                                //Added wait time as first time pin prompt has been coming blank.
                                log.Info(THREAD_ID + "Added Wait Before sending PIN Prompt.");
                                System.Threading.Thread.Sleep(500);
                                ClE355Communicator.Instance.PinPrompt();
                                if (ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] == "CANCELLED")
                                {
                                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "30001", "Transaction Cancelled - Scrn SCrd", null);
                                }
                                if (ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] == "BYPASS")
                                {
                                    strBinCardType = strBinCardType.Substring(0, 2) + "C";
                                }
                            }
                        }

                    }
                    // Every OPEN_BETA path that reaches this point sets CardToken and shows the
                    // wait screen when the device is connected.
                    ClE355Communicator.CardToken = objGetCardBINRequest.CardNumber;
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowPleaseWait();
                    }
                }

                // Lookup flag "2" sets the entry mode to "C". The tap and fallback overrides
                // further down can still replace it.
                if (objGetCardBINRequest.LookUpFlag == "2")
                {
                    objGaldeNoResponse.CardEntryMode = "C";
                }

                ClE355Communicator.EMVCardExpiryDate = string.Empty;
                ClientSessionManager.Instance.TokenSessionInfo.TryGetValue("EMVCardExipry", out ClE355Communicator.EMVCardExpiryDate);
                objGaldeNoResponse.CardExp = ClE355Communicator.EMVCardExpiryDate;

                // FallBackIndicator becomes "1" when isFallback is set and "0" otherwise, through
                // Convert.ToInt32 on the bool.
                objGaldeNoResponse.FallBackIndicator = Convert.ToInt32(ClE355Communicator.isFallback).ToString();
                // CardType is assigned again because the PIN prompt above may have turned a debit
                // type into credit after the first assignment.
                objGaldeNoResponse.CardType = strBinCardType;
                //ADD EMV Tags here as well
                objGaldeNoResponse.EmvData = BuildEMVData(DateTime.Now.Date.ToString("MMddyy"), DateTime.Now.ToString("HHmmss"));
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("MerchantID~", "[FS]MerchantID~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("TerminalID~", "[FS]TerminalID~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("Sequence No~", "[FS]Sequence No~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("HRC~", "[FS]HRC~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("ARC~", "[FS]ARC~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("ISO~", "[FS]ISO~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("AID~", "[FS]AID~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("TVR~", "[FS]TVR~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("TSI~", "[FS]TSI~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("IAD~", "[FS]IAD~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("App Pref Name~", "[FS]App Pref Name~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("App Label~", "[FS]App Label~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("CHName~", "[FS]CHName~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("Account Type~", "[FS]Account Type~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("RespDate~", "[FS]RespDate~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("RespTime~", "[FS]RespTime~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("CID~", "[FS]CID~");
                objGaldeNoResponse.EmvData = objGaldeNoResponse.EmvData.Replace("Issuer Cntry Code~", "[FS]Issuer Cntry Code~");

                //8.13.4.02B TAPMSR
                if (ClE355Communicator.isTapMSR || ClE355Communicator.isTapEMV)
                {
                    // The entry mode overrides run in order: tap sets "T", then fallback sets "F".
                    // A fallback read therefore reports "F" even when a tap flag is also set.
                    log.Info("Setting Card Entry Mode T");
                    objGaldeNoResponse.CardEntryMode = "T";
                }

                //Capture Fallback Swipe from PAX device.
                if (ClE355Communicator.isFallback)
                {
                    objGaldeNoResponse.CardEntryMode = "F";
                }

                // The response object is serialised for this client number.
                // strGCBLanguageIndicator is kept only when the response carries a token.
                string strJsonPayload = objClADSDKHandler.GetJsonRequestFromObject(objGaldeNoResponse, intClientNo);
                if (!string.IsNullOrEmpty(objGaldeNoResponse.CardToken))
                {
                    strGCBLanguageIndicator = objGaldeNoResponse.LanguageIndicator;
                }
                log.Debug(THREAD_ID + "Response length : " + (strJsonPayload ?? string.Empty).Length);
                return objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strJsonPayload, string.Empty, string.Empty, null);
            }
            catch (Exception ex)
            {
                // The exception message is logged as hex rather than as text before the generic
                // error response is returned.
                log.Info(THREAD_ID + "Getcardbin process status : " + UtilsMethods.StringToHex(ex.Message.ToString()));
                return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error", null);
            }
        }
    }
}
