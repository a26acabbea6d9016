namespace SELVARA.Console
{
    /// <summary>
    /// Message numbers of the system log (BaseRout.node_sys_log): the kind of each line.
    /// </summary>
    public enum Error_Number_SELVARA_Enum
    {
        Informal_Message,
        Informational_Messages,
        Warning_Messages,
        Trace_Message,
        Trace_Message_Entry,
        Status_Count,
        ConfigChange,
        MonitoringStopped,
        Ini_Variable_Not_found,
        Comm_Handler_Waiting_For_Remotes,
        Connected_To_Remote,
        Incorrect_Message_Format,
        Error_During_Processing,
        Failed_During_Processing_Communication_Data,
        Error_Checking_On_Secure_DLL,
        Incorrect_Version_Secure_DLL,
        Sql_Insert_Failed,
        TCPPortListenerError
    }
}
