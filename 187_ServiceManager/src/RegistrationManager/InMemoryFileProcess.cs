/*
 * Pushes a file from this service onto a payment device over a serial port, through the
 * iConnectEFT/RBA SDK. Both InMemoryWriteFile overloads follow the same order. They save the SDK's
 * comm timeouts, open the serial connection, and poll the IsDeviceConnected flag that
 * ConnectedCallBack and DisconnectedCallBack maintain. They then set the chunk size and hand a
 * stream to File().Write, with this object as the progress receiver. A finally block restores the
 * timeouts and disconnects, and the IProgress and IReadDelegate callbacks only log.
 */
using System;
using System.IO;

using RBA_SDK;
using iConnectEFT_CS;

namespace ServiceManager.RegistrationManager
{
    public class InMemoryFileProcess : IConnectHandlers, iConnectEFT_CS.FileProcess.IProgress, iConnectEFT_CS.FileProcess.IReadDelegate
    {
        private const int MAX_LINE_NUMBER_TEXT_BOX = 500;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created once in the constructor and shared by both write overloads. It stays null if
        /// construction throws RbaSdkException.
        /// </summary>
        private iConnectEFT iConnect_EFT = null;

        /// <summary>
        /// Counts lines forwarded by WriteLineToLogWindow.
        /// </summary>
        private int m_logLineCounter = 0;
        private String m_saveToLocalFileName = String.Empty;
        private String m_deviceFileName = String.Empty;

        /// <summary>
        /// Set by ConnectedCallBack and cleared by DisconnectedCallBack; the write methods poll it
        /// while waiting for a connection.
        /// </summary>
        private bool IsDeviceConnected = false;

        public InMemoryFileProcess()
        {
            // The '=' assignment replaces any handler already on the static RBA_API.logHandler
            // before the trace-file writer is added. As a result, the most recently constructed
            // instance decides where SDK log lines go.
            RBA_API.logHandler = this.WriteLineToLogWindow;
            RBA_API.logHandler += this.WriteToTraceFile;

            try
            {
                iConnect_EFT = new iConnectEFT("FileOperations");
            }
            catch (RbaSdkException excpt)
            {
                log.Info("Exception : InMemoryFileProcess - " + excpt.ToString());
            }
        }

        public bool InMemoryWriteFile(Stream ist, String rbaFileName, String rbaPort)
        {
            // Saved before connecting so the finally block can restore the SDK timeouts however
            // the write ends.
            SETTINGS_COMM_TIMEOUTS commTimeouts = iConnect_EFT.GetRbaSdkInstance().GetCommTimeouts();

            try
            {
                m_deviceFileName = rbaFileName;

                // The connection is reported through ConnectedCallBack, so the method polls the
                // flag rather than treating ConnectSerial's return as connected.
                iConnect_EFT.ConnectSerial(rbaPort, this, true);

                // Waits up to 100 × 60 ms, about 6 seconds, for the callback.
                for (Int32 i = 0; i < 100; i++)
                {
                    if (IsDeviceConnected == true) break;
                    System.Threading.Thread.Sleep(60);
                }
                if (IsDeviceConnected == true)
                {
                    // Data is sent in chunks of at most 4064 bytes.
                    iConnect_EFT.File().SetChunkDataMaxSize(4064);
                    iConnect_EFT.File().Write(ist,
                                            m_deviceFileName,
                                            iConnectEFT_CS.File.EncodingFormat.ENCODING_PLAIN_TEXT,
                                            iConnectEFT_CS.File.FastDownload.FAST_DOWNLOAD_OFF,
                                            iConnectEFT_CS.File.UnpackFlag.UNPACK,
                                            null,
                                            iConnectEFT_CS.FileProcess.DEFAULT_TIMEOUT_FOR_LAST_RESPONSE_SEC,
                                            this);
                    // True means Write returned without throwing; per-chunk progress is reported
                    // only through the callbacks.
                    return true;
                }
                else
                {
                    log.Info("Unable to connect Telium device.");
                    return false;
                }
            }
            catch (Exception excpt)
            {
                log.Info("Exception : InMemoryWriteFile - " + excpt.ToString());
                log.Info("Rebooting Telium device...");

                // Any exception after the timeouts are read sends a reboot command to the device
                // before the method returns false.
                iConnect_EFT.GetRbaSdkInstance().ProcessMessage(MESSAGE_ID.CMD_REBOOT_DEVICE);

                return false;
            }
            finally
            {
                iConnect_EFT.GetRbaSdkInstance().SetCommTimeouts(commTimeouts);
                // Runs on every path, including the false return when no connection was made.
                iConnect_EFT.Disconnect();
            }
        }

        public bool InMemoryWriteFile(String LocalFileName, String rbaPort)
        {
            SETTINGS_COMM_TIMEOUTS commTimeouts = iConnect_EFT.GetRbaSdkInstance().GetCommTimeouts();

            FileStream ist = null;

            try
            {
                // The device file name is the local file's name in upper case, with the folders
                // dropped.
                m_deviceFileName = Path.GetFileName(LocalFileName).ToUpper();
                if (m_deviceFileName.Length > 15)
                {
                    log.Info("File name is too large : " + m_deviceFileName);
                    // Names over 15 characters lose their first 7: 'ABCDEFGHIJKLMNOP.TXT' (20
                    // characters) becomes 'HIJKLMNOP.TXT' (13). A name of 23 or more characters is
                    // still over 15 after the cut.
                    m_deviceFileName = m_deviceFileName.Substring(7);
                    log.Info("File name after trim : " + m_deviceFileName);
                }

                iConnect_EFT.ConnectSerial(rbaPort, this, false);

                for (Int32 i = 0; i < 100; i++)
                {
                    if (IsDeviceConnected == true) break;
                    System.Threading.Thread.Sleep(60);
                }
                iConnect_EFT.File().SetChunkDataMaxSize(4064);

                // Opened read-only with FileShare.Read, so other readers may keep the file open
                // during the transfer.
                ist = System.IO.File.Open(LocalFileName,
                                System.IO.FileMode.Open,
                                System.IO.FileAccess.Read,
                                System.IO.FileShare.Read);

                iConnect_EFT.File().Write(ist,
                                        m_deviceFileName,
                                        iConnectEFT_CS.File.EncodingFormat.ENCODING_PLAIN_TEXT,
                                        iConnectEFT_CS.File.FastDownload.FAST_DOWNLOAD_OFF,
                                        iConnectEFT_CS.File.UnpackFlag.UNPACK,
                                        null,
                                        iConnectEFT_CS.FileProcess.DEFAULT_TIMEOUT_FOR_LAST_RESPONSE_SEC,
                                        this);
                return true;
            }
            catch (RbaSdkException excpt)
            {
                // SDK exceptions are logged and return false without the reboot that other
                // exceptions trigger.
                log.Info($"Exception : InMemoryWriteFile - {excpt.Message}");
                return false;
            }
            catch (Exception excpt)
            {
                log.Info("Exception : InMemoryWriteFile - " + excpt.ToString());
                log.Info("Rebooting Telium device...");

                iConnect_EFT.GetRbaSdkInstance().ProcessMessage(MESSAGE_ID.CMD_REBOOT_DEVICE);

                return false;
            }
            finally
            {
                iConnect_EFT.GetRbaSdkInstance().SetCommTimeouts(commTimeouts);
                iConnect_EFT.Disconnect();
            }
        }

        public void ConnectedCallBack()
        {
            // Called by the SDK; setting the flag ends the polling loop in the write methods.
            IsDeviceConnected = true;
            log.Info("Telium Device with RBA connected");
        }

        public void DisconnectedCallBack()
        {
            IsDeviceConnected = false;
            log.Info("Telium Device disconnected");
        }

        public bool StartFileWrite()
        {
            log.Info("START Write process.");
            return true;
        }

        public bool ProgressFileWrite(Int32 nbrBytesSent)
        {
            log.Info($"File Write progress: written {nbrBytesSent} bytes ...");
            return true;
        }

        public bool FinishedFileWrite(Int32 nbrBytesSent)
        {
            log.Info($"FINISH File Write process: written {nbrBytesSent} bytes.");
            return true;
        }

        public bool StartFileRead(string fileName)
        {
            log.Info($"Start Read process for file name '" + fileName + "' located in connected device.");
            return true;
        }

        public bool FileRead(string fileName, iConnectEFT_CS.File.ReadResult result)
        {
            // Only logs and reports success; the read result is not saved.
            log.Info("Read data from device file name " + fileName + " and save it in " + m_saveToLocalFileName + ".");

            try
            {
                return true;
            }
            catch (Exception excpt)
            {
                log.Info($"Write to local file finished with exception: {excpt.ToString()}.");
            }
            return false;
        }

        public bool FinishedFileRead(string fileName)
        {
            log.Info("Finished the Read from device file name " + fileName + ". Local file name is:" + m_saveToLocalFileName + ".");
            return true;
        }

        #region Support methods

        private void WriteToTraceFile(String line)
        {
            WriteToFileNotLocked("FileOperations.log", line);
        }

        void WriteToFileNotLocked(String path, String line)
        {
            // Resolves the path beside the application base directory and opens, writes and closes
            // the file for every line, creating it on first use. No newline is added, so line
            // breaks depend on the text the SDK passes in.
            string strPath = System.AppDomain.CurrentDomain.BaseDirectory + path;
            if (!System.IO.File.Exists(strPath))
            {
                using (StreamWriter sw = System.IO.File.CreateText(strPath))
                {
                    sw.Write(line);
                    sw.Close();
                }
            }
            else
            {
                using (StreamWriter sw = System.IO.File.AppendText(strPath))
                {
                    sw.Write(line);
                    sw.Close();
                }
            }
        }

        private void WriteLineToLogWindow(String line)
        {
            // Forwards SDK log lines to log4net and counts them.
            log.Info(line);
            m_logLineCounter++;
        }

        #endregion

        ~InMemoryFileProcess()
        {
            // On finalization, disposes the SDK object and clears the static log handler. Clearing
            // it also detaches handlers set by any other live instance.
            iConnect_EFT?.Dispose();
            iConnect_EFT = null;
            RBA_API.logHandler = null;
        }
    }
}
