namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// The language information of a DDE conversation.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CONVCONTEXT
	{
		public int cb;
		public int wFlags;
		public int wCountryID;
		public int iCodePage;
		public int dwLangID;
		public int dwSecurity;
		public int qos_Length;
		public int qos_ImpersonationLevel;
		public int qos_ContextTrackingMode;
		public int qos_EffectiveOnly;
	}
}
