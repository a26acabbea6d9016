namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A colour of a bitmap's colour table.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RGBQUAD
	{
		public byte rgbBlue;
		public byte rgbGreen;
		public byte rgbRed;
		public byte rgbReserved;
	}
}
