namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A console rectangle by its edges.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SMALL_RECT
	{
		public short Left;
		public short Top;
		public short Right;
		public short Bottom;
	}
}
