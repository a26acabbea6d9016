/*
 * Static helpers that build request header values and keep a local SQLite queue of requests.
 * GenerateXPchDigest, GetLogId and GetUserAgent produce header values, and GenerateBarcode wraps
 * the barcode generator in a FenletecResponse. The queue is a pending_request table in a
 * poslocal.db file. CreateDirectory prepares the ConfigPath folders and points Logger.LOG_PATH
 * into them, CreatePendingRequestTable creates the table, PushChecksToQueue purges old rows and
 * inserts a request, and FlushPendingRequest deletes rows by age. Only PushChecksToQueue takes the
 * private static lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.Models;
using System.Linq;
using Fenletec.PosLib.Common.Enums;
using System.IO;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Threading;

namespace Fenletec.PosLib.Common.AppUtility
{
    public static class Utility
    {
        /// <summary>
        /// Held for the whole of PushChecksToQueue, purge included, so pushes in this process open
        /// the database file one at a time.
        /// </summary>
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Case-insensitive: "error".ToEnum&lt;LogType&gt;() gives ERROR, value 2. A numeric string
        /// such as "2" also parses, and an unknown name throws ArgumentException.
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Geenrates a signature by computing hash based on the message and secret key given.
        /// This will be used by the Fenletec API end for authenticating each requests sent.
        /// </summary>
        /// <param name="message">String text message combination of HTTP method, api url, timestamp</param>
        /// <param name="secretKey">String, POS secret key</param>
        /// <returns>Returns a 40 Hexadecimal string (HMACSHA hash)</returns>
        public static string GenerateXPchDigest(string message, string secretKey)
        {
            // ASCIIEncoding turns any non-ASCII character of the key into '?', while the message
            // is hashed as UTF-8, so only the message keeps non-ASCII text unchanged.
            ASCIIEncoding encoding = new ASCIIEncoding();
            Byte[] keyByte = encoding.GetBytes(secretKey);
            Byte[] messageBytes = Encoding.UTF8.GetBytes(message);

            using (HMACSHA1 hmacsha1 = new HMACSHA1(keyByte))
            {
                Byte[] hashmessage = hmacsha1.ComputeHash(messageBytes);
                // BitConverter gives uppercase byte pairs joined by dashes, such as 3F-A0;
                // dropping the dashes and lowering the case gives 3fa0. The 20-byte SHA-1 result
                // therefore becomes 40 lowercase hex characters.
                return BitConverter.ToString(hashmessage).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Geenrates a GUID using C# GUDI class for the future use with the request header as (X-Pch-lid)
        /// </summary>
        /// <returns>string</returns>
        public static string GetLogId()
        {
            // Each call returns a new random GUID in the 36-character hyphenated form.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Get the User-Agent header with POS Type and poslib Version and System Version for routing the request in Fenletec end.
        /// User-Agent example for different pos system as sample, xpient/1.0.4;xpient/3.1.20.0;pchposlib/2.0.0.0;CentOS 8.3;.NET Core CLR 5.0.3,lkey:pchtest1
        /// </summary>
        /// <param name="config">Configuration holding the POS system type and version</param>
        /// <returns>string</returns>
        public static string GetUserAgent(FenletecConfiguration config)
        {
            string operatingSystem = GetOSFriendlyName();
            var clrVersion = System.Environment.Version;
            var poslibVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            string[] parsedPosLibVersion = poslibVersion.Split('.');
            poslibVersion = parsedPosLibVersion[0] + "." + parsedPosLibVersion[1] + "." + parsedPosLibVersion[2];

            string integrationNameVersion = "";
            if (!string.IsNullOrEmpty(config.POSType))
            {
                integrationNameVersion += ";" + config.POSType;
            }
            if (!string.IsNullOrEmpty(config.POSVersion))
            {
                integrationNameVersion += "/" + config.POSVersion;
            }
            if (!string.IsNullOrEmpty(config.AppVersion))
            {
                integrationNameVersion += ";" + config.AppVersion;
            }
            integrationNameVersion += ";";

            /* 
             * User-Agent example for different pos system as sample
             * [xpient/1.0.4;xpient/3.1.20.0;pchposlib/2.0.0.0;CentOS 8.3;.NET Core CLR 5.0.3,lkey:pchtest1]
             * [simphony/1.0.4;simphony/3.0.0.0;pchposlib/2.0.0.0;Windows 10 Pro;.NET Core CLR 5.0.3,lkey:pchtest1]
             **/

            StringBuilder userAgent = new StringBuilder();
            userAgent.AppendFormat("pchposlib/{0};{3}{1};{2};lkey:{4} ",
                                   poslibVersion, clrVersion, operatingSystem, integrationNameVersion, config.LocationKey);

            return userAgent.ToString();
        }


        /// <summary>
        /// Fetches the operating system.
        /// </summary>
        /// <returns>string</returns>
        public static string GetOSFriendlyName()
        {
            string result = string.Empty;
            // Reads the Caption of the first Win32_OperatingSystem object from WMI, then stops the
            // loop.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
            try
            {
                foreach (ManagementObject os in searcher.Get())
                {
                    result = os["Caption"].ToString();
                    break;
                }
            }
            catch (NotImplementedException)
            {
                // No WMI outside Windows (Mono): the runtime's platform name stands in.
                return Environment.OSVersion.VersionString;
            }
            // Keeps only the second and third space-separated words, so a four-word caption ending
            // in Windows 10 Pro yields Windows 10. A caption of fewer than three words, or no WMI
            // result at all, makes this indexing throw to the caller. The fallback above returns
            // before this step.
            string[] osVersion = result.Split(' ');
            result = osVersion[1] + " " + osVersion[2];
            return result;
        }

        /// <summary>
        /// Any exception from the generator is logged by message only, with ex passed as null so no
        /// stack trace appears, and not at all at the default logLevel 0. It is then returned as an
        /// EXCEPTION status with fixed all-nines FenletecKey and Barcode, so Status is what tells
        /// failure from success.
        /// </summary>
        public static FenletecResponse<BarcodeResponse> GenerateBarcode(BarcodeConfig config, string terminalID = null, int logLevel = 0)
        {
            try
            {
                GenerateBarcode generateBarcode = new GenerateBarcode(config);
                var barcodeResponse = generateBarcode.GetBarcode();
                return new FenletecResponse<BarcodeResponse>()
                {
                    Data = barcodeResponse,
                    Message = "Barcode Generated",
                    Status = ResponseStatus.CREATED
                };
            }
            catch (Exception ex)
            {
                Logger.ExclusiveLog(message: "Exception Occured: " + ex.Message, LogType.ERROR, logLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: null);
                return new FenletecResponse<BarcodeResponse>()
                {
                    Data = new BarcodeResponse() { FenletecKey = "999999999999", Barcode = "9999999999999" },
                    Message = "Barcode Generation Failure",
                    Status = ResponseStatus.EXCEPTION
                };
            }
        }

        /// <summary>
        /// Push Checks to Pending Table
        /// </summary>
        public static void PushChecksToQueue(string receiptDetails, string method, int timeout, string userAgent, NameValueCollection headers, string apiUrl, string destFile, string terminalID = null, int logLevel = 0)
        {
            // Held until the finally below, across both the purge and the insert.
            Monitor.Enter(_lockObject);

            // Purges rows older than 90 days from the queue database in destFile before adding a
            // new one; it runs outside the try, before any logging path is set.
            FlushPendingRequest("90", logLevel: logLevel, dbPath: destFile + "\\poslocal.db");

            try
            {
                string dbPath;
                string strUserHeaders = "";
                JObject oJsonObject = new JObject();
                // receiptDetails must be a JSON object. Any other text throws, is logged, and
                // nothing is queued.
                oJsonObject = JObject.Parse(receiptDetails);
                // This path under FENLETEC_SDK_PATH is only the source for the move below. An
                // unset variable leaves just Data\poslocal.db, relative to the working directory.
                dbPath = Path.Combine(Environment.GetEnvironmentVariable("FENLETEC_SDK_PATH") ?? "", "Data\\poslocal.db");

                // Both passes serialize the headers, but only the last, with
                // handleMultipleValuesPerKey true, is kept: a header with values a and b is stored
                // as a JSON array, and a single value as a plain string. Null headers throw here,
                // and the push is logged and dropped.
                foreach (bool multiple in new bool[] { false, true })
                {
                    strUserHeaders = JsonConvert.SerializeObject(NvcToDictionary(headers, multiple));
                }

                // A missing transaction_no or fenletec_key reads as an empty string, which still
                // meets the table's NOT NULL rule.
                string ticketNumber = Convert.ToString(oJsonObject["transaction_no"]);
                string fenletecKey = Convert.ToString(oJsonObject["fenletec_key"]);
                string checkAddedDate;

                if (!Directory.Exists(destFile))
                {
                    Directory.CreateDirectory(destFile);
                }
                // When destFile has no poslocal.db yet, the SDK copy is moved there, not copied,
                // so its old path no longer holds it. If that source is also missing, File.Move
                // throws and nothing is queued.
                if (!File.Exists(destFile + "\\poslocal.db"))
                {
                    File.Move(dbPath, destFile + "\\poslocal.db");
                }

                using (SQLiteConnection sqlConnection = new SQLiteConnection("data source=" + destFile + "\\poslocal.db"))
                {
                    using (SQLiteCommand sqlCommand = new SQLiteCommand(sqlConnection))
                    {
                        // created_at is the local date as yyyy/MM/dd. In a .NET format string '/'
                        // is the current culture's date separator, and FlushPendingRequest
                        // compares this text after turning slashes into dashes.
                        checkAddedDate = DateTime.Now.ToString("yyyy/MM/dd");
                        sqlConnection.Open();

                        // For URLs containing checkins, rows with the same fenletec_key and
                        // api_url are deleted before the new one is inserted, so one check-in per
                        // key and URL stays queued.
                        if (apiUrl.Contains("checkins"))
                        {
                            SQLiteCommand selectCommand = new SQLiteCommand("SELECT fenletec_key FROM pending_request WHERE fenletec_key=@fenletec_key AND api_url=@api_url", sqlConnection);
                            selectCommand.Parameters.AddWithValue("@fenletec_key", fenletecKey);
                            selectCommand.Parameters.AddWithValue("@api_url", apiUrl);
                            object deleteCheckin = selectCommand.ExecuteScalar();

                            if (Convert.ToString(deleteCheckin) != null)
                            {
                                SQLiteCommand deleteCommand = new SQLiteCommand("DELETE FROM pending_request WHERE fenletec_key=@fenletec_key AND api_url=@api_url", sqlConnection);
                                deleteCommand.Parameters.AddWithValue("@fenletec_key", fenletecKey);
                                deleteCommand.Parameters.AddWithValue("@api_url", apiUrl);
                                deleteCommand.ExecuteNonQuery();
                                sqlCommand.CommandText = "INSERT INTO pending_request (transaction_no,fenletec_key,receipt_details,method,timeout,user_agent,headers,api_url,created_at) values (@transaction_no,@fenletec_key,@receipt_details,@method,@timeout,@user_agent,@headers,@api_url,@created_at);";
                                sqlCommand.Parameters.AddWithValue("@transaction_no", ticketNumber);
                                sqlCommand.Parameters.AddWithValue("@fenletec_key", fenletecKey);
                                sqlCommand.Parameters.AddWithValue("@receipt_details", receiptDetails);
                                sqlCommand.Parameters.AddWithValue("@method", method);
                                // timeout is bound as text; the column's INTEGER affinity lets
                                // SQLite store it as a number.
                                sqlCommand.Parameters.AddWithValue("@timeout", timeout.ToString());
                                sqlCommand.Parameters.AddWithValue("@user_agent", userAgent);
                                sqlCommand.Parameters.AddWithValue("@headers", strUserHeaders);
                                sqlCommand.Parameters.AddWithValue("@api_url", apiUrl);
                                sqlCommand.Parameters.AddWithValue("@created_at", checkAddedDate);
                                sqlCommand.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Every other URL is simply appended, so pushing the same request
                            // twice queues two rows.
                            sqlCommand.CommandText = "INSERT INTO pending_request (transaction_no,fenletec_key,receipt_details,method,timeout,user_agent,headers,api_url,created_at) values (@transaction_no,@fenletec_key,@receipt_details,@method,@timeout,@user_agent,@headers,@api_url,@created_at);";
                            sqlCommand.Parameters.AddWithValue("@transaction_no", ticketNumber);
                            sqlCommand.Parameters.AddWithValue("@fenletec_key", fenletecKey);
                            sqlCommand.Parameters.AddWithValue("@receipt_details", receiptDetails);
                            sqlCommand.Parameters.AddWithValue("@method", method);
                            sqlCommand.Parameters.AddWithValue("@timeout", timeout.ToString());
                            sqlCommand.Parameters.AddWithValue("@user_agent", userAgent);
                            sqlCommand.Parameters.AddWithValue("@headers", strUserHeaders);
                            sqlCommand.Parameters.AddWithValue("@api_url", apiUrl);
                            sqlCommand.Parameters.AddWithValue("@created_at", checkAddedDate);
                            sqlCommand.ExecuteNonQuery();
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the caller gets no sign that the request was
                // not queued.
                Logger.ExclusiveLog(message: "Exception: " + ex.Message, LogType.ERROR, logLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: ex);
                return;
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        /// <summary>
        /// Create Pending Request Table
        /// </summary>
        public static void CreatePendingRequestTable(FenletecConfiguration configuration, string terminalID = null)
        {
            // Only the database file is created here, not its folder, so ConfigPath\Data from
            // CreateDirectory must already exist.
            string dbPath = GetDbPath(configuration);
            try
            {
                if (!File.Exists(dbPath))
                {
                    SQLiteConnection.CreateFile(dbPath);
                }

                using (SQLiteConnection conn = new SQLiteConnection("data source=" + dbPath))
                {
                    conn.Open();
                    // IsTableExists returns false both when the table is missing (the query
                    // throws, and that error is logged at levels that admit ERROR) and when it is
                    // empty. CREATE TABLE IF NOT EXISTS turns the empty case into a no-op.
                    if (!IsTableExists("SELECT *FROM pending_request", conn, configuration.LogLevel))
                    {
                        // id is the only generated column; PushChecksToQueue fills every other
                        // column.
                        string sqlPendingRequestTable = @"CREATE TABLE IF NOT EXISTS pending_request(id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                                      transaction_no TEXT NOT NULL,
	                                  fenletec_key TEXT NOT NULL,
	                                  receipt_details TEXT,
	                                  method TEXT,
	                                  timeout INTEGER,
	                                  user_agent TEXT,
	                                  headers TEXT,
	                                  api_url TEXT,
	                                  created_at TEXT)";
                        using (SQLiteCommand sqLite = new SQLiteCommand(conn))
                        {
                            sqLite.CommandText = sqlPendingRequestTable;
                            sqLite.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ExclusiveLog(message: "Exception: " + ex.Message, LogType.ERROR, configuration.LogLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: ex);
            }
        }

        /// <summary>
        /// Check whether table exist or not
        /// </summary>
        /// <returns></returns>
        public static bool IsTableExists(string sqlQuery, SQLiteConnection sQLite, int logLevel, string terminalID = null)
        {
            // Reads the first column of the first row. Null or DBNull gives false; otherwise the
            // value is converted to bool, so an id of 1 gives true and 0 gives false. Any
            // exception, a missing table included, is logged and gives false.
            bool result = false;
            try
            {
                var count = new SQLiteCommand(sqlQuery, sQLite).ExecuteScalar();
                result = count != null && count != DBNull.Value && Convert.ToBoolean(count);
            }
            catch(Exception ex)
            {
                Logger.ExclusiveLog(message: "Exception: " + ex.Message, LogType.ERROR, logLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Flush Checks older than number of days in request
        /// </summary>
        public static bool FlushPendingRequest(string daysToKeepRecords, string terminalID = null, int logLevel = 0, string dbPath = null)
        {
            // Returns true only when at least one row was deleted, so false means either that
            // nothing was old enough or that an error occurred, which is logged.
            bool result = false;
            try
            {
                // With dbPath null, GetDbPath() is called without a configuration and returns an
                // empty string.
                using (SQLiteConnection sqlConnection = new SQLiteConnection("Data Source=" + (dbPath ?? GetDbPath())))
                {
                    using (SQLiteCommand sqlCommand = new SQLiteCommand(sqlConnection))
                    {
                        sqlConnection.Open();
                        // created_at uses slashes while date() gives dashes, so the stored date is
                        // given dashes before it is compared with the cutoff.
                        sqlCommand.CommandText = "DELETE FROM pending_request WHERE replace(created_at, '/', '-') <= date('now', @days_modifier)";
                        // "90" gives the modifier -90 day, so rows dated on or before the UTC date
                        // 90 days ago are removed. Zero-padded, year-first text compares correctly
                        // as a string. A non-numeric value makes date() return NULL, and nothing
                        // is deleted.
                        sqlCommand.Parameters.AddWithValue("@days_modifier", "-" + daysToKeepRecords + " day");
                        result = sqlCommand.ExecuteNonQuery() > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ExclusiveLog(message: "Exception: " + ex.Message, LogType.ERROR, logLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""), ex: ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Create Directory if not created
        /// </summary>
        public static void CreateDirectory(FenletecConfiguration configuration, string terminalID = null)
        {
            // Does nothing when ConfigPath is empty; a null configuration throws, since nothing
            // here catches it.
            if (!string.IsNullOrEmpty(configuration.ConfigPath))
            {
                // Destination path
                string destinationphPath = configuration.ConfigPath;

                // Check if base directory already exists. If not create it
                if (!Directory.Exists(destinationphPath))
                {
                    Directory.CreateDirectory(destinationphPath);
                }

                string dataphPath = Path.Combine(destinationphPath, "Data");

                string poslogpath = Path.Combine(destinationphPath, "Logs");
                // Check if logs directory already exists. If not create it
                if (!Directory.Exists(poslogpath))
                {
                    Directory.CreateDirectory(poslogpath);
                }

                poslogpath = Path.Combine(poslogpath, "sdk");
                // Check if sdk directory already exists. If not create it
                if (!Directory.Exists(poslogpath))
                {
                    Directory.CreateDirectory(poslogpath);
                }
                // From here on Logger writes under ConfigPath, replacing any path it resolved
                // earlier from FENLETEC_SDK_PATH.
                Logger.LOG_PATH = poslogpath;

                // Check if data directory already exists. If not create it
                if (!Directory.Exists(dataphPath))
                {
                    Directory.CreateDirectory(dataphPath);
                }
            }
        }

        /// <summary>
        /// Convert NameValueCollection to Dictionary
        /// </summary>
        public static Dictionary<string, object> NvcToDictionary(NameValueCollection nvc, Boolean handleMultipleValuesPerKey)
        {
            // Without handleMultipleValuesPerKey, nvc[key] joins values with commas, so a and b
            // become a,b. With it, a single value stays a string and several become a string
            // array. A null nvc throws.
            var result = new Dictionary<string, object>();
            foreach (string key in nvc.Keys)
            {
                if (handleMultipleValuesPerKey)
                {
                    string[] values = nvc.GetValues(key);
                    if (values.Length == 1)
                    {
                        result.Add(key, values[0]);
                    }
                    else
                    {
                        result.Add(key, values);
                    }
                }
                else
                {
                    result.Add(key, nvc[key]);
                }
            }
            return result;
        }

        /// <summary>
        /// Fetch DB path from Env Variables
        /// </summary>
        public static string GetDbPath(FenletecConfiguration configuration = null, string terminalID = null)
        {
            // Returns ConfigPath\Data\poslocal.db. It returns an empty string when ConfigPath is
            // empty (after logging) or when configuration is null (the NullReferenceException is
            // caught); terminalID only picks the log file.
            string dbPath = "";
            try { 
                if (!string.IsNullOrEmpty(configuration.ConfigPath))
                {
                    dbPath = Path.Combine(configuration.ConfigPath, "Data\\poslocal.db");
                }
                else
                {
                    Logger.ExclusiveLog(message: "Error: Library ConfigPath / Environment variable is not set.", LogType.ERROR, configuration.LogLevel, terminalID: (!string.IsNullOrEmpty(terminalID) ? terminalID : ""));
                }
            }
            catch
            {
                return dbPath;
            }
            return dbPath;
        }
    }
}
