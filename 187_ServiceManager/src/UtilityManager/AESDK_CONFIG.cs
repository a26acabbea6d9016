/*
 * Holds the service's settings as static properties and fills them, on first use of the class,
 * from the .exe.config file in the application base directory. The static constructor runs
 * Initialize to set built-in defaults, then ReadValuesFromConfig. That method first trims
 * comma-containing values in the file through CheckForConfigErrors and appends a HIDECARDBINRANGE
 * entry when none is found. It then sets the log4net root level and copies each recognised
 * appSettings add entry into its property through GetBool, GetIntValReg, GetInt or plain trimming.
 * Afterwards the constructor fills keyValuePairs_ConfigParams, a table from alias key names to a
 * property name and an appSettings key. AddUpdateAppSettings and the two UpdateConfigValues
 * overloads rewrite value attributes in an XML file; the overloads then call ReadValuesFromConfig
 * again so the properties follow the file, while AddUpdateAppSettings refreshes only two
 * properties itself.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections;
using log4net.Core;
using log4net.Repository.Hierarchy;
using ServiceManager.LoggerManager;
using System.Collections.Concurrent;


namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Static, so every member is shared process-wide, and the first access to any member runs the
    /// static constructor, which reads the config file at that moment.
    /// </summary>
    public static class AESDK_CONFIG
    {
        #region Variables
        /// <summary>
        /// Logger named after this class; it is passed to the LoggerManager.Logger helpers as well
        /// as used directly.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by the static constructor and AddUpdateAppSettings. It is empty until the
        /// constructor sets it to the .exe.config path. AddUpdateAppSettings overwrites it whenever
        /// ADSDK_DLL_PATH is set, and the new path then stays for all later calls.
        /// ReadValuesFromConfig and CheckForConfigErrors take a parameter of the same name that
        /// hides this field inside them.
        /// </summary>
        private static string strConfigFilePath         = string.Empty;
        /// <summary>
        /// Alias table filled in the static constructor: the key is an alias name, Item1 the name
        /// of a property of this class and Item2 an appSettings key, or "" when none is given. It
        /// is public and mutable, so other code can add or remove entries at any time.
        /// </summary>
        public  static ConcurrentDictionary<string, Tuple<string, string>> keyValuePairs_ConfigParams = new ConcurrentDictionary<string, Tuple<string, string>>();
        #endregion

        #region Public Variables

        /// <summary>
        /// Read from key POSMODE. The values 26 and 27 also overwrite API_VERSION as a side effect,
        /// so its final value depends on which of POSMODE and APIVERSION comes later in the file.
        /// </summary>
        public static int POS_MODE { get; set; }
        public static string POSID { get; set; }
        /// <summary>
        /// Read from key PORTNO through GetIntValReg. A non-digit or empty value gives 0, not the
        /// 15583 default.
        /// </summary>
        public static int PORT_NO { get; set; }
        public static int CLIENT_PORT_NO { get; set; }
        public static int CLIENT_MODE { get; set; }
        /// <summary>
        /// Read from key UPGRADEAESDK through GetBool.
        /// </summary>
        public static bool UPGRADE_AESDK { get; set; }
        public static bool UPLOAD_LOG { get; set; }
        /// <summary>
        /// Read from key AUTORESTIME. AddUpdateAppSettings also sets it directly when asked to
        /// update that key.
        /// </summary>
        public static string AUTO_RES_TIME { get; set; }
        public static bool TRAINING_MODE { get; set; }
        /// <summary>
        /// This flag determines whether AES need to be enable or not
        /// </summary>
        public static bool AES_ENABLED { get; set; }
        public static string SQLITE_DB { get; set; }
        /// <summary>
        /// Read from key TIMEOUT. Its default of 180 holds only while that key is absent.
        /// </summary>
        public static int TIME_OUT { get; set; }
        public static string MERCHANT_ID { get; set; }
        public static string STORE_ID { get; set; }
        public static string TERMINAL_ID { get; set; }
        public static string ZIP_CODE { get; set; }
        public static string SERVICE_URL { get; set; }
        /// <summary>
        /// Read from key SECSERVICEURL. An empty value in the file gives string.Empty.
        /// </summary>
        public static string SEC_SERVICE_URL { get; set; }
        public static bool IS_REGISTERED { get; set; }
        public static string INITIAL_SERVICE_URL { get; set; }
        public static int CORPORATE_ID { get; set; }
        public static int BAUD_RATE { get; set; }
        public static int DATA_SIZE { get; set; }
        /// <summary>
        /// Read from key AUTHTIMEOUT. Setting it there also recomputes PRIMARY_TIME_OUT and
        /// SECONDARY_TIME_OUT. Setting this property from other code does not.
        /// </summary>
        public static int AUTH_TIME_OUT { get; set; }
        /// <summary>
        /// Read from key CONNECTTIMEOUTINPER, whose name differs from the property's.
        /// </summary>
        public static int CONNECT_TIMEOUT_IN_PERCENT { get; set; }
        /// <summary>
        /// Read from key CCTPORT. Like the other CCT-prefixed keys, it fills a BELTETRA_ property.
        /// </summary>
        public static int BELTETRA_PORT { get; set; }
        public static int CURRENCY_CODE { get; set; }
        public static int AUTO_RESTART { get; set; }
        public static string COMPORT { get; set; }
        public static string BATCH_UPLOADING_TIME { get; set; }
        public static string BATCH_UPLOADING_TIME_OUT { get; set; }
        /// <summary>
        /// Set through GetBool from key LOGDEBUGMODE. The log4net root level is set separately,
        /// from a literal text match.
        /// </summary>
        public static bool LOG_DEBUG_MODE { get; set; }
        public static int PURGE_LOG_FILES { get; set; }
        public static string LOG_UPLOAD_TIME { get; set; }
        public static int SEND_XVER_TIME_INTERVAL { get; set; }
        public static bool SKIP_ADE_CHECK { get; set; }
        /// <summary>
        /// The STEPn_FILE_NAME and STEPn_OS_NAME properties come from keys STEPnFILENAME and
        /// STEPnOSNAME, trimmed, with empty meaning string.Empty.
        /// </summary>
        public static string STEP1_FILE_NAME { get; set; }
        public static string STEP1_OS_NAME { get; set; }
        public static string STEP2_FILE_NAME { get; set; }
        public static string STEP2_OS_NAME { get; set; }
        public static string STEP3_FILE_NAME { get; set; }
        public static string STEP3_OS_NAME { get; set; }
        public static string CTLS_FIRM_WARE_FILE_NAME { get; set; }
        public static string CTLS_FIRM_WARE_VERSION { get; set; }
        public static string BELTETRA_MERCHANT_ID { get; set; }
        public static string BELTETRA_STORE_ID { get; set; }
        public static string BELTETRA_TERMINAL_ID { get; set; }
        public static string BELTETRA_SERIAL_NUMBER { get; set; }
        public static string BELTETRA_ZIP_CODE { get; set; }
        /// <summary>
        /// Read from key CCTDEVICECODE. Both the default and an empty value in the file give "16".
        /// </summary>
        public static string BELTETRA_DEVICE_CODE { get; set; }
        public static bool IS_BELTETRA_REGISTERED { get; set; }
        public static bool ADE_AVAILABLE { get; set; }
        public static int SM_REQUEST_INTERVAL { get; set; }
        public static string SM_PRIMARY_SERVICE_URL { get; set; }
        public static string SM_SECONDARY_SERVICE_URL { get; set; }
        public static bool SMALLOW { get; set; }
        public static int SM_THRESHOLD { get; set; }
        public static string TRANSACTION_DELAY_TIME { get; set; }
        /// <summary>
        /// The default here is "1.27", but an APIVERSION key with an empty value gives "1.36".
        /// POSMODE 26 or 27 overwrites it too.
        /// </summary>
        public static string API_VERSION { get; set; }
        /// <summary>
        /// Initialize gives this no value and ReadValuesFromConfig has no case for it, so it stays
        /// null until some caller sets it. When non-empty, it redirects AddUpdateAppSettings to
        /// another directory and file name.
        /// </summary>
        public static string ADSDK_DLL_PATH { get; set; }
        public static bool SENDRECEIPTDATA { get; set; }
        /// <summary>
        /// Set only in Initialize. ReadValuesFromConfig has no case for it.
        /// </summary>
        public static int REGISTRATION_TIME_OUT { get; set; }
        /// <summary>
        /// Read from key P2PEFLAG. An empty value becomes "00".
        /// </summary>
        public static string P2PE_FLAG { get; set; }
        /// <summary>
        /// Read from key P2PE_FAILURECODE, with the underscore. An empty value becomes "18".
        /// </summary>
        public static string P2PE_FAILURECODE { get; set; }
        /// <summary>
        /// Never read from the file. It is derived each time P2PEFLAG is read: "01" gives one text,
        /// anything else the other.
        /// </summary>
        public static string P2PE_FAILUREREASON { get; set; }
        public static string STEP5_APSP_FILE_NAME { get; set; }
        public static int AUTOINSTALL_WAIT_TIME { get; set; }
        public static int AUTOINSTALL_RETRY_LIMIT { get; set; }
        /// <summary>
        /// Read from key CCTLOCKDURATION with int.TryParse. An unparsable value keeps the current
        /// value instead of becoming 0.
        /// </summary>
        public static int CCTLOCKDURATION { get; set; }
        public static bool SENDREGREQUESTVIACCT { get; set; }
        public static int SDKREGMODE { get; set; }
        public static int AUTO_INSTALL_MODE { get; set; }
        public static int AUTO_IP_POLLING_DIFF { get; set; }
        public static int IP_POLLING_RETRY_COUNT { get; set; }
        public static int IP_POLLING_INTERVAL_IN_SEC { get; set; }
        public static int IP_PING_TIMEOUT_IN_MS { get; set; }
        public static int IP_PING_GROUP_COUNT { get; set; }
        public static int IP_PING_RETRY_COUNT { get; set; }
        /// <summary>
        /// When the file has no HIDECARDBINRANGE entry, ReadValuesFromConfig appends one with value
        /// "1". After the first read this is therefore true, not the false default.
        /// </summary>
        public static bool HIDECARDBINRANGE { get; set; }
        public static int HOSTCOMMUNICATIONMODE { get; set; }
        public static string ADSDKSPECVERSION { get; set; }
        public static bool INSTALLCTLSFIRMWARE { get; set; }
        public static bool ISOLDSTDSDK { get; set; }
        /// <summary>
        /// Derived as AUTH_TIME_OUT * 750 when AUTHTIMEOUT is read. Together with
        /// SECONDARY_TIME_OUT it splits AUTH_TIME_OUT * 1000 in a 3:1 ratio.
        /// </summary>
        public static int PRIMARY_TIME_OUT { get; set; }
        /// <summary>
        /// Derived as AUTH_TIME_OUT * 250 when AUTHTIMEOUT is read, the remaining quarter of
        /// AUTH_TIME_OUT * 1000.
        /// </summary>
        public static int SECONDARY_TIME_OUT { get; set; }
        public static string strE355CommandKey { get; set; }
        public static bool OFFLINEENABLED { get; set; }
        public static string OFFTXNCOUNTLIMIT { get; set; }
        public static string OFFTXNAMOUNTLIMIT { get; set; }
        public static bool ISDUALBACKOFFICE { get; set; }
        public static int MASTERORSLAVE { get; set; }
        public static int DUALBOSYNCTIMEOUT { get; set; }
        public static string SLAVEIP { get; set; }
        public static int SLAVEPORT { get; set; }
        public static string MASTERIP { get; set; }
        public static int MASTERPORT { get; set; }
        public static bool ISJSON { get; set; }
        public static bool BYPASS_CERTIFICATE { get; set; }
        public static string FORMAGENTFILENAME { get; set; }
        /// <summary>
        /// Read from key CCTVERSION.
        /// </summary>
        public static string BELTETRA_APPLICATION { get; set; }
        public static int SIGTXNAMOUNTLIMIT { get; set; }
        public static bool POSDRIVENFWUPGRADE { get; set; }
        public static int PROCESSORMODE { get; set; }
        public static string DEVICELANGUAGE { get; set; }
        public static string MACHINESERIALNUMBER { get; set; }
        public static int VSPENABLED { get; set; }
        public static int STOPVSPENABLED { get; set; }
        public static bool BASE64_ENCODE { get; set; }
        public static int TIMEDELAYINPOSREQUEST { get; set; }
        public static int CHECKPORTSTATUSTIMEOUT { get; set; }
        public static int ADKAUTOINSTALLATIONTYPE { get; set; }
        public static int FILEPUSHTIMEOUT { get; set; }

        /// <summary>
        /// Read from key SOCKET_CONN_CHECK_TIME, which keeps its underscores in both the file and
        /// the switch.
        /// </summary>
        public static int SOCKET_CONN_CHECK_TIME { get; set; }

        #endregion

        /// <summary>
        /// Runs once, before the first use of any member. Static field initializers run before this
        /// body, so strConfigFilePath is still empty and the branch below is taken on that first
        /// run.
        /// </summary>
        static AESDK_CONFIG()
        {
            #region To Initialize Descriptive Named Variables
            // Defaults must be in place before reading: keys absent from the file, and keys not
            // reached when reading stops on an exception, keep these values.
            Initialize();
            #endregion

            if (string.IsNullOrEmpty(strConfigFilePath))
            {
                //Set path of TelbedorEnterpriseSDK configuration file
                strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\TelbedorEnterpriseSDK.exe.config";
                // The path is the base directory plus a fixed .exe.config file name. A missing
                // file is logged inside ReadValuesFromConfig, and the defaults stay.
                ReadValuesFromConfig(strConfigFilePath);
            }

            #region To Initialize Mapping
            // Added Mapping to handle backward compatibility of ADSDK/AESDK config file parameters
            try
            {
                // Example: alias POSTCPPORT maps to property PORT_NO and appSettings key PORTNO,
                // the key that ReadValuesFromConfig turns into PORT_NO. TryAdd on a repeated alias
                // keeps the first entry and returns false, without throwing.
                keyValuePairs_ConfigParams.TryAdd("POSTCPPORT", new Tuple<string, string>("PORT_NO", "PORTNO"));
                keyValuePairs_ConfigParams.TryAdd("COMPORT", new Tuple<string, string>("COMPORT", "COMPORT"));
                keyValuePairs_ConfigParams.TryAdd("BAUDRATE", new Tuple<string, string>("BAUD_RATE", "BAUDRATE"));
                keyValuePairs_ConfigParams.TryAdd("COMDATASIZE", new Tuple<string, string>("DATA_SIZE", "DATASIZE"));
                keyValuePairs_ConfigParams.TryAdd("UPGRADEADSDKFLAG", new Tuple<string, string>("UPGRADE_AESDK", "UPGRADEAESDK"));
                keyValuePairs_ConfigParams.TryAdd("UPLOADLOGFLAG", new Tuple<string, string>("UPLOAD_LOG", "UPLOADLOG"));
                keyValuePairs_ConfigParams.TryAdd("LOGUPLOADTIME", new Tuple<string, string>("LOG_UPLOAD_TIME", "LOGUPLOADTIME"));
                keyValuePairs_ConfigParams.TryAdd("PURGELOGFILES", new Tuple<string, string>("PURGE_LOG_FILES", "PURGELOGFILES"));
                keyValuePairs_ConfigParams.TryAdd("AUTORESTARTFLAG", new Tuple<string, string>("AUTO_RESTART", "AUTORESTART"));
                keyValuePairs_ConfigParams.TryAdd("AUTORESTARTTIME", new Tuple<string, string>("AUTO_RES_TIME", "AUTORESTIME"));
                // An empty Item2, as here, gives no appSettings key for the alias, only the
                // property name TIME_OUT.
                keyValuePairs_ConfigParams.TryAdd("ADSDKCCTTIMEOUT", new Tuple<string, string>("TIME_OUT", ""));
                keyValuePairs_ConfigParams.TryAdd("ADSDKHOSTTIMEOUT", new Tuple<string, string>("AUTH_TIME_OUT", ""));
                keyValuePairs_ConfigParams.TryAdd("BATCHUPLOADTIMEOUT", new Tuple<string, string>("BATCH_UPLOADING_TIME_OUT", "BATCHUPLOADINGTIMEOUT"));
                keyValuePairs_ConfigParams.TryAdd("CURRCODE", new Tuple<string, string>("CURRENCY_CODE", "CURRENCYCODE"));
                keyValuePairs_ConfigParams.TryAdd("INITIALSERVICEURL", new Tuple<string, string>("INITIAL_SERVICE_URL", ""));
                keyValuePairs_ConfigParams.TryAdd("PRIMARYHOSTURL", new Tuple<string, string>("SERVICE_URL", ""));
                keyValuePairs_ConfigParams.TryAdd("SECONDARYHOSTURL", new Tuple<string, string>("SEC_SERVICE_URL", ""));
                keyValuePairs_ConfigParams.TryAdd("PRIMARYSMURL", new Tuple<string, string>("SM_PRIMARY_SERVICE_URL", ""));
                keyValuePairs_ConfigParams.TryAdd("SECONDARYSMURL", new Tuple<string, string>("SM_SECONDARY_SERVICE_URL", ""));
                keyValuePairs_ConfigParams.TryAdd("SMFLAG", new Tuple<string, string>("SMALLOW", "SMALLOW"));
                keyValuePairs_ConfigParams.TryAdd("SMTHRESHOLD", new Tuple<string, string>("SM_THRESHOLD", "SMTHRESHOLD"));
                keyValuePairs_ConfigParams.TryAdd("SMREQUESTINTERVAL", new Tuple<string, string>("SM_REQUEST_INTERVAL", "SMREQUESTINTERVAL"));
                keyValuePairs_ConfigParams.TryAdd("TRAININGMODE", new Tuple<string, string>("TRAINING_MODE", "TRAININGMODE"));
                keyValuePairs_ConfigParams.TryAdd("TRANSACTIONDELAYTIME", new Tuple<string, string>("TRANSACTION_DELAY_TIME", "TRANSACTIONDELAYTIME"));
                keyValuePairs_ConfigParams.TryAdd("AESENABLED", new Tuple<string, string>("AES_ENABLED", ""));
                keyValuePairs_ConfigParams.TryAdd("SQLITEDB", new Tuple<string, string>("SQLITE_DB", ""));
                keyValuePairs_ConfigParams.TryAdd("SENDRECEIPTFLAG", new Tuple<string, string>("SENDRECEIPTDATA", "SENDRECEIPTDATA"));
                keyValuePairs_ConfigParams.TryAdd("STOREID", new Tuple<string, string>("STORE_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("TERMINALID", new Tuple<string, string>("TERMINAL_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("ZIPCODE", new Tuple<string, string>("ZIP_CODE", ""));
                keyValuePairs_ConfigParams.TryAdd("ADSDKREGISTRATIONSTATUS", new Tuple<string, string>("IS_REGISTERED", "ISREGISTERED"));
                keyValuePairs_ConfigParams.TryAdd("SENDXVERTIMEINTERVAL", new Tuple<string, string>("SEND_XVER_TIME_INTERVAL", "SENDXVERTIMEINTERVAL"));
                keyValuePairs_ConfigParams.TryAdd("CTLSFIRMWAREFILENAME", new Tuple<string, string>("CTLS_FIRM_WARE_FILE_NAME", "CTLSFIRMWAREFILENAME"));
                keyValuePairs_ConfigParams.TryAdd("CTLSFIRMWAREVERSION", new Tuple<string, string>("CTLS_FIRM_WARE_VERSION", "CTLSFIRMWAREVERSION"));
                keyValuePairs_ConfigParams.TryAdd("INSTALLCTLSFIRMWARE", new Tuple<string, string>("INSTALLCTLSFIRMWARE", "INSTALLCTLSFIRMWARE"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS1FILENAME", new Tuple<string, string>("STEP1_FILE_NAME", "STEP1FILENAME"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS1VERSION", new Tuple<string, string>("STEP1_OS_NAME", "STEP1OSNAME"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS2FILENAME", new Tuple<string, string>("STEP2_FILE_NAME", "STEP2FILENAME"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS2VERSION", new Tuple<string, string>("STEP2_OS_NAME", "STEP2OSNAME"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS3FILENAME", new Tuple<string, string>("STEP3_FILE_NAME", "STEP3FILENAME"));
                keyValuePairs_ConfigParams.TryAdd("VERIFONEOS3VERSION", new Tuple<string, string>("STEP3_OS_NAME", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTDEVICECODE", new Tuple<string, string>("BELTETRA_DEVICE_CODE", "CCTDEVICECODE"));
                keyValuePairs_ConfigParams.TryAdd("CCTSERIALNUMBER", new Tuple<string, string>("BELTETRA_SERIAL_NUMBER", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTLOCKDURATION", new Tuple<string, string>("CCTLOCKDURATION", "CCTLOCKDURATION"));
                keyValuePairs_ConfigParams.TryAdd("ADEAVAILABLE", new Tuple<string, string>("ADE_AVAILABLE", "ADEAVAILABLE"));
                keyValuePairs_ConfigParams.TryAdd("SKIPADECHECK", new Tuple<string, string>("SKIP_ADE_CHECK", "SKIPADECHECK"));
                keyValuePairs_ConfigParams.TryAdd("CCTREGISTARTIONFLAG", new Tuple<string, string>("IS_BELTETRA_REGISTERED", "ISCCTREGISTERED"));
                keyValuePairs_ConfigParams.TryAdd("CLIENTPORTNO", new Tuple<string, string>("CLIENT_PORT_NO", "CLIENTPORTNO"));
                keyValuePairs_ConfigParams.TryAdd("CLIENTMODE", new Tuple<string, string>("CLIENT_MODE", "CLIENTMODE"));
                keyValuePairs_ConfigParams.TryAdd("AUTOINSTALLWAITTIME", new Tuple<string, string>("AUTOINSTALL_WAIT_TIME", ""));
                keyValuePairs_ConfigParams.TryAdd("AUTOINSTALLRETRYLIMIT", new Tuple<string, string>("AUTOINSTALL_RETRY_LIMIT", ""));
                keyValuePairs_ConfigParams.TryAdd("BATCHUPLOADTIME", new Tuple<string, string>("BATCH_UPLOADING_TIME", ""));
                keyValuePairs_ConfigParams.TryAdd("SENDREGREQUESTVIACCT", new Tuple<string, string>("SENDREGREQUESTVIACCT", "SENDREGREQUESTVIACCT"));
                keyValuePairs_ConfigParams.TryAdd("SDKREGMODE", new Tuple<string, string>("SDKREGMODE", "SDKREGMODE"));
                keyValuePairs_ConfigParams.TryAdd("MERCHANTID", new Tuple<string, string>("MERCHANT_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTMERCHANTID", new Tuple<string, string>("BELTETRA_MERCHANT_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTSTOREID", new Tuple<string, string>("BELTETRA_STORE_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTTERMINALID", new Tuple<string, string>("BELTETRA_TERMINAL_ID", ""));
                keyValuePairs_ConfigParams.TryAdd("CCTZIPCODE", new Tuple<string, string>("BELTETRA_ZIP_CODE", ""));
                keyValuePairs_ConfigParams.TryAdd("APIVERSION", new Tuple<string, string>("API_VERSION", "APIVERSION"));
                keyValuePairs_ConfigParams.TryAdd("P2PEFLAG", new Tuple<string, string>("P2PE_FLAG", "P2PEFLAG"));
                keyValuePairs_ConfigParams.TryAdd("P2PEFAILURECODE", new Tuple<string, string>("P2PE_FAILURECODE", "P2PEFAILURECODE"));
                keyValuePairs_ConfigParams.TryAdd("ADSDKSPECVERSION", new Tuple<string, string>("ADSDKSPECVERSION", "ADSDKSPECVERSION"));
                keyValuePairs_ConfigParams.TryAdd("HOST1COMMUNICATIONMODE", new Tuple<string, string>("HOSTCOMMUNICATIONMODE", ""));
                keyValuePairs_ConfigParams.TryAdd("MASKCARDFORMAT", new Tuple<string, string>("HIDECARDBINRANGE", ""));
                keyValuePairs_ConfigParams.TryAdd("SDKPEDPORT", new Tuple<string, string>("BELTETRA_PORT", "CCTPORT"));
                keyValuePairs_ConfigParams.TryAdd("FORMAGENTFILENAME", new Tuple<string, string>("FORMAGENTFILENAME", "FORMAGENTFILENAME"));
                keyValuePairs_ConfigParams.TryAdd("POSMODE", new Tuple<string, string>("POS_MODE", "POSMODE"));
                keyValuePairs_ConfigParams.TryAdd("APSPFILENAME", new Tuple<string, string>("STEP5_APSP_FILE_NAME", "STEP5APSPFILENAME"));
                keyValuePairs_ConfigParams.TryAdd("DEBUGMODEFLAG", new Tuple<string, string>("LOG_DEBUG_MODE", "LOGDEBUGMODE"));
                keyValuePairs_ConfigParams.TryAdd("CORPORATEID", new Tuple<string, string>("CORPORATE_ID", "CORPORATEID"));
                keyValuePairs_ConfigParams.TryAdd("SLAVEPOSIP", new Tuple<string, string>("SLAVEIP", "SLAVEIP"));
                keyValuePairs_ConfigParams.TryAdd("SLAVEPOSPORT", new Tuple<string, string>("SLAVEPORT", "SLAVEPORT"));
                keyValuePairs_ConfigParams.TryAdd("MASTERPOSIP", new Tuple<string, string>("MASTERIP", "MASTERIP"));
                keyValuePairs_ConfigParams.TryAdd("MASTERPOSPORT", new Tuple<string, string>("MASTERPORT", "MASTERPORT"));
                keyValuePairs_ConfigParams.TryAdd("DUALBOSYNCTIMEOUT", new Tuple<string, string>("DUALBOSYNCTIMEOUT", "DUALBOSYNCTIMEOUT"));
                keyValuePairs_ConfigParams.TryAdd("MASTERSLAVEFLAG", new Tuple<string, string>("MASTERORSLAVE", "MASTERORSLAVE"));
                keyValuePairs_ConfigParams.TryAdd("MASTERSLAVESUPPORT", new Tuple<string, string>("ISDUALBACKOFFICE", "ISDUALBACKOFFICE"));
                keyValuePairs_ConfigParams.TryAdd("ISJSONFLAG", new Tuple<string, string>("ISJSON", "ISJSON"));
                keyValuePairs_ConfigParams.TryAdd("BYPASSCERT", new Tuple<string, string>("BYPASS_CERTIFICATE", "BYPASSCERT"));
                keyValuePairs_ConfigParams.TryAdd("SIGTXNAMOUNTLIMIT", new Tuple<string, string>("SIGTXNAMOUNTLIMIT", "SIGTXNAMOUNTLIMIT"));
                keyValuePairs_ConfigParams.TryAdd("POSDRIVENFWUPGRADE", new Tuple<string, string>("POSDRIVENFWUPGRADE", "POSDRIVENFWUPGRADE"));
                keyValuePairs_ConfigParams.TryAdd("AUTOINSTALLMODE", new Tuple<string, string>("AUTO_INSTALL_MODE", "AUTOINSTALLMODE"));
                keyValuePairs_ConfigParams.TryAdd("AUTOIPPOLLINGDIFF", new Tuple<string, string>("AUTO_IP_POLLING_DIFF", "AUTOIPPOLLINGDIFF"));
                keyValuePairs_ConfigParams.TryAdd("IPPOLLINGRETRYCOUNT", new Tuple<string, string>("IP_POLLING_RETRY_COUNT", "IPPOLLINGRETRYCOUNT"));
                keyValuePairs_ConfigParams.TryAdd("IPPOLLINGINTERVALINSEC", new Tuple<string, string>("IP_POLLING_INTERVAL_IN_SEC", "IPPOLLINGINTERVALINSEC"));
                keyValuePairs_ConfigParams.TryAdd("IPPINGTIMEOUTINMS", new Tuple<string, string>("IP_PING_TIMEOUT_IN_MS", "IPPINGTIMEOUTINMS"));
                keyValuePairs_ConfigParams.TryAdd("IPPINGGROUPCOUNT", new Tuple<string, string>("IP_PING_GROUP_COUNT", "IPPINGGROUPCOUNT"));
                keyValuePairs_ConfigParams.TryAdd("IPPINGRETRYCOUNT", new Tuple<string, string>("IP_PING_RETRY_COUNT", "IPPINGRETRYCOUNT"));
                keyValuePairs_ConfigParams.TryAdd("PROCESSORMODE", new Tuple<string, string>("PROCESSORMODE", "PROCESSORMODE"));
                keyValuePairs_ConfigParams.TryAdd("DEVICELANGUAGE", new Tuple<string, string>("DEVICELANGUAGE", "DEVICELANGUAGE"));
                keyValuePairs_ConfigParams.TryAdd("MACHINESERIALNUMBER", new Tuple<string, string>("MACHINESERIALNUMBER", "MACHINESERIALNUMBER"));
                keyValuePairs_ConfigParams.TryAdd("VSPENABLED", new Tuple<string, string>("VSPENABLED", "VSPENABLED"));
                keyValuePairs_ConfigParams.TryAdd("STOPVSPENABLED", new Tuple<string, string>("STOPVSPENABLED", "STOPVSPENABLED"));
                keyValuePairs_ConfigParams.TryAdd("BASE64ENCODE", new Tuple<string, string>("BASE64_ENCODE", "BASE64ENCODE"));
                keyValuePairs_ConfigParams.TryAdd("TIMEDELAYINPOSREQUEST", new Tuple<string, string>("TIMEDELAYINPOSREQUEST", "TIMEDELAYINPOSREQUEST"));
                keyValuePairs_ConfigParams.TryAdd("CHECKPORTSTATUSTIMEOUT", new Tuple<string, string>("CHECKPORTSTATUSTIMEOUT", "CHECKPORTSTATUSTIMEOUT"));
                keyValuePairs_ConfigParams.TryAdd("ADKAUTOINSTALLATIONTYPE", new Tuple<string, string>("ADKAUTOINSTALLATIONTYPE", "ADKAUTOINSTALLATIONTYPE"));
                keyValuePairs_ConfigParams.TryAdd("FILEPUSHTIMEOUT", new Tuple<string, string>("FILEPUSHTIMEOUT", "FILEPUSHTIMEOUT"));
                keyValuePairs_ConfigParams.TryAdd("SOCKET_CONN_CHECK_TIME", new Tuple<string, string>("SOCKET_CONN_CHECK_TIME", "SOCKET_CONN_CHECK_TIME"));
                // Logged only after all entries are added. An exception part way through skips
                // this line and logs the message instead, leaving the table partly filled.
                log.Info(GlobalVar.gThreadNo(1) + "[AESDK_CONFIG] Added Aliases of Config parameters");
            }
            catch (Exception e) { log.Info(GlobalVar.gThreadNo(1) + "Adding Aliases => " + e.Message); }
            #endregion
        }

       

        #region To Initial global variables
        /// <summary>
        /// Resets every property that has a built-in default. ADSDK_DLL_PATH is not set here. It is
        /// called only from the static constructor, so later calls to ReadValuesFromConfig do not
        /// reset keys that were removed from the file; those keep their last read value.
        /// </summary>
        private static void Initialize()
        {
            POS_MODE = 1;
            POSID = string.Empty;
            // The defaults for PORT_NO, MASTERPORT and SLAVEPORT are the same number, 15583.
            PORT_NO = 15583;
            CLIENT_PORT_NO = 9000;
            CLIENT_MODE = 0;
            UPGRADE_AESDK = false;
            UPLOAD_LOG = false;
            AUTO_RES_TIME = string.Empty;
            TRAINING_MODE = false;
            AES_ENABLED = false;
            SQLITE_DB = string.Empty;
            // Replaced only by key TIMEOUT. The alias table also lists ADSDKCCTTIMEOUT for this
            // property, with no appSettings key.
            TIME_OUT = 180;
            MERCHANT_ID = string.Empty;
            STORE_ID = string.Empty;
            TERMINAL_ID = string.Empty;
            ZIP_CODE = string.Empty;
            SERVICE_URL = string.Empty;
            SEC_SERVICE_URL = string.Empty;
            IS_REGISTERED = false;
            INITIAL_SERVICE_URL = string.Empty;
            CORPORATE_ID = 0;
            BAUD_RATE = 0;
            DATA_SIZE = 0;
            // These three defaults agree with the AUTHTIMEOUT derivation: 24 * 750 = 18000 for
            // PRIMARY_TIME_OUT and 24 * 250 = 6000 for SECONDARY_TIME_OUT.
            AUTH_TIME_OUT = 24;
            CONNECT_TIMEOUT_IN_PERCENT = 38;
            BELTETRA_PORT = 8030;
            CURRENCY_CODE = 0;
            AUTO_RESTART = 0;
            COMPORT = string.Empty;
            // If the BATCHUPLOADINGTIME key is present but empty, the result is string.Empty, not
            // this "23:00".
            BATCH_UPLOADING_TIME = "23:00";
            BATCH_UPLOADING_TIME_OUT = "60";
            LOG_DEBUG_MODE = false;
            PURGE_LOG_FILES = 0;
            LOG_UPLOAD_TIME = string.Empty;
            SEND_XVER_TIME_INTERVAL = 5;
            SKIP_ADE_CHECK = false;
            STEP1_FILE_NAME = string.Empty;
            STEP1_OS_NAME = string.Empty;
            STEP2_FILE_NAME = string.Empty;
            STEP2_OS_NAME = string.Empty;
            STEP3_FILE_NAME = string.Empty;
            STEP3_OS_NAME = string.Empty;
            CTLS_FIRM_WARE_FILE_NAME = string.Empty;
            CTLS_FIRM_WARE_VERSION = string.Empty;
            BELTETRA_MERCHANT_ID = string.Empty;
            BELTETRA_STORE_ID = string.Empty;
            BELTETRA_TERMINAL_ID = string.Empty;
            BELTETRA_SERIAL_NUMBER = string.Empty;
            BELTETRA_ZIP_CODE = string.Empty;
            // Kept as a string. ReadValuesFromConfig falls back to the same "16" for an empty
            // value.
            BELTETRA_DEVICE_CODE = "16";
            IS_BELTETRA_REGISTERED = false;
            ADE_AVAILABLE = false;
            SM_REQUEST_INTERVAL = 5;
            SM_PRIMARY_SERVICE_URL = string.Empty;
            SM_SECONDARY_SERVICE_URL = string.Empty;
            SMALLOW = false;
            SM_THRESHOLD = 75;
            TRANSACTION_DELAY_TIME = string.Empty;
            // Overwritten by an APIVERSION key (empty gives "1.36") and by POSMODE 26 or 27.
            API_VERSION = "1.27";
            SENDRECEIPTDATA = false;
            REGISTRATION_TIME_OUT = 55;//Introduced Timeout related to Registration as part of SDK2.6_Registration document
            P2PE_FLAG = string.Empty;
            P2PE_FAILURECODE = string.Empty;
            P2PE_FAILUREREASON = string.Empty;
            STEP5_APSP_FILE_NAME = string.Empty;
            AUTOINSTALL_WAIT_TIME = 0;
            AUTOINSTALL_RETRY_LIMIT = 0;
            CCTLOCKDURATION = 4;
            // SENDREGREQUESTVIACCT, INSTALLCTLSFIRMWARE, ISOLDSTDSDK, OFFLINEENABLED,
            // POSDRIVENFWUPGRADE and BASE64_ENCODE default to true. For the five read through
            // GetBool, a present key with an empty or unrecognised value turns them false.
            SENDREGREQUESTVIACCT = true;
            SDKREGMODE = 0;
            AUTO_INSTALL_MODE = 0;
            AUTO_IP_POLLING_DIFF = 1;
            IP_POLLING_RETRY_COUNT = 1;
            IP_POLLING_INTERVAL_IN_SEC = 10;
            IP_PING_TIMEOUT_IN_MS = 500;
            IP_PING_GROUP_COUNT = 20;
            IP_PING_RETRY_COUNT = 4;
            HOSTCOMMUNICATIONMODE = 1;
            HIDECARDBINRANGE = false;
            // The same "6.10" is used when the ADSDKSPECVERSION key is present with an empty
            // value.
            ADSDKSPECVERSION = "6.10";
            INSTALLCTLSFIRMWARE = true;
            ISOLDSTDSDK = true;
            PRIMARY_TIME_OUT = 18000;
            SECONDARY_TIME_OUT = 6000;
            strE355CommandKey = "E355_COMMAND_KEY_PLACEHOLDER_32B";
            OFFLINEENABLED = true;
            // Both offline limits are strings, with "50" also used for empty values read from the
            // file.
            OFFTXNCOUNTLIMIT = "50";
            OFFTXNAMOUNTLIMIT = "50";
            ISDUALBACKOFFICE = false;
            MASTERORSLAVE = 0;
            DUALBOSYNCTIMEOUT = 30;
            // A present but empty MASTERIP or SLAVEIP key replaces these with string.Empty.
            MASTERIP = "0.0.0.0";
            MASTERPORT = 15583;
            SLAVEIP = "0.0.0.0";
            SLAVEPORT = 15583;
            BELTETRA_APPLICATION = "0.00";
            ISJSON = false;
            BYPASS_CERTIFICATE = false;
            FORMAGENTFILENAME = string.Empty;
            SIGTXNAMOUNTLIMIT = 25;
            POSDRIVENFWUPGRADE = true;
            PROCESSORMODE = 3;
            DEVICELANGUAGE = "00";
            MACHINESERIALNUMBER = "";
            VSPENABLED = 0;
            STOPVSPENABLED = 0;
            // BASE64_ENCODE has no case in ReadValuesFromConfig, though the alias table lists it.
            BASE64_ENCODE = true;
            TIMEDELAYINPOSREQUEST = 0;
            CHECKPORTSTATUSTIMEOUT = 500;
            ADKAUTOINSTALLATIONTYPE = 0;
            FILEPUSHTIMEOUT = 45;
            SOCKET_CONN_CHECK_TIME = 3;
        }
        #endregion

        /// <summary>
        /// Reads the given XML config into the static properties. Steps run in this order: comma
        /// cleanup, existence check, load, HIDECARDBINRANGE insertion, log level, then the key
        /// switch. It is public and also called after edits by UpdateConfigValues, so it can run
        /// many times; each run overwrites only the keys present in the file.
        /// </summary>
        public static void ReadValuesFromConfig(string strConfigFilePath)
        {
            #region Check For Config Error
            // Runs before the load, so a value such as "15583,15584" is already cut to "15583" in
            // the file by the time the switch parses it. It does its own load and catches its own
            // errors, so a missing file is caught there and then again by the check below.
            CheckForConfigErrors(strConfigFilePath);
            #endregion

            #region Variables to Read values
            XmlDocument xmlDoc = new XmlDocument();
            // Returns with the properties unchanged: defaults on the first run, the last read
            // values on later runs.
            if (!File.Exists(strConfigFilePath))
            {
                LoggerManager.Logger.Write_Error_Log("Config file not present.", 1, log);
                return;
            }
            // The stream is kept open during parsing and closed at the end of the method, or when
            // the load fails. Early returns before that point go past the close.
            FileStream tmpFileStrm = new FileStream(strConfigFilePath, FileMode.Open, FileAccess.Read);
            try
            {
                // A parse failure closes the stream and returns, so no property changes.
                xmlDoc.Load(tmpFileStrm);
            }
            catch (Exception ex)
            {
                tmpFileStrm.Close();
                LoggerManager.Logger.Write_Fatal_Log("Exception in loading config file : " + ex.Message, 1, log);
                return;
            }
            #endregion

            #region Insert HideCardBinRange Node if not present in TelbedorEnterpriseSDK.exe.config
            try
            {
                // The search is case-sensitive on the serialized text and needs the key in double
                // quotes. A key written in another case, such as HideCardBinRange, is not found,
                // so an uppercase entry with "1" is appended. Since the switch uppercases keys,
                // both are read and the appended one, being later, wins.
                if (xmlDoc.InnerXml.Contains("\"HIDECARDBINRANGE\"") == false)
                {
                    // The read stream is closed first so that InsertXmlNode can save to the same
                    // path. The file is then reopened and reloaded so xmlDoc includes the new
                    // entry. If InsertXmlNode fails, it logs the error, and the reload just reads
                    // the unchanged file.
                    tmpFileStrm.Close();
                    InsertXmlNode(strConfigFilePath, "HIDECARDBINRANGE", "1");
                    tmpFileStrm = new FileStream(strConfigFilePath, FileMode.Open, FileAccess.Read);
                    xmlDoc.Load(tmpFileStrm);
                }

            }
            catch (Exception ex)
            {
                // Reading continues with whatever xmlDoc holds after the failure.
                LoggerManager.Logger.Write_Fatal_Log("Exception in Inserting HIDECARDBINRANGE parameter : " + ex.Message, 1, log);
            }
            #endregion

            #region Set AESDK Config param
            try
            {
                if (xmlDoc.ChildNodes.Count == 0)
                {
                    LoggerManager.Logger.Write_Fatal_Log("No nodes found in config file, continue with default settings.", 1, log);
                    return;
                }

                // A case-sensitive text match that needs the key attribute directly followed by
                // value="1". A value such as "Y" or "true" sets LOG_DEBUG_MODE true through
                // GetBool in the switch, but still takes the else branch here, leaving the root
                // level at Info.
                if (xmlDoc.InnerXml.Contains("\"LOGDEBUGMODE\" value=\"1\""))
                {
                    LoggerManager.Logger.Write_Info_Log("LOG DEBUG MODE : ON", 1, log);
                    ((Hierarchy)log4net.LogManager.GetRepository()).Root.Level = Level.Debug;
                    ((Hierarchy)log4net.LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("LOG DEBUG MODE : OFF", 1, log);
                    ((Hierarchy)log4net.LogManager.GetRepository()).Root.Level = Level.Info;
                    ((Hierarchy)log4net.LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }

                // Only direct children of the root element are searched, and all of them, so
                // several appSettings sections are each read. Within them, entries run in document
                // order, and a key repeated later overwrites the earlier value.
                foreach (XmlNode tmpXMLNode in xmlDoc.DocumentElement.ChildNodes)
                {
                    if (tmpXMLNode.Name.Trim().ToUpper() == "APPSETTINGS")
                    {
                        foreach (XmlNode nestedNode in tmpXMLNode)
                        {
                            // Only add elements are read. Comments, text and other element names
                            // such as remove or clear are passed over.
                            if (nestedNode.Name.Trim().ToUpper() == "ADD")
                            {
                                // Keys are trimmed and uppercased, so "posMode" and "POSMODE"
                                // select the same case. An add element without a key or value
                                // attribute throws a NullReferenceException. The catch below ends
                                // the loop, leaving later keys unread.
                                switch (Convert.ToString(nestedNode.Attributes["key"].Value).Trim().ToUpper())
                                {
                                    case "LOGDEBUGMODE":
                                        // GetBool returns false for anything other than its listed
                                        // true words, so "yes" and "1" give true, while "on" gives
                                        // false.
                                        LOG_DEBUG_MODE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("LOG_DEBUG_MODE", Convert.ToString(LOG_DEBUG_MODE));
                                        break;
                                    case "POSID":
                                        // This empty-or-trimmed pattern, repeated for the string
                                        // keys, always ends with the trimmed value, since an empty
                                        // trimmed value is string.Empty either way.
                                        POSID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("POSID", Convert.ToString(POSID));

                                        break;
                                    case "SQLITEDB":
                                        SQLITE_DB = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("SQLITE_DB", SQLITE_DB);
                                        break;
                                    case "SERVICEURL":
                                        SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("SERVICE_URL", SERVICE_URL);
                                        break;
                                    case "SECSERVICEURL":
                                        SEC_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("SEC_SERVICE_URL", SEC_SERVICE_URL);
                                        break;
                                    case "INITIALSERVICEURL":
                                        INITIAL_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("INITIAL_SERVICE_URL", INITIAL_SERVICE_URL);
                                        break;
                                    case "STEP1FILENAME":
                                        STEP1_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP1_FILE_NAME", STEP1_FILE_NAME);
                                        break;
                                    case "STEP1OSNAME":
                                        STEP1_OS_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP1_OS_NAME", STEP1_OS_NAME);
                                        break;
                                    case "STEP2FILENAME":
                                        STEP2_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP2_FILE_NAME", STEP2_FILE_NAME);
                                        break;
                                    case "STEP2OSNAME":
                                        STEP2_OS_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP2_OS_NAME", STEP2_OS_NAME);
                                        break;
                                    case "STEP3FILENAME":
                                        STEP3_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP3_FILE_NAME", STEP3_FILE_NAME);
                                        break;
                                    case "STEP3OSNAME":
                                        STEP3_OS_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP3_OS_NAME", STEP3_OS_NAME);
                                        break;
                                    case "CTLSFIRMWAREFILENAME":
                                        CTLS_FIRM_WARE_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("CTLS_FIRM_WARE_FILE_NAME", CTLS_FIRM_WARE_FILE_NAME);
                                        break;
                                    case "CTLSFIRMWAREVERSION":
                                        CTLS_FIRM_WARE_VERSION = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("CTLS_FIRM_WARE_VERSION", CTLS_FIRM_WARE_VERSION);
                                        break;
                                    case "SMPRIMARYSERVICEURL":
                                        SM_PRIMARY_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("SM_PRIMARY_SERVICE_URL", SM_PRIMARY_SERVICE_URL);
                                        break;
                                    case "SMSECONDARYSERVICEURL":
                                        SM_SECONDARY_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("SM_SECONDARY_SERVICE_URL", SM_SECONDARY_SERVICE_URL);
                                        break;
                                    case "COMPORT":
                                        COMPORT = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("COMPORT", COMPORT);
                                        break;
                                    case "ZIPCODE":
                                        ZIP_CODE = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("ZIP_CODE", ZIP_CODE);
                                        break;
                                    case "AUTORESTIME":
                                        AUTO_RES_TIME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("AUTO_RES_TIME", AUTO_RES_TIME);
                                        break;
                                    case "LOGUPLOADTIME":
                                        LOG_UPLOAD_TIME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("LOG_UPLOAD_TIME", LOG_UPLOAD_TIME);
                                        break;
                                    case "TRANSACTIONDELAYTIME":
                                        TRANSACTION_DELAY_TIME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("TRANSACTION_DELAY_TIME", TRANSACTION_DELAY_TIME);
                                        break;
                                    case "CCTDEVICECODE":
                                        // Unlike the plain string keys, an empty value here gives
                                        // a fixed fallback ("16") rather than string.Empty.
                                        BELTETRA_DEVICE_CODE = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "16" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("CCTDEVICECODE", BELTETRA_DEVICE_CODE);
                                        break;
                                    case "APIVERSION":
                                        // An empty APIVERSION value gives "1.36", which differs
                                        // from the "1.27" set in Initialize.
                                        API_VERSION = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "1.36" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("APIVERSION", API_VERSION);
                                        break;
                                    case "P2PEFLAG":
                                        // An empty value becomes "00". The failure reason below
                                        // depends only on the exact trimmed text "01", so "1" or
                                        // "001" gives the not-supported reason.
                                        P2PE_FLAG = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "00" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("P2PEFLAG", P2PE_FLAG);
                                        if (P2PE_FLAG == "01") P2PE_FAILUREREASON = "P2PE SUPPORT"; else P2PE_FAILUREREASON = "P2PE NOT SUPPORTED";
                                        WriteLog("P2PE_FAILUREREASON", P2PE_FAILUREREASON);
                                        break;
                                    case "P2PE_FAILURECODE":
                                        // The case label has an underscore, P2PE_FAILURECODE,
                                        // while the alias table's Item2 for this property is
                                        // P2PEFAILURECODE.
                                        P2PE_FAILURECODE = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "18" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("P2PE_FAILURECODE", P2PE_FAILURECODE);
                                        break;
                                    case "ADSDKSPECVERSION":
                                        ADSDKSPECVERSION = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "6.10" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("ADSDKSPECVERSION", ADSDKSPECVERSION);
                                        break;
                                    case "OFFTXNCOUNTLIMIT":
                                        OFFTXNCOUNTLIMIT = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "50" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("OFFTXNCOUNTLIMIT", OFFTXNCOUNTLIMIT);
                                        break;
                                    case "OFFTXNAMOUNTLIMIT":
                                        OFFTXNAMOUNTLIMIT = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? "50" : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("OFFTXNAMOUNTLIMIT", OFFTXNAMOUNTLIMIT);
                                        break;
                                    case "SLAVEIP":
                                        SLAVEIP = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("SLAVEIP", SLAVEIP);
                                        break;
                                    case "MASTERIP":
                                        MASTERIP = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("MASTERIP", MASTERIP);
                                        break;
                                    case "FORMAGENTFILENAME":
                                        FORMAGENTFILENAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("FORMAGENTFILENAME", FORMAGENTFILENAME);
                                        break;
                                    case "CCTVERSION":
                                        BELTETRA_APPLICATION = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("CCTVERSION", BELTETRA_APPLICATION);
                                        break;
                                    case "DEVICELANGUAGE":
                                        DEVICELANGUAGE = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("DEVICELANGUAGE", DEVICELANGUAGE);
                                        break;
                                    case "MACHINESERIALNUMBER":
                                        MACHINESERIALNUMBER = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value.Trim());
                                        WriteLog("MACHINESERIALNUMBER", MACHINESERIALNUMBER);
                                        break;
                                    case "ISOLDSTDSDK":
                                        // Logged under the name IS_OLD_STD_SDK, which differs from
                                        // both the key and the property name.
                                        ISOLDSTDSDK = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("IS_OLD_STD_SDK", Convert.ToString(ISOLDSTDSDK));
                                        break;
                                    case "TRAININGMODE":
                                        TRAINING_MODE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("TRAINING_MODE", Convert.ToString(TRAINING_MODE));
                                        break;
                                    case "AESENABLED":
                                        AES_ENABLED = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("AES_ENABLED", Convert.ToString(AES_ENABLED));
                                        break;
                                    case "ISREGISTERED":
                                        IS_REGISTERED = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("IS_REGISTERED", Convert.ToString(IS_REGISTERED));
                                        break;
                                    case "ISCCTREGISTERED":
                                        IS_BELTETRA_REGISTERED = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("IS_BELTETRA_REGISTERED", Convert.ToString(IS_BELTETRA_REGISTERED));
                                        break;
                                    case "ADEAVAILABLE":
                                        ADE_AVAILABLE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("ADE_AVAILABLE", Convert.ToString(ADE_AVAILABLE));
                                        break;
                                    case "SMALLOW":
                                        SMALLOW = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("SMALLOW", Convert.ToString(SMALLOW));
                                        break;
                                    case "UPGRADEAESDK":
                                        UPGRADE_AESDK = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("UPGRADE_AESDK", Convert.ToString(UPGRADE_AESDK));
                                        break;
                                    case "UPLOADLOG":
                                        UPLOAD_LOG = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("UPLOAD_LOG", Convert.ToString(UPLOAD_LOG));
                                        break;
                                    case "SKIPADECHECK":
                                        SKIP_ADE_CHECK = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("SKIP_ADE_CHECK", Convert.ToString(SKIP_ADE_CHECK));
                                        break;
                                    case "SENDRECEIPTDATA":
                                        SENDRECEIPTDATA = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("SENDRECEIPTDATA", Convert.ToString(SENDRECEIPTDATA));
                                        break;
                                    case "HIDECARDBINRANGE":
                                        HIDECARDBINRANGE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("HIDECARDBINRANGE", Convert.ToString(HIDECARDBINRANGE));
                                        break;
                                    case "INSTALLCTLSFIRMWARE":
                                        INSTALLCTLSFIRMWARE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("INSTALLCTLSFIRMWARE", Convert.ToString(INSTALLCTLSFIRMWARE));
                                        break;
                                    case "OFFLINEENABLED":
                                        OFFLINEENABLED = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("OFFLINEENABLED", Convert.ToString(OFFLINEENABLED));
                                        break;
                                    case "ISDUALBACKOFFICE":
                                        ISDUALBACKOFFICE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("ISDUALBACKOFFICE", Convert.ToString(ISDUALBACKOFFICE));
                                        break;
                                    case "ISJSON":
                                        ISJSON = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("ISJSON", Convert.ToString(ISJSON));
                                        break;
                                    case "BYPASSCERT":
                                        BYPASS_CERTIFICATE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("BYPASSCERT", Convert.ToString(BYPASS_CERTIFICATE));
                                        break;
                                    case "POSDRIVENFWUPGRADE":
                                        POSDRIVENFWUPGRADE = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("POSDRIVENFWUPGRADE", Convert.ToString(POSDRIVENFWUPGRADE));
                                        break;
                                    case "POSMODE":
                                        // GetIntValReg accepts digits only: "27" gives 27, while
                                        // "-1", "2a" or an empty value give 0, and overflowing
                                        // numbers give 0 as well.
                                        POS_MODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("POS_MODE", Convert.ToString(POS_MODE));
                                        // Only modes 26 and 27 change API_VERSION. With POSMODE 27
                                        // before APIVERSION "1.40" in the file, the result is
                                        // "1.40"; with the order reversed, it is "1.28".
                                        if (POS_MODE == 26)
                                        {
                                            API_VERSION = "1.27";
                                        }
                                        else if (POS_MODE == 27)
                                        {
                                            API_VERSION = "1.28";
                                        }
                                        break;
                                    case "PORTNO":
                                        // PORTNO, CLIENTPORTNO, CCTPORT, SLAVEPORT and MASTERPORT
                                        // all give 0 for a value that is not all digits, rather
                                        // than keeping their defaults.
                                        PORT_NO = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("PORT_NO", Convert.ToString(PORT_NO));
                                        break;
                                    case "CLIENTPORTNO":
                                        CLIENT_PORT_NO = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CLIENT_PORT_NO", Convert.ToString(CLIENT_PORT_NO));
                                        break;
                                    case "CLIENTMODE":
                                        CLIENT_MODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CLIENT_MODE", Convert.ToString(CLIENT_MODE));
                                        break;
                                    case "SMTHRESHOLD":
                                        SM_THRESHOLD = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SM_THRESHOLD", Convert.ToString(SM_THRESHOLD));
                                        break;
                                    case "STOREID":
                                        STORE_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STORE_ID", Convert.ToString(STORE_ID));
                                        break;
                                    case "CORPORATEID":
                                        CORPORATE_ID = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CORPORATE_ID", Convert.ToString(CORPORATE_ID));
                                        break;
                                    case "DATASIZE":
                                        DATA_SIZE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("DATA_SIZE", Convert.ToString(DATA_SIZE));
                                        break;
                                    case "AUTHTIMEOUT":
                                        // A bad value gives 0 here and makes both derived timeouts
                                        // below 0 as well.
                                        AUTH_TIME_OUT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTH_TIME_OUT", Convert.ToString(AUTH_TIME_OUT));

                                        // Example: AUTHTIMEOUT 30 gives PRIMARY_TIME_OUT 22500 and
                                        // SECONDARY_TIME_OUT 7500, which add up to 30 * 1000.
                                        // Values above 2863311 overflow the multiplication by 750
                                        // in the default unchecked context.
                                        PRIMARY_TIME_OUT = AUTH_TIME_OUT * 750;
                                        WriteLog("PRIMARY_AUTH_TIME_OUT", Convert.ToString(PRIMARY_TIME_OUT));
                                        SECONDARY_TIME_OUT = AUTH_TIME_OUT * 250;
                                        WriteLog("SECONDARY_AUTH_TIME_OUT", Convert.ToString(SECONDARY_TIME_OUT));

                                        break;
                                    case "CONNECTTIMEOUTINPER":
                                        // The key name CONNECTTIMEOUTINPER is shorter than the
                                        // property name.
                                        CONNECT_TIMEOUT_IN_PERCENT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CONNECT_TIMEOUT_IN_PERCENT", Convert.ToString(CONNECT_TIMEOUT_IN_PERCENT));
                                        break;
                                    case "CCTPORT":
                                        BELTETRA_PORT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("BELTETRA_PORT", Convert.ToString(BELTETRA_PORT));
                                        break;
                                    case "CURRENCYCODE":
                                        CURRENCY_CODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CURRENCY_CODE", Convert.ToString(CURRENCY_CODE));
                                        break;
                                    case "AUTORESTART":
                                        AUTO_RESTART = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTO_RESTART", Convert.ToString(AUTO_RESTART));
                                        break;
                                    case "TIMEOUT":
                                        TIME_OUT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("TIME_OUT", Convert.ToString(TIME_OUT));
                                        break;
                                    case "BATCHUPLOADINGTIME":
                                        // An empty value gives string.Empty here, replacing the
                                        // "23:00" default, unlike the fallback keys above.
                                        BATCH_UPLOADING_TIME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BATCH_UPLOADING_TIME", Convert.ToString(BATCH_UPLOADING_TIME));
                                        break;
                                    case "BATCHUPLOADINGTIMEOUT":
                                        BATCH_UPLOADING_TIME_OUT = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BATCH_UPLOADING_TIME_OUT", Convert.ToString(BATCH_UPLOADING_TIME_OUT));
                                        break;
                                    case "PURGELOGFILES":
                                        PURGE_LOG_FILES = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("PURGE_LOG_FILES", Convert.ToString(PURGE_LOG_FILES));
                                        break;
                                    case "SENDXVERTIMEINTERVAL":
                                        SEND_XVER_TIME_INTERVAL = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SEND_XVER_TIME_INTERVAL", Convert.ToString(SEND_XVER_TIME_INTERVAL));
                                        break;
                                    case "CCTMERCHANTID":
                                        BELTETRA_MERCHANT_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BELTETRA_MERCHANT_ID", Convert.ToString(BELTETRA_MERCHANT_ID));
                                        break;
                                    case "CCTSTOREID":
                                        BELTETRA_STORE_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BELTETRA_STORE_ID", Convert.ToString(BELTETRA_STORE_ID));
                                        break;
                                    case "CCTSERIALNUMBER":
                                        BELTETRA_SERIAL_NUMBER = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BELTETRA_SERIAL_NUMBER", Convert.ToString(BELTETRA_SERIAL_NUMBER));
                                        break;
                                    case "CCTZIPCODE":
                                        BELTETRA_ZIP_CODE = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BELTETRA_ZIP_CODE", Convert.ToString(BELTETRA_ZIP_CODE));
                                        break;
                                    case "SMREQUESTINTERVAL":
                                        SM_REQUEST_INTERVAL = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SM_REQUEST_INTERVAL", Convert.ToString(SM_REQUEST_INTERVAL));
                                        break;
                                    case "CCTTERMINALID":
                                        BELTETRA_TERMINAL_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("BELTETRA_TERMINAL_ID", Convert.ToString(BELTETRA_TERMINAL_ID));
                                        break;
                                    case "HOSTCOMMUNICATIONMODE":
                                        HOSTCOMMUNICATIONMODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("HOSTCOMMUNICATIONMODE", Convert.ToString(HOSTCOMMUNICATIONMODE));
                                        break;
                                    case "MASTERORSLAVE":
                                        MASTERORSLAVE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("MASTERORSLAVE", Convert.ToString(MASTERORSLAVE));
                                        break;
                                    case "SLAVEPORT":
                                        SLAVEPORT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SLAVEPORT", Convert.ToString(SLAVEPORT));
                                        break;
                                    case "MASTERPORT":
                                        MASTERPORT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("MASTERPORT", Convert.ToString(MASTERPORT));
                                        break;
                                    case "DUALBOSYNCTIMEOUT":
                                        DUALBOSYNCTIMEOUT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("DUALBOSYNCTIMEOUT", Convert.ToString(DUALBOSYNCTIMEOUT));
                                        break;
                                    case "SDKREGMODE":
                                        SDKREGMODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SDKREGMODE", Convert.ToString(SDKREGMODE));
                                        break;
                                    case "SIGTXNAMOUNTLIMIT":
                                        SIGTXNAMOUNTLIMIT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SIGTXNAMOUNTLIMIT", Convert.ToString(SIGTXNAMOUNTLIMIT));
                                        break;
                                    case "AUTOINSTALLMODE":
                                        AUTO_INSTALL_MODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTOINSTALLMODE", Convert.ToString(AUTO_INSTALL_MODE));
                                        break;
                                    case "AUTOIPPOLLINGDIFF":
                                        AUTO_IP_POLLING_DIFF = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTOIPPOLLINGDIFF", Convert.ToString(AUTO_IP_POLLING_DIFF));
                                        break;
                                    case "IPPOLLINGRETRYCOUNT":
                                        IP_POLLING_RETRY_COUNT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("IPPOLLINGRETRYCOUNT", Convert.ToString(IP_POLLING_RETRY_COUNT));
                                        break;
                                    case "IPPOLLINGINTERVALINSEC":
                                        IP_POLLING_INTERVAL_IN_SEC = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("IPPOLLINGINTERVALINSEC", Convert.ToString(IP_POLLING_INTERVAL_IN_SEC));
                                        break;
                                    case "IPPINGTIMEOUTINMS":
                                        IP_PING_TIMEOUT_IN_MS = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("IPPINGTIMEOUTINMS", Convert.ToString(IP_PING_TIMEOUT_IN_MS));
                                        break;
                                    case "IPPINGGROUPCOUNT":
                                        IP_PING_GROUP_COUNT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("IPPINGGROUPCOUNT", Convert.ToString(IP_PING_GROUP_COUNT));
                                        break;
                                    case "IPPINGRETRYCOUNT":
                                        IP_PING_RETRY_COUNT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("IPPINGRETRYCOUNT", Convert.ToString(IP_PING_RETRY_COUNT));
                                        break;
                                    case "PROCESSORMODE":
                                        PROCESSORMODE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("PROCESSORMODE", Convert.ToString(PROCESSORMODE));
                                        break;
                                    case "VSPENABLED":
                                        VSPENABLED = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("VSPENABLED", Convert.ToString(VSPENABLED));
                                        break;
                                    case "STOPVSPENABLED":
                                        STOPVSPENABLED = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("STOPVSPENABLED", Convert.ToString(STOPVSPENABLED));
                                        break;
                                    case "TIMEDELAYINPOSREQUEST":
                                        TIMEDELAYINPOSREQUEST = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("TIMEDELAYINPOSREQUEST", Convert.ToString(TIMEDELAYINPOSREQUEST));
                                        break;
                                    case "CHECKPORTSTATUSTIMEOUT":
                                        CHECKPORTSTATUSTIMEOUT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("CHECKPORTSTATUSTIMEOUT", Convert.ToString(CHECKPORTSTATUSTIMEOUT));
                                        break;
                                    case "ADKAUTOINSTALLATIONTYPE":
                                        ADKAUTOINSTALLATIONTYPE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("ADKAUTOINSTALLATIONTYPE", Convert.ToString(ADKAUTOINSTALLATIONTYPE));
                                        break;
                                    case "FILEPUSHTIMEOUT":
                                        FILEPUSHTIMEOUT = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("FILEPUSHTIMEOUT", Convert.ToString(FILEPUSHTIMEOUT));
                                        break;
                                    case "SOCKET_CONN_CHECK_TIME":
                                        SOCKET_CONN_CHECK_TIME = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("SOCKET_CONN_CHECK_TIME", Convert.ToString(SOCKET_CONN_CHECK_TIME));
                                        break;
                                    case "MERCHANTID":
                                        MERCHANT_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("MERCHANT_ID", Convert.ToString(MERCHANT_ID));
                                        break;
                                    case "TERMINALID":
                                        TERMINAL_ID = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("TERMINAL_ID", Convert.ToString(TERMINAL_ID));
                                        break;
                                    case "BAUDRATE":
                                        BAUD_RATE = GetIntValReg(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("BAUD_RATE", Convert.ToString(BAUD_RATE));
                                        break;
                                    case "STEP5APSPFILENAME":
                                        STEP5_APSP_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(nestedNode.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(nestedNode.Attributes["value"].Value).Trim();
                                        WriteLog("STEP5_APSP_FILE_NAME", STEP5_APSP_FILE_NAME);
                                        break;
                                    case "AUTOINSTALLWAITTIME":
                                        // This key is converted with GetInt, unlike the GetIntValReg
                                        // keys. A non-numeric or empty value gives 0, and reading
                                        // continues with the next key.
                                        AUTOINSTALL_WAIT_TIME = GetInt(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTOINSTALLWAITTIME", Convert.ToString(AUTOINSTALL_WAIT_TIME));
                                        break;
                                    case "AUTOINSTALLRETRYLIMIT":
                                        // Also read with GetInt, so "-3" gives -3, whereas
                                        // GetIntValReg would give 0.
                                        AUTOINSTALL_RETRY_LIMIT = GetInt(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()));
                                        WriteLog("AUTOINSTALLRETRYLIMIT", Convert.ToString(AUTOINSTALL_RETRY_LIMIT));
                                        break;
                                    case "CCTLOCKDURATION":
                                        // A bad CCTLOCKDURATION keeps the current value.
                                        int lockDuration;
                                        // Example: "x" keeps the previous CCTLOCKDURATION, which
                                        // is 4 on the first read. "-2" is accepted as -2.
                                        if (int.TryParse(Convert.ToString(nestedNode.Attributes["value"].Value.Trim()), out lockDuration))
                                            CCTLOCKDURATION = lockDuration;
                                        WriteLog("CCTLOCKDURATION", Convert.ToString(CCTLOCKDURATION));
                                        break;
                                    case "SENDREGREQUESTVIACCT":
                                        SENDREGREQUESTVIACCT = GetBool(Convert.ToString(nestedNode.Attributes["value"].Value).Trim());
                                        WriteLog("SENDREGREQUESTVIACCT", Convert.ToString(SENDREGREQUESTVIACCT));
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the whole switch loop. Keys applied before it keep their new
                // values, and the rest stay as they were. Execution then reaches the close below.
                LoggerManager.Logger.Write_Fatal_Log("Exception in ReadValuesFromConfig : " + e.Message, 1, log);
            }
            #endregion
            // Closes the stream that is current at this point. After a HIDECARDBINRANGE insertion,
            // that is the reopened one.
            tmpFileStrm.Close();
        }

        /// <summary>
        /// This method is used to add/update values into config file "TelbedorEnterpriseSDK.exe.config" AppSettings Section
        /// Hierarchy: appSettings=>Add=>
        /// </summary>
        /// <param name="key">Unique Config Key whose value to be updated</param>
        /// <param name="value">Value of the key name which needs to be updated</param>
        public static void AddUpdateAppSettings(string key, string value)
        {
            // Updates the value attribute of existing appSettings entries whose key equals the
            // argument exactly, case-sensitive. A missing key adds nothing, but the file is still
            // saved.
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "In AddUpdateAppSettings");
                // When ADSDK_DLL_PATH is set, the static path is overwritten with a ".config" file
                // in that directory, a different name from the ".exe.config" read at startup. The
                // change persists for later calls. When ADSDK_DLL_PATH is not set, the path from
                // the static constructor is used.
                if (!string.IsNullOrEmpty(ADSDK_DLL_PATH)) strConfigFilePath = ADSDK_DLL_PATH + "\\TelbedorEnterpriseSDK.config";
                log.Info(GlobalVar.gThreadNo(1) + "In AddUpdateAppSettings path: " + strConfigFilePath);
                XmlDocument configXmlDoc = new XmlDocument();
                // Any load or lookup failure, including a missing appSettings section, goes to the
                // general catch below before the save, leaving the file unchanged.
                configXmlDoc.Load(strConfigFilePath);

                string xmlPath = @"//configuration/appSettings";
                XmlNode parentNode = configXmlDoc.SelectSingleNode(xmlPath);
                // Every matching entry is updated, not just the first, unlike UpdateConfigValues,
                // which stops at the first match.
                foreach (XmlNode tmpNode in parentNode.ChildNodes)
                {
                    if (tmpNode.Attributes != null && tmpNode.Attributes["key"] != null && tmpNode.Attributes["key"].Value == key)
                    {
                        tmpNode.Attributes["value"].Value = value;
                    }
                }
                // Saves the whole document, so other entries are written back as loaded.
                configXmlDoc.Save(strConfigFilePath);
                // Only these two keys update their properties in memory. Any other key changes
                // only the file, and its property keeps the old value until ReadValuesFromConfig
                // runs again.
                switch (key.ToUpper())
                {
                    case "LOGUPLOADTIME":
                        LOG_UPLOAD_TIME = value;
                        break;
                    case "AUTORESTIME":
                        AUTO_RES_TIME = value;
                        break;
                }
            }
            catch (System.Configuration.ConfigurationErrorsException circExp)
            {
                // Errors are logged and not rethrown, so callers cannot tell whether the file
                // changed.
                log.Error(GlobalVar.gThreadNo(1) + "AddUpdateAppSettings Exception:" + circExp.Message.ToString());
            }
            catch (Exception Exp)
            {
                log.Error(GlobalVar.gThreadNo(1) + "AddUpdateAppSettings Exception:" + Exp.Message.ToString());
            }
        }

        /// <summary>
        /// Writes each Hashtable entry into the first appSettings entry with the same key in the
        /// base directory's .exe.config, then re-reads all properties from that file. An empty
        /// table returns at once, doing nothing.
        /// </summary>
        public static void UpdateConfigValues(Hashtable htSetConfigValues)
        {
            try
            {
                if(htSetConfigValues.Count > 0)
                {
                    // OpenExeConfiguration takes the executable path, and config.FilePath is that
                    // path plus ".config". The file edited is therefore the same .exe.config the
                    // static constructor reads.
                    string configFile = AppDomain.CurrentDomain.BaseDirectory + "\\TelbedorEnterpriseSDK.exe";
                    System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(configFile);
                    XmlDocument configXmlDoc = new XmlDocument();
                    configXmlDoc.Load(config.FilePath);
                    string xmlPath = @"//configuration/appSettings";
                    XmlNode parentNode = configXmlDoc.SelectSingleNode(xmlPath);

                    foreach(DictionaryEntry dictentry in htSetConfigValues)
                    {
                        // Keys are compared as strings, case-sensitive. An entry whose key is not
                        // in the file is skipped, and nothing is added or logged for it.
                        foreach (XmlNode tmpNode in parentNode.ChildNodes)
                        {
                            if (tmpNode.Attributes != null && tmpNode.Attributes["key"] != null && tmpNode.Attributes["key"].Value == Convert.ToString(dictentry.Key))
                            {
                                tmpNode.Attributes["value"].Value = Convert.ToString(dictentry.Value);
                                log.Info(GlobalVar.gThreadNo(1) + "[Config Update] :=> Key = " + tmpNode.Attributes["key"].Value + " Updated to Value = " + tmpNode.Attributes["value"].Value);
                                // Stops at the first match, so only the first of duplicated keys
                                // changes. The entry that ReadValuesFromConfig applies is the last
                                // one, so with duplicates the re-read value may come from an
                                // unchanged entry.
                                break;
                            }
                        }
                    }
                    // All entries are applied in memory first, then saved once.
                    configXmlDoc.Save(config.FilePath);

                    // Re-read connfig values into Local variables 
                    string strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\TelbedorEnterpriseSDK.exe.config";
                    // Re-reading runs CheckForConfigErrors again, so a written value containing a
                    // comma, such as "23:00,5", is cut to "23:00" in the file and in the property.
                    // Keys absent from the file keep their previous values, not defaults.
                    AESDK_CONFIG.ReadValuesFromConfig(strConfigFilePath);
                    log.Info(GlobalVar.gThreadNo(1) + "[Config Update] :=> Done");
                }
            }
            catch(Exception exp)
            {
                // Errors are logged only. A failure after the save leaves the file changed while
                // the properties are stale.
                log.Error(GlobalVar.gThreadNo(1) + "[UpdateConfigValues] Exception :" + exp.Message);
            }
        }

        /// <summary>
        /// Same flow as the overload above, but on a caller-given file. The re-read then fills the
        /// static properties from that file, replacing values from the startup file for every key
        /// it contains.
        /// </summary>
        public static void UpdateConfigValues(Hashtable htSetConfigValues, string filepath)
        {
            try
            {
                if (htSetConfigValues.Count > 0)
                {
                    XmlDocument configXmlDoc = new XmlDocument();
                    // A missing appSettings section makes parentNode null, and the loop throws
                    // into the catch before anything is saved.
                    configXmlDoc.Load(filepath);
                    string xmlPath = @"//configuration/appSettings";
                    XmlNode parentNode = configXmlDoc.SelectSingleNode(xmlPath);

                    foreach (DictionaryEntry dictentry in htSetConfigValues)
                    {
                        foreach (XmlNode tmpNode in parentNode.ChildNodes)
                        {
                            if (tmpNode.Attributes != null && tmpNode.Attributes["key"] != null && tmpNode.Attributes["key"].Value == Convert.ToString(dictentry.Key))
                            {
                                tmpNode.Attributes["value"].Value = Convert.ToString(dictentry.Value);
                                log.Info(GlobalVar.gThreadNo(1) + "[Config Update] :=> Key = " + tmpNode.Attributes["key"].Value + " Updated to Value = " + tmpNode.Attributes["value"].Value);
                                break;
                            }
                        }
                    }
                    configXmlDoc.Save(filepath);

                    // Re-read connfig values into Local variables 
                    AESDK_CONFIG.ReadValuesFromConfig(filepath);
                    // Logged only when the table was non-empty and no exception occurred.
                    log.Info(GlobalVar.gThreadNo(1) + "[Config Update] :=> Done");
                }
            }
            catch (Exception exp)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[UpdateConfigValues] Exception :" + exp.Message);
            }
        }

        // Below resolve any config values if any invalid value(containing Comma) in TelbedorEnterpriseSDK.exe.config"
        private static void CheckForConfigErrors(string strConfigFilePath)
        {
            // Cuts each appSettings value at its first comma and saves the file only if some value
            // had one. Example: "15583,15584" becomes "15583", and ",5" becomes "".
            try
            {
                XmlDocument configXmlDoc = new XmlDocument();
                configXmlDoc.Load(strConfigFilePath);

                string xmlPath = @"//configuration/appSettings";
                XmlNode parentNode = configXmlDoc.SelectSingleNode(xmlPath);
                // Records whether any comma was found; only then is the document saved.
                bool bResolveChanges = false;
                // Every element child of appSettings is assumed to have key and value attributes;
                // comments are skipped.
                foreach (XmlNode tmpNode in parentNode.ChildNodes)
                {
                    string strTempString;
                    // Nodes without attributes are skipped. An element without a value attribute
                    // throws on the next line, which ends the check through the catch, so nothing
                    // is saved.
                    if (tmpNode.Attributes == null) continue;

                    if (!string.IsNullOrEmpty(tmpNode.Attributes["value"].Value.Trim()))
                    {
                        strTempString = tmpNode.Attributes["value"].Value.Trim();

                        if (strTempString.Contains(","))
                        {
                            log.Info("00000 - Config error found for : " + tmpNode.Attributes["key"].Value + ", value :" + strTempString + ", Resolved");
                            // Only the part before the first comma is kept, and the rest is
                            // dropped.
                            string[] strTmpArray = strTempString.Split(new char[] { ',' });
                            strTempString = strTmpArray[0];
                            bResolveChanges = true;
                        }
                    }
                    else
                    {
                        strTempString = string.Empty;
                    }
                    // Every value, with or without a comma, is written back trimmed into the
                    // in-memory document. Trimming alone is persisted only when some other entry
                    // in the same file had a comma and triggered the save.
                    tmpNode.Attributes["value"].Value = strTempString;
                }
                if (bResolveChanges)
                {
                    configXmlDoc.Save(strConfigFilePath);
                    // Makes ConfigurationManager.AppSettings read the section again on next
                    // access, so readers using that API see the cut values.
                    System.Configuration.ConfigurationManager.RefreshSection("appSettings");
                }

            }
            catch (Exception exp)
            {
                // Failures, including a missing file, are logged and then ReadValuesFromConfig
                // goes on with the file as it is.
                log.Error("Exception in CheckForConfigErrors : " + exp.Message);
            }
        }

        /// <summary>
        /// Writes "AESDK_CONFIG.&lt;name&gt; : &lt;value&gt;" through the debug-level logger. Each
        /// switch case uses it to record the value it stored.
        /// </summary>
        private static void WriteLog(string strLogData, string strValue)
        {
            LoggerManager.Logger.Write_Debug_Log("AESDK_CONFIG." + strLogData + " : " + strValue, 1, log);
        }

        /// <summary>
        /// Case-insensitive and trims its input. N, NO, F, FALSE and 0 give false; Y, YES, T, TRUE
        /// and 1 give true. Null, empty and any other text, such as "2" or "on", also give false.
        /// </summary>
        private static bool GetBool(string strvalue)
        {
            try
            {
                if (!string.IsNullOrEmpty(strvalue))
                {
                    if ((strvalue.Trim().ToUpper() == "N") || (strvalue.Trim().ToUpper() == "NO") ||
                        (strvalue.Trim().ToUpper() == "F") || (strvalue.Trim().ToUpper() == "FALSE") || (strvalue.Trim().ToUpper() == "0"))
                    {
                        return false;
                    }
                    else if ((strvalue.Trim().ToUpper() == "Y") || (strvalue.Trim().ToUpper() == "YES") ||
                            (strvalue.Trim().ToUpper() == "T") || (strvalue.Trim().ToUpper() == "TRUE") || (strvalue.Trim().ToUpper() == "1"))
                    {
                        return true;
                    }
                    // Reached for non-empty text matching neither list.
                    return false;
                }
                return false;
            }
            catch(Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// Unlike GetIntValReg, this accepts a leading sign and surrounding whitespace through
        /// Convert.ToInt32: "-3" gives -3 and " 7 " gives 7. Empty, non-numeric ("1.5") or
        /// out-of-range text gives 0. Null skips the empty check, and Convert.ToInt32 returns 0 for
        /// it.
        /// </summary>
        private static int GetInt(string strNumber)
        {
            try
            {
                if (strNumber == string.Empty)
                    return 0;
                else
                    return Convert.ToInt32(strNumber);

            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same result rules as int.TryParse: "-3" gives -3, and failure gives 0. Because failure
        /// and the text "0" both give 0, callers cannot tell them apart.
        /// </summary>
        private static int GetIntVal(string strNumber)
        {
            int numberVal = 0;
            try
            {
                if (int.TryParse(strNumber, out numberVal))
                {
                    return numberVal;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Used for most numeric keys. Only unsigned ASCII digits pass, so "-5", "+5" and "1.0"
        /// give 0. The pattern also matches an empty string, and Convert.ToInt32("") then throws,
        /// which the catch turns into 0.
        /// </summary>
        private static int GetIntValReg(string strNumber)
        {
            try
            {
                if (Regex.IsMatch(strNumber, @"^[0-9]*$"))
                {
                    // "0080" gives 80. A digit string beyond Int32.MaxValue, such as "2147483648",
                    // throws an OverflowException, and the catch turns it into 0.
                    return Convert.ToInt32(strNumber);
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The 64-bit form of GetInt. A sign and whitespace are allowed, and empty, invalid or
        /// out-of-range text gives 0.
        /// </summary>
        private static long GetLong(string strNumber)
        {
            try
            {
                if (strNumber == string.Empty)
                    return 0;
                else
                    return Convert.ToInt64(strNumber);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The 64-bit form of GetIntVal, using long.TryParse, with 0 on failure.
        /// </summary>
        private static long GetLongVal(string strNumber)
        {
            long numberVal = 0;
            try
            {
                if (long.TryParse(strNumber, out numberVal))
                {
                    return numberVal;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The 64-bit form of GetIntValReg. Only digit strings parse, and an empty string or one
        /// beyond Int64.MaxValue gives 0 through the catch.
        /// </summary>
        private static long GetLongValReg(string strNumber)
        {
            try
            {
                if (Regex.IsMatch(strNumber, @"^[0-9]*$"))
                {
                    return Convert.ToInt64(strNumber);
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Appends an add element with the given key and value to the end of appSettings and saves
        /// the file. It does not check for an existing entry with that key; ReadValuesFromConfig
        /// checks before calling it.
        /// </summary>
        private static void InsertXmlNode(string strPath, string strkey, string strvalue)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strPath);

                // Without an appSettings section this is null, and AppendChild below throws into
                // the catch, so the file is left unsaved.
                XmlNode snode = xmlDoc.SelectSingleNode("//configuration/appSettings");

                // The element is created without a namespace, matching the plain add elements that
                // ReadValuesFromConfig looks for.
                XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "add", null);

                XmlAttribute attribute = xmlDoc.CreateAttribute("key");
                attribute.Value = strkey;

                XmlAttribute attribute1 = xmlDoc.CreateAttribute("value");
                attribute1.Value = strvalue;


                node.Attributes.Append(attribute);
                node.Attributes.Append(attribute1);

                // Appended last, so when the key already exists in another case, this entry is
                // read after it and its value wins.
                snode.AppendChild(node);

                // Saving rewrites the whole file at the same path, so the caller must have closed
                // any stream still open on it.
                xmlDoc.Save(strPath);
            }
            catch (Exception exp)
            {
                // Failures are logged, not thrown. The caller reloads the file either way and
                // continues without the new entry.
                LoggerManager.Logger.Write_Fatal_Log("Exception in AddNewRecord : " + exp.Message, 1, log);
                return;
            }
        }
    }
}
