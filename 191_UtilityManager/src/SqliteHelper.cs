/*
 * Wraps one SQLite database file for the SDK: every call opens its own connection to the path
 * fixed in the constructor, runs its statement under one process-wide lock and disposes the
 * connection before returning. The three raw executors, GetDataTable, ExecuteNonQuery and
 * ExecuteScalar, bind named parameters. Insert, Update, the schema check and the lookups build
 * their SQL and route it through those executors, so all access is serialized even across separate
 * SqliteHelper instances. The lookups read tables that UpdateDB creates when they are missing, so
 * on a fresh database file they throw until UpdateDB has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using ServiceProvider.SnfManager;

namespace UtilityManager
{
    /// <summary>
    /// The SDK's SQLite database (AesdkConfig.SQLITE_DB beside the SDK): terminal setup, static
    /// terminal configuration, store-and-forward and state-manager tables.
    /// </summary>
    public class SqliteHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so every instance shares this one lock and at most one statement runs at a time
        /// in the process, whichever helper issued it.
        /// </summary>
        private static readonly object DbLock = new object();

        /// <summary>
        /// UpdateDB creates this table alongside the shared scripts. The bracketed name is the
        /// first token after CREATE TABLE, which is what UpdateDB extracts to test whether the
        /// table already exists, so it must stay in that position.
        /// </summary>
        private const string CREATE_TBLSTATICBELTETRACONFIGURATION = "CREATE TABLE [tblStaticBELTETRAConfiguration] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [POSID] TEXT NULL, [ADSDKSpecVer] TEXT NULL, [ClerkID] TEXT NULL, [CCTID] TEXT NULL, [CCTIP] TEXT NULL, [DNS1Address] TEXT NULL, [DNS2Address] TEXT NULL, [GatewayAddress] TEXT NULL, [SubnetMaskAddress] TEXT NULL, [Status] TEXT NULL, [AutoInstallStatus] TEXT NULL, [ConfigurationType] TEXT NULL);";

        private readonly string strPath;

        public SqliteHelper()
        {
            // The path is fixed at construction: when both settings are empty it is AESDK.db in
            // the application's base directory. Later changes to AesdkConfig don't move a helper
            // that already exists.
            string strDbName = string.IsNullOrEmpty(AesdkConfig.SQLITE_DB) ? "AESDK.db" : AesdkConfig.SQLITE_DB;
            string strFolder = string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH) ? AppDomain.CurrentDomain.BaseDirectory : AesdkConfig.ADSDK_DLL_PATH;
            strPath = Path.Combine(strFolder, strDbName);
        }

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and must dispose it, and
        /// this class keeps no connection between calls.
        /// </summary>
        private SQLiteConnection Open()
        {
            var connection = new SQLiteConnection("Data Source=" + strPath);
            connection.Open();
            return connection;
        }

        private static void AddParameters(SQLiteCommand command, Dictionary<string, object> parameters)
        {
            if (parameters == null)
                return;
            foreach (var parameter in parameters)
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
        }

        public DataTable GetDataTable(string sql, Dictionary<string, object> parameters = null)
        {
            var table = new DataTable();
            // The lock is taken before the connection opens and is held until it is disposed, so
            // opening, executing and closing form one step that no other thread interleaves with.
            lock (DbLock)
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                AddParameters(command, parameters);
                // Load copies every row into memory before the reader and the connection are
                // disposed, so the returned table stays usable after the lock is released.
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
            }
            return table;
        }

        public int ExecuteNonQuery(string sql, Dictionary<string, object> parameters = null)
        {
            lock (DbLock)
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                AddParameters(command, parameters);
                // Returns the affected row count, which Insert and Update turn into their success
                // flag; statements such as CREATE TABLE report 0.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row as a number; 0 when there is none.
        /// </summary>
        public int ExecuteScalar(string sql, Dictionary<string, object> parameters = null)
        {
            lock (DbLock)
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                AddParameters(command, parameters);
                object value = command.ExecuteScalar();
                // COUNT(*) comes back as a 64-bit integer, so Convert.ToInt32 narrows it. A DBNull
                // result counts as 0, the same as no row, and a value beyond the int range throws
                // OverflowException to the caller.
                return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
            }
        }

        public bool Insert(string tableName, Dictionary<string, string> data)
        {
            try
            {
                var columns = data.Keys.ToList();
                // Column names are bracketed and the values become positional placeholders: keys
                // TID and Reserved1 give INSERT INTO t ([TID],[Reserved1]) VALUES (@p0,@p1). An
                // empty dictionary gives empty column and value lists, which SQLite rejects, so
                // the catch returns false.
                string sql = "INSERT INTO " + tableName + " (" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") VALUES (" + string.Join(",", columns.Select((c, i) => "@p" + i)) + ")";
                // Each placeholder is paired with the value of the key at the same index of the
                // same list, so @p0 always carries the first column's value.
                var parameters = columns.Select((c, i) => new { Key = "@p" + i, Value = (object)data[c] }).ToDictionary(p => p.Key, p => p.Value);
                return ExecuteNonQuery(sql, parameters) > 0;
            }
            catch (Exception ex)
            {
                // Any failure, including a SQL error or a null data dictionary, is logged with the
                // thread id and reported only as false; the exception does not reach the caller.
                Log.Error(AesdkMethod.GetThreadID() + "Error in Insert into " + tableName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the given columns on the rows the where clause selects.
        /// </summary>
        public bool Update(string tableName, Dictionary<string, string> data, string where)
        {
            try
            {
                var columns = data.Keys.ToList();
                // The where text is appended exactly as given, without parameters, and an empty
                // where updates every row of the table. Example: keys Status and CCTIP with where
                // ID=2 give UPDATE t SET [Status]=@p0,[CCTIP]=@p1 WHERE ID=2.
                string sql = "UPDATE " + tableName + " SET " + string.Join(",", columns.Select((c, i) => "[" + c + "]=@p" + i)) + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where);
                var parameters = columns.Select((c, i) => new { Key = "@p" + i, Value = (object)data[c] }).ToDictionary(p => p.Key, p => p.Value);
                // The result is false both on error and when the where clause matched no row, so a
                // caller can't tell the two apart from the result alone.
                return ExecuteNonQuery(sql, parameters) > 0;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in Update of " + tableName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates the tables that are missing (flag 1 at start).
        /// </summary>
        public bool UpdateDB(int intFlag)
        {
            try
            {
                // The scripts run in this order. Tables are only created and never altered, so a
                // table that already exists keeps its old columns.
                string[] scripts =
                {
                    SQLSCRIPTS.CREATE_TBLCONFIGURATION, SQLSCRIPTS.CREATE_TBLPROCESSEDTRANSACTIONS, SQLSCRIPTS.CREATE_TBLFAILEDREVERSALSNF,
                    SQLSCRIPTS.CREATE_TBLSMALERTDETAILS, SQLSCRIPTS.CREATE_TBLSMALERTDETAILS_PROC, SQLSCRIPTS.CREATE_TBLSMALERTSTATUS,
                    SQLSCRIPTS.CREATE_TBLSMTIDALERTSTATUS, SQLSCRIPTS.CREATE_TBLSTOREFORWARDREQUESTS, SQLSCRIPTS.CREATE_TBLTIDERRORSTATUS,
                    SQLSCRIPTS.CREATE_TBLTIDSETUP, SQLSCRIPTS.CREATE_TBLTRANSSNF, CREATE_TBLSTATICBELTETRACONFIGURATION
                };
                foreach (string script in scripts)
                {
                    // Takes the table name from the script text. For the constant above, skipping
                    // the 13 characters of 'CREATE TABLE ' leaves
                    // '[tblStaticBELTETRAConfiguration] ([ID]...'; the split keeps the first token
                    // and the brackets are trimmed off. Every script must therefore start with
                    // exactly that prefix.
                    string table = script.Substring("CREATE TABLE ".Length).Trim().Split(' ', '\r', '\n', '(')[0].Trim('[', ']');
                    // Existence is checked in sqlite_master for each table, so running UpdateDB
                    // again creates only the tables still missing. Each check and each create
                    // takes the lock separately.
                    if (ExecuteScalar("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@name", new Dictionary<string, object> { { "@name", table } }) == 0)
                        ExecuteNonQuery(script);
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failing script stops the loop: the tables created before it remain, the rest
                // wait for the next call, and the method returns false.
                Log.Error(AesdkMethod.GetThreadID() + "Error in UpdateDB(" + intFlag + "): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Terminal address (Reserved1) to its encryption flag (Reserved2) for the payment TIDs.
        /// </summary>
        public Hashtable GetEncryptionDetails()
        {
            var result = new Hashtable();
            // Only rows flagged IsPaymentTID='Y' are read. A missing tblTIDSetup throws here,
            // outside any catch.
            foreach (DataRow row in GetDataTable("SELECT TID,Reserved1,Reserved2 FROM tblTIDSetup WHERE IsPaymentTID='Y'").Rows)
            {
                string key = row["Reserved1"].ToString();
                // When several payment TIDs share an address, the first row returned wins and
                // later flags are dropped; an empty address is still kept as a key.
                if (!result.ContainsKey(key))
                    result.Add(key, row["Reserved2"].ToString());
            }
            return result;
        }

        public int GetTotalCountInStaticBELTETRAConfiguration()
        {
            return ExecuteScalar("SELECT COUNT(*) FROM tblStaticBELTETRAConfiguration");
        }

        public int GetTotalCountInStaticBELTETRAConfiguration(string strCCTID)
        {
            // Both counts return 0 for an empty table. The id is bound as a parameter, so a null
            // id compares as NULL and matches no row.
            return ExecuteScalar("SELECT COUNT(*) FROM tblStaticBELTETRAConfiguration WHERE CCTID=@cctid", new Dictionary<string, object> { { "@cctid", strCCTID } });
        }

        /// <summary>
        /// Terminal id (CCTID) to terminal address (CCTIP) of the configured terminals.
        /// </summary>
        public Hashtable GetBeltetraIdIpConfiguration()
        {
            var result = new Hashtable();
            foreach (DataRow row in GetDataTable("SELECT CCTID,CCTIP FROM tblStaticBELTETRAConfiguration").Rows)
            {
                string key = row["CCTID"].ToString();
                // NULL ids are read back as DBNull, whose text is empty, so they are skipped
                // together with blank ones. For a duplicate id the first row's address is kept.
                if (!string.IsNullOrEmpty(key) && !result.ContainsKey(key))
                    result.Add(key, row["CCTIP"].ToString());
            }
            return result;
        }

        /// <summary>
        /// Terminal address to the Graylog ids (terminal, store) of the configured terminals.
        /// </summary>
        public OrderedDictionary GetBeltetraIpTidConfiguration()
        {
            // The key here is the address rather than the id, and the dictionary is ordered, so
            // enumeration follows the row order the query returned. Every entry gets the same
            // configured store id.
            var result = new OrderedDictionary();
            foreach (DataRow row in GetDataTable("SELECT CCTID,CCTIP FROM tblStaticBELTETRAConfiguration").Rows)
            {
                string key = row["CCTIP"].ToString();
                // OrderedDictionary.Contains tests keys, so a second row with the same address is
                // ignored.
                if (!string.IsNullOrEmpty(key) && !result.Contains(key))
                    result.Add(key, new GrayLogData { TerminalId = row["CCTID"].ToString(), StoreId = AesdkConfig.BELTETRA_STORE_ID });
            }
            return result;
        }
    }
}
