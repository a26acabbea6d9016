/*
 * Sets the Windows system clock through the native SetSystemTime call, which takes UTC. A Local
 * time is converted first, while Utc and Unspecified values are passed on unchanged as if they
 * were already UTC. The public method copies the DateTime into a SYSTEMTIME struct for the native
 * call and turns a false return into a .NET exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace InStoreFrontendService.Client.Helpers
{
    public static class DateTimeHelper
    {
        private const int ErrorPrivilegeNotHeld = 1314;

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME theDateTime);

        public static void SetSystemTime(DateTime time)
        {
            DateTimeToSystemTime(time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time, out var systemTime);

            if (!SetSystemTime(ref systemTime))
            {
                var errorCode = Marshal.GetLastWin32Error();
                // A missing privilege is raised as SecurityException so callers can tell it apart
                // from other Win32 errors, which become Win32Exception with the code.
                if (errorCode == ErrorPrivilegeNotHeld)
                {
                    throw new SecurityException();
                }

                throw new Win32Exception(errorCode);
            }
        }

        private static void DateTimeToSystemTime(DateTime time, out SYSTEMTIME systemTime)
        {
            systemTime = new SYSTEMTIME
            {
                wDay = (short)time.Day,
                wDayOfWeek = (short)time.DayOfWeek,
                wHour = (short)time.Hour,
                wMilliseconds = (short)time.Millisecond,
                wMinute = (short)time.Minute,
                wMonth = (short)time.Month,
                wSecond = (short)time.Second,
                wYear = (short)time.Year
            };
        }

        /// <summary>
        /// Fields are declared in the native struct's order. A struct's default sequential layout
        /// makes that order the marshalled layout, so reordering the fields breaks the call.
        /// </summary>
        private struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }
    }
}
