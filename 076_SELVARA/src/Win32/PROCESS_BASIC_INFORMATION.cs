/*
 * Sequential layout of six 32-bit fields, read from NtQueryInformationProcess; Size gives their
 * marshalled byte count, 24 here.
 */
namespace Win32
{
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// What NtQueryInformationProcess returns for ProcessBasicInformation.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PROCESS_BASIC_INFORMATION
	{
		public int ExitStatus;
		public int PebBaseAddress;
		public int AffinityMask;
		public int BasePriority;
		public int UniqueProcessId;
		public int InheritedFromUniqueProcessId;

		public int Size
		{
			get { return Marshal.SizeOf(typeof(PROCESS_BASIC_INFORMATION)); }
		}
	}
}
