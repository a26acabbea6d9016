/*
 * Handles the replies that arrive from the PED over the serial link, and runs the step of an
 * automated install that pushes a template file into the device. ProcessPOSResponse splits a
 * received buffer into STX-delimited frames, handles ACK frames, and decrypts the first [P]
 * record. It then either ACKs that record and publishes the result through shared GlobalVar fields
 * (gstrTCPResponseData, gstrIsResponseSend, gLastResponseThreadID) or answers NAK. Chunked
 * signature data is gathered across calls in htSignatureData. ProcessStep5 obtains a template
 * file, closes the COM port, pushes the file through objAutoInstallManager and reports each stage
 * as a status event; its finally block reopens the port and restarts the XVER timer. The two
 * DoCallback overloads carry out single port, timer, alive, status-file and alert actions chosen
 * by a ServiceMessage value.
 */
using SelnoRo;
using Ionic.Zip;
using log4net;
using log4net.Util;
using Newtonsoft.Json;
using ServiceManager.LoggerManager;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using TransactionManager.MessageBuilder;
using FormFactorManager;
using System.Timers;
using UtilityManager = ServiceManager.UtilityManager;
using LoggerManager = ServiceManager.LoggerManager;

#pragma warning disable 420

using ColorCode = global::UtilityManager.AesdkConstant.ColorCode;
namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        /// <summary>
        /// Process POS Response.
        /// </summary>
        /// <param name="strResponse"></param>
        private void ProcessPOSResponse(string strResponse)
        {
            // Any exception in parsing, decryption or building the reply is only logged by the
            // catch below; no ACK or NAK is written in that case, so the device gets no answer for
            // that buffer.
            try
            {
                // The split drops the STX marker and empty pieces. For example,
                // "<<STX>><<ACK>><<ETX>><<STX>>[P]data<<ETX>>" yields "<<ACK>><<ETX>>" and
                // "[P]data<<ETX>>", and each piece is then classified on its own.
                string[] strArrayPayLoad = strResponse.Split(new string[] { "<<STX>>" }, StringSplitOptions.RemoveEmptyEntries);
                // This stays empty unless a complete [P] record is found; the check after the loop
                // relies on that.
                string strPOSResponse = string.Empty;
                string strCustResponse;
                ClXMLRespMsgBuilder objRespBuilder;

                // Frames are handled in the order they arrive. ACK frames that come before the
                // first [P] record are acted on, while anything after that record is ignored
                // because of the break.
                foreach (string strpl in strArrayPayLoad)
                {
                    // ACK received (ACK / BYPASSACK )
                    if (strpl.Contains("<<ACK>>") && strpl.Contains("<<ETX>>"))
                    {

                        // The ACK handler runs on a background thread, so this loop and the
                        // response handling below go on without waiting for it. Being a background
                        // thread, it does not keep the process alive at shutdown.
                        System.Threading.ThreadStart tsPOSResponse = () => ProcessACK(3);
                        Thread t = new Thread(tsPOSResponse);
                        t.IsBackground = true;
                        t.Start();
                    }
                    // bypass ack
                    else if (strpl.Contains("<<BYPASSACK>>") && strpl.Contains("<<ETX>>"))
                    {
                        //ByPassACK NAK Feature
                       ProcessACK(1);
                    }
                    // POS record received
                    else if (strpl.Contains("[P]") && strpl.Contains("<<ETX>>"))
                    {
                        // The split removed the STX marker, so it is put back here; the record
                        // then goes to the log and to DecryptBELTETRAResponse in its framed form.
                        strPOSResponse = "<<STX>>" + strpl;
                        // Only the first complete [P] record in a buffer is processed.
                        break;
                    }
                }

                // This branch is taken when no [P] record with an ETX was found. A buffer that
                // carried only ACK or BYPASSACK frames also ends here and is answered with NAK
                // after its ACKs were handled.
                if (string.IsNullOrEmpty(strPOSResponse))
                {
                    LoggerManager.Logger.Write_Encrypted_Info_Log("ProcessPOSResponse - Invalid request received", strResponse, ServiceManager.UtilityManager.GlobalVar.gintClientNo, LogWriter);
                    WriteSerialData("<<NAK>>",'N');
                    return;
                }

                // The framed record is logged before decryption, through the encrypted log writer.
                strCustResponse = strPOSResponse;
                LoggerManager.Logger.Write_Encrypted_Info_Log("Receive POS Response From PED ==> ", strCustResponse, ServiceManager.UtilityManager.GlobalVar.gintClientNo, LogWriter);

                // Every check below works on the decrypted text; strPOSResponse is not used again.
                strCustResponse = objTelbedorBELTETRAHelper.DecryptBELTETRAResponse(strPOSResponse);
                objRespBuilder = new ClXMLRespMsgBuilder();

                // Check for call back - GetSignature
                // If msg for  Signature response

                if (ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend == "NO" && strCustResponse.ToUpper().Contains("<GETSIGNATURESTATUSRESPONSE>")
                   && (strPOSExpectedResponse.ToUpper().Contains("PLCCAPPLICATIONRESPONSE") || strPOSExpectedResponse.ToUpper().Contains("SIGNATURERESPONSE")))
                {
                    Thread.Sleep(100);
                    // GetResponse turns the decrypted text into the response message that is
                    // checked below and, if accepted, stored for the caller.
                    strResponse = objRespBuilder.GetResponse(false, true, string.Empty, strCustResponse, string.Empty, string.Empty, null);

                    // Both RESPONSETEXT and RESPONSECODE must yield non-empty text through Between
                    // on the upper-cased response; otherwise the reply is treated as a parse
                    // failure and answered with NAK.
                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.Between(strResponse.ToUpper(), "<RESPONSETEXT>", "</RESPONSETEXT>"))
                              && !string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.Between(strResponse.ToUpper(), "<RESPONSECODE>", "</RESPONSECODE>")))
                    {
                        WriteSerialData("<<ACK>>",'C');
                        ServiceManager.UtilityManager.GlobalVar.gstrTCPResponseData = strResponse;
                        // gstrIsResponseSend stays "NO" on this path, unlike the main path, which
                        // sets it to "YES".
                        ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend = "NO";
                    }
                    else
                    {
                        WriteSerialData("<<NAK>>", 'N');
                        LoggerManager.Logger.Write_Encrypted_Info_Log("Sending NAK for Parsing Error at AESDK End", strResponse, ServiceManager.UtilityManager.GlobalVar.gintClientNo, LogWriter);
                    }
                }
                // By pass screen response
                else if (gstrIsProcessBELTETRACommands == "YES" && strCustResponse.Contains("<ByPassScreenResponse>"))
                {
                    // This is a bypass screen reply to a command that this class sent itself. It
                    // is consumed here and never forwarded. The stored response and last request
                    // are cleared, and the one-shot flag gstrIsProcessBELTETRACommands is reset.
                    Thread.Sleep(100);
                    // The stored response is cleared so that no caller picks up the bypass reply
                    // as its own answer.
                    ServiceManager.UtilityManager.GlobalVar.gstrTCPResponseData = string.Empty;
                    ServiceManager.UtilityManager.GlobalVar.gstrLastRequest = string.Empty;

                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Found gstrIsProcessBELTETRACommands=YES,So skip POS response.");
                    // The flag is reset here, so only the first bypass reply after it was set is
                    // consumed this way; later ones fall through to the other branches.
                    gstrIsProcessBELTETRACommands = string.Empty;

                    WriteSerialData("<<ACK>>",'C');
                    ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend = "YES";
                }

                // Check for normal responses from POS 
                // If msg for POS response
                else if (!string.IsNullOrEmpty(strPOSExpectedResponse) && strCustResponse.Contains(strPOSExpectedResponse)
                    && strCustResponse.ToUpper().Contains("&THREADID=" + (ServiceManager.UtilityManager.GlobalVar.gintClientNo - 1)))
                {
                    Thread.Sleep(100);
                    // GetResponse is called with the same arguments as on the signature-status
                    // path.
                    strResponse = objRespBuilder.GetResponse(false, true, string.Empty, strCustResponse, string.Empty, string.Empty, null);
                    // Either RESPONSETEXT or TRANSACTIONRESPONSETEXT must be non-empty, and
                    // RESPONSECODE must be non-empty as well, before the reply is accepted.
                    if ((!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.Between(strResponse.ToUpper(), "<RESPONSETEXT>", "</RESPONSETEXT>"))
                        || !string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.Between(strResponse.ToUpper(), "<TRANSACTIONRESPONSETEXT>", "</TRANSACTIONRESPONSETEXT>")))
                              && !string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.Between(strResponse.ToUpper(), "<RESPONSECODE>", "</RESPONSECODE>")))
                    {
                        // Signature replies can come in several packets. They are gathered in
                        // htSignatureData under the key gintClientNo until a packet arrives whose
                        // NextPacket value does not start with "Y".
                        if ((strResponse.ToUpper().Contains("SIGNATURERESPONSE")) || (strResponse.ToUpper().Contains("GETSIGNATURESTATUSRESPONSE")))
                        {
                            string strNextPacket = string.Empty;
                            string strSignatureData = string.Empty;
                            bool nextFlag = false;
                            /// New code to collect signature data chunk
                            strNextPacket = ServiceManager.UtilityManager.GlobalVar.Between(strCustResponse, "&NextPacket=", "&ThreadID=");
                            strSignatureData = ServiceManager.UtilityManager.GlobalVar.Between(strCustResponse, "&SignatureData=", "&ResponseCode=");
                            // An empty or missing NextPacket value gives false, so that packet is
                            // treated as the last one or as the only one.
                            nextFlag = strNextPacket.StartsWith("Y");
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Print nextFlag:" + nextFlag);
                            // A key already being present means earlier chunks for this client
                            // number were stored by previous calls.
                            if (htSignatureData.ContainsKey(ServiceManager.UtilityManager.GlobalVar.gintClientNo))
                            {
                                if (nextFlag)
                                {
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Signature data collection already contain data for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                    // Chunks are appended in arrival order. For example, a stored
                                    // "AB" plus a new chunk "CD" gives "ABCD".
                                    strSignatureData = htSignatureData[ServiceManager.UtilityManager.GlobalVar.gintClientNo].ToString() + strSignatureData;
                                    htSignatureData[ServiceManager.UtilityManager.GlobalVar.gintClientNo] = strSignatureData;
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Sending <<ACK>> TO BELTETRA after receiving chunk data");
                                    //Ticket #4965
                                    WriteSerialData("<<ACK>>",'C');
                                    // The return skips publishing a response, so the caller gets
                                    // no response until the last chunk arrives.
                                    return;
                                }
                                else
                                {
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Last chunk of signature data for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                    // The last chunk inside the built response is replaced by all
                                    // the stored chunks followed by that chunk. For example,
                                    // stored "ABCD" and a last chunk "EF" turn "EF" into "ABCDEF"
                                    // in strResponse.
                                    strResponse = strResponse.Replace(strSignatureData, (htSignatureData[ServiceManager.UtilityManager.GlobalVar.gintClientNo].ToString()) + strSignatureData);
                                    if (strResponse.Contains("ThreadID"))
                                    {
                                        // The ThreadID field is removed only on this
                                        // assembled-chunk path; single-packet replies keep it.
                                        strResponse = objTelbedorBELTETRAHelper.RemoveThreadIDFromResponse(strResponse);
                                    }

                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Final signature data for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo + ", Sign Data : " + strResponse);
                                    // The entry is removed so that the next signature exchange for
                                    // this client number starts from nothing.
                                    htSignatureData.Remove(ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                    // If the key is still present after Remove, its value is
                                    // blanked instead, so that later appends start from an empty
                                    // string.
                                    if (htSignatureData.ContainsKey(ServiceManager.UtilityManager.GlobalVar.gintClientNo))
                                    {
                                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Clearing signature data from collection NOT successful for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                        htSignatureData[ServiceManager.UtilityManager.GlobalVar.gintClientNo] = string.Empty;
                                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Set signature data in collection to blank for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                    }
                                    else
                                    {
                                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Clearing signature data from collection successful for Thread ID : " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                    }
                                }
                            }
                            else
                            {
                                // This is the first chunk of a multi-packet signature. It is
                                // stored as the start of the collection, ACKed, and no response is
                                // published yet.
                                if (nextFlag && !htSignatureData.ContainsKey(ServiceManager.UtilityManager.GlobalVar.gintClientNo))
                                {
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Signature next packet value is : " + nextFlag.ToString());
                                    htSignatureData[ServiceManager.UtilityManager.GlobalVar.gintClientNo] = strSignatureData;
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Sending <<ACK>> TO BELTETRA after receiving first chunk data");
                                    //Ticket #4965
                                    WriteSerialData("<<ACK>>",'C');
                                    return;
                                }
                                else
                                {
                                    // A signature reply without the "Y" marker and without stored
                                    // chunks passes through unchanged and is published below like
                                    // any other accepted reply.
                                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Signature response received with no chunks for ThreadID: " + ServiceManager.UtilityManager.GlobalVar.gintClientNo);
                                }
                            }
                        }

                        if (strResponse.ToUpper().Contains("CLOSETRANSACTIONRESPONSE"))
                        {
                            ServiceManager.UtilityManager.GlobalVar.gLastResponseThreadID = 0;
                        }

                        // Set The Thread id of the Last Response.
                        ServiceManager.UtilityManager.GlobalVar.gLastResponseThreadID = ServiceManager.UtilityManager.GlobalVar.gintClientNo;

                        // The device is ACKed before the response is published through the shared
                        // fields that the waiting side reads.
                        WriteSerialData("<<ACK>>",'C');
                        // gstrTCPResponseData carries the accepted response, and
                        // gstrIsResponseSend set to "YES" marks it as ready.
                        ServiceManager.UtilityManager.GlobalVar.gstrTCPResponseData = strResponse;
                        ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend = "YES";
                        // Clearing the expected response means a repeated copy of the same reply
                        // can no longer match the main branch and is answered with NAK.
                        strPOSExpectedResponse = string.Empty;
                    }
                    else if (string.IsNullOrEmpty(strPOSExpectedResponse) && !strCustResponse.Contains(strPOSExpectedResponse)
                        && ServiceManager.UtilityManager.GlobalVar.gLastResponseThreadID == ServiceManager.UtilityManager.GlobalVar.gintClientNo)
                    {
                        // Send Ack only for the Thread id from which last Response was sent.
                        WriteSerialData("<<ACK>>",'C');
                        // gLastResponseThreadID is reset, so only one such ACK is sent for a given
                        // response.
                        ServiceManager.UtilityManager.GlobalVar.gLastResponseThreadID = 0;
                    }
                    else
                    {
                        // Capture Invalid Response Record in log
                        WriteSerialData("<<NAK>>", 'N');
                        // The response passed to the encrypted log is the built one, not the raw
                        // record.
                        LoggerManager.Logger.Write_Encrypted_Info_Log("Sending NAK for Parsing Error at AESDK End", strResponse, ServiceManager.UtilityManager.GlobalVar.gintClientNo, LogWriter);
                    }
                }
                else
                {
                    // This branch handles a decrypted reply that matches no branch above, such as
                    // a reply whose thread number differs or that arrives when no response is
                    // expected. The expected value is logged to help tell these cases apart.
                    Thread.Sleep(100);
                    LoggerManager.Logger.Write_Encrypted_Info_Log("Sending NAK for invalid POS Response", strResponse, ServiceManager.UtilityManager.GlobalVar.gintClientNo, LogWriter);
                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + "Expected Local Response => " + strPOSExpectedResponse);
                    WriteSerialData("<<NAK>>",'N');
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is not.
                LoggerManager.Logger.Write_Error_Log("[ProcessPOSResponse] Exception : " + ex.Message, 1, LogWriter);
            }
        }

        /// <summary>
        /// Method For Step 5
        /// </summary>
        private void ProcessStep5(string strCTLSStatusFilePath, string strSerialNumber,string strOS,string strDeviceCode)
        {
            // The ref variables below are filled by GetDummyTemplateDownloadDetails on the
            // non-POS_MODE-3 path. On the POS_MODE 3 path only FILE_NAME is set.
            ClBELTETRARegistration objBELTETRAReg = new ClBELTETRARegistration();
            JSONPARAMS objJSONParams = new JSONPARAMS();
            int ilFileExp = 0;
            string strFileType = string.Empty;
            try
            {
                // This runs after the earlier install steps; its result is recorded in
                // flgStep5Done and in the auto-install status file.
                LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "STEP1 TO STEP4 COMPLETED... NEED TO GO FOR DOWNLOAD DUMMY TEMPLATE");

                //Display alert on BELTETRA
                DisplayMessage("FIRMWARE UPGRADE SUCCESSFUL, INITIATING AURUSSHIELD DOWNLOAD", ColorCode.Green, strDeviceCode);
                // After the message is shown, the thread blocks for 25 seconds before any file
                // work starts.
                Thread.Sleep(25000);

                // When POS_MODE is 3, the file must already be in LocalBackup under the name given
                // by GetAPSPFileName. Nothing is downloaded and no availability request is made on
                // this path.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 3)
                {
                    string strAPSPFileName = objCF.GetAPSPFileName(string.Empty);
                    string strAPSPFilePath = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + strAPSPFileName;
                    LogWriter.Info("File Path: " + strAPSPFilePath);

                    if (!File.Exists(strAPSPFilePath))
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File not found, TelbedorShield download failed.");
                        DisplayMessage("FILE NOT FOUND, AURUSSHIELD DOWNLOAD FAILED", ColorCode.Red, strDeviceCode);
                        Thread.Sleep(25000);
                        // Returning here still runs the finally block, so the port is reopened and
                        // the XVER timer is restarted even though the port was never closed.
                        return;
                    }

                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File already downloaded");
                    objJSONParams.FILE_NAME = strAPSPFileName;
                }
                else
                {
                    //Download dummary template xver again.
                    //Start 1.17 changes
                    objBELTETRAReg.GetDummyTemplateDownloadDetails(Installation_FormFactorCode.BELTETRA, strOS, strDeviceCode,
                                                          ref ilFileExp, ref objJSONParams, ref strFileType);

                    // An empty FILE_NAME after the details call is the failure signal. Status
                    // "016" is reported with whatever strFileType the call left behind.
                    if (String.IsNullOrEmpty(objJSONParams.FILE_NAME))
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "DOWNLOAD DUMMY TEMPLATE FAILED");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", strFileType, "08", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        DisplayMessage("AURUSSHIELD DOWNLOAD FAILED", ColorCode.Red, strDeviceCode);
                        return;
                    }

                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GetDummyTemplateDownloadDetails success, send confirm upgrade to telbedor host.");
                    // From here on, PerformConfirmEventUpgradeStatus reports each stage to the
                    // host. In this method "01x" codes mark progress or success and "016"/"017"
                    // mark failure.
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", strFileType, "08", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                    //Call IsTemplateAvailableRequest
                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CALL IsTemplateAvailableRequest");
                    string strStatus = objAutoInstallManager.PerformIsTemplateAvailableRequest(string.Empty, strDeviceCode, strOS, Installation_FormFactorCode.BELTETRA);
                    // The availability request is retried once after 30 seconds; any result other
                    // than "APPROVAL" after the second try ends the step.
                    if (strStatus != "APPROVAL")
                    {
                        Thread.Sleep(30000);
                        strStatus = objAutoInstallManager.PerformIsTemplateAvailableRequest(string.Empty, strDeviceCode, strOS, Installation_FormFactorCode.BELTETRA);
                    }

                    if (strStatus != "APPROVAL")
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "DUMMY TEMPLATE NOT FOUND ON SCP SERVER.");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "AURUSSHIELD NOT FOUND ON SCP", "09", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        DisplayMessage("AURUSSHIELD DOWNLOAD FAILED", ColorCode.Red, strDeviceCode);
                        return;
                    }

                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "SEND ALERT TO HOST");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", "ADSDK GOING FOR DOWNLOAD", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                    string strDwnFileName = string.Empty;

                    string strFilePath = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + objJSONParams.FILE_NAME;

                    // A file already present in LocalBackup is reused, and the download is
                    // skipped.
                    if(File.Exists(strFilePath))
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "File already downloaded");
                        strDwnFileName = objJSONParams.FILE_NAME;
                    }
                    else
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Going for SCP Download.");
                        strDwnFileName = objAutoInstallManager.DownloadFileFromWinSCPHost(objJSONParams);
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Downloaded file name received in GetDummyTemplate function : " + strDwnFileName);
                    }

                    // The download result counts as failed if it is empty or contains "FAILED" in
                    // any case.
                    if (string.IsNullOrEmpty(strDwnFileName) || strDwnFileName.ToUpper().Contains("FAILED"))
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "SCP DOWNLOAD FAILED.");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "AURUSSHIELD DOWNLOAD FAILED FROM SCP", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                        DisplayMessage("AURUSSHIELD DOWNLOAD FAILED", ColorCode.Red, strDeviceCode);
                        return;
                    }
                }

                LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "DUMMY DOWNLOAD COMPLETED, PUSHING DUMMY TEMPLATE TO BELTETRA");
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "AURUSSHIELD DOWNLOADED SUCCESSFULLY FROM SCP", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                // The COM port is closed and its receive handler detached before the push, so no
                // serial data is processed during installation. The finally block reverses this.
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.BELTETRAClose);

                LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Starting installation into PED");                    
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("013", "ADSDK INITIATED PUSHING AURUSSHIELD INTO PED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                // A return value of 1 is the only result treated as success; any other value is
                // recorded as failure.
                int iRes = objAutoInstallManager.PushOSorDummyToBELTETRA("STEP5", objJSONParams.FILE_NAME);
                if (iRes == 1)
                {
                    flgStep5Done = true;
                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "*********************STEP 5 COMPLETED************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", "AURUSSHIELD DOWNLOADED SUCCESSFULLY INTO PED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                    // The status file records step 3 with 1 on success and 0 on failure, for this
                    // serial number and OS.
                    objAutoInstallManager.UpdateGetAutoInstallStatusfile(3, 1, strSerialNumber, strOS);
                }
                else
                {
                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "*********************STEP 5 Failed************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("017", "PED AURUSSHIELD DOWNLOAD FAILED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                    objAutoInstallManager.UpdateGetAutoInstallStatusfile(3, 0, strSerialNumber, strOS);
                }

                // The process named "ddl" is killed between two 65-second waits, so this method
                // blocks about 130 seconds after the push whatever its result.
                Thread.Sleep(65000);//sleep for 65 seconds.

                //Ticket #4446 : To kill process soon after installation completion.
                UtilsMethods.KillProcessByName("ddl");

                Thread.Sleep(65000);//sleep for 65 seconds.

                //delete ctls status file after dummy template or OS is updated.
                try
                {
                    // The CTLS status file is deleted whether the push succeeded or failed.
                    if (File.Exists(strCTLSStatusFilePath))
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CTLS Status file exists : " + strCTLSStatusFilePath);
                        File.Delete(strCTLSStatusFilePath);
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CTLS Status file deleted : " + strCTLSStatusFilePath);
                    }
                    else
                    {
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CTLS Status file not exists");
                    }

                    //remove downloaded dummy template
                    string strDummyFile = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + objJSONParams.FILE_NAME;

                    LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Dummy template path : " + strDummyFile);

                    // Files whose names contain "APSP_", in any case, are kept. This includes the
                    // POS_MODE 3 file, which must stay in LocalBackup for later runs.
                    if (File.Exists(strDummyFile) && !(objJSONParams.FILE_NAME.ToUpper().Contains("APSP_") ))
                    {
                        File.Delete(strDummyFile);
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Dummy template file deleted : " + strDummyFile);
                    }
                }
                catch (Exception ex)
                {
                    // This inner catch keeps a cleanup failure from reaching the outer catch; it
                    // is only logged.
                    LoggerManager.Logger.Write_Error_Log("Exception in deleting files for dummy template or CTLS status file : " + ex.Message, 1, LogWriter);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessStep5] Exception : " + ex.Message);
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[ProcessStep5] StackTrace : " + ex.StackTrace);
            }
            finally
            {
                // The finally block runs on every exit, including the early returns. It reopens
                // the port (which only logs if the port is already open) and restarts the XVER
                // timer.
                objBELTETRAReg = null;
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.BELTETRAOpen);
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.TimerXVERStart);
            }
        }

        /// <summary>
        /// Each ServiceMessage value performs one action; values not listed in the switch do
        /// nothing, and any exception is logged rather than thrown.
        /// </summary>
        private void DoCallback(ServiceManager.UtilityManager.ServiceMessage msgID)
        {
            try
            {
                switch (msgID)
                {
                    // Used to Send XVER
                    case ServiceManager.UtilityManager.ServiceMessage.TimerXVERStart:
                        // Starting the timer resumes the periodic XVER sends that it drives.
                        tmrStartSendXVERTimer.Start();
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GETDEVICEDETAILS timer Started.");
                        break;

                    // Used to stop XVER Timer
                    case ServiceManager.UtilityManager.ServiceMessage.TimerXVERStop:
                        tmrStartSendXVERTimer.Stop();
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GETDEVICEDETAILS timer stopped.");
                        break;

                    // Used to Close BELTETRA PORT
                    case ServiceManager.UtilityManager.ServiceMessage.BELTETRAClose:
                        // A null port and an already closed port both only log a message.
                        if (sp != null && sp.IsOpen)
                        {
                            sp.Close();
                            // The handler is detached after closing. The open case attaches it
                            // again before opening, which keeps exactly one subscription across a
                            // close/open cycle.
                            sp.DataReceived -= new SerialDataReceivedEventHandler(SerialPortDataReceived);
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "COM port closed successfully.");
                        }
                        else
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "COM port already stopped or not initialized.");
                        break;

                    // Used to open BELTETRA PORT
                    case ServiceManager.UtilityManager.ServiceMessage.BELTETRAOpen:
                        // The handler is attached before Open, so data arriving right after the
                        // port opens is handled.
                        if (sp != null && !sp.IsOpen)
                        {
                            sp.DataReceived += new SerialDataReceivedEventHandler(SerialPortDataReceived);
                            sp.Open();
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "COM port opened successfully.");
                        }
                        else
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "COM port already opened or not initialized.");
                        break;

                    case ServiceManager.UtilityManager.ServiceMessage.BELTETRARegistrationWithLocalDevice:
                        // This alive reply reports the PED as not registered; the CRTAlive case
                        // sends the registered form.
                        WriteSerialData("<<ALIVE>>&PEDRegistered=N", ' ');
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Response sent to BELTETRA =><<STX>><<ALIVE>>&PEDRegistered=N<<ETX>>");
                        break;

                    case ServiceManager.UtilityManager.ServiceMessage.CRTAlive:
                        // write BELTETRA Registration
                        string strtime = DateTime.Now.ToString("yyyyMMddHHmmss");
                        // The timestamp is local time in 14 digits. The same value is sent to the
                        // device, logged, and saved through UpdateBELTETRARegTimeStamp for the
                        // configured serial number.
                        WriteSerialData("<<ALIVE>>&PEDRegistered=Y&BELTETRA_REG_TIME_STAMP=" + strtime, ' ');
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Response sent to BELTETRA =><<STX>><<ALIVE>>&PEDRegistered=Y&BELTETRA_REG_TIME_STAMP=" + strtime + "<<ETX>>");
                        clSnFDBHandler.UpdateBELTETRARegTimeStamp(strtime, ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, 1);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[doCallback] Exception - " + ex.Message);
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[doCallback] StackTrace - " + ex.StackTrace);
            }
        }
        //Ticket #6804
        private void DoCallback(ServiceManager.UtilityManager.ServiceMessage msgID, string param)
        {
            // GetStatusInfo.dat holds a single status code. The failure cases below overwrite it,
            // and EncryptionSuccess deletes it.
            string strStatusFilePath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
            try
            {
                switch (msgID)
                {
                    case ServiceManager.UtilityManager.ServiceMessage.EncryptionFailed:
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "P2PE KEY NOT FOUND", "06", string.Empty, string.Empty, string.Empty, Installation_FormFactorCode.PED, string.Empty, 1);
                        // The file is opened without append, so any earlier code in it is replaced
                        // by "40021".
                        StreamWriter swloadser = new StreamWriter(strStatusFilePath, false);
                        swloadser.WriteLine("40021");
                        swloadser.Close();
                        swloadser.Dispose();
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GetStatusInfo file created - 40021");
                        // The on-device alert is shown only when the configured device code is
                        // "16"; param is passed as the device code for DisplayMessage.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_DEVICE_CODE == "16")
                        {
                            DisplayMessage("ENCRYPTION KEY NOT PRESENT, PLEASE CONTACT TELBEDOR HELPDESK", ColorCode.Red, param);
                        }
                        break;

                    case ServiceManager.UtilityManager.ServiceMessage.EncryptionSuccess:
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("000", "ENCRYPTION KEY PRESENT", "06", string.Empty, string.Empty, string.Empty, Installation_FormFactorCode.PED, string.Empty, 1);

                        // Deleting the file removes the "40021" code that EncryptionFailed or
                        // GetDummyTemplateDetailsFailed may have written.
                        if (File.Exists(strStatusFilePath))
                        {
                            File.Delete(strStatusFilePath);
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GetStatusInfo file deleted (40021).");
                        }
                        break;
                    //start 1.1 change , if file doesnt exist and couldnt get dummy file details 
                    case ServiceManager.UtilityManager.ServiceMessage.GetDummyTemplateDetailsFailed:
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "FAILED TO GET DUMMY DETAILS", "06", string.Empty, string.Empty, string.Empty, Installation_FormFactorCode.PED, string.Empty, 1);
                        // This case writes the same "40021" code as EncryptionFailed but reports a
                        // different event text and shows a different alert.
                        StreamWriter loadser = new StreamWriter(strStatusFilePath, false);
                        loadser.WriteLine("40021");
                        loadser.Close();
                        loadser.Dispose();
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GetStatusInfo file created - 40021");
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_DEVICE_CODE == "16")
                        {
                            DisplayMessage("FAILED TO CONNECT TELBEDOR HOST, PLEASE CHECK NETWORK CONNECTION.", ColorCode.Red,param);
                        }
                        break;

                    // Send diagnostic alert 40042 to host if in XVER file expansion failed
                    case ServiceManager.UtilityManager.ServiceMessage.FileExpansionFailure:

                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received FILE EXPANSION FAILURE in XVER Response.");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("006", "FILE EXPANSION FAILURE", "06", string.Empty, string.Empty, string.Empty, Installation_FormFactorCode.PED, string.Empty, 1);

                        // This case writes "40024" and shows no alert on the device.
                        StreamWriter swLog = new StreamWriter(strStatusFilePath, false);
                        swLog.WriteLine("40024");
                        swLog.Close();
                        swLog.Dispose();
                        LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "GetStatusInfo file created - 40024");
                        break;

                    // Ticket #4882
                    case ServiceManager.UtilityManager.ServiceMessage.DeleteCTLSStatusFileifLinuxCRT:

                        // Here param is used as part of the file name. For example, param "X1"
                        // gives BaseDirectory + "CTLSX1.dat". A missing file is skipped without
                        // logging.
                        string strCTLSStatusFilePath = AppDomain.CurrentDomain.BaseDirectory + "CTLS" + param + ".dat";

                        if (File.Exists(strCTLSStatusFilePath))
                        {
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CTLS Status file exists : " + strCTLSStatusFilePath);
                            File.Delete(strCTLSStatusFilePath);
                            LogWriter.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "CTLS Status file deleted : " + strCTLSStatusFilePath);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[doCallback] Exception - " + ex.Message);
                LogWriter.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "[doCallback] StackTrace - " + ex.StackTrace);
            }
        }
    }
}
