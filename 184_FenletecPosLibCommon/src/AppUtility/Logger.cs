/*
 * Appends timestamped entries to a daily log file, passes each entry to an optional callback, and
 * can delete the log files. ExclusiveLog sends every write through one static lock. It works out
 * the folder once into the shared LOG_PATH, unless Utility.CreateDirectory has already set it. It
 * then picks the file by date and terminal, filters by level and type, formats the text, writes it
 * and invokes actionMethod. Flush works out the same folder without the lock and without storing
 * it, then removes the files in it. Both methods swallow their failures instead of throwing them.
 */
using Fenletec.PosLib.Common.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Fenletec.PosLib.Common.AppUtility
{
    public class Logger
    {
        /// <summary>
        /// Resolved lazily on the first write from FENLETEC_SDK_PATH\Logs\sdk unless already set,
        /// for example by Utility.CreateDirectory.
        /// </summary>
        public static string LOG_PATH;
        /// <summary>
        /// One lock for the whole process, so ExclusiveLog calls from different threads write one
        /// at a time.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Receives the log type and the exact text that was written to the file.
        /// </summary>
        public delegate void LoggerCallback(LogType logType, string message);

        /// <summary>
        /// Null turns forwarding off. When set, it runs on the logging thread while the lock is
        /// held, so a slow callback delays every other writer.
        /// </summary>
        public static Logger.LoggerCallback actionMethod = null;

        /// <summary>
        /// Writes one entry unless logLevel is 0. For n from 1 to 5, level n admits the types whose
        /// LogType value is 1 to n, and level 6 admits every type; for example, level 3 admits
        /// SYSTEM, ERROR and WARNING but not INFO.
        /// </summary>
        public static void ExclusiveLog(string message, LogType logType, int logLevel, string terminalID = null, Exception ex = null)
        {
            if (logLevel == 0)
                return;

            // Taken before the try so that the Exit in finally only runs after a successful Enter.
            Monitor.Enter(_lockObject);
            try
            {
                // Only the first successful write resolves the folder; later calls reuse LOG_PATH.
                // If FENLETEC_SDK_PATH is unset, Directory.CreateDirectory receives null and
                // throws, the catch swallows it, nothing is written, and the next call tries
                // again.
                if (string.IsNullOrEmpty(LOG_PATH))
                {
                    // Destination path
                    string destinationphPath = Environment.GetEnvironmentVariable("FENLETEC_SDK_PATH");

                    // Check if base directory already exists. If not create it
                    if (!Directory.Exists(destinationphPath))
                    {
                        Directory.CreateDirectory(destinationphPath);
                    }

                    string LogPath = Path.Combine(destinationphPath, "Logs");

                    // Check if logs directory already exists. If not create it
                    if (!Directory.Exists(LogPath))
                    {
                        Directory.CreateDirectory(LogPath);
                    }

                    string logPathSdk = Path.Combine(LogPath, "sdk");

                    // Check if sdk directory already exists. If not create it
                    if (!Directory.Exists(logPathSdk))
                    {
                        Directory.CreateDirectory(logPathSdk);
                    }

                    // Check if sdk directory already exists. If not create it
                    if (!Directory.Exists(logPathSdk))
                    {
                        Directory.CreateDirectory(logPathSdk);
                    }

                    // Stored only after every folder exists, so a failure part way through leaves
                    // LOG_PATH empty and a later call retries.
                    LOG_PATH = logPathSdk;
                }

                var fileName = string.Empty;
                // One file per local day and terminal: with terminal ID T1 the name is the
                // yyyy-MM-dd date followed by _pchposlib_T1.log, and with a null or empty ID it is
                // the date followed by _pchposlib.log.
                if (string.IsNullOrEmpty(terminalID))
                {
                    fileName = DateTime.Now.ToString("yyyy-MM-dd") + "_pchposlib.log";
                }
                else
                {
                    fileName = DateTime.Now.ToString("yyyy-MM-dd") + "_pchposlib_" + terminalID + ".log";
                }

                string logFilePath = Path.Combine(LOG_PATH, fileName);
                // The append flag keeps the day's earlier entries. The file is created on its
                // first write and closed again after each entry.
                using (StreamWriter writer = new StreamWriter(logFilePath, true))
                {
                    string logMessage = string.Empty;
                    StringBuilder logData = new StringBuilder();
                    // Level 1 admits only SYSTEM and uses the plain one-line layout, even when an
                    // exception is passed.
                    if (logLevel == 1 && logType == LogType.SYSTEM)
                    {
                        //Write Log with this format (date time [TYPE] ~ Message)
                        //2021-05-11 11:31:12.970 [REQUEST] ~ Successfully Registered Terminal Id: 6d460115b892351918c00ddc7490f0ee
                        //2021-05-11 11:31:42.395 [RESPONSE] ~ Successfully Fetched Tender Type's List
                        logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                        // The type label comes from logType.ToString(). For a value with several
                        // names, such as ERROR, Error and EXCEPTION, .NET does not promise which
                        // name it returns.
                        logMessage = logData.ToString();
                    }
                    else if (logLevel == 2)
                    {
                        // Levels 2 to 5 admit a growing set of types; each level repeats the
                        // previous list and adds one more type.
                        if (logType == LogType.ERROR || logType == LogType.SYSTEM)
                        {
                            //Write Log with this format (date time [TYPE] ~ Message)
                            if (ex != null)
                            {
                                // With an exception, the entry starts with a line break and puts
                                // the timestamp in brackets and the type after the tilde. It then
                                // writes the exception's HelpLink, Message, Source and StackTrace
                                // on separate lines and ends with a blank line. The message
                                // argument itself is not included.
                                logData.AppendFormat("{0} [{1}] ~ {2} HelpLink:   {3}{0}Message:   {4}{0}Source:    {5}{0} StackTrace: {6}{0}{0}", new object[] { Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), ex.HelpLink, ex.Message, ex.Source, ex.StackTrace });
                            }
                            else
                            {
                                // Without an exception, the timestamp, the bracketed type and the
                                // message share one line; hh with tt gives a 12-hour clock with an
                                // AM/PM marker.
                                logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                            }
                            logMessage = logData.ToString();
                        }
                    }
                    else if (logLevel == 3)
                    {
                        if (logType == LogType.SYSTEM || logType == LogType.ERROR || logType == LogType.WARNING)
                        {
                            //Write Log with this format (date time [TYPE] ~ Message)
                            if (ex != null)
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2} HelpLink:   {3}{0}Message:   {4}{0}Source:    {5}{0} StackTrace: {6}{0}{0}", new object[] { Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), ex.HelpLink, ex.Message, ex.Source, ex.StackTrace });
                            }
                            else
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                            }
                            logMessage = logData.ToString();
                        }
                    }
                    else if (logLevel == 4)
                    {
                        if (logType == LogType.SYSTEM || logType == LogType.ERROR || logType == LogType.WARNING || logType == LogType.INFO)
                        {
                            //Write Log with this format (date time [TYPE] ~ Message)
                            if (ex != null)
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2} HelpLink:   {3}{0}Message:   {4}{0}Source:    {5}{0} StackTrace: {6}{0}{0}", new object[] { Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), ex.HelpLink, ex.Message, ex.Source, ex.StackTrace });
                            }
                            else
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                            }
                            logMessage = logData.ToString();
                        }
                    }
                    else if (logLevel == 5)
                    {
                        if (logType == LogType.SYSTEM || logType == LogType.ERROR || logType == LogType.WARNING || logType == LogType.INFO || logType == LogType.REQUEST)
                        {
                            //Write Log with this format (date time [TYPE] ~ Message)
                            if (ex != null)
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2} HelpLink:   {3}{0}Message:   {4}{0}Source:    {5}{0} StackTrace: {6}{0}{0}", new object[] { Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), ex.HelpLink, ex.Message, ex.Source, ex.StackTrace });
                            }
                            else
                            {
                                logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                            }
                            logMessage = logData.ToString();
                        }
                    }
                    else if (logLevel == 6)
                    {
                        //Write Log with this format (date time [TYPE] ~ Message)
                        if (ex != null)
                        {
                            logData.AppendFormat("{0} [{1}] ~ {2} HelpLink:   {3}{0}Message:   {4}{0}Source:    {5}{0} StackTrace: {6}{0}{0}", new object[] { Environment.NewLine, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), ex.HelpLink, ex.Message, ex.Source, ex.StackTrace });
                        }
                        else
                        {
                            logData.AppendFormat("{0} [{1}] ~ {2}", new object[] { DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff tt"), logType.ToString(), message });
                        }
                        logMessage = logData.ToString();
                    }

                    writer.WriteLine(logMessage.ToString());
                    // Runs after the file write and inside the try, so a failed write skips the
                    // callback, and anything the callback throws is swallowed like a write
                    // failure.
                    actionMethod?.Invoke(logType, logMessage.ToString());
                }
            }
            catch (Exception) { }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        /// <summary>
        /// Flush all the Log Files
        /// </summary>
        public static bool Flush()
        {
            try
            {
                // LOG_PATH is read once. When it is empty, the folder is rebuilt from
                // FENLETEC_SDK_PATH; this creates only the Logs folder, not the base or sdk
                // folders, and never stores the result in LOG_PATH.
                string logPath = LOG_PATH;
                if (string.IsNullOrEmpty(logPath))
                {
                    // Destination path
                    string destinationphPath = Environment.GetEnvironmentVariable("FENLETEC_SDK_PATH");

                    // Check if base directory already exists
                    if (Directory.Exists(destinationphPath))
                    {
                        string poslogpath = Path.Combine(destinationphPath, "Logs");

                        // Check if logs directory already exists. If not create it
                        if (!Directory.Exists(poslogpath))
                        {
                            Directory.CreateDirectory(poslogpath);
                        }

                        poslogpath = Path.Combine(poslogpath, "sdk");

                        logPath = poslogpath;
                    }
                }

                // A missing folder counts as already flushed and returns true. This includes an
                // unset FENLETEC_SDK_PATH, which leaves logPath null.
                if (!Directory.Exists(logPath))
                {
                    return true;
                }

                // Deletes every file directly in the folder and leaves subfolders alone. The first
                // file that cannot be deleted, such as one held open, stops the loop and makes
                // Flush return false, with the earlier files already gone. This runs without
                // ExclusiveLog's lock.
                Array.ForEach(Directory.GetFiles(logPath), File.Delete);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
