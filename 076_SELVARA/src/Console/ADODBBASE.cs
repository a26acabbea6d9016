/*
 * Wraps one SQL Server connection and one DataSet so callers can load a query result, walk it with
 * a row cursor, edit cells and send the edits back through a SqlDataAdapter and a
 * SqlCommandBuilder. Static helpers create an instance, run one query, copy the rows into
 * hashtables, CSV text or arrays, and in most cases dispose the instance again. The same cursor,
 * field and getter members also serve data loaded from XML text, CSV lines or Excel sheets read
 * over OLE DB. Editing state is shared: the first write to a row calls BeginEdit and sets flags,
 * cursor moves end that edit, and Update sends changes only while a change flag is set. The usual
 * order is InitDatabase, then SelectCommandText or DbTableName with FillFilter/FillSort, then
 * Fill, MoveFirst/MoveNext, setters, Update and Dispose.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Data.OleDb;
using SELVARA.Collection;

namespace SELVARA.Console
{
	public class ADODbBase
	{
		/// <summary>
		/// Starts true. When false, Fill builds a SqlCommandBuilder so the adapter can write back,
		/// and merely reading CurrentRow opens an edit on that row.
		/// </summary>
		protected bool mReadOnly = true;
		protected SqlConnection sqlConnection;
		protected string mSelectCommandText = "";
		protected string mDbTableName = "";
		protected string mConnectionString = "";
		protected string mDatabase = "";
		/// <summary>
		/// Number of rows the cursor may visit. Cursor moves and accessors compare curr_index
		/// against this value, not against Rows.Count, so Fill, Delete, CreateRowNewRecord and the
		/// CSV loader each set it again.
		/// </summary>
		protected int count = 0;
		/// <summary>
		/// Cursor position in the table at table_index. It is 0 after Fill and points at the new
		/// row after CreateRowNewRecord.
		/// </summary>
		protected int curr_index = 0;
		/// <summary>
		/// When this or mFillFilter is non-empty, Fill builds SelectCommandText again from
		/// DbTableName, mFillFields, the filter and the sort.
		/// </summary>
		protected string mFillSort = "";
		protected string mFillFilter = "";
		protected DataSet mDataSet;
		/// <summary>
		/// Adapter from the most recent Fill or schema load. Update and Delete do nothing while it
		/// is null, and ClearDataSet disposes it and sets it to null.
		/// </summary>
		public SqlDataAdapter mLookupDA;
		/// <summary>
		/// Transaction set from outside. ExecuteCommand uses it in preference to the one opened by
		/// TransactionBegin.
		/// </summary>
		public SqlTransaction mSqlTran = null;
		public SqlCommand mSqlCommand = null;
		/// <summary>
		/// Generates the insert, update and delete commands for mLookupDA. It is built only for
		/// writable fills and for schema loads in CreateRowNewRecord.
		/// </summary>
		protected SqlCommandBuilder lookupCB;
		/// <summary>
		/// OLE DB connection used only by the Excel readers. Dispose closes it.
		/// </summary>
		private OleDbConnection oledb = null;
		private OleDbCommand cmd1 = null;
		/// <summary>
		/// Column list used by Fill in place of * when a filter or sort is set. Each entry must be
		/// a string.
		/// </summary>
		public ArrayList mFillFields = null;
		/// <summary>
		/// Ordinal of the first primary-key column. It stays -1 until Fill, PrimaryKeyIndex or
		/// CreateRowNewRecord finds a key.
		/// </summary>
		public int mPrimaryKeyIndex = -1;
		/// <summary>
		/// Fill and bulkInsertAllRecord treat the default of 30 as "not set" and use 300 seconds
		/// instead. ExecuteCommand applies the value exactly as it is.
		/// </summary>
		public int CommandTimeout = DEFAULT_COMMANDTIMEOUT;
		private const int DEFAULT_COMMANDTIMEOUT = 30;
		/// <summary>
		/// Set by CreateNewAutoIncrementingRecord. The next DoUpdate then reads the
		/// database-assigned key back through the row's guid column and clears the flag.
		/// </summary>
		public bool isNewAutoRecord = false;
		public bool reUsedMainConnection = true;

		/// <summary>
		/// True while the row at curr_index is inside BeginEdit. MoveFirst, MoveIndex and MoveNext
		/// call EndEdit on that row and clear the flag.
		/// </summary>
		protected bool mStartedEditing = false;
		/// <summary>
		/// Gate for DoUpdate and UpdateXml. It is set by the first edit, by CreateRowNewRecord or
		/// by ForceUpdate, and cleared after the changes are sent.
		/// </summary>
		protected bool mChangedOneThing = false;
		/// <summary>
		/// Set only by ConnectionString, so Dispose closes the SqlConnection only on instances that
		/// created one.
		/// </summary>
		protected bool mCloseWhenFinished = false;
		public object ExtendedData = null;
		/// <summary>
		/// Transaction from TransactionBegin. ExecuteCommand and the schema query in
		/// CreateRowNewRecord run inside it.
		/// </summary>
		private SqlTransaction sqlTransaction = null;
		/// <summary>
		/// Sends Fill to Fill_Xml and DoUpdate to UpdateXml. The CSV loader sets it as well, so CSV
		/// data never reaches the SQL adapter.
		/// </summary>
		public bool isXml = false;
		public string XmlText = "";
		public string XmlFileName = "";
		/// <summary>
		/// Table that every single-table accessor reads. Fill_Xml sets it to the matching table, or
		/// to -1 when no table matches.
		/// </summary>
		public int table_index = 0;
		private string _sPrimaryKey = null;

		/// <summary>
		/// Cached by GetConnectionString on first use. An empty value means the environment has not
		/// been read yet.
		/// </summary>
		public static string envComputername = "";
		public static string envUserName = "";

		/// <summary>
		/// Only the DataSet and the field list exist after construction. The SQL members need
		/// ConnectionString first, which the Init factories call.
		/// </summary>
		public ADODbBase()
		{
			mDataSet = new DataSet();
			mFillFields = new ArrayList();
		}
		
		public bool ChangedOneThing
		{
			set {mChangedOneThing=value;}
		}

        /// <summary>
        /// Returns an empty string when no SqlConnection was made, as for XML, CSV and Excel
        /// instances.
        /// </summary>
        public string DataSource {get {if (this.Connection == null) return ""; else return this.Connection.DataSource;}}
        public string Database {get {if (this.Connection == null) return ""; else return this.Connection.Database;}}

		/// <summary>
		/// Reads return null past the last row, through CurrentRowString. Writes past the last row
		/// are silently skipped; otherwise the first write opens an edit through setFieldRowIndex.
		/// </summary>
		public string this[int rowix, string field_name]
		{
		    get {return CurrentRowString(rowix, field_name);}
		    set {setFieldRowIndex(rowix, field_name, value);}
		}

		/// <summary>
		/// Same as the name-based indexer, with the column chosen by its position in Fields.
		/// </summary>
		public string this[int rowix, int field_name_ix]
		{
			get {return CurrentRowString(rowix, Fields[field_name_ix].ColumnName);}
			set {setFieldRowIndex(rowix, Fields[field_name_ix].ColumnName, value);}
		}

		public string PrimaryKey
		{
			get {return _sPrimaryKey;}
			// The value is trimmed on set; a null value throws because ToString is called on it.
			set {_sPrimaryKey = value.ToString().Trim();}
		}
		
		/// <summary>
		/// Opens the shared connection if needed. A second call while a transaction is open reuses
		/// it and returns true instead of nesting.
		/// </summary>
		public bool TransactionBegin()
		{
			if (Connection.State != System.Data.ConnectionState.Open) Connection.Open();

			if (sqlTransaction != null)
				return true;

			sqlTransaction = Connection.BeginTransaction();
			return (sqlTransaction != null);
		}

		public bool TransactionEnd()
		{
			// Commits and clears the field, so the next TransactionBegin starts a fresh
			// transaction. Returns false when none is open.
			if (sqlTransaction != null)
			{
				sqlTransaction.Commit();
				sqlTransaction = null;
				return true;
			}
			return false;
		}

		public bool TransactionRollBack()
		{
			// Rolls back and clears the field in the same way; returns false when nothing is open.
			if (sqlTransaction != null)
			{
				sqlTransaction.Rollback();
				sqlTransaction = null;
				return true;
			}
			return false;
		}

		public SqlConnection Connection
		{
			get {return sqlConnection;}
		}

// STATIC METHODS
		public static ADODbBase InitDatabaseBase(string sDatabase, string stable, bool readOnly, string sConnectionString)
		{
			// Builds the instance with the same steps as InitDatabase: read-only flag, a new
			// unopened SqlConnection, table name and the raw connection string.
			ADODbBase mSql;
			mSql = new ADODbBase ();
			mSql.ReadOnly = readOnly;
			mSql.ConnectionString(sDatabase, sConnectionString);
			mSql.DbTableName=stable;
			mSql.mConnectionString = sConnectionString;
			return mSql;
		}
		
		public static int GetDataBaseRow(ADODbBase mSql, string SqlSelect, ArrayList arList)
		{
			string colnames="";
			// A maxRows of -1 means no limit in the full overload.
			return GetDataBaseRow(mSql, SqlSelect, arList, -1, ref colnames);
		}
		
		public static int GetDataBaseRow(ADODbBase mSql, string SqlSelect, ArrayList arList, int maxRows)
		{
			string colnames="";
			return GetDataBaseRow(mSql, SqlSelect, arList, maxRows, ref colnames);
		}
		
		public static int GetDataBaseRow(ADODbBase mSql, string SqlSelect, ArrayList arList, int maxRows, ref string colnames)
		{
			string coltypes="";
			return GetDataBaseRow(mSql, SqlSelect, arList, maxRows, ref colnames, ref coltypes);
		}

		public static int GetDataBaseRow(ADODbBase mSql, string SqlSelect, ArrayList arList, int maxRows, ref string colnames, ref string coltypes)
		{
			// The list is cleared before the null check, so a caller sees an empty list even when
			// -2 is returned for a null instance.
			arList.Clear();
			if (mSql == null) return -2;
			// The caller owns mSql; its previous result set is replaced here and the instance is
			// not disposed.
			mSql.SelectCommandText = SqlSelect;
			try
			{
				// Any failure from Fill or from reading the rows is turned into a return of -1 by
				// the catch below.
				mSql.Fill (true);
				for (bool bf = mSql.MoveFirst(); bf; bf = mSql.MoveNext())
				{
					// Each row becomes a Hashtable keyed by the lower-cased column name, so
					// "OrderId" is read back as "orderid".
					Hashtable nhsh = new Hashtable ();
					for (int ix = 0; ix < mSql.Fields.Count; ix++)
						nhsh.Add (mSql.Fields[ix].ColumnName.ToLower(), mSql.CurrentRow[ix]);
					arList.Add (nhsh);
					// A maxRows of zero or less keeps every row; a maxRows of 2 stops after the
					// second row has been added.
					if (maxRows > 0 && arList.Count >= maxRows) break;
				}
				
				// Names are appended to whatever the caller passed in, each followed by a comma:
				// columns Id and Name give "Id,Name,".
				for (int ix = 0; ix < mSql.Fields.Count; ix++)
					colnames += mSql.Fields[ix].ColumnName + ",";

				// Type names come from DataColumn.DataType.Name, for example "Int32,String,".
				for (int ix = 0; ix < mSql.Fields.Count; ix++)
					coltypes += mSql.Fields[ix].DataType.Name + ",";
			}
			catch
			{
				return -1;
			}
			return arList.Count;
		}
		
		public static int GetDataBaseRow(ADODbBase mSql, string SqlSelect, Hashtable nData)
		{
			nData.Clear ();
			// A null instance returns the count of the freshly cleared table, which is 0. A failed
			// query returns -1 and no rows also gives 0.
			if (mSql == null) return nData.Count;
			mSql.SelectCommandText = SqlSelect;
			try
			{
				mSql.Fill (true);
				if (mSql.MoveFirst())
				{
					for (int ix = 0; ix < mSql.Fields.Count; ix++)
						nData.Add (mSql.Fields[ix].ColumnName.ToLower(), mSql.CurrentRow[ix]);
				}
			}
			catch
			{
				return -1;
			}
			return nData.Count;
		}
		
		public static HashtableIgnoreCase GetDataBaseRow(string sConnectionString, string SqlSelect)
		{
			// Runs the query on a throw-away read-only instance and returns null for no row.
			// Otherwise the row is copied into a case-insensitive table.
			Hashtable ht = GetDataBaseRow ("", "", true, sConnectionString, SqlSelect);
			if (ht == null || ht.Count == 0) return null;
			HashtableIgnoreCase oht = new HashtableIgnoreCase ();
			foreach (string s in ht.Keys) oht[s] = ht[s];
			ht.Clear();
			return oht;
		}
		
		public static Hashtable GetDataBaseRow(string sDatabase, string stable, bool readOnly, string sConnectionString, string SqlSelect)
		{
			string colnames="";
			return GetDataBaseRow(sDatabase, stable, readOnly, sConnectionString, SqlSelect, ref colnames);
		}
		public static Hashtable GetDataBaseRow(string sDatabase, string stable, bool readOnly, string sConnectionString, string SqlSelect, ref string colnames)
		{
			// Creates and disposes its own instance. The result is null for no instance, for any
			// failure (the catch swallows it), or for no row when readOnly is true.
			Hashtable nData=null;
			ADODbBase mSql = InitDatabase(sDatabase, stable, readOnly, sConnectionString);
			if (mSql == null) return null;
			mSql.SelectCommandText = SqlSelect;
			try
			{
				mSql.Fill (true);
				if (mSql.MoveFirst())
				{
					nData = new Hashtable ();
					for (int ix = 0; ix < mSql.Fields.Count; ix++)
						nData.Add (mSql.Fields[ix].ColumnName.ToLower(), mSql.CurrentRow[ix]);
						
					// Passing colnames as null skips the name list.
					if (colnames != null)
					{
						for (int ix = 0; ix < mSql.Fields.Count; ix++)
							colnames += mSql.Fields[ix].ColumnName + ",";
					}
				}
				else
				{
					// With readOnly false, a missing row yields an empty Hashtable instead of
					// null, so callers can fill it and insert it.
					if (readOnly == false)
						nData = new Hashtable();
				}
			}
			catch
			{
			}
			DisposeControl(ref mSql);
			return nData;
		}

		public string GetDataBaseRowsAsCSVString(bool includeColumnHeaders, string excludeColumns)
		{
			ArrayByte ab = new ArrayByte();
			// The list of excluded names is lower-cased and given a trailing comma, so each column
			// is tested as "name," against it, e.g. "guid,notes,".
			excludeColumns = excludeColumns.ToLower() + ",";

			if (includeColumnHeaders)
			{
					for (int ix = 0; ix < Fields.Count; ix++)
					{
						if (excludeColumns.Contains(Fields[ix].ColumnName.ToLower() + ",")) continue;
						// With headers on, the header line is written before any data row.
						ab.Append((ix>0?",":"") + Fields[ix].ColumnName);
					}
				ab.Append("\r\n");
			}

            // Walks the rows already loaded in this instance rather than running a query.
            for (int jx = 0; jx < this.count; jx++)
            {
				string kval = "";
                // Setting Current_RowIndex goes through MoveIndex, which ends any open edit on the
                // previous row.
                this.Current_RowIndex = jx;
                for (int ix = 0; ix < Fields.Count; ix++)
                {
					if (excludeColumns.Contains(Fields[ix].ColumnName.ToLower() + ",")) continue;
					// Each cell is read through BaseRout.DefaultValue, the same conversion used by
					// the other string getters.
					kval = BaseRout.DefaultValue(CurrentRow[ix]);
					// A value that contains a comma is wrapped in double quotes so it stays one
					// field.
					if (kval.Contains(",")) kval = "\"" + kval + "\"";
                    ab.Append((ix > 0 ? "," :"")+kval);
                }
                ab.Append("\r\n");
            }
			return ab.ToString();
		}

		public static string[] GetDataBaseRowsAsCSVString(string sConnectionString, string SqlSelect, bool includeColumnHeaders, int maxRows)
		{
			// A read-only throw-away instance. The lines are built without quoting, and any
			// failure returns an empty array.
			ADODbBase mSql = InitDatabase("", "", true, sConnectionString);
			string[] strs = new string[0];
			string sStr = "";
			int rowIx = 0;
			if (mSql == null) return strs;
			mSql.SelectCommandText = SqlSelect;
			try
			{
				mSql.Fill (true);
				bool bStatus = mSql.MoveFirst();
				if (bStatus == false) return strs;

				if (includeColumnHeaders)
				{
					// The array is sized to count or count+1, so when maxRows stops the loop early
					// the remaining slots stay null.
					strs = new string[mSql.count+1];
					for (int ix = 0; ix < mSql.Fields.Count; ix++)
						sStr += mSql.Fields[ix].ColumnName + ",";
					// The last character is cut off to drop the trailing comma from the header
					// line.
					sStr = sStr.Substring(0, sStr.Length-1);
					strs[rowIx++] = sStr;
				}
				else
					strs = new string[mSql.count];
				while (bStatus)
				{
					sStr = "";
					for (int ix = 0; ix < mSql.Fields.Count; ix++)
						sStr = sStr + mSql.CurrentRow[ix] + ",";
					sStr = sStr.Substring(0, sStr.Length-1);
					strs[rowIx] = sStr;
					// The check runs after the row is stored: with headers and maxRows 2, rows
					// land in slots 1 and 2 and then the loop breaks.
					if (maxRows > 0 && rowIx >= maxRows) break;
					bStatus = mSql.MoveNext();
					rowIx++;
				}
			}
			catch
			{
				return new string[0];
			}
			return strs;
		}
		
		public static bool UpdateDataBaseRow(string sDatabase, string stable, bool readOnly, string sConnectionString, string SqlSelect, Hashtable nData)
		{
			// Flattens the table into alternating name and value strings, e.g. {a:1,b:2} becomes
			// ["a","1","b","2"] in hashtable enumeration order.
			string[] strs = new string[nData.Count * 2];
			int tot = 0;
			foreach (string s in nData.Keys)
			{
				strs[tot++] = s;
                strs[tot++] = BaseRout.DefaultValue(nData[s]);
			}
			return UpdateDataBaseRow (sDatabase, stable, readOnly, sConnectionString, SqlSelect, strs);
		}

		public static bool UpdateDataBaseRow(string sDatabase, string stable, bool readOnly, string sConnectionString, string SqlSelect, string[] nData)
		{
			// Updates the first row returned by SqlSelect, or inserts a row when there is none.
			// readOnly must be false so that Fill builds the update commands.
			bool bRetStatus=false;

			ADODbBase mSql = InitDatabase(sDatabase, stable, readOnly, sConnectionString);
			if (mSql == null) return false;
			mSql.SelectCommandText = SqlSelect;
			try
			{
				mSql.Fill (true);
				if (mSql.MoveFirst() == false)
					mSql.CreateRowNewRecord (nData);
				else
				{
					for (int ix = 0; ix < nData.Length; ix++)
					{
						// nData holds pairs: nData[ix] is a column name and nData[ix+1] its value.
						// The extra ix++ below makes the loop advance two per pass, so the length
						// must be even.
						mSql.CurrentRow[nData[ix]] = nData[ix+1];
						ix++;
					}
				}
				// Sends the change; any failure is rethrown with the select text added to the
				// message.
				mSql.Update ();
				bRetStatus = true;
			}
			catch (Exception e)
			{
				throw new Exception ("Failed to get Record '" + SqlSelect + "'\r\n" + e.Message);
			}

			return bRetStatus;
		}

        public void Initialize()
        {
        }



////////////////      EXCEL

        public static ADODbBase InitXlsDatabase(string Xls_File)
        {
            // Jet OLE DB with HDR=NO, so the first sheet row is read as data and the provider
            // supplies the column names. The connection stays open until Dispose.
            ADODbBase mSql;
            mSql = new ADODbBase();
            mSql.ReadOnly = true;
            mSql.DbTableName = "";
            mSql.mConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + Xls_File + ";Extended Properties=\"Excel 8.0;HDR=NO\"";
            mSql.oledb = new OleDbConnection (mSql.mConnectionString);
            mSql.oledb.Open();
            return mSql;
        }

        public int SelectCommandXls(string Worksheet)
        {
            OleDbDataAdapter Myda = new OleDbDataAdapter();
            // Dots in the sheet name are replaced with '#' and "$" is appended to form the sheet
            // reference, e.g. "a.b" becomes "[a#b$]".
            Myda.SelectCommand = new OleDbCommand("select * from [" + Worksheet.Replace(".", "#") + "$]", oledb);

            if (mDataSet == null) mDataSet = new DataSet();

            // Besides emptying the tables, ClearDataSet disposes any SQL adapter and resets the
            // editing flag.
            ClearDataSet();

            Myda.Fill(mDataSet);

            // Only the first table's rows are counted; the cursor index is not reset here.
            this.count = 0;
            if (mDataSet.Tables.Count > 0)
                count = mDataSet.Tables[0].Rows.Count;
            return count;
        }

        private string AddWithComma(string strSource, string strAdd)
        {
            // Joins with a separator only after the first item: "" and "A" give "A", then "A" and
            // "B" give "A, B".
            if (strSource != "")
            {
                strSource = strSource = strSource + ", ";
            }
            return strSource + strAdd;
        }

        private string AddWithAnd(string strSource, string strAdd)
        {
            if (strSource != "")
            {
                strSource = strSource = strSource + " and ";
            }
            return strSource + strAdd;
        }

        /// <summary>
        /// Builds positional INSERT and UPDATE commands for a sheet. Parameters run in column
        /// order, plus one final UPDATE parameter for the WHERE on the first column.
        /// </summary>
        private void OleSetSheetQueryAdapter(OleDbConnection _oleConn, OleDbDataAdapter oleda, DataTable dt, string SheetName)
        {
            int i = 0;

            try
            {
                string strFields = "";
                string strValues = "";
                string strUpdates = "";
                string strFilter = "";
                strFilter = AddWithAnd(strFilter, dt.Columns[0].ColumnName + "=?");
                // Columns F1 and F2 give "INSERT INTO [S] (F1, F2) Values (?, ?)" and "Update [S]
                // Set F1=?, F2=? Where F1=?".
                strFilter = " Where " + strFilter;
                for (i = 0; i < dt.Columns.Count; i++)
                {
                    strFields = AddWithComma(strFields, dt.Columns[i].ColumnName);
                    strValues = AddWithComma(strValues, "?");
                    strUpdates = AddWithComma(strUpdates, dt.Columns[i].ColumnName + "=?");
                }
                string mSheet = "[" + SheetName + "]";
                strFields = "INSERT INTO " + mSheet + " (" + strFields + ") Values (" + strValues + ")";
                strUpdates = "Update " + mSheet + " Set " + strUpdates + strFilter;

                // '#' and '/' in the command text are replaced by fixed escape sequences before
                // the commands are created.
                strUpdates = strUpdates.Replace("#", "_x002E_").Replace("/", "_x002F_");
                strFields = strFields.Replace("#", "_x002E_").Replace("/", "_x002F_");
                strFilter = strFilter.Replace("#", "_x002E_").Replace("/", "_x002F_");
                oleda.InsertCommand = new OleDbCommand(strFields, _oleConn);
                oleda.UpdateCommand = new OleDbCommand(strUpdates, _oleConn);
                // 添加参数 
                System.Data.OleDb.OleDbParameter oledbParamINSERT = null;
                System.Data.OleDb.OleDbParameter oledbParamUPDATE = null;

                for (i = 0; i < dt.Columns.Count; i++)
                {
                    // The type name string becomes each parameter's initial value; at Update the
                    // adapter overwrites it with the row value named by SourceColumn.
                    oledbParamINSERT = new System.Data.OleDb.OleDbParameter("?", dt.Columns[i].DataType.ToString());
                    oledbParamUPDATE = new System.Data.OleDb.OleDbParameter("?", dt.Columns[i].DataType.ToString());
                    oledbParamINSERT.SourceColumn = dt.Columns[i].ColumnName;
                    oledbParamUPDATE.SourceColumn = dt.Columns[i].ColumnName;
                    oleda.InsertCommand.Parameters.Add(oledbParamINSERT);
                    oleda.UpdateCommand.Parameters.Add(oledbParamUPDATE);
                    oledbParamINSERT = null; oledbParamUPDATE = null;
                }
                i = 0;
                // The WHERE parameter reads the Original version of the first column, so a row
                // whose first cell was edited is still found by its old value.
                oledbParamUPDATE = new System.Data.OleDb.OleDbParameter("?", dt.Columns[i].DataType.ToString());
                oledbParamUPDATE.SourceColumn = dt.Columns[i].ColumnName; oledbParamUPDATE.SourceVersion = DataRowVersion.Original;
                oleda.UpdateCommand.Parameters.Add(oledbParamUPDATE);
            }
            catch (Exception ex2)
            {
                throw ex2;
            }
        }


        public int SelectCommandXls(string Xls_File, bool addHdr, object[] allDataSets, object[] AllAdapters)
        {
            // Reads the workbook through a separate temporary instance; only this instance's
            // mDataSet is replaced, ending as the last sheet loaded. The ACE provider is used for
            // .xlsx and Jet otherwise, both with HDR=NO and IMEX=1.
            ADODbBase mSql;
            mSql = new ADODbBase();
            mSql.ReadOnly = true;
            mSql.DbTableName = "";
            if (Xls_File.EndsWith(".xlsx"))
                mSql.mConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                    "Data Source=" + Xls_File + ";Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\"";
            else
                mSql.mConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                    "Data Source=" + Xls_File + ";Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1\"";
            mSql.oledb = new OleDbConnection(mSql.mConnectionString);
            mSql.oledb.Open();

            // The caller must size allDataSets and AllAdapters for every matched sheet, and
            // AllAdapters for one slot more.
            string[] sheets = mSql.GetAllXlsWorksheets();

            OleDbDataAdapter Myda;
            string query = "";

            int tableIx = 0;
            //put the test sheets first, then the alloutput sheet
            for (int loop = 0; loop < 3; loop++)
            {
                for (int i = 0; i < sheets.Length; i++)
                {
                    // Pass 0 takes names starting with "'test", pass 1 names starting with "test",
                    // pass 2 only "alloutput$". Sheets "'test a$'", "test1$" and "AllOutput$"
                    // therefore load in that order, each once.
                    string startsWith = loop == 0 ? "'test" : "test";
                    var isTest1 = sheets[i].ToLower().StartsWith(startsWith);
                    if (loop == 2) isTest1 = sheets[i].ToLower() == "alloutput$";
                    if (isTest1)
                    {
                        // Quotes are stripped and '#' is turned back into '.' to form the query's
                        // sheet reference.
                        query = "select * from [" + sheets[i].Replace("'", "").Replace("#", ".") + "]";
                        mDataSet = new DataSet();
                        Myda = new OleDbDataAdapter();
                        Myda.SelectCommand = new OleDbCommand(query, mSql.oledb);
                        // FillSchema runs before Fill so the table carries column types and keys
                        // before the rows arrive.
                        Myda.FillSchema(mDataSet, SchemaType.Mapped);
                        Myda.Fill(mDataSet);

                        // Gives each sheet's adapter its own INSERT and UPDATE commands so the
                        // caller can write that sheet back.
                        OleSetSheetQueryAdapter(mSql.oledb, Myda, mDataSet.Tables[0], sheets[i]);

                        // The table is renamed to the sheet name as listed, so the caller can tell
                        // the DataSets apart.
                        mDataSet.Tables[0].TableName = sheets[i];
                        AllAdapters[tableIx] = Myda;
                        allDataSets[tableIx++] = mDataSet;
                    }
                }
            }
            // The slot after the last adapter receives the OLE DB connection the adapters'
            // commands use; it is closed here.
            AllAdapters[tableIx] = mSql.oledb;
            mSql.oledb.Close();
            // Returns the number of sheets loaded, which is also the index of the connection slot.
            return tableIx;
        }

        public static ADODbBase InitXlsDatabaseIntermixed(string Xls_File)
        {
            ADODbBase mSql;
            mSql = new ADODbBase();
            mSql.ReadOnly = true;
            mSql.DbTableName = "";
            // Same connection setup as SelectCommandXls. The connection is left open for the other
            // Excel members and closed by Dispose.
            if (Xls_File.EndsWith(".xlsx"))
                mSql.mConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                    "Data Source=" + Xls_File + ";Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\"";
            else
                mSql.mConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                    "Data Source=" + Xls_File + ";Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1\"";
            mSql.oledb = new OleDbConnection(mSql.mConnectionString);
            mSql.oledb.Open();
            return mSql;
        }

        
        public string XlsWorksheetToCSV(string Worksheet)
        {
            // Needs the OLE DB connection opened by an Excel initializer. A missing "$" is added
            // and dots become '#' for the sheet reference.
            if (!Worksheet.EndsWith("$")) Worksheet += "$";
            
            OleDbDataAdapter da = new OleDbDataAdapter();
            da.SelectCommand = new OleDbCommand("select * from [" + Worksheet.Replace(".", "#") + "]", oledb);
            string sContents = string.Empty;
            
            if (mDataSet == null) mDataSet = new DataSet();

            ClearDataSet();

            da.Fill(mDataSet);

            if (mDataSet.Tables.Count > 0)
            {
                // Every cell is followed by a comma and every row by "\n", with no quoting: a row
                // A,B gives "A,B,\n".
                for (int i = 0; i < mDataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = mDataSet.Tables[0].Rows[i];
                    for (int c = 0; c < mDataSet.Tables[0].Columns.Count; c++)
                        sContents += dr[c].ToString() + ",";
                    sContents += "\n";
                }
            }
            return sContents;
        }

        public string[] GetAllXlsWorksheets()
        {
            // Needs the OLE DB connection open. The names come from the provider's table schema
            // rows.
            DataTable dt = oledb.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            string[] worksheets = new string[dt.Rows.Count];
            int i = 0;
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    worksheets[i] = row["TABLE_NAME"].ToString();
                }
                catch (Exception exp)
                {
                    BaseRout.LogException(exp, string.Format("Error : GetAllXlsWorksheets failed: {0}", exp.Message));
                }
                i++;
            }
            return worksheets;
        }
///////////////////////
		
		public void ConnectionString(string connName, string ConnString)
		{
            // The SqlConnection is created but not opened; adapters and ExecuteCommand open it on
            // use. connName is kept as mDatabase for the second lookup in DoUpdate.
            ConnString = CleanDBConnection.cleanString(ConnString);
			this.mDatabase = connName;
			sqlConnection = new SqlConnection ();
			sqlConnection.ConnectionString = ConnString;
			mCloseWhenFinished = true;
			mConnectionString = ConnString;
		}

		public bool ReadOnly
		{
			get {return mReadOnly;}
			set {mReadOnly = value;}
		}

		public DataSet DataSet
		{
			// Returns the live DataSet, so callers can change it directly.
			get {return mDataSet;}
		}

		public int Count
		{
			// The CSV loader sets this directly; it must not exceed the row count of the current
			// table or the cursor will index past the end.
			set {count = value;}
			get {return count;}
		}

		public int PrimaryKeyIndex
		{
			get 
			{
                // A key index already found is returned as is; otherwise the current table's first
                // primary-key column is looked up and cached, and the value stays -1 without one.
                if (this.mPrimaryKeyIndex >= 0) return this.mPrimaryKeyIndex;
                if (mDataSet != null && mDataSet.Tables != null && mDataSet.Tables.Count > 0)
				if (mDataSet.Tables[table_index].PrimaryKey.Length > 0)
					this.mPrimaryKeyIndex = mDataSet.Tables[table_index].PrimaryKey [0].Ordinal;
				return this.mPrimaryKeyIndex;
			}
		}

		public static SqlParameter MakeParameter(string ParamName, object Value)
		{
			// Creates an input parameter; the value's type decides the SQL type.
			SqlParameter parameter = new SqlParameter(ParamName, Value); 
			parameter.Direction = ParameterDirection.Input;
			return parameter;
		}

		public static object ExecuteScalarSql(string connStr, string mySqlStatement, System.Collections.Generic.Dictionary<string, object> parameters, int timeOutValue)
		{
			object retVal = null;
			// Each call opens its own connection, which the finally block closes even when the
			// query fails.
			using (SqlConnection conn = new SqlConnection(connStr))
			{
				try
				{
					conn.Open();

					using (SqlCommand cmd = new SqlCommand(FixSQLStatement(mySqlStatement), conn))
					{
						// > 0, use that value otherwise use the default value
						cmd.CommandType = CommandType.Text;
						// A value of zero or less keeps SqlCommand's own default timeout.
						if (timeOutValue > 0)
						{
							cmd.CommandTimeout = timeOutValue;
						}

						// Dictionary keys are used exactly as given as parameter names, so they
						// must carry the '@' prefix used in the SQL text.
						if (parameters != null && parameters.Count > 0)
						{
							foreach(string s in parameters.Keys)
							{
								SqlParameter p = new SqlParameter(s, parameters[s]);
								p.Direction = ParameterDirection.Input;
								cmd.Parameters.Add(p);
							}
						}
						retVal = cmd.ExecuteScalar();
					}
				}
				catch (Exception ex)
				{
					// Errors are not swallowed here and reach the caller.
					throw ex;
				}
				finally
				{
					// Close the Database
					conn.Close();
				}
			}
			return retVal;
		}

		public static string FixSQLStatement(string sqlStr)
		{
			int totalRecds=0;
			return FixSQLStatement(sqlStr, ref totalRecds);
		}
		/// <summary>
		/// totalRecds counts ';'-separated parts after trailing semicolons are removed: "a;b;"
		/// gives 2 and "a" gives 1. It is counted on the text before cleaning.
		/// </summary>
		public static string FixSQLStatement(string sqlStr, ref int totalRecds)
		{
            totalRecds = sqlStr.TrimEnd(new char[] { ';' }).Split(';').Length;
			return CleanQuery.cleanString(sqlStr);
		}

		public static int ExecSqlStatement(string connStr, string mySqlStatement, System.Data.SqlClient.SqlParameter[] myParams, int timeOutValue)
		{
			// Returns the rows affected, or -1 when anything fails, since the empty catch swallows
			// the error.
			int numSkipped = -1;
			using (SqlConnection conn = new SqlConnection(connStr))
			{
				try
				{
					conn.Open();

					using (SqlCommand cmd = new SqlCommand(FixSQLStatement(mySqlStatement), conn))
					{
						// > 0, use that value otherwise use the default value
						cmd.CommandType = CommandType.Text;
						if (timeOutValue > 0)
						{
							cmd.CommandTimeout = timeOutValue;
						}
						if (myParams != null)
						{
							// The caller's SqlParameter objects are added directly; a parameter
							// already owned by another command's collection makes Add throw, which
							// also ends as -1.
							foreach (System.Data.SqlClient.SqlParameter param in myParams)
							{
								cmd.Parameters.Add(param);
							}
						}
						numSkipped = cmd.ExecuteNonQuery();
					}
				}
				catch { }
				finally
				{
					// Close the Database
					conn.Close();
				}
			}
			return numSkipped;
		}

		public static int ExecSqlStatement(string connStr, string mySqlStatement, System.Collections.Generic.Dictionary<string, object> parameters, int timeOutValue)
		{
			// Same as the array overload, with parameters built from dictionary pairs.
			int numSkipped = -1;
			using (SqlConnection conn = new SqlConnection(connStr))
			{
				try
				{
					conn.Open();

					using (SqlCommand cmd = new SqlCommand(FixSQLStatement(mySqlStatement), conn))
					{
						// > 0, use that value otherwise use the default value
						cmd.CommandType = CommandType.Text;
						if (timeOutValue > 0)
						{
							cmd.CommandTimeout = timeOutValue;
						}

						if (parameters != null && parameters.Count > 0)
						{
							foreach(string s in parameters.Keys)
							{
								SqlParameter p = new SqlParameter(s, parameters[s]);
								p.Direction = ParameterDirection.Input;
								cmd.Parameters.Add(p);
							}
						}
						numSkipped = cmd.ExecuteNonQuery();
					}
				}
				catch { }
				finally
				{
					// Close the Database
					conn.Close();
				}
			}
			return numSkipped;
		}

		public int ExecuteCommand (string CmdText)
		{
			string ErrStr="";
			// The error text is discarded; only the -1 result shows a failure.
			return ExecuteCommand(CmdText, ref ErrStr);
		}

		public int ExecuteCommand (string CmdText, ref string ErrStr)
		{
			int numSkipped=-1;
			ErrStr = "";
			SqlCommand mCommand = null;
			try
			{
				// Uses the shared connection, opening it if it is closed and leaving it open
				// afterwards.
				if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
				mCommand = sqlConnection.CreateCommand();
				// An external mSqlTran wins over the instance's own transaction, so the command
				// runs in whichever one is active.
				if (mSqlTran != null)
					mCommand.Transaction = mSqlTran;
				else if (sqlTransaction != null)
					mCommand.Transaction = sqlTransaction;
				mCommand.CommandText = FixSQLStatement(CmdText);
				mCommand.CommandTimeout = CommandTimeout;
				numSkipped = mCommand.ExecuteNonQuery();
				mCommand.Dispose();
			}
			catch (Exception e)
			{
				// On failure ErrStr receives the full exception text, including the stack, and the
				// method returns -1.
				ErrStr = e.ToString();
				if (mCommand != null) mCommand.Dispose();
			}
			return numSkipped;
		}
		
		public int ExecuteCommand (string CmdText, ref string ErrStr, int commandTimeout)
		{
			int numSkipped=-1;
			ErrStr = "";
			SqlCommand mCommand = null;
			try
			{
				if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
				mCommand = sqlConnection.CreateCommand();
				if (mSqlTran != null)
					mCommand.Transaction = mSqlTran;
				else if (sqlTransaction != null)
					mCommand.Transaction = sqlTransaction;
				// Unlike the other overload, the text is sent without FixSQLStatement.
				mCommand.CommandText = CmdText;
				// A value of -1 keeps SqlCommand's default timeout rather than the CommandTimeout
				// field.
				if (commandTimeout != -1)
					mCommand.CommandTimeout = commandTimeout;
				numSkipped = mCommand.ExecuteNonQuery();
				mCommand.Dispose();
			}
			catch (Exception e)
			{
				ErrStr = e.ToString();
				if (mCommand != null) mCommand.Dispose();
			}
			return numSkipped;
		}

        public bool Fill(bool refresh)
        {
            // Loads with primary-key information.
            return this.Fill(refresh, true);
        }
        
        public bool Fill_Xml(string select_Command)
        {
            //initialise dataset
            mDataSet.ReadXml(new System.IO.StringReader(this.XmlText), XmlReadMode.InferSchema);
            
            // The table is the word after the first "from" in SelectCommandText, lower-cased:
            // "select * from Orders" selects table "orders".
            string[] args = SelectCommandText.ToLower().Split(' ');
            for (int iix = 0; iix < args.Length-1; iix++)
            {
                if (args[iix] == "from")
                {
                    this.DbTableName = args[iix+1];
                    break;
                }
            }
            
            count = 0;
            table_index = -1;
            if (mDataSet.Tables != null && mDataSet.Tables.Count > 0)
            {
                // Table names are compared lower-cased; table_index stays -1 and count 0 when
                // nothing matches.
                for (int kix = 0; kix < mDataSet.Tables.Count; kix++)
                {
                    if (mDataSet.Tables[kix].TableName.ToLower() == DbTableName)
                    {
                        table_index = kix;
                        break;
                    }
                }
                if (table_index >= 0)
                    count = mDataSet.Tables[table_index].Rows.Count;
            }
            return (count > 0);
        }
        
        public bool Fill(bool refresh, bool AddKeyInfo)
        {
            // With no filter, sort, table or query text there is nothing to run, so the method
            // returns false before touching the loaded data.
            if (this.mFillFilter == "" && this.mFillSort == "" && this.DbTableName == "" && this.SelectCommandText == "")
            {
                return false;
            }

            this.DbTableName = CleanPath.cleanString(this.DbTableName);
            // A "contact_no =" filter containing '+' is split there. With "contact_no =
            // 'abc+def,ghi'" the first part becomes "name = 'abc", the second is cut at its comma
            // with a quote added ("def'"), and the result is "name = 'abcdef'", before
            // Clean_For_Sql.
            if (mFillFilter.StartsWith("contact_no =") && mFillFilter.Contains("+"))
            {
                string[] vals = this.mFillFilter.Split('+');
                if (vals.Length >= 2)
                {
                    string csFilter = BaseRout.Clean_For_Sql(vals[0].Replace("contact_no", "name"));
                    string csFilter2 = BaseRout.Clean_For_Sql(vals[1].TrimStart('+'));
                    if (csFilter2.IndexOf(',') >= 0)
                        csFilter2 = csFilter2.Substring(0, csFilter2.IndexOf(',')) + "'";
                    csFilter += csFilter2.Trim();
                    mFillFilter = csFilter;
                }
            }
            else
            {
                mFillFilter = CleanQuery.cleanString(mFillFilter);
            }

            // Count and cursor are reset before loading, so a failed fill leaves zero rows
            // visible.
            count = 0;
            curr_index = 0;
			// An existing SelectCommandText is kept across fills; a table-only select is built
			// only when the text is empty.
			if (mFillFilter == "" && mFillSort == "" && DbTableName != "" && SelectCommandText == "")
			{
				SelectCommandText = "select * from " + DbTableName + "";
			}

			if (mFillFilter != "" || mFillSort != "")
			{
				// A filter or sort always builds the text again: table "t", fields [a,b], filter
				// "x=1" and sort "a" give "select a,b from t where x=1 order by a".
				if (mFillFields.Count > 0)
				{
					this.SelectCommandText = "select " + BaseRout.Clean_For_Sql((string)mFillFields[0]);
					for (int ix = 1; ix < mFillFields.Count; ix++)
					{
						this.SelectCommandText += "," + BaseRout.Clean_For_Sql((string)mFillFields[ix]);
					}
					this.SelectCommandText += " from " + DbTableName + "";
				}
                else
                {
                    this.SelectCommandText = "select * from " + DbTableName + "";
                }
                if (mFillFilter != "")
                {
                    this.SelectCommandText += " where " + mFillFilter;
                }
                if (mFillSort != "")
                {
                    this.SelectCommandText += " order by " + BaseRout.Clean_For_Sql(mFillSort);
                }
			}
			
			try
			{
                // Reset after ClearDataSet drops every table and relation, so columns from a
                // previous query cannot merge into this one.
                this.ClearDataSet();
                // Makes Select and Find string comparisons on the loaded data case-insensitive.
                mDataSet.CaseSensitive = false;
                mDataSet.Reset();

                if (isXml)
                {
                    return this.Fill_Xml(SelectCommandText);
                }

                if (mLookupDA != null) mLookupDA.Dispose();

				mLookupDA = new SqlDataAdapter(CleanQuery.cleanString(SelectCommandText), sqlConnection);
                // Only writable instances get a command builder; read-only fills cannot be sent
                // back.
                if (mReadOnly == false)
                {
                    if (lookupCB != null) lookupCB.Dispose();
                    lookupCB = new SqlCommandBuilder (mLookupDA);
                }
				// AddWithKey brings in the primary key, which PrimaryKeyIndex, the command builder
				// and DataRow lookups rely on.
				if (AddKeyInfo)
					mLookupDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;
				else
					mLookupDA.MissingSchemaAction = MissingSchemaAction.Add;
				// The default 30 is replaced by 300 seconds; any other value is used as set.
				if (CommandTimeout != DEFAULT_COMMANDTIMEOUT)
					mLookupDA.SelectCommand.CommandTimeout = CommandTimeout;
				else
					mLookupDA.SelectCommand.CommandTimeout = 300; //default timeout
				// count is the number of rows added by the adapter.
				count = mLookupDA.Fill (mDataSet);
				
				// After Reset the loaded table is at index 0, so table_index is expected to be 0
				// for SQL fills.
				if (mDataSet.Tables.Count > 0)
					if (mDataSet.Tables [table_index].PrimaryKey.Length > 0)
					{
						this.mPrimaryKeyIndex = mDataSet.Tables [table_index].PrimaryKey [0].Ordinal;
					}
			}
			catch (Exception e)
			{
				// Every failure is rethrown as an ApplicationException with the original as inner
				// exception.
				throw new ApplicationException ("Failed to load into dataset: " + e.Message + "\r\n", e);
			}
			return (count > 0);
		}

        public DataColumnCollection Fields
		{
			// Columns of the current table; this throws if nothing has been loaded or table_index
			// is -1.
			get {return mDataSet.Tables[table_index].Columns;}
		}

		public void FillColumnSchema()
		{
			// Loads only the schema, not rows. An existing adapter is reused, so its command may
			// come from an earlier query.
			if (mLookupDA == null)
				mLookupDA = new SqlDataAdapter(SelectCommandText, sqlConnection);
			mLookupDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			mLookupDA.FillSchema(mDataSet, SchemaType.Source);
		}

		public string FillFilter
		{
			get {return mFillFilter;}
			set {mFillFilter = value;}
		}

		public string FillSort
		{
			get {return mFillSort;}
			set {mFillSort = value;}
		}

        public string GetStringKeysValuesXml(int rowix)
        {
            // Returns an empty string past the last row. Each column is written as
            // "<Name>value</>" with the value unescaped, e.g. "<id>5</><name>x</>".
            if (rowix >= mDataSet.Tables[table_index].Rows.Count)
                return "";
            ArrayByte ab = new ArrayByte ();
            DataRow dr = mDataSet.Tables[table_index].Rows[rowix];
            for (int ix = 0; ix < Fields.Count; ix++)
            {
                ab.Append ("<" + Fields[ix].ColumnName + ">" + BaseRout.DefaultValue(dr[ix]) + "</>");
            }
            string sStr = ab.ToString();
            ab.Clear();
            return sStr;
        }

        public string GetStringKeysValuesXml2(int rowix, System.IFormatProvider format)
        {
            if (rowix >= mDataSet.Tables[table_index].Rows.Count)
                return "";
            ArrayByte ab = new ArrayByte();
            DataRow dr = mDataSet.Tables[table_index].Rows[rowix];
            DateTime d1;
            string s1;
            
            for (int ix = 0; ix < Fields.Count; ix++)
            {
                // Only non-null DateTime columns are formatted with the given provider; all other
                // columns use the shared conversion.
                if (format != null && dr[ix] != null && dr[ix] != DBNull.Value && mDataSet.Tables[table_index].Columns[ix].DataType.ToString() == "System.DateTime")
                {
                    try
                    {
                        d1 = (DateTime)dr[ix];
                        s1 = d1.ToString(format);
                    }
                    catch
                    {
                        s1 = BaseRout.DefaultValue(dr[ix]);
                    }
                }
                else
                    s1 = BaseRout.DefaultValue(dr[ix]);
                
                ab.Append("<" + Fields[ix].ColumnName + ">" + s1 + "</>");
            }
            string sStr = ab.ToString();
            ab.Clear();
            return sStr;
        }

        public string GetStringCSV()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            DataTable dtab = mDataSet.Tables[table_index];            
            // Each row from GetStringCSV(int) already ends in a comma and is followed by "\r\n".
            for (int ix = 0; ix < dtab.Rows.Count; ix++)
            {
                string sText = GetStringCSV(ix);
                sb.Append(sText + "\r\n");
            }
            return sb.ToString();
        }

        public string GetStringCSV(int rowix)
        {
            if (rowix >= mDataSet.Tables[table_index].Rows.Count)
                return "";
            string sText = "";
            DataRow dr = mDataSet.Tables[table_index].Rows[rowix];
            for (int ix = 0; ix < dr.ItemArray.Length; ix++)
            {
                // String cells are quoted and others are not; DBNull is not a string, so it is
                // never quoted. The row (5,"ab") gives 5,"ab",.
                if (dr.ItemArray[ix].GetType().ToString() == "System.String")
                    sText += "\"" + BaseRout.DefaultValue(dr[ix]) + "\",";
                else
                    sText += BaseRout.DefaultValue(dr[ix]) + ",";
            }
            return sText;
        }

        public string GetStringKeysValuesXml_TData(int rowix)
        {
            if (rowix >= mDataSet.Tables[table_index].Rows.Count)
                return "";
            ArrayByte ab = new ArrayByte();
            DataRow dr = mDataSet.Tables[table_index].Rows[rowix];
            for (int ix = 0; ix < Fields.Count; ix++)
            {
                // Columns whose value converts to an empty string are left out, and every kept
                // value is passed through TDATA_Encode.
                if (BaseRout.DefaultValue(dr[ix]) != "")
                    ab.Append("<" + Fields[ix].ColumnName + ">" + SELVARA.Console.BaseRout.TDATA_Encode(BaseRout.DefaultValue(dr[ix]), true) + "</>");
            }
            string sStr = ab.ToString();
            ab.Clear();
            return sStr;
        }
        
		public void SetStringKeysValuesXml_TData(int rowix, string XMLData)
		{
			HashtableIgnoreCase nhsh = new HashtableIgnoreCase(); 
			// Assigning StringKeysValuesXml parses the text into the hashtable, which is applied
			// and then cleared.
			nhsh.StringKeysValuesXml = XMLData;
			SetStringKeysValuesXml_TData (rowix, nhsh);
			nhsh.Clear();
		}

		public void SetStringKeysValuesXml_TData(HashtableIgnoreCase nhsh)
		{
			// Applies the values to the row under the cursor.
			SetStringKeysValuesXml_TData(Current_RowIndex, nhsh);
		}

		public void SetStringKeysValuesXml_TData(int rowix, HashtableIgnoreCase nhsh)
		{
			// Rows past the end are ignored. Only columns present in the hashtable change, each
			// decoded with TDATA_Decode and written through setFieldRowIndex, which opens an edit.
			if (rowix >= mDataSet.Tables[table_index].Rows.Count)
				return;
			DataRow dr = mDataSet.Tables[table_index].Rows[rowix];
			for (int ix = 0; ix < Fields.Count; ix++)
			{
				if (nhsh.ContainsKey(Fields[ix].ColumnName))
				{
                    setFieldRowIndex(rowix, Fields[ix].ColumnName, BaseRout.TDATA_Decode(nhsh.GetString(Fields[ix].ColumnName)));
				}
			}
		}

		public string CurrentRowString(string field_name)
		{
			// Returns an empty string when there is no current row or the column is missing.
			// Reading CurrentRow opens an edit on writable instances.
			if (CurrentRow != null && CurrentRow.Table.Columns.Contains(field_name))
				return BaseRout.DefaultValue(CurrentRow[field_name]);
			else return string.Empty;
		}

		public string CurrentRowString(int rowIx, string field_name)
		{
			// Returns null past the last row; an unknown column name throws.
			if (rowIx >= mDataSet.Tables[table_index].Rows.Count)
				return null;
			return BaseRout.DefaultValue(mDataSet.Tables[table_index].Rows[rowIx][field_name]);
		}

		public string CurrentRowString(int TableIx, int rowIx, string field_name)
		{
			// The table is chosen by TableIx and table_index is ignored.
			if (rowIx >= mDataSet.Tables[TableIx].Rows.Count)
				return null;
			return BaseRout.DefaultValue(mDataSet.Tables[TableIx].Rows[rowIx][field_name]);
		}

        public string CurrentRowString(string TableIx, int rowIx, string field_name)
        {
            if (rowIx >= mDataSet.Tables[TableIx].Rows.Count)
                return null;
            return BaseRout.DefaultValue(mDataSet.Tables[TableIx].Rows[rowIx][field_name]);
        }
    
        public string CurrentRowString(string TableIx, int rowIx, int field_name)
        {
            if (rowIx >= mDataSet.Tables[TableIx].Rows.Count)
                return null;
            return BaseRout.DefaultValue(mDataSet.Tables[TableIx].Rows[rowIx][field_name]);
        }
    
		public object CurrentRowFunc(string field_name)
		{
			// Throws when the cursor is past the end, because CurrentRow is then null.
			return CurrentRow[field_name];
		}

        public object CurrentRowFunc(int rowIx, string field_name)
		{
			// Returns the raw cell object, DBNull included, or null past the last row.
			if (rowIx >= mDataSet.Tables[table_index].Rows.Count)
				return null;
			return mDataSet.Tables[table_index].Rows[rowIx][field_name];
		}
		
		public bool setFieldRowIndex(int rowIx, string colname, object aObj)
		{
			if (rowIx >= mDataSet.Tables[table_index].Rows.Count)
				return false;
				
			// BeginEdit is called on rowIx only when no edit is open; the move methods later end
			// the edit on the row at curr_index.
			if (mStartedEditing == false)
			{
				mStartedEditing = true;
				mChangedOneThing = true;
				mDataSet.Tables[table_index].Rows[rowIx].BeginEdit();
			}

			mDataSet.Tables[table_index].Rows[rowIx][colname] = aObj;

			return true;
		}
		
		public bool setFieldRowIndex(int TableIx, int rowIx, string colname, object aObj)
		{
			if (rowIx >= mDataSet.Tables[TableIx].Rows.Count)
				return false;
				
			// Same rule as the single-table overload, applied to the table chosen by TableIx.
			if (mStartedEditing == false)
			{
				mStartedEditing = true;
				mChangedOneThing = true;
				mDataSet.Tables[TableIx].Rows[rowIx].BeginEdit();
			}

			mDataSet.Tables[TableIx].Rows[rowIx][colname] = aObj;

			return true;
		}
	
		public DataRow CurrentRow
		{
			get 
			{
				// Returns null once the cursor is at or past count.
				if (curr_index >= count)
					return null;
				// On writable instances, reading the row opens an edit and sets the change flag,
				// so any later Update sends the row even if nothing was written.
				if (mReadOnly == false)
				{
					if (mStartedEditing == false)
					{
						mStartedEditing = true;
						mChangedOneThing = true;
						mDataSet.Tables[table_index].Rows[curr_index].BeginEdit();
					}
				}

				return mDataSet.Tables[table_index].Rows[curr_index];
			}
		}
		
		public bool setFieldCurrentRow(string colName, object aObj)
		{
			// A missing column gives index -1, which makes the indexer below throw.
			return setFieldCurrentRow(mDataSet.Tables[table_index].Columns.IndexOf(colName), aObj);
		}

		public bool setFieldCurrentRow(int ix, object aObj)
		{
			// Returns false past the last row without writing.
			if (curr_index >= count)
				return false;
				
			if (mStartedEditing == false)
			{
				mStartedEditing = true;
				mChangedOneThing = true;
				mDataSet.Tables[table_index].Rows[curr_index].BeginEdit();
			}

			mDataSet.Tables[table_index].Rows[curr_index][ix] = aObj;

			return true;
		}

		public void ForceUpdate()
		{
			// Makes the next Update send the data even if no setter has run.
			this.mChangedOneThing = true;
		}
        
        public void UpdateXml()
        {
            if (this.mChangedOneThing)
            {
                // Ends the open edit, accepts all changes, then writes the whole DataSet to
                // XmlFileName when a file name is set.
                if (curr_index < count) mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
                mDataSet.AcceptChanges();
                mStartedEditing = false;
                this.mChangedOneThing = false;
                if (this.XmlFileName != "")
                    mDataSet.WriteXml (XmlFileName);
            }
        }

		public void Update()
		{
			DoUpdate(false);
		}

		public void DoUpdate(bool bForceDataSetUpdate)
		{
            // XML and CSV instances never reach the adapter. The SQL branch runs only when a fill
            // created an adapter and a change was made.
            if (isXml)
            {
                UpdateXml();
            }
            else if (mLookupDA != null)
            {
                if (this.mChangedOneThing)
                {
                    // EndEdit turns the row's proposed values into current values before the
                    // adapter reads them.
                    if (curr_index < count) mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
                    mLookupDA.Update(mDataSet);
                    if (this.isNewAutoRecord)
                    {
                        // The database key of a new auto-numbered row is read back on a second
                        // read-only instance by matching the row's "guid" column. This needs a
                        // guid column and mPrimaryKeyIndex of 0 or more.
                        ADODbBase mSql = InitDatabase(mDatabase, DbTableName, true, this.mConnectionString);
                        try
                        {
                            mSql.SelectCommandText = "select " + BaseRout.Clean_For_Sql(this.Fields[mPrimaryKeyIndex].ToString()) + " from " + BaseRout.Clean_For_Sql(DbTableName) + "  where guid = '" + BaseRout.Clean_For_Sql(this.CurrentRow["guid"].ToString()) + "'";
                            mSql.Fill(true);
                            if (mSql.MoveFirst())
                            {
                                // Key columns loaded with schema are read-only, so the flag is
                                // lifted for the copy and restored afterwards.
                                this.Fields[mPrimaryKeyIndex].ReadOnly = false;
                                setFieldCurrentRow(mPrimaryKeyIndex, mSql.CurrentRow[0]);
                                this.Fields[mPrimaryKeyIndex].ReadOnly = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed read-back is logged and does not stop the update.
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Sql_Insert_Failed, "Sql: New Record creation failed: " + e.Message + "\r\n" + e.StackTrace);
                        }
                        if (mSql != null) mSql.Dispose();
                        // setFieldCurrentRow opened a new edit, which is closed before
                        // AcceptChanges.
                        mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
                        this.isNewAutoRecord = false;
                    }
                    // AcceptChanges marks every row unchanged, so the next Update sends only later
                    // edits.
                    mDataSet.AcceptChanges();
                    mStartedEditing = false;
                    this.mChangedOneThing = false;
                }
            }
		}

		public void Delete()
		{
			if (mLookupDA != null)
			{
				// Deletes the row under the cursor and sends the delete at once. This needs the
				// command builder of a writable fill.
				mDataSet.Tables[table_index].Rows[curr_index].BeginEdit();
				mDataSet.Tables[table_index].Rows[curr_index].Delete();
				mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
				mLookupDA.Update(mDataSet);
				// After AcceptChanges the deleted row leaves the collection, so curr_index now
				// refers to the row that followed it.
				mDataSet.AcceptChanges();
				mStartedEditing = false;
				count = mDataSet.Tables[table_index].Rows.Count;
			}
		}

		public void ClearDataSet()
		{

			// Empties rows and tables, disposes the adapter and builder and drops ExtendedData.
			// count and curr_index are left for the caller to reset.
			mStartedEditing = false;
            if (mDataSet != null)
            {
                 if (mDataSet.Tables.Count > 0)
                    if ((table_index >= 0))
                        mDataSet.Tables[table_index].Rows.Clear();
                mDataSet.Tables.Clear();
            }
			if (mLookupDA != null)
			{
				mLookupDA.SelectCommand.Dispose();
				mLookupDA.Dispose();
                mLookupDA = null;
			}
			if (lookupCB != null) lookupCB.Dispose();

            if (ExtendedData != null) ExtendedData = null;
		}

		public void Dispose()
		{
			// Releases the OLE DB connection, the data and, when ConnectionString created it, the
			// SQL connection. The instance has no DataSet afterwards.
			if (oledb != null)
			{
				oledb.Close();
				oledb.Dispose();
				oledb = null;
			}
			ClearDataSet();

			if (mDataSet != null)
			{
				mDataSet.Dispose();
				mDataSet = null;
			}

			if (mCloseWhenFinished)
			{
				sqlConnection.Close();
				sqlConnection.Dispose();
			}
		}

		public bool MoveFirst()
		{
			// Any open edit on the current row is ended before the cursor moves.
			if (mStartedEditing)
			{
				mStartedEditing = false;
				mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
			}

			curr_index = 0;
			// Returns false when no rows are loaded.
			if (curr_index >= count)
				return false;
			return true;
		}


		public bool MoveIndex(int ix)
		{
			if (mStartedEditing)
			{
				mStartedEditing = false;
				mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
			}

			curr_index = ix;
			// The cursor is moved even when ix is at or past count; only the return value reports
			// it.
			if (curr_index >= count)
				return false;
			return true;
		}

		public bool MoveNext()
		{
			if (mStartedEditing)
			{
				mStartedEditing = false;
				mDataSet.Tables[table_index].Rows[curr_index].EndEdit();
			}

			curr_index++;
			// Returns false once the cursor passes the last row, which ends the usual "for (bf =
			// MoveFirst(); bf; bf = MoveNext())" loop.
			if (curr_index >= count)
				return false;
			return true;
		}

		public int Current_RowIndex
		{
			get {return curr_index;}
			// Setting goes through MoveIndex, so it also ends an open edit.
			set {MoveIndex(value);}
		}

		public string SelectCommandText
		{
			get {return mSelectCommandText;}
			set {mSelectCommandText = value;}
		}

		public string DbTableName
		{
			get {return mDbTableName;}
			set {mDbTableName = value;}
		}

		public void setInitXmlDatabase(string xml_filename, string xml_text)
		{
			// Marks the instance as XML-backed; the next Fill reads xml_text and picks the table
			// named in SelectCommandText.
			this.XmlFileName = xml_filename;
			this.ReadOnly = true;
			this.isXml = true;
			this.XmlText = xml_text;
		}

        public HashtableIgnoreCaseClass<int> find_keys(string field_id)
        {
            HashtableIgnoreCaseClass<int> keys = new HashtableIgnoreCaseClass<int>();
            
            // Maps each row's value in field_id to its row index. Duplicates keep the last index:
            // values a,b,a give a→2 and b→1.
            for (int jx = 0; jx < this.Count; jx++)
                keys[this.CurrentRowString(jx, field_id)] = jx;

            return keys;
        }

        public static ADODbBase InitCsvDatabase(string header, string[] content, char split_by)
        {
            // Builds an in-memory table from text lines and marks it isXml, so Update takes the
            // XML path and writes no file.
            ADODbBase mSql; mSql = new ADODbBase();

            DataTable nTable = null;

            string[] headCols = null;

            // The header is always split on commas, while content lines are split on split_by.
            if (header != "")
            {
                headCols = header.Split(',');
            }

            string[] values = null;
            foreach (string data in content)
            {
                string x = data;
                if (x.Length <= 0)
                {
                    continue;
                }
                values = data.Split(split_by);
                // Without a header, the first non-empty content line supplies the column names and
                // is not stored as data.
                if (headCols == null)
                {
                    headCols = values;
                    continue;
                }
                            
                // The table is created at the first data row, so input with no data rows returns
                // an instance with no table and count 0.
                if (nTable == null)
                {
                    nTable = new DataTable();
                    DataColumn nCol;
                    foreach (string v_scan in headCols)
                    {
                        // Column creation stops at the first blank name, so later header entries
                        // are dropped.
                        if (v_scan.Trim() == "") 
                            break;
                        // Column names are upper-cased, and every column is a string defaulting to
                        // an empty string.
                        nCol = new DataColumn (v_scan.ToUpper(), System.Type.GetType("System.String"));
                                
                        nCol.DefaultValue = string.Empty;
                        nTable.Columns.Add(nCol);
                    }
                }
                DataRow nRow = nTable.NewRow();
                for (int col = 0; col < nTable.Columns.Count; col++)
                {
                    // Extra values beyond the columns are ignored; missing ones keep the empty
                    // default.
                    if (col < values.Length)
                    {
                        // The lookup uses the header's original case, which finds the upper-cased
                        // column because DataColumnCollection falls back to a case-insensitive
                        // match.
                        nRow[headCols[col]] = BaseRout.DefaultValue (values[col]);
                    }
                }
                nTable.Rows.Add(nRow);
            }
            if (nTable != null)
            {
                mSql.DataSet.Tables.Add(nTable);
                mSql.XmlFileName = "";
                mSql.ReadOnly = true;
                mSql.isXml = true;
                // The cursor is set before Count, so MoveIndex's false result here is ignored.
                mSql.Current_RowIndex = 0;
                mSql.Count = nTable.Rows.Count;
            }
            return mSql;
        }   
        
        public static ADODbBase InitXmlDatabase(string xml_filename)
        {
            // Returns null when the file does not exist; otherwise its text is read now and parsed
            // at the next Fill.
            if (!File.Exists(xml_filename)) return null;
            return InitXmlDatabase(xml_filename, File.ReadAllText(xml_filename));
        }

		public static ADODbBase InitXmlDatabase(string xml_filename, string xml_text)
		{
			ADODbBase mSql; mSql = new ADODbBase();
			mSql.XmlFileName = xml_filename;
			mSql.ReadOnly = true;
			mSql.isXml = true;
			mSql.XmlText = xml_text;
            return mSql;
        }

        public static ADODbBase InitDatabase(string sConnectionString, string select_statement)
        {
            // Fills at once, so Fill's exceptions reach the caller.
            ADODbBase db = InitDatabase(sConnectionString);
            if (db != null)
            {
                db.SelectCommandText = select_statement;
                db.Fill(true);
            }
            return db;
        }

        public static ADODbBase InitDatabase(string sConnectionString)
        {
            return InitDatabase("", "", true, sConnectionString);
        }

        public static ADODbBase InitDatabase(string sConnectionString, string sqlStatement, bool doFill)
        {
            // Creates a read-only instance and runs the query.
            ADODbBase sql1 = ADODbBase.InitDatabase("", "", true, sConnectionString);
            sql1.SelectCommandText = sqlStatement;
            sql1.Fill(doFill);
            return sql1;
        }

		public static ADODbBase InitDatabase(string sDatabase, string stable, bool readOnly, string sConnectionString)
		{
			// Read-only by default only when readOnly is true. The stored mConnectionString keeps
			// the string as passed, and DoUpdate uses it to open its key lookup.
			ADODbBase mSql; mSql = new ADODbBase();
			mSql.ReadOnly = readOnly;
			mSql.ConnectionString(sDatabase, sConnectionString);
			mSql.DbTableName=stable;
			mSql.mConnectionString = sConnectionString;
			return mSql;
		}
		
		public void SetCommandTimeout(int value)
		{
			CommandTimeout = value;
		}
		
		public DataRow CreateNewAutoIncrementingRecord()
		{
			// Flags the row so that DoUpdate reads its database-assigned key back after the
			// insert.
			this.isNewAutoRecord = true;
			return CreateRowNewRecord();
		}
		
		public DataRow CreateRowNewRecord()
		{
			return CreateRowNewRecord (null, null);
		}

		public DataRow CreateRowNewRecord(Hashtable nhsh)
		{
			return CreateRowNewRecord (null, nhsh);
		}

		public DataRow CreateRowNewRecord(string[] mSettings)
		{
			return CreateRowNewRecord (mSettings, null);
		}
		
		public DataRow CreateRowNewRecord(string[] mSettings, Hashtable nhsh)
		{
			// Without a loaded table or a known key, the schema is taken from "select top 1 *" on
			// DbTableName. This sets the key index and a command builder, inside the open
			// transaction if any.
			if ((mDataSet.Tables.Count == 0 || this.mPrimaryKeyIndex == -1) && !isXml)
			{
				// Load in the table structure
				if (mLookupDA != null) mLookupDA.Dispose();

				mLookupDA = new SqlDataAdapter(FixSQLStatement("select top 1 * from " + DbTableName), sqlConnection);
				mLookupDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;
				mLookupDA.SelectCommand.CommandTimeout = CommandTimeout;
				if (this.sqlTransaction != null)
					mLookupDA.SelectCommand.Transaction = this.sqlTransaction;
				mLookupDA.FillSchema(mDataSet, SchemaType.Source);
				// Reads the table at table_index, which FillSchema created as index 0 on an empty
				// DataSet.
				if (mDataSet.Tables[table_index].PrimaryKey.Length > 0)
				{
					this.mPrimaryKeyIndex = mDataSet.Tables[table_index].PrimaryKey [0].Ordinal;
				}
                
                if (lookupCB != null) lookupCB.Dispose();
                lookupCB = new SqlCommandBuilder (mLookupDA);
			}

			DataRow nRow;

			nRow = mDataSet.Tables[table_index].NewRow();

			// A "guid" column always gets a new GUID. Otherwise a non-nullable Guid primary key
			// gets one, and it is copied into nhsh under the lower-cased key name when the caller
			// left that empty.
			if (this.Fields.IndexOf("guid") >= 0)
			{
				nRow["guid"] = Guid.NewGuid();
			}
			else
			if (this.mPrimaryKeyIndex >= 0)
			{
				if (this.mDataSet.Tables[table_index].Columns [this.mPrimaryKeyIndex].AllowDBNull == false)
				{
					if (this.mDataSet.Tables[table_index].Columns [this.mPrimaryKeyIndex].DataType.ToString () == "System.Guid")
					{
						nRow[this.mPrimaryKeyIndex] = Guid.NewGuid();
						if (nhsh != null)
						{
							if (BaseRout.DefaultValue(nhsh[this.mDataSet.Tables[table_index].Columns[this.mPrimaryKeyIndex].ColumnName.ToLower()]) == "")
							{
								nhsh[this.mDataSet.Tables[table_index].Columns[this.mPrimaryKeyIndex].ColumnName.ToLower()] = nRow[this.mPrimaryKeyIndex];
							}
						}
					}
				}
			}
			if (nhsh != null)
			{
				foreach (string s in nhsh.Keys)
				{
					try
					{
						// Hashtable keys that match no column are skipped; the match ignores case.
						if (nRow.Table.Columns.Contains(s)) 
							nRow[s] = nhsh[s];
					}
					catch (ArgumentException exp)
					{
						// On a type error, decimal columns are filled through BaseRout.atod and
						// Int32 columns get 0. Other ArgumentExceptions are dropped, leaving the
						// column's default.
						if (exp.Message.ToLower().IndexOf("expected type is decimal") >= 0)
							nRow[s] = BaseRout.atod(nhsh[s].ToString(), 0);
						else
						if (exp.Message.ToLower().IndexOf("expected type is int32") >= 0)
							nRow[s] = 0;
					}
				}
			}
			if (mSettings != null)
			{
				for (int ix = 0; ix < mSettings.Length; ix++)
				{
					// Name and value pairs as in UpdateDataBaseRow; these are applied last, so
					// they override hashtable values. Each name must be an existing column.
					nRow[mSettings[ix]] = mSettings[ix+1];
					ix++;
				}
			}

			int pos = mDataSet.Tables[table_index].Rows.Count;
			// The row is added before BeginEdit, which matches the mStartedEditing flag so a later
			// move or Update ends the edit.
			mDataSet.Tables[table_index].Rows.Add(nRow);
			mStartedEditing=true;
			mChangedOneThing = true;

			mDataSet.Tables[table_index].Rows[pos].BeginEdit();

			// count and the cursor are moved to the new row, so CurrentRow and the setters work on
			// it directly.
			count = mDataSet.Tables[table_index].Rows.Count;

			curr_index = pos;

			return nRow;
		}

		public static void DisposeControl( ref ADODbBase iexp)
		{
			// Disposes the instance and clears the caller's variable, so a repeated call does
			// nothing.
			if (iexp != null)
			{ 
				iexp.Dispose(); 
				iexp = null; 
			}
		}
		
		public static string GetConnectionString(string Database)
		{
			// Computer and user names are read once and published through
			// ApplicationSettings.putenv.
			if (envComputername == "") 
			{
				envComputername = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
				envUserName = System.Environment.GetEnvironmentVariable("USERNAME");
				ApplicationSettings.putenv("ComputerName", envComputername);
				ApplicationSettings.putenv("UserName", envUserName);
			}
			// The setting name is "DatabaseConnectionString" plus Database, e.g.
			// "DatabaseConnectionStringCrm".
			string connstr = BaseRout.DefaultValue(ApplicationSettings.getenv("DatabaseConnectionString" + Database));
			// A missing string throws for a named database and returns an empty string for the
			// unnamed default.
			if (connstr == "")
			{
				if (Database != "")
					throw new Exception("No database connection string for " + Database);
				return "";
			}
			connstr = BaseRout.ExpandVariables(connstr);
			return connstr;
		}

		public string ScriptUpdate(string table_name, HashtableIgnoreCase oht, System.Data.DataColumnCollection allFields, string where_clause)
		{
			// Only columns present in oht are written, each as a quoted string from
			// oht.Clean_For_Sql. where_clause is appended as given and must carry its own "where".
			string cmdStr = "update " + table_name + " set ";
			for (int ix=0; ix<allFields.Count; ix++)
			{
				if (oht.Contains(allFields[ix].ColumnName) == false) continue;
				// With a and b the text becomes "update t set a = 'x' ,b = 'y'", followed by
				// where_clause.
				cmdStr = cmdStr + allFields[ix].ColumnName + " = '" + oht.Clean_For_Sql(allFields[ix].ColumnName) + "' ,";
			}
			cmdStr = cmdStr.TrimEnd(',') + " " + where_clause;
			return cmdStr;
		}

		public string ScriptInsert(string table_name, HashtableIgnoreCase oht, System.Data.DataColumnCollection allFields)
		{
			return ScriptInsert (table_name, oht, allFields, false);
		}

		public string ScriptInsert(string table_name, HashtableIgnoreCase oht, System.Data.DataColumnCollection allFields, bool scriptGUID)
		{
			// Column list and value list follow the same filtered column order, so the positions
			// line up.
			string cmdStr = "insert into " + table_name + " (";
			for (int ix=0; ix<allFields.Count; ix++)
			{
				if (oht.Contains(allFields[ix].ColumnName) == false) continue;
				cmdStr = cmdStr + allFields[ix].ColumnName + ",";
			}
			cmdStr = cmdStr.TrimEnd(',') + ") values (";
			for (int ix=0; ix<allFields.Count; ix++)
			{
				if (oht.Contains(allFields[ix].ColumnName) == false) continue;
				// With scriptGUID set, Guid columns get NEWID() instead of the hashtable value.
				if (scriptGUID && allFields[ix].DataType.Name == "Guid")
					cmdStr += "NEWID(),";
				else
					cmdStr = cmdStr + "'" + oht.Clean_For_Sql(allFields[ix].ColumnName) + "' ,";
			}
			cmdStr = cmdStr.TrimEnd(',') + ") ";
			return cmdStr;
		}

		public string GetStringChk(int row, string key)
		{
			// Returns an empty string when the column does not exist instead of throwing.
			if (Fields.Contains(key) == false)
				return "";
			return BaseRout.DefaultValue(CurrentRowString(row, key));
		}
		public string GetString(string key)
		{
			// Reads from the row under the cursor.
			return BaseRout.DefaultValue(CurrentRowString(key));
		}

		public int GetInt(string key, int defValue)
		{
			return BaseRout.atoi(GetString(key), defValue);
		}
		
		public int GetInt(string key)
		{
			return BaseRout.atoi(GetString(key), -1);
		}

		public int GetAmount_To_Int(string key)
		{
			// The amount is scaled to hundredths and rounded through the "#0" format before
			// parsing: 12.34*100 gives 1233.9999999999998, which formats as "1234".
			return BaseRout.atoi((GetDouble(key) * 100).ToString("#0"), -1);
		}

		
		public void SetAmountInt(string key, double Amount)
		{
			// Stores the amount in hundredths, so 12.34 is stored as 1234; Math.Round rounds
			// halves to even.
			setFieldCurrentRow (key, Math.Round(Amount * 100));
		}
		
		public double GetAmountInt(string key)
		{
			// Reverses the hundredths storage: a stored 1234 reads as 12.34.
			return (double)BaseRout.atoi(GetString(key), -1) / 100.0;
		}
		
		public double GetDouble(string key)
		{
			return (double)BaseRout.atod(GetString(key), -1);
		}

        public long GetLong(string key)
		{
			return BaseRout.atol(GetString(key), -1);
		}

		public bool StartsWith(int rowix, string key, string sFor)
		{
			// Case-insensitive prefix test on the cell's string form.
			return GetString(rowix, key).ToLower().StartsWith(sFor.ToLower());
		}

		public string GetString(int rowix, string key)
		{
			return BaseRout.DefaultValue(CurrentRowString(rowix, key.ToString()));
		}

        public DateTime GetDate(int rowix, string key)
        {
            // Returns DateTime.MinValue past the last row or for DBNull; a non-DateTime value
            // throws on the cast.
            object cellValue = CurrentRowFunc(rowix, key);
            if (cellValue == null || cellValue == DBNull.Value)
                return DateTime.MinValue;
            return (DateTime)cellValue;
        }
		
		public int GetInt(int rowix, string key, int defValue)
		{
			return BaseRout.atoi(GetString(rowix, key), defValue);
		}
		
		public int GetInt(int rowix, string key)
		{
			return BaseRout.atoi(GetString(rowix, key), -1);
		}
		
		public double GetAmountInt(int rowix, string key)
		{
			return (double)BaseRout.atoi(GetString(rowix, key), -1) / 100.0;
		}		

		public double GetDouble(int rowix, string key)
		{
			return (double)BaseRout.atod(GetString(rowix, key), -1);
		}

		public double GetDouble(int rowix, string key, double defValue)
		{
			return (double)BaseRout.atod(GetString(rowix, key), (decimal)defValue);
		}
		
		public long GetLong(int rowix, string key)
		{
			return BaseRout.atol(GetString(rowix, key), -1);
		}

        public override string ToString()
        {
            // One "name = 'value'" line per column of the current row.
            System.Text.StringBuilder sBuf = new System.Text.StringBuilder();
            for (int ix = 0; ix < Fields.Count; ix++)
                sBuf.AppendLine(Fields[ix].ColumnName + " = '" + CurrentRowString(Fields[ix].ColumnName) + "'");
            return sBuf.ToString();
        }

        public string ToString(int ix)
        {
            System.Text.StringBuilder sBuf = new System.Text.StringBuilder();
            for (int jx = 0; jx < Fields.Count; jx++)
                sBuf.AppendLine(Fields[jx].ColumnName + " = '" + mDataSet.Tables[0].Rows[ix][Fields[jx].ColumnName] + "'");
            return sBuf.ToString();
        }

        public int bulkInsertAllRecord(string TableName)
        {
            // Copies every row of table 0 to TableName in one batch, with columns matched by
            // ordinal, then clears the loaded data. count is left unchanged.
            if (this.Count == 0) return 0;

            SqlBulkCopy mSql = null;
            int total = Count;
            try
            {
                if (this.Connection.State != System.Data.ConnectionState.Open) this.Connection.Open();
                mSql = new SqlBulkCopy(this.Connection);
                // The same timeout rule as Fill: the default or a non-positive value becomes 300
                // seconds.
                mSql.BulkCopyTimeout = (this.CommandTimeout != ADODbBase.DEFAULT_COMMANDTIMEOUT && this.CommandTimeout > 0) ? this.CommandTimeout : 300;
                mSql.DestinationTableName = TableName;
                mSql.BatchSize = this.Count;

                mSql.WriteToServer(this.DataSet.Tables[0]);
                mSql.Close();
                this.ClearDataSet();
            }
            catch (Exception e)
            {
                // The bulk copy is closed and the error passed on to the caller.
                if (mSql != null) mSql.Close();
                throw e;
            }
            return total;
        }

		public void Convert_DataSet_To_Hash_Index(HashtablezSELVARABaseCase nHsh)
		{
			// Runs under the table's SyncRoot, so readers using the same lock never see it half
			// built.
			lock (nHsh.SyncRoot)
			{
				nHsh.Clear();
				for (int tix = 0; tix < mDataSet.Tables.Count; tix++)
				{
					for (int rowix = 0; rowix < mDataSet.Tables[tix].Rows.Count; rowix++)
					{
						// For each table, the first cell of its first row maps to the table index,
						// and "col0/col1" of every row maps to the row index. Table 2 with first
						// row ("A","x") gives "A"→2 and "A/x"→0. Later duplicates overwrite
						// earlier ones, and each table needs at least two columns.
						if (rowix == 0)
							nHsh[BaseRout.DefaultValue(mDataSet.Tables[tix].Rows[rowix][0])] = tix;
						nHsh[BaseRout.DefaultValue(mDataSet.Tables[tix].Rows[rowix][0]) + "/" +
							BaseRout.DefaultValue(mDataSet.Tables[tix].Rows[rowix][1])] = rowix;
					}
				}
			}
		}
	}
}
