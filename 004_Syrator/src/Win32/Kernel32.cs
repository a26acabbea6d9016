using System.Runtime.InteropServices;

namespace Syrator.Win32
{
    /// <summary>
    /// The kernel32 functions the code calls.
    /// </summary>
    public static class Kernel32
    {
        /// <summary>
        /// Gets a locale setting as text; with a buffer length of 0 it returns the length the
        /// buffer needs, and 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetLocaleInfo(int locale, int lcType, string lcData, int dataLength);
    }
}
