/*
 * Drives a serial-attached terminal through file and firmware installs, reports install results to
 * a web host, and keeps several local status files. An install starts in the public push method.
 * CreateOSUpdateBatFile writes a DDL batch command, then StartProcessExecution opens the COM port
 * and resends a framed download request until PortDataReceived sees an acknowledgement. That
 * handler closes the port and runs the batch file through ExecuteBatFile, whose CheckStatus result
 * lands in static fields that the push method polls. The two host calls try a primary and then a
 * secondary URL for up to five attempts, while other methods keep the matrix, status and
 * done-marker files and fetch an update archive over SFTP, SCP or FTP.
 */
using System;
using System.IO.Ports;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Reflection;
using System.Threading;
using WinSCP;
using Ionic.Zip;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;


namespace ServiceManager.RegistrationManager
{
    public class ClAutoInstallManager
    {
        #region "FIELD VARIABLES"

        /// <summary>
        /// Step name passed to the push method (for example "STEP5"); ExecuteBatFile reads it to
        /// label its result log lines.
        /// </summary>
        private string strCurrentOperation = string.Empty;
        /// <summary>
        /// Collects serial chunks across DataReceived events until an acknowledgement marker
        /// appears, then is reset to empty.
        /// </summary>
        private string serialPortData = string.Empty;

        #endregion

        #region "STATIC VARIABLES"

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Key passed to UtilsMethods.AESEncryptedText so that server URLs are written to the log
        /// in encrypted form.
        /// </summary>
        private const string LOG_ENCRYPTION_KEY = "<ENCRYPTION_KEY>";

        /// <summary>
        /// These statics are shared by every instance and are written from the serial event thread
        /// while the push method polls them. GotAck becomes 1 on acknowledgement, IsProcessExited
        /// becomes 1 once the batch process ends, and inExecuteBatFileError becomes 1 when
        /// ExecuteBatFile throws. mainReturnValue holds 0 while pending, 1 on success and 2 on
        /// failure.
        /// </summary>
        private static int GotAck = 0;
        private static int status = 0;
        private static int mainReturnValue = 0;
        private static int IsProcessExited = 0;
        private static int inExecuteBatFileError = 0;

        /// <summary>
        /// Install state shared between the push method and the event-driven ExecuteBatFile and
        /// CheckStatus. The batch and log names here are relative to the LocalBackup folder.
        /// </summary>
        private static string strProcessName = string.Empty;
        private static string dbatFilePath = string.Empty;
        private static string dLogFile = string.Empty;  
        private static string strRequest = string.Empty;

        #endregion

        #region "COMPORT VARIABLES"
        /// <summary>
        /// One port shared by all instances. StartComListening creates it and CloseComPort releases
        /// it so the external DDL tool can use the same COM port.
        /// </summary>
        private static SerialPort sp;
        #endregion
        #region "COM PORT Functions"
        /// <summary>
        /// Makes up to 20 open attempts and sleeps 30 seconds after each failure, so it can block
        /// for about ten minutes. The DataReceived handler is attached only after Open succeeds. If
        /// the port is already open, the loop only logs, and the result follows IsOpen after the
        /// loop.
        /// </summary>
        private bool StartComListening()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Init SerialPort settings.");
                sp = new SerialPort(AESDK_CONFIG.COMPORT, AESDK_CONFIG.BAUD_RATE, Parity.None, AESDK_CONFIG.DATA_SIZE, StopBits.One);


                for (int iCounter = 0; iCounter < 20; iCounter++)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Trying to open COM port : " + iCounter);

                    if (!sp.IsOpen)
                    {
                        try
                        {
                            sp.Open();
                            sp.DataReceived += new SerialDataReceivedEventHandler(PortDataReceived);
                            log.Info(GlobalVar.gThreadNo(1) + "COM PORT opened successfully");
                            break;
                        }
                        catch (Exception ex)
                        {
                            log.Error(GlobalVar.gThreadNo(1) + "Exception while opening COM port " + ex.Message);
                        }
                        Thread.Sleep(30000);
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "COM PORT is already open");
                    }
                }
                if (sp.IsOpen)
                {
                    return true;
                }
                return false;
            }
            catch(Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[StartComListening] Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Runs on the SerialPort event thread. It reads whatever bytes are waiting and appends
        /// them to serialPortData, so a marker split across two events is still found.
        /// </summary>
        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The buffer is sized from BytesToRead before Read. Read returns the count it
                // actually filled, and zero is ignored.
                char[] chBuffer = new char[sp.BytesToRead];
                sp.ReadTimeout = 2000;
                int result = sp.Read(chBuffer, 0, sp.BytesToRead);

                if (result > 0)
                {
                     string strBuffer = new string(chBuffer);
                    serialPortData += strBuffer.ToString();

                    // A raw 0x06 control character anywhere in the accumulated data counts as an
                    // acknowledgement. So does the literal text "06" in the current chunk, checked
                    // without regard to case.
                    if (serialPortData.Contains("\u0006") || strBuffer.ToUpper().Contains("06"))
                    {
                        // GotAck is set before the install starts so that the resend loop in
                        // StartProcessExecution stops on its next check. ExecuteBatFile then runs
                        // on this event thread and blocks it until the batch process finishes.
                        GotAck = 1;
                        LoggerManager.Logger.Write_Info_Log("Got ACK : " + serialPortData,1,log);
                        serialPortData = string.Empty;

                        ExecuteBatFile();
                    }
                    else if (serialPortData.Contains("<<ACK>>"))
                    {
                        GotAck = 1;
                        LoggerManager.Logger.Write_Info_Log("Got ACK : " + serialPortData, 1, log);
                        serialPortData = string.Empty;
                        ExecuteBatFile();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[PortDataReceived] Exception : " + ex.Message, 1, log);
            }
        }

        /// <summary>
        /// Frees the COM port, then runs the DDL batch file from LocalBackup and waits for it to
        /// finish. It reports its results only through the static fields IsProcessExited,
        /// mainReturnValue and inExecuteBatFileError, which the push method polls.
        /// </summary>
        private void ExecuteBatFile()
        {
            try
            {
                // The two-second pause before closing lets the terminal finish its acknowledgement
                // exchange. The ten-second pause afterwards gives the port time to be released
                // before DDL opens it.
                Thread.Sleep(2000);
                CloseComPort();

                // Both flags are reset here so that the caller's polling loops do not see values
                // left over from an earlier step.
                inExecuteBatFileError = 0;
                Thread.Sleep(10000);
                IsProcessExited = 0;

                string strFilePath = System.IO.Path.GetFullPath(dbatFilePath);
                log.Info(GlobalVar.gThreadNo(1) + "Run : " + dbatFilePath);
                strFilePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + dbatFilePath;

                // Opening the reader throws when the batch file is missing. Control then goes to
                // the catch, which sets inExecuteBatFileError, and the push method reacts by
                // killing any "ddl" processes.
                StreamReader sr = new StreamReader(strFilePath);
                sr.Close();


                // Runs hidden, with no shell and with LocalBackup as the working directory, so
                // relative paths inside the batch (such as .\OSLog.txt) resolve there.
                System.Diagnostics.ProcessStartInfo objProcessinfo = new System.Diagnostics.ProcessStartInfo(strFilePath);
                objProcessinfo.CreateNoWindow = true;
                objProcessinfo.UseShellExecute = false;
                objProcessinfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\";
                objProcessinfo.RedirectStandardError = true;
                objProcessinfo.RedirectStandardOutput = true;
                objProcessinfo.WindowStyle = ProcessWindowStyle.Hidden;
                System.Diagnostics.Process objChildProcess = System.Diagnostics.Process.Start(objProcessinfo);
                objChildProcess.WaitForExit();

                // Standard error is read only after the process exits and is logged for diagnosis.
                // Success is decided from the log file, not from this output.
                string output = objChildProcess.StandardError.ReadToEnd();
                log.Info(GlobalVar.gThreadNo(1) + "Process output : " + output);

                if (objChildProcess.HasExited)
                {
                    IsProcessExited = 1;
                    // The five-second pause gives the redirected log file time to be complete
                    // before CheckStatus reads it.
                    Thread.Sleep(5000);

                    // CheckStatus returns 1 when the log contains "Succeeded". Any other value
                    // becomes 2, which tells the push method's status loop that a final outcome
                    // exists.
                    mainReturnValue = CheckStatus();
                    if (mainReturnValue == 1)
                    {
                        LoggerManager.Logger.Write_Info_Log("Found success in log file for : " + strCurrentOperation, 1, log);

                        if (strCurrentOperation == "STEP5")
                        {
                            LoggerManager.Logger.Write_Info_Log("TelbedorShield downloaded successfully into PED.", 1, log);
                        }
                    }
                    else
                    {
                        mainReturnValue = 2;
                        LoggerManager.Logger.Write_Info_Log("Success not found in log file for : " + strCurrentOperation, 1, log);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[ExecuteBatFile] Exception : " + ex.Message, 1, log);
                inExecuteBatFileError = 1;
            }
        }

        /// <summary>
        /// Releases the shared port so that the DDL batch process can open the same COM port.
        /// Nothing happens when the port was never created or is already closed.
        /// </summary>
        private void CloseComPort()
        {
            log.Info(GlobalVar.gThreadNo(1) + "Closing COM port before starting installation.");

            if (sp != null && sp.IsOpen)
            {
                sp.Dispose();
                sp.Close();
                log.Info(GlobalVar.gThreadNo(1) + "COM port closed successfully.");
            }
        }
        /// <summary>
        /// Reads the DDL output log from LocalBackup and returns 1 if it contains "Succeeded", else
        /// 0. When the read throws (for example, no log file), the static status keeps its previous
        /// value and that value is returned.
        /// </summary>
        private int CheckStatus()
        {
            try
            {
                string strFilePath = System.IO.Path.GetFullPath(dLogFile);
                strFilePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + dLogFile;

                FileInfo logFile = new FileInfo(strFilePath);
                string strOutPut = System.IO.File.ReadAllText(strFilePath);

                if (strOutPut.Contains("Succeeded"))
                    status = 1;
                else
                    status = 0;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CheckStatus] Exception :" + ex.Message);
            }
            return status;
        }

        public string CalcuLRC(string strdata)
        {
            char Checksum;
            int StartLoc = 0;
            int OldChkSum = 0;

            try
            {

                if (strdata.IndexOf((char)0x02) == -1)
                {
                    StartLoc = 0;
                }
                else
                {
                    StartLoc = strdata.IndexOf((char)0x02);
                }

                // The length argument is the ETX index in the full string plus one. With STX at
                // index 0 this covers the frame up to and including ETX. With no 0x03 the length
                // is 0, and the result is the character 0x00.
                strdata = strdata.Substring(StartLoc, strdata.IndexOf((char)0x03) + 1);

                foreach (char onebyte in strdata)
                {
                    if (onebyte == 0x02) // STX - skip
                        continue;
                    else if (onebyte == 0x03) // ETX - take the last byte in to checksum calc 
                    {
                        OldChkSum ^= Convert.ToByte(onebyte);
                        break;
                    }
                    else
                        OldChkSum ^= Convert.ToByte(onebyte);
                } // end for loop
                // The XOR of byte values stays within 0–255, so it always converts to one
                // character. That character is returned as the check string, and an exception
                // returns an empty string.
                Checksum = Convert.ToChar(OldChkSum);
                log.Info(GlobalVar.gThreadNo(1) + "LRC :" + Checksum.ToString());
                return Checksum.ToString();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CalcuLRC] Exception : " + ex.Message);
                return string.Empty;
            }
        }
        #endregion "END COM"

        /// <summary>
        /// Runs one install step end to end and returns 0 when the batch file cannot be built or
        /// the step is still unresolved at timeout, 9 when the terminal never acknowledges, 1 on
        /// success and 2 when the log lacks "Succeeded". Each call resets mainReturnValue so that
        /// an earlier step's result cannot leak into this one.
        /// </summary>
        public int PushOSorDummyToBELTETRA(string strStepCount, string strDummyTemplateFileName)
        {
            int returnValue = 0;
            mainReturnValue = 0;
            string strFileName = string.Empty;

            try
            {
                strCurrentOperation = strStepCount;

                // STEP1–STEP3 take OS file names from configuration and STEP4 takes the
                // contactless firmware name. STEP5 and any other value use the caller's file name,
                // and the step string also prefixes the batch and log file names.
                switch (strStepCount)
                {
                    case "STEP1":
                        strProcessName = "BELTETRA STEP1 OS INSTALLATION.";
                        strFileName = AESDK_CONFIG.STEP1_FILE_NAME;
                        break;
                    case "STEP2":
                        strProcessName = "BELTETRA STEP2 OS INSTALLATION.";
                        strFileName = AESDK_CONFIG.STEP2_FILE_NAME;
                        break;
                    case "STEP3":
                        strProcessName = "BELTETRA STEP3 OS INSTALLATION.";
                        strFileName = AESDK_CONFIG.STEP3_FILE_NAME;
                        break;
                    case "STEP4":
                        strProcessName = "BELTETRA STEP4 CTLS INSTALLATION.";
                        strFileName = AESDK_CONFIG.CTLS_FIRM_WARE_FILE_NAME;
                        break;
                    case "STEP5":
                        strProcessName = "BELTETRA STEP5 AURUSSHIELD INSTALLATION.";
                        strFileName = strDummyTemplateFileName;
                        break;
                    default:
                        strProcessName = "BELTETRA APPLICATION UPGRADE PROCESS.";
                        strFileName = strDummyTemplateFileName;
                        break;
                }

                // The batch file must exist before the request is sent, because an acknowledgement
                // runs it immediately from the serial event thread.
                bool blnReturn = CreateOSUpdateBatFile(strFileName, strStepCount);
                if (!blnReturn)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Unable to create batch file for Verifone ddl executable.");
                    return returnValue;
                }

                // These names must match the ones CreateOSUpdateBatFile just wrote under
                // LocalBackup, since ExecuteBatFile and CheckStatus add that folder themselves.
                // Example: "STEP2" gives STEP2OSUpdate.bat and STEP2OSLog.txt.
                dbatFilePath = strStepCount + "OSUpdate.bat";
                dLogFile = strStepCount + "OSLog.txt";

                if (string.IsNullOrEmpty(strStepCount))
                {
                    strRequest = "<<STX>><<DOWNLOADAVAILABLE>><<ETX>>";
                }
                else
                {
                    // The download frame is STX, "XDLD", a 0x1C separator, the file name and the
                    // ETX value, followed by the check character from CalcuLRC. An empty step name
                    // sends a plain text marker request instead.
                    strFileName = "\u0002XDLD\u001C" + strFileName + STXETX.ETX;
                    strRequest = strFileName + CalcuLRC(strFileName);
                }

                // This blocks until an acknowledgement arrives, which may take up to about twenty
                // minutes of resends. The batch file is already running on the event thread by the
                // time it returns true.
                blnReturn = StartProcessExecution(strRequest);

                if (!blnReturn)
                    return 9;

                int inTimeOut = AESDK_CONFIG.FILEPUSHTIMEOUT;
                LoggerManager.Logger.Write_Info_Log("File Push into BELTETRA Total TimeOut (In Minutes) : " + inTimeOut, 1, log);

                //Check process exited every 20 seconds
                int iterations = 20;

                //Check status every 15 seconds
                int iterations1 = 15;

                //File push operation will be completed in 60% of total time.
                //Once file push gets completed, status will be checked in the remaining 40% of the time.
                int totalSeconds = inTimeOut * 60;
                // The timeout is split 60/40 between waiting for the process to exit (polled every
                // 20 s) and waiting for a status (polled every 15 s). Example: a 10-minute timeout
                // gives 600 s, so 360/20 = 18 exit polls and 240/15 = 16 status polls. Integer
                // division truncates a partial poll.
                int initial = 60 * totalSeconds / 100;
                int final = 40 * totalSeconds / 100;
                int iCount1 = initial / iterations;
                int iCount2 = final / iterations1;

                // Stops early once ExecuteBatFile marks the process as exited. If ExecuteBatFile
                // failed, "ddl" processes are killed and the loop ends.
                for (int i = 0; i < iCount1; i++)
                {
                    LoggerManager.Logger.Write_Info_Log("Waiting for process execution : " + i, 1, log);
                    if (IsProcessExited == 1)
                        break;
                    if (inExecuteBatFileError == 1)
                    {
                        UtilsMethods.KillProcessByName("ddl");
                        break;
                    }
                    else
                        Thread.Sleep(iterations * 1000);
                }
                // Waits for ExecuteBatFile to publish 1 or 2. If neither appears in time, the
                // method returns the 0 set at entry.
                for (int i = 0; i < iCount2; i++)
                {
                    LoggerManager.Logger.Write_Info_Log("Waiting for status : " + i, 1, log);
                    if (mainReturnValue == 1 || mainReturnValue == 2)
                        break;
                    if (inExecuteBatFileError == 1)
                    {
                        UtilsMethods.KillProcessByName("ddl");
                        break;
                    }
                    else
                        Thread.Sleep(iterations1 * 1000);
                }

                LoggerManager.Logger.Write_Info_Log("End of " + strProcessName, 1, log);

                LoggerManager.Logger.Write_Info_Log("----------------------------------------------------------------------------", 1, log);
                returnValue = mainReturnValue;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[PushOSorDummyToBELTETRA] Exception : " + ex.Message, 1, log);
            }
            return returnValue;
        }

        /// <summary>
        /// Writes LocalBackup\&lt;step&gt;OSUpdate.bat with one DDL command line that sends its
        /// output to &lt;step&gt;OSLog.txt, whose "Succeeded" text CheckStatus later looks for. It
        /// returns false on an exception or when the file name contains batch metacharacters.
        /// </summary>
        private bool CreateOSUpdateBatFile(string strFileName, string strStepCount)
        {
            string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\";

            try
            {
                // A name holding quotes, &, |, <, >, ^ or % would change the meaning of the
                // generated command line, so such a name stops the build before anything is
                // written.
                if (!string.IsNullOrEmpty(strFileName) && strFileName.IndexOfAny(new char[] { '"', '&', '|', '<', '>', '^', '%' }) >= 0)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "File name contains invalid characters, batch file not created.");
                    return false;
                }

                // DDL takes the port number alone, so "COM3" becomes "3" for the -p switch.
                string sComPortNo = AESDK_CONFIG.COMPORT.Replace("COM", "");
                string fileName = strFilePath + strStepCount + "OSUpdate.bat";

                // The old batch and log files are removed first, so CheckStatus cannot find
                // "Succeeded" from an earlier run.
                if (System.IO.File.Exists(fileName))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Previous version of ddl batch file found in directory, deleting older one.");
                    System.IO.File.Delete(fileName);
                }

                string logFileName = strFilePath + strStepCount + "OSLog.txt";
                if (System.IO.File.Exists(logFileName))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Previous version of ddl log file found in directory, deleting older one.");
                    System.IO.File.Delete(logFileName);
                }

                StreamWriter sw = System.IO.File.CreateText(AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\" + strStepCount + "OSUpdate.bat");

                // For device code "2", the given file is treated as a zip archive and unpacked
                // into LocalBackup. The first *.dld file found there becomes the -f argument. The
                // command line is written only when at least one .dld file exists, and the method
                // still returns true either way.
                if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "2")
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Extract files from ZIP folder.");
                    using (ZipFile zip = new ZipFile(strFilePath + strFileName))
                    {
                        zip.ExtractAll(strFilePath, ExtractExistingFileAction.OverwriteSilently);

                        string[] dldFiles = System.IO.Directory.GetFiles(strFilePath, "*.dld", SearchOption.TopDirectoryOnly);

                        if (dldFiles.Length > 0)
                        {
                            sw.WriteLine("\"" + strFilePath + "DDL\" -p" + sComPortNo + " -b" + AESDK_CONFIG.BAUD_RATE + " -k120 setgroup.1 -f" + dldFiles[0] + " > \"" + strFilePath + strStepCount + "OSLog.txt" + "\"");
                            sw.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "Batch command file created.");
                            Thread.Sleep(2000);
                        }
                    }
                }
                else
                {
                    // An empty step name writes a relative command and log name. This relies on
                    // ExecuteBatFile setting LocalBackup as the working directory.
                    if (string.IsNullOrEmpty(strStepCount))
                    {
                        sw.WriteLine("DDL -p" + sComPortNo + " -t9 -i " + strFileName + " > .\\" + "OSLog.txt");
                    }
                    else
                    {
                        sw.WriteLine("\"" + strFilePath + "DDL\" -p" + sComPortNo + " -c -t9 -i\"" + strFilePath + strFileName + "\" > \"" + strFilePath + strStepCount + "OSLog.txt" + "\"");
                    }
                    sw.Close();

                    log.Info(GlobalVar.gThreadNo(1) + "Batch command file created.");
                    Thread.Sleep(2000);
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateOSUpdateBatFile] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the port and sends the request up to 20 times, 60 seconds apart, until
        /// PortDataReceived sets GotAck. The flag is checked before each send, so an
        /// acknowledgement ends the loop at the next check. With no acknowledgement, "ddl"
        /// processes are killed and the result is false.
        /// </summary>
        private bool StartProcessExecution(string strComRequest)
        {
            GotAck = 0;
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + string.Empty);
                log.Info(GlobalVar.gThreadNo(1) + "Starting process : " + strProcessName);

                bool blnReturn = StartComListening();
                if (!blnReturn)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Unable to open com port, terminating install process.");
                    return false;
                }

                for (int iCounter = 0; iCounter < 20; iCounter++)
                {
                    LoggerManager.Logger.Write_Info_Log("Waiting for PinPad ACK : " + iCounter, 1, log);
                    if (GotAck == 1)
                        break;
                    SendComRequest(strComRequest);
                    Thread.Sleep(60000);
                }

                if (GotAck == 0)
                {
                    LoggerManager.Logger.Write_Info_Log("ACK not received from pin pad, terminating install process.", 1, log);
                    UtilsMethods.KillProcessByName("ddl");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[StartProcessExecution] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the request only when the shared port is open, and logs a write failure instead
        /// of throwing it.
        /// </summary>
        private void SendComRequest(string request)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Sending command : " + request);

                if (sp.IsOpen)
                {
                    sp.Write(request);
                    log.Info(GlobalVar.gThreadNo(1) + "Request sent, Waiting for ACK...");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "COM PORT is not open.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[SendComRequest] Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Strips the framing markers, splits the rest on '&amp;' into name=value pairs, and keeps
        /// SERIALNO and JPARAM, matched without regard to case and trimmed. Other keys and pairs
        /// without '=' are ignored. Example:
        /// "&lt;&lt;STX&gt;&gt;&lt;&lt;DUMMY&gt;&gt;SerialNo=123&amp;JParam=x&lt;&lt;ETX&gt;&gt;"
        /// gives serial "123" and JParam "x".
        /// </summary>
        public AutoInstallStatusInfo ParseDummyLiveRequestParameters(string strRequest)
        {
            AutoInstallStatusInfo objLiveRequestInfo = new AutoInstallStatusInfo();
            try
            {
                string sDummyRequest = strRequest;
                sDummyRequest = sDummyRequest.Replace("<<STX>><<DUMMY>>", string.Empty);
                sDummyRequest = sDummyRequest.Replace("<<LIVE>>", string.Empty);
                sDummyRequest = sDummyRequest.Replace("<<ETX>>", string.Empty);

                string[] strValues = sDummyRequest.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strParam in strValues)
                {
                    // The split is on every '=', so only the text between the first and second '='
                    // is kept. A value that contains '=' is cut short.
                    string[] resArr = strParam.Split(new char[] { '=' });
                    if (resArr.Length > 1)
                    {
                        if (resArr[0].ToUpper() == "SERIALNO") 
                        {
                            objLiveRequestInfo.SERIAL_NUMBER = resArr[1].ToString().Trim(); 
                        }
                        if (resArr[0].ToUpper() == "JPARAM")
                        {
                            objLiveRequestInfo.JParam = resArr[1].ToString().Trim(); 
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[ParseDummyLiveRequestParameters] Exception : " + ex.Message, 1, log);
            }
            return objLiveRequestInfo;
        }

        /// <summary>
        /// Sends a confirm-upgrade event to the host and returns "APPROVAL" when the parsed JSON
        /// response code is "000", otherwise "FAILED". Hybrid mode (POS_MODE 3) skips the call and
        /// returns an empty string instead.
        /// </summary>
        public string PerformConfirmEventUpgradeStatus(string strStatusCode, string strStatusMessage, string strEventType, string OSVersion, string Mac_Address, string ModelName, Installation_FormFactorCode FormFactorCode, string JobID, int Attempts)
        {
            ClTelbedorAPICall ObjTelbedorAPICall = new ClTelbedorAPICall();
            JSONPARAMS objJsonParams = new JSONPARAMS();
            ClServiceManager objClServiceManager = new ClServiceManager();

            string strReturn = string.Empty;
            string sPrimaryURL = string.Empty;
            string sSecondaryURL = string.Empty;

            int iResponseCode = 0;
            bool flgTimeout = false;

            try
            {
                if (AESDK_CONFIG.POS_MODE == 3)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "CONFIRM UPGRADE ALERT SKIP IN HYBRID MODE : " + strStatusMessage);
                    return strReturn;
                }

                // In POS_MODE 2 the job ID always comes from the global value, and the MAC address
                // comes from the global value when one is set, overriding the caller's arguments.
                if (AESDK_CONFIG.POS_MODE == 2)
                {
                    JobID = GlobalVar.JobID;
                    if (!string.IsNullOrEmpty(GlobalVar.CCTMACAddress))
                        Mac_Address = GlobalVar.CCTMACAddress;
                }

                sPrimaryURL = AESDK_CONFIG.SERVICE_URL;
                // The service path inside each configured URL is replaced with the path for the
                // current form factor.
                sPrimaryURL = sPrimaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());

                sSecondaryURL = AESDK_CONFIG.SEC_SERVICE_URL;
                sSecondaryURL = sSecondaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());

                string sConfirmUpgradeRequestJSON = ObjTelbedorAPICall.BuildConfirmUpgradeRequest(strStatusCode, strStatusMessage, strEventType, OSVersion, Mac_Address, ModelName, FormFactorCode, JobID,Attempts);
                string response = string.Empty;
                string[] values = { };
                log.Info(GlobalVar.gThreadNo(1) + "Confirm upgrade request : " + sConfirmUpgradeRequestJSON);

                // Up to five attempts, with a 30-second sleep after each one that does not
                // succeed. The host reply is split on 0x1C: a first field of "00" means success
                // and the payload sits in the second field. When both hosts are unreachable, "01"
                // is put in place of a reply so that the same code handling applies.
                for (int iFailOverCntr = 0; iFailOverCntr < 5; iFailOverCntr++)
                {
                    response = string.Empty;
                    log.Info(GlobalVar.gThreadNo(1) + "Failover counter : " + iFailOverCntr);

                    string sUrl = string.Empty;

                    string sResult = ObjTelbedorAPICall.CheckDNSServer(sPrimaryURL, out sUrl, 1);

                    if (sResult == "YES")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Request sent on primary server : " + UtilsMethods.AESEncryptedText(sUrl + "/confirmUpgradeEventStatus", LOG_ENCRYPTION_KEY, null));
                        DateTime startTime = DateTime.Now;

                        response = ObjTelbedorAPICall.GetHostResponse(sUrl + "/confirmUpgradeEventStatus", sConfirmUpgradeRequestJSON, ref flgTimeout);

                        DateTime endTime = DateTime.Now;
                        TimeSpan timeDiff = endTime.Subtract(startTime);

                        values = response.Split(new char[] { '\u001C' });
                        // The secondary host is tried in the same attempt only when the primary
                        // answered with a failure in under 40 seconds. A slower failure waits for
                        // the next attempt.
                        if (values[0] != "00" && timeDiff.TotalMilliseconds < 40000)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Primary server not responding, Checking for secondary server : ");

                            if (ObjTelbedorAPICall.CheckDNSServer(sSecondaryURL, out sUrl, 1) == "YES")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Primary server not responding, retrying on secondary server : " + UtilsMethods.AESEncryptedText(sUrl + "/confirmUpgradeEventStatus", LOG_ENCRYPTION_KEY, null));
                                response = ObjTelbedorAPICall.GetHostResponse(sUrl + "/confirmUpgradeEventStatus", sConfirmUpgradeRequestJSON, ref flgTimeout);
                                values = response.Split(new char[] { '\u001C' });
                            }
                   
                        }
                    }
                    else if (ObjTelbedorAPICall.CheckDNSServer(sSecondaryURL, out sUrl, 1) == "YES")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Primary host not reachable, retrying on secondary server : " + UtilsMethods.AESEncryptedText(sUrl + "/confirmUpgradeEventStatus", LOG_ENCRYPTION_KEY, null));
                        response = ObjTelbedorAPICall.GetHostResponse(sUrl + "/confirmUpgradeEventStatus", sConfirmUpgradeRequestJSON, ref flgTimeout);
                        values = response.Split(new char[] { '\u001C' });
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Both primary and secondary server not reachable");
                        response = "01\u001C";
                        values = response.Split(new char[] { '\u001C' });
                    }
                    
                    // "00" with a non-empty payload keeps only the payload for JSON parsing and
                    // ends the loop. "00" with an empty payload is treated as code 3. Other codes
                    // go through Convert.ToInt32, and a non-numeric code throws into the catch,
                    // which returns "FAILED".
                    if (values[0] == "00")
                    {
                        if (!string.IsNullOrEmpty(values[1]))
                        {
                            response = values[1];
                            iResponseCode = 0;
                            iFailOverCntr = 5;
                            break;
                        }
                        else
                        {
                            iResponseCode = 3;
                            log.Info(GlobalVar.gThreadNo(1) + "ResponseCode : " + ObjTelbedorAPICall.GetErrorMsg(iResponseCode));
                        }
                    }
                    else
                    {
                        iResponseCode = Convert.ToInt32(values[0]);
                        log.Info(GlobalVar.gThreadNo(1) + "ResponseCode : " + ObjTelbedorAPICall.GetErrorMsg(iResponseCode));
                    }

                    Thread.Sleep(30000);
                }

                // Parsing happens only when GetHostResponse has set flgTimeout and a response
                // string is left. Otherwise the result is "FAILED".
                if (flgTimeout && !string.IsNullOrEmpty(response))
                {
                    objJsonParams = objClServiceManager.ParseJsonResponse(response); 
                    if (objJsonParams.RESPONSE_CODE == "000")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "ResponseCode : " + objJsonParams.RESPONSE_CODE + ", ResponseText : " + objJsonParams.RESPONSE_TEXT);
                        strReturn = "APPROVAL";
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "ResponseCode : " + objJsonParams.RESPONSE_CODE + ", ResponseText : " + objJsonParams.RESPONSE_TEXT);
                        strReturn = "FAILED";
                    }
                }
                else
                {
                    strReturn = "FAILED";
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[PerformConfirmEventUpgradeStatus] Exception : " + ex.Message);
                strReturn = "FAILED";
            }
            return strReturn;
        }

        /// <summary>
        /// Asks the host whether a template is available for this device, using the same
        /// primary/secondary five-attempt pattern as the confirm call. It returns "APPROVAL" only
        /// for JSON response code "009", and "FAILED" for anything else or on an exception.
        /// </summary>
        public string PerformIsTemplateAvailableRequest(string MacID, string ModelName, string OSVersion, Installation_FormFactorCode FormFactorCode)
        {
            ClTelbedorAPICall ObjTelbedorAPICall = new ClTelbedorAPICall();
            JSONPARAMS objJsonParams = new JSONPARAMS();
            ClServiceManager objClServiceManager = new ClServiceManager();

            string strReturn = string.Empty;
            string sPrimaryURL = string.Empty;
            string sSecondaryURL = string.Empty;
            string strResponse = string.Empty;
            string[] values = { };

            int iResponseCode = 0;
            bool flgTimeout = false;

            try
            {
                sPrimaryURL = AESDK_CONFIG.SERVICE_URL;
                sSecondaryURL = AESDK_CONFIG.SEC_SERVICE_URL;

                sPrimaryURL = sPrimaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());
                sSecondaryURL = sSecondaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());

                string sIsTemplateAvailableJSON = ObjTelbedorAPICall.BuildIsTemplateAvailableRequest(MacID, ModelName, OSVersion, ((int)FormFactorCode).ToString());

                LoggerManager.Logger.Write_Info_Log("Host request to send => " + sIsTemplateAvailableJSON, 1, log);

                for (int iFailOverCntr = 0; iFailOverCntr < 5; iFailOverCntr++)
                {
                    strResponse = string.Empty;
                    LoggerManager.Logger.Write_Info_Log("Failover counter : " + (iFailOverCntr+1), 1, log);

                    string sUrl = string.Empty;

                    string sResult = ObjTelbedorAPICall.CheckDNSServer(sPrimaryURL, out sUrl, 1);

                    if (sResult == "YES")
                    {
                        LoggerManager.Logger.Write_Info_Log("Request send to Primary server : " + sUrl + "/isTemplateAvailableForDownload", 1, log);
                        DateTime startTime = DateTime.Now;

                        strResponse = ObjTelbedorAPICall.GetHostResponse(sUrl + "/isTemplateAvailableForDownload", sIsTemplateAvailableJSON, ref flgTimeout);

                        DateTime endTime = DateTime.Now;
                        TimeSpan timeDiff = endTime.Subtract(startTime);

                        values = strResponse.Split(new char[] { '\u001C' });

                        if (values[0] != "00" && timeDiff.TotalMilliseconds < 40000)
                        {
                            LoggerManager.Logger.Write_Info_Log("Primary server not reachable, Checking for secondary server", 1, log);
                            if (ObjTelbedorAPICall.CheckDNSServer(sSecondaryURL, out sUrl, 1) == "YES")
                            {
                                LoggerManager.Logger.Write_Info_Log("Retrying on secondary server : " + sUrl, 1, log);

                                strResponse = ObjTelbedorAPICall.GetHostResponse(sUrl + "/isTemplateAvailableForDownload", sIsTemplateAvailableJSON, ref flgTimeout);
                                values = strResponse.Split(new char[] { '\u001C' });
                            }
                        }
                    }
                    else if (ObjTelbedorAPICall.CheckDNSServer(sSecondaryURL, out sUrl, 1) == "YES")
                    {
                        LoggerManager.Logger.Write_Info_Log("Primary host not reachable, retrying on secondary server... ", 1, log);

                        strResponse = ObjTelbedorAPICall.GetHostResponse(sUrl + "/isTemplateAvailableForDownload", sIsTemplateAvailableJSON, ref flgTimeout);
                        values = strResponse.Split(new char[] { '\u001C' });
                    }
                    else
                    {
                        LoggerManager.Logger.Write_Info_Log("Both primary and secondary server not reachable", 1, log);

                        strResponse = "01\u001C";
                        values = strResponse.Split(new char[] { '\u001C' });
                    }

                    if (values[0] == "00")
                    {
                        if (!string.IsNullOrEmpty(values[1]))
                        {
                            strResponse = values[1];
                            iResponseCode = 0;
                            iFailOverCntr = 5;
                            break;
                        }
                        else
                        {
                            iResponseCode = 3;
                            LoggerManager.Logger.Write_Info_Log("Response Code : " + ObjTelbedorAPICall.GetErrorMsg(iResponseCode), 1, log);
                        }
                    }
                    else
                    {
                        iResponseCode = Convert.ToInt32(values[0]);
                        LoggerManager.Logger.Write_Info_Log("Response Code : " + ObjTelbedorAPICall.GetErrorMsg(iResponseCode), 1, log);
                    }
                    Thread.Sleep(30000);
                }

                if (flgTimeout && !string.IsNullOrEmpty(strResponse))
                {
                    objJsonParams = objClServiceManager.ParseJsonResponse(strResponse);

                    if (objJsonParams.RESPONSE_CODE == "009")
                    {
                        LoggerManager.Logger.Write_Info_Log("ResponseCode : " + objJsonParams.RESPONSE_CODE, 1, log);
                        LoggerManager.Logger.Write_Info_Log("ResponseText : " + objJsonParams.RESPONSE_TEXT, 1, log);

                        strReturn = "APPROVAL";
                    }
                    else
                    {
                        LoggerManager.Logger.Write_Info_Log("ResponseCode : " + objJsonParams.RESPONSE_CODE, 1, log);
                        LoggerManager.Logger.Write_Info_Log("ResponseText : " + objJsonParams.RESPONSE_TEXT, 1, log);

                        strReturn = "FAILED";
                    }
                }
                else
                {
                    strReturn = "FAILED";
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[PerformIsTemplateAvailableRequest] Exception : " + ex.Message, 1, log);
                strReturn = "FAILED";
            }
            return strReturn;
        }

        /// <summary>
        /// Rewrites AutoDownloadStatus.dat as three lines (#OS=, #UNITID=, #MATRIX=) after setting
        /// one digit of the seven-character matrix. It returns 1 on success and 0 on an exception.
        /// Example: "0222022" with index 4 and value 1 gives "0222122".
        /// </summary>
        public int UpdateGetAutoInstallStatusfile(int intIndex, int intValue, string strSerialNumber, string strOSVersion)
        {
            string strMatrixFinalValue = string.Empty;
            try
            {
                string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";

                if (!System.IO.File.Exists(strFilePath))
                {
                    System.IO.File.Create(strFilePath).Close();
                    LoggerManager.Logger.Write_Info_Log("GetAutoInstallStatus file created.", 1, log);
                }

                string[] strLines = System.IO.File.ReadAllLines(strFilePath);
                // Only a file with at least three lines has a usable third line to update. A
                // shorter or new file starts from the default matrix.
                if (strLines.Length >= 3)
                {
                    LoggerManager.Logger.Write_Info_Log("Previous matrix : " + strLines[2], 1, log);

                    // Index 8 resets the matrix to the default, with a leading 1 when registered
                    // and 0 otherwise, instead of setting a digit.
                    if (!(intIndex == 8)) //Not Toggeling Last Reserved Place Holder Status
                    {
                        string[] strArr = strLines[2].Split(new char[] { '=' });

                        if (strArr.Length == 2)
                        {
                            // An empty stored value ("#MATRIX=") is replaced by the default before
                            // the digit is set, so an earlier invalid write recovers on the next
                            // call.
                            if (string.IsNullOrEmpty(strArr[1]))
                            {
                                if (AESDK_CONFIG.IS_REGISTERED)
                                {
                                    strArr[1] = "1222022";
                                }
                                else
                                {
                                    strArr[1] = "0222022";
                                }
                            }

                            System.Text.StringBuilder sb = new System.Text.StringBuilder(strArr[1]);
                            // intValue is turned into a string and then into a single character,
                            // so only 0–9 work. Larger values, or an index of 7 or more, throw and
                            // make the method return 0 without writing.
                            sb[intIndex] = Convert.ToChar(intValue + "");

                            strMatrixFinalValue = sb.ToString();
                            LoggerManager.Logger.Write_Info_Log("Matrix after replace : " + strMatrixFinalValue, 1, log);
                        }
                        else
                        {
                            // A third line that does not split into exactly two parts leaves the
                            // final matrix empty, and the file is then written with an empty
                            // #MATRIX= value.
                            LoggerManager.Logger.Write_Info_Log("Invalid matrix value : " + strLines[2], 1, log);
                        }
                    }
                    else
                    {
                        if ( AESDK_CONFIG.IS_REGISTERED)
                        {
                            strMatrixFinalValue = "1222022";
                        }
                        else
                        {
                            strMatrixFinalValue = "0222022";
                        }
                    }

                    // The whole file is overwritten. OS and unit ID always come from this call's
                    // arguments, not from the old file.
                    System.IO.StreamWriter file = new System.IO.StreamWriter(strFilePath, false);
                    file.WriteLine("#OS=" + strOSVersion);
                    file.WriteLine("#UNITID=" + strSerialNumber);
                    file.WriteLine("#MATRIX=" + strMatrixFinalValue);
                    file.Close();
                }
                else
                {
                    if (AESDK_CONFIG.IS_REGISTERED)
                    {
                        strMatrixFinalValue = "1222022";
                    }
                    else
                    {
                        strMatrixFinalValue = "0222022";
                    }

                    if (!(intIndex == 8)) //Not Toggeling Last Reserved Place Holder Status
                    {
                        LoggerManager.Logger.Write_Info_Log("Previous matrix : " + strMatrixFinalValue, 1, log);

                        System.Text.StringBuilder sb = new System.Text.StringBuilder(strMatrixFinalValue); 
                        sb[intIndex] = Convert.ToChar(intValue + "");
                        strMatrixFinalValue = sb.ToString();

                        LoggerManager.Logger.Write_Info_Log("Matrix after replace : " + strMatrixFinalValue, 1, log);
                    }

                    System.IO.StreamWriter file = new System.IO.StreamWriter(strFilePath, false);
                    file.WriteLine("#OS=" + strOSVersion);
                    file.WriteLine("#UNITID=" + strSerialNumber);
                    file.WriteLine("#MATRIX=" + strMatrixFinalValue);
                    file.Close();
                }
                return 1;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[UpdateGetAutoInstallStatusfile] Exception : " + ex.Message, 1, log);
                return 0;
            }
        }

        /// <summary>
        /// Builds the install-status reply: a tagged section with the status matrix and registry
        /// name, empty AdditionalInfo and Jparam fields, and then JSON lane-switching details. If
        /// deserialising SerialData or parsing a service URL throws, whatever had been appended so
        /// far is returned, which is empty for the first case.
        /// </summary>
        private string BuildInstallStatusResponse(string Matrix, string SerialData)
        {
             StringBuilder sbRequest = new StringBuilder();
            ClTelbedorAPICall ObjclTelbedorAPICall = new ClTelbedorAPICall();
            GetInstallStatusRequestDetals ObjGetInstallStatusDetails = new GetInstallStatusRequestDetals();

            string strMacAddress = string.Empty;
            try
            {
                ObjGetInstallStatusDetails = JsonConvert.DeserializeObject<GetInstallStatusRequestDetals>(SerialData);

                strMacAddress = GlobalVar.GetMACAddress();

                #region "InstallStatus Response"

                sbRequest.Append("<GetInstallStatusResponse>");
                sbRequest.Append("&StatusMatrix=");

                // With no matrix supplied, GetDefaultMatrixValue derives one from the registration
                // flag and the database match.
                if (string.IsNullOrEmpty(Matrix))
                {  
                    sbRequest.Append(GetDefaultMatrixValue());
                }
                else
                {
                    sbRequest.Append(Matrix);
                }

                sbRequest.Append("&RegistryName=");
                // The POS ID is used as the registry name only when registration is POS-driven, a
                // POS ID is configured and the device is registered. Otherwise the machine name is
                // used.
                if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(AESDK_CONFIG.POSID) && AESDK_CONFIG.IS_REGISTERED)
                {
                    sbRequest.Append(AESDK_CONFIG.POSID);
                }
                else
                {
                    sbRequest.Append(HardwareInfo.GetMachineName());
                }

                sbRequest.Append("</GetInstallStatusResponse>");

                sbRequest.Append("&AdditionalInfo=");
                sbRequest.Append("&Jparam=");

                #endregion

                LaneSwitchingDetails objLaneSwitchingDetails = new LaneSwitchingDetails();
                objLaneSwitchingDetails.Store_ID = AESDK_CONFIG.STORE_ID;
                objLaneSwitchingDetails.Zip_Code = AESDK_CONFIG.ZIP_CODE;
                objLaneSwitchingDetails.Corporate_ID = Convert.ToString(AESDK_CONFIG.CORPORATE_ID);
                objLaneSwitchingDetails.Form_Factor_Serial_Number = GlobalVar.GetSerialNumber(strMacAddress);
                objLaneSwitchingDetails.Form_Factor_MAC_Address = strMacAddress;
                objLaneSwitchingDetails.Software_Version = GlobalVar.GetAESDKVersion();
                objLaneSwitchingDetails.IPAddress = "0.0.0.0";
                objLaneSwitchingDetails.DNS1Address = "0.0.0.0";
                objLaneSwitchingDetails.DNS2Address = "0.0.0.0";
                objLaneSwitchingDetails.GatewayAddress = "0.0.0.0";
                objLaneSwitchingDetails.SubnetMaskAddress = "0.0.0.0";
                objLaneSwitchingDetails.ADSDKTCPIPPORT = AESDK_CONFIG.BELTETRA_PORT.ToString();

                // SerialToTcp is reported only when POS_MODE is 2 and CLIENT_MODE is 1.
                if (AESDK_CONFIG.POS_MODE == 2 && AESDK_CONFIG.CLIENT_MODE == 1)
                {
                    objLaneSwitchingDetails.SwitchOverFlag = SwitchOverFlag.SerialToTcp.ToString(); 
                }
                else
                {
                    objLaneSwitchingDetails.SwitchOverFlag = SwitchOverFlag.NoSwitchOver.ToString(); 
                }

                // Only the host parts of the service URLs are reported. An invalid configured URL
                // throws here.
                Uri primaryurl = new Uri(AESDK_CONFIG.SERVICE_URL);
                Uri secondaryurl = new Uri(AESDK_CONFIG.SEC_SERVICE_URL);
                objLaneSwitchingDetails.PrimaryURL = primaryurl.Host;
                objLaneSwitchingDetails.SecondaryURL = secondaryurl.Host;
                
                string strJSONParam = ObjclTelbedorAPICall.SerializeJsonData(objLaneSwitchingDetails);
                sbRequest.Append(strJSONParam);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildInstallStatusResponse] Exception :" + ex.Message);
            }
            return sbRequest.ToString();
        }

        /// <summary>
        /// Starts from "0222022", sets position 0 from the registration flag and position 4 from
        /// whether the configured serial and terminal IDs match the global ones. Example:
        /// registered and matching gives "1222122".
        /// </summary>
        public string GetDefaultMatrixValue()
        {
            string strDefaultMatrix = "0222022";
            try
            {
                System.Text.StringBuilder sbMatrix = new System.Text.StringBuilder(strDefaultMatrix);

                if (AESDK_CONFIG.IS_REGISTERED)
                {
                    sbMatrix[0] = '1';
                }
                else
                {
                    sbMatrix[0] = '0';
                }

                if (AESDK_CONFIG.BELTETRA_SERIAL_NUMBER == GlobalVar.gstrSerialID && AESDK_CONFIG.BELTETRA_TERMINAL_ID == GlobalVar.gstrTerminalID)
                {
                    LoggerManager.Logger.Write_Info_Log("Database details matched.", 1, log);
                    sbMatrix[4] = '1';
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("Database details does not match.", 1, log);
                    sbMatrix[4] = '0';
                }

                strDefaultMatrix = sbMatrix.ToString();
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[GetDefaultMatrixValue] Exception : " + ex.Message, 1, log);
            }
            return strDefaultMatrix;
        }

        /// <summary>
        /// Reacts to the status flags in a host request. Failure flags (=0) are checked before
        /// success flags (=1), and within each group the order is REGSTATUS, ADESTATUS,
        /// DUKPTSTATUS, TAVEREGSTATUS, so only the first match is acted on. Matching ignores case.
        /// The leading '&amp;' keeps "&amp;REGSTATUS" from matching inside "&amp;TAVEREGSTATUS".
        /// </summary>
        public void GetStatusDetails(string strHostRequest,string strSN,string strOS,ref bool flgTimer)
        {
            if (strHostRequest.ToUpper().Contains("&ADESTATUS=0") || strHostRequest.ToUpper().Contains("&REGSTATUS=0") || strHostRequest.ToUpper().Contains("&DUKPTSTATUS=0") || strHostRequest.ToUpper().Contains("&TAVEREGSTATUS=0"))
            {
                // A registration failure writes code 40022 to GetStatusInfo.dat, sets flgTimer so
                // the caller keeps polling, and clears matrix digit 4.
                if (strHostRequest.ToUpper().Contains("&REGSTATUS=0"))
                {
                    string strGetStatusFile = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";

                    System.IO.StreamWriter file = new System.IO.StreamWriter(strGetStatusFile, false);
                    file.WriteLine("40022");
                    file.Close();
                    log.Info("GetStatusInfo file created - 40022");
                    flgTimer = true;

                    UpdateGetAutoInstallStatusfile(4, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("&ADESTATUS=0"))
                {
                    string strGetStatusFile = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";

                    System.IO.StreamWriter file = new System.IO.StreamWriter(strGetStatusFile, false);
                    file.WriteLine("40023");
                    file.Close();
                    log.Info("GetStatusInfo file created - 40023");
                    flgTimer = false;

                    UpdateGetAutoInstallStatusfile(5, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("&DUKPTSTATUS=0"))
                {
                    string strGetStatusFile = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";

                    System.IO.StreamWriter file = new System.IO.StreamWriter(strGetStatusFile, false);
                    file.WriteLine("40023");
                    file.Close();
                    log.Info("GetStatusInfo file created - 40023");
                    flgTimer = false;

                    UpdateGetAutoInstallStatusfile(6, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("&TAVEREGSTATUS=0"))
                {
                    // A failed TAVE registration removes the AllStepsDone marker file and does not
                    // change the matrix.
                    DeleteStatusFile("DELETE");

                    log.Info(GlobalVar.gThreadNo(1) + "TAVE REGISTRATION FAILED, PLEASE CONTACT TELBEDOR HELPDESK.");
                }
            }

            else if (strHostRequest.ToUpper().Contains("&ADESTATUS=1") || strHostRequest.ToUpper().Contains("&REGSTATUS=1") || strHostRequest.ToUpper().Contains("&DUKPTSTATUS=1") || strHostRequest.ToUpper().Contains("&TAVEREGSTATUS=1"))
            {
                // Any success flag first removes the 40022/40023 status file, then sets the
                // matching matrix digit to 1. A TAVE success creates the AllStepsDone marker
                // instead.
                string strGetStatusFile = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";

                if (System.IO.File.Exists(strGetStatusFile))
                {
                    System.IO.File.Delete(strGetStatusFile);
                    log.Info(GlobalVar.gThreadNo(1) + "GetStatusInfo file deleted (40022/40023) : " + strGetStatusFile);
                }

                if (strHostRequest.ToUpper().Contains("&ADESTATUS=1"))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ADE Successful.");
                    UpdateGetAutoInstallStatusfile(5, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if (strHostRequest.ToUpper().Contains("&REGSTATUS=1"))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Registration Successful.");
                    UpdateGetAutoInstallStatusfile(4, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if (strHostRequest.ToUpper().Contains("&DUKPTSTATUS=1"))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "DUKPT Successful.");
                    UpdateGetAutoInstallStatusfile(6, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if (strHostRequest.ToUpper().Contains("&TAVEREGSTATUS=1"))
                {
                    DeleteStatusFile("CREATE");

                    log.Info(GlobalVar.gThreadNo(1) + "TAVE REGISTRATION SUCCESSFUL.");
                }

                GlobalVar.strISADEAVAILABLE = string.Empty;
            }
        }

        /// <summary>
        /// Downloads the file named in FILE_NAME from the remote HOST_PATH into LocalBackup and
        /// unpacks it there if it is a .zip. It returns the file name when the download succeeded
        /// and "FAILED" when the file is absent or any step throws, including extraction.
        /// </summary>
        public string DownloadFileFromWinSCPHost(JSONPARAMS ObjJsonParams)
        {
            string FinalPushStatus = "FAILED";
            string strRemotepath = string.Empty;
            try
            {
                string sApplicationPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
                string LocalBackupPath = sApplicationPath + "LocalBackup\\";

                bool FileFound = false;

                string[] filelist;
                string filename = string.Empty;

                // The same port, credentials and host are reused when the protocol falls back from
                // SFTP to SCP to FTP.
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Sftp,
                    PortNumber = Int32.Parse(ObjJsonParams.PORT_NUMBER),
                    HostName = ObjJsonParams.HOST_IP,
                    UserName = ObjJsonParams.HOST_USERNAME,
                    Password = ObjJsonParams.HOST_PASSWORD,
                    GiveUpSecurityAndAcceptAnySshHostKey = true
                };

                log.Info(GlobalVar.gThreadNo(1) + "Open WinSCP session and add values to SessionOptions.");
                strRemotepath = ObjJsonParams.HOST_PATH;
                // Turns JSON-escaped "\/" into "/" and adds a trailing slash, so the file name can
                // be appended directly when building the remote path.
                strRemotepath = strRemotepath.Replace("\\/", "/") + "/";

                using (Session session = new Session())
                {
                    session.DisableVersionCheck = true;
                    try
                    {
                        session.Open(sessionOptions);
                        log.Info(GlobalVar.gThreadNo(1) + "Session opened using SFTP.");
                    }
                    catch(Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Session not opened using SFTP : " + ex.Message);
                        try
                        {
                            sessionOptions.Protocol = Protocol.Scp;
                            session.Open(sessionOptions);
                            log.Info(GlobalVar.gThreadNo(1) + "Session opened using SCP.");
                        }                       
                        catch(Exception ex1)
                        {
                            log.Error(GlobalVar.gThreadNo(1) + "Session not opened using SCP : " + ex1.Message);
                            try
                            {
                                sessionOptions.Protocol = Protocol.Ftp;
                                session.Open(sessionOptions);
                                log.Info(GlobalVar.gThreadNo(1) + "Session opened using FTP.");
                            }
                            catch(Exception ex2)
                            {
                                log.Error(GlobalVar.gThreadNo(1) + "[DownloadFileFromWinSCPHost] Session not opened using FTP : " + ex2.Message);
                            }
                        }
                    }

                    RemoteDirectoryInfo directory = session.ListDirectory(strRemotepath);

                    // Names are compared exactly, case included. GetFiles(...).Check() throws if
                    // the transfer failed, which sends control to the outer catch and returns
                    // "FAILED".
                    foreach (RemoteFileInfo fileInfo in directory.Files)
                    {
                        if (fileInfo.Name == ObjJsonParams.FILE_NAME)
                        {
                            LoggerManager.Logger.Write_Info_Log("Zip file name : " + fileInfo.Name, 1, log);
                            session.GetFiles( strRemotepath + fileInfo.Name,  LocalBackupPath, false).Check();
                            filename = fileInfo.Name;
                            LoggerManager.Logger.Write_Info_Log("Downloaded file name : " + filename, 1, log);

                            FinalPushStatus = filename;
                        }
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "WinSCP Session is closed");
                }

                if (filename != string.Empty)
                {
                    filelist = Directory.GetFileSystemEntries(LocalBackupPath);

                    foreach (string file in filelist)
                    {
                        // The downloaded file is extracted only if a listed entry equals the
                        // expected full path and its extension is exactly ".zip". Extraction
                        // overwrites existing files in LocalBackup without prompting.
                        if (file == LocalBackupPath + filename)
                        {
                            FileInfo Fileinfo = new FileInfo(LocalBackupPath + filename);
                            if (Fileinfo.Extension == ".zip")
                            {
                                FileFound = true;
                            }
                        }
                    }

                    if (FileFound)
                    {
                        LoggerManager.Logger.Write_Info_Log("Extract files from ZIP folder.", 1, log);
                        using (ZipFile zip = new ZipFile(LocalBackupPath + filename))
                        {
                            zip.ExtractAll(LocalBackupPath, ExtractExistingFileAction.OverwriteSilently);
                            log.Info(GlobalVar.gThreadNo(1) + "Zip File closed");
                        }
                    }
                    else
                    {
                        LoggerManager.Logger.Write_Info_Log("File is not zip file.", 1, log);
                    }
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("Update(zip) is not available on the server.", 1, log);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("[DownloadFileFromWinSCPHost] Exception : " + ex.Message, 1, log);
                FinalPushStatus = "FAILED";
            }
            return FinalPushStatus;
        }

        /// <summary>
        /// "CREATE" writes an empty AllStepsDone.dat (truncating any existing one). "DELETE"
        /// removes it if present. Any other mode does nothing, and errors are only logged.
        /// </summary>
        public void DeleteStatusFile(string fileMode)
        {
            string strAllDoneFile = AppDomain.CurrentDomain.BaseDirectory + "AllStepsDone.dat";
            try
            {
                if (fileMode == "CREATE")
                {
                    System.IO.File.Create(strAllDoneFile).Close();
                    log.Info(GlobalVar.gThreadNo(1) + "AllStepsDone status file created.");
                }
                else if (fileMode == "DELETE" && System.IO.File.Exists(strAllDoneFile))
                {
                    System.IO.File.Delete(strAllDoneFile);
                    log.Info(GlobalVar.gThreadNo(1) + "AllStepsDone status file deleted.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[DeleteStatusFile] Exception : " + ex.Message);
            }
        }
    }
}
