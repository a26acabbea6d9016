namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// A rectangle by its edges.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
