/*
 * P/Invoke wrapper over advapi32 for reading a Windows access token's privileges.
 * GetListOfUserTokenPrivileges asks GetTokenInformation for the TOKEN_PRIVILEGES block, walks its
 * entries and turns each privilege LUID into its name with LookupPrivilegeName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Syrator.Win32
{
    /// <summary>
    /// The advapi32 functions the code calls.
    /// </summary>
    public static class Advapi32
    {
        /// <summary>
        /// The TokenPrivileges value of the TOKEN_INFORMATION_CLASS enumeration.
        /// </summary>
        private const int TokenPrivilegesClass = 3;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupPrivilegeName(string systemName, ref LUID luid, StringBuilder name, ref int nameLength);

        /// <summary>
        /// Gives the names of the privileges the identity's token holds ("SeSystemtimePrivilege", ...).
        /// </summary>
        public static List<string> GetListOfUserTokenPrivileges(WindowsIdentity identity)
        {
            var names = new List<string>();
            // Size query: with a zero-length buffer the call fails but sets length to the bytes
            // needed, so its result is ignored.
            GetTokenInformation(identity.Token, TokenPrivilegesClass, IntPtr.Zero, 0, out int length);
            IntPtr buffer = Marshal.AllocHGlobal(length);
            try
            {
                // The second call fills the buffer; a failure throws with the Win32 error code.
                if (!GetTokenInformation(identity.Token, TokenPrivilegesClass, buffer, length, out length))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // TOKEN_PRIVILEGES starts with a 32-bit count followed by that many
                // LUID_AND_ATTRIBUTES entries, hence the sizeof(uint) offset.
                int count = Marshal.ReadInt32(buffer);
                int entrySize = Marshal.SizeOf(typeof(LUID_AND_ATTRIBUTES));
                for (int i = 0; i < count; i++)
                {
                    var entry = (LUID_AND_ATTRIBUTES)Marshal.PtrToStructure(IntPtr.Add(buffer, sizeof(uint) + i * entrySize), typeof(LUID_AND_ATTRIBUTES));
                    var luid = entry.Luid;
                    int nameLength = 0;
                    // Same two-step pattern: the first call only reports the name length, and the
                    // second fills a buffer one character larger. A privilege whose lookup fails
                    // is skipped.
                    LookupPrivilegeName(null, ref luid, null, ref nameLength);
                    var name = new StringBuilder(nameLength + 1);
                    if (LookupPrivilegeName(null, ref luid, name, ref nameLength))
                    {
                        names.Add(name.ToString());
                    }
                }
            }
            finally
            {
                // Runs even when the second call throws, so the unmanaged buffer is always
                // released.
                Marshal.FreeHGlobal(buffer);
            }

            return names;
        }
    }
}
