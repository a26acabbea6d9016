/*
 * Loads an XML-like configuration text into nested case-insensitive tables, lets callers read and
 * change entries, and writes the tables back out as XML. LoadFileData lowercases a few known tags,
 * parses the root, and fills RootSheets, AllSheets and the three sub-tables from the tags found.
 * The isSheets flag, set by which root tag was found, decides which tables findEntry, updateEntry
 * and the comparison methods use. ToString rebuilds the nested text from the sub-tables upward,
 * and both SaveAs methods rely on it. CompareTableData and find_diff report which keys and lines
 * differ between two instances.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace SELVARA.Collection
{
	public class EpsXmlConfig
	{

		/// <summary>
		/// Top-level tags of the parsed text; after loading, the root is found here under
		/// sheets_configurations or xmlconfig_root.
		/// </summary>
		public HashtableIgnoreCase RootSheets = new HashtableIgnoreCase();
		/// <summary>
		/// Contents of whichever root tag was found; the sub-tables below are parsed out of its
		/// table_data, table_comment and table_header entries.
		/// </summary>
		public HashtableIgnoreCase AllSheets = new HashtableIgnoreCase();
		public HashtableIgnoreCase TableData = new HashtableIgnoreCase();
		public HashtableIgnoreCase TableComment = new HashtableIgnoreCase();
		public HashtableIgnoreCase TableHeader = new HashtableIgnoreCase();
		/// <summary>
		/// Filled only in xmlconfig_root mode, from the reports tag inside the root.
		/// </summary>
		public HashtableIgnoreCase Reports = new HashtableIgnoreCase();

		/// <summary>
		/// True for the sheets_configurations layout and false for xmlconfig_root; it selects the
		/// tables used by lookups, updates, comparisons and ToString.
		/// </summary>
		public bool isSheets = true;
		/// <summary>
		/// Unmodified input of the last LoadFileData call; the text SaveAs backs up through oldHash
		/// when changes are found.
		/// </summary>
		private string Original_Raw_Data = "";

		public EpsXmlConfig()
		{
		}
		public EpsXmlConfig(string iFileName)
		{
			LoadFileName(iFileName);
		}
		public void LoadFileName(string iFileName)
		{
			string DataXMLData = System.IO.File.ReadAllText(iFileName, System.Text.Encoding.GetEncoding(874));
			LoadFileData(SELVARA.Console.BaseRout.FileToText(iFileName));
		}

		public EpsXmlConfig(string iFileName, bool binary)
		{
			LoadFileName2B(iFileName);
		}
		public void LoadFileName2B(string iFileName)
		{
			// NUL characters are removed from the binary read before the text is parsed.
			string DataXMLData = SELVARA.Console.BaseRout.FileToTextBinary(iFileName).Replace("\0", "");
			LoadFileData(DataXMLData);
		}

		protected string ForceLowerCaseXmlTagNames(string tbf, string tagid)
		{
			string startTag = "<" + tagid + ">";
			string endTag = "</" + tagid + ">";
			string temp = ForceLowerCaseTag(tbf, startTag);
			temp = ForceLowerCaseTag(temp, endTag);
			return temp;
		}
		/// <summary>
		/// Rewrites only the first case-insensitive match of xmltag in lowercase and leaves any
		/// later matches as they are. For example, "&lt;Reports&gt;x&lt;/REPORTS&gt;" becomes
		/// "&lt;reports&gt;x&lt;/REPORTS&gt;" for the start tag, and the end-tag call then gives
		/// "&lt;reports&gt;x&lt;/reports&gt;". The branches only decide whether text exists before
		/// or after the match; the text stays the same length.
		/// </summary>
		protected string ForceLowerCaseTag(string tbf, string xmltag)
		{
			string tbf2 = tbf;
			int i1 = tbf.IndexOf(xmltag, StringComparison.CurrentCultureIgnoreCase);
			if (i1 >= 0)
			{
				int i2 = i1 + xmltag.Length;
				if (i1 > 0)
				{
					if (i2 < tbf.Length)
					{
						tbf2 = tbf.Substring(0, i1) + xmltag.ToLower() + tbf.Substring(i2);
					}
					else
					{
						tbf2 = tbf.Substring(0, i1) + xmltag.ToLower();
					}
				}
				else
				{
					if (i2 < tbf.Length)
					{
						tbf2 = xmltag.ToLower() + tbf.Substring(i2);
					}
					else
					{
						tbf2 = xmltag.ToLower();
					}
				}
			}
			return tbf2;
		}

		/// <summary>
		/// Each call starts from fresh tables, so nothing from an earlier load survives except
		/// isSheets when neither root tag is present.
		/// </summary>
		public void LoadFileData(string inpDataXMLData)
		{
			// Saved before any trimming or replacing so a backup holds the exact input.
			Original_Raw_Data = inpDataXMLData;
			RootSheets = new HashtableIgnoreCase();
			AllSheets = new HashtableIgnoreCase();
			TableData = new HashtableIgnoreCase();
			TableComment = new HashtableIgnoreCase();
			TableHeader = new HashtableIgnoreCase();

			Reports = new HashtableIgnoreCase();

			string DataXMLData = inpDataXMLData;
			// Skip Comment below xml --
			if (DataXMLData.Contains("<?xml"))
				DataXMLData = inpDataXMLData.Substring(inpDataXMLData.IndexOf("<?xml") + 2);
			// Entities are turned back into plain '&' here; both SaveAs methods escape them again
			// on the way out.
			DataXMLData = DataXMLData.Replace("&amp;", "&");
			// Only these tags are lowercased, and only their first start and end tags, so the
			// names looked up below match.
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "sheets_configurations");
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "xmlconfig_root");
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "reports");
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "table_data");
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "table_comment");
			DataXMLData = ForceLowerCaseXmlTagNames(DataXMLData, "table_header");
			RootSheets.StringKeysValuesXmlv2 = DataXMLData;
			if (RootSheets.Contains("sheets_configurations"))
			{
				isSheets = true;
				AllSheets.StringKeysValuesXmlv2 = RootSheets.GetString("sheets_configurations");
			}
			// Checked after sheets_configurations, so if both roots are present the xmlconfig_root
			// layout wins and isSheets ends up false.
			if (RootSheets.Contains("xmlconfig_root"))
			{
				isSheets = false;
				AllSheets.StringKeysValuesXmlv2 = RootSheets.GetString("xmlconfig_root");
				Reports.StringKeysValuesXmlv2 = AllSheets.GetString("reports");
			}
			// In both layouts the three sub-tables are read from inside the root that was found.
			TableData.StringKeysValuesXmlv2 = AllSheets.GetString("table_data");
			TableComment.StringKeysValuesXmlv2 = AllSheets.GetString("table_comment");
			TableHeader.StringKeysValuesXmlv2 = AllSheets.GetString("table_header");
		}

		/// <summary>
		/// Writes through the binary helper and returns the exception text on failure or an empty
		/// string on success.
		/// </summary>
		public string SaveAs(string iFileName, bool doDiffBackup, bool isbinary)
		{
			string DataXMLData = this.ToString();
			DataXMLData = DataXMLData.Replace("&amp;", "&");
			// Escapes every '&' once; the first Replace keeps '&amp;' from turning into
			// '&amp;amp;', and the escaped '&lt;' and '&gt;' are then changed back. For example
			// "a&amp;b&lt;" becomes "a&amp;b&lt;".
			DataXMLData = DataXMLData.Replace("&", "&amp;").Replace("&amp;lt;", "&lt;").Replace("&amp;gt;", "&gt;");
			try
			{
				SELVARA.Console.BaseRout.FileFromTextBinary(iFileName, DataXMLData);
			}
			catch (Exception ex)
			{
				return ex.ToString();
			}
			return "";
		}

		/// <summary>
		/// Returns the exception text on any failure or an empty string on success, so callers test
		/// the result for emptiness.
		/// </summary>
		public string SaveAs(string iFileName, bool doDiffBackup)
		{
			string DataXMLData = this.ToString();
			DataXMLData = DataXMLData.Replace("&amp;", "&");
			DataXMLData = DataXMLData.Replace("&", "&amp;").Replace("&amp;lt;", "&lt;").Replace("&amp;gt;", "&gt;");
			try
			{
				// The text is parsed as XML with DTDs prohibited and no resolver, only to check
				// that it is well formed. If Load throws, the catch returns before the file is
				// read or written.
				using (Stream stream = SELVARA.Console.BaseRout.GenerateStreamFromString(DataXMLData))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					XmlReader xreader = XmlReader.Create(stream, settings);
					XmlDocument thisXDoc = new XmlDocument();
					thisXDoc.XmlResolver = null;
					thisXDoc.Load(xreader);
					thisXDoc.RemoveAll();
				}
				// The old contents are read before the overwrite so they can be compared and
				// backed up.
				string oldFileData = SELVARA.Console.BaseRout.FileToText(iFileName);
				SELVARA.Console.BaseRout.FileFromText(iFileName, DataXMLData);

				// The delta is computed as old against new: oldHash is the loaded old file and
				// this instance is the new data.
				if (doDiffBackup)
				{
					EpsXmlConfig oldHash = new EpsXmlConfig();
					oldHash.LoadFileData(oldFileData);
					string debug_delta = oldHash.CompareTableData(this, false);
					string debug_file = "File Modified : " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " | " + iFileName;
					if (debug_delta == "")
						debug_file += " No Changes recorded.";
					else
					{
						debug_file += "\r\n" + debug_delta + "\r\n\r\n";
						// A timestamped copy of the old raw text is written under the relative
						// logs folder only when at least one key differs; the delta log line is
						// appended every time.
						SELVARA.Console.BaseRout.FileAppendText("logs\\" + Path.GetFileName(iFileName) + "_bak" + DateTime.Now.ToString("yyyyMMddHHmmss"), oldHash.Original_Raw_Data);
					}
					SELVARA.Console.BaseRout.FileAppendText("logs\\" + Path.GetFileName(iFileName) + "_delta", debug_file + "\r\n");
				}
			}
			catch (Exception ex)
			{
				return ex.ToString();
			}
			return "";
		}

		/// <summary>
		/// In the sheets layout every key goes to TableData. Otherwise a key already in Reports is
		/// replaced there, and any other key is written to AllSheets.
		/// </summary>
		public void updateEntry(string iKey, string newValue)
		{
			if (isSheets)
				TableData[iKey] = newValue;
			else
			{
				if (Reports.ContainsKey(iKey))
					Reports[iKey] = newValue;
				else
					AllSheets[iKey] = newValue;
			}
		}
		public string findEntry(string iKey)
		{
			if (isSheets)
				return TableData.GetString(iKey);
			else
			{
				if (Reports.ContainsKey(iKey))
					return Reports.GetString(iKey);
				else
					return AllSheets.GetString(iKey);
			}
		}

		/// <summary>
		/// Returns one block per differing key in sorted key order, each wrapped in a header line
		/// with the key name, or an empty string when nothing differs. The blocks hold the line
		/// diffs that the comparison writes into showRef.
		/// </summary>
		public string CompareTableData(EpsXmlConfig thsh, bool do_sort)
		{
			HashtableIgnoreCase newHash = new HashtableIgnoreCase();
			this.CompareTableData(thsh, newHash, do_sort);
			string debug_delta = "";
			string[] myTopListv2 = newHash.AllKeys_Sorted;
			for (int rc = 0; rc < myTopListv2.Length; rc++)
			{
				debug_delta += " -------------- " + myTopListv2[rc] + " ---------------" + Environment.NewLine;
				debug_delta += newHash.GetString(myTopListv2[rc]);
				debug_delta += " -------------- " + myTopListv2[rc] + " ---------------" + Environment.NewLine;
				debug_delta += Environment.NewLine + Environment.NewLine + Environment.NewLine;
			}
			return debug_delta;
		}

		/// <summary>
		/// Update mode of the private worker: a non-null value makes it rebuild the section text
		/// and store it with updateEntry.
		/// </summary>
		public void update_config_value(string section, string iKey, string newValue)
		{
			find_config_value(section, iKey, newValue);
		}
		public string find_config_value(string section, string iKey)
		{
			return find_config_value(section, iKey, null);
		}
		/// <summary>
		/// The section name picks the text format by substring, and iKey is lowercased so keys
		/// match case-insensitively. In lookup mode (newValue null) it returns the value of the
		/// first matching line, or an empty string if no line matches. In update mode it copies
		/// every non-empty line into InnerData, replaces the matching line, and appends the key
		/// when no line matched.
		/// </summary>
		private string find_config_value(string section, string iKey, string newValue)
		{
			string sectionData = findEntry(section);
			iKey = iKey.ToLower();
			string InnerData = "";
			bool done = false;
			if (section.ToLower().Contains("ajbini.cfg"))
			{
				// Lines are split on '\r' after dropping '\n', so empty lines disappear and
				// rebuilt lines end with "\r\n".
				string[] data = sectionData.Replace("\n", "").Split(new char[] { '\r' });
				for (int c = 0; c < data.Length; c++)
				{
					if (data[c] == "") continue;
					int i1 = data[c].IndexOf('=');
					if (i1 > 0)
					{
						string left = data[c].Substring(0, i1).Trim();
						// Lookups return the value trimmed and without quotes. For example, the
						// line Port = "80" gives 80 for the key "port", and updating it to 81
						// writes Port = "81" with the key keeping its original case.
						string right = data[c].Substring(i1 + 1).Trim().Replace("\"", "");
						if (newValue != null)
						{
							if (iKey == left.ToLower())
							{
								InnerData += left + " = \"" + newValue + "\"\r\n";
								done = true;
								continue;
							}
						}
						else
						{
							if (left.ToLower() == iKey)
								return right;
						}
					}
					InnerData += data[c] + "\r\n";
				}
				// An appended line uses the lowercased key, since iKey was lowercased above.
				if (!done)
					InnerData += iKey + " = \"" + newValue + "\"\r\n";
			}
			// Lines are key,value. Lookups return the text after the first comma untrimmed, and an
			// update quotes a new value that contains a comma.
			if (section.ToLower().Contains("config.cfg"))
			{
				string[] data = sectionData.Replace("\n", "").Split(new char[] { '\r' });
				for (int c = 0; c < data.Length; c++)
				{
					if (data[c] == "") continue;
					int i1 = data[c].IndexOf(',');
					if (i1 > 0)
					{
						string left = data[c].Substring(0, i1).Trim();
						string right = data[c].Substring(i1 + 1);
						if (newValue != null)
						{
							if (iKey == left.ToLower())
							{
								if (newValue.Contains(",")) newValue = "\"" + newValue + "\"";
								InnerData += left + "," + newValue + "\r\n";
								done = true;
								continue;
							}
						}
						else
						{
							if (left.ToLower() == iKey)
								return right;
						}
					}
					InnerData += data[c] + "\r\n";
				}
				if (!done)
					InnerData += iKey + "," + newValue + "\r\n";
			}
			// Lines are flag,key,value. The first field is skipped and the key is the untrimmed
			// second field. For example, N,Speed,10 gives 10 for "speed", and an update rewrites
			// it as Y,Speed, followed by the new value.
			if (section.ToLower().Contains("csvsettings"))
			{
				string[] data = sectionData.Replace("\n", "").Split(new char[] { '\r' });
				for (int c = 0; c < data.Length; c++)
				{
					if (data[c] == "") continue;
					int i1 = data[c].IndexOf(',');
					if (i1 > 0)
					{
						string tempify = data[c].Substring(i1 + 1);
						i1 = tempify.IndexOf(',');
						if (i1 > 0)
						{
							string left = tempify.Substring(0, i1);
							string right = tempify.Substring(i1 + 1);
							if (newValue != null)
							{
								if (iKey == left.ToLower())
								{
									if (newValue.Contains(",")) newValue = "\"" + newValue + "\"";
									InnerData += "Y," + left + "," + newValue + "\r\n";
									done = true;
									continue;
								}
							}
							else
							{
								if (left.ToLower() == iKey)
									return right;
							}
						}
					}
					InnerData += data[c] + "\r\n";
				}
				if (!done)
					InnerData += "Y," + iKey + "," + newValue + "\r\n";
			}
			// Column layout: the first line holds the names, the fourth the values, and each key
			// is matched by column. It expects at least four lines and at least as many value
			// columns as names. An unknown key adds nothing, and the output is limited to these
			// four lines.
			if (section.ToLower().Contains("csvandistation"))
			{
				string[] data = sectionData.Replace("\n", "").Split(new char[] { '\r' });
				string[] lrow1 = data[0].Trim().Split(new char[] { ',' });
				string[] lrow2 = data[1].Trim().Split(new char[] { ',' });
				string[] lrow3 = data[2].Trim().Split(new char[] { ',' });
				string[] lrow4 = data[3].Trim().Split(new char[] { ',' });
				for (int c = 0; c < lrow1.Length; c++)
				{
					string left = lrow1[c].ToString().Trim();
					string right = lrow4[c].ToString().Trim();
					if (newValue != null)
					{
						if (iKey == left.ToLower())
						{
							lrow4[c] = newValue.Trim();
							done = true;
						}
					}
					else
					{
						if (left.ToLower() == iKey)
							return right;
					}
				}
				InnerData += String.Join(",", lrow1) + "\r\n";
				InnerData += String.Join(",", lrow2) + "\r\n";
				InnerData += String.Join(",", lrow3) + "\r\n";
				InnerData += String.Join(",", lrow4);
			}
			// In lookup mode nothing is written; an empty string also means the key was not found.
			if (newValue != null)
				updateEntry(section, InnerData);
			return "";
		}

		/// <summary>
		/// Takes the other instance's TableData or AllSheets according to that instance's layout.
		/// </summary>
		public HashtableIgnoreCase CompareTableData(EpsXmlConfig thsh, HashtableIgnoreCase showRef, bool do_sort)
		{
			if (thsh.isSheets) return CompareTableData(thsh.TableData, showRef, do_sort);
			return CompareTableData(thsh.AllSheets, showRef, do_sort);
		}

		/// <summary>
		/// Compares this instance's table, chosen by this.isSheets, with thsh key by key. Keys with
		/// equal values are blanked in both key lists. Differing keys get the other side's value in
		/// the result and, when showRef is given, a line diff under the same key. A second pass
		/// adds the keys found only in thsh.
		/// </summary>
		public HashtableIgnoreCase CompareTableData(HashtableIgnoreCase thsh, HashtableIgnoreCase showRef, bool do_sort)
		{
			HashtableIgnoreCase newHash = new HashtableIgnoreCase();
			HashtableIgnoreCase TableThis = this.TableData;
			string[] myTopList = TableData.AllKeys_Sorted;
			if (!isSheets)
			{
				TableThis = AllSheets;
				myTopList = AllSheets.AllKeys_Sorted;
			}
			string[] otherTopList = thsh.AllKeys_Sorted;
			for (int rc = 0; rc < myTopList.Length; rc++)
			{
				if (thsh.GetString(myTopList[rc]) == TableThis.GetString(myTopList[rc]))
				{
					for (int rc2 = 0; rc2 < otherTopList.Length; rc2++)
					{
						if (otherTopList[rc2] == myTopList[rc]) otherTopList[rc2] = "";
					}
					myTopList[rc] = "";
				}
				else
				{
					if (showRef != null)
						showRef[myTopList[rc]] = find_diff(TableThis.GetString(myTopList[rc]), thsh.GetString(myTopList[rc]), do_sort);
					newHash[myTopList[rc]] = thsh.GetString(myTopList[rc]);
				}
			}
			for (int rc = 0; rc < otherTopList.Length; rc++)
			{
				if (otherTopList[rc] != "")
				{
					if (showRef != null)
						showRef[otherTopList[rc]] = find_diff(TableThis.GetString(otherTopList[rc]), thsh.GetString(otherTopList[rc]), do_sort);
					newHash[otherTopList[rc]] = thsh.GetString(otherTopList[rc]);
				}
			}
			return newHash;
		}

		public string find_diff(string aStr, string bStr, bool do_sort)
		{
			string[] aLines = aStr.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });
			string[] bLines = bStr.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });
			// After sorting, the reported indexes refer to the sorted order, not to the input
			// lines.
			if (do_sort)
			{
				// resort both for comparison
				ArrayList xLines = new ArrayList();
				xLines.AddRange(aLines);
				xLines.Sort();
				for (int i = 0; i < xLines.Count; i++)
					aLines[i] = SELVARA.Console.BaseRout.DefaultValue(xLines[i]);

				xLines.Clear();
				xLines.AddRange(bLines);
				xLines.Sort();
				for (int i = 0; i < xLines.Count; i++)
					bLines[i] = SELVARA.Console.BaseRout.DefaultValue(xLines[i]);
			}
			int last_a = 0;
			for (int j = 0; j < aLines.Length; j++)
			{
				for (int k = last_a; k < bLines.Length; k++)
					if (aLines[j] == bLines[k])
					{
						// success
						aLines[j] = null;
						bLines[k] = null;
						if (k == last_a)
							last_a = k + 1;
						break;
					}
			}
			last_a = 0;
			for (int k = 0; k < bLines.Length; k++)
			{
				if (bLines[k] == null) continue;
				for (int j = last_a; j < aLines.Length; j++)
				{
					if (aLines[j] == null) continue;
					if (bLines[k] == aLines[j])
					{
						// success
						bLines[k] = null;
						aLines[j] = null;
						if (j == last_a)
							last_a = j + 1;
						break;
					}
				}
			}
			int met = Math.Max(aLines.Length, bLines.Length);
			string debug_file = "";
			for (int j = 0; j < met; j++)
			{
				if (j < aLines.Length)
					if (aLines[j] != null) debug_file += "Line " + j + " < " + aLines[j] + (Environment.NewLine);
				if (j < bLines.Length)
					if (bLines[j] != null) debug_file += "Line " + j + " > " + bLines[j] + (Environment.NewLine);
			}
			return debug_file;
		}
		/// <summary>
		/// Like find_diff, but it compares lowercased copies with spaces removed and skips blank
		/// lines, lines starting with '/' or ';', and lines naming any of the listed settings. Only
		/// b's unmatched lines are reported, printed from the original b text.
		/// </summary>
		public string find_diff_full_lines(string aStr, string bStr)
		{
			string[] aLines = aStr.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });
			string[] bLines = bStr.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });

			string[] aLines2 = aStr.ToLower().Replace(" ", "").Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });
			string[] bLines2 = bStr.ToLower().Replace(" ", "").Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' });

			int last_a = 0;
			for (int i = 0; i < aLines2.Length; i++)
			{
				if (aLines2[i] == "")
				{
					// success
					aLines2[i] = null;
				}
				else if (aLines2[i].StartsWith("/") || aLines2[i].StartsWith(";"))
				{
					// success
					aLines2[i] = null;
				}
				else if (aLines2[i].Contains("databaseconnection") || aLines2[i].Contains("which_rts_am_i") ||
				aLines2[i].Contains("number_of_rts_explorers") || aLines2[i].Contains("date_format_for_logs") ||
				aLines2[i].Contains("rts_base_port") || aLines2[i].Contains("rtsexpd_mapeddrive")  || aLines2[i].Contains("store_decoder"))
				{
					// success
					aLines2[i] = null;
				}
				else
					for (int j = last_a; j < bLines2.Length; j++)
						if (aLines2[i] == bLines2[j])
						{
							// success
							aLines2[i] = null;
							bLines2[j] = null;
							if (j == last_a)
								last_a = j + 1;
							break;
						}
			}
			last_a = 0;
			for (int j = 0; j < bLines2.Length; j++)
			{
				if (bLines2[j] == null) continue;
				if (bLines2[j] == "")
				{
					// success
					bLines2[j] = null;
				}
				else if (bLines2[j].StartsWith("/") || bLines2[j].StartsWith(";"))
				{
					// success
					bLines2[j] = null;
				}
				else if (bLines2[j].Contains("databaseconnection") || bLines2[j].Contains("which_rts_am_i") ||
				bLines2[j].Contains("number_of_rts_explorers") || bLines2[j].Contains("date_format_for_logs") || bLines2[j].Contains("rts_base_port") || 
				bLines2[j].Contains("rtsexpd_mapeddrive")  || bLines2[j].Contains("store_decoder"))
				{
					// success
					bLines2[j] = null;
				}
				else
					for (int k = last_a; k < aLines2.Length; k++)
					{
						if (aLines2[k] == null) continue;
						if (bLines2[j] == aLines2[k])
						{
							// success
							bLines2[j] = null;
							aLines2[k] = null;
							if (k == last_a)
								last_a = k + 1;
							break;
						}
					}
			}
			int met = Math.Max(aLines2.Length, bLines2.Length);
			string debug_file = "";
			for (int j = 0; j < met; j++)
			{
				if (j < bLines2.Length)
					if (bLines2[j] != null) debug_file += "Line " + j + " > " + bLines[j] + (Environment.NewLine);
			}
			return debug_file;
		}



		/// <summary>
		/// Writes each entry as &lt;key&gt;value&lt;/key&gt; with the values unescaped. Keys found
		/// inside the pField list string, or containing any pSubString word, are held back and
		/// written after all others. For example, sorted keys alpha, eod_x and beta come out as
		/// alpha, beta, eod_x. bigSpace only adds blank lines.
		/// </summary>
		public string getTableData(HashtableIgnoreCase thsh, bool bigSpace)
		{
			string[] topList = thsh.AllKeys_Sorted;
			string pField = "table_comment,product_restrictions.db,eps_errors.db,ntevents.cfg,wanline.cfg,loyal_prog.db,test_cards.db";
			string[] pSubString = "securitylevel,eod,endof,reports".Split(new char[] { ',' });
			string newText = "";
			newText += Environment.NewLine;
			if (bigSpace) newText += Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
			for (int rc = 0; rc < topList.Length; rc++)
			{
				// This is a substring test on the whole list string, so any key that appears
				// inside it is held back as well.
				if (pField.Contains(topList[rc]))
				{
					continue;
				}
				bool bPSubString = false;
				for (int c = 0; c < pSubString.Length; c++)
				{
					if (topList[rc].Contains(pSubString[c]))
					{
						bPSubString = true;
						break;
					}
				}
				if (bPSubString)
					continue;
				newText += "<" + topList[rc] + ">";

				newText += thsh.GetString(topList[rc]);
				newText += "</" + topList[rc] + ">" + Environment.NewLine;
				if (bigSpace) newText += Environment.NewLine + Environment.NewLine;
				// Written keys are blanked so the second loop emits only the held-back ones.
				topList[rc] = "";
			}
			for (int rc = 0; rc < topList.Length; rc++)
			{
				if (topList[rc] == "")
					continue;
				newText += "<" + topList[rc] + ">";
				newText += thsh.GetString(topList[rc]);
				newText += "</" + topList[rc] + ">" + Environment.NewLine;
				if (bigSpace) newText += Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
				topList[rc] = "";
			}
			newText += Environment.NewLine + Environment.NewLine;
			return newText;
		}

		/// <summary>
		/// Declared without override, so it hides object.ToString. Only calls through the
		/// EpsXmlConfig type, like those in SaveAs, reach it.
		/// </summary>
		public String ToString()
		{

			string newText = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + Environment.NewLine + Environment.NewLine + Environment.NewLine;

			// The nested text is rebuilt from the inside out, and each level is stored back into
			// its parent table. Calling this method therefore changes AllSheets and RootSheets.
			// Empty sub-tables leave their earlier entries untouched.
			if (TableData.Count > 0)
				AllSheets["table_data"] = getTableData(this.TableData, true);
			if (TableComment.Count > 0)
				AllSheets["table_comment"] = getTableData(this.TableComment, false);
			if (TableHeader.Count > 0)
				AllSheets["table_header"] = getTableData(this.TableHeader, false);

			// Only the root matching isSheets is written, and reports is always rebuilt in the
			// xmlconfig_root layout, even when it is empty.
			if (this.isSheets)
				RootSheets["sheets_configurations"] = getTableData(this.AllSheets, false);
			else
			{
				AllSheets["reports"] = getTableData(this.Reports, true);
				RootSheets["xmlconfig_root"] = getTableData(this.AllSheets, true);
			}
			newText += getTableData(this.RootSheets, false);

			return newText;
		}
	}
}
