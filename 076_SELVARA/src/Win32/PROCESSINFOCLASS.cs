namespace Win32
{
	/// <summary>
	/// The kinds of information NtQueryInformationProcess returns.
	/// </summary>
	public enum PROCESSINFOCLASS : int
	{
		ProcessBasicInformation = 0
	}
}
