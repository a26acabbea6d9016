/*
 * Sends batch-redemption, void and basket-unlock requests, either through a TCP relay or straight
 * over HTTP, and keeps a small SQLite table of key/value transaction records. Each of the three
 * request methods first checks _enableTCP. If it is set, the method packs its own name, its first
 * parameter's type name and the serialized request into a JObject and hands it to SendTCPRequest.
 * Otherwise it sends an HTTP call through ServiceCaller with an Authorization header built from
 * the location and business keys, then maps the HTTP status name onto ResponseStatus.
 * StoreTransactionData creates the table on demand and inserts rows under a static lock,
 * GetTransactionData reads them back by category, and FlushTransactionRequest deletes rows by age.
 */
using Newtonsoft.Json.Linq;
using Fenletec.PosLib.Common.AppUtility;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Net;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.IO;

namespace Fenletec.PosLib
{
    public partial class FenletecPosClient 
    {
        #region Variables

        /// <summary>
        /// Static, so one lock is shared by every client instance in the process. Only
        /// StoreTransactionData takes it, so concurrent inserts are serialized, while reads and
        /// deletes run without it.
        /// </summary>
        private static readonly object _lockObject = new object();
        #endregion

        #region Log Callback

        /// <summary>
        /// The signature (LogType, string) is the same as the one Loggly takes.
        /// </summary>
        public delegate void LoggerCallback(LogType logType, string message);

        #endregion

        #region Methods

        /// <summary>
        /// On the HTTP path this POSTs the serialized request to BATCH_REDEMPTIONS_API_URL. Only a
        /// 200 reply yields parsed Data; every other outcome returns Data null with a Status that
        /// explains why.
        /// </summary>
        public FenletecResponse<ProcessBatchRedemptionsResponse> ProcessBatchRedemptions(ProcessBatchRedemptionsRequest requestModel)
        {
            if (_enableTCP)
            {
                // The method name is read by reflection, so renaming this method changes the
                // "method" value sent over TCP.
                var currentMethod = MethodBase.GetCurrentMethod();
                // Index 0 is requestModel, so className carries "ProcessBatchRedemptionsRequest",
                // the name of the request type.
                var type = currentMethod.GetParameters()[0].ParameterType;
                var jObject = new JObject();
                jObject.Add("method", currentMethod.Name);
                jObject.Add("className", type.Name);
                // Serializing and re-parsing applies the model's Json attributes and embeds the
                // request as a nested JSON object under "data".
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<ProcessBatchRedemptionsResponse>(jObject);
            }
            // One log id is used for every log line of this call and is also passed to
            // ServiceCaller, so all entries for a single request share the same bracketed prefix.
            string guid = Utility.GetLogId();
            // A null or empty _terminalID is logged as "". The same pattern is used for every log
            // call in this file.
            Logger.ExclusiveLog("[" + guid + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            // IsParamsSet checks only _locationKey. An empty _businessKey still lets the call go
            // out, with an empty btoken value.
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headers = new NameValueCollection();
                    // With a location key "L1" and a business key "B1", the header value becomes
                    // "Token token=L1,btoken=B1".
                    headers.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    // JObject.FromObject honours the same JsonProperty names as the TCP path.
                    // ToString() produces indented JSON text as the body.
                    string postData = JObject.FromObject(requestModel).ToString();
                    var response = ServiceCaller.PostRequest(Constants.BATCH_REDEMPTIONS_API_URL, headers, postData, guid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + guid + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + response.HttpStatusCode.ToString(), LogType.INFO, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    // Only exactly 200 counts as success. Other 2xx codes such as 201 take the
                    // else branch and return null Data.
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    { 
                        // With NullValueHandling.Ignore, JSON nulls in the body are skipped, so
                        // those properties keep whatever value the response type gives them by
                        // default.
                        var credResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ProcessBatchRedemptionsResponse>(response.Message, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        // The status name, for example "OK", is passed to ToEnum to get the
                        // ResponseStatus. Message carries the raw response body even on success.
                        return new FenletecResponse<ProcessBatchRedemptionsResponse> { Data = credResponse, Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(), Message = response.Message };
                    }
                    else
                    {
                        return new FenletecResponse<ProcessBatchRedemptionsResponse> { Data = null, Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(), Message = response.Message };
                    }
                }
                catch (WebException ex)
                {
                    // A WebException is caught before the general handler, so network-level
                    // failures keep their own status.
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // ex.Status is a WebExceptionStatus, so a name such as "Timeout" or
                    // "ConnectFailure" is what ToEnum receives. Data is left at its default, null.
                    return new FenletecResponse<ProcessBatchRedemptionsResponse>() { Message = ex.Message, Status = ex.Status.ToString().ToEnum<ResponseStatus>() };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // The caller gets only the fixed text "Exception."; the exception details go
                    // to the log written just above.
                    return new FenletecResponse<ProcessBatchRedemptionsResponse> { Data = null, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                // No network call is made when the location key is missing.
                Logger.ExclusiveLog("[" + guid + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<ProcessBatchRedemptionsResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.INVALID_PARAMETER };
            }
        }
        /// <summary>
        /// On the HTTP path this sends a DELETE to BATCH_REDEMPTIONS_API_URL + "/" + redemptionRef,
        /// with the serialized request as the body. For example, ref "R42" targets ".../R42". Data
        /// reports success as true or false.
        /// </summary>
        public FenletecResponse<bool> VoidBatchRedemptions(VoidBatchRedemptionRequest requestModel, string redemptionRef)
        {
            if (_enableTCP)
            {
                var currentMethod = MethodBase.GetCurrentMethod();
                var type = currentMethod.GetParameters()[0].ParameterType;
                var jObject = new JObject();
                jObject.Add("method", currentMethod.Name);
                jObject.Add("className", type.Name);
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<bool>(jObject);
            }
            string guid = Utility.GetLogId();
            Logger.ExclusiveLog("[" + guid + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headers = new NameValueCollection();
                    headers.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    string postData = JObject.FromObject(requestModel).ToString();
                    // redemptionRef is appended as-is, with no encoding, so any characters in it
                    // end up in the path unchanged.
                    var response = ServiceCaller.DeleteRequest(Constants.BATCH_REDEMPTIONS_API_URL + "/" + redemptionRef, headers, postData, guid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + guid + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + response.HttpStatusCode.ToString(), LogType.INFO, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // The body is parsed as DiscountBasketResponse. If that parse throws, the
                        // general catch turns even a 200 reply into EXCEPTION with Data false.
                        var DiscountResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<DiscountBasketResponse>(response.Message);
                        // Data is true only when the status is exactly 200.
                        return new FenletecResponse<bool> { Data = true, Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(), Message = response.Message };
                    }
                    else
                    {
                        return new FenletecResponse<bool> { Data = false, Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(), Message = response.Message };
                    }
                }
                catch (WebException ex)
                {
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Data is not set here, so it keeps the bool default, false.
                    return new FenletecResponse<bool>() { Message = ex.Message, Status = ex.Status.ToString().ToEnum<ResponseStatus>() };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<bool> { Data = false, Message = "Exception.", Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + guid + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<bool> { Data = false, Message = "Parameters not set.", Status = ResponseStatus.INVALID_PARAMETER };
            }

        }
        /// <summary>
        /// On the HTTP path this sends a PUT to DISCOUNT_UNLOCK_BASKET and wraps the reply in an
        /// UnlockBasketResponse.
        /// </summary>
        public FenletecResponse<UnlockBasketResponse> UnlockBasket(UnlockBasketRequest requestModel)
        {
            if (_enableTCP)
            {
                var currentMethod = MethodBase.GetCurrentMethod();
                var type = currentMethod.GetParameters()[0].ParameterType;
                var jObject = new JObject();
                jObject.Add("method", currentMethod.Name);
                jObject.Add("className", type.Name);
                jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(requestModel)));
                return SendTCPRequest<UnlockBasketResponse>(jObject);
            }
            string guid = Utility.GetLogId();
            Logger.ExclusiveLog("[" + guid + "] Method : " + MethodBase.GetCurrentMethod().Name, LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
            if (IsParamsSet())
            {
                try
                {
                    NameValueCollection headers = new NameValueCollection();
                    headers.Add("Authorization", string.Format("Token token={0},btoken={1}", _locationKey, _businessKey));
                    string postData = JObject.FromObject(requestModel).ToString();
                    var response = ServiceCaller.PutRequest(Constants.DISCOUNT_UNLOCK_BASKET, headers, postData, guid, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    Logger.ExclusiveLog("[" + guid + "] " + MethodBase.GetCurrentMethod().Name + " Received API Call Response. Status: " + response.HttpStatusCode.ToString(), LogType.INFO, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        // A 200 body must be a JSON array of strings. For example, ["A1","B2"]
                        // becomes a Success list with two entries; a body of any other shape
                        // throws and lands in the general catch.
                        var unlockBasketResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(response.Message);
                        return new FenletecResponse<UnlockBasketResponse>
                        {
                            Data = new UnlockBasketResponse()
                            {
                                Success = unlockBasketResponse
                            },
                            Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(),
                            Message = response.Message
                        };
                    }
                    else
                    {
                        return new FenletecResponse<UnlockBasketResponse> { Data = null, Status = response.HttpStatusCode.ToString().ToEnum<ResponseStatus>(), Message = response.Message };
                    }
                }
                catch (WebException ex)
                {
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    return new FenletecResponse<UnlockBasketResponse>() { Message = ex.Message, Status = ex.Status.ToString().ToEnum<ResponseStatus>() };
                }
                catch (Exception ex)
                {
                    Logger.ExclusiveLog("["+guid + "] Exception occured.", LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", ex);
                    // Unlike the other two request methods, this one appends ex.Message to the
                    // "Exception." text returned to the caller.
                    return new FenletecResponse<UnlockBasketResponse> { Data = null, Message = "Exception. " + ex.Message, Status = ResponseStatus.EXCEPTION };
                }
            }
            else
            {
                Logger.ExclusiveLog("[" + guid + "] Parameters not set.", LogType.DEBUG, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
                return new FenletecResponse<UnlockBasketResponse> { Data = null, Message = "Parameters not set.", Status = ResponseStatus.INVALID_PARAMETER };
            }
        }
        /// <summary>
        /// Always goes through TCPClient over _tcp, whatever _enableTCP is set to, and returns that
        /// call's string result unchanged.
        /// </summary>
        public string SendTerminalLogs(string filePath)
        {
            return TCPClient.SendTerminalLogs(filePath, _tcp, !string.IsNullOrEmpty(_terminalID) ? _terminalID : "");
        }
        /// <summary>
        /// Returns whatever Logger.Flush reports.
        /// </summary>
        public bool FlushLogs()
        {
            return Logger.Flush();
        }
        /// <summary>
        /// This always goes over TCP, whatever _enableTCP is set to. Unlike the other TCP calls it
        /// sends no className, and its data is the whole _fenletecConfig.
        /// </summary>
        public FenletecResponse<string> SetQueueServiceConfig()
        {
            var currentMethod = MethodBase.GetCurrentMethod();
            var jObject = new JObject();
            jObject.Add("method", currentMethod.Name);
            jObject.Add("data", JObject.Parse(JsonConvert.SerializeObject(_fenletecConfig)));
            return SendTCPRequest<string>(jObject);
        }
        /// <summary>
        /// The only required parameter is the location key. A null or empty key makes every HTTP
        /// request method return INVALID_PARAMETER.
        /// </summary>
        private bool IsParamsSet()
        {
            if (string.IsNullOrEmpty(_locationKey))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get name value pair collection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestModel"></param>
        /// <returns></returns>
        public List<System.Collections.Generic.KeyValuePair<string, string>> GetNameValueCollection<T>(T requestModel)
        {
            // Flattens the public properties that carry a JsonPropertyAttribute into (JSON name,
            // string value) pairs; properties without that attribute are skipped. Pairs follow the
            // order returned by GetProperties, which .NET does not guarantee to be declaration
            // order.
            var nc = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            foreach (var prop in requestModel.GetType().GetProperties())
            {
                foreach (JsonPropertyAttribute a in prop.GetCustomAttributes(typeof(JsonPropertyAttribute), false))
                {
                    var name = a.PropertyName;
                    var Value = prop.GetValue(requestModel, null);
                    // A null value is dropped only when its attribute says Ignore. Otherwise
                    // Convert.ToString turns null into an empty string, and the pair is still
                    // added.
                    if (a.NullValueHandling == NullValueHandling.Ignore && Value == null)//donot add if value is null and NullValueHandling=Ignore
                    {
                        continue;
                    }

                    // The menu_items property is expanded into eight pairs per item, each key
                    // prefixed "menu_items[]". For example, two items give sixteen pairs: all
                    // eight for the first item, then all eight for the second. The cast requires
                    // the value to be a List<MenuItem>.
                    if (name == "menu_items")
                    {
                        foreach (var MenuItem in (List<MenuItem>)Value)
                        {
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]item_name", MenuItem.ItemName));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]item_qty", System.Convert.ToString(MenuItem.ItemQty)));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]serial_number", MenuItem.SerialNumber));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]item_amount", System.Convert.ToString(MenuItem.ItemAmount)));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]menu_item_id", MenuItem.MenuItemId));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]menu_family", MenuItem.MenuFamily));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]menu_item_type", MenuItem.MenuItemType));
                            nc.Add(new System.Collections.Generic.KeyValuePair<string, string>("menu_items[]menu_major_group", MenuItem.MenuMajorGroup));
                        }
                    }
                    else
                    {
                        // Every other property becomes one pair whose value is the result of
                        // Convert.ToString.
                        nc.Add(new System.Collections.Generic.KeyValuePair<string, string>(name, System.Convert.ToString(Value)));
                    }
                }
            }
            return nc;
        }

        /// <summary>
        /// To get transaction data
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public List<TransactionData> GetTransactionData(string category)
        {
            // Any failure is logged and leaves this list empty, or partly filled if the failure
            // happens mid-loop. Callers therefore cannot tell "no rows" from "error", such as a
            // missing database or table.
            List<TransactionData> transactionRequests = new List<TransactionData>();
            try
            {
                DataTable dTable = new DataTable();
                SQLiteDataAdapter data_adapter = new SQLiteDataAdapter();

                string sql_query = "SELECT *FROM transaction_data WHERE category=@category";
                string dbPath = Utility.GetDbPath();
                using (var sqlConnection = new SQLiteConnection("data source=" + dbPath))
                {
                    using (SQLiteCommand sqlCommand = new SQLiteCommand(sql_query, sqlConnection))
                    {
                        // A null category is bound as "", so it matches rows that were stored with
                        // a null category; StoreTransactionData also stores null as "".
                        sqlCommand.Parameters.AddWithValue("@category", category ?? "");
                        sqlConnection.Open();
                        data_adapter.SelectCommand = sqlCommand;
                        data_adapter.SelectCommand.ExecuteNonQuery();
                        // The adapter reads every matching row into dTable in one pass before the
                        // mapping loop runs.
                        data_adapter.Fill(dTable);

                        foreach (DataRow dRow in dTable.Rows)
                        {
                            // Convert.ToString returns "" for DBNull, so any NULL column becomes
                            // an empty string rather than null.
                            TransactionData transactionRequest = new TransactionData()
                            {
                                Id = Convert.ToString(dRow["id"]),
                                Key = Convert.ToString(dRow["key"]),
                                Value = Convert.ToString(dRow["value"]),
                                Category = Convert.ToString(dRow["category"]),
                                CreatedAt = Convert.ToString(dRow["created_at"])
                            };
                            transactionRequests.Add(transactionRequest);
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                Logger.ExclusiveLog("Exception: " + exx.Message, LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exx);
            }
            return transactionRequests;
        }
        /// <summary>
        /// To flush transaction request
        /// </summary>
        /// <param name="daysToKeepRecords"></param>
        /// <returns></returns>
        public bool FlushTransactionRequest(int daysToKeepRecords)
        {
            // Deletes rows older than the cutoff. Returns true only if at least one row was
            // removed, so false means either nothing was old enough or an error occurred.
            var result = false; ;
            try
            {
                string dbPath = Utility.GetDbPath();
                using (var sqlConnection = new SQLiteConnection("Data Source=" + dbPath))
                {
                    using (var sqlCommand = new SQLiteCommand(sqlConnection))
                    {
                        sqlConnection.Open();
                        // created_at is stored as yyyy/MM/dd. replace() turns it into yyyy-MM-dd,
                        // so the text comparison lines up with the output of date(). With 7, rows
                        // dated on or before the day seven days back are deleted.
                        // daysToKeepRecords is an int, so only a number can be formatted into the
                        // SQL.
                        sqlCommand.CommandText = string.Format("DELETE FROM transaction_data WHERE replace(created_at, '/', '-') <= date('now', '-{0} day')", daysToKeepRecords);
                        result = sqlCommand.ExecuteNonQuery() > 0;
                    }                    
                }
            }
            catch (Exception exx)
            {
                Logger.ExclusiveLog("Exception: " + exx.Message, LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exx);
                return result;
            }
            return result;
        }
        /// <summary>
        /// To store transaction data
        /// </summary>
        /// <returns></returns>
        public bool StoreTransactionData(string key, string value, string category)
        {
            // Opens the database, creates the table if the check reports it missing, then inserts
            // one row stamped with the current local date.
            var result = false;
            string dbPath = Utility.GetDbPath();
            // The lock is taken before the try, and the finally releases it on every path,
            // including the early return from the catch.
            System.Threading.Monitor.Enter(_lockObject);
            try
            {
                using (var sqlConnection = new SQLiteConnection("data source=" + dbPath))
                {
                    sqlConnection.Open();
                    // The check runs a SELECT against transaction_data on the connection that is
                    // already open.
                    if (!Utility.IsTableExists("SELECT *FROM transaction_data", sqlConnection, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : ""))
                    {
                        string createTableSql = @"CREATE TABLE IF NOT EXISTS transaction_data(id INTEGER PRIMARY KEY AUTOINCREMENT,
                                                    key TEXT,
                                                    value TEXT,
                                                    category TEXT,
                                                    created_at TEXT)";
                        if (!File.Exists(dbPath))
                        {
                            SQLiteConnection.CreateFile(dbPath);
                        }
                        using (var sqlCommand = new SQLiteCommand(sqlConnection))
                        {
                            sqlCommand.CommandText = createTableSql;
                            // This result is overwritten by the insert below, so only the insert
                            // decides the return value.
                            result = sqlCommand.ExecuteNonQuery() > 0;
                        }
                    }

                    using (var sqlCommand = new SQLiteCommand(sqlConnection))
                    {
                        // Only the day is recorded, with no time. FlushTransactionRequest relies
                        // on this slash-separated layout when it compares dates.
                        string date = DateTime.Now.ToString("yyyy/MM/dd");
                        sqlCommand.CommandText = "INSERT INTO transaction_data (key,value,category,created_at) values (@key,@value,@category,@createdAt);";
                        // Null arguments are stored as empty strings rather than NULL, so the
                        // category lookup in GetTransactionData with a null category finds them
                        // again.
                        sqlCommand.Parameters.AddWithValue("@key", key ?? "");
                        sqlCommand.Parameters.AddWithValue("@value", value ?? "");
                        sqlCommand.Parameters.AddWithValue("@category", category ?? "");
                        sqlCommand.Parameters.AddWithValue("@createdAt", date);
                        // A successful insert affects one row, so this yields true; any exception
                        // returns false through the catch.
                        result = sqlCommand.ExecuteNonQuery() > 0;
                    }
                }
            }
            catch (Exception exx)
            {
                Logger.ExclusiveLog("Exception: " + exx.Message, LogType.EXCEPTION, ServiceCaller.LogLevel,!string.IsNullOrEmpty(_terminalID) ? _terminalID : "", exx);
                return result;
            }
            finally
            {
                System.Threading.Monitor.Exit(_lockObject);
            }
            return result;
        }

        /// <summary>
        /// Every failure maps to NOT_AVAILABLE with "TCP Connection Error": a transport error, an
        /// empty reply, a reply that cannot be parsed, or a "terminalID" key already present in the
        /// JObject.
        /// </summary>
        private FenletecResponse<T> SendTCPRequest<T>(JObject jObject)
        {
            try
            {
                // terminalID is added here, not by the callers. Passing the same JObject in twice
                // makes this Add throw on the duplicate key.
                jObject.Add("terminalID", _terminalID);
                var result = TCPClient.SentRequest(_tcp, jObject);
                if (string.IsNullOrEmpty(result)){
                    // An empty reply is turned into an exception so that it takes the same catch
                    // path as a connection failure.
                    throw new Exception();
                }
                // The reply must be a complete serialized FenletecResponse<T>, including Status
                // and Message, not just the bare data.
                return JsonConvert.DeserializeObject<FenletecResponse<T>>(result);
            }
            catch
            {
                return new FenletecResponse<T> { Message = "TCP Connection Error", Status = ResponseStatus.NOT_AVAILABLE };
            }
        }
        
        /// <summary>
        /// This works the same way as SendTCPRequest, but the reply is read as a
        /// FenletecAdvancedResponse.
        /// </summary>
        private FenletecAdvancedResponse<T> SendTCPAdvRequest<T>(JObject jObject)
        {
            try
            {
                jObject.Add("terminalID", _terminalID);
                var result = TCPClient.SentRequest(_tcp, jObject);
                if (string.IsNullOrEmpty(result)){
                    throw new Exception();
                }
                return JsonConvert.DeserializeObject<FenletecAdvancedResponse<T>>(result);
        }
        catch {
                return new FenletecAdvancedResponse<T> { Message = "TCP Connection Error", Status = ResponseStatus.NOT_AVAILABLE };
            }
        }

        /// <summary>
        /// Changes ServiceCaller.LogLevel, which every Logger.ExclusiveLog call in this class
        /// passes in. It echoes the requested and the stored level to the console.
        /// </summary>
        public void SetLogLevel(int logLevel)
        {
            Console.WriteLine("Log level: " + logLevel);
            ServiceCaller.LogLevel = logLevel;
            Console.WriteLine("\nResponse Status: " + ServiceCaller.LogLevel);
        }

        /// <summary>
        /// To save logs
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="message"></param>
        private void Loggly(LogType logType, string message)
        {
            loggingAction(logType, message);
        }
        #endregion
    }
}
