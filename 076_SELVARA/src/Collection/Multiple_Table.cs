/*
 * Holds named sections of text, mostly CSV sheets and config file bodies, in its
 * HashtableIgnoreCase base and moves them between disk and ADODbBase datasets. The ExtractFile and
 * ExtractRTSEnvironment methods write sections out as files, LoadFile parses a section into a
 * DataTable, MergeFile combines it with an override CSV file, and SaveFile rebuilds the section
 * from the dataset. When the static search_version flag is set, section lookups first go through
 * find_version_for_site_store, which picks a site- or machine-specific variant if one exists.
 * csvSplitLine is the shared line parser, and Convert_CSVContent_to_Xml uses it to turn CSV text
 * into XML records.
 */
using System;
using System.IO;
using System.Text;
using System.Data;

using System.Collections.Concurrent;
using System.Security.Permissions;
using System.Windows.Forms;

using SELVARA.Console;

namespace  SELVARA.Collection{
	[Serializable] public class Multiple_Table : HashtableIgnoreCase{
		static public bool search_version = false;
		static private string working_directory = "";
		static private string[] lookfor_extension = null;

		/// <summary>
		/// Returns the first name of the form section_suffix that exists in thsh, trying suffixes
		/// in list order, or the plain section when none exists. The suffix list is built once and
		/// cached in lookfor_extension, so later changes to the environment or current directory
		/// are not seen.
		/// </summary>
		private static String find_version_for_site_store(HashtableIgnoreCase thsh,String xmlSection) {
			if (!search_version)
				return xmlSection;
			String sect_extension = xmlSection;

			if (lookfor_extension == null){
				working_directory = System.IO.Path.GetFileName(System.Environment.CurrentDirectory);
				String Computer_name = SELVARA.Console.BaseRout.DefaultValue(System.Environment.GetEnvironmentVariable("COMPUTERNAME"));
				String app_name = System.IO.Path.GetFileName(System.Environment.CommandLine.Replace("\"","")).Split('.')[0].ToLower();
				// Default order when the computer name is short: app_dir, app, dir, where app is
				// the lower-cased program name from the command line and dir is the current
				// directory's last folder name.
				String version_str = app_name+"_"+working_directory + "," +
					app_name+"," + 
					working_directory + "," + "";
				// Example: COMPUTERNAME "POS01234", app "fipay" and directory "prod" give
				// 1234_fipay_prod, 1234_prod, 1234_fipay, 1234, then 12_fipay_prod, 12_prod,
				// 12_fipay, 12, then prod and fipay, replacing the default list.
				if (Computer_name.Length > 4){
					version_str = Computer_name.Substring(Computer_name.Length-4) + "_" + app_name + "_" + working_directory + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4) + "_" + working_directory + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4) + "_" + app_name + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4) + "," ;
					version_str += Computer_name.Substring(Computer_name.Length-4,2) + "_" + app_name + "_" + working_directory + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4,2) + "_" + working_directory + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4,2) + "_" + app_name + ",";
					version_str += Computer_name.Substring(Computer_name.Length-4,2) + ",";
					version_str += working_directory + ",";
					version_str += app_name + ",";
				}
				String Site_type = SELVARA.Console.BaseRout.DefaultValue(System.Environment.GetEnvironmentVariable("EPS_SITE_TYPE"));
				// A set EPS_SITE_TYPE replaces the whole list built above; with site type "ST" and
				// the same names the order is ST_1234_prod, ST_1234, ST, ST_12_prod, ST_12,
				// ST_prod, prod.
				if (Site_type.Length > 0){
					String extension = "";
					// Computer name entries are added only when the name has at least four
					// characters.
					if (Computer_name.Length >= 4){
						extension = Site_type + "_" + Computer_name.Substring(Computer_name.Length-4) + "_" + working_directory + ",";
						extension += Site_type + "_" + Computer_name.Substring(Computer_name.Length-4) + ",";
					}
					extension += Site_type + ",";
					if (Computer_name.Length >= 4){
						extension += Site_type + "_" + Computer_name.Substring(Computer_name.Length-4,2) + "_" + working_directory +",";
						extension += Site_type + "_" + Computer_name.Substring(Computer_name.Length-4,2) + ",";
					}
					extension += Site_type + "_" + working_directory + ",";
					extension += working_directory + ",";
					version_str = extension;
				}
				lookfor_extension = version_str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			}
			for (int i = 0;i < lookfor_extension.Length; i++){
				if (thsh.Contains(xmlSection + "_" + lookfor_extension[i]))
					return xmlSection + "_" + lookfor_extension[i];
			}
			return xmlSection;
		}

		protected static object _lock = new object();

		/// <summary>
		/// Determine if extract debug is enabled within this application.
		/// </summary>
		protected static bool bExtractDebugInit = false ;
		protected static object extractLockObj = new object() ;
		protected static bool bExtractDebugEnabled = false ;
		/// <summary>
		/// Only a positive result is cached: while extract.debug is absent, each read takes the
		/// lock and checks for the file again, so creating it later turns the logging on.
		/// </summary>
		protected static bool DebugExtract
			{
			get {
				if( !bExtractDebugEnabled )
					{
					lock( extractLockObj ) 
						{
						if( !bExtractDebugEnabled )
							{
							bExtractDebugInit = true ;
							if( BaseRout.FileExists( "extract.debug" ) )
								{
								bExtractDebugEnabled = true ; 
								}                    
							}
						}
					}
				return bExtractDebugEnabled ;
				}
			}

		/// <summary>
		/// Writes a section body to a file after undoing the XML escaping and normalizing it to
		/// CRLF line ends with no leading blank lines; an unchanged file is not rewritten.
		/// </summary>
		private static void ExtractFile( string FileName, string outData )
			{
			// "&amp;" is replaced last so text like "&amp;lt;" becomes "&lt;" and not "<".
			string outDataMod = outData.Replace( "\r\n", "\n" ).TrimStart( new char[] { '\n' } ).Replace( "\n", "\r\n" ).Replace( "&lt;", "<" ).Replace( "&gt;", ">" ).Replace( "&amp;", "&" );
			//	only extract if content changed
			if( outDataMod != BaseRout.FileToText( FileName ) )
				{
				if( DebugExtract )
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.ConfigChange,"EXTRACT DEBUG: Extracting new content for config file \"" + FileName + "\", " + outDataMod.Length + " bytes.");
				BaseRout.FileFromText( FileName, outDataMod );
				}
			}

		/// <summary>
		/// fipayeps_config.xml is handled first: its ajbini.cfg block inside table_data is written
		/// out and RTSIniManagement.ClearAllIni is called before the general pass below.
		/// </summary>
		public static void ExtractRTSEnvironment( string fileName )
			{
			HashtableIgnoreCase tbl = new HashtableIgnoreCase();
			HashtableIgnoreCase tbl_Headers = new HashtableIgnoreCase();

			if( fileName.ToLower() == "fipayeps_config.xml" )
				{
				string outData = null ;

				outData = BaseRout.FileToText( fileName );
				string configData = BaseRout.get_data_for_xml_tag( "table_data", outData );
				outData = BaseRout.get_data_for_xml_tag( "ajbini.cfg", configData );
				if( !string.IsNullOrEmpty( outData ) )
                    {
                    ExtractFile( "ajbini.cfg", outData ); 
                    }
                RTSIniManagement.ClearAllIni();
				}

			string OrgFile_Text = Tools.ConfigFileToText( fileName );
			tbl.StringKeysValuesXml = BaseRout.get_data_for_xml_tag( "table_data", OrgFile_Text );

			string sHeader = BaseRout.get_data_for_xml_tag( "table_header", OrgFile_Text );
			tbl_Headers.StringKeysValuesXml = sHeader;

			// Each header entry whose text contains "extracttype" in any case names a section to
			// write to a file of the same name; with search_version the content may come from a
			// versioned section, but the file name stays the plain key.
			foreach (string sKey in tbl_Headers.Keys)
				{
				string sHeaderEntry = tbl_Headers.GetString(sKey);

				if (sHeaderEntry.ToLower().Contains("extracttype")){
					string sect_name = sKey;
					if (search_version)
						sect_name = find_version_for_site_store(tbl, sKey);
					ExtractFile(sKey, BaseRout.DefaultValue( tbl[sect_name] ));
					}
				}
			}
		/// <summary>
		/// Takes a comma-separated list of names; a name is extracted only when the plain section
		/// exists in this table, even if a versioned variant supplies its content.
		/// </summary>
		public void ExtractFile( string FileNames )
			{
			string[] files = FileNames.Split(new Char[] { ',' });
			foreach (string FileName in files)
				{
				if (this.Contains(FileName))
					{
					string fname = FileName;
					if (search_version)
						fname = find_version_for_site_store(this, FileName);
					ExtractFile( FileName, this.GetString(fname) );
					}
				}
			}
		public void ExtractRTSEnvironment()
			{
			this.ExtractFile( "ajbini.cfg,poscred.cfg,store.tbl,ntevents.cfg,merchant.tbl,sm_per_dir.cfg,credit.cfg,network.cfg,pager.cfg,recserv.cfg,storedet.cfg,wanline.cfg,rtspc.cfg,cfactory.cfg");
			}

		public void LoadFile(string workSheetName, ADODbBase mStandard)
			{
			LoadFile(0, workSheetName, mStandard);
			}
		/// <summary>
		/// offset skips that many data lines after the header: with one header, nine data lines and
		/// offset 2, r runs 1 to 7 and loads sRow[3] to sRow[9]. The static _lock makes LoadFile
		/// calls on all instances run one at a time.
		/// </summary>
		public void LoadFile (int offset, string workSheetName, ADODbBase mStandard)
		{
			lock (_lock)
			{
				mStandard.ClearDataSet();
				string sect_name = workSheetName;
				DataTable dt = new DataTable();
				if (search_version)
					sect_name = find_version_for_site_store(this, sect_name);

				// Blank lines are removed by the split, so they neither become rows nor count
				// toward offset; an empty section gives a table with no columns and no rows.
				string[] sRow = GetString(sect_name).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int r = 0; r < sRow.Length; r++)
				{
					if (r == 0) // Setup DataColums
					{
						// Header names are trimmed and have spaces turned into underscores; a
						// repeated name makes Columns.Add throw, and that is not caught here.
						string[] sCol = csvSplitLine(sRow[0]);
						for (int c = 0; c < sCol.Length; c++)
							dt.Columns.Add(sCol[c].Replace(" ", "_").Trim(), typeof(string));
					}
					else
					{
						int ir = r + offset;
						if (ir >= sRow.Length)
							break;
						string[] sRowData = csvSplitLine(sRow[ir]);
						DataRow dr = dt.NewRow();
						try
						{
							// Values past the last column are dropped and columns without a value
							// stay unset; a row that fails to load is logged and left out.
							for (int dataIndex = 0; ((dataIndex < sRowData.Length) && (dataIndex < dr.ItemArray.Length)); dataIndex++)
							{
								dr[dataIndex] = sRowData[dataIndex];
							}
							
							dt.Rows.Add(dr);
						}
						catch (Exception loadException)
						{
							BaseRout.LogException(loadException, "LoadFile data row load");
						}
					}
				}

				// The table takes the lower-cased sheet name, is added to the cleared dataset, and
				// the row cursor is reset to the first row.
				dt.TableName = workSheetName.ToLower();
				mStandard.DataSet.Tables.Add(dt);
				mStandard.Count = dt.Rows.Count;
				mStandard.Current_RowIndex = 0;
			}
		}
		/// <summary>
		/// Loads the sheet as LoadFile does, then applies an optional override CSV file line by
		/// line: each line updates the first table row whose key columns match it, or is appended
		/// as a new row when none does.
		/// </summary>
		public void MergeFile(int offset, string workSheetName, ADODbBase mStandard, string filename, string KeysColumns)
		{
			mStandard.ClearDataSet();

			string sect_name = workSheetName;
			if (search_version)
				sect_name = find_version_for_site_store(this, sect_name);

			//first load current worksheet values into a data table
			DataTable dt = new DataTable();

			string[] sRow = GetString(sect_name).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int r = 0; r < sRow.Length; r++)
			{
				if (r == 0) // Setup DataColums
				{
					string[] sCol = csvSplitLine(sRow[0]);
					for (int c = 0; c < sCol.Length; c++)
						dt.Columns.Add(sCol[c].Replace(" ", "_").Trim(), typeof(string));
				}
				else
				{
					int ir = r + offset;
					if (ir >= sRow.Length)
						break;
					string[] sRowData = csvSplitLine(sRow[ir]);
					DataRow dr = dt.NewRow();
					try
					{
						for (int dataIndex = 0; ((dataIndex < sRowData.Length) && (dataIndex < dr.ItemArray.Length)); dataIndex++)
						{
							dr[dataIndex] = sRowData[dataIndex];
						}
						
						dt.Rows.Add(dr);
					}
					catch (Exception loadException)
					{
						BaseRout.LogException(loadException, "LoadFile data row load");
					}
				}
			}

			//if the filename exists load override csv and merge
            if (BaseRout.FileExists(filename)){
                try{
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, @" Loading file " + filename + " to table " + workSheetName
                                + ", Merging criteria:" + KeysColumns);

                    string[] multiRows = File.ReadAllLines(filename);
                    // KeysColumns is a comma list of column|mode entries, with mode M for equal
                    // (the default), C for contains and S for starts with, e.g. "Store|M,Name|S".
                    string[] sKeys = KeysColumns.Split(new Char[] { ',' });
                    // The override file is split with csvSplitLine, so quoted values with commas
                    // are kept together here.
                    string[] rowDataHeader = csvSplitLine(multiRows[0]);
                    // Any exception, such as a data line with more values than the header, ends
                    // the loop; lines already applied stay and the table is still added below.
                    for (int r = 1; r < multiRows.Length; r++){
                        //loop through csv header lines.
                        string[] rowData = csvSplitLine(multiRows[r]);

                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, @" Importing line " + r
                                          + " :" + multiRows[r]);
                        //get relevant row
                        int iRow = this.MatchRow(dt, sKeys, rowDataHeader, rowData);
                        //if a row was matched then 
                        if (iRow >= 0){
                        //call update row
                            this.OverrideMatchRow(iRow, dt, rowDataHeader, rowData, workSheetName);
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, @" Found match row " + iRow
                                                       + " to override in " + workSheetName);
                        }
                        else{
                            this.AddMissingRow(dt, rowDataHeader, rowData, workSheetName);
                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, @" Couldn't find match row, append it to " + workSheetName);
                        }
                    }
                }
                catch (Exception loadException){
                    BaseRout.LogException(loadException, "Load File: " + filename);
                }
            }

			dt.TableName = workSheetName.ToLower();
			mStandard.DataSet.Tables.Add(dt);
			mStandard.Count = dt.Rows.Count;
			mStandard.Current_RowIndex = 0;
		}

		private int GetColumnIndex(string[] columnHeaders, string cName)
		{
			int rtnVal = 0;
			bool bFound = false;
			//find column in columnHeaders
			foreach (string header in columnHeaders)
			{
				if (header == cName)
				{
					bFound = true;
					break;
				}
				rtnVal++;
			}
			if (bFound) 
				return rtnVal; 
			else 
			return -1;
		}

		/// <summary>
		/// Returns the index of the first row that satisfies every key, or -1. A key whose column
		/// is absent from the override header or from the table is ignored, and an unknown mode
		/// letter never rejects, so with no usable key the first row matches.
		/// </summary>
		private int MatchRow(DataTable dt, string[] keyColumns, string[] headers, string[] rowData)
		{
			int iRtnVal = -1;
			//loop through table dt
			for (int r = 0; r < dt.Rows.Count; r++)
			{
				bool bMatch = true; //assume a match until proven otherwise
				DataRow iRow = dt.Rows[r];
				//loop through match rows
				for (int colNameIndex = 0; colNameIndex < keyColumns.Length; colNameIndex++)
				{
					string[] qualCol =  keyColumns[colNameIndex].Split(new Char[] { '|' });
					string keysMeasure = "M";
					if (qualCol.Length >= 2){
						keysMeasure = qualCol[1];
					}
					string cNameToFind = qualCol[0];
					// GetColumnIndex compares exactly and case-sensitively, while table columns
					// had spaces replaced by underscores, so override headers must use the
					// underscore form.
					int colIndex = GetColumnIndex(headers, qualCol[0]);
					if (colIndex >= 0){
						switch (keysMeasure){
							case ("M"):{//match
								if ((dt.Columns.Contains(cNameToFind)) && (iRow[cNameToFind] != null) && (iRow[cNameToFind].ToString() != rowData[colIndex]))
									bMatch = false;
								break;
							}
							case ("C"):{//contains
								if ((dt.Columns.Contains(cNameToFind)) && (iRow[cNameToFind] != null) && (!iRow[cNameToFind].ToString().Contains(rowData[colIndex])))
									bMatch = false;
								break;
							}
							case ("S"):{//startswith
								if ((dt.Columns.Contains(cNameToFind)) && (iRow[cNameToFind] != null) && (!iRow[cNameToFind].ToString().StartsWith(rowData[colIndex])))
									bMatch = false;
								break;
							}
						}
					}
				}
				if (bMatch)
				{
					iRtnVal = r;
					break;
				}
			}
			return iRtnVal;
		}

		/// <summary>
		/// Only non-empty override values are copied, so an empty cell keeps the current value;
		/// headers not in the table go to LogMissingColumn.
		/// </summary>
		private void OverrideMatchRow(int iRow, DataTable dt, string[] headers, string[] rowData, string workSheetName)
		{
			DataRow dt2 = dt.Rows[iRow];
		
			//loop through the header columns and overwrite the data table columns (dt2) with the rowData columns
			for (int i = 0; i < rowData.Length; i++)
			{
				
				if (dt.Columns.Contains(headers[i]))
				{
					int index = dt.Columns.IndexOf(headers[i]);
					if (index >= 0 && !String.IsNullOrEmpty(rowData[i]))
					{
						dt2[index] = rowData[i];
					}
				}
				else
				{
					//log it
					LogMissingColumn(headers[i], workSheetName);
				}
										
			}
		}

		/// <summary>
		/// Unlike OverrideMatchRow, empty values are written too, and columns the override line
		/// does not supply stay unset.
		/// </summary>
		private void AddMissingRow(DataTable dt, string[] headers, string[] rowData, string workSheetName)
		{
			DataRow newDr = dt.NewRow();
			for (int i = 0; i < rowData.Length; i++)
			{
				if (dt.Columns.Contains(headers[i]))
				{
					int index = dt.Columns.IndexOf(headers[i]);
					if (index >= 0 && rowData[i] != null)
					{
						newDr[index] = rowData[i];
					}
				}
				else
				{
					LogMissingColumn(headers[i], workSheetName);
				}
				
			}
			dt.Rows.Add(newDr);		
		}

		private void LogMissingColumn(string sColumnName, string workSheetName)
		{
			if (SELVARA.Console.Tools.DebugOptionOn(@"MergeFile", @"MissingColumn"))
			{
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, @"Column [" + sColumnName + @"] is not in " + workSheetName );
            }
		}

		/// <summary>
		/// Rebuilds the section from the first table of mStandard, keeping the header and the first
		/// offset lines of the old text unchanged, which matches the rows LoadFile skipped.
		/// orgString receives the old text and newString the new one, which is also stored back
		/// into the section.
		/// </summary>
		public void SaveFile(int offset, string workSheetName, ADODbBase mStandard, ref string orgString, ref string newString)
		{
			string sect_name = workSheetName;
			if (search_version)
				sect_name = find_version_for_site_store(this, sect_name);
			string fdEmpty = GetString(sect_name);
			string preRow = "";
			int Ix = fdEmpty.IndexOf('\n');
			// Example: text "H\r\nA\r\nB" with offset 1 moves Ix from the first newline to the
			// second, so preRow is "H\r\nA\r\n"; when the lines run out, Ix becomes -1 and the
			// whole old text is kept, with CRLF added if it lacks a final newline.
			for (int ir = 0; ir < offset; ir++)
			{
				if (Ix > 0)
				{
					Ix++;
					Ix = fdEmpty.IndexOf('\n', Ix);
				}
				else
				{
					break;
				}
			}
			if (Ix > 0)
				preRow = fdEmpty.Substring(0, Ix + 1);
			else if (fdEmpty.Length > 0)
				preRow = fdEmpty.EndsWith("\n") ? fdEmpty : fdEmpty + "\r\n";
			ArrayByte BA = new ArrayByte();
			for(int row = 0; row < mStandard.Count; row++)
			{
				for (int fd = 0; fd < mStandard.Fields.Count; fd++)
				{
					string cValue = BaseRout.DefaultValue(mStandard.DataSet.Tables[0].Rows[row][fd]);
                    // A value holding a comma is wrapped in double quotes so csvSplitLine reads it
                    // back as one field; rows are joined by CRLF, with none after the last.
                    if (cValue.Contains(","))
                        cValue = "\"" + cValue + "\"";
				    BA.Append(cValue);
					if (fd != mStandard.Fields.Count - 1)
						BA.Append(",");
				}
				if (row != mStandard.Count - 1)
					BA.Append("\r\n");
			}
			this[sect_name] = preRow + BA.ToString();
			newString = preRow + BA.ToString();
			orgString = fdEmpty;
			BA.Clear();		
		}

		/// <summary>
		/// A "//" anywhere cuts the line there, even inside a value. The line is then split on
		/// commas, and a piece that opens a quote without closing it is joined with the following
		/// pieces up to one ending in a quote; all quote marks are removed.
		/// </summary>
		public static string[] csvSplitLine(string csvOneLine)
		{
			if (csvOneLine.Contains(@"//"))
			{
				//The "//" in a string -- is a comment
				csvOneLine = csvOneLine.Substring(0,csvOneLine.IndexOf(@"//")).Trim();
			}
			string[] StrArr = csvOneLine.Split (',');
			int j = 0;
			// Example: a,"b,c",d splits into a, "b and c" plus d; the second piece absorbs c" to
			// give b,c, so the result is a, b,c and d. Results are packed in place, which works
			// because j never passes i.
			for (int i = 0; i < StrArr.Length; i++, j++)
			{
				string res = "";
				res = StrArr[i].Replace("\"","");
				if (((StrArr[i].Length > 1 && StrArr[i].StartsWith("\"")) && !StrArr[i].EndsWith("\"")) || StrArr[i] == "\"") 
				{ //Quoted value that contains commas
					// If no closing quote follows, the value takes the rest of the line, and those
					// pieces are also returned again as separate fields.
					for (int im = i + 1; im < StrArr.Length; im++)
					{
						res += "," + StrArr[im].Replace("\"","");
						if (StrArr[im].EndsWith("\"")) 
						{
							i = im;
							break;
						}
					}
				}
				StrArr[j] = res;
			}
			string [] retStrArr = new string[j];
			for (int i = 0; i < j; i++) retStrArr[i] = StrArr[i];
			return retStrArr;
		} 

		/// <summary>
		/// Splits on CR after turning CRLF into CR, takes the first line as column names with
		/// spaces made into underscores, and writes one Record element per line with a column =
		/// "value" attribute for each field. Empty lines are skipped, the first line with fewer
		/// fields than the header ends the conversion, extra fields are dropped and only &amp; is
		/// escaped.
		/// </summary>
		public static string Convert_CSVContent_to_Xml(string csvFileContent)
        {
			string[] SrcFileContentLines = csvFileContent.Replace("\r\n","\r").Split('\r');
			string[] ColumnsNames = csvSplitLine(SrcFileContentLines[0]);
			System.Text.StringBuilder XmlRes = new System.Text.StringBuilder();
			XmlRes.Append("<Root>\r\n");
			for(int i =1;i < SrcFileContentLines.Length; i++)
			{
				if (SrcFileContentLines[i] == ""){
					//eof
				}
				else
				{
					string[] StrColumns = csvSplitLine(SrcFileContentLines[i]);
					if (StrColumns.Length < ColumnsNames.Length){
						//last empty row
						break;
					}
					XmlRes.Append("<Record ");
					for(int j =0; j < StrColumns.Length && j < ColumnsNames.Length; j++)
					{
						XmlRes.Append(" " + ColumnsNames[j].Replace(" ","_") + " = \"");
						XmlRes.Append(StrColumns[j].Replace("&","&amp;")+ "\" ");
					}
					XmlRes.Append(" />\r\n");
				}
			}
			XmlRes.Append("</Root>\r\n");

			return XmlRes.ToString();
		}
	}
}
