namespace Win32
{
	/// <summary>
	/// Access rights asked of OpenProcess.
	/// </summary>
	public enum eDesiredAccess : int
	{
		PROCESS_TERMINATE = 0x0001,
		PROCESS_VM_READ = 0x0010,
		PROCESS_QUERY_INFORMATION = 0x0400,
		SYNCHRONIZE = 0x00100000
	}
}
