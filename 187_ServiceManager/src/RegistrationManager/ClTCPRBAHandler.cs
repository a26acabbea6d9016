/*
 * Drives a payment device over TCP through the static RBA_SDK.RBA_API. The constructor initializes
 * the SDK, routes its trace output and sets 5 second communication timeouts; ConnectToDevice,
 * GetDeviceDetails, WriteFile and RebootDevice then use the SDK's connection. Because RBA_API is
 * static, the connection and the trace handler are shared by all instances. The enablelogs flag is
 * raised only during GetDeviceDetails, WriteFile and RebootDevice, and WriteToTraceFile forwards
 * SDK trace lines to log4net only while it is up. Disconnect closes the session, detaches the
 * handler and shuts the SDK down.
 */
using System;
using System.IO.Ports;
using log4net;
using System.IO;

using RBA_SDK;
using iConnectEFT_CS;
using ServiceManager.UtilityManager;
using System.Net.Sockets;

namespace ServiceManager.RegistrationManager
{
    public class ClTCPRBAHandler
    {
        const int MAX_LINE_NUMBER_TEXT_BOX = 500;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        string m_saveToLocalFileName = string.Empty;
        string m_deviceFileName = string.Empty;
        /// <summary>
        /// This is true only inside GetDeviceDetails, WriteFile and RebootDevice, and each of them
        /// resets it in a finally block.
        /// </summary>
        private bool enablelogs = false;
        public ClTCPRBAHandler()
        {
            /*RBA_SDK.cs: Initialize the RBA_API, starts the RBA_SDK thread */
            ERROR_ID retValue;

            // The trace hook, log level and timeouts below are applied only if Initialize
            // succeeds. On failure the result is only logged, and the instance is still created.
            retValue = RBA_SDK.RBA_API.Initialize();
            if (retValue == ERROR_ID.RBA_NO_ERROR)
            {
                String libVersion;

                libVersion = RBA_SDK.RBA_API.GetVersion();
                log.Info(GlobalVar.gThreadNo(1) + "RBA Initialized ...");
                log.Info(GlobalVar.gThreadNo(1) + "RBA_SDK Version: " + libVersion);

                #region enable tracing in ILP/ILF
                //RBA_SDK
                RBA_SDK.RBA_API.logHandler += this.WriteToTraceFile;
                //returns void
                RBA_SDK.RBA_API.SetDefaultLogLevel(LOG_LEVEL.RBA_LOG_LEVEL_DEBUG);

                /*To add different time stamps in the log files*/
                RBA_SDK.RBA_API.SetTraceOutputFormatOption(LOG_OUTPUT_FORMAT_OPTIONS.RBA_LOG_OUTPUT_FORMAT_INDENT);
                // Each call adds one format option, so trace lines get indentation, a header, a
                // timestamp and, below, the data filter.
                RBA_SDK.RBA_API.SetTraceOutputFormatOption(LOG_OUTPUT_FORMAT_OPTIONS.RBA_LOG_OUTPUT_FORMAT_HEADER);
                RBA_SDK.RBA_API.SetTraceOutputFormatOption(LOG_OUTPUT_FORMAT_OPTIONS.RBA_LOG_OUTPUT_FORMAT_TIMESTAMP);

                /*To enable the data filter. 

                  A filter is a character sequence (up to 16 bytes) that identifies the start or end of a block of data.  
                  Using filters enables receipt of an unspecified number of bytes.
                */
                RBA_SDK.RBA_API.SetTraceOutputFormatOption(LOG_OUTPUT_FORMAT_OPTIONS.RBA_LOG_OUTPUT_FORMAT_DATA_FILTER);
                #endregion

                #region SetCommTimeouts
                // The connect, receive and send timeouts are all 5000 ms.
                RBA_SDK.SETTINGS_COMM_TIMEOUTS objSettings_Comm_TimeOuts;

                objSettings_Comm_TimeOuts.ConnectTimeout = 5000;
                objSettings_Comm_TimeOuts.ReceiveTimeout = 5000;
                objSettings_Comm_TimeOuts.SendTimeout = 5000;

                RBA_SDK.RBA_API.SetCommTimeouts(objSettings_Comm_TimeOuts);
                #endregion SetCommTimeouts
            }
            else
            {
                log.Info(GlobalVar.gThreadNo(1) + "RBA Initialization Failed : " + retValue);
            }
        }

        /// <summary>
        /// Returns true when a connection already exists, without looking at ip or port, so an open
        /// session is reused as is. Only RbaSdkException is caught here, so other exceptions reach
        /// the caller.
        /// </summary>
        public bool ConnectToDevice(string ip, string port)
        {
            try
            {
                SETTINGS_COMMUNICATION objITP_Settings;
                objITP_Settings = new SETTINGS_COMMUNICATION();

                objITP_Settings.interface_id = 0;
                objITP_Settings.ip_config.IP = ip;
                objITP_Settings.ip_config.Port = port;

                if (RBA_SDK.RBA_API.GetConnectionStatus() != CONNECTION_STATUS.CONNECTED)
                {
                    ERROR_ID eRetValue = RBA_SDK.RBA_API.Connect(objITP_Settings);

                    //Success
                    if (eRetValue == ERROR_ID.RBA_NO_ERROR)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Device Connected.");
                        return true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to Connect Device.");
                        return false;
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Device Already Connected.");
                    return true;
                }

            }
            catch (RbaSdkException ex)
            {
                log.Info("Exception in ConnectToDevice : " + ex.Message);
                return false;
            }
        }

        public string GetDeviceDetails()
        {
            string result = string.Empty;
            try
            {
                enablelogs = true;
                // On success the serial number is read from the SDK parameters. Any other result
                // is logged, and an empty string is returned.
                ERROR_ID retValue = RBA_API.ProcessMessage(MESSAGE_ID.RBA_GET_DEVICE_INFO);
                if (retValue == ERROR_ID.RBA_NO_ERROR)
                    result = RBA_API.GetParam(PARAMETER_ID.RBA_DEVICE_INFO_SERIAL_NUMBER);
                else
                    log.Info(GlobalVar.gThreadNo(1) + "RBA result : " + retValue);

                return result;
            }
            catch (RbaSdkException ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Exception in GetDeviceDetails : " + ex.Message);
                return result;
            }
            finally
            {
                enablelogs = false;
            }
        }

        /// <summary>
        /// Sends file to BELTETRA.
        /// </summary>
        /// <param name="rbaFileName"></param>
        /// <param name="encodeFormat"></param>
        /// <param name="fastDownload"></param>
        /// <param name="unpackFlag"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool WriteFile(string rbaFileName, int encodeFormat, int fastDownload, int unpackFlag, string ip, string port)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "START Write process.");
                enablelogs = true;
                // Only the bare name becomes the device-side target, while the full path is set as
                // the source further down.
                string fileName = Path.GetFileName(rbaFileName);
                // Names longer than 15 characters lose their first 4 characters, and more where
                // still over 15. For example, a 20 character name is sent as its last 15.
                if (fileName.Length > 15)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "File name is too large : " + fileName);
                    fileName = fileName.Substring(Math.Max(4, fileName.Length - 15));
                    log.Info(GlobalVar.gThreadNo(1) + "File name after trim : " + fileName);
                }
                if (RBA_SDK.RBA_API.GetConnectionStatus() != CONNECTION_STATUS.CONNECTED)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Connecting to device....");
                    // The result of the connect is not checked, and the transfer settings below
                    // are applied either way.
                    ConnectToDevice(ip, port);
                }



                var encodeFormatINT = Convert.ToInt32(encodeFormat);
                var unpackFlagINT = Convert.ToInt32(unpackFlag);
                var fastDownloadINT = Convert.ToInt32(fastDownload);
                // Each SetParam call overwrites retValue, so only the result of ProcessMessage
                // decides success.
                ERROR_ID retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_FORMAT, "0");           
                retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_MODE, "8");
                // Unpack takes precedence over encodeFormat. Otherwise the unpack parameter is
                // cleared.
                if (unpackFlagINT == 1)
                    retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_UNPACK, "1");
                else
                    retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_UNPACK, "0");
                // A fastDownload of 1 sets the update flag, and any other value clears it.
                if (fastDownloadINT == 1)
                    retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_UPDATE, "1");
                else
                    retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_UPDATE, "0");


                // The source is the local path as given, and the target is the possibly shortened
                // name.
                retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_SOURCE, rbaFileName);
                retValue = RBA_SDK.RBA_API.SetParam(PARAMETER_ID.RBA_FILE_RECEIVE_TARGET, fileName);
                retValue = RBA_SDK.RBA_API.ProcessMessage(MESSAGE_ID.RBA_FILE_RECEIVE_FILE);
                if (retValue == ERROR_ID.RBA_NO_ERROR)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "File write Success.");
                    // The session is closed only after a successful write. On failure the
                    // connection stays open for the next call.
                    if (RBA_SDK.RBA_API.GetConnectionStatus() == CONNECTION_STATUS.CONNECTED)
                    {
                        if (RBA_SDK.RBA_API.Disconnect() == ERROR_ID.RBA_NO_ERROR)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Disconnected");
                        }
                    }
                    return true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "File write Result:" + retValue);
                    return false;
                }

            }
            catch (RbaSdkException ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Exception in WriteFile : " + ex.Message);
                return false;
            }
            finally
            {
                enablelogs = false;
            }
        }

        /// <summary>
        /// This is the SDK's trace callback. Lines that arrive while enablelogs is false are
        /// dropped.
        /// </summary>
        private void WriteToTraceFile(string line)
        {
            if (enablelogs)
            {
                /*To filter out new line*/
                line = line.Replace("\n", string.Empty);
                log.Info(GlobalVar.gThreadNo(1) + line);
            }
        }

        /// <summary>
        /// Writes the line without adding a newline, creating the file on first use and appending
        /// after that. Each call opens and closes the file.
        /// </summary>
        private void WriteToFileNotLocked(string path, string line)
        {
            if (!File.Exists(path))
            {
                // Create a file to write to. 
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.Write(line);
                    sw.Close();
                }
            }
            else
            {
                // Append to the existing file. 
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.Write(line);
                    sw.Close();
                }
            }
        }

        public string RebootDevice()
        {
            string result = string.Empty;
            try
            {
                enablelogs = true;
                // After a successful reboot message, the serial number parameter is read and
                // returned. Any other result returns an empty string.
                ERROR_ID retValue = RBA_API.ProcessMessage(MESSAGE_ID.RBA_DEVICE_REBOOT);
                if (retValue == ERROR_ID.RBA_NO_ERROR)
                    result = RBA_API.GetParam(PARAMETER_ID.RBA_DEVICE_INFO_SERIAL_NUMBER);
                else
                    log.Info(GlobalVar.gThreadNo(1) + "RBA result : " + retValue);

                return result;
            }
            catch (RbaSdkException ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Exception in GetDeviceDetails : " + ex.Message);
                return result;
            }
            finally
            {
                enablelogs = false;
            }
        }

        /// <summary>
        /// There is no exception handling here, so SDK errors from the disconnect or shutdown reach
        /// the caller.
        /// </summary>
        public void Disconnect()
        {
            RBA_SDK.RBA_API.Disconnect();
            // Setting logHandler to null removes every subscriber, not only this instance's.
            RBA_SDK.RBA_API.logHandler = null;
            RBA_SDK.RBA_API.Shutdown();
            log.Info(GlobalVar.gThreadNo(1) + "RBA Disconnected.");
        }
    }
}
