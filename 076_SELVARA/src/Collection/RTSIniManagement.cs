/*
 * Loads configuration values from .cfg text files into a process-wide static cache and answers
 * typed lookups against it. Every public lookup funnels into one of two FindParameter overloads.
 * These map a ConfigFile value or a raw name to a file stem, parse '<stem>.cfg' on first use into
 * iHsh under keys of the form '<stem>!<name>', and record each answered key in used_iHsh, which
 * both short-circuits later lookups and lets DisplayUnUsed report entries never read. Registration
 * calls must come before a file's first lookup, because they decide how it is parsed and whether
 * its CRC32 signature is checked. A loaded file is not reparsed unless the tables are cleared or
 * AutoReloadIfFileChanged sees a newer write time. The file also holds regex helpers for pinpad
 * version strings and OldHashtableXMLClass, a dictionary of named records with attribute tables
 * that can be written out as XML elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

using SELVARA.Collection;
using SELVARA.Console;

namespace SELVARA.Collection
{
	/// <summary>
	/// All members are static, so the tables and registration lists below are shared by every
	/// caller in the process.
	/// </summary>
	public class RTSIniManagement
	{
		/// <summary>
		/// Every parsed entry, keyed '&lt;stem&gt;!&lt;name&gt;' with underscores removed from the
		/// name (e.g. 'Store_Id' in storedet.cfg becomes 'storedet!StoreId'). It also holds one
		/// '&lt;stem&gt;!File_Loaded' entry per parsed file with its LastWriteTime. Its SyncRoot is
		/// the lock for all loading, and FindParameter creates it lazily.
		/// </summary>
		public static HashtableIgnoreCase iHsh;
		/// <summary>
		/// Keys already answered by FindParameter with the value returned, misses stored as null.
		/// It is read without the lock as a fast path when AutoReloadIfFileChanged is off, and
		/// DisplayUnUsed compares it with iHsh to find entries never read.
		/// </summary>
		public static HashtableIgnoreCase used_iHsh;

		/// <summary>
		/// Lowercased stems registered by RegisterSpecialFile with isEqualSignBased false, each
		/// wrapped in commas, e.g. ',credit,'. The surrounding commas keep 'credit' from matching
		/// inside ',creditx,'. Stems on this list are parsed as space-separated lines; every other
		/// stem is parsed as name = value lines.
		/// </summary>
		private static string register_file_as_not_equal_signed_based = "";
		/// <summary>
		/// Lowercased stems, or prefixes ending in '*', registered by RegisterSignedFile and stored
		/// the same comma-wrapped way; a matching stem must pass ValidateFileSignature before its
		/// file is parsed.
		/// </summary>
		private static string register_file_as_signature_based = "";
        /// <summary>
        /// When true, every lookup skips the used_iHsh fast path and compares the stored load time
        /// with the file's current LastWriteTime, clearing both tables for all files when they
        /// differ.
        /// </summary>
        public static bool AutoReloadIfFileChanged = false;

        /// <summary>
        /// Backing values for the static properties below; they start as true, true and empty, and
        /// each holds one process-wide value.
        /// </summary>
        private static bool bVGDB_IsPresent = true;
        private static bool bGet_Store_Map_Coordinates = true;
        private static string sAuto_Report_Name = string.Empty;

        // used by FindParms() to append to the Key to find the exisiting keys in hashtable
        // e.g. storeDet + .cfg = filename + '!' + key
        // now we can use FindParms( ConfigFile.STOREDET, "KeyName" ) instead of her
        // FindParms( "storeDet".ToLower() + "!" + "KeyName" )
        private static readonly Dictionary<ConfigFile, String> s_configFileMap;
        
        /// <summary>
        /// Runs before any static member is used, so the stem map is ready for the first
        /// FindParameter call. Each value is the stem of a file read as '&lt;stem&gt;.cfg' relative
        /// to the working directory, so TRICKLE_RECOVERY reads 'TrickleRecovery/Recover.cfg'. A
        /// ConfigFile value with no entry here makes FindParameter throw ArgumentException, except
        /// USE_FILENAME_ONLY.
        /// </summary>
        static RTSIniManagement()
        {
            s_configFileMap = new Dictionary<ConfigFile, String>();
            s_configFileMap[ConfigFile.AJBINI] = "ajbini";
            s_configFileMap[ConfigFile.TOKEN] = "token";
            s_configFileMap[ConfigFile.OPI] = "opi";
            s_configFileMap[ConfigFile.STOREDET] = "storedet";
            s_configFileMap[ConfigFile.CREDIT] = "credit";
            s_configFileMap[ConfigFile.PAT] = "pat";
            s_configFileMap[ConfigFile.PINPAD_SN_TO_TERMINAL_ID] = "PinpadSN_to_TerminalID";
            s_configFileMap[ConfigFile.FIPAYRTE] = "fipayrte";
            s_configFileMap[ConfigFile.GET_ACCOUNT_BULK] = "getaccountbulk";
            s_configFileMap[ConfigFile.GET_TOKEN_BULK] = "gettokenbulk";
            s_configFileMap[ConfigFile.NT_EVENTS] = "ntevents";
            s_configFileMap[ConfigFile.TRAN_LABELS] = "tranlabels";
            s_configFileMap[ConfigFile.TRICKLE_RECOVERY] = "TrickleRecovery/Recover";
            s_configFileMap[ConfigFile.DESDPN] = "desdpndown";
            s_configFileMap[ConfigFile.MONDPN] = "mondpndown";
            s_configFileMap[ConfigFile.WANSUPPX] = "wansuppx";

            s_configFileMap[ConfigFile.FIPAYPINCS_DEF] = "fipaypincs_def";
            s_configFileMap[ConfigFile.CSMFEEDSIM] = "csmfeedsim";
            s_configFileMap[ConfigFile.RRMFEEDSIM] = "rrmfeedsim";
        }

        /// <summary>
        /// Plain static get/set wrappers over the fields above; the values are shared by all
        /// callers and nothing here synchronizes access to them.
        /// </summary>
        public static bool VGDB_IsPresent
        {
            get
            {
                return bVGDB_IsPresent;
            }
            set
            {
                bVGDB_IsPresent = value;
            }
        }

        public static bool Get_Store_Map_Coordinates
        {
            get
            {
                return bGet_Store_Map_Coordinates;
            }
            set
            {
                bGet_Store_Map_Coordinates = value;
            }
        }

        public static string Auto_Report_Name
        {
            get
            {
                return sAuto_Report_Name;
            }
            set
            {
                sAuto_Report_Name = value;
            }
        }

        /// <summary>
        /// Empties both tables under the iHsh lock so every file is reparsed on its next lookup; it
        /// does nothing before the first lookup has created the tables. Overrides written by
        /// SetPinpadE2EEStatus are discarded as well.
        /// </summary>
        public static void ClearAllIni()
        {
            if (iHsh != null)
            {
                lock (iHsh.SyncRoot)
                {
                    iHsh.Clear();
                    used_iHsh.Clear();
                }
            }
        }

        /// <summary>
        /// Only the false case records anything: the stem is lowercased and appended once, so
        /// registering it again has no effect. Calling with true afterwards does not remove it.
        /// Register before the file's first lookup, because the parse mode is fixed when the file
        /// is loaded.
        /// </summary>
        public static void RegisterSpecialFile(string filename, bool isEqualSignBased)
        {
            if (!isEqualSignBased)
                if (register_file_as_not_equal_signed_based.IndexOf("," + filename.ToLower() + ",") < 0)
                    register_file_as_not_equal_signed_based = register_file_as_not_equal_signed_based + "," + filename.ToLower() + ",";
        }
        /// <summary>
        /// Returns true when the stem is not on the space-separated list, meaning the file is
        /// parsed as name = value lines. Example: after RegisterSpecialFile("Credit", false),
        /// CheckRegisterSpecialFile("credit") returns false.
        /// </summary>
        private static bool CheckRegisterSpecialFile(string filename)
        {
            if (register_file_as_not_equal_signed_based.IndexOf("," + filename.ToLower() + ",") < 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds the lowercased name once. A trailing '*' makes it a prefix pattern, e.g. 'fipay*'
        /// covers every stem starting with 'fipay'. Like the parse mode, this list is consulted
        /// only when a file is first loaded.
        /// </summary>
        public static void RegisterSignedFile(string filename)
        {
            if (register_file_as_signature_based.IndexOf("," + filename.ToLower() + ",") < 0)
                register_file_as_signature_based = register_file_as_signature_based + "," + filename.ToLower() + ",";
        }
        /// <summary>
        /// Splits the list on commas and accepts an exact match or, for entries ending in '*', a
        /// prefix match. The empty pieces between wrapped names match only an empty name. With
        /// 'fipay*' registered, 'FipayRte' lowercases to 'fipayrte', which starts with 'fipay', so
        /// the method returns true.
        /// </summary>
        private static bool CheckRegisterSignedFile(string filename)
        {
            string[] list = register_file_as_signature_based.Split(',');
            foreach (string entry in list)
            {
                if (filename.ToLower() == entry)
                    return true;
                if (entry.EndsWith("*"))
                {
                    if (filename.ToLower().StartsWith(entry.Substring(0, entry.Length - 1)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shorthand overloads for ajbini values: each passes ConfigFile.AJBINI to the matching
        /// FindParms, FlagStartsWith, FlagEquals or FlagContains overload.
        /// </summary>
        public static string FindSelvaraParms(string key)
        {
            return FindParms(ConfigFile.AJBINI, key);
        }

        /// <summary>
        /// Trims and then uppercases, so a stored ' yes ' comes back as 'YES'; the Lower variants
        /// do the same with lowercase.
        /// </summary>
        public static string FindSelvaraParmsUpper(string key)
        {
            return FindParms(ConfigFile.AJBINI, key).Trim().ToUpper();
        }

        public static string FindSelvaraParmsLower(string key)
        {
            return FindParms(ConfigFile.AJBINI, key).Trim().ToLower();
        }

        // defaultValue is returned if the key does no exist
        public static string FindSelvaraParms(string key, string defaultValue)
        {
            // The default is also returned when the key is present but its value is empty, because
            // FindParms tests the result against an empty string rather than checking presence.
            return FindParms(ConfigFile.AJBINI, key, defaultValue);
        }

        // defaultValue is returned if the key does no exist
        public static string FindSelvaraParmsUpper(string key, string defaultValue)
        {
            return FindParms(ConfigFile.AJBINI, key, defaultValue).Trim().ToUpper();
        }

        public static string FindSelvaraParmsLower(string key, string defaultValue)
        {
            return FindParms(ConfigFile.AJBINI, key, defaultValue).Trim().ToLower();
        }

        /// <summary>
        /// allowDebugLog only gates the trace lines in FindParameter, and those stay off while
        /// ParameterDebugLoggingEnabled returns false.
        /// </summary>
        public static string FindSelvaraParms(string key, bool allowDebugLog)
        {
            return FindParms(ConfigFile.AJBINI, key, allowDebugLog);
        }

        /// <summary>
        /// A key counts as set only if its trimmed value is non-empty, so a value of only spaces is
        /// treated like a missing key; SelvaraFlagNotDefined is the exact negation.
        /// </summary>
        public static bool SelvaraFlagExists(string key)
        {
            return FindParms(ConfigFile.AJBINI, key).Trim() != "";
        }

        public static bool SelvaraFlagNotDefined(string key)
        {
            return FindParms(ConfigFile.AJBINI, key).Trim() == "";
        }

        public static bool SelvaraFlagStartsWith(string key, string sWith)
        {
            return FlagStartsWith(ConfigFile.AJBINI, key, sWith);
        }

        /// <summary>
        /// Unlike the two-argument form, this compares without trimming, so a stored ' Y' does not
        /// start with 'Y'. The default stands in for an empty value: with default 'N' and sWith
        /// 'N', a missing key gives true.
        /// </summary>
        public static bool SelvaraFlagStartsWith(string key, string defaultValue, string sWith)
        {
            return FindParms(ConfigFile.AJBINI, key, defaultValue).ToUpper().StartsWith(sWith.ToUpper());
        }

        public static bool SelvaraFlagEquals(string key, string sWith)
        {
            return FlagEquals(ConfigFile.AJBINI, key, sWith);
        }

        public static bool SelvaraFlagContains(string key, string sWith)
        {
            return FlagContains(ConfigFile.AJBINI, key, sWith);
        }



        /// <summary>
        /// Trims the value before BaseRout.atoi and hands defaultValue to atoi as its fallback; the
        /// string-key atoi further down does not trim.
        /// </summary>
        public static int atoi(ConfigFile configFile, string key, int defaultValue)
        {
            return BaseRout.atoi(RTSIniManagement.FindParms(configFile, key).Trim(), defaultValue);
        }

        public static decimal atod(ConfigFile configFile, string key, decimal defaultValue)
        {
            return BaseRout.atod(RTSIniManagement.FindParms(configFile, key).Trim(), defaultValue);
        }

        /// <summary>
        /// These tests are case-insensitive because both sides are uppercased. FlagStartsWith and
        /// FlagEquals trim the stored value first; FlagContains does not. Example: with ' yes '
        /// stored, FlagEquals(..., "YES") is true.
        /// </summary>
        public static bool FlagStartsWith(ConfigFile configFile, string key, string sWith)
        {
            return RTSIniManagement.FindParms(configFile, key).Trim().ToUpper().StartsWith(sWith.ToUpper());
        }

        public static bool FlagEquals(ConfigFile configFile, string key, string sWith)
        {
            return RTSIniManagement.FindParms(configFile, key).Trim().ToUpper().Equals(sWith.ToUpper());
        }

        public static bool FlagContains(ConfigFile configFile, string key, string sWith)
        {
            return RTSIniManagement.FindParms(configFile, key).ToUpper().Contains(sWith.ToUpper());
        }

        /// <summary>
        /// Central ConfigFile lookup: it passes no suffix, allows debug logging and runs the
        /// FindParameter result through BaseRout.DefaultValue; the overloads below build on it.
        /// </summary>
        public static string FindParms(ConfigFile configFile, string key)
        {
            string ret =
                BaseRout.DefaultValue(RTSIniManagement.FindParameter(configFile, null, key, true));

            return ret;
        }

        /// <summary>
        /// Presence and emptiness are not told apart: a missing key and a line like Name = "" both
        /// give defaultValue.
        /// </summary>
        public static string FindParms(ConfigFile configFile, string key, string defaultValue)
        {
            string val = FindParms(configFile, key);
            if (val == "")
                return defaultValue;
            else
                return val;
        }


        public static string FindParms(ConfigFile configFile, string key, bool allowDebugLog)
        {
            string ret =
                BaseRout.DefaultValue(RTSIniManagement.FindParameter(configFile, null, key, allowDebugLog));

            return ret;
        }

        // Note:
        // 1) configFile = name of ini file without the suffix
        // 2) configFileSuffix = cfg file's suffix
        // 3) full name of the file == configFile + configFileSuffix
        public static string FindParmsByIndex(ConfigFile configFile, string configFileSuffix, string key)
        {
            // The suffix is appended to the mapped stem without a separator. For example, TOKEN
            // with suffix '2' reads token2.cfg with keys 'token2!<name>', cached separately from
            // token.cfg.
            return BaseRout.DefaultValue(RTSIniManagement.FindParameter(configFile, configFileSuffix, key, true));
        }

        // Note:
        // 1) configFileName is the full name of the cfg file
        // 2) This is the same as the above except this uses the file name instead of the enum.
        public static string FindParmsByFileName(string configFileName, string key)
        {
            // configFileName is used verbatim as the stem and '.cfg' is appended to it. 'credit'
            // therefore reads credit.cfg, while 'credit.cfg' would look for credit.cfg.cfg.
            return BaseRout.DefaultValue(RTSIniManagement.FindParameter(ConfigFile.USE_FILENAME_ONLY, configFileName, key, true));
        }

        /// <summary>
        /// Unlike the ConfigFile overload, the ajbini value is not trimmed; it goes straight to
        /// BaseRout.atoi with defValue as the fallback.
        /// </summary>
        public static int atoi(string Key, int defValue)
        {
            return BaseRout.atoi(FindParms(Key), defValue);
        }
        public static decimal atod(string Key, decimal defValue)
        {
            return BaseRout.atod(FindParms(Key), defValue);
        }

        /// <summary>
        /// A call shaped like FindParms("ajbini", "StoreId") is treated as a file-and-key pair: Key
        /// becomes 'StoreId' and the default becomes empty. In every other call, Key is an ajbini
        /// name and DefaultValue replaces an empty result.
        /// </summary>
        public static string FindParms(string Key, string DefaultValue)
        {
            if (Key.ToLower() == "ajbini" && !string.IsNullOrEmpty(DefaultValue))
            {
                Key = DefaultValue;
                DefaultValue = "";
            }

            string val = FindParms(Key);
            if (val == "") return DefaultValue;
            else return val;

        }

        /// <summary>
        /// Lowercases both sides without trimming the stored value.
        /// </summary>
        public static bool StartsWith(string Key, string sWith)
        {
            return FindParms(Key).ToLower().StartsWith(sWith.ToLower());
        }


        /// <summary>
        /// Skips the BaseRout.DefaultValue pass that FindParms applies, so the caller gets
        /// FindParameter's result directly; that result is null when a lookup reaching the table
        /// finds no entry.
        /// </summary>
        public static string ReadParm(string Key)
        {
            return FindParameter(Key, true);
        }

        /// <summary>
        /// Equivalent to FindParms(ConfigFile.AJBINI, key), but it goes through the string-key
        /// FindParameter; both write and read the same 'ajbini!&lt;name&gt;' entries.
        /// </summary>
        public static string FindParms(string Key)
        {
            string ret =
                BaseRout.DefaultValue(RTSIniManagement.FindParameter(Key, true));

            return ret;
        }

        public static string FindParms(string Key, bool bAllowDebugLog)
        {
            string ret =
                BaseRout.DefaultValue(RTSIniManagement.FindParameter(Key, bAllowDebugLog));

            return ret;
        }

        /// <summary>
        /// Logs every key of the named file that was parsed but never looked up, to catch
        /// misspelled names. The match is a plain prefix test on the lowercased argument, so keys
        /// of any stem beginning with it are included. It enumerates iHsh without taking its lock,
        /// and any exception, including one from the table changing mid-enumeration, is caught and
        /// logged.
        /// </summary>
        public static void DisplayUnUsed(string filename)
        {
            string tst = filename.ToLower();
            try
            {
                foreach (string key in iHsh.Keys)
                {
                    if (key.StartsWith(tst))
                        if (key.IndexOf("!file_loaded") < 0)
                        {
                            if (!used_iHsh.Contains(key))
                            {
                                //  Ignore IP pairs that are just used as test and order of preference lists.
                                if ((key.Length > 2) && (key.IndexOf("!/") < 0) && (key.IndexOf("!;") < 0))
                                    if ((key != "wansuppx!wansuppnonsslport") && (key != "wansuppx!wansuppsslport"))
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Ini_Variable_Not_found, "  ** The following variable '" + key + "' was not processed. Possible spelling mistake.");
                            }
                        }
                }
            }
            catch
            {
                BaseRout.LogException(string.Format("DisplayUnused: [{0}] Generated Exception.", filename));
            }
        }

        /// <summary>
        /// Produces the same report as DisplayUnUsed but enumerates tmpIHsh, a separate table
        /// filled from iHsh through StringKeysValues, instead of iHsh itself; used_iHsh is still
        /// read directly.
        /// </summary>
        public static void DisplayUnUsed_ThreadSafe(string filename)
        {
            string tst = filename.ToLower();
            HashtableIgnoreCase tmpIHsh = new HashtableIgnoreCase();
            tmpIHsh.StringKeysValues = iHsh.StringKeysValues;
            try
            {
                foreach (string key in tmpIHsh.Keys)
                {
                    if (key.StartsWith(tst))
                        if (key.IndexOf("!file_loaded") < 0)
                        {
                            if (!used_iHsh.Contains(key))
                            {
                                //  Ignore IP pairs that are just used as test and order of preference lists.
                                if ((key.Length > 2) && (key.IndexOf("!/") < 0) && (key.IndexOf("!;") < 0))
                                    if ((key != "wansuppx!wansuppnonsslport") && (key != "wansuppx!wansuppsslport"))
                                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Ini_Variable_Not_found, "  ** The following variable '" + key + "' was not processed. Possible spelling mistake.");
                            }
                        }
                }
            }
            catch
            {
                BaseRout.LogException(string.Format("DisplayUnused_ThreadSafe: [{0}] Generated Exception.", filename));
            }
        }

        /// <summary>
        /// filename is a stem: '&lt;stem&gt;.cfg' holds the text and '&lt;stem&gt;.cfg.sig' holds
        /// the expected checksum, parsed by BaseRout.atou with 0 as the fallback. A missing file is
        /// logged and fails. A mismatch fails without logging here, because FindParameter logs the
        /// failure.
        /// </summary>
        public static bool ValidateFileSignature(string filename)
        {
			if (!File.Exists(filename + ".cfg"))
            {
                BaseRout.node_sys_log("HOSTAPPL", Error_Number_SELVARA_Enum.Informational_Messages, filename + ".cfg Not Exist, Failed to validate");
                return false;
            }
            TextReader stream = File.OpenText(filename + ".cfg");
            string config = stream.ReadToEnd();
            stream.Close();

			if (!File.Exists(filename + ".cfg.sig"))
            {
                BaseRout.node_sys_log("HOSTAPPL", Error_Number_SELVARA_Enum.Informational_Messages, filename + ".cfg.sig Not Exist, Failed to validate");
                return false;
            }

            stream = File.OpenText(filename + ".cfg.sig");
            string expected_sig = stream.ReadToEnd();
            stream.Close();

            // The checksum is CRCTool's CRC32 over the whole file text as converted by
            // BaseRout.GetBytes, so the .sig file must be regenerated after any edit to the .cfg.
            CRCTool calc = new CRCTool();
            calc.Init(CRCTool.CRCCode.CRC32);
            ulong actual_sig = calc.crctablefast(BaseRout.GetBytes(config));
            if (actual_sig != BaseRout.atou(expected_sig, 0))
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// Fixed at false, so the trace calls in both FindParameter overloads never run, whatever
		/// allowDebugLog says. It is protected but not virtual, so a subclass can read it but
		/// cannot override it.
		/// </summary>
		protected static bool ParameterDebugLoggingEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// FindParameter contains the guts of the algorithm.
        /// </summary>
        protected static string FindParameter(ConfigFile configFile, string configFileSuffix, string key, bool allowDebugLog)
        {
            // Resolves the stem first. USE_FILENAME_ONLY takes configFileSuffix as the whole stem;
            // any other value takes its mapped stem plus the optional suffix. An unmapped value
            // throws ArgumentException before any table is touched.
            string lookupFileName = "";

            // if the configFileSuffix is defined it will be used as configFileName
            // eg. ConfigFile.USE_FILENAME_ONLY
            // Suffix param can be set to eg. tokenfile.cfg, credit.cfg, desdpndown.cfg, fipaypincs.cfg, 
            // isconfig.cfg, PinpadSN_to_TerminalID.cfg,
            if (configFile == ConfigFile.USE_FILENAME_ONLY)
            {
                lookupFileName = configFileSuffix;
            }
            else
            {
                // if configFile.Enum is found, append suffix (can be null)
                // if configFile.Enum is not known, it should be added to config file mapping
                // so we know how to get hold of full-qualified name of the file
                if (!s_configFileMap.ContainsKey(configFile))
                {
                    throw new ArgumentException("No configuration file name associated with '" + configFile.ToString() + "'");
                }
                else
                {
                    lookupFileName = s_configFileMap[configFile] + (string.IsNullOrEmpty(configFileSuffix)? "": configFileSuffix);
                }
            }

            // Underscores are dropped from the requested name just as the parser drops them from
            // names in the file, so 'Store_Id' and 'StoreId' both reach 'storedet!StoreId'.
            string keyName = lookupFileName + "!" + key.Replace("_", "");

            // Lock-free fast path: a key already recorded in used_iHsh is served from it without
            // consulting the file state. It is skipped under AutoReloadIfFileChanged so the
            // write-time check always runs, and any exception here falls through to the locked
            // path.
            try
            {
                if (used_iHsh != null && !AutoReloadIfFileChanged)
                {
                    if (used_iHsh.ContainsKey(keyName))
                    {
                        return used_iHsh.GetString(keyName);
                    }
                }
            }
            catch
            {
            }

            // Both tables are created together on the first lookup; the code that follows assumes
            // used_iHsh exists whenever iHsh does.
            if (iHsh == null)
            {
                iHsh = new HashtableIgnoreCase();
                used_iHsh = new HashtableIgnoreCase();
            }

            // The reload check, the parse and the final lookup all run under one lock, so
            // concurrent first lookups of a file parse it only once.
            lock (iHsh.SyncRoot)
            {
                if (AutoReloadIfFileChanged)
                { //Required by vxmlnw's DBEditor tool , to get updated parameter values realtime
                    // Example: the file was parsed when its write time was T1 and has since been
                    // saved with write time T2. The stored T1 differs from the current T2, so both
                    // tables are wiped for every file and this file is reparsed just below.
                    if (iHsh.Contains(lookupFileName + "!File_Loaded"))
                    {
                        DateTime first_load_date_time = (DateTime)iHsh[lookupFileName + "!File_Loaded"];
                        DateTime last_update_date_time = (new FileInfo(lookupFileName + ".cfg")).LastWriteTime;
                        if (first_load_date_time != last_update_date_time)
                        {
                            iHsh.Clear();
                            used_iHsh.Clear();
                        }
                    }
                }

                // The File_Loaded marker is set only after a complete parse. A missing file, a
                // failed signature or an exception leaves it unset, so the next lookup that
                // reaches this lock tries again.
                if (!iHsh.Contains(lookupFileName + "!File_Loaded"))
                {
                    // True selects name = value parsing. False, for stems registered by
                    // RegisterSpecialFile with false, selects space-separated parsing.
                    bool bSpecialFile = CheckRegisterSpecialFile(lookupFileName);
                    int new_c = 0;
                    int base_c = iHsh.Count;
                    try
                    {
                        if (File.Exists(lookupFileName + ".cfg"))
                        {
                            TextReader stream = File.OpenText(lookupFileName + ".cfg");
                            string masterfile = stream.ReadToEnd();
                            stream.Close();

                            // On a failed check the method returns null without parsing anything
                            // and without recording the key in used_iHsh, so every later lookup of
                            // this file repeats the check.
                            if (CheckRegisterSignedFile(lookupFileName))
                            {
                                if (!ValidateFileSignature(lookupFileName))
                                {
                                    BaseRout.node_sys_log("HOSTAPPL", Error_Number_SELVARA_Enum.Informational_Messages, key + " Not Found, " + lookupFileName + ".cfg may be modified.");
                                    return null;
                                }
                            }

                            // Lines are split on '\n' and trimmed, which also removes a trailing
                            // '\r'. Lines shorter than three characters cannot hold a name and a
                            // value and are skipped.
                            string[] lines = masterfile.Split((char)'\n');
                            foreach (string rawLine in lines)
                            {
                                string line = rawLine.Trim();
                                string variable;
                                string value;
                                if (line.Length < 3)
                                    continue;

                                // Name = value mode splits on the first '=', so values may contain
                                // '='. A name ending in '+' appends: 'Path = "a"' then 'Path+ =
                                // "b"' gives 'ab'. Values need two or more characters and must
                                // start with '$', '%' or a quote; anything else is ignored. Later
                                // plain assignments overwrite earlier ones.
                                if (bSpecialFile)
                                {
                                    int cnt = line.IndexOf('=');
                                    if (cnt < 0)
                                        continue;
                                    variable = line.Substring(0, cnt).Trim();
                                    value = line.Substring(cnt + 1).Trim();
                                    bool bAddOnly = false;
                                    if (variable.EndsWith("+"))
                                    {
                                        variable = variable.Substring(0, variable.Length - 1).Trim();
                                        bAddOnly = true;
                                    }
                                    if (variable.Length < 1) continue;
                                    if (value.Length < 2) continue;
                                    // An environment reference loses its first and last
                                    // characters, and the rest names the variable to read:
                                    // '%TEMP%' reads TEMP. An unset variable stores null.
                                    if (value[0] == '$' || value[0] == '%')
                                    {
                                        value = value.Substring(1, value.Length - 2);
                                        value = Environment.GetEnvironmentVariable(value);
                                        if (bAddOnly)
                                            iHsh[lookupFileName + "!" + variable.Replace("_", "")] += value;
                                        else
                                        {
                                            iHsh[lookupFileName + "!" + variable.Replace("_", "")] = value;
                                            new_c++;
                                        }
                                    }
                                    else
                                        if (value[0] == '"')
                                        {
                                            // The value is the text between the opening quote and
                                            // the next quote, and anything after it is dropped:
                                            // '"abc" extra' stores 'abc'. A line without a closing
                                            // quote is skipped.
                                            cnt = value.IndexOf('"', 1);
                                            if (cnt < 0)
                                                continue;

                                            value = value.Substring(1, cnt - 1);
                                            if (bAddOnly)
                                                iHsh[lookupFileName + "!" + variable.Replace("_", "")] += value;
                                            else
                                            {
                                                iHsh[lookupFileName + "!" + variable.Replace("_", "")] = value;
                                                new_c++;
                                            }
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                }
                                else
                                {
                                    // In space-separated mode, lines starting with '/' or ';' are
                                    // comments, and a '//' after the first character cuts off the
                                    // rest of the line. The first token is the name and everything
                                    // after the following space is the value, so 'StoreId 123'
                                    // stores '<stem>!StoreId' = '123'. A lone 'Flag' stores 'Flag'
                                    // itself.
                                    value = BaseRout.CleanSpaces(line);

                                    if (value[0] == '/') continue;
                                    if (value[0] == ';') continue;

                                    int nIndex = value.IndexOf("//");
                                    if (nIndex > 0)
                                        value = value.Substring(0, nIndex);

                                    string[] scratch = value.Split((char)' ');

                                    if (scratch.Length > 0)
                                    {
                                        if (value.Length > scratch[0].Length + 1)
                                            iHsh[lookupFileName + "!" + scratch[0].Replace("_", "")] = value.Substring(scratch[0].Length + 1);
                                        else
                                            iHsh[lookupFileName + "!" + scratch[0].Replace("_", "")] = value;
                                        new_c++;
                                    }

                                }
                            }
                            // Marks the file as loaded with its write time; the auto-reload check
                            // and GetLoadedFileTime both read this entry.
                            iHsh[lookupFileName + "!File_Loaded"] = (new FileInfo(lookupFileName + ".cfg")).LastWriteTime;
                        }
                    }
                    catch
                    {
                    }
                }

                // Done initializing: start lookup
                object obj = iHsh[keyName];
                // Every answer, a miss included, is recorded in used_iHsh so repeats can take the
                // fast path and DisplayUnUsed knows the name was read.
                if (obj == null)
                {
                    if (allowDebugLog && ParameterDebugLoggingEnabled)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "DEBUG: RTSIniManagement.FindParm(\"" + lookupFileName + "\", \"" + key + "\") returning \"\".");

                    used_iHsh[keyName] = null;
                    return null;
                }
                else
                {
                    string strResult = obj.ToString();
                    if (allowDebugLog && ParameterDebugLoggingEnabled)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "DEBUG: RTSIniManagement.FindParm(\"" + lookupFileName + "\", \"" + key + "\") returning \"" + strResult + "\".");
                    used_iHsh[keyName] = strResult;
                    return strResult;
                }
            }
        }


        /// <summary>
        /// FindParameter contains the guts of the algorithm.
        /// </summary>
        protected static string FindParameter(string Key, bool bAllowDebugLog)
        {
            // Runs the same algorithm as the ConfigFile overload, with the stem fixed to 'ajbini'
            // and no enum mapping. Both overloads write the same 'ajbini!<name>' entries and so
            // share one cache, and any change to the parsing rules has to be made in both bodies.
            string file = "ajbini";
            string keyName = file + "!" + Key.Replace("_", "");

            try
            {
                if (used_iHsh != null && !AutoReloadIfFileChanged)
                {
                    if (used_iHsh.ContainsKey(keyName))
                    {
                        return used_iHsh.GetString(keyName);
                    }
                }
            }
            catch
            {
            }

            if (iHsh == null)
            {
                iHsh = new HashtableIgnoreCase();
                used_iHsh = new HashtableIgnoreCase();
            }

            lock (iHsh.SyncRoot)
            {
                if (AutoReloadIfFileChanged)
                { //Required by vxmlnw's DBEditor tool , to get updated parameter values realtime
                    if (iHsh.Contains(file + "!File_Loaded"))
                    {
                        DateTime first_load_date_time = (DateTime)iHsh[file + "!File_Loaded"];
                        DateTime last_update_date_time = (new FileInfo(file + ".cfg")).LastWriteTime;
                        if (first_load_date_time != last_update_date_time)
                        {
                            iHsh.Clear();
                            used_iHsh.Clear();
                        }
                    }
                }

                // The parse below follows the same rules as in the ConfigFile overload: registered
                // parse mode, optional signature check, then the marker once the whole file is
                // read.
                if (!iHsh.Contains(file + "!File_Loaded"))
                {
                    bool bSpecialFile = CheckRegisterSpecialFile(file);
                    int new_c = 0;
                    int base_c = iHsh.Count;
                    try
                    {
                        if (File.Exists(file + ".cfg"))
                        {
                            TextReader stream = File.OpenText(file + ".cfg");
                            string masterfile = stream.ReadToEnd();
                            stream.Close();

                            if (CheckRegisterSignedFile(file))
                            {
                                // As in the other overload, a failed signature makes every ajbini
                                // lookup return null while the file stays unparsed.
                                if (!ValidateFileSignature(file))
                                {
                                    BaseRout.node_sys_log("HOSTAPPL", Error_Number_SELVARA_Enum.Informational_Messages, Key + " Not Found, " + file + ".cfg may be modified.");
                                    return null;
                                }
                            }
                            string[] lines = masterfile.Split((char)'\n');
                            foreach (string rawLine in lines)
                            {
                                string line = rawLine.Trim();
                                string variable;
                                string value;
                                if (line.Length < 3)
                                    continue;

                                if (bSpecialFile)
                                {
                                    int cnt = line.IndexOf('=');
                                    if (cnt < 0)
                                        continue;
                                    variable = line.Substring(0, cnt).Trim();
                                    value = line.Substring(cnt + 1).Trim();
                                    bool bAddOnly = false;
                                    if (variable.EndsWith("+"))
                                    {
                                        variable = variable.Substring(0, variable.Length - 1).Trim();
                                        bAddOnly = true;
                                    }
                                    if (variable.Length < 1) continue;
                                    if (value.Length < 2) continue;
                                    if (value[0] == '$' || value[0] == '%')
                                    {
                                        value = value.Substring(1, value.Length - 2);
                                        value = Environment.GetEnvironmentVariable(value);
                                        if (bAddOnly)
                                            iHsh[file + "!" + variable.Replace("_", "")] += value;
                                        else
                                        {
                                            iHsh[file + "!" + variable.Replace("_", "")] = value;
                                            new_c++;
                                        }
                                    }
                                    else
                                        if (value[0] == '"')
                                        {
                                            cnt = value.IndexOf('"', 1);
                                            if (cnt < 0)
                                                continue;

                                            value = value.Substring(1, cnt - 1);
                                            if (bAddOnly)
                                                iHsh[file + "!" + variable.Replace("_", "")] += value;
                                            else
                                            {
                                                iHsh[file + "!" + variable.Replace("_", "")] = value;
                                                new_c++;
                                            }
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                }
                                else
                                {
                                    value = BaseRout.CleanSpaces(line);

                                    if (value[0] == '/') continue;
                                    if (value[0] == ';') continue;

                                    int nIndex = value.IndexOf("//");
                                    if (nIndex > 0)
                                        value = value.Substring(0, nIndex);

                                    string[] scratch = value.Split((char)' ');

                                    if (scratch.Length > 0)
                                    {
                                        if (value.Length > scratch[0].Length + 1)
                                            iHsh[file + "!" + scratch[0].Replace("_", "")] = value.Substring(scratch[0].Length + 1);
                                        else
                                            iHsh[file + "!" + scratch[0].Replace("_", "")] = value;
                                        new_c++;
                                    }

                                }
                            }
                            iHsh[file + "!File_Loaded"] = (new FileInfo(file + ".cfg")).LastWriteTime;
                        }
                    }
                    catch
                    {
                    }
                }

                object obj = iHsh[keyName];
                if (obj == null)
                {
                    if (bAllowDebugLog && ParameterDebugLoggingEnabled)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "DEBUG: RTSIniManagement.FindParm(\"" + file + "\", \"" + Key + "\") returning \"\".");

                    used_iHsh[keyName] = null;
                    return null;
                }
                else
                {
                    string strResult = obj.ToString();
                    if (bAllowDebugLog && ParameterDebugLoggingEnabled)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "DEBUG: RTSIniManagement.FindParm(\"" + file + "\", \"" + Key + "\") returning \"" + strResult + "\".");
                    used_iHsh[keyName] = strResult;
                    return strResult;
                }
            }
        }

   

        /// <summary>
        /// filename is the stem as used in keys, e.g. 'storedet' rather than 'storedet.cfg'.
        /// isLoaded reports whether the File_Loaded marker exists. The returned time is the file's
        /// write time when it was parsed, or DateTime.MinValue otherwise. iHsh must already exist,
        /// so call this only after some lookup has run.
        /// </summary>
        public static DateTime GetLoadedFileTime(string filename, out bool isLoaded)
        {
            DateTime loadedTime = DateTime.MinValue;

            lock (iHsh.SyncRoot)
            {
                string record = string.Format("{0}!File_Loaded", filename);
                isLoaded = iHsh.Contains(record);

                if (isLoaded)
                {
                    loadedTime = (DateTime)iHsh[record];
                }
            }

            return loadedTime;
        }

        /// <summary>
        /// Returns whether the pattern matched anywhere in the input and puts capture group 1 in
        /// matchedOutput. The output is empty when nothing matched or the pattern has no first
        /// group; for example, 'ID=(\d+)' on 'ID=42;' gives '42'. A malformed pattern is logged and
        /// reported as no match with an empty output.
        /// </summary>
        public static bool regexMatchTest(string inputToMatch, ref string matchedOutput, string regexPattern, bool ignoreCase)
        {
            try
            {
                Regex rg = new Regex(regexPattern, (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
                Match m = rg.Match(inputToMatch);

                matchedOutput = m.Groups[1].ToString();
                return m.Success;
            }
            catch (Exception ex)
            {
                SELVARA.Console.BaseRout.LogException(ex, " Bad Regex Format "+ex.Message);
                matchedOutput = "";
                return false;
            }
        }


        /// <summary>
        /// Overrides two ajbini flags with 'Y' or 'N' at run time. The keys are written in the
        /// '&lt;stem&gt;!&lt;name&gt;' form FindParameter builds and go into used_iHsh too, so the
        /// fast path returns the override even if ajbini.cfg was never parsed. A later ClearAllIni
        /// or auto-reload discards it. iHsh must already exist.
        /// </summary>
        public static void SetPinpadE2EEStatus(bool enable)
        {
            lock (iHsh.SyncRoot)
            {
                string val = (enable ? "Y" : "N");
                string key = "ajbini!vfie2eepinpad";
                iHsh[key] = val;
                used_iHsh[key] = val;
                key = "ajbini!fipayvfivsdecdsupport";
                iHsh[key] = val;
                used_iHsh[key] = val;
            }
        }

        /// <summary>
        /// Matches a pinpad or POS version response and copies its capture groups into
        /// PinpadFirmwareVersions according to requestCmd. S96 fills four fields from groups 1 to
        /// 4, and XVER fills five with slashes removed from the fourth. REQ100 fills six with
        /// underscores turned into spaces, so 'Model_X' becomes 'Model X'. S95 only reports the
        /// match. No match, or an unknown command, returns false and leaves the object unchanged,
        /// and a bad pattern is logged.
        /// </summary>
        public static bool findFirmwareAndPOSVersions(string inputToMatch, ref PinpadFirmwareVersion PinpadFirmwareVersions, string regexPattern, bool ignoreCase, string requestCmd, HashtableFIPay req_hash)
        {
            try
            {
                Regex rg = new Regex(regexPattern, (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
                Match m = rg.Match(inputToMatch);
                if (!m.Success)
                    return m.Success;

                switch (requestCmd)
                {
                    case "S95":
                        return m.Success;
                    case "S96":
                        PinpadFirmwareVersions.SE_VF = m.Groups[1].ToString();
                        PinpadFirmwareVersions.SR_VF = m.Groups[2].ToString();
                        PinpadFirmwareVersions.FA_VF = m.Groups[3].ToString();
                        PinpadFirmwareVersions.GM_VF = m.Groups[4].ToString();
                        return m.Success;
                    case "XVER":
                        PinpadFirmwareVersions.DM_PP = m.Groups[1].ToString();
                        PinpadFirmwareVersions.EK_PP = m.Groups[2].ToString();
                        PinpadFirmwareVersions.ID_PP = m.Groups[3].ToString();
                        PinpadFirmwareVersions.OS_VF = m.Groups[4].ToString().Replace("/", "");
                        PinpadFirmwareVersions.XP_VF = m.Groups[5].ToString();
                        return m.Success;
                    case "REQ100":
                        PinpadFirmwareVersions.OB_POS = m.Groups[1].ToString().Replace("_", " ");
                        PinpadFirmwareVersions.ON_POS = m.Groups[2].ToString().Replace("_", " ");
                        PinpadFirmwareVersions.PB_POS = m.Groups[3].ToString().Replace("_", " ");
                        PinpadFirmwareVersions.PN_POS = m.Groups[4].ToString().Replace("_", " ");
                        PinpadFirmwareVersions.SB_POS = m.Groups[5].ToString().Replace("_", " ");
                        PinpadFirmwareVersions.SM_POS = m.Groups[6].ToString().Replace("_", " ");
                        return m.Success;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                SELVARA.Console.BaseRout.LogException(ex, " Bad Regex Format in finding FirmWare Versions" + ex.Message);
                return false;
            }
        }

    }

    /// <summary>
    /// Holds named records, each a Hashtable mapping attribute names to values, where the attribute
    /// '_inner_' carries element text; the indexers fill it and XMLCreate renders it.
    /// </summary>
    public class OldHashtableXMLClass
    {
        /// <summary>
        /// Maps each record name to its attribute table; a record exists once either indexer setter
        /// has run for it.
        /// </summary>
        public Dictionary<string, Hashtable> hsh_records = new Dictionary<string, Hashtable>();

        /// <summary>
        /// Parses the fragment with LoadXml, which throws XmlException on malformed input; with
        /// XmlResolver set to null, no external resources are resolved while loading.
        /// </summary>
        public void XMLDecode(string XmlStringFrag)
        {

            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.XmlResolver = null;
            XmlDoc.LoadXml(XmlStringFrag);
            XmlNodeList XList = null;
            XList = XmlDoc.SelectNodes("//");
            for (int i = 0; i < XList.Count; i++)
            {
                XmlNode NodeTmpPtr = XList.Item(i);
            }
        }

        /// <summary>
        /// Writes one element per record, each followed by CRLF. Attributes come out as
        /// name="value" pairs in Hashtable enumeration order, skipping '_inner_', which becomes the
        /// element text when present. Example: record 'item' with id '5' and text 'x' yields '
        /// &lt;item  id="5" &gt; x  &lt;/item&gt;'.
        /// </summary>
        public string XMLCreate()
        {
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            string rehon = "";
            foreach (string record_name in hsh_records.Keys)
            {
                if (hsh_records[record_name].Count == 1 && hsh_records[record_name].Contains("_inner"))
                {
                    st.Append("  <" + record_name + ">");
                    st.Append(GetString(record_name, "_inner_"));
                    st.Append("  </" + record_name + ">\r\n");
                }
                else
                {
                    st.Append("  <" + record_name + " ");
                    foreach (string k_attribute in hsh_records[record_name].Keys)
                    {
                        if (k_attribute == "_inner_") continue;
                        st.Append(" " + k_attribute + "=\"" + GetString(record_name, k_attribute) + "\" ");
                    }
                    st.Append("> ");
                    if (Contains(record_name, "_inner_")) st.Append(GetString(record_name, "_inner_"));
                    st.Append("  </" + record_name + ">\r\n");
                }
            }
            rehon = st.ToString();
            return rehon;
        }

        /// <summary>
        /// The single-argument form tests for the record. The two-argument form also requires the
        /// attribute and returns false, rather than throwing, when the record is absent.
        /// </summary>
        public bool Contains(string Record)
        {
            return hsh_records.ContainsKey(Record);
        }
        public bool Contains(string Record, string m_attribute)
        {
            if (!Contains(Record)) return false;
            else
            {
                Hashtable attributes;
                attributes = hsh_records[Record];
                return attributes.Contains(m_attribute);
            }
        }

        /// <summary>
        /// Returns null for an unknown record; the two-key indexer setter relies on this to decide
        /// whether to create the record.
        /// </summary>
        private Hashtable attribute_hash(string Record)
        {
            if (!Contains(Record)) return null;
            else return hsh_records[Record];
        }

        public void Clear()
        {
            hsh_records.Clear();
        }

        /// <summary>
        /// Reading returns the whole attribute Hashtable and throws KeyNotFoundException for an
        /// unknown record. Writing creates the record if needed and sets only its '_inner_' text,
        /// so reading it back gives the table, not the value written.
        /// </summary>
        public object this[string Record]
        {
            get
            {

                return hsh_records[Record];
            }
            set
            {
                if (!hsh_records.ContainsKey(Record)) hsh_records.Add(Record, new Hashtable());
                hsh_records[Record]["_inner_"] = value;
            }
        }

        /// <summary>
        /// Reading an attribute of an unknown record throws NullReferenceException, because chk is
        /// null, so test Contains first. Writing adds the record on first use and replaces any
        /// earlier value of the attribute.
        /// </summary>
        public object this[string Record, string m_attribute]
        {

            get
            {
                Hashtable chk = attribute_hash(Record);
                return chk[m_attribute];
            }
            set
            {
                Hashtable chk = attribute_hash(Record);
                if (chk == null) hsh_records.Add(Record, new Hashtable());
                hsh_records[Record][m_attribute] = value;
            }
        }
        /// <summary>
        /// Both GetString forms pass the indexer result through BaseRout.DefaultValue, and the
        /// numeric getters below parse that string.
        /// </summary>
        public string GetString(string Record, string m_attribute)
        {
            return BaseRout.DefaultValue(this[Record, m_attribute]);
        }
        public string GetString(string Record)
        {
            return BaseRout.DefaultValue(this[Record]);
        }

        /// <summary>
        /// defValue is handed to BaseRout.atoi as its fallback.
        /// </summary>
        public int GetInt(string Record, string m_attribute, int defValue)
        {
            return BaseRout.atoi(GetString(Record, m_attribute), defValue);
        }

        public int GetInt(string Record, int defValue)
        {
            return BaseRout.atoi(GetString(Record), defValue);
        }

        /// <summary>
        /// Without defValue, -1 is passed to BaseRout.atoi as the fallback.
        /// </summary>
        public int GetInt(string Record, string m_attribute)
        {
            return BaseRout.atoi(GetString(Record, m_attribute), -1);
        }

        public int GetInt(string Record)
        {
            return BaseRout.atoi(GetString(Record), -1);
        }

        /// <summary>
        /// The value is parsed as a decimal by BaseRout.atod with -1 as the fallback and then cast
        /// to double.
        /// </summary>
        public double GetDouble(string Record)
        {
            return (double)BaseRout.atod(GetString(Record), -1.0M);
        }

        public double GetDouble(string Record, string m_attribute)
        {
            return (double)BaseRout.atod(GetString(Record, m_attribute), -1.0M);
        }

        /// <summary>
        /// -1 is the fallback passed to BaseRout.atol in both GetLong forms.
        /// </summary>
        public Int64 GetLong(string Record)
        {
            return BaseRout.atol(GetString(Record), -1);
        }

        public Int64 GetLong(string Record, string m_attribute)
        {
            return BaseRout.atol(GetString(Record, m_attribute), -1);
        }

    }
}
