/*
 * Flashes an operating-system image onto the pin pad through a generated batch file, registers a
 * web server address after a test call, and sends signature captures to the host. It also holds
 * helpers for decoding host payloads, looking up a session user and forwarding barcode data over
 * TCP. The update path runs CreateOSUpdateBatFile, then StartProcessExecution and ExecuteBatFile,
 * which polls CheckStatus against the downloader's text log. The shared isE355Download flag and
 * the objwaitStartDownload event tell other code when a download is over. Signature sending runs
 * BuildSignatureRequest, which builds fields with BuildSignatureRequest_Host, sends each chunk
 * through GetSignatureHostResponse and formats XML with BuildSignaturePOSResponse.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Threading;

using log4net;

using ServiceManager.UtilityManager;
using ServiceManager.ResponseHandler;
using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;
using ServiceManager.SecurityManager;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

using System.Data;

using System.Xml;
using System.Xml.Serialization;

namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Returns 1 only when ExecuteBatFile saw the downloader log report a finished download,
        /// whether done or failed. It returns 0 otherwise, including when any step throws; the file
        /// cleanup runs once StartProcessExecution returns.
        /// </summary>
        private int UploadesUpdatesForBELTETRA(JSONPARAMS objJsonParams)
        {
            int iStatus = 0;
            try
            {
                // The port name, such as "COM3", comes from the extended config; a missing key
                // throws KeyNotFoundException, which is caught below so the method returns 0
                // without writing a batch file.
                string strPort = GlobalVar.dictAESDKExtendedConfigINI["E355SERIALPORT"];
                CreateOSUpdateBatFile(strPort,objJsonParams.FILE_NAME);
                Thread.Sleep(1000);
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In UploadesUpdatesForBELTETRA - Starting Telbedor PinPad/BELTETRA Auto-Install Process");
                string strStartUpPath = AppDomain.CurrentDomain.BaseDirectory.ToString();

                string strMessage = "Upgrade E355 Operating System";
                // If the communicator isn't connected yet, poll every 100 ms for up to 601 rounds
                // (about 60 s); after that timeout the update starts whether or not the port
                // connected.
                if (ClE355Communicator.Instance._isPortConnected == false)
                {                   
                    int waitCount = 0;
                    while (waitCount <= 600)//60 sec wait
                    {
                        try
                        {
                            if (ClE355Communicator.Instance._isPortConnected == true)
                            {
                                log.Info(THREAD_ID + "E355 connected Completed");
                                break;
                            }
                        }
                        catch (Exception os)
                        {
                        }
                        Thread.Sleep(100);
                        waitCount++;
                    }
                }
                // Blocks for minutes: ExecuteBatFile sleeps 60 s, the batch file itself waits 60
                // s, then the download runs and its status is polled.
                iStatus = StartProcessExecution(strMessage);

                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In UploadesUpdatesForBELTETRA - End of " + strMessage);

                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In UploadesUpdatesForBELTETRA - End of Telbedor PinPad/BELTETRA Auto-Install Process");
                System.Threading.Thread.Sleep(10000);
                // Cleanup has its own catch, so a locked or missing file only logs and the status
                // from StartProcessExecution is still returned.
                try
                {
                    // The image named by FILE_NAME is expected under Data\ and is removed after
                    // every attempt, so a retry needs the file delivered again.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\" + objJsonParams.FILE_NAME))
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\" + objJsonParams.FILE_NAME);
                    }
                    // The batch file appends (>>) to e355Downloader.txt, so the log is renamed
                    // with an MMddyyyyhhmmss suffix; otherwise CheckStatus on the next run would
                    // find the old "Download done" text and report completion at once.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader.txt"))
                    {
                        File.Move(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader.txt", AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader_" + DateTime.Now.ToString("MMddyyyyhhmmss") + ".txt");
                    }
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader.bat"))
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader.bat");
                    }
                } catch (Exception os)
                {
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in deleting EET file :" + os.Message);
                }                
            }
            catch (Exception sx)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In UploadesUpdatesForBELTETRA - Exception in Auto-Install Process" + sx.Message);
            }
            return iStatus;
        }

        /// <summary>
        /// Writes Data\e355Downloader.bat, which waits 60 s and then runs e355Downloader.exe from
        /// the Data folder with the port number and image name, appending its output to
        /// e355Downloader.txt for CheckStatus. Errors are logged, not thrown.
        /// </summary>
        public void CreateOSUpdateBatFile(string strcom,string filePath)
        {
            try
            {
                // Reduces the port name to its number for the -p switch: "com7" becomes "COM7" and
                // then "7".
                strcom = strcom.ToUpper();
                strcom = strcom.Replace("COM", "");
                // Refuses names holding cmd metacharacters, quotes or line breaks, since filePath
                // is written unquoted into a batch command line; on refusal no batch file is
                // written and any earlier one stays in place.
                if (!string.IsNullOrEmpty(filePath) && filePath.IndexOfAny(new char[] { '&', '|', '<', '>', '^', '%', '"', '\r', '\n' }) >= 0)
                {
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In CreateOSUpdateBatFile - Invalid file name for Bat File.");
                    return;
                }
                // File.CreateText overwrites an existing batch file; if the Data folder does not
                // exist this throws and is logged.
                StreamWriter sw = File.CreateText(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\e355Downloader.bat");
                sw.WriteLine("timeout 60 > NUL");
                sw.WriteLine("e355Downloader.exe -p" + strcom + " -x*01P20 " + filePath + " >> \"e355Downloader.txt\"");
                sw.Close();
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In CreateOSUpdateBatFile - Bat File Created successfully.");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In CreateOSUpdateBatFile - Error in Creating Bat File: " + ex.Message);
            }
        }
        /// <summary>
        /// This function calls the e355 downloader bat file to perform the named update process.
        /// </summary>
        public int StartProcessExecution(string strProcessName)
        {
            int iStatus = 0;
            try
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Starting " + strProcessName);
                
                // Returns ExecuteBatFile's result unchanged: 1 once the download log shows a
                // finished download or for a "Set Static IP" process, otherwise 0.
                iStatus = ExecuteBatFile(strProcessName);
            }
            catch (Exception sx)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In StartProcessExecution - Exception in " + strProcessName + " Process" + sx.Message);
                iStatus = 0;
            }
            return iStatus;
        }

        /// <summary>
        /// This function in turn runs the e355 downloader bat file
        /// </summary>
        public int ExecuteBatFile(string strProcessName)
        {
            try
            {
                // isE355Download stays set while the downloader uses the port and is cleared on
                // the finished, static-IP and exception paths.
                isE355Download = true;


                int iStatus = 0;

                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In ExecuteBatFile - Executing Bat file.....");
                string strFileName = "e355Downloader.bat";
                // Process names containing "Set Static IP" skip the downloader entirely and count
                // as success.
                if (!strProcessName.Contains("Set Static IP"))
                {
                    try
                    {
                        // Drops the communicator's connection so the downloader executable can
                        // open the same serial port; a failure here is logged and the download
                        // still proceeds.
                        ClE355Communicator.Instance.Disconnect();
                    } catch(Exception se)
                    {
                        log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In ExecuteBatFile - Exception in Disconnect: " + se.Message);
                    }
                    // One-minute wait after disconnecting; together with the batch file's own 60 s
                    // timeout, the downloader starts about two minutes after this point.
                    Thread.Sleep(60000);
                    string strFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\" + strFileName;
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In ExecuteBatFile - Bat file path:" + strFilePath);
                    // UseShellExecute must be false for the stream redirection set below; the
                    // batch runs hidden with Data\ as working directory, so the relative names
                    // inside it resolve there.
                    ProcessStartInfo pInfo = new ProcessStartInfo(strFilePath);
                    pInfo.CreateNoWindow = true;
                    pInfo.UseShellExecute = false;
                    pInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\";
                    pInfo.RedirectStandardError = true;
                    pInfo.RedirectStandardOutput = true;
                    pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    Process P_Process = Process.Start(pInfo);
                    // Waits with no time limit; the downloader's own output goes to
                    // e355Downloader.txt through the batch redirect, so the captured streams hold
                    // only what cmd itself prints.
                    P_Process.WaitForExit();
                    string output = P_Process.StandardOutput.ReadToEnd();
                    string outputError = P_Process.StandardError.ReadToEnd();
                    // HasExited is always true after an unbounded WaitForExit, so the status
                    // polling below runs whenever the process was started.
                    if (P_Process.HasExited)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In ExecuteBatFile - " + strProcessName + " has finished");
                        System.Threading.Thread.Sleep(5000);
                        // Polls the log up to 10 times, 3 s apart, after a 5 s settle: at worst 5
                        // + 10 × 3 = 35 s before falling through to return 0.
                        for (int j = 0; j < 10; j++)
                        {
                            iStatus = CheckStatus();
                            if (iStatus == 1)
                            {
                                // Wakes whatever waits on objwaitStartDownload, and only on a
                                // finished download; the null check covers the case where no
                                // waiter was created.
                                if(objwaitStartDownload != null)objwaitStartDownload.Set();
                                isE355Download = false;
                                return 1;
                            }
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                }
                else
                {
                    isE355Download = false;
                    if (strProcessName.Contains("Set Static IP"))
                        return 1;
                }
            }
            catch (Exception ex)
            {
                isE355Download = false;
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In ExecuteBatFile - Exception in ExecuteBatFile: " + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Reads Data\e355Downloader.txt and returns 1 if it holds "Download done" or, ignoring
        /// case, "DOWNLOAD FAILED". So 1 means the downloader finished, not that it succeeded.
        /// </summary>
        public int CheckStatus()
        {
            int iStatus = 0;
            try
            {
                long lngDestFileSize = 0;
                string strFileName = "e355Downloader.txt";
                string strTxtFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\" + strFileName;

                FileInfo oFileInfo = new FileInfo(strTxtFilePath);
                // FileInfo.Length throws FileNotFoundException while the log doesn't exist yet;
                // that lands in the catch, is logged, and the result is 0.
                long fileSize = oFileInfo.Length;
                string strContent = File.ReadAllText(strTxtFilePath);
                if (strContent.Contains("Download done"))
                {
                    iStatus = 1;
                }
                else if (strContent.ToUpper().Contains("DOWNLOAD FAILED"))
                {
                    iStatus = 1;
                }
                else
                    iStatus = 0;
            }
            catch (Exception sx)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In CheckStatus - Error occured in Checkstatus:" + sx.Message);
            }
            return iStatus;
        }

        /// <summary>
        /// Takes a tagged request string and test-calls the server it names; on success it stores
        /// that address as the web server. It returns an InitAdsdkResponse XML string echoing
        /// POSID, CCTID and APPID with code 00000 on success or 40051 on failure.
        /// </summary>
        private string RegisterWCFService(string strRequest)
        {
            string strIntiResp = string.Empty;
            string strPosID = string.Empty;
            string strCCTID = string.Empty;
            string strAPPID = string.Empty;
            bool isCommsTestSuccess = false;
            try
            {
                // Values are cut out by their literal tag text with GlobalVar.Between, so the
                // request must carry exactly these tags.
                string strWSIP = GlobalVar.Between(strRequest, "<ServerIP>", "</ServerIP>");
                string strWSPort = GlobalVar.Between(strRequest, "<ServerPort>", "</ServerPort>");
                strPosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                strCCTID = GlobalVar.Between(strRequest, "<CCTID>", "</CCTID>");
                strAPPID = GlobalVar.Between(strRequest, "<APPID>", "</APPID>");
                CommDataLayer objSendData = new CommDataLayer();
                // An Init request with empty URLs and empty payload fields serves as the
                // connection test; the destination is the IP and port passed to GetHostResponse
                // below.
                objSendData.Request_Type = ClConstants.TransactionTypeCode.Init;
                objSendData.Primary_URL = string.Empty;
                objSendData.Secondary_URL = string.Empty;
                //Fill Request Data
                HostRequest objClgaldeNoload = new HostRequest();
                objClgaldeNoload.encryptionFlag = string.Empty;
                objClgaldeNoload.formFactorId = string.Empty;
                objClgaldeNoload.payload = string.Empty;
                objClgaldeNoload.txnDateTime = string.Empty;
                objSendData.Request = objClgaldeNoload;
                objSendData.Thread_Id = "01";
                objSendData.POS_Name = HardwareInfo.GetMachineName();
                objSendData.TimeOut = "60000";
                string strReqMesg;
                // strReqMesg only feeds the log line that follows.
                strReqMesg = objClADSDKHandler.GetJsonRequestFromObject(objSendData, 0);
                log.Info(THREAD_ID + "Request for Web Server Init:" + strReqMesg.ToString());
                CommDataLayer objResData = objHostComunicator.GetHostResponse(objSendData, strWSIP, strWSPort);
                // Only server status "00" counts as a passed test; any other code, or an exception
                // such as a null objResData, produces the 40051 reply.
                if (objResData.ServerStatusCode == "00")
                {
                    isCommsTestSuccess = true;
                }
                if (isCommsTestSuccess)
                {
                    // Updates the in-memory config first, then writes both keys to the extended
                    // INI under appSettings so they persist beyond this process.
                    GlobalVar.dictAESDKExtendedConfigINI["WEBSERVERIP"] = strWSIP;
                    GlobalVar.dictAESDKExtendedConfigINI["WEBSERVERPORT"] = strWSPort;
                    //To store the data in the Extended config                     
                    string appPath = AppDomain.CurrentDomain.BaseDirectory;
                    ClINIHandler objExtendedINI = new ClINIHandler(appPath + @"\TelbedorEnterpriseSDK_Extended_Config.ini");
                    objExtendedINI.Write("appSettings", "WEBSERVERIP", strWSIP);
                    objExtendedINI.Write("appSettings", "WEBSERVERPORT", strWSPort);
                    strIntiResp = "<InitAdsdkResponse><POSID>" + strPosID + "</POSID><CCTID>" + strCCTID + "</CCTID><APPID>" + strAPPID + "</APPID><ResponseCode>00000</ResponseCode><ResponseText>Initialization Success</ResponseText></InitAdsdkResponse>";
                    // If the pin pad port is not connected, the whole service is restarted after a
                    // 4 s pause, before this method returns its success reply.
                    if (!ClE355Communicator.Instance.IsPortConnected)
                    {                        
                        Thread.Sleep(4000);
                        GlobalVar.RestartTelbedorEnterpriseService();
                    }
                }
                else
                    strIntiResp = "<InitAdsdkResponse><POSID>" + strPosID + "</POSID><CCTID>" + strCCTID + "</CCTID><APPID>" + strAPPID + "</APPID><ResponseCode>40051</ResponseCode><ResponseText>Initialization Failed</ResponseText></InitAdsdkResponse>";
            }
            catch (Exception se)
            {
                log.Error("Exception in  RegisterWCFService: " + se.Message);
                strIntiResp = "<InitAdsdkResponse><POSID>" + strPosID + "</POSID><CCTID>" + strCCTID + "</CCTID><APPID>" + strAPPID + "</APPID><ResponseCode>40051</ResponseCode><ResponseText>Initialization Failed</ResponseText></InitAdsdkResponse>";
            }
            return strIntiResp;
        }

        /// <summary>
        /// Validates a signature request against the rule set for its spec version and sends the
        /// signature to the host, split into 35,000-character chunks when longer. It returns an XML
        /// SignatureResponse. Invalid requests get a 30008 error response, and any exception
        /// returns an empty string.
        /// </summary>
        public string BuildSignatureRequest(APIGetDetails.SignatureRequest objRequest, int intClientNo)
        {
            try
            {
                object vldnRuleSet = RULE_SET.Clone(RULE_SET.SignatureRequest);
                vldnRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, vldnRuleSet);
                VALIDATION_RESULT objValidResult = new VALIDATION_RESULT();
                objValidResult = objValidationEngine.GET_VALIDATION_RESULT((object)objRequest, vldnRuleSet, true);
                string strLogMessage = GlobalVar.Serialize(objRequest);
                if (objValidResult.IsValidRequest == false)
                {
                    // Validation errors go back with code 30008 and the error list; the serialized
                    // request is passed along for logging.
                    return objRespMsgBuilder.GetResponse(false, false, strLogMessage, string.Empty, "30008", objValidResult.ErrorsInRequest, null);
                }
                else
                {
                    string strActualResponse = string.Empty;
                    //Build signature message and send to Host
                    TransactionManager.MessageBuilder.TransactionRequestToHost objTelbedorISOFields = new TransactionRequestToHost();
                    objTelbedorISOFields = BuildSignatureRequest_Host(objRequest);

                    ServiceManager.ResponseHandler.HostResponse HostResponse = null;
                    // The length is checked on the request, while the split works on
                    // objTelbedorISOFields.SignatureData, which BuildSignatureRequest_Host set to
                    // the same string.
                    if (objRequest.SignatureData.Length > 35000)
                    {
                        // \G anchors each split point 35,000 characters after the previous one, so
                        // 80,000 characters become chunks of 35,000, 35,000 and 10,000
                        // (SignatureTotalChunk "3"); Singleline lets the dot also match line
                        // breaks.
                        string regex = @"(?<=\G.{35000})";
                        List<string> tokens = new List<string>(Regex.Split(objTelbedorISOFields.SignatureData, regex, RegexOptions.Singleline));
                        objTelbedorISOFields.SignatureTotalChunk = tokens.Count.ToString();
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "In BuildSignatureRequest : Signature Request : SIGNATURE_TOTAL_CHUNK : " + tokens.Count.ToString());

                        // Chunks are sent in order with a 1-based SignatureCurrentChunk, while the
                        // log line prints the 0-based index. Each send overwrites HostResponse, so
                        // only the last chunk's reply decides the result.
                        for (int i = 1; i <= tokens.Count; i++)
                        {
                            objTelbedorISOFields.SignatureCurrentChunk = i.ToString();
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "In BuildSignatureRequest : Signature Request :Processing Signature Chunk Number : " + (i - 1));
                            objTelbedorISOFields.SignatureData = tokens[i - 1].ToString();
                            HostResponse = GetSignatureHostResponse(objTelbedorISOFields);
                        }
                    }
                    else
                    {
                        HostResponse = GetSignatureHostResponse(objTelbedorISOFields);
                    }

                    // Host code "000" maps to 00000 APPROVAL; any other code gets a "10" prefix,
                    // for example host "051" gives "10051" DECLINED. A null HostResponse throws
                    // here and the method returns "".
                    if (HostResponse.responseCode == "000")
                    {
                        strActualResponse = BuildSignaturePOSResponse(HostResponse, objRequest, "00000", "APPROVAL");
                    }
                    else
                    {
                        strActualResponse = BuildSignaturePOSResponse(HostResponse, objRequest, "10"+HostResponse.responseCode, "DECLINED");
                    }
                    // Returns the pin pad to its please-wait screen after GetSignatureHostResponse
                    // showed progress.
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowPleaseWait();
                    }
                    return strActualResponse;
                }
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Fills the host message fields from config, device identity and the request. The chunk
        /// counters start at "0", and BuildSignatureRequest overwrites them only for chunked
        /// signatures. On an exception the partly filled object is still returned.
        /// </summary>
        private TransactionManager.MessageBuilder.TransactionRequestToHost BuildSignatureRequest_Host(APIGetDetails.SignatureRequest objRequest)
        {
            TransactionManager.MessageBuilder.TransactionRequestToHost objTelbedorISOFields = new TransactionRequestToHost();
            try
            {
                objTelbedorISOFields.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;
                objTelbedorISOFields.StoreID = AESDK_CONFIG.STORE_ID;
                objTelbedorISOFields.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;
                objTelbedorISOFields.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                objTelbedorISOFields.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                objTelbedorISOFields.Form_Factor_Source_IP_Address = GlobalVar.GetIP();
                // Transaction type "100" and specs version "1.8" are fixed values for signature
                // messages.
                objTelbedorISOFields.Transaction_Type = "100";
                // Local date as MMddyyyy and time as 24-hour HHmmss.
                objTelbedorISOFields.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
                objTelbedorISOFields.Transaction_Time = DateTime.Now.ToString("HHmmss");
                // Links the signature to the earlier transaction through its identifier.
                objTelbedorISOFields.Original_GaldeNo_Ticket_Number = objRequest.TransactionIdentifier;
                objTelbedorISOFields.Software_Version = GlobalVar.GstrSoftVer;
                objTelbedorISOFields.Specs_Version = "1.8";
                objTelbedorISOFields.SIGNATURE_SKIP_FLAG = "0";
                objTelbedorISOFields.API_Version = AESDK_CONFIG.API_VERSION;
                objTelbedorISOFields.SignatureTotalChunk = "0";
                objTelbedorISOFields.SignatureCurrentChunk = "0";
                objTelbedorISOFields.SignatureData = objRequest.SignatureData;
                objTelbedorISOFields.API_Version = AESDK_CONFIG.API_VERSION;
            }
            catch(Exception ex)
            {
                log.Error("Error in BuildSignatureRequest_Host " + ex.Message.ToString());
            }            
            return objTelbedorISOFields;
        }
        /// <summary>
        /// Serializes the field object to JSON, wraps it with BuildpaylodRequest under flag "00"
        /// and the current timestamp, and sends it. It returns the host's HostResponse; on an
        /// exception it returns the Response of a freshly created CommDataLayer instead.
        /// </summary>
        private ServiceManager.ResponseHandler.HostResponse GetSignatureHostResponse(TransactionManager.MessageBuilder.TransactionRequestToHost objTelbedorISOFields)
        {
            string strReqMesg = string.Empty;
            string strResMesg = string.Empty;
            CommDataLayer objData = new CommDataLayer();
            try
            {
                string u8Key = AppDomain.CurrentDomain.BaseDirectory.ToString();
                strReqMesg = objClADSDKHandler.GetJsonRequestFromObject(objTelbedorISOFields, 0);
                // 14-character timestamp made of MMddyyyy followed by 12-hour hhmmss; the same
                // value goes into the payload builder and into txnDateTime.
                string strTransDate = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                string strPayload = BuildpaylodRequest(strReqMesg.ToString(), "00", 0, strTransDate);
                CommDataLayer objSendData = new CommDataLayer();
                objSendData.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                objSendData.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                objSendData.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                //Fill Request Data
                HostRequest objClgaldeNoload = new HostRequest();
                objClgaldeNoload.encryptionFlag = "00";
                objClgaldeNoload.formFactorId = AESDK_CONFIG.TERMINAL_ID;
                objClgaldeNoload.payload = strPayload;
                objClgaldeNoload.txnDateTime = strTransDate;
                objSendData.Request = objClgaldeNoload;
                objSendData.Thread_Id = "01";
                objSendData.POS_Name = HardwareInfo.GetMachineName();
                objSendData.TimeOut = "60000";
                strReqMesg = objClADSDKHandler.GetJsonRequestFromObject(objSendData, 0);
                // Shows the progress screen on the pin pad during the host call, but only when its
                // port is connected.
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    ClE355Communicator.Instance.ShowProgress();
                }
                // Unlike the Init test in RegisterWCFService, no IP or port is passed here; only
                // Primary_URL and Secondary_URL set above name a destination.
                objData = objHostComunicator.GetHostResponse(objSendData, "", "");
                strResMesg = objClADSDKHandler.GetJsonRequestFromObject(objData.Response, 0);
            }
            catch (Exception ex)
            {
                log.Error("Error in Get Signature Host Response : " + ex.Message.ToString());
            }
            return objData.Response;
        }
        /// <summary>
        /// Builds the POS-facing SignatureResponse, echoing the IDs and signature data from the
        /// request with type "01" and the given code and text. Output is indented XML with no
        /// declaration; an error yields an empty string.
        /// </summary>
        private string BuildSignaturePOSResponse(ServiceManager.ResponseHandler.HostResponse HostResponse, APIGetDetails.SignatureRequest objRequest, string strResponseCode ,string strResponseText)
        {
            string strActualResposne = string.Empty;
            try
            {
                SignatureResponse _SignatureResponse = new SignatureResponse();
                _SignatureResponse.APPID = objRequest.APPID;
                _SignatureResponse.CCTID = objRequest.CCTID;
                _SignatureResponse.POSID = objRequest.POSID;
                _SignatureResponse.SignatureData = objRequest.SignatureData;
                _SignatureResponse.SignatureType = "01";
                _SignatureResponse.ResponseCode = strResponseCode;
                _SignatureResponse.ResponseText = strResponseText;
                XmlSerializer oXmlSerializer = new XmlSerializer(_SignatureResponse.GetType());
                XmlSerializerNamespaces nmspace = new XmlSerializerNamespaces();
                // Mapping only the empty prefix to the empty namespace keeps XmlSerializer from
                // adding its default xsi and xsd namespace declarations to the root element.
                nmspace.Add("", "");
                StringWriter textWriter = new StringWriter();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    oXmlSerializer.Serialize(xmlWriter, _SignatureResponse, nmspace);
                    strActualResposne = textWriter.ToString();
                }
            }
            catch(Exception ex)
            {
                log.Error("Error in BuildSignaturePOSResponse : " + ex.Message.ToString());
            }
            return strActualResposne;
        }

        //Parse the Host Response payload according to the encryption flag
        public static string ParseHostResponse(string encryptionFlag, string response, string datetime)
        {
            string strResult = string.Empty;
            // Fixed key text used by flags 2 and 5; the message timestamp is appended to it to
            // form the key.
            string strAESKey = "AES_KEY_PLACEHOLDER";
            // Flags are accepted in one- or two-digit form: 1 and 6 use
            // GlobalVar.GenerateAESKey(datetime), while 2 and 5 use the fixed text plus datetime.
            // Flags 5 and 6 also pass "Base64Enode" to the decrypt call. Any other flag, including
            // "00" or empty, falls to hex decoding.
            if (encryptionFlag == "01" || encryptionFlag == "1")
            {
                strResult = UtilsMethods.AESDecryptedText(response, GlobalVar.GenerateAESKey(datetime));
            }
            else if (encryptionFlag == "02" || encryptionFlag == "2")
            {
                strResult = UtilsMethods.AESDecryptedText(response, strAESKey + datetime);
            }
            else if (encryptionFlag == "06" || encryptionFlag == "6")
            {
                strResult = UtilsMethods.AESDecryptedText(response, GlobalVar.GenerateAESKey(datetime), "Base64Enode");
            }
            else if (encryptionFlag == "05" || encryptionFlag == "5")
            {
                strResult = UtilsMethods.AESDecryptedText(response, strAESKey + datetime, "Base64Enode");
            }
            else
            {
                // Payloads under any other flag arrive as hex text and are turned back into
                // characters here.
                strResult = UtilsMethods.HexToString(response);
            }
            return strResult;
        }

        /// <summary>
        /// Returns the uppercase hex code of each character of strLength, with no zero padding or
        /// separators: "AB" gives "4142", while a character below 0x10 gives one digit, for example
        /// a tab gives "9".
        /// </summary>
        public static string GetHexFromString(string strLength)
        {
            string strTemp = strLength;
            strTemp = GlobalVar.MaskingAllChar(strTemp,"4.4\":\"",'\"');
            strTemp = GlobalVar.MaskingAllChar(strTemp, "4.16\":\"", '\"');
            strTemp = GlobalVar.MaskingAllChar(strTemp, "4.17\":\"", '\"');
            
            string hex = string.Empty;
            try
            {
                foreach (char t in strLength)
                {
                    // Convert.ToInt32 on a char gives its UTF-16 code unit, so characters above
                    // 0xFF yield three or four hex digits and a surrogate pair is written as two
                    // units.
                    int data = Convert.ToInt32(t);
                    string hexOutput = String.Format("{0:X}", data);
                    hex += hexOutput;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in GetHexFromString:" + ex.Message);
            }
            return hex;
        }

        /// <summary>
        /// Queries Terminal Services on the local server (IntPtr.Zero) for the user name of the
        /// given session, optionally prefixed with "DOMAIN\". It returns "SYSTEM" when the query
        /// fails or the name is empty.
        /// </summary>
        public string GetUsername(int sessionId, bool prependDomain = true)
        {
            IntPtr buffer;
            int strLen;
            string username = "SYSTEM";
            // strLen counts bytes including the terminating null, so strLen > 1 means the name is
            // not empty.
            if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WtsInfoClass.WTSUserName, out buffer, out strLen) && strLen > 1)
            {
                username = Marshal.PtrToStringAnsi(buffer);
                // Each buffer from the query is freed with WTSFreeMemory right after it is copied
                // into a managed string.
                WTSFreeMemory(buffer);
                if (prependDomain)
                {
                    // If the domain query fails or returns an empty domain, the bare user name is
                    // returned.
                    if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WtsInfoClass.WTSDomainName, out buffer, out strLen) && strLen > 1)
                    {
                        username = Marshal.PtrToStringAnsi(buffer) + "\\" + username;
                        WTSFreeMemory(buffer);
                    }
                }
            }
            return username;
        }

        //Added for barcode reader
        public void SendResponseToClient(string strServerip, string strPort)
        {

            // Forwards the newest barcode entry in ClE355Communicator.listdata to a TCP server,
            // opening one connection per send and treating any reply as an acknowledgement.
            // sentCounts and isACKReceived persist across calls and retries. After three sends the
            // entry is marked sent and dropped. Any exception restarts the body at retry.
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "In sendResponseToClient : " + strServerip + " " + strPort);

        retry:
            try
            {
                // The loop below runs while sendCount is 0, and this method never changes it.
                sendCount = 0;
                // More than two sends already counted lets the next attempt go out even without an
                // acknowledgement.
                if (sentCounts > 2)
                {
                    isACKReceived = true;
                }
                while (sendCount == 0)
                {
                    // Polls without sleeping until an unsent entry exists and isACKReceived is
                    // set; only the last list entry is sent, even when older unsent entries are
                    // waiting.
                    if (ClE355Communicator.listdata.FindAll(data => data.IsSent == false).Count > 0 && isACKReceived == true)
                    {
                        // A null last entry is logged and waited on for 500 ms, then reading .Data
                        // throws a NullReferenceException, which the outer catch swallows without
                        // logging before retrying.
                        if (ClE355Communicator.listdata[ClE355Communicator.listdata.Count - 1] == null)
                        {
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Data Received from E355 is Null ");
                            Thread.Sleep(500);
                        }
                        string strReqMesg = ClE355Communicator.listdata[ClE355Communicator.listdata.Count - 1].Data;
                        string strTransDate = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                        // The barcode text is logged AES-encrypted with GlobalVar.strAESKEY plus
                        // the 14-character timestamp, so the raw data doesn't reach the log.
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Data Received from E355 : " + UtilsMethods.AESEncryptedText(strReqMesg, GlobalVar.strAESKEY + strTransDate, null));

                        try
                        {
                            // A new socket is opened for every attempt; int.Parse and
                            // IPAddress.Parse throw FormatException on bad input, which isn't a
                            // SocketException and so reaches the outer catch and restarts at
                            // retry.
                            m_mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            int intPort = int.Parse(strPort);
                            IPAddress ipAddress = IPAddress.Parse(strServerip);
                            IPEndPoint ipEnd = new IPEndPoint(ipAddress, intPort);
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "TRY TO CONNECTED");
                            m_mainSocket.Connect(ipEnd);
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "CONNECTED TO SEND DATA:");
                            try
                            {
                                var data = Encoding.UTF8.GetBytes(strReqMesg.ToString());
                                m_mainSocket.Send(data);
                                // The 1000 ms ReceiveTimeout bounds the wait for the
                                // acknowledgement read below.
                                m_mainSocket.ReceiveTimeout = 1000;
                                // sentCounts counts sends of the current entry; at 3 the entry is
                                // given up: it is marked sent, the counter is reset, and every
                                // sent entry is removed from the list.
                                sentCounts = sentCounts + 1;
                                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "DATA SENT:" + sentCounts);
                                if (sentCounts >= 3)
                                {
                                    sentCounts = 0;
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Counter Reset");
                                    ClE355Communicator.listdata[ClE355Communicator.listdata.Count - 1].IsSent = true;
                                    foreach (BarcodeData data1 in ClE355Communicator.listdata.ToList())
                                    {
                                        if (data1.IsSent == true)
                                        {
                                            ClE355Communicator.listdata.Remove(data1);
                                        }
                                    }
                                }
                                try
                                {
                                    byte[] retData = new byte[20000];
                                    // Any reply of up to 20,000 bytes counts as the
                                    // acknowledgement, and its text is only logged. On success the
                                    // counter resets and the current last entry is removed.
                                    int receivedBytes = m_mainSocket.Receive(retData);
                                    char[] chars = new char[receivedBytes];
                                    System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                                    int charLen = d.GetChars(retData, 0, receivedBytes, chars, 0);
                                    string data_r = new string(chars);
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response:" + data_r);
                                    isACKReceived = true;
                                    sentCounts = 0;
                                    ClE355Communicator.listdata.RemoveAt(ClE355Communicator.listdata.IndexOf(ClE355Communicator.listdata[ClE355Communicator.listdata.Count - 1]));
                                    m_mainSocket.Shutdown(SocketShutdown.Both);
                                    m_mainSocket.Close();
                                }
                                catch (SocketException soe)
                                {
                                    // A receive timeout or socket error lands here: the socket is
                                    // closed and the entry stays in the list to be sent again.
                                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Error : " + soe.Message);
                                    m_mainSocket.Shutdown(SocketShutdown.Both);
                                    m_mainSocket.Close();
                                }
                            }
                            catch (SocketException se)
                            {
                                // A send failure marks the entry as sent, so the next three-send
                                // cleanup removes it from the list.
                                ClE355Communicator.listdata[ClE355Communicator.listdata.Count - 1].IsSent = true;
                                log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "SocketException in send request:" + se.Message.ToString());
                            }
                        }
                        catch (SocketException se)
                        {
                            // Connect failures are logged and the loop tries again at once with a
                            // new socket.
                            log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "SocketException in connect:" + se.Message.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Null-reference errors are recognised by their English message text and not
                // logged; every caught exception jumps back to retry, which resets sendCount.
                if (e.Message.Contains("Object reference not") == false)
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Error in sendResponseToClient  : " + e.Message);
                goto retry;
            }
        }
    }
}
