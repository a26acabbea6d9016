/*
 * Reads and writes Windows INI files through the kernel32 profile functions, using the path held
 * by each instance. LoadAESDKExtendedConfigINI lists every section with ReadSections and every key
 * in it with ReadKeys, then reads each value with Read. It fills the shared static
 * AesdkConstant.DictAESDKExtendedConfigINI, keyed by key name alone. GetKeys reads a whole section
 * in one call, and Write stores values lowercased. ReadSections and ReadKeys share a static buffer
 * size that only grows.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace UtilityManager
{
    public class IniHelper
    {
        /// <summary>
        /// Path given to every native call; it can be changed later through FilePath.
        /// </summary>
        string filePath;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Unicode overload used by ReadSections and ReadKeys; a null section or key makes the API
        /// return names separated by '\0'.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string defaultValue,
            [In, Out] char[] value,
            int size,
            string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileSection([In] [MarshalAs(UnmanagedType.LPTStr)] string lpAppName, [In] [Out] byte[] lpszReturnBuffer, [In] int nSize, [In] [MarshalAs(UnmanagedType.LPTStr)] string lpFileName);

        static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by all instances and calls; doubled whenever a name list fills the buffer, so
        /// later reads start at the larger size.
        /// </summary>
        static int capacity = 1000;

        public IniHelper(string filePath)
        {
            this.filePath = filePath;
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public Dictionary<string, string> GetKeys(string category)
        {
            byte[] buffer = new byte[2048];

            // The bytes are decoded as UTF-16, so the size is given in characters: 2048 bytes hold
            // 1024 characters, and a longer section is cut off.
            GetPrivateProfileSection(category, buffer, buffer.Length / 2, filePath);
            // Trailing nulls are trimmed first so that splitting on '\0' leaves only "key=value"
            // entries.
            String[] tmp = Encoding.Unicode.GetString(buffer).Trim('\0').Split('\0');
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (String entry in tmp)
            {
                // Only the text between the first and second '=' is kept, so "a=b=c" stores "b";
                // an entry without '=' is skipped, and a repeated key makes Add throw.
                String[] pair = entry.Split('=');
                if (pair.Length < 2)
                {
                    continue;
                }
                result.Add(pair[0], pair[1]);
            }
            return result;
        }

        public void Write(string section, string key, string value)
        {
            // The value is lowercased before it is stored, so the original case is lost.
            WritePrivateProfileString(section, key, (value.ToLower()), this.filePath);
        }

        public string Read(string section, string key)
        {
            StringBuilder temp = new StringBuilder(255);

            // A missing key yields the empty default, and a value longer than 254 characters is
            // truncated.
            int i = GetPrivateProfileString(section, key, "", temp, 255, this.filePath);

            return temp.ToString();
        }
        public void LoadAESDKExtendedConfigINI()
        {
            try
            {
                // A new dictionary replaces the old one on each load, and all sections go into it.
                // The same key in two sections makes Add throw, which stops the load and leaves
                // the entries added so far.
                AesdkConstant.DictAESDKExtendedConfigINI = new Dictionary<string, string>();

                string val = "";
                String[] tempSections = ReadSections();
                if (tempSections != null && tempSections.Length != 0)
                {
                    for (int i = 0; i < tempSections.Length; i++)
                    {
                        String[] Keys = ReadKeys(tempSections[i]);
                        if (Keys != null && Keys.Length != 0)
                        {
                            for (int j = 0; j < Keys.Length; j++)
                            {
                                // get the value
                                val = this.Read(tempSections[i], Keys[j]);
                                AesdkConstant.DictAESDKExtendedConfigINI.Add(Keys[j], val);
                            }
                        }
                        else
                        {
                            Log.Info("Keys not found in TelbedorEnterpriseSDK_Extended_Config.ini file for " + tempSections[i] + "Section. Can Not load this section");
                        }
                    }
                }
                else
                {
                    Log.Info("Sections not found in TelbedorEnterpriseSDK_Extended_Config.ini file. Can Not load file");
                }

                Log.Info("TelbedorEnterpriseSDK_Extended_Config.ini file loaded Successfully !!!");
            }
            catch (Exception ex)
            {
                Log.Error("Exception in  LoadAESDKExtendedConfigINI() : " + ex.Message.ToString());
            }
        }

        private String[] ReadSections()
        {
            try
            {
                while (true)
                {
                    char[] chars = new char[capacity];

                    int size = GetPrivateProfileString(null, null, String.Empty, chars, capacity, this.filePath);
                    // Zero means there are no sections, including when the file cannot be read.
                    if (size == 0)
                    {
                        return new String[0];
                    }

                    // When the buffer is too small, the API returns capacity minus 2. Any result
                    // that large counts as truncated: with capacity 1000, a result of 998 retries
                    // with 2000.
                    if (size < capacity - 2)
                    {
                        String names = new String(chars, 0, size);
                        return names.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    }

                    capacity *= 2;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in  ReadSections() : " + ex.Message.ToString());
            }
            return new String[0];
        }

        private String[] ReadKeys(String section)
        {
            try
            {
                while (true)
                {
                    char[] chars = new char[capacity];

                    int size = GetPrivateProfileString(section, null, String.Empty, chars, capacity, this.filePath);

                    // Zero means the section has no keys or does not exist.
                    if (size == 0)
                    {
                        return new String[0];
                    }

                    // Same truncation test as in ReadSections; the doubled capacity also applies
                    // to later ReadSections calls.
                    if (size < capacity - 2)
                    {
                        String names = new String(chars, 0, size);
                        return names.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    capacity *= 2;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in  ReadKeys() : " + ex.Message.ToString());
            }
            return new String[0];
        }
    }
}
