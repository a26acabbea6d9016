// Stand-in for the RBA SDK (a PIN-pad vendor's device library, RBA_SDK.dll), which no registry
// serves. Only the members the SDK calls. No PIN pad is attached here: connecting fails and the
// device stays disconnected, as the real library reports when no device answers.
namespace RBA_SDK
{
    public enum ERROR_ID { RBA_NO_ERROR = 0, RBA_ERROR = 1, RBA_NOT_CONNECTED = 2 }

    public enum LOG_LEVEL { RBA_LOG_LEVEL_NONE, RBA_LOG_LEVEL_ERROR, RBA_LOG_LEVEL_DEBUG }

    public enum LOG_OUTPUT_FORMAT_OPTIONS { RBA_LOG_OUTPUT_FORMAT_INDENT, RBA_LOG_OUTPUT_FORMAT_HEADER, RBA_LOG_OUTPUT_FORMAT_TIMESTAMP, RBA_LOG_OUTPUT_FORMAT_DATA_FILTER }

    public enum CONNECTION_STATUS { DISCONNECTED, CONNECTED }

    public enum MESSAGE_ID { RBA_GET_DEVICE_INFO, RBA_DEVICE_REBOOT, RBA_FILE_RECEIVE_FILE, CMD_REBOOT_DEVICE }

    public enum PARAMETER_ID
    {
        RBA_DEVICE_INFO_SERIAL_NUMBER, RBA_FILE_RECEIVE_FORMAT, RBA_FILE_RECEIVE_MODE, RBA_FILE_RECEIVE_UNPACK,
        RBA_FILE_RECEIVE_UPDATE, RBA_FILE_RECEIVE_SOURCE, RBA_FILE_RECEIVE_TARGET
    }

    public struct SETTINGS_COMM_TIMEOUTS
    {
        public int ConnectTimeout;
        public int ReceiveTimeout;
        public int SendTimeout;
    }

    public struct SETTINGS_IP_CONFIG
    {
        public string IP;
        public string Port;
    }

    public struct SETTINGS_COMMUNICATION
    {
        public int interface_id;
        public SETTINGS_IP_CONFIG ip_config;
    }

    public delegate void LogHandler(string line);

    public class RbaSdkException : System.Exception
    {
        public RbaSdkException(string message) : base(message) { }
    }

    public static class RBA_API
    {
        public static LogHandler logHandler;
        private static SETTINGS_COMM_TIMEOUTS timeouts;
        private static readonly System.Collections.Generic.Dictionary<PARAMETER_ID, string> parameters = new System.Collections.Generic.Dictionary<PARAMETER_ID, string>();

        public static ERROR_ID Initialize() => ERROR_ID.RBA_NO_ERROR;
        public static string GetVersion() => "stand-in";
        public static void SetDefaultLogLevel(LOG_LEVEL level) { }
        public static void SetTraceOutputFormatOption(LOG_OUTPUT_FORMAT_OPTIONS option) { }
        public static void SetCommTimeouts(SETTINGS_COMM_TIMEOUTS value) => timeouts = value;
        public static SETTINGS_COMM_TIMEOUTS GetCommTimeouts() => timeouts;
        public static CONNECTION_STATUS GetConnectionStatus() => CONNECTION_STATUS.DISCONNECTED;

        public static ERROR_ID Connect(SETTINGS_COMMUNICATION settings)
        {
            logHandler?.Invoke("No device at " + settings.ip_config.IP + ":" + settings.ip_config.Port);
            return ERROR_ID.RBA_NOT_CONNECTED;
        }

        public static ERROR_ID ProcessMessage(MESSAGE_ID message) => ERROR_ID.RBA_NOT_CONNECTED;
        public static ERROR_ID SetParam(PARAMETER_ID id, string value) { parameters[id] = value; return ERROR_ID.RBA_NO_ERROR; }
        public static string GetParam(PARAMETER_ID id) => parameters.TryGetValue(id, out string value) ? value : string.Empty;
        public static ERROR_ID Disconnect() => ERROR_ID.RBA_NO_ERROR;
        public static void Shutdown() { }
    }
}
