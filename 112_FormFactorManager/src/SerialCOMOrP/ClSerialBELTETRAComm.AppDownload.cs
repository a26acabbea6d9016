/*
 * Moves an application file from a host onto the BELTETRA device over the serial link, and reports
 * each stage through objAutoInstallManager status codes. ProcessBELTETRAAppDownloadRequest gets
 * the file in one of two ways: into memory for a secure key download, or through a WinSCP session
 * into the LocalBackup folder. It then sends <<DOWNLOADAVAILABLE>> and waits for intACKReceived to
 * become 1 before pushing. Depending on device code and file name, the push goes through
 * InMemoryFileProcess, through UploadContentForBELTETRA's hex chunk exchange, or through
 * PushOSorDummyToBELTETRA. The serial port sp is closed through DoCallback before external pushes
 * and reopened afterwards, and a finally block clears the shared GlobalVar upgrade flags on every
 * exit.
 */
using log4net;
using ServiceManager.ExceptionHandler;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using TransactionManager;
using WinSCP;

namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {

        /// <summary>
        /// Handles one download request end to end and reports its outcome only through status
        /// codes and serial messages, never through a return value. "010" is sent after the
        /// download, "013" before the push, "012" or "017" after it, and "016" when the download
        /// fails or anything throws.
        /// </summary>
        private void ProcessBELTETRAAppDownloadRequest(JSONPARAMS objJsonParams)
        {
            try
            {
                
                string fileList = string.Empty;
                int intTransCount = 0;
                bool bErStatus = false;
                string strEETFileName = string.Empty;
                string strPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
                // Downloads land in BaseDirectory plus LocalBackup\, and UploadContentForBELTETRA
                // rebuilds the same path from FILE_NAME, so both must keep using this folder.
                string strLPath = strPath + @"LocalBackup\";
                string stAppName = objJsonParams.FILE_NAME;
                // Turns escaped slashes into plain ones and adds a trailing slash, so
                // "apps\/beltetra" becomes "apps/beltetra/", and the directory and file name can
                // be joined by simple concatenation.
                string stRPath = objJsonParams.HOST_PATH.Replace("\\/", "/") + "/";
                SessionOptions sessionOptions;

                // This secure key branch keeps the file in memory, writes nothing to LocalBackup
                // and returns early; the finally block at the end still runs on that return.
                if (GlobalVar.IsSecureKeyDownload == true && (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9" || AESDK_CONFIG.BELTETRA_DEVICE_CODE=="9"))
                {
                    string hostname = objJsonParams.HOST_IP;
                    string hostusername = objJsonParams.HOST_USERNAME;
                    string hostpassword = objJsonParams.HOST_PASSWORD;
                    int portnumber = Convert.ToInt32(objJsonParams.PORT_NUMBER);
                    string Filename = string.Empty;

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Remote File name = " + stAppName);
                    // Filename is filled through ref and is later passed alongside the stream, so
                    // it is the name used when writing to the device, not stAppName.
                    var downloadStream = DownloadFileStream(hostname, hostusername, hostpassword, objJsonParams.HOST_PATH, portnumber, stAppName, ref Filename);


                    // A zero-length stream is treated as a failed download and gets "016" plus
                    // <<DOWNLOADFAILED>>.
                    if (downloadStream.Length > 0)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Remote File name after download = " + stAppName);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "File Downloaded successfully from host, Total files bytes=>" + downloadStream.Length);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Sending download available for PED : <<DOWNLOADAVAILABLE>>");
                        this.WriteSerialData("<<DOWNLOADAVAILABLE>>", ' ');
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "File downloaded successfully", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                        // Polls 2001 times at 60 ms, about 120 seconds, for intACKReceived to
                        // become 1. If it never does, the loop ends with no push and no further
                        // status report.
                        for (int i = 0; i <= 2000; i++)
                        {
                            Thread.Sleep(60);
                            if (this.intACKReceived == 1)
                            {
                                // Clears the flag at once so this acknowledgement cannot also
                                // satisfy a later wait.
                                this.intACKReceived = 0;
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "ACK Received, Starting uploading into PED.");
                                // Fixed 60 second pause between the acknowledgement and closing
                                // the port.
                                Thread.Sleep(60000);
                                if (this.sp.IsOpen)
                                {
                                    // The port is released through the callback so that
                                    // InMemoryWriteFile can use AESDK_CONFIG.COMPORT itself.
                                    DoCallback(ServiceMessage.DEVICE_COM_CLOSE_OTHER);
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "CLOSING COM BEFORE AUTO DOWNLOAD PROCESS ");
                                }
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Calling Download process for " + Filename);
                                objAutoInstallManager.PerformConfirmEventUpgradeStatus("013", "ADSDK PUSHING FILE INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                                var objInMem = new InMemoryFileProcess();
                                // The stream overload is used here; the file-system path below
                                // calls the overload that takes a path instead.
                                bool result = objInMem.InMemoryWriteFile(downloadStream, Filename, AESDK_CONFIG.COMPORT);
                                if (result)
                                {
                                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", "ADSDK PUSHED FILE SUCCESFULLY INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                                }
                                else
                                {
                                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("017", "ADSDK FAILED TO PUSH FILE INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                                }

                                objInMem = null;

                                // Another 60 second pause, then the port is reopened through the
                                // callback only if it is still closed.
                                Thread.Sleep(60000);
                                if (!(this.sp.IsOpen))
                                {
                                    DoCallback(ServiceMessage.DEVICE_COM_OPEN_RETRY);
                                }
                                // Setting i past the bound and the break both end the polling loop
                                // after one push.
                                i = 2001;
                                break;
                            }
                        }
                    }
                    else
                    {
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "SCP DOWNLOAD FAILED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Sending download failed for PED : <<DOWNLOADFAILED>>");
                        this.WriteSerialData("<<DOWNLOADFAILED>>", ' ');
                    }
                    // Clearing the flag sends the next request down the WinSCP path unless
                    // something sets it again.
                    GlobalVar.IsSecureKeyDownload = false;
                    return;
                }

                LogWriter.Info(GlobalVar.gThreadNo(1) + "Setup WinSCP session options.");
                // Protocol is left at WinSCP's default, SFTP, so the first Open below tries SFTP.
                // The same options object is then changed in place for the SCP and FTP attempts.
                sessionOptions = new SessionOptions
                {
                    PortNumber = Convert.ToInt32(objJsonParams.PORT_NUMBER),
                    HostName = objJsonParams.HOST_IP,
                    UserName = objJsonParams.HOST_USERNAME,
                    Password = objJsonParams.HOST_PASSWORD,
                    GiveUpSecurityAndAcceptAnySshHostKey = true
                };

                // The using block disposes the session, closing the connection before the local
                // file checks that follow.
                using (Session session = new Session() { DisableVersionCheck = true })
                {
                    RemoteDirectoryInfo objRemdir;
                    int iFileCount;
                    try
                    {
                        session.Open(sessionOptions);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "WINSCP session opened using SFTP");
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "WINSCP session not opened using SFTP: " + ex.Message);
                        // Each failed Open falls through to the next protocol, in the order SFTP,
                        // SCP, FTP.
                        try
                        {
                            sessionOptions.Protocol = Protocol.Scp;
                            session.Open(sessionOptions);
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "WINSCP session opened using SCP");
                        }
                        catch (Exception ex1)
                        {
                            LogWriter.Error(GlobalVar.gThreadNo(1) + "WINSCP session not opened using SCP: " + ex1.Message);
                            try
                            {
                                sessionOptions.Protocol = Protocol.Ftp;
                                session.Open(sessionOptions);
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "WINSCP session opened using FTP");
                            }
                            catch (Exception ex2)
                            {
                                // If all three attempts fail, the error is only logged and the
                                // listing below still runs; any exception it throws ends up in the
                                // outer catch, which reports "016".
                                LogWriter.Error(GlobalVar.gThreadNo(1) + "WINSCP session not opened using FTP: " + ex2.Message);
                            }
                        }
                    }

                    objRemdir = session.ListDirectory(stRPath);
                    iFileCount = (int)objRemdir.Files.Count;
                    foreach (RemoteFileInfo fileInfo in objRemdir.Files)
                    {
                        // The comparison is exact and case-sensitive, so only an entry named
                        // exactly FILE_NAME is fetched, and fileList stays empty when none
                        // matches.
                        if (fileInfo.Name == stAppName)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Downloading Started from host : " + fileInfo.Name);
                            GlobalVar.strPEDUpgradingStatus = "Start";


                            // GetFiles is called with remove set to false, so the host keeps its
                            // copy. Check throws when the transfer failed, which routes the
                            // failure to the outer catch.
                            session.GetFiles(stRPath + fileInfo.Name, strLPath, false).Check();
                            // A substring over the whole length is the name itself, so fileList
                            // ends up holding the bare name of the fetched entry.
                            fileList = fileInfo.Name.Substring(0, fileInfo.Name.Length);
                            // 30 second pause after each matching transfer, before the session is
                            // disposed.
                            Thread.Sleep(30000);
                        }
                    }
                }

                // Directory.Exists is also accepted because the fetched entry can be a folder,
                // which the device code "9" branch searches for .TAR files.
                if (!string.IsNullOrEmpty(fileList) && (File.Exists(strLPath + fileList) || Directory.Exists(strLPath + fileList)))
                {

                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "File downloaded successfully", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);


                    LogWriter.Info(GlobalVar.gThreadNo(1) + "File Downloaded, sending download available to pin-pad.");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("013", "ADSDK PUSHING FILE INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);

                    // Chooses the push route: device code "9" uses InMemoryFileProcess, names
                    // containing .EET use the serial chunk upload, and everything else uses
                    // PushOSorDummyToBELTETRA.
                    if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9" || AESDK_CONFIG.BELTETRA_DEVICE_CODE=="9")
                    {
                        try
                        {
                            {
                                string version = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + objJsonParams.FILE_NAME;

                                if (Directory.Exists(version))
                                {
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received directory from host,going to push first file - " + version);
                                    // Searches the folder and every subfolder. When no .TAR file
                                    // exists, files[0] throws, the local catch sets bErStatus to
                                    // false, and "017" follows.
                                    string[] files = Directory.GetFiles(version, "*.TAR", SearchOption.AllDirectories);
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Length - " + files.Length);
                                    strEETFileName = files[0];
                                }
                                else
                                {
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received file from host,going to push file.==> " + version);
                                    strEETFileName = version;
                                }


                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Sending download available for PED : <<DOWNLOADAVAILABLE>>");
                                this.WriteSerialData("<<DOWNLOADAVAILABLE>>", ' ');
                                // Same wait of about 120 seconds for an acknowledgement. Without
                                // one, bErStatus stays false and the result is "017".
                                for (int i = 0; i <= 2000; i++)
                                {
                                    System.Threading.Thread.Sleep(60);
                                    if (intACKReceived == 1)
                                    {
                                        intACKReceived = 0;
                                        LogWriter.Info(GlobalVar.gThreadNo(1) + "ACK Received, Starting uploading into PED.");
                                        // 60 second pause before releasing the port, as in the
                                        // secure key branch.
                                        Thread.Sleep(60000);
                                       
                                        if (sp.IsOpen == true)
                                        {
                                            DoCallback(ServiceMessage.DEVICE_COM_CLOSE_OTHER);
                                            LogWriter.Info(GlobalVar.gThreadNo(1) + "CLOSING COM BEFORE AUTO DOWNLOAD PROCESS ");
                                        }

                                        InMemoryFileProcess objInMem = new InMemoryFileProcess();
                                        // bErStatus carries this route's result into the combined
                                        // success check below.
                                        bErStatus = objInMem.InMemoryWriteFile(strEETFileName, AESDK_CONFIG.COMPORT);
                                        i = 2001;
                                        break;
                                    }
                                }
                            }
                                
                        }
                        catch (Exception ex)
                        {
                            // Any failure in this route is logged and counted as a failed push; it
                            // does not reach the outer catch, so the COM reopen steps still run.
                            LogWriter.Info(GlobalVar.gThreadNo(1) + " Exception => " + ex.Message);
                            bErStatus = false;
                        }


                    }
                    else if (objJsonParams.FILE_NAME.ToUpper().Contains(".EET"))
                    {
                        this.WriteSerialData("<<DOWNLOADAVAILABLE>>", ' ');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Waiting for ACK from PED to upload downloaded file.");
                        // Polls for about 120 seconds. This route keeps the port open because
                        // UploadContentForBELTETRA writes through sp itself.
                        for (int i = 0; i <= 2000; i++)
                        {
                            System.Threading.Thread.Sleep(60);
                            if (intACKReceived == 1)
                            {
                                intACKReceived = 0;
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "ACK Received from PED for uploading.");
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Starting uploading on PED.");
                                // 10 second pause after the acknowledgement, before the first
                                // chunk is sent.
                                System.Threading.Thread.Sleep(10000);
                                intTransCount = UploadContentForBELTETRA(objJsonParams);
                                // Setting i to 3000 ends the loop without a break; without an
                                // acknowledgement intTransCount stays 0.
                                i = 3000;
                            }
                        }
                    }
                    else
                    {
                        if (sp.IsOpen == true)
                        {
                            DoCallback(ServiceMessage.DEVICE_COM_CLOSE_OTHER);
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "CLOSING COM BEFORE STARTING STEP5");
                        }
                        // The port is closed first, then the push is handed over with an empty
                        // first argument. The call's return is treated as success only when it
                        // equals 1.
                        intTransCount = objAutoInstallManager.PushOSorDummyToBELTETRA(string.Empty, objJsonParams.FILE_NAME);
                    }
                    
                    // The single | evaluates both sides, and either route reporting success gives
                    // "012". For example, the .EET route returning 1 gives "012", while bErStatus
                    // false with a count of 0 gives "017".
                    if (intTransCount == 1 | bErStatus)
                    {
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", "ADSDK PUSHED FILE SUCCESFULLY INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                    }
                    else
                    {
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("017", "ADSDK FAILED TO PUSH FILE INTO PED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
                    }
                    try
                    {
                        // File.Exists is false for a folder, so a downloaded directory is left in
                        // LocalBackup; only a single file is removed here.
                        if (File.Exists(strLPath + fileList))
                            File.Delete(strLPath + fileList);
                    }
                    catch (Exception Ex)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Exception in deleting application file :" + Ex.Message);
                    }
                    try
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "OPENING COM AFTER FILE DOWNLOAD PROCESS.");
                        // Reopens only when the port is closed, which is the case after the "9"
                        // route and the PushOSorDummyToBELTETRA route.
                        if (!sp.IsOpen)
                        {
                            DoCallback(ServiceMessage.DEVICE_COM_OPEN_RETRY);
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "COM port opened successfully.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "Opening COM FAILED, will retry on next send XVER attempt***************** : " + ex.Message);
                        // A failed reopen is reported through DEVICE_COM_OPEN_ERROR instead of
                        // being thrown.
                        DoCallback(ServiceMessage.DEVICE_COM_OPEN_ERROR);
                    }
                }
                else
                {
                    // No matching file or folder exists locally, so the device is told the
                    // download failed.
                    GlobalVar.strPEDUpgradingStatus = string.Empty;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "File not downloaded from host.");



                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Send download failed to PED: <<DOWNLOADFAILED>>");
                    this.WriteSerialData("<<DOWNLOADFAILED>>", ' ');

                    // When no name matched, fileList is empty and the path is the LocalBackup
                    // folder itself; File.Exists returns false for it, so nothing is deleted.
                    if (File.Exists(strLPath + fileList))
                        File.Delete(strLPath + fileList);


                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "SCP DOWNLOAD FAILED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);


                }

            }
            catch (Exception ex)
            {
                // The first log line uses gintClientNo for its thread prefix, while the others in
                // this method use 1.
                LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception occurred on downloading from host:" + ex.Message);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Send download failed to PED: <<DOWNLOADFAILED>>");
                // Any exception escaping the steps above, including a listing or transfer failure,
                // ends in <<DOWNLOADFAILED>> and "016".
                this.WriteSerialData("<<DOWNLOADFAILED>>", ' ');
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "SCP DOWNLOAD FAILED", objJsonParams.EventType, objJsonParams.OSVERSION, objJsonParams.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.BELTETRA, GlobalVar.JobID, 1);
            }
            finally
            {
                // Runs on every exit, including the early return of the secure key branch, so both
                // flags are always reset once the request ends.
                GlobalVar.strPEDUpgradingStatus = string.Empty;
                GlobalVar.BELTETRAUpdateInProcess = false;
            }
        }

        /// <summary>
        /// Starts a repeating check of the configured COM port by handing
        /// ClExceptionHandler.CheckAutoPortAnalyzer to a System.Timers.Timer.
        /// </summary>
        private void StartAutoPortAnalyzerTimer()
        {
            try
            {
                ClExceptionHandler objExceptionHandler = new ClExceptionHandler(AESDK_CONFIG.COMPORT);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Timer started for auto port analyzer.");
                timerPortAnalyzer = new System.Timers.Timer();
               // The handler is bound to this ClExceptionHandler instance and the port captured at
               // creation, so a later change to AESDK_CONFIG.COMPORT does not reach it.
               timerPortAnalyzer.Elapsed += new System.Timers.ElapsedEventHandler(objExceptionHandler.CheckAutoPortAnalyzer);
                // The interval is in milliseconds, so the check fires every 10 seconds on a thread
                // pool thread, separately from the serial work.
                timerPortAnalyzer.Interval = 10000;
                // Setting Enabled to true already starts the timer, so the Start call that follows
                // does not change its state.
                timerPortAnalyzer.Enabled = true;
                timerPortAnalyzer.Start();
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[StartAutoPortAnalyzerTimer] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the file in LocalBackup to the device as hex text in chunks of at most 1024 bytes,
        /// waiting for intACKReceived before each chunk after the first. It returns 1 only when the
        /// last chunk is acknowledged and EOF is sent, and 0 on an empty file, a timeout, a
        /// rejected reply or an exception.
        /// </summary>
        private int UploadContentForBELTETRA(JSONPARAMS objJsonParams)
        {
            int ReturnValue = 0;
            try
            {
                int intCounter = 0;
                int inHexCounter = 0;
                byte[] b = null;
                FileStream fstream1 = new FileStream(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"LocalBackup\" + objJsonParams.FILE_NAME, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fstream1);
                long numBytes = new FileInfo(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"LocalBackup\" + objJsonParams.FILE_NAME).Length;
                // The whole file is held in b; every later step slices this array rather than
                // reading the file again.
                b = br.ReadBytes((int)numBytes);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Total file length -> " + b.Length);
                DateTime timoutStart = DateTime.Now;
                DateTime timoutEnd = DateTime.Now;
                int size = 1024;
                // The chunk size is the smaller of 1024 and the file length, so a 300 byte file
                // goes out as one 300 byte chunk.
                if (b.Length < 1024)
                {
                    size = b.Length;
                }

                fstream1.Close();
                // An empty file is answered with RespCode=01 and returns 0; the file is not
                // deleted on this path.
                if (b.Length == 0)
                {
                    ReturnValue = 0;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "No Data found in file send 01 response to PED");

                    this.WriteSerialData("<DownloadDetails>&DownloadData=NO DATA&RespCode=01</DownloadDetails>", ' ');

                }
                else
                {
                    // Clears any earlier acknowledgement so only one that arrives after the first
                    // chunk counts.
                    intACKReceived = 0;
                    while (intCounter < b.Length)
                    {
                        // The loop ticks every 100 ms. The timeout is measured from timoutStart,
                        // which is set before the first chunk and reset after each
                        // acknowledgement.
                        System.Threading.Thread.Sleep(100);
                        timoutEnd = DateTime.Now;
                        TimeSpan span = timoutEnd - timoutStart;
                       
                        // The first chunk goes out at once without waiting for an acknowledgement;
                        // every later chunk waits for one.
                        if (intCounter == 0)
                        {
                            // Clears the shared reply text so the check below only sees replies to
                            // this upload.
                            GlobalVar.gstrTCPResponseData = string.Empty;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends " + (intCounter + size) + " bytes");
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Counter: " + intCounter);
                            byte[] buffer = new byte[size];
                          

                            Buffer.BlockCopy(b, intCounter, buffer, 0, (int)buffer.Length);
                            // Bytes become uppercase hex pairs joined by dashes, which are then
                            // removed; {0x1A, 0x2B} gives "1A-2B" and then "1A2B".
                            string st = BitConverter.ToString(buffer);
                            st = st.Replace("-", "");
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends Data -><<STX>><DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails><<ETX>>\n");
                            byte[] buffByte = UtilsMethods.HexstringToByte(st);

                            // Both serial buffers are emptied before the first chunk, so bytes
                            // left from earlier traffic are neither read nor sent with it.
                            sp.DiscardInBuffer();
                            sp.DiscardOutBuffer();


                            this.WriteSerialData("<DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails>", ' ');


                            System.Threading.Thread.Sleep(100);
                            intCounter = intCounter + size;
                            // inHexCounter counts characters, two per byte, so a full 1024 byte
                            // chunk adds 2048.
                            inHexCounter = inHexCounter + st.Length;
                        }
                        else
                        {
                            // After 60 seconds without an acknowledgement, the device is sent
                            // RespCode=02 and the upload returns 0 with the file still in
                            // LocalBackup.
                            if (span.TotalMilliseconds >= 60000 && intACKReceived == 0)
                            {
                                
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "ACK not received from PED, send timeout response to PED: <DownloadDetails>&DownloadData=TIMEOUT&RespCode=02</DownloadDetails>\n");
                                this.WriteSerialData("<DownloadDetails>&DownloadData=TIMEOUT&RespCode=02</DownloadDetails>", ' ');
                                intCounter = b.Length + size;
                                return ReturnValue = 0;
                            }

                            // A reply that lacks &RESPCODE=00, in any letter case, ends the upload
                            // with 0. Unlike the timeout, nothing is sent to the device.
                            if (!string.IsNullOrEmpty(GlobalVar.gstrTCPResponseData) && !GlobalVar.gstrTCPResponseData.ToUpper().Contains("&RESPCODE=00"))
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Invalid Response from PED:" + GlobalVar.gstrTCPResponseData);
                                intCounter = b.Length + size;
                                return ReturnValue = 0;
                            }
                            if (intACKReceived == 1 && intCounter != 0)
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "gintAckReceived -> " + intACKReceived);
                                intACKReceived = 0;
                                GlobalVar.gstrTCPResponseData = string.Empty;
                                timoutStart = DateTime.Now;
                                // Shrinks the last chunk to what remains. For a 2500 byte file,
                                // chunks start at 0 and 1024, then 2048 + 1024 exceeds 2500, so
                                // size becomes 452 and bytes 2048 to 2499 are sent.
                                if ((intCounter + size) > b.Length)
                                {
                                    size = (int)(b.Length - intCounter);

                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends " + (intCounter + size) + " bytes");
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Counter:" + intCounter);
                                    byte[] buffer = new byte[size];
                                    Buffer.BlockCopy(b, intCounter, buffer, 0, (int)buffer.Length);
                                    string st = BitConverter.ToString(buffer);
                                    st = st.Replace("-", "");
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends Data -><<STX>><DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails><<ETX>>\n");

                                    byte[] buffByte = UtilsMethods.HexstringToByte(st);
                                     this.WriteSerialData("<DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails>", ' ');

                                    System.Threading.Thread.Sleep(100);
                                    intCounter = intCounter + size;
                                    inHexCounter = inHexCounter + st.Length;
                                    // intCounter now equals b.Length, so the break and the loop
                                    // condition agree; the final wait below handles the last
                                    // acknowledgement.
                                    break;
                                }
                                else
                                {
                                    // A full chunk. When the length is an exact multiple of 1024,
                                    // for example 2048, the last chunk also passes through here
                                    // and the loop ends on its condition.
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends " + (intCounter + size) + " bytes");
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Counter:" + intCounter);
                                    byte[] buffer = new byte[size];
                                    Buffer.BlockCopy(b, intCounter, buffer, 0, (int)buffer.Length);
                                    string st = BitConverter.ToString(buffer);
                                    st = st.Replace("-", "");
                                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Sends Data -><<STX>><DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails><<ETX>>");
                                    byte[] buffByte = UtilsMethods.HexstringToByte(st);
                                    inHexCounter = inHexCounter + st.Length;
                                    this.WriteSerialData("<DownloadDetails>&DownloadData=" + st + "&RespCode=00</DownloadDetails>", ' ');
                                    System.Threading.Thread.Sleep(100);
                                    intCounter = intCounter + size;

                                }
                            }
                        }
                    }
                    // Waits 301 times at 10 ms, about 3 seconds, for the acknowledgement of the
                    // last chunk. On acknowledgement it sends EOF with RespCode=00 and returns 1.
                    for (int i = 0; i <= 300; i++)
                    {
                        if (intACKReceived == 1)
                        {
                            ReturnValue = 1;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "<<STX>><DownloadDetails>&DownloadData=EOF&RespCode=00</DownloadDetails><<ETX>>\n");
                            this.WriteSerialData("<DownloadDetails>&DownloadData=EOF&RespCode=00</DownloadDetails>", ' ');

                            break;
                        }
                        // On the last pass without an acknowledgement, RespCode=02 is sent and the
                        // byte and hex counts are logged for comparison with the file length.
                        if (i == 300)
                        {
                            ReturnValue = 0;
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "<<STX>><DownloadDetails>&DownloadData=TIMEOUT&RespCode=02</DownloadDetails><<ETX>>\n");

                            this.WriteSerialData("<DownloadDetails>&DownloadData=TIMEOUT&RespCode=02</DownloadDetails>", ' ');

                            LogWriter.Info(GlobalVar.gThreadNo(1) + "There were " + intCounter + " byte sent out of " + b.Length + ".\n");
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "There were " + inHexCounter + " Hex byte sent.\n");
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    // The local file is removed after the final wait whether it ended in EOF or in
                    // a timeout. Early returns and exceptions leave it in place.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"LocalBackup\" + objJsonParams.FILE_NAME))
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"LocalBackup\" + objJsonParams.FILE_NAME);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example a missing file, gives 0, which the caller turns into
                // the "017" status.
                ReturnValue = 0;
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[UploadContentForBELTETRA] Exception in uploading:" + ex.Message);
            }
            return ReturnValue;
        }




    }
}
