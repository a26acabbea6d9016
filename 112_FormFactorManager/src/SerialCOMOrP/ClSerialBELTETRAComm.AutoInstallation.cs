/*
 * Handles one device-details response from a BELTETRA pin pad. It parses the response, checks that
 * the unit ID and OS version are present, and stops early for registration or ADE-key conditions.
 * Otherwise it moves a five-step installation forward by at most one step per call, pushing a file
 * from the model's LocalBackup folder over the configured COM port. Progress is kept in the
 * flgStep1Done…flgStep5Done fields and in a per-serial CTLS marker file. Timer callbacks decide
 * whether another response will arrive: MESSAGE_RESET_TIMER keeps the cycle going and
 * MESSAGE_STOP_TIMER ends it.
 */
using System;
using System.Linq;
using ServiceManager;
using System.Security.Cryptography.X509Certificates;
using ServiceManager.UtilityManager;
using ServiceManager.RegistrationManager;

using POS_MODE = global::UtilityManager.PosMode;
using CLIENT_MODE = ServiceManager.UtilityManager.EnumCLIENT_MODE;
using ReinstallationStatus = FormFactorManager.StatusCodes;
namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        /// <summary>
        /// Called with the raw device-details response. Each call does validation, gating and then
        /// one branch of the step chain, so a full installation takes several calls driven by the
        /// timer. The counter, step flags and registration state carry over between calls.
        /// </summary>
        private void GoForAutoInstallation(string strDeviceInfoResponse)
        {
            // Created before the try so it exists for the registration branch. It is used only
            // when that branch runs.
            ClBELTETRARegistration objClBELTETRARegistration = new ClBELTETRARegistration();
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Parsing GetDeviceDetails(\u000207) Response from Pin Pad.");
                // Every later decision reads fields of this parsed object: serial number, OS
                // version, device model and the kernel-type field, which serves as the device's
                // progress marker.
                ClING07Response objClING07Response = objServMngr.ParseIng07Response(strDeviceInfoResponse);

                LogWriter.Info(GlobalVar.gThreadNo(1) + "OS = " + objClING07Response.RES_OS_VERSION);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "UNITID = " + objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "RES_EMV_DC_KERNEL_TYPE = " + objClING07Response.RES_EMV_DC_KERNEL_TYPE);

                // A response counts as valid only if both the manufacturing serial and the OS
                // version are non-empty. A valid response clears the invalid-response counter. The
                // timer is stopped here, and later branches that need another response restart it
                // with MESSAGE_RESET_TIMER.
                if ((!string.IsNullOrEmpty(objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER)) && (!string.IsNullOrEmpty(objClING07Response.RES_OS_VERSION)))
                {
                    intInvalidXVERCount = 0;
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_STOP_TIMER);
                }
                else
                {
                    // The counter is checked before it is incremented. Starting from 0, calls 1 to
                    // 6 raise it to 6, so the status report goes out on the seventh consecutive
                    // invalid response. The counter is then reset to 0 and incremented to 1, so
                    // the next report comes six invalid responses later.
                    if (intInvalidXVERCount > 5)
                    {
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "RETRYING TO GET DEVICE DETAILS FROM BELTETRA", "06", string.Empty, string.Empty, string.Empty, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        intInvalidXVERCount = 0;
                    }
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received but UNITID and OS version not found in XVER response.");
                    intInvalidXVERCount++;
                    // Returns without any timer callback, so the current timer state is left
                    // unchanged.
                    return;
                }

                //if adsdk is not registered wait for XVER response
                if ((!AESDK_CONFIG.IS_REGISTERED) && AESDK_CONFIG.POS_MODE != (int)POS_MODE.YES_LE)
                {
                    // Without registration, and outside YES_LE mode, the flow stops the timer and
                    // waits. Activation continues only on a later call made after registration.
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received, but ADSDK is not registered yet.");
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_STOP_TIMER);
                    return;
                }
                //continue activation if adsdk registered

                string strPOSBackupFolder = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE;
                // A missing or empty backup folder ends the flow only in YES_LE mode. In other
                // modes the flow continues, and each step branch below finds no file and marks its
                // step done. With no files at all, the steps are skipped one per call until the
                // completion branch is reached.
                if ((!System.IO.Directory.Exists(strPOSBackupFolder)) || ((System.IO.Directory.GetFiles(strPOSBackupFolder).Length == 0)))
                {
                    if (AESDK_CONFIG.POS_MODE == (int)POS_MODE.YES_LE)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Installation Files not found for " + objClING07Response.RES_DEVICE + " model, Please contact Telbedor helpdesk");
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_STOP_TIMER);
                        return;
                    }
                    else
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Installation Files not found for " + objClING07Response.RES_DEVICE + " model.");
                        //continueing auto installation even if file not found.
                    }
                }

                #region CHECK_BELTETRA_IS_ALREADY_REGISTERED/ADE_IS_AVAILABLE_OR_NOT
                // Registration runs unless the mode is YES_LE or P2PE, and only when the stored
                // serial differs from this device's, the BELTETRA is not yet marked registered, or the
                // ADE check is enabled and the availability flag is "0" or empty.
                if ((AESDK_CONFIG.POS_MODE != (int)POS_MODE.YES_LE) && (AESDK_CONFIG.CLIENT_MODE != (int)CLIENT_MODE.P2PE) //if POSMODE YES_LE or P2PE, BELTETRA registration is skipped.
                    && ((!((AESDK_CONFIG.BELTETRA_SERIAL_NUMBER == objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER) && (AESDK_CONFIG.IS_BELTETRA_REGISTERED)))
                    || ((!AESDK_CONFIG.SKIP_ADE_CHECK) && (GlobalVar.strISADEAVAILABLE == "0" || string.IsNullOrEmpty(GlobalVar.strISADEAVAILABLE))))
                    ) //BELTETRA POS Registration.
                {
                    // Reached when registration is needed for this serial or the ADE key is
                    // reported missing. Detection is announced before registration starts, and the
                    // status file records REG_INITIATED with result 0.
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_BELTETRA_DEVICE_DETECTED, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER);
                    objClBELTETRARegistration.DoRegisterForBELTETRA(objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, "1", objClING07Response.RES_DEVICE, string.Empty, objClING07Response.RES_UNIT_SERIAL_NUMBER);
                    objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.BELTETRA_REG_INITIATED, 0, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                    // Same ADE condition as the region's entry test. When the key is missing, the
                    // method stops the timer and returns after registering, so no installation
                    // step runs on this call.
                    if ((!AESDK_CONFIG.SKIP_ADE_CHECK) && (GlobalVar.strISADEAVAILABLE == "0" || string.IsNullOrEmpty(GlobalVar.strISADEAVAILABLE))) //Sybeno specific ADE check
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received but ADE key not present for : " + objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.ADE_KEY_NOT_AVAILABLE, (objClING07Response.RES_DEVICE));
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_STOP_TIMER);
                        return;
                    }

                    // Only the value "2" counts as a failure here. Any other value, including "0"
                    // when SKIP_ADE_CHECK is on, falls through to the installation flow. On "2"
                    // the failure is reported, SET_XVER_FROM_SERVER is sent, and the timer is
                    // reset so the next response is processed.
                    if (GlobalVar.strISADEAVAILABLE != "2")
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Dummy details received going to install OS");
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve ADE key details for : " + AESDK_CONFIG.BELTETRA_SERIAL_NUMBER);
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "INVALID RESPONSE RECEIVED FOR P2PE", "06", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.SET_XVER_FROM_SERVER, objClING07Response.RES_DEVICE);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_RESET_TIMER); //to reset timer
                        return;
                    }
                }
                #endregion CHECK_BELTETRA_IS_ALREADY_REGISTERED/ADE_IS_AVAILABLE_OR_NOT
                // From here the step flags decide which single step runs on this call. The
                // device's kernel-type text can first raise those flags to match work already
                // done.
                LogWriter.Info(GlobalVar.gThreadNo(1) + "******************* ENTER INTO AUTO INSTALLATION FLOW *******************");

                // ToUpper on a null kernel-type field would throw. The catch block then resets the
                // timer, so the response is retried instead of advancing.
                if (objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "START INSTALLATION")
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "ADA ALREADY PRESENT, SETTING STEP 1 DONE FLAG TO TRUE");
                    flgStep1Done = true;
                }
                // "OS SUCCESS" means the device already has the OS, so steps 1 to 3 are marked
                // done. P2PE mode marks them done no matter what the device reports.
                if ((objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "OS SUCCESS") || (AESDK_CONFIG.CLIENT_MODE == (int)CLIENT_MODE.P2PE)) //if P2PE, skip these steps
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 2 AND STEP 3 OS IS ALREADY PRESENT, SETTING STEP 2 AND STEP 3 DONE FLAG TO TRUE");
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                }
                // Per-serial marker file in the application base directory. For serial ABC123 the
                // path is base directory + "CTLSABC123.dat". It is written after a successful
                // firmware push, so step 4 still counts as done when the in-memory flags start out
                // false.
                string strBackupCtlsFile = AppDomain.CurrentDomain.BaseDirectory + "CTLS" + objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER + ".dat";
                // The marker file, a "FIRM SUCCESS" report or P2PE mode each mark steps 1 to 4
                // done, because firmware implies the earlier steps.
                if (System.IO.File.Exists(strBackupCtlsFile) || (objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "FIRM SUCCESS")
                    || (AESDK_CONFIG.CLIENT_MODE == (int)CLIENT_MODE.P2PE)) //if P2PE, skip these steps
                {
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                    flgStep4Done = true;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 4 COMPLETED, SETTING STEP 4 FLAG TO TRUE [FIRMWARE].");
                }
                // "APSP SUCCESS" marks all five steps done, so this call falls through to the
                // completion branch.
                if (objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "APSP SUCCESS")
                {
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                    flgStep4Done = true;
                    flgStep5Done = true;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 5 COMPLETED, SETTING STEP 5 FLAG TO TRUE [APSP]");
                }

                //started installation not found means need to push ADA
                if ((objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() != "START INSTALLATION") && (!flgStep1Done))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* START INSTALLATION NOT FOUND -- Need to push ADA ************************");
                    // The folder path ends with a slash so file names can be added directly.
                    // Matching on "ADA_" is done against the full upper-cased path, folder and
                    // model name included, and takes the first match in GetFiles order.
                    string strDirectoryPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/";
                    string strFileName = string.Empty;
                    if (System.IO.Directory.Exists(strDirectoryPath))
                    {
                        string[] strBackupFiles = System.IO.Directory.GetFiles(strDirectoryPath);
                        foreach (string strFile in strBackupFiles)
                        {
                            if (strFile.ToUpper().Contains("ADA_"))
                            {
                                strFileName = System.IO.Path.GetFileName(strFile);
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(strFileName))
                    {
                        string strAutoInstallPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/" + strFileName;
                        #region PUSHING ADA
                        // The installation start is reported and announced before the blocking
                        // push, so status consumers see the attempt even if the push fails.
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", "Initiating ADA " + strFileName + " installation", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INITIATING_INSTALLATION);

                        InMemoryFileProcess objInMfileObj = new InMemoryFileProcess();
                        // Writes the chosen file to the device over AESDK_CONFIG.COMPORT and
                        // returns whether it succeeded.
                        bool blnSTATUS = objInMfileObj.InMemoryWriteFile(strAutoInstallPath, AESDK_CONFIG.COMPORT);

                        // Success does not set flgStep1Done. The step counts as done only when a
                        // later response reports START INSTALLATION. A failed push leaves the flag
                        // false, so the same push is tried again on the next response.
                        if (blnSTATUS)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************ADA PUSHED SUCCESFULLY************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "ADA" + strFileName + " installed successfully", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.ADA_INSTALLATION, 1, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************ADA PUSH Failed************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "ADA " + strFileName + " installation failed", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.ADA_INSTALLATION, 0, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                        }
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INSTALLATION_DONE);
                        #endregion PUSHING ADA
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************** ADA file not found, Skip ADA *******************");
                        // With no ADA file the step is skipped by setting its flag, so the next
                        // call moves on to the OS branch.
                        flgStep1Done = true;
                    }
                    // The timer is reset whether the push succeeded, failed or was skipped, so a
                    // fresh device-details response re-enters this method and checks progress.
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_RESET_TIMER);
                }
                else if ((objClING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() != "OS SUCCESS") && (!flgStep2Done) && (!flgStep3Done))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 2/3 TO PUSH SECOND OS************************");
                    #region PUSHING second OS
                    string strDirectoryPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/";
                    string strFileName = string.Empty;
                    if (System.IO.Directory.Exists(strDirectoryPath))
                    {
                        string[] strBackupFiles = System.IO.Directory.GetFiles(strDirectoryPath);
                        foreach (string strFile in strBackupFiles)
                        {
                            // Takes the first path in GetFiles order whose upper-cased full path
                            // contains "OS_".
                            if (strFile.ToUpper().Contains("OS_"))
                            {
                                strFileName = System.IO.Path.GetFileName(strFile);
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(strFileName))
                    {
                        string strAutoInstallPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/" + strFileName;
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("022", "Initiating OS version x " + strFileName + " installation", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INITIATING_INSTALLATION);

                        InMemoryFileProcess objInMfileObj = new InMemoryFileProcess();
                        bool blnSTATUS = objInMfileObj.InMemoryWriteFile(strAutoInstallPath, AESDK_CONFIG.COMPORT);
                        // As with ADA, success only reports and records status. The step 2 and 3
                        // flags are raised on a later call, when the device reports OS SUCCESS.
                        if (blnSTATUS)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2/3 COMPLETED************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("025", "OS version x" + strFileName + " installed successfully", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.ADA_INSTALLATION, 1, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2/3 Failed************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("028", "OS version x" + strFileName + " installation failed", "13", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.ADA_INSTALLATION, 0, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                        }
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INSTALLATION_DONE);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************** OS file not found, Skip OS *******************");
                        // Skipping the OS also marks step 1, so the firmware branch's condition
                        // holds on the next call.
                        flgStep1Done = true;
                        flgStep2Done = true;
                        flgStep3Done = true;
                    }
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_RESET_TIMER);
                    #endregion PUSHING second OS
                }
                else if ((flgStep1Done) && (flgStep2Done) && (flgStep3Done) && (!flgStep4Done))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 4 ************************");
                    #region PUSHING_CTLS_FIRMWARE
                    string strDirectoryPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/";
                    string strFileName = string.Empty;
                    if (System.IO.Directory.Exists(strDirectoryPath))
                    {
                        string[] strBackupFiles = System.IO.Directory.GetFiles(strDirectoryPath);
                        foreach (string strFile in strBackupFiles)
                        {
                            // Matches "FIRM" with no underscore, against the full upper-cased
                            // path, taking the first hit in GetFiles order.
                            if (strFile.ToUpper().Contains("FIRM"))
                            {
                                strFileName = System.IO.Path.GetFileName(strFile);
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(strFileName))
                    {
                        string strAutoInstallPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + objClING07Response.RES_DEVICE + "/" + strFileName;
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", "Initiating CTLS firmware installation", "03", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INITIATING_INSTALLATION);

                        InMemoryFileProcess objInMfileObj = new InMemoryFileProcess();
                        bool blnSTATUS = objInMfileObj.InMemoryWriteFile(strAutoInstallPath, AESDK_CONFIG.COMPORT);

                        if (blnSTATUS)
                        {
                            // Unlike the ADA and OS steps, firmware success sets its own flag at
                            // once instead of waiting for the device's report.
                            flgStep4Done = true;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 COMPLETED ************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "CTLS firmware installed successfully", "03", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.FIRMWARE_INSTALLATION, 1, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);

                            // Overwrites any earlier marker (append is false). On later calls the
                            // existence check at the top of the step flow treats step 4 as done.
                            // If writing throws, the catch resets the timer, and flgStep4Done is
                            // already true.
                            System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(strBackupCtlsFile, false);
                            objStreamWriter.WriteLine("CTLS Installed : " + DateTime.Now);
                            objStreamWriter.Close();
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 Failed ************************");
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "CTLS firmware installation failed", "03", objClING07Response.RES_OS_VERSION, string.Empty, objClING07Response.RES_DEVICE, Installation_FormFactorCode.SERIALCOM, string.Empty, 1);
                            objAutoInstallManager.UpdateGetAutoInstallStatusfile((int)ReinstallationStatus.FIRMWARE_INSTALLATION, 0, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION);
                        }
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INSTALLATION_DONE);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************** FIRMWARE file not found, Skip Firmware *******************");
                        // Skipping firmware marks steps 1 to 4 done so the next call goes to step
                        // 5.
                        flgStep1Done = true;
                        flgStep2Done = true;
                        flgStep3Done = true;
                        flgStep4Done = true;
                    }
                    // The timer is reset so the next response moves to step 5 or retries firmware
                    // after a failure.
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_RESET_TIMER);
                    #endregion PUSHING_CTLS_FIRMWARE
                }
                else if ((flgStep1Done) && (flgStep2Done) && (flgStep3Done) && (flgStep4Done) && (!flgStep5Done))
                {
                    // Step 5 is handed to SybenoProcessStep5 with the marker path, serial, OS
                    // version and model. No timer callback is made here in this method.
                    SybenoProcessStep5(strBackupCtlsFile, objClING07Response.RES_MANUFACTURING_SERIAL_NUMBER, objClING07Response.RES_OS_VERSION, objClING07Response.RES_DEVICE);
                }
                else if ((flgStep1Done) && (flgStep2Done) && (flgStep3Done) && (flgStep4Done) && (flgStep5Done))
                {
                    // All five flags set: the timer is stopped and installation is signalled done,
                    // so this method gets no more calls from the timer cycle.
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Found all steps completed.");
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "********************** EXIT FROM AUTO INSTALLATION FLOW *******************");
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_STOP_TIMER);
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_INSTALLATION_DONE);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null field above or a file error, is logged. The timer
                // is then reset so the device is queried again and the flow resumes from the
                // current flags.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[GoForAutoInstallation] Exception - " + ex.Message);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Starting GetDeviceDetails(\u000207) timer");
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.MESSAGE_RESET_TIMER);
            }
            finally
            {
                // Runs on every exit, early returns included, so the in-process flag is always
                // cleared when this method returns.
                GlobalVar.BELTETRAUpdateInProcess = false;
            }
        }
    }
}
