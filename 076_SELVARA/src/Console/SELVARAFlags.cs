/*
 * Keeps a 32-bit set of feature bits in one DWORD registry value under HKEY_LOCAL_MACHINE and lets
 * callers read, test, set and clear bits in it. The static constructor makes sure both keys exist
 * before any member runs, creating them when absent, which needs write access to the machine hive.
 * Every member reopens the key and reads the value afresh, so changes made by other processes are
 * seen at once, and a missing value reads as 0.
 */
using System;

namespace SELVARA.Console
{
    public static class SELVARAFlags
    {
        private const String SELVARA_HOME = @"SOFTWARE\Example Vendor\RTS";
        private const String SELVARA_FLAGS = @"SOFTWARE\Example Vendor\RTS\Flags";
        private const String SELVARA_FLAGS1 = @"SelvaraFlags1";

        /// <summary>
        /// Single-bit masks that can be ORed together, e.g. 0x00000003 names both flags at once.
        /// </summary>
        public const uint AJBFLAG_CertValidation = 0x00000001;
        public const uint AJBFLAG_DoCertChain = 0x00000002;

        static SELVARAFlags()
        {
            Microsoft.Win32.RegistryKey aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_HOME, false);
            if (aac == null)
            {
                aac = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(SELVARA_HOME, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (aac == null)
                    throw new Exception("Failed to create SELVARA HOME registry hive, check the permissions to the registry");
            }
            // Each key is closed straight after its check, so no handle is held between calls.
            aac.Close();
            aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_FLAGS, false);
            if (aac == null)
            {
                aac = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(SELVARA_FLAGS, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (aac == null)
                    throw new Exception("Failed to create SELVARA FLAGS registry hive, check the permission to the registry");
            }
            aac.Close();
        }

        public static uint FLAGS1
        {
            get
            {
                Microsoft.Win32.RegistryKey aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_FLAGS, false);
                // A DWORD comes back as a boxed int; casting through int keeps the bit pattern, so
                // a stored -1 reads as 0xFFFFFFFF.
                uint res = (uint)((int)aac.GetValue(SELVARA_FLAGS1, 0));
                aac.Close();

                return res;
            }
        }

        /// <summary>
        /// Checks to see if the supplied flags supplied are enabled
        /// </summary>
        /// <param name="flags">The flags to be checked if enabled</param>
        /// <returns>If any of the supplied flags is set will return true, otherwise false</returns>
        public static bool IsEnabled(uint flags)
        {
            Microsoft.Win32.RegistryKey aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_FLAGS, false);
            uint res = (uint)((int)aac.GetValue(SELVARA_FLAGS1, 0));
            aac.Close();

            // True when any requested bit is set, e.g. stored 0x2 tested with 0x3 gives true.
            if ((flags & res) != 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Enables the flags that are supplied
        /// </summary>
        /// <param name="flags">The flags to be supplied</param>
        public static void EnableFlags(uint flags)
        {
            Microsoft.Win32.RegistryKey aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_FLAGS, true);
            uint res = (uint)((int)aac.GetValue(SELVARA_FLAGS1, 0));

            // E.g. stored 0x1 with flags 0x2 becomes 0x3; bits already set stay set.
            res |= flags;
            aac.SetValue(SELVARA_FLAGS1, res, Microsoft.Win32.RegistryValueKind.DWord);
            aac.Close();
        }

        /// <summary>
        /// Disables the flags that are supplied
        /// </summary>
        /// <param name="flags">The flags to be supplied</param>
        public static void DisableFlags(uint flags)
        {
            Microsoft.Win32.RegistryKey aac = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SELVARA_FLAGS, true);
            uint res = (uint)((int)aac.GetValue(SELVARA_FLAGS1, 0));

            // E.g. stored 0x3 with flags 0x1 becomes 0x2; clearing a bit that is already clear
            // changes nothing.
            res &= ~flags;
            aac.SetValue(SELVARA_FLAGS1, res, Microsoft.Win32.RegistryValueKind.DWord);
            aac.Close();
        }
    }
}
