/*
 * Gives ADODbBase typed accessors whose column names come from a T value's ToString, so an enum
 * member can name a column. Getters read the column as text through BaseRout.DefaultValue and
 * convert it with BaseRout.atoi, atod or atol, passing -1 unless a default is given; overloads
 * address the current row, a row index, or a table and row index. Amounts are kept as whole
 * hundredths: the setter multiplies by 100 and the amount getters divide by 100. Setup runs
 * through a connection string, optionally filling at once from a select statement, or through
 * read-only XML text.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

using System.Collections.Concurrent;
using System.Security.Permissions;
using System.Security.Cryptography.X509Certificates;

using SELVARA.Collection;

namespace SELVARA.Console
{
	/// <summary>
	/// Summary description for ADO_DB_Enum.
	/// </summary>
	public class ADO_DB_Enum<T> : ADODbBase
	{
		/// <summary>
		/// When the file does not exist the object is left as it was; otherwise its text goes to
		/// the overload below, which sets the file name, the text and the read-only XML flags.
		/// </summary>
		public void InitXmlDatabase(string xml_filename)
		{
			if (! System.IO.File.Exists(xml_filename)) return;
			InitXmlDatabase(xml_filename, System.IO.File.ReadAllText(xml_filename));
		}

		public void InitXmlDatabase(string xml_filename, string xml_text)
		{
			this.XmlFileName	= xml_filename;
			this.ReadOnly		 = true;
			this.isXml				= true;
			this.XmlText			= xml_text;
		}

		public ADO_DB_Enum()
		{
		}

		public ADO_DB_Enum(string sConnectionString) 
		{
			InitDatabase("", "", true, sConnectionString);
		}

		public ADO_DB_Enum(string sDatabase, string stable, bool readOnly, string sConnectionString)
		{
			this.ReadOnly = readOnly;
			this.ConnectionString(sDatabase, sConnectionString);
			this.DbTableName = stable;
			this.mConnectionString = sConnectionString;
		}

		/// <summary>
		/// Fill(true) runs in the constructor, so the query executes as soon as the object is
		/// built.
		/// </summary>
		public ADO_DB_Enum(string sConnectionString, string select_statement) 
		{
			InitDatabase("", "", true, sConnectionString);
			this.SelectCommandText = select_statement;
			Fill(true);
		}

		public void InitDatabase(string sConnectionString)
		{
			InitDatabase("", "", true, sConnectionString);
		}

		public void InitDatabase(string sDatabase, string stable, bool readOnly, string sConnectionString)
		{
			this.ReadOnly = readOnly;
			this.ConnectionString(sDatabase, sConnectionString);
			this.DbTableName = stable;
			this.mConnectionString = sConnectionString;
		}

		/// <summary>
		/// For an enum T, ToString gives the member name, so the member must spell the column name.
		/// </summary>
		public string CurrentRowString(T field_name) 
		{		
			return base.CurrentRowString(field_name.ToString());
		}

		public object CurrentRowFunc(T field_name) 
		{		
			return this.CurrentRow[field_name.ToString()];
		}

		public bool setFieldCurrentRow(T colName, object aObj) 
		{
			return base.setFieldCurrentRow(colName.ToString(), aObj);
		}

		public bool setFieldRowIndex(int Rowix, T colName, object aObj) 
		{
			return base.setFieldRowIndex(Rowix, colName.ToString(), aObj);
		}

		public bool setFieldRowIndex(int Tableix, int Rowix, T colName, object aObj) 
		{
			return base.setFieldRowIndex(Tableix, Rowix, colName.ToString(), aObj);
		}


		public string GetString(T key) 
		{
			return BaseRout.DefaultValue(base.CurrentRowString(key.ToString())) ;
		}

		public int GetInt(T key, int defValue) 
		{
			return BaseRout.atoi(this.GetString(key), defValue);
		}

		public int GetInt(T key) 
		{
			return BaseRout.atoi(this.GetString(key), -1);
		}

		/// <summary>
		/// Example: a stored "12.34" becomes 1234.0, is formatted by "#0" as "1234" and is parsed
		/// back to 1234.
		/// </summary>
		public int GetAmount_To_Int(T key)
		{
			return BaseRout.atoi((this.GetDouble(key)*100).ToString("#0"), -1);
		}

		/// <summary>
		/// Math.Round with no mode rounds halves to even, so 0.125 becomes 12, not 13.
		/// </summary>
		public void SetAmountInt(T key, double Amount)
		{
			// Stores the amount times 100, rounded to whole cents, so 12.34 is written as 1234.
			this.setFieldCurrentRow(key, Math.Round(Amount*100));
		}

		/// <summary>
		/// Reads the whole-hundredths integer written by SetAmountInt: "1234" gives 12.34.
		/// </summary>
		public double GetAmountInt(T key) 
		{
			return BaseRout.atoi(this.GetString(key), -1) / 100.0;
		}

		public double GetDouble(T key) 
		{
			return (double) BaseRout.atod(this.GetString(key), -1) ;
		}

		public long GetLong(T key) 
		{
			return BaseRout.atol(this.GetString(key), -1);
		}

		/// <summary>
		/// Reads and writes the field in row rowix through GetString and setFieldRowIndex, so reads
		/// come back with BaseRout.DefaultValue applied.
		/// </summary>
		public string this [ int rowix, T field_name ]
		{
			get 
			{
				return this.CurrentRowString( rowix, field_name );
			}    
			set 
			{
				this.setFieldRowIndex(rowix, field_name, value);
			}
		}
		public string CurrentRowString( int rowix, T field_name ) 
		{		
			return this.GetString( rowix, field_name ) ;
		}
		
		public string CurrentRowString( int TableIx, int rowix, T field_name ) 
		{		
			return this.GetString( TableIx, rowix, field_name ) ;
		}

		/// <summary>
		/// Unlike the GetString overloads, these return the raw cell object, here from table 0,
		/// without BaseRout.DefaultValue.
		/// </summary>
		public object CurrentRowFunc(int rowix, T field_name) 
		{		
				return this.mDataSet.Tables[0].Rows[rowix][field_name.ToString()];
		}

		public object CurrentRowFunc(int TableIx, int rowix, T field_name) 
		{		
			return this.mDataSet.Tables[ TableIx ].Rows[rowix][field_name.ToString()];
		}

		/// <summary>
		/// Compares case-insensitively by lower-casing both sides with the current culture.
		/// </summary>
		public bool StartsWith( int rowix, T key, string sFor)
		{
			string sOrg = this.GetString( rowix, key ).ToLower() ; 
			return sOrg.StartsWith(sFor.ToLower());
		}

		public bool StartsWith( int TableIx, int rowix, T key, string sFor)
		{
			string sOrg = this.GetString( TableIx, rowix, key ).ToLower() ; 
			return sOrg.StartsWith(sFor.ToLower());
		}

		public string GetString( int rowix, T key ) 
		{		
			return BaseRout.DefaultValue(base.CurrentRowString( rowix, key.ToString())) ;
		}
		
		public string GetString( int TableIx, int rowix, T key ) 
		{		
			return BaseRout.DefaultValue(base.CurrentRowString( TableIx, rowix, key.ToString())) ;
		}

		public int GetInt( int rowix, T key, int defValue) 
		{
			return BaseRout.atoi(this.GetString( rowix, key ), defValue);
		}
		
		public int GetInt( int TableIx, int rowix, T key, int defValue) 
		{
			return BaseRout.atoi(this.GetString( TableIx, rowix, key ), defValue);
		}

		public int GetInt( int rowix, T key ) 
		{
			return BaseRout.atoi(this.GetString( rowix, key ), -1);
		}
		
		public int GetInt( int TableIx, int rowix, T key ) 
		{
			return BaseRout.atoi(this.GetString( TableIx, rowix, key ), -1);
		}

		public double GetAmountInt( int rowix, T key ) 
		{
			return BaseRout.atoi(this.GetString( rowix, key), -1) / 100.0;
		}
		
		public double GetAmountInt( int TableIx, int rowix, T key ) 
		{
			return BaseRout.atoi(this.GetString( TableIx, rowix, key), -1) / 100.0;
		}

		public double GetDouble( int rowix, T key ) 
		{
			return (double) BaseRout.atod(this.GetString( rowix, key ), -1) ;
		}

		public double GetDouble( int rowix, T key, double defValue ) 
		{
			return (double) BaseRout.atod(this.GetString( rowix, key ), (decimal)defValue) ;
		}
		
		public double GetDouble( int TableIx, int rowix, T key ) 
		{
			return (double) BaseRout.atod(this.GetString( TableIx, rowix, key ), -1) ;
		}
		
		public double GetDouble( int TableIx, int rowix, T key, double defValue ) 
		{
			return (double) BaseRout.atod(this.GetString( TableIx, rowix, key ), (decimal)defValue) ;
		}

		public long GetLong( int rowix, T key ) 
		{
			return BaseRout.atol(this.GetString( rowix, key ), -1);
		}
		
		public long GetLong( int TableIx, int rowix, T key ) 
		{
			return BaseRout.atol(this.GetString( TableIx, rowix, key ), -1);
		}

		/// <summary>
		/// Lists each field of the current row as a name = 'value' line.
		/// </summary>
		public override string ToString() 
		{
			System.Text.StringBuilder sbAll = new System.Text.StringBuilder();
			for (int i = 0; i < this.Fields.Count; i++)
				sbAll.AppendLine(this.Fields[i].ColumnName + " = '" + base.CurrentRowString(this.Fields[i].ColumnName) + "'");
			return sbAll.ToString();
		}

		public string ToString(int ix) 
		{
			System.Text.StringBuilder sbAll = new System.Text.StringBuilder();
			for (int i = 0; i < this.Fields.Count; i++)
				sbAll.AppendLine(this.Fields[i].ColumnName + " = '" + this.mDataSet.Tables[0].Rows[ix][this.Fields[i].ColumnName] + "'");
			return sbAll.ToString();
		}

		/// <summary>
		/// Column names come from Fields even when another table is read, so each field name must
		/// exist in table TableIx or the row indexer throws.
		/// </summary>
		public string ToString(int TableIx, int ix) 
		{
			System.Text.StringBuilder sbAll = new System.Text.StringBuilder();
			for (int i = 0; i < this.Fields.Count; i++)
				sbAll.AppendLine(this.Fields[i].ColumnName + " = '" + mDataSet.Tables[TableIx].Rows[ix][this.Fields[i].ColumnName] + "'");
			return sbAll.ToString();
		}
	}
}
