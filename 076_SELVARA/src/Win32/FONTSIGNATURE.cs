namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// The Unicode subranges and code pages a font supports.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FONTSIGNATURE
	{
		public int fsUsb0;
		public int fsUsb1;
		public int fsUsb2;
		public int fsUsb3;
		public int fsCsb0;
		public int fsCsb1;
	}
}
