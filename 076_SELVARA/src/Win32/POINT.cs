namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A point in screen or client coordinates.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}
}
