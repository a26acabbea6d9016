/*
 * Drives the unattended install sequence for a serial-attached BELTETRA terminal, one XVER report
 * per call. ExecuteMXAutoInstalation first checks each report: the XVER send timer must be
 * running, AESDK must be registered (unless in sealed mode), the serial must not be flagged in the
 * database, and the report must carry a 9-character UNITID and an OS. Outside sealed mode it then
 * registers the device and checks the encryption key. Next it maps the reported OS onto the step
 * flags and runs one pending stage, pushing an OS or firmware through objAutoInstallManager while
 * the COM port is closed. Progress between calls is held in instance fields (step flags,
 * isBELTETRARestart, intInvalidXVERCount) and in config values.
 */
using log4net;
using Microsoft.Win32;
using ServiceManager;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using System;
using System.Collections;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using TransactionManager.DbManager;

using PosMode = global::UtilityManager.PosMode;
using ColorCode = global::UtilityManager.AesdkConstant.ColorCode;
namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        /// <summary>
        /// Runs one pass of unattended setup for a single XVER report. Each pass does at most one
        /// action (restart, one OS stage, firmware or step 5), then returns; later passes pick up
        /// from the step flags and the OS the terminal reports. The finally block always clears
        /// BELTETRAUpdateInProcess, even after early returns or exceptions.
        /// </summary>
        private void ExecuteMXAutoInstalation(string xverResponse)
        {
            // Built on every pass but used only in the registration branch; DoRegisterForBELTETRA
            // is the only call made on it.
            ClBELTETRARegistration objBELTETRAReg = new ClBELTETRARegistration();

            try
            {
                // Reports that arrive while tmrStartSendXVERTimer is stopped are ignored. The
                // finally block still runs on this early return, so BELTETRAUpdateInProcess is
                // cleared.
                if (!tmrStartSendXVERTimer.Enabled)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received, but the timer is not started yet.");
                    return;
                }

                // Sealed mode lets an unregistered AESDK go on. In any other mode the pass stops
                // the VTP timer and shows the red message on the terminal.
                if (!AESDK_CONFIG.IS_REGISTERED && AESDK_CONFIG.POS_MODE != (int)PosMode.Sealed)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received, but AESDK is not registered yet.");
                    DisplayMessage("ADSDK SERVICE NOT REGISTERED", ColorCode.Red, string.Empty);
                    DoCallback(ServiceMessage.StopVTPServiceTimer);
                    return;
                }

                // Checked on the raw report text before any parsing, so an expansion failure never
                // reaches the database lookup or the step logic.
                if (xverResponse.Contains("FILE EXPANSION FAILURE:"))
                {
                    DoCallback(ServiceMessage.DisplayMessageOnly, string.Empty);
                    DoCallback(ServiceMessage.StopVTPServiceTimer);
                    return;
                }

                // The parse reads the gstrSerialData field, not the xverResponse argument. The
                // restart branch below clears that field before sending XRST.
                ClXVERResponse objXVERResponse = objServMngr.ParseXVERResponse(gstrSerialData);

                // A value of exactly 1 ends auto installation for this serial. Any other value
                // lets the pass continue to the UNITID and OS checks.
                int isSameResonseReceived = dbHandler.GetReserved3Value(objXVERResponse.UNITID);

                if (isSameResonseReceived == 1)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "[Store Swapping] Received same serial number in the XVER response, Stopping Auto Installation.");
                    DoCallback(ServiceMessage.StopVTPServiceTimer);
                    return;
                }

                // A report counts as valid only if UNITID is exactly 9 characters and OS is
                // non-empty. For example, an 8-character UNITID such as "12345678" takes the else
                // branch. Only a valid report resets intInvalidXVERCount.
                if (!string.IsNullOrEmpty(objXVERResponse.UNITID) && !string.IsNullOrEmpty(objXVERResponse.OS) && objXVERResponse.UNITID.Length == 9)
                {
                    intInvalidXVERCount = 0;
                    DoCallback(ServiceMessage.StopVTPServiceTimer);
                }
                else
                {
                    // intInvalidXVERCount is a field kept across calls. With the check before the
                    // increment, the first retry event goes out on the seventh invalid report in a
                    // row. The counter is then reset to 0 and raised to 1, so the next event comes
                    // six invalid reports later.
                    if (intInvalidXVERCount > 5)
                    {
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "RETRYING TO GET DEVICE DETAILS FROM BELTETRA", "06", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone, string.Empty, 1);
                        intInvalidXVERCount = 0;
                    }

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received, but UNITID and OS version missing in response.");
                    intInvalidXVERCount++;
                    return;
                }

                // The empty branch skips registration and the key check in sealed mode, so control
                // falls straight through to the OS restart and step logic.
                if (AESDK_CONFIG.POS_MODE == (int)PosMode.Sealed)//In sealed mode, we should not attempt to register the device
                {
                }
                else if (AESDK_CONFIG.BELTETRA_SERIAL_NUMBER != objXVERResponse.UNITID
                        || !AESDK_CONFIG.IS_BELTETRA_REGISTERED
                        || (!AESDK_CONFIG.SKIP_ADE_CHECK && (GlobalVar.strISADEAVAILABLE == "0" || string.IsNullOrEmpty(GlobalVar.strISADEAVAILABLE))))
                {
                    // Registration runs when the serial differs from the stored one, when the BELTETRA
                    // is not yet registered, or when the ADE key is missing or unknown ("0" or
                    // empty) and the ADE check is not skipped.
                    DisplayMessage("ADSDK REGISTRATION SUCCESSFUL", ColorCode.Black, objXVERResponse.MODEL);
                    // The encryption dump starts and the status file is deleted before
                    // registration. UpdateGetAutoInstallStatusfile(8, 0, …) is written only after
                    // registration returns.
                    DoCallback(ServiceMessage.StartEncryptionDump, objXVERResponse.UNITID);
                    objAutoInstallManager.DeleteStatusFile("DELETE");

                    if (!AESDK_CONFIG.SKIP_ADE_CHECK)
                    {
                        DisplayMessage("CHECKING ENCRYPTION KEY STATUS...", ColorCode.Black, objXVERResponse.MODEL);
                    }

                    objBELTETRAReg.DoRegisterForBELTETRA(objXVERResponse.UNITID, "1", objXVERResponse.MODEL, string.Empty, string.Empty);
                    // The key state is read only after DoRegisterForBELTETRA, so strISADEAVAILABLE is
                    // expected to be updated by that call.
                    objAutoInstallManager.UpdateGetAutoInstallStatusfile(8, 0, objXVERResponse.UNITID, objXVERResponse.OS);

                    // Three outcomes after registration. "0" or empty, with the ADE check on,
                    // stops the timer and ends the pass. Any value other than "2" goes on to the
                    // OS steps; this includes any value when SKIP_ADE_CHECK is set. "2" takes the
                    // failure path.
                    if (!AESDK_CONFIG.SKIP_ADE_CHECK && (GlobalVar.strISADEAVAILABLE == "0" || string.IsNullOrEmpty(GlobalVar.strISADEAVAILABLE)))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER response received but ADE key not present for : " + objXVERResponse.UNITID);
                        DoCallback(ServiceMessage.KeyInjectionNotRetrived, objXVERResponse.MODEL);
                        DoCallback(ServiceMessage.StopVTPServiceTimer);
                        return;
                    }
                    else if (GlobalVar.strISADEAVAILABLE != "2")
                    {
                        // Only a log entry here; control then leaves the registration block and
                        // continues to the OS restart check.
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Dummy details received going to install OS");
                    }
                    else
                    {
                        if (!AESDK_CONFIG.SKIP_ADE_CHECK && (GlobalVar.strISADEAVAILABLE == "0" || string.IsNullOrEmpty(GlobalVar.strISADEAVAILABLE)))
                        {
                            string gstrFileNameWithPath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "GetStatusInfo file path : " + gstrFileNameWithPath);
                            StreamWriter writeFile = new StreamWriter(gstrFileNameWithPath,false);
                            writeFile.WriteLine("40021");
                            writeFile.Close();
                            LogWriter.Info("GetStatusInfo file created - 40021");
                            DisplayMessage("ENCRYPTION KEY NOT PRESENT, PLEASE CONTACT TELBEDOR HELPDESK", ColorCode.Red, objXVERResponse.MODEL);
                            DoCallback(ServiceMessage.StopVTPServiceTimer);
                            return;
                        }

                        // With the value "2", the pass reports the P2PE failure event, raises
                        // KeyRetrievalFailure and disables the VTP service. It does not just stop
                        // the timer.
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve ADE key details for : " + AESDK_CONFIG.BELTETRA_SERIAL_NUMBER);
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "INVALID RESPONSE RECEIVED FOR P2PE", "06", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone, string.Empty, 1);
                        DoCallback(ServiceMessage.KeyRetrievalFailure, objXVERResponse.MODEL);
                        DoCallback(ServiceMessage.DisableVTPService);
                        return;
                    }
                }

                // A terminal reporting an OS that matches none of the three stage names is
                // restarted once with XRST. isBELTETRARestart keeps this from looping, and on the next
                // report with an unknown OS, step 1 is chosen further down.
                if (!isBELTETRARestart && (objXVERResponse.OS != AESDK_CONFIG.STEP1_OS_NAME && objXVERResponse.OS != AESDK_CONFIG.STEP2_OS_NAME && objXVERResponse.OS != AESDK_CONFIG.STEP3_OS_NAME))
                {
                    // The stored serial data is cleared before the restart, so the pre-restart
                    // report is not parsed again when the next report is handled.
                    gstrSerialData = string.Empty;
                    // The port is closed and held closed for 20 seconds. The pass then reopens it
                    // and disables the VTP service before returning, so no step runs in this pass.
                    WriteSerialData("XRST", 'I');
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Closing COM *****************");
                    DoCallback(ServiceMessage.CloseCOMPort);
                    isBELTETRARestart = true;
                    Thread.Sleep(20000);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Opening COM *****************");
                    DoCallback(ServiceMessage.OpenCOMPort);
                    DoCallback(ServiceMessage.DisableVTPService);
                    return;
                }

                LogWriter.Info(GlobalVar.gThreadNo(1) + "VSP ENABLED MODE : " + AESDK_CONFIG.VSPENABLED);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "FORCE STOP VSP ENABLED : " + AESDK_CONFIG.STOPVSPENABLED);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "ADSDK CONFIG SERIAL NUMBER : " + AESDK_CONFIG.BELTETRA_SERIAL_NUMBER);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER SERIAL NUMBER : " + objXVERResponse.UNITID);
                // Starts empty and is set only where all three OS flags are true. The step 4
                // branch writes its marker file at this path, and step 5 receives it.
                string strCTLSFileName = string.Empty;
                // Push mode gets its own flag handling. A serial that differs from the stored one
                // rewrites STOPVSPENABLED to "0" and stores the new serial under CCTSERIALNUMBER
                // before the flags are read.
                if (AESDK_CONFIG.VSPENABLED == VSPEnabledMode.PushMode)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "VSP ENABLED MODE IS ON");
                    if (AESDK_CONFIG.BELTETRA_SERIAL_NUMBER != objXVERResponse.UNITID)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "UPDATING STOPVSPENABLED AND CCTSERIALNUMBER FLAG AS SERIAL NUMBER NOT MATCHED");
                        Hashtable aht = new Hashtable();
                        aht.Add("STOPVSPENABLED", "0");
                        aht.Add("CCTSERIALNUMBER", objXVERResponse.UNITID);
                        AESDK_CONFIG.UpdateConfigValues(aht);
                    }

                    // When STOPVSPENABLED is 0, flgStep1Done is cleared, so the step 1 condition
                    // below holds even if the terminal already reports the step 1 OS. The step 1
                    // branch writes it back to "1" after a successful push.
                    if (AESDK_CONFIG.STOPVSPENABLED == 0)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "FORCE PUSH STEP 1 OS");
                        flgStep1Done = false;
                    }
                    else if (AESDK_CONFIG.STOPVSPENABLED == 1)
                    {
                        // Each higher OS stage also marks every lower one. For example, a terminal
                        // reporting STEP2_OS_NAME gets flgStep1Done and flgStep2Done set without
                        // ever reporting the step 1 OS.
                        if (objXVERResponse.OS == AESDK_CONFIG.STEP1_OS_NAME)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 1 OS IS ALREADY PRESENT, SETTING STEP 1 DONE FLAG TO TRUE (VSP)");
                            flgStep1Done = true;
                        }

                        if (objXVERResponse.OS == AESDK_CONFIG.STEP2_OS_NAME)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 2 OS IS ALREADY PRESENT, SETTING STEP 2 DONE FLAG TO TRUE (VSP)");
                            flgStep1Done = true;
                            flgStep2Done = true;
                        }

                        if (objXVERResponse.OS == AESDK_CONFIG.STEP3_OS_NAME)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 3/TARGET OS IS PRESENT, GOING TO INSTALL FIRMWARE (VSP)");
                            flgStep1Done = true;
                            flgStep2Done = true;
                            flgStep3Done = true;
                        }

                        // Step 4 counts as done without pushing firmware in three cases: the
                        // reported RFIDFW matches CTLS_FIRM_WARE_VERSION, the marker file exists,
                        // or firmware install is turned off. For UNITID "123456789" the marker is
                        // BaseDirectory + "CTLS123456789.dat".
                        if (flgStep1Done && flgStep2Done && flgStep3Done)
                        {
                            strCTLSFileName = AppDomain.CurrentDomain.BaseDirectory + "CTLS" + objXVERResponse.UNITID + ".dat";
                            if (AESDK_CONFIG.CTLS_FIRM_WARE_VERSION == objXVERResponse.RFIDFW || File.Exists(strCTLSFileName) || !AESDK_CONFIG.INSTALLCTLSFIRMWARE)
                            {
                                flgStep4Done = true;
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 4 FIRMWARE INSTALLATION SUCCESSFUL (VSP)");
                            }
                        }
                    }
                }
                else
                {
                    // Outside push mode the flags are only ever set here, never cleared, so a
                    // stage reached in an earlier pass stays marked.
                    if (objXVERResponse.OS == AESDK_CONFIG.STEP1_OS_NAME)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 1 OS IS ALREADY PRESENT, SETTING STEP 1 DONE FLAG TO TRUE");
                        flgStep1Done = true;
                    }

                    if (objXVERResponse.OS == AESDK_CONFIG.STEP2_OS_NAME)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 2 OS IS ALREADY PRESENT, SETTING STEP 2 DONE FLAG TO TRUE");
                        flgStep1Done = true;
                        flgStep2Done = true;
                    }

                    if (objXVERResponse.OS == AESDK_CONFIG.STEP3_OS_NAME)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 3/TARGET OS IS PRESENT, GOING TO INSTALL FIRMWARE");
                        flgStep1Done = true;
                        flgStep2Done = true;
                        flgStep3Done = true;
                    }
                }

                // The step 4 skip check here runs only in DefaultMode; push mode made the same
                // check inside its own branch above.
                if (AESDK_CONFIG.VSPENABLED == VSPEnabledMode.DefaultMode)
                {
                    if (flgStep1Done && flgStep2Done && flgStep3Done)
                    {
                        strCTLSFileName = AppDomain.CurrentDomain.BaseDirectory + "CTLS" + objXVERResponse.UNITID + ".dat";
                        if (AESDK_CONFIG.CTLS_FIRM_WARE_VERSION == objXVERResponse.RFIDFW || File.Exists(strCTLSFileName) || !AESDK_CONFIG.INSTALLCTLSFIRMWARE)
                        {
                            flgStep4Done = true;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP 4 FIRMWARE INSTALLATION SUCCESSFUL");
                        }
                    }
                }

                // Step 1 is chosen when the OS is not the step 1 OS and step 1 is not done. This
                // includes an unknown OS after the one-time XRST restart. In push mode, step 1 is
                // chosen whenever flgStep1Done is false.
                if ((objXVERResponse.OS != AESDK_CONFIG.STEP1_OS_NAME && !flgStep1Done)
                    || (AESDK_CONFIG.VSPENABLED == VSPEnabledMode.PushMode && !flgStep1Done)) //Step 1
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 1 TO PUSH FIRST OS************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("020", "Initiating OS version x" + AESDK_CONFIG.STEP1_OS_NAME + "installation", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                    DisplayMessage("INITIATING OS VERSION x" + AESDK_CONFIG.STEP1_OS_NAME + " INSTALLATION", ColorCode.Black, objXVERResponse.MODEL);
                    // Waits 30 seconds after showing the message, then closes the COM port before
                    // the push.
                    Thread.Sleep(30000);
                    DoCallback(ServiceMessage.CloseCOMPort);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "GOING TO EXECUTE AUTO INSTALL FLOW");
                    // Only a return of 1 counts as success; any other value takes the failed
                    // branch. Either way the same restart sequence follows.
                    int ret = objAutoInstallManager.PushOSorDummyToBELTETRA("STEP1", string.Empty);
                    if (ret == 1)
                    {
                        if (AESDK_CONFIG.VSPENABLED == VSPEnabledMode.PushMode)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "UPDATING STOPVSPENABLED FLAG");
                            Hashtable addht = new Hashtable();
                            addht.Add("STOPVSPENABLED", "1");
                            // Sets STOPVSPENABLED to "1" so that the next pass stops forcing step
                            // 1 and follows the reported OS instead.
                            AESDK_CONFIG.UpdateConfigValues(addht);
                        }
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 1 COMPLETED************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("023", "OS version x" + AESDK_CONFIG.STEP1_OS_NAME + " installed successfully", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 1 Failed************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("026", "OS version x" + AESDK_CONFIG.STEP1_OS_NAME + " installation failed", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    // After each OS stage, success or failure, the pass waits 65 seconds, kills
                    // the "ddl" process, and waits another 65 seconds. It then reopens the port,
                    // disables the VTP service, sets isAutoInstallReboot, and restarts the
                    // enterprise service.
                    Thread.Sleep(65000);
                    UtilsMethods.KillProcessByName("ddl");
                    Thread.Sleep(65000);
                    DoCallback(ServiceMessage.OpenCOMPort);
                    DoCallback(ServiceMessage.DisableVTPService);
                    GlobalVar.isAutoInstallReboot = true;
                    GlobalVar.RestartTelbedorEnterpriseService();
                }
                else if (objXVERResponse.OS == AESDK_CONFIG.STEP1_OS_NAME && !flgStep2Done) //Step 2
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 2 TO PUSH SECOND OS************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("021", "Initiating OS version x" + AESDK_CONFIG.STEP2_OS_NAME + "installation", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                    DisplayMessage("INITIATING OS VERSION x" + AESDK_CONFIG.STEP2_OS_NAME + " INSTALLATION", ColorCode.Black, objXVERResponse.MODEL);
                    Thread.Sleep(30000);
                    DoCallback(ServiceMessage.CloseCOMPort);
                    int ret = objAutoInstallManager.PushOSorDummyToBELTETRA("STEP2", string.Empty);
                    if (ret == 1)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2 COMPLETED************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("024", "OS version x" + AESDK_CONFIG.STEP2_OS_NAME + " installed successfully", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2 Failed************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("027", "OS version x" + AESDK_CONFIG.STEP2_OS_NAME + " installation failed", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    Thread.Sleep(65000);
                    UtilsMethods.KillProcessByName("ddl");
                    Thread.Sleep(65000);
                    DoCallback(ServiceMessage.OpenCOMPort);
                    DoCallback(ServiceMessage.DisableVTPService);
                    GlobalVar.isAutoInstallReboot = true;
                    GlobalVar.RestartTelbedorEnterpriseService();
                }
                else if (objXVERResponse.OS == AESDK_CONFIG.STEP2_OS_NAME && !flgStep3Done) //Step 3
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 3 TO PUSH THIRD OS ************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("022", "Initiating OS version x" + AESDK_CONFIG.STEP3_OS_NAME + "installation", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                    DisplayMessage("INITIATING OS VERSION x" + AESDK_CONFIG.STEP3_OS_NAME + " INSTALLATION", ColorCode.Black, objXVERResponse.MODEL);
                    Thread.Sleep(30000);
                    DoCallback(ServiceMessage.CloseCOMPort);
                    int ret = objAutoInstallManager.PushOSorDummyToBELTETRA("STEP3", string.Empty);
                    if (ret == 1)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 3 COMPLETED ************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("025", "OS version x" + AESDK_CONFIG.STEP3_OS_NAME + " installed successfully", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 3 Failed ************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("028", "OS version x" + AESDK_CONFIG.STEP3_OS_NAME + " installation failed", "13", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    Thread.Sleep(65000);
                    UtilsMethods.KillProcessByName("ddl");
                    Thread.Sleep(65000);
                    DoCallback(ServiceMessage.OpenCOMPort);
                    DoCallback(ServiceMessage.DisableVTPService);
                    GlobalVar.isAutoInstallReboot = true;
                    GlobalVar.RestartTelbedorEnterpriseService();
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && !flgStep4Done) //Step 4
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 4 ************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("020", "Initiating CTLS firmware installation", "03", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                    DisplayMessage("INITIATING CTLS FIRMWARE INSTALLATION", ColorCode.Black, objXVERResponse.MODEL);
                    Thread.Sleep(30000);
                    DoCallback(ServiceMessage.CloseCOMPort);
                    int ret = objAutoInstallManager.PushOSorDummyToBELTETRA("STEP4", string.Empty);
                    if (ret == 1)
                    {
                        flgStep4Done = true;
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 COMPLETED ************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("023", "CTLS firmware installed successfully", "03", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(2, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                        // The marker file written here makes the step 4 skip check succeed on
                        // later passes, even if RFIDFW never matches the configured firmware
                        // version.
                        StreamWriter writeFile = new StreamWriter(strCTLSFileName, false);
                        writeFile.WriteLine("CTLS Installed : " + DateTime.Now.ToString());
                        writeFile.Close();
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 Failed ************************");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("026", "CTLS firmware installation failed", "03", objXVERResponse.OS, string.Empty, objXVERResponse.MODEL, Installation_FormFactorCode.Verifone_Package, string.Empty, 1);
                        objAutoInstallManager.UpdateGetAutoInstallStatusfile(2, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                    // Unlike steps 1 to 3, step 4 does not set isAutoInstallReboot or restart the
                    // service; it only reopens the port and disables the VTP service.
                    Thread.Sleep(65000);
                    UtilsMethods.KillProcessByName("ddl");
                    Thread.Sleep(65000);
                    DoCallback(ServiceMessage.OpenCOMPort);
                    DoCallback(ServiceMessage.DisableVTPService);
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && flgStep4Done && !flgStep5Done) //Step 5
                {
                    // Step 5 is reached only after step 4 is done. Whatever ProcessStep5 does, the
                    // finally block still clears BELTETRAUpdateInProcess.
                    ProcessStep5(strCTLSFileName, objXVERResponse.UNITID, objXVERResponse.OS, objXVERResponse.MODEL);
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && flgStep4Done && flgStep5Done)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Found all steps completed");
                    DoCallback(ServiceMessage.StopVTPServiceTimer);
                    DoCallback(ServiceMessage.OpenCOMPort);
                }
            }
            catch (Exception exp)
            {
                // Only the exception message is logged. Flags set earlier in this pass stay set,
                // and the port may remain in whatever state the failed step left it.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[ExecuteMXAutoInstalation] Exception : " + exp.Message);
            }
            finally
            {
                // This runs after every return path and after any exception, so another update can
                // start.
                GlobalVar.BELTETRAUpdateInProcess = false;
            }
        }
    }
}
