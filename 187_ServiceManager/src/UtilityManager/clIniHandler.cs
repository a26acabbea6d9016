/*
 * Reads and writes entries in one INI file, whose path each instance holds, through the Windows
 * kernel32 profile functions. LoadAESDKExtendedConfigINI lists every section with ReadSections and
 * each section's key names with ReadKeys. It then reads each value with Read and fills a shared
 * global dictionary keyed by key name alone. ReadSections and ReadKeys size their buffers from the
 * static capacity field, which all instances share. GetKeys reads one whole section in a single
 * call instead.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using log4net;
namespace ServiceManager.UtilityManager
{
   public class ClINIHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _filePath;
        /// <summary>
        /// Buffer size in characters for the name lists; it is static and only ever doubled, so
        /// once it grows it stays larger for every instance and later call.
        /// </summary>
        static int capacity = 1000;
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        static extern long WritePrivateProfileString(
          string section, string key, string val, String filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        static extern int GetPrivateProfileString(
          string section, string key, string def, StringBuilder retVal,
          int size, string filePath);

        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileSection(
            string lpAppName,        // 섹션 이름
            byte[] lpszReturnBuffer, // key, value 버퍼
            int nSize,               // 버퍼 사이즈
            string lpFileName);      // .ini 파일의 전체경로

        /// <summary>
        /// getPrivateProfileString
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
             string section,
            string key,
            string defaultValue,
            [In, Out] char[] value,
             int size,
             string filePath);
        public ClINIHandler(string filePath)
        {
            _filePath = filePath;
        }
        /// <summary>
        /// KEYS 
        /// </summary>
        public Dictionary<string, string> GetKeys(string category)
        {
            // The API cuts section text longer than this 2048-byte buffer to fit, so later entries
            // in a large section are lost.
            byte[] returnedString = new byte[2048];

            GetPrivateProfileSection(category, returnedString, 2048, _filePath);

            // The API writes "key=value" entries, each ending in a null, and leaves the rest of
            // the buffer zeroed; trimming first drops that tail, so "a=1\0b=2\0\0\0" splits to
            // "a=1" and "b=2".
            string[] tmp = Encoding.ASCII.GetString(returnedString).Trim('\0').Split('\0');

            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (string entry in tmp)
            {
                // With a limit of two parts, a value that contains '=' keeps it: "url=x=y" gives
                // key "url" and value "x=y". An entry with no '=' is skipped below.
                string[] entrySplit = entry.Split(new char[] { '=' }, 2);
                if (entrySplit.Length < 2)
                {
                    continue;
                }
                // Add throws if the same key name appears twice in the returned entries.
                result.Add(entrySplit[0], entrySplit[1]);
            }
            return result;
        }
        /// <summary>
        /// Write
        /// </summary>
        public void Write(string section, string key, string value)
        {
            // The value is lower-cased before writing, so Read later returns it in lower case; a
            // null value throws here before the API is called.
            WritePrivateProfileString(section, key, value.ToLower(), _filePath);

        }
        /// <summary>
        /// Read
        /// </summary>
        public string Read(string section, string key )
        {
            // A value longer than 254 characters comes back truncated, and a missing key or file
            // returns the empty default.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, _filePath);
            return temp.ToString();
        }
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

    
       /// <summary>
       /// LoadAESDKExtendedConfigINI
       /// </summary>

        public void LoadAESDKExtendedConfigINI()
        {
            try
            {
                // The global dictionary is replaced on each call, so a reload drops earlier
                // entries, and a failure partway leaves only what was added before it.
                GlobalVar.dictAESDKExtendedConfigINI = new Dictionary<string, string>();
                string strGetContent;
                string[] arrGetSectionNames = ReadSections();
                if (arrGetSectionNames != null && arrGetSectionNames.Length != 0)
                {
                    for (int iSectionIndex = 0; iSectionIndex < arrGetSectionNames.Length; iSectionIndex++)
                    {
                        string[] arrgetkeys = ReadKeys(arrGetSectionNames[iSectionIndex]);
                        if (arrgetkeys != null && arrgetkeys.Length != 0)
                        {
                            for (int iKeyIndex = 0; iKeyIndex < arrgetkeys.Length; iKeyIndex++)
                            {
                                strGetContent = Read(arrGetSectionNames[iSectionIndex], arrgetkeys[iKeyIndex]);
                                // Keys are stored without their section, so a key name seen in two
                                // sections keeps the value from its first section.
                                if (!GlobalVar.dictAESDKExtendedConfigINI.ContainsKey(arrgetkeys[iKeyIndex]))
                                    GlobalVar.dictAESDKExtendedConfigINI.Add(arrgetkeys[iKeyIndex], strGetContent);
                            }
                        }
                        else
                        {
                            log.Info("Keys not found in " + "TelbedorEnterpriseSDK_Extended_Config.ini " + "file for " + arrGetSectionNames[iSectionIndex] + "Section. Can Not load this section");
                        }
                    }
                }
                else
                {
                    log.Info("Sections not found in " + "TelbedorEnterpriseSDK_Extended_Config.ini " + "file. Can Not load file");
                }

                // This line is reached after either branch, including when no sections were found.
                log.Info("TelbedorEnterpriseSDK_Extended_Config.ini" + " file loaded Successfully !!!");

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets no sign of failure.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in  " + MethodBase.GetCurrentMethod().Name + "() : " + ex.Message.ToString());
            }
        }
       
        /// <summary>
        /// ReadSections
        /// </summary>
        private string[] ReadSections()
        {
            try
            {
            while (true)
            {
                char[] chars = new char[capacity];
                // A null section asks for all section names, each ending in a null, with one extra
                // null after the last; size counts the characters copied, not the final null.
                int size = GetPrivateProfileString(null, null, "", chars, capacity, _filePath);

                if (size == 0)
                {
                    return new string[0];
                }

                // When the buffer is too small, the API returns capacity minus 2, so only a
                // smaller size proves the list fit. For example, with capacity 1000 a result of
                // 998 doubles capacity to 2000 and retries.
                if (size < capacity - 2)
                {
                    String value = new String(chars, 0, size);
                    // RemoveEmptyEntries drops the empty string that the closing null would
                    // otherwise add.
                    return value.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

                capacity *= 2;
            }
            }
            catch (Exception ex)
            {
                log.Error("Exception in  " + MethodBase.GetCurrentMethod().Name + "() : " + ex.Message.ToString());
            }
            // This line is reached only after an exception has been logged.
            return new string[0];

        }

        /// <summary>
        /// ReadKeys
        /// </summary>
        private string[] ReadKeys(string section)
        {
            try
            {
            while (true)
            {
                char[] chars = new char[capacity];
                // A null key with a named section lists that section's key names, in the same
                // null-separated format and with the same retry rule as ReadSections.
                int size = GetPrivateProfileString(section, null, "", chars, capacity, _filePath);

                if (size == 0)
                {
                    return new string[0];
                }

                if (size < capacity - 2)
                {
                    String value = new String(chars, 0, size);
                    return value.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

                // This doubles the shared static capacity, which also enlarges the buffers that
                // later ReadSections calls use.
                capacity *= 2;
            }
            }
            catch (Exception ex)
            {
                log.Error("Exception in  " + MethodBase.GetCurrentMethod().Name + "() : " + ex.Message.ToString());
            }
            return new string[0];

        }
    }
}
