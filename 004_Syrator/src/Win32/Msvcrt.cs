/*
 * P/Invoke binding to the C runtime's _fpreset, which reinitializes the floating-point package.
 */
using System.Runtime.InteropServices;

namespace Syrator.Win32
{
	public static class Msvcrt
	{
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _fpreset();
	}
}
