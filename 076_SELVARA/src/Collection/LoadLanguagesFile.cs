/*
 * Turns a multilanguage.xml file into three static lookup tables and uses them to translate
 * English text at run time. loadfile must run first: it reads the file's second DataSet table row
 * by row and fills hsLanguage with the "DEFAULT_EN", "FR" and "EN" tables. getOtherLanguageText
 * and getDefaultLanguageText then look up a key made from the text with spaces and dots removed. A
 * miss falls back to the English text and, when enabled, is written once to a log through
 * writeToErrorLanguage.
 */
using System;
using System.Data;
using System.IO;

using System.Collections.Concurrent;
using System.Security.Permissions;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using SELVARA.Console;

namespace  SELVARA.Collection{
	/// <summary>
	/// Summary description for LoadLanguagesFile.
	//    Format of the multilanguage.xml
	///<?xml version="1.0" standalone="yes"?>
	///<Root>
	///  <multilanguage>
	///    <DEFAULT_EN>Yes</DEFAULT_EN>
	///    <EN_DEFAULT>Yes</EN_DEFAULT>
	///    <EN />
	///    <FR>Oui</FR>
	///  </multilanguage>
	///</Root>
	/// </summary>
	[Serializable]public class LoadLanguagesFile : HashtableIgnoreCase{
		public static HashtableIgnoreCase hsLanguage = new HashtableIgnoreCase() ;
		public static string DEFAULT_LANGUAGE = "";
		public const string LANGUAGE_FILE = "multilanguage.xml" ;
		public const string LANG_ENGLISH = "EN";
		public const string LANG_FRENCH = "FR";
		public const string LANG_DEFAULT_ENGLISH = "EN_DEFAULT";
		protected static bool bLogMissingEntries = true ;
		public static bool LogMissingEntries
			{
			get { return bLogMissingEntries; }
			set { bLogMissingEntries = value; }
			}
		private static string languageerr = null;

		public static bool loadfile(){
			
			HashtableIgnoreCase htLang_Main = new HashtableIgnoreCase();
			HashtableIgnoreCase htLang_FR = new HashtableIgnoreCase();
			HashtableIgnoreCase htLang_EN = new HashtableIgnoreCase();
			HashtableIgnoreCase htLang_DEFAULT_EN = new HashtableIgnoreCase();
			try
			{
				// A value of two or more characters is cut to its first two letters and
				// upper-cased, so "fr-CA" becomes "FR"; a one-character value makes Substring
				// throw, which the catch below logs before returning false.
				if (DEFAULT_LANGUAGE == "")
					DEFAULT_LANGUAGE = LANG_ENGLISH;
				else
					DEFAULT_LANGUAGE = DEFAULT_LANGUAGE.Substring(0,2).ToUpper();
				if (BaseRout.FileExists(LANGUAGE_FILE))
				{
					string fileText = BaseRout.FileToText(LANGUAGE_FILE);
					DataSet dsFILE = new DataSet();
					StringReader stringDataReader = new StringReader(fileText);
					dsFILE.ReadXml(stringDataReader);

					string[] sColumnMatchTable = new string[]{LANG_DEFAULT_ENGLISH, LANG_ENGLISH, LANG_FRENCH };
					//loop through each row of the dataTable
					for (int RowIndex = 0; RowIndex < dsFILE.Tables[1].Rows.Count; RowIndex++) 
					{
						string sLngIndex = "";
						// htLang_Main is reused for every row, so it is cleared first; the column
						// loop then reads indexes 1 to Count - 2, skipping the first and last
						// columns, and keeps only non-empty cells under their column name.
						htLang_Main.Clear();
						//loop through each column and pick up the text of the language
						for (int colIndex = 1; colIndex < dsFILE.Tables[1].Columns.Count - 1; colIndex ++) 
						{
							string sColName = BaseRout.DefaultValue(dsFILE.Tables[1].Columns[colIndex]);
							sLngIndex = BaseRout.DefaultValue(dsFILE.Tables[1].Rows[RowIndex][sColName]);
							if (sLngIndex == "")
								continue;
							if (!htLang_Main.Contains(sColName))
								htLang_Main.Add(sColName, sLngIndex);
						}
						if (htLang_Main.Count == 0)
							continue;
						string keyx = "";
						// Example: a row with EN_DEFAULT "Card Type." and EN "Card kind" gives the
						// key "CardType", which DEFAULT_EN maps to "Card kind"; without an EN
						// cell, the default English text maps to itself.
						if (htLang_Main.Contains(LANG_ENGLISH) && htLang_Main.Contains(LANG_DEFAULT_ENGLISH))
						{
							keyx = htLang_Main.GetString(LANG_DEFAULT_ENGLISH).Replace(" ","").Replace(".","");
							htLang_DEFAULT_EN[keyx] = htLang_Main.GetString(LANG_ENGLISH);
						}
						else
						{
							keyx = htLang_Main.GetString(LANG_DEFAULT_ENGLISH).Replace(" ","").Replace(".","");
							htLang_DEFAULT_EN[keyx] = htLang_Main.GetString(LANG_DEFAULT_ENGLISH);
						}
						// FR is keyed by the English key, while the EN table is keyed by the
						// French text with spaces and dots removed and returns the default
						// English, so French text can be turned back into English.
						htLang_FR[keyx] = htLang_Main.GetString(LANG_FRENCH);

						string Fr_key = htLang_Main.GetString(LANG_FRENCH).Replace(" ","").Replace(".","");
						htLang_EN[Fr_key] = htLang_Main.GetString(LANG_DEFAULT_ENGLISH);

					}
					// The old tables are replaced only after the file parsed, so a failed reload
					// or a missing file leaves hsLanguage as it was.
					if (hsLanguage.Count > 0)
						hsLanguage.Clear();
					hsLanguage.Add("DEFAULT_EN",htLang_DEFAULT_EN);
					hsLanguage.Add(LANG_FRENCH,htLang_FR);
					hsLanguage.Add(LANG_ENGLISH,htLang_EN);

					stringDataReader.Close();
					return true;
				}
				else
					if (DEFAULT_LANGUAGE.ToUpper() != LANG_ENGLISH && DEFAULT_LANGUAGE.ToUpper() != "")
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,"MultiLanguage.XML does not exist.");
				return false;
			}
			catch (Exception ex)
			{
				BaseRout.LogException(ex, "Load MultiLanguage.XML file.");
				return false;
			}
		}

		public static string getOtherLanguageText(string language, string englishText)
		{
			try
			{
				if (englishText == "" || language == "") 
					return englishText; 
				string replacedText = "";
				HashtableIgnoreCase  htLang2 = null;
				if (hsLanguage.Contains(language))
				{
					// For EN the DEFAULT_EN table is tried first and the French-keyed EN table
					// second, so French input also comes back as English.
					if (language == LANG_ENGLISH)
					{
						htLang2 = (HashtableIgnoreCase) hsLanguage["DEFAULT_" + language];
						replacedText = htLang2.GetString(englishText.ToLower().Replace(" ","").Replace(".",""));
						if (replacedText == "")			
						{
							htLang2 = (HashtableIgnoreCase) hsLanguage[language];
							replacedText = htLang2.GetString(englishText.ToLower().Replace(" ","").Replace(".",""));
						}
					}
					else
					{
						htLang2 = (HashtableIgnoreCase) hsLanguage[language];	   //the hashtable
						replacedText = htLang2.GetString(englishText.ToLower().Replace(" ","").Replace(".",""));		//get french from eng key
					}
				}
				// Reached for a language that was never loaded and for a key that was not found:
				// the miss is logged when enabled and the English text is returned unchanged; only
				// an exception returns an empty string.
				if (replacedText == "")
				{
					if (bLogMissingEntries)
						writeToErrorLanguage( "No "+language+" text.  EN=\"" + englishText + "\" FR=\"\"" ) ;
					replacedText = englishText;
				}
				return replacedText;
			}
			catch (Exception ex)
			{
				BaseRout.LogException(ex, "Load get other language text.");
				return "";
			}
		}


		public static string getDefaultLanguageText(string englishText)
		{
			return getOtherLanguageText(DEFAULT_LANGUAGE, englishText);
		}

		public static void writeToErrorLanguage(string text)
			{
			try
				{
				string fileName = @"logs\languageerr.txt";
				// The first call in the process deletes any old log file; after that, the text
				// written so far is kept in languageerr, and a message already contained in it is
				// skipped.
				if( languageerr == null  )
					{
					languageerr = "";
					if( SELVARA.Console.BaseRout.FileExists( fileName ) )
						{
						SELVARA.Console.BaseRout.FileDelete( fileName );
						}
					}
				if( languageerr.IndexOf( text ) >= 0 )
					return ;
				languageerr = languageerr + text + "\r\n" ;
				File.AppendAllText( fileName, text + "\r\n" );
				}
			catch (System.Exception e)
				{
                SELVARA.Console.BaseRout.LogException(e, string.Format("Error : writeToErrorLanguage failed: {0}", e.Message));				
				}
			}
	}
}
