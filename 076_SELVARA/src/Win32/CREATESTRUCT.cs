namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// The arguments a window is created with.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CREATESTRUCT
	{
		public IntPtr lpCreateParams;
		public IntPtr hInstance;
		public IntPtr hMenu;
		public IntPtr hwndParent;
		public int cy;
		public int cx;
		public int y;
		public int x;
		public int style;
		public string lpszName;
		public string lpszClass;
		public int dwExStyle;
	}
}
