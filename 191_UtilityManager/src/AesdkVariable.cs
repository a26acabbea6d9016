/*
 * Holds process-wide state as public static fields that any thread may read or write, with no
 * locking around them. The response-mapping set starts empty until
 * AesdkCustomeResponse.LoadCustomMessages replaces it. The config path is fixed once, from the
 * application base directory.
 */
using System;

namespace UtilityManager
{
    public static class AesdkVariable
    {
        /// <summary>
        /// Separator (FS, 0x1C) between the fields of the store-and-forward records and host replies.
        /// </summary>
        public static readonly string FieldSeparator = ((char)28).ToString();

        // Flag to restrict multiple S&F thread to process
        public static bool IsSnFProcessRunning;
        public static int IntSnFProcessRunningCount;

        /// <summary>
        /// Built once, at type initialisation, by appending a backslash and the file name to the
        /// base directory.
        /// </summary>
        public static  string AesdkConfigFilePath =  AppDomain.CurrentDomain.BaseDirectory + "\\TelbedorEnterpriseSDK.exe.config";
        /// <summary>
        /// Starts as a DataSet with no tables, so lookups find nothing until a load replaces it.
        /// </summary>
        public static AesdkCustomeResponse AesdkResponseMessage = new AesdkCustomeResponse();
        public static string DefaultLog = "00000";
        public static int ThreadId = 0;
        public static string AesdkVersion = string.Empty;
        public static bool HeartBeatReceived = false;
        public static string LastRequest = string.Empty;
        public static string ByPassAck = string.Empty;
        public static string IsAdeAvailable = string.Empty;
        public static bool IsRegistrationInProgress = false;
        public static string LastConnectionTime = string.Empty;
        public static string BeltetraConfigResponse = string.Empty;
        public static bool IsNoConnectivity = false;

        public static bool IsUploadStoreBatchApiInProgress = false;
        public static bool IsPedUpgradeInProgress = false;
        public static bool IsSecureKeyDownload = false;
        public static string JobID = string.Empty;
        public static string ModelName = string.Empty;
        public static string BeltetraTerminalId = string.Empty;
        public static string BeltetraSerialNo = string.Empty;
        public static string GetParamInfoTagFromRequest = string.Empty;
        /// <summary>
        /// Starts true, unlike the volatile registration flags below, which start false.
        /// </summary>
        public static bool IsRegistrationComplete = true;
        public static string CorpIdForAesdkRegRequest = string.Empty;
        public static string PosModeForAesdkRegRequest = string.Empty;
        /// <summary>
        /// Volatile makes every read see the latest write from other threads. It does not make a
        /// check followed by a set happen as one step.
        /// </summary>
        public static volatile bool IsRegistrationDone = false;
        public static volatile bool IsRe_RegistrationDone = false;
        public static volatile bool IsDailyRebootStarted = false;
        public static volatile bool IsAutoInstallReboot = false;
        public static volatile bool IsCOMPortActivateReboot = false;
        public static volatile bool PrevRegFoundOnStart = false;
        public static volatile bool PrevRe_RegFoundOnStart = false;
        public static volatile bool PrevDailyRebootFoundOnStart = false;
        public static volatile bool CrashPowFailureFoundOnStart = false;
        public static volatile bool PrevAutoInstallRebootFoundOnStart = false;
        public static volatile bool PrevCOMPortActivateRebootFoundOnStart = false;
    }
}
