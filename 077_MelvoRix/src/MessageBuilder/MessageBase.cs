/*
 * Base class for the JSON message handlers, each of which implements ProcessRequest, plus shared
 * helpers that produce a seven-character installation matrix. The two built matrices start from
 * "0222022". Position 0 follows AesdkConfig.IS_REGISTERED, and position 4 follows whether the
 * terminal is recognised. GetInstallationMatrix checks this through a database lookup, while
 * GetDefaultMatrix compares against the configured terminal ID and serial number.
 * GetInstallationMatrixForSerial updates the AutoDownloadStatus.dat file through
 * SerialMxInstallation, then reads the matrix from the file's third line and falls back to
 * GetDefaultMatrix. AdditionalInfo carries the thread id placed in outgoing envelopes.
 */
using log4net;
using System;
using System.Text;
using System.IO;
using ServiceProvider.SnfManager;
using UtilityManager;
using System.Reflection;
using MelvoRix.AutoInstall;

namespace MelvoRix.MessageBuilder
{
    public abstract class MessageBase
    {
        /// <summary>processes received request</summary>
        public abstract string ProcessRequest(int intThreadId, string strRequest);

        /// <summary>Returns the Installation Matrix</summary>
        public string GetInstallationMatrix(string strTerminalID, int intThreadId)
        {
            // Only positions 0 and 4 change. Registered with the TID found gives "1222122";
            // neither gives "0222022". The result is replaced only after all steps, so any
            // exception returns the starting value.
            string strInstallMatrix = "0222022";

            try
            {
                StringBuilder sbInstallMatrix = new StringBuilder(strInstallMatrix);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "GetInstallationMatrix: Checking AESDK Registration");
                if (AesdkConfig.IS_REGISTERED) sbInstallMatrix[0] = '1'; else sbInstallMatrix[0] = '0';

                SnfDbHandler objSnfDbHandler = new SnfDbHandler();
                // A blank or null TID skips the database lookup and sets position 4 to '0'.
                if (!string.IsNullOrWhiteSpace(strTerminalID) && objSnfDbHandler.IsBeltetraTIDExists(strTerminalID, intThreadId))
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Database details matched");
                    sbInstallMatrix[4] = '1';
                }
                else
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Database details does not match");
                    sbInstallMatrix[4] = '0';
                }

                strInstallMatrix = sbInstallMatrix.ToString();
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "End of GetInstallationMatrix: " + strInstallMatrix);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetInstallationMatrix: " + ex.Message.ToString());
            }
            return strInstallMatrix;
        }

        /// <summary>Auto install flow - Returns the Installation Matrix for a Serial Number</summary>
        public string GetInstallationMatrixForSerial(string strTerminalID,string strSerialNo, int intThreadId)
        {
            // Starts empty, so unlike the other two builders an exception here returns an empty
            // string.
            string strInstallMatrix = string.Empty;

            try
            {
                SerialMxInstallation serialMx = new SerialMxInstallation();
                string path = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";

                // When the file exists, UpdateGetAutoInstallStatusfile is called with 0 and the
                // registration flag as 1 or 0; otherwise it is called with 8 and 0. Both branches
                // then make the same terminal and serial check and read the file the same way.
                if ((File.Exists(path)))
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Checking AESDK Registration");
                    if (AesdkConfig.IS_REGISTERED)
                        serialMx.UpdateGetAutoInstallStatusfile(0, 1, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);
                    else
                        serialMx.UpdateGetAutoInstallStatusfile(0, 0, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);

                    // The else-if condition is the exact negation of the if, so one of the two
                    // updates always runs. It passes 1 only when both the terminal ID and the
                    // serial number equal the configured values.
                    if (AesdkConfig.BELTETRA_TERMINAL_ID == strTerminalID && strSerialNo == AesdkConfig.BELTETRA_SERIAL_NUMBER)
                        serialMx.UpdateGetAutoInstallStatusfile(4, 1, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);
                    else if (AesdkConfig.BELTETRA_TERMINAL_ID != strTerminalID || strSerialNo != AesdkConfig.BELTETRA_SERIAL_NUMBER)
                        serialMx.UpdateGetAutoInstallStatusfile(4, 0, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);

                    // The matrix is the value after '=' on the third line, so "X=1222122" returns
                    // "1222122". "X=" or "A=B=C" falls back to the default matrix, as does a file
                    // with fewer than three lines.
                    string[] lines = File.ReadAllLines(path);

                    if (lines.Length >= 3 && !string.IsNullOrEmpty(lines[2]))
                    {
                        string[] installStrValOne = lines[2].Split('=');
                        if (installStrValOne.Length == 2 && !string.IsNullOrEmpty(installStrValOne[1]))
                            strInstallMatrix = installStrValOne[1];
                        else
                            strInstallMatrix = GetDefaultMatrix(strTerminalID,strSerialNo, intThreadId);
                    }
                    else
                    {
                        strInstallMatrix = GetDefaultMatrix(strTerminalID, strSerialNo, intThreadId);
                    }
                }
                else
                {
                    serialMx.UpdateGetAutoInstallStatusfile(8, 0, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);

                    if (AesdkConfig.BELTETRA_TERMINAL_ID == strTerminalID && strSerialNo == AesdkConfig.BELTETRA_SERIAL_NUMBER)
                        serialMx.UpdateGetAutoInstallStatusfile(4, 1, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);
                    else if (AesdkConfig.BELTETRA_TERMINAL_ID != strTerminalID || strSerialNo != AesdkConfig.BELTETRA_SERIAL_NUMBER)
                        serialMx.UpdateGetAutoInstallStatusfile(4, 0, AesdkConfig.BELTETRA_SERIAL_NUMBER, AesdkConfig.STEP3_OS_NAME);

                    // File.ReadAllLines throws if the file still does not exist, and the method
                    // then returns the empty string.
                    string[] lines = File.ReadAllLines(path);
                    if (lines.Length >= 3 && !string.IsNullOrEmpty(lines[2]))
                    {
                        string[] installStrValOne = lines[2].Split('=');

                        if (installStrValOne.Length == 2 && !string.IsNullOrEmpty(installStrValOne[1]))
                            strInstallMatrix = installStrValOne[1];
                        else
                            strInstallMatrix = GetDefaultMatrix(strTerminalID, strSerialNo, intThreadId);
                    }
                    else
                    {
                        strInstallMatrix = GetDefaultMatrix(strTerminalID, strSerialNo, intThreadId);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetInstallationMatrixForSerial: " + ex.Message);
            }
            return strInstallMatrix;
        }

        /// <summary>Builds the default matrix value</summary>
        public string GetDefaultMatrix(string strTerminalID, string strSerialNo, int intThreadId)
        {
            string strInstallMatrix = "0222022";
            try
            {
                StringBuilder sbInstallMatrix = new StringBuilder(strInstallMatrix);
                if (AesdkConfig.IS_REGISTERED) sbInstallMatrix[0] = '1'; else sbInstallMatrix[0] = '0';

                // Unlike GetInstallationMatrix, recognition here needs both the serial number and
                // the terminal ID to equal the configured values, with no database lookup. For
                // example, registered and matching gives "1222122".
                if (AesdkConfig.BELTETRA_SERIAL_NUMBER == strSerialNo && AesdkConfig.BELTETRA_TERMINAL_ID == strTerminalID)
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Database details matched");
                    sbInstallMatrix[4] = '1';
                }
                else
                {
                    Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Database details does not match");
                    sbInstallMatrix[4] = '0';
                }
                strInstallMatrix = sbInstallMatrix.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetDefaultMatrixValue: " + ex.Message);
            }
            return strInstallMatrix;
        }

        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Holds the handler thread id as a string; the payload builders fill it from intThreadId.
    /// </summary>
    public class AdditionalInfo
    {
        public string ThreadId { get; set; }
    }
}
