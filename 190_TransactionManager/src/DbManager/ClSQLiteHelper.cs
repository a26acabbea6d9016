/*
 * Wraps a SQLite database file behind open-per-call helpers: each query method builds its own
 * connection from strPath, runs one command, closes it, and returns a DataTable, a row count or an
 * integer. Every exception is caught, so callers get an empty or zero result instead of an error.
 * The default constructor resolves strPath from configuration and, when the file is absent,
 * creates it with all its tables. Insert and Update turn dictionaries into parameterized
 * statements that run through ExecuteNonQuery. The remaining methods apply those primitives to
 * terminal setup, auto-installation status and script-driven schema changes, where UpdateDB
 * replays a text file of statements separated by dashed lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using ServiceManager.UtilityManager;

namespace TransactionManager.DbManager
{
  /// <summary>
  /// ClSQLiteHelper helps to handle DML and DDL SQL Statements.
  /// </summary>
  public class ClSQLiteHelper : IDisposable
  {
    /// <summary>
    /// Holds only the file name read from configuration; the constructor combines it into strPath
    /// and nothing else reads it.
    /// </summary>
    private string strDBFileName = string.Empty;
    /// <summary>
    /// Full path of the database file, used as the Data Source of every connection this instance
    /// opens; it stays empty when the default constructor finds no configured file name.
    /// </summary>
    private string strPath = string.Empty;

    private static readonly log4net.ILog LogWriter = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Resolves the database path from configuration and creates the database when the file is
    /// missing. Example: with ADSDK_DLL_PATH "C:\App" and SQLITE_DB "tm.db" the path is
    /// C:\App\tm.db. With no ADSDK_DLL_PATH it is the application base directory followed directly
    /// by tm.db, since BaseDirectory normally ends with a separator.
    /// </summary>
    public ClSQLiteHelper()
    {
      try
      {
        strDBFileName = AESDK_CONFIG.SQLITE_DB;

        if (!string.IsNullOrEmpty(strDBFileName))
        {
          if (!string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
          {
            strPath = AESDK_CONFIG.ADSDK_DLL_PATH + "\\";
          }
          else
          {
            strPath = AppDomain.CurrentDomain.BaseDirectory;
          }
          
          strPath += strDBFileName;
          if (!File.Exists(strPath))
          {
            CreateNewDatabase(strPath);
          }
        }
      }
      catch (Exception Ex)
      {
        // Failures while reading configuration or checking the file are only logged, so
        // construction never throws.
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ClSQLiteHelper] Exception : " + Ex.Message);
      }
    }

    /// <summary>
    /// Takes the given text as the full database path unchanged and, unlike the default
    /// constructor, never creates the file or its tables.
    /// </summary>
    public ClSQLiteHelper(string strPathParam)
    {
      
      try
      {
        strPath = strPathParam;
      }
      catch (Exception objEx)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ClSQLiteHelper] Exception in Parameterized Constructor : " + objEx.Message.ToString());
      }
    }

      /// <summary>
      /// The instance holds no connection or other resource between calls, so disposing only
      /// suppresses finalization.
      /// </summary>
      public void Dispose()
      {
          GC.SuppressFinalize(this);
      }

    #region Create New Database

    /// <summary>
    /// This method creates a new blank database.
    /// </summary>
    public void CreateNewDatabase(string strDBFilePath)
    {
      try
      {
        LogWriter.Info(GlobalVar.gThreadNo(1) + "CREATING DATABASE...");
        // CreateFile writes an empty database file at the given path, replacing any file already
        // there, before the schema is added.
        SQLiteConnection.CreateFile(strDBFilePath);
        using (SQLiteConnection sqlConn = new SQLiteConnection("Data Source=" + strPath))
        {
          using (SQLiteCommand command = new SQLiteCommand(sqlConn))
          {
            sqlConn.Open();

            // All CREATE TABLE statements are concatenated into one command text, each ending in a
            // semicolon, so SQLite runs them in sequence within the single ExecuteNonQuery below.
            StringBuilder SQLQuery = new StringBuilder();

            SQLQuery.Append(@"CREATE TABLE tblConfiguration
                                                       (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                        OLFLAG bit,
                                                        AutoOLFLAG bit,
                                                        OLTXNCNT int,
                                                        OLTXNAMT numeric(18,2),
                                                        OLTIMELMT int,
                                                        OLBATCHTIME nvarchar(30),
                                                        OLBATCHLMT numeric(18,2),
                                                        OLTRNSLATENCY int);");

            SQLQuery.Append(@"CREATE TABLE tblProcessedTransactions
                                                               (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                                TXNDT text,
                                                                TXNTIME text,
                                                                TXNSQNNO text,
                                                                TXNAMT text,
                                                                TXNDATE datetime default current_timestamp);");

            // Unlike most tables here, ID has no primary key or autoincrement and is NOT NULL, so
            // every insert into this table must supply it.
            SQLQuery.Append(@"CREATE TABLE [tblFailedReversalSnF] 
                                                           ([ID] INTEGER  NOT NULL,
                                                            [Date] TIMESTAMP  NULL,
                                                            [OL_GaldeNoTicketNo] TEXT  NULL,
                                                            [Req_DateTime] TEXT  NULL,
                                                            [Seed_Key] TEXT  NULL,
                                                            [TID] NUMERIC  NULL,
                                                            [Request_Type] TEXT  NULL,
                                                            [Request_Text] TEXT  NULL,
                                                            [TransAmount] NUMERIC  NULL,
                                                            [Status] TEXT  NULL);");

            SQLQuery.Append(@"CREATE TABLE [tblSMAlertDetails] 
                                                        ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                         [AlertDate] TEXT  NULL,
                                                         [AlertTime] TEXT  NULL,
                                                         [TID] TEXT  NULL,
                                                         [AlertErrorCode] TEXT  NULL,
                                                         [AlertDetail] TEXT  NULL,
                                                         [Status] TEXT  NULL,
                                                         [Reserved1] TEXT  NULL,
                                                         [Reserved2] TEXT  NULL);");

            // Same columns as tblSMAlertDetails, but ID is a plain nullable integer, so any ID
            // value, including duplicates or none, is accepted as given.
            SQLQuery.Append(@"CREATE TABLE [tblSMAlertDetails_PROC] 
                                                             ([ID] INTEGER NULL,
                                                              [AlertDate] TEXT  NULL,
                                                              [AlertTime] TEXT  NULL,
                                                              [TID] TEXT  NULL,
                                                              [AlertErrorCode] TEXT  NULL,
                                                              [AlertDetail] TEXT  NULL,
                                                              [Status] TEXT  NULL,
                                                              [Reserved1] TEXT  NULL,
                                                              [Reserved2] TEXT  NULL);");

            SQLQuery.Append(@"CREATE TABLE [tblSMAlertStatus] 
                                                       ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                        [AlertErrorCode] VarCHAR(3)  NULL,
                                                        [AlertName] VARCHAR(75)  NULL,
                                                        [IsActive] VARCHAR(1)  NULL,
                                                        [CreatedDate] TimeSTAMP DEFAULT CURRENT_TIMESTAMP NULL);");

            SQLQuery.Append(@"CREATE TABLE [tblSMTIDAlertStatus] 
                                                          ([AlertID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                           [TID] NUMERIC  NULL,
                                                           [AlertErrorCode] VARCHAR(3)  NULL,
                                                           [LastStatus] VARCHAR(1)  NULL,
                                                           [Reserved1] TEXT  NULL,
                                                           [Reserved2] TEXT  NULL,
                                                           [CreatedDate] TIMESTAMP  NULL);");

            SQLQuery.Append(@"CREATE TABLE tblStoreForwardRequests
                                                              (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                               OLTXNID text,
                                                               TXNREQ text,
                                                               TXNDATETIME text,
                                                               TXNAMT numeric(18,2),
                                                               isDeleted bit);");

            SQLQuery.Append(@"CREATE TABLE [tblTIDErrorStatus] 
                                                        ([ID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,
                                                         [TID] TEXT  NULL,
                                                         [ErrorCode] TEXT  NULL,
                                                         [ErrorStatus] VARCHAR(1)  NULL);");


            // This table does not create tblStaticBELTETRAConfiguration, even though CheckBeltetraIpInDb,
            // UpdateInprogressFlagInDBAutoInstallation and DeleteIPFromtblStaticBELTETRAConfiguration
            // all use it. That table has to come from another source, such as an upgrade script.
            SQLQuery.Append(@"CREATE TABLE [tblTIDSetup] 
                                                  ([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                                                   [Date] TIMESTAMP  NULL,
                                                   [TID] NUMERIC  NULL,
                                                   [TIDType] TEXT  NULL,
                                                   [IsPaymentTID] TEXT  NULL,
                                                   [OfflineAllowed] TEXT  NULL,
                                                   [SerialID] TEXT  NULL,
                                                   [MID] TEXT  NULL,
                                                   [SID] TEXT  NULL,
                                                   [SeedKey] TEXT  NULL,
                                                   [RSA_Key] TEXT  NULL,
                                                   [TransCountLimit] NUMERIC  NULL,
                                                   [TransAmountLimit] NUMERIC  NULL,
                                                   [ModifyDate] TIMESTAMP DEFAULT CURRENT_TIMESTAMP NULL,
                                                   [RSA_Status] TEXT  NULL,
                                                   [SMAllowed] VARCHAR(1)  NULL,
                                                   [SMDeviceCode] VARCHAR(3)  NULL,
                                                   [CurrentApplicationVersion] TEXT NULL,
                                                   [MacAddress] NVARCHAR(30) NULL,
                                                   [ApplicationName] NVARCHAR(30) NULL,
                                                   [OSVersion] NVARCHAR(10) NULL,
                                                   [ConnectionType] NVARCHAR(30) NULL,
                                                   [DownloadPath] TEXT NULL,  
                                                   [FileName] TEXT NULL,
                                                   [Reserved1] TEXT NULL,
                                                   [Reserved2] TEXT NULL,
                                                   [Reserved3] TEXT NULL,
                                                   [MachineName] TEXT NULL,
                                                   [MachineID] INTEGER NULL,
                                                   [DeRegistrationStatus] TIMESTAMP DEFAULT CURRENT_TIMESTAMP NULL);");

            // Same columns as tblFailedReversalSnF but with an autoincrement ID; InsertSnFData in
            // ClSnFDBHandler writes here without supplying an ID.
            SQLQuery.Append(@"CREATE TABLE tblTransSnF
                                                  ([ID] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                                               [Date] TIMESTAMP,
	                                               [OL_GaldeNoTicketNo] TEXT,
	                                               [Req_DateTime] TEXT,
                                                   [Seed_Key] TEXT,
	                                               [TID] NUMERIC,
	                                               [Request_Type] TEXT,
	                                               [Request_Text] TEXT,
	                                               [TransAmount] NUMERIC,
	                                               [Status]	TEXT);");

            // If one statement in the batch fails, the exception is logged below and the tables
            // after it are not created, leaving the file partly built.
            command.CommandText = SQLQuery.ToString();
            command.ExecuteNonQuery();

            sqlConn.Close();
          }
        }
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[CreateNewDatabase] Exception : " + Ex.Message.ToString());
      }
    }

    #endregion

    #region Data Retrieving

    /// <summary>
    /// To retrieve datatable from sql query.
    /// </summary>
    /// <param name="sql">Sql string.</param>
    /// <returns>Datatable with result of sql query.</returns>
    public DataTable GetDataTable(string sql)
    {
      // Returns an empty table rather than null when the query fails, so callers can read
      // Rows.Count directly.
      DataTable dt = new DataTable();
      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand mycommand = new SQLiteCommand(sql, cnn))
          {
            using (SQLiteDataReader reader = mycommand.ExecuteReader())
            {              
              dt.Load(reader);
              reader.Close();
            }
          }
          cnn.Close();
        }
      }
      catch (Exception ex)
      {
        // Constraint-enable failures raised while loading are not logged. In that case and on
        // every other failure the method still returns dt, which may hold rows or be empty.
        if(!ex.Message.ToString().ToUpper().Contains("FAILED TO ENABLE CONSTRAINTS. ONE OR MORE ROWS"))
        {
           LogWriter.Error(GlobalVar.gThreadNo(1) + "[GetDataTable] Exception : " + ex.Message); 
        }
        
      }
      return dt;
    }

    /// <summary>
    /// To retrieve datatable from a parameterized sql query.
    /// </summary>
    /// <param name="sql">Sql string.</param>
    /// <param name="parameters">Parameter names and values.</param>
    /// <returns>Datatable with result of sql query.</returns>
    public DataTable GetDataTable(string sql, Dictionary<string, object> parameters)
    {
      // Works like the overload above, except that values are bound as parameters through
      // AddParameters; a null dictionary runs the SQL as written.
      DataTable dt = new DataTable();
      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand mycommand = new SQLiteCommand(sql, cnn))
          {
            AddParameters(mycommand, parameters);
            using (SQLiteDataReader reader = mycommand.ExecuteReader())
            {
              dt.Load(reader);
              reader.Close();
            }
          }
          cnn.Close();
        }
      }
      catch (Exception ex)
      {
        if (!ex.Message.ToString().ToUpper().Contains("FAILED TO ENABLE CONSTRAINTS. ONE OR MORE ROWS"))
        {
          LogWriter.Error(GlobalVar.gThreadNo(1) + "[GetDataTable] Exception : " + ex.Message);
        }
      }
      return dt;
    }

    /// <summary>
    /// To execute non query from sql query just like DML SQL Statement.
    /// </summary>
    /// <param name="sql">Sql string.</param>
    /// <returns>number of rows affected.</returns>
    public int ExecuteNonQuery(string sql)
    {
      // Returns the number of changed rows, or 0 when opening, preparing or executing fails; a
      // return of 0 therefore covers both a failure and a statement that matched no rows.
      int rowsAffected = 0;

      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand cmd = new SQLiteCommand(sql, cnn))
          {
            rowsAffected = cmd.ExecuteNonQuery();
          }
          cnn.Close();
          // Clears the connection pool for this connection after each write, so the next call
          // opens a fresh connection to the file.
          SQLiteConnection.ClearPool(cnn);
        }
        return rowsAffected;
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ExecuteNonQuery] Exception : " + Ex.Message);
        return rowsAffected;
      }
    }

    /// <summary>
    /// To execute a parameterized non query SQL Statement.
    /// </summary>
    /// <param name="sql">Sql string.</param>
    /// <param name="parameters">Parameter names and values.</param>
    /// <returns>number of rows affected.</returns>
    public int ExecuteNonQuery(string sql, Dictionary<string, object> parameters)
    {
      int rowsAffected = 0;

      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand cmd = new SQLiteCommand(sql, cnn))
          {
            // Parameters are bound before execution; the SQL must use the same names as the
            // dictionary keys, such as @p0 or @TID.
            AddParameters(cmd, parameters);
            rowsAffected = cmd.ExecuteNonQuery();
          }
          cnn.Close();
          SQLiteConnection.ClearPool(cnn);
        }
        return rowsAffected;
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ExecuteNonQuery] Exception : " + Ex.Message);
        return rowsAffected;
      }
    }

    /// <summary>
    /// Adds each dictionary entry as a named parameter and turns null values into DBNull.Value so
    /// they are stored as SQL NULL; a null dictionary adds nothing.
    /// </summary>
    private static void AddParameters(SQLiteCommand cmd, Dictionary<string, object> parameters)
    {
      if (parameters == null)
        return;
      foreach (KeyValuePair<string, object> param in parameters)
      {
        cmd.Parameters.AddWithValue(param.Key, param.Value ?? DBNull.Value);
      }
    }

    /// <summary>
    /// To execute a sql query returning a single value.
    /// </summary>
    /// <param name="sql">Sql string.</param>
    /// <returns>the first value of the result as integer, 0 if empty.</returns>
    public int ExecuteScalar(string sql)
    {
      // Returns the first column of the first row as an int, and 0 when there is no row, the value
      // is NULL, or the value is an empty string.
      int Count = 0;
      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand mycommand = new SQLiteCommand(sql, cnn))
          {
            // The query runs twice: once for the emptiness test and once for the value. A value
            // that is not numeric, such as "abc", makes Convert.ToInt32 throw, which is logged and
            // gives 0.
            if (!string.IsNullOrEmpty(Convert.ToString(mycommand.ExecuteScalar())))
            {
              Count = Convert.ToInt32(mycommand.ExecuteScalar());
            }
          }
          cnn.Close();
          SQLiteConnection.ClearPool(cnn);
        }
        return Count;
      }
      catch (Exception ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ExecuteScalar] Exception : " + ex.Message);
        return Count;
      }
    }
    #endregion

    #region Table CRUD
    /// <summary>
    /// Method to insert record into database
    /// </summary>
    /// <param name="tableName"> Table Name</param>
    /// <param name="data">Key Value Pair to insert</param>
    /// <returns></returns>
    public bool Insert(string tableName, Dictionary<string, string> data)
    {
      string columns = string.Empty;
      string values = string.Empty;
      // Each value gets a positional parameter name from the current count. Example: data {Date:
      // d, TID: t} yields the SQL insert into tblTransSnF( Date, TID) values( @p0, @p1);. Keys and
      // tableName go into the SQL text as written, so they must be valid table and column names.
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      try
      {
        foreach (KeyValuePair<string, string> val in data)
        {
          string paramName = "@p" + parameters.Count;
          columns += string.Format(" {0},", Convert.ToString(val.Key));
          values += string.Format(" {0},", paramName);
          // Null values are stored as empty strings rather than NULL.
          parameters.Add(paramName, val.Value ?? string.Empty);
        }

        // Drops the trailing comma. With an empty dictionary the string is empty, Substring(0, -1)
        // throws, and the catch returns false without running any SQL.
        columns = columns.Substring(0, columns.Length - 1);
        values = values.Substring(0, values.Length - 1);

        int rowAffected = ExecuteNonQuery(string.Format("insert into {0}({1}) values({2});", tableName, columns, values), parameters);
        // True only when at least one row was inserted; ExecuteNonQuery has already logged any SQL
        // failure and returned 0.
        if (rowAffected > 0)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[Insert] Exception : " + Ex.Message.ToString());
        return false;
      }
    }

    /// <summary>
    /// Method to update records
    /// </summary>
    /// <param name="tableName">Table Name</param>
    /// <param name="data">Data to Update</param>
    /// <param name="where">Where Condition</param>
    /// <returns></returns>
    public bool Update(string tableName, Dictionary<string, string> data, string where)
    {
      // This public form takes a WHERE clause without parameters, so any values in it must be
      // written into the text itself.
      return Update(tableName, data, where, null);
    }

    private bool Update(string tableName, Dictionary<string, string> data, string where, Dictionary<string, object> whereParameters)
    {
      string vals = string.Empty;
      bool returnCode = true;
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      try
      {
        // With an empty data dictionary vals stays empty and nothing follows set. ExecuteNonQuery
        // logs the resulting SQL error and returns 0, giving false; an empty where fails in the
        // same way.
        if (data.Count >= 1)
        {
          foreach (KeyValuePair<string, string> val in data)
          {
            string paramName = "@p" + parameters.Count;
            vals += string.Format(" {0} = {1},", Convert.ToString(val.Key), paramName);
            parameters.Add(paramName, val.Value ?? string.Empty);
          }
          vals = vals.Substring(0, vals.Length - 1);
        }
        if (whereParameters != null)
        {
          foreach (KeyValuePair<string, object> param in whereParameters)
          {
            parameters[param.Key] = param.Value;
          }
        }
        int rowAffected = ExecuteNonQuery(string.Format("update {0} set {1} where {2};", tableName, vals, where), parameters);
        if (rowAffected > 0)
        {
          returnCode = true;
        }
        else
        {
          returnCode = false;
        }
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[Update] Exception : " + Ex.Message.ToString());
        returnCode = false;
      }

      return returnCode;
    }
    #endregion

    #region Settings Table
    public void CheckBeltetraIpInDb(string strAutoInstallDone, string strBELTETRA)
    {
      try
      {
        // The row list comes from DbHandler; a null or empty list does nothing, and rows with an
        // empty CCTIP are skipped.
        DbHandler ObjDBHandle = new DbHandler();
        List < ClStaticBELTETRAConfiguration > lstStaticBELTETRAConfig = ObjDBHandle.GetTotalRecordsInStaticBELTETRAConfiguration();
        if (lstStaticBELTETRAConfig != null && lstStaticBELTETRAConfig.Count > 0)
        {
          Dictionary<string, string> dataAfterAutoInstall = new Dictionary<string, string>();
          dataAfterAutoInstall.Add("AutoInstallStatus", strAutoInstallDone);
          foreach (ClStaticBELTETRAConfiguration item in lstStaticBELTETRAConfig)
          {
            string strCCTIP = item.CCTIP;
            if (!string.IsNullOrEmpty(strCCTIP))
            {
              // A null strBELTETRA throws here at the first non-empty CCTIP; the outer catch logs
              // it and the loop stops.
              if (strBELTETRA.Contains(strCCTIP))
              {
                
                // Each match runs its own UPDATE keyed on equality, so every row holding exactly
                // that CCTIP is changed.
                bool IsUpdated = Update("tblStaticBELTETRAConfiguration", dataAfterAutoInstall, "CCTIP=@CCTIP", new Dictionary<string, object> { { "@CCTIP", strCCTIP } });
                if (IsUpdated)
                {
                  LogWriter.Info(GlobalVar.gThreadNo(1) +
                             "[UpdateStaticBELTETRAConfiguration] Record updated successfully for Completed AutoInstallation Status Against : " + strCCTIP);
                }
                else
                {
                  LogWriter.Info(GlobalVar.gThreadNo(1) +
                             "[UpdateStaticBELTETRAConfiguration] Record not updated successfully for AutoInstallation Status Against : " + strCCTIP);
                }
              }
            }
          }
        }
      }
      catch (Exception objEx)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in loading CheckBeltetraIpInDb For Update AutoInstallStatus  : " + objEx.Message);
      }
    }

    /// <summary>
    /// Sets AutoInstallStatus to strAutoInstallDone on rows whose CCTIP equals strBELTETRA exactly.
    /// The flag is logged first, whether or not any row matches.
    /// </summary>
    public void UpdateInprogressFlagInDBAutoInstallation(string strAutoInstallDone, string strBELTETRA)
    {
      try
      {
        Dictionary<string, string> AutoInstallInProgress = new Dictionary<string, string>();
        AutoInstallInProgress.Add("AutoInstallStatus", strAutoInstallDone);

        LogWriter.Info(GlobalVar.gThreadNo(1) + "[UpdateStaticBELTETRAConfiguration] Auto Installation Flag update in DB [AutoInstallationStatus]-" + strAutoInstallDone);
        // An empty strBELTETRA skips the update without any log beyond the flag message above.
        if (!string.IsNullOrEmpty(strBELTETRA))
        {
          bool IsUpdated = Update("tblStaticBELTETRAConfiguration", AutoInstallInProgress, "CCTIP=@CCTIP", new Dictionary<string, object> { { "@CCTIP", strBELTETRA } });
          if (IsUpdated)
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) +
                        "[UpdateStaticBELTETRAConfiguration] Record updated successfully for AutoInstallation  Progress Against : " + strBELTETRA);
          }
          else
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) +
                        "[UpdateStaticBELTETRAConfiguration] Record not updated successfully for AutoInstallStauts in Progress Against: " + strBELTETRA);
          }
        }
      }
      catch (Exception objEx)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in loading UpdateInprogressFlagInDBAutoInstallation For Update AutoInstallStatus  : " + objEx.Message);
      }
    }


    #endregion

    #region DB Upgrade Downgrade
    /// <summary>
    /// Replays a schema script from LocalBackup under the application base directory. intFlag 1
    /// picks the upgrade script and 0 the downgrade script; any other value leaves the name empty,
    /// so File.Exists fails and false is returned.
    /// </summary>
    public bool UpdateDB(int intFlag)
    {
      bool blnUpdateDB = false;
      try
      {
        string strFileName = string.Empty;
        if (intFlag == 1)
          strFileName = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\UpdateScript_UpgradeTables.txt";
        else if (intFlag == 0)
          strFileName = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\UpdateScript_DowngradeTables.txt";

        if (File.Exists(strFileName))
        {
          // Statements run through a new default-constructed helper, so they go to the configured
          // database file and not to this instance's strPath.
          ClSQLiteHelper objSQLiteHelper = new ClSQLiteHelper();
          StreamReader sr = new StreamReader(strFileName);
          string line = sr.ReadLine();

          string strQuery = string.Empty;
          // Reading stops at end of file or at the first empty line, so blank lines cannot appear
          // inside the script.
          while (!string.IsNullOrEmpty(line))
          {
            // A line containing ----- ends a statement, and the collected lines, joined with
            // spaces, run as one command. Example: lines "ALTER TABLE t", "ADD COLUMN c TEXT;",
            // "-----" run " ALTER TABLE t ADD COLUMN c TEXT;". Text after the last separator is
            // never run.
            if (line.Contains("-----"))
            {
              // The row count is not checked; a failing statement is logged inside ExecuteNonQuery
              // and the script continues.
              int intRetVal = objSQLiteHelper.ExecuteNonQuery(strQuery);
              strQuery = string.Empty;
            }
            else
            {
              strQuery = strQuery + " " + line;
            }
            line = sr.ReadLine();
          }

          sr.Close();
          LogWriter.Info(GlobalVar.gThreadNo(1) + "DB Update Successfully done");
          // True means the file was read to its end, not that every statement succeeded.
          blnUpdateDB = true;
        }
        else
        {
          LogWriter.Info(GlobalVar.gThreadNo(1) + "DB Update Script file is not present. Can not process");
          blnUpdateDB = false;
        }
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "Failed To Update or Downgrade the DB :" + Ex.Message.ToString());
        blnUpdateDB = false;
      }

      return blnUpdateDB;
    }
    #endregion

    #region

    /// <summary>
    /// Runs the caller's SQL, which must return a MachineID column, and collects its values as
    /// integers.
    /// </summary>
    public List<int> GetListOfMachineIDFromTIDSetup(string sql)
    {
      List<int> radioList = new List<int>();
      try
      {
        using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + strPath))
        {
          cnn.Open();
          using (SQLiteCommand mycommand = new SQLiteCommand(sql, cnn))
          {
            SQLiteDataReader reader = mycommand.ExecuteReader();
            while (reader.Read())
            {
              try
              {
                // A NULL or non-numeric MachineID makes Convert.ToInt32 throw, and that row is
                // skipped without logging. A missing column throws for every row, so the list
                // comes back empty.
                radioList.Add(Convert.ToInt32(reader["MachineID"]));
              }
              catch (Exception)
              {
              }
            }
          }
          cnn.Close();
          SQLiteConnection.ClearPool(cnn);
        }
        return radioList;
      }
      catch (Exception Ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ExecuteScalar] Exception in GetListOfMachineIDFromTIDSetup: " + Ex.Message);
        return radioList;
      }
    }

    /// <summary>
    /// To update DeRegistrationStatus in tblTIDSetup for TCP COnnection Type.
    /// </summary>
    /// <param name="strTid"></param>
    public void UpdateDeRegistrationStatus(string strTid)
    {
      try
      {
        // An empty or null TID does nothing and logs nothing.
        if (!string.IsNullOrEmpty(strTid))
        {
          // Marks every TCP row that shares the SerialID of the row holding this TID. If no row
          // has the TID, the subquery yields NULL, the comparison matches nothing, and the zero
          // count is logged as an error.
          string query = "UPDATE tblTIDSetup set DeRegistrationStatus=1 where ConnectionType='TCP' AND SerialID=(Select SerialID from tblTIDSetup where TID=@TID)";
          if (ExecuteNonQuery(query, new Dictionary<string, object> { { "@TID", strTid } }) > 0)
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) + "DeRegistrationStatus updated Successfully");
          }
          else
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) + " Error in update DeRegistrationStatus");
          }
        }
      }
      catch (Exception ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + " Exception in UpdateDeRegistrationStatus " + ex.Message);
      }
    }

    /// <summary>
    /// To Delete the SerialID if Auto DeRegistration success from Server. 
    /// </summary>
    /// <param name="strTid"></param>
    public void DeleteSerialIDFromDb(string strTid)
    {
      try
      {
        if (!string.IsNullOrEmpty(strTid))
        {
          // Deletes every row that shares the SerialID of the given TID's row, including that row
          // itself. When several rows have the TID, SQLite uses the SerialID of the first row the
          // subquery returns.
          string query = "DELETE from tblTIDSetup WHERE SerialID = (Select SerialID from tblTIDSetup where TID = @TID)";
          if (ExecuteNonQuery(query, new Dictionary<string, object> { { "@TID", strTid } }) > 0)
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) + "SerialId Deleted Successfully For ID :");
          }
          else
          {
            LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in deletion of SerialId:");
          }
        }
      }
      catch (Exception ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + " Exception in DeleteSerialIDFromDb " + ex.Message);
      }
    }

    /// <summary>
    /// To delete IP from tblStaticBELTETRAConfiguration table if used IP changed by customer.
    /// </summary>
    /// <param name="strBELTETRAIp"></param>
    public bool DeleteIPFromtblStaticBELTETRAConfiguration(string strBELTETRAIp)
    {
      // Starts true, so an empty IP returns true without touching the table. False means no row
      // had that CCTIP or the delete failed.
      bool blnstatus = true;
      try
      {
        if (!string.IsNullOrEmpty(strBELTETRAIp))
        {
          string query = "DELETE from tblStaticBELTETRAConfiguration WHERE CCTIP = @CCTIP";
          if (ExecuteNonQuery(query, new Dictionary<string, object> { { "@CCTIP", strBELTETRAIp } }) > 0)
          {
            blnstatus = true;
          }
          else
          {
            blnstatus = false;
          }
        }
      }
      catch (Exception ex)
      {
        LogWriter.Error(GlobalVar.gThreadNo(1) + " Exception in DeleteIPFromtblStaticBELTETRAConfiguration " + ex.Message);
        blnstatus = false;
      }
      return blnstatus;
    }
    #endregion
  }
}
