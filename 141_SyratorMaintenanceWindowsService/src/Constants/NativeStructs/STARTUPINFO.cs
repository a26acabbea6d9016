/*
 * Mirrors the native STARTUPINFO layout field for field, in declaration order, so it can be passed
 * by reference to CreateProcessAsUser.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrator.Maintenance.WindowsService.Constants.NativeStructs
{
    /// <summary>
    /// Win32 STARTUPINFO: window station, desktop and window of a process that CreateProcessAsUser starts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct STARTUPINFO
    {
        /// <summary>
        /// Win32 requires cb to hold the structure's byte size, usually taken from Marshal.SizeOf,
        /// before the call. The Unicode CharSet marshals the string fields as UTF-16, which matches
        /// the W entry point.
        /// </summary>
        public int cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public uint dwX;
        public uint dwY;
        public uint dwXSize;
        public uint dwYSize;
        public uint dwXCountChars;
        public uint dwYCountChars;
        public uint dwFillAttribute;
        public uint dwFlags;
        public short wShowWindow;
        public short cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }
}
