namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A colour of a core bitmap's colour table.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RGBTRIPLE
	{
		public byte rgbtBlue;
		public byte rgbtGreen;
		public byte rgbtRed;
	}
}
