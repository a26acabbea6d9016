/*
 * Holds the SDK's settings as static properties, fills them from an XML configuration file in the
 * application's base directory, and writes changed values back to such a file. On first use of the
 * class, the static constructor sets built-in defaults through Initialize. It then lets
 * ReadValuesFromConfig overwrite each property whose appSettings add entry it recognises, and
 * fills DicAesdkConfigAliases, which pairs an outer setting name with an underscore-style name and
 * an appSettings key. Boolean entries and most numeric entries pass through GetBool and
 * GetIntValReg, which give false or 0 for text they do not accept instead of keeping the default,
 * and each value read is logged through WriteDebugLog or WriteInfoLog. The UpdateConfigSettings
 * overloads only rewrite value attributes of entries already in the file, so the properties keep
 * their old values until ReadValuesFromConfig runs again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using log4net;
using log4net.Repository.Hierarchy;

namespace UtilityManager
{
    /// <summary>
    /// Every member is static, so one set of values is shared by the whole process. Any code that
    /// assigns a property, or calls Initialize or ReadValuesFromConfig, changes what every other
    /// caller reads from then on.
    /// </summary>
    public static class AesdkConfig
    {
        #region Decleration

        // for logging in text file
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Starts as the exe.config path in the base directory. ReadValuesFromConfig never touches
        /// this field, because its own parameter of the same name hides it. Only the
        /// UpdateConfigSettings overloads overwrite it, each time with the path of the file they
        /// are about to load and save.
        /// </summary>
        static string strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.exe.config";



        /// <summary>
        /// dictionary to store the alias of all the config parameters
        /// </summary>
        static public Dictionary<string, Tuple<string, string>> DicAesdkConfigAliases = new Dictionary<string, Tuple<string, string>>();

        #endregion

        #region Properties

        /// <summary>
        /// pos mode
        /// </summary>
        public static int POS_MODE { get; set; }

        /// <summary>
        /// POS modes: the terminal on the network (TCP), or one terminal on a serial port (RS232, or
        /// the serial terminal with the POS on the IP port).
        /// </summary>
        public enum POS_MODE_TYPE
        {
            /// <summary>
            /// POS_MODE is held as a plain int read from the POSMODE entry rather than as this
            /// enum, and the default of 1 that Initialize gives it equals TCPIP.
            /// </summary>
            TCPIP = 1,
            RS232 = 2,
            IPPORT = 3
        }

        /// <summary>
        /// POS mode ID
        /// </summary>
        public static string POSID { get; set; }

        /// <summary>
        /// PORT_NO
        /// </summary>
        public static int PORT_NO { get; set; }

        /// <summary>
        /// SDK Upgrade is Enable or Disable
        /// </summary>
        public static bool UPGRADE_AESDK { get; set; }

        /// <summary>
        /// Upload log is Enable or Disable
        /// </summary>
        public static bool UPLOAD_LOG { get; set; }

        /// <summary>
        /// auto restart time
        /// </summary>
        public static string AUTO_RES_TIME { get; set; }

        /// <summary>
        /// training mode is Enable or Disable
        /// </summary>
        public static bool TRAINING_MODE { get; set; }

        /// <summary>
        /// AES Enable or Disable
        /// </summary>
        public static bool AES_ENABLED { get; set; }

        /// <summary>
        /// Sqlite DB name
        /// </summary>
        public static string SQLITE_DB { get; set; }

        /// <summary>
        /// time out in seconds
        /// </summary>
        public static int TIME_OUT { get; set; }

        /// <summary>
        /// Admin Merchant ID
        /// </summary>
        public static string MERCHANT_ID { get; set; }

        /// <summary>
        /// Admin Store ID
        /// </summary>
        public static string STORE_ID { get; set; }

        /// <summary>
        /// Admin Terminal ID
        /// </summary>
        public static string TERMINAL_ID { get; set; }

        /// <summary>
        /// Admin Zip Code
        /// </summary>
        public static string ZIP_CODE { get; set; }

        /// <summary>
        /// primary host url
        /// </summary>
        public static string SERVICE_URL { get; set; }

        /// <summary>
        /// secondary host url
        /// </summary>
        public static string SEC_SERVICE_URL { get; set; }

        /// <summary>
        /// identify AESDK is registered
        /// </summary>
        public static bool IS_REGISTERED { get; set; }

        /// <summary>
        /// Initial Service url
        /// </summary>
        public static string INITIAL_SERVICE_URL { get; set; }

        /// <summary>
        /// Corporate ID
        /// </summary>
        public static int CORPORATE_ID { get; set; }

        /// <summary>
        /// baud rate for com port
        /// </summary>
        public static int BAUD_RATE { get; set; }

        /// <summary>
        /// com port data size
        /// </summary>
        public static int DATA_SIZE { get; set; }

        /// <summary>
        /// authorization time out in seconds
        /// </summary>
        public static int AUTH_TIME_OUT { get; set; }

        /// <summary>
        /// pinpad port
        /// </summary>
        public static int BELTETRA_PORT { get; set; }

        /// <summary>
        /// currency code
        /// </summary>
        public static int CURRENCY_CODE { get; set; }

        /// <summary>
        /// host auto restart
        /// </summary>
        public static int AUTO_RESTART { get; set; }

        /// <summary>
        /// com port
        /// </summary>
        public static string COMPORT { get; set; }

        /// <summary>
        /// batch uploading time HH:mmm
        /// </summary>
        public static string BATCH_UPLOADING_TIME { get; set; }

        /// <summary>
        /// batch uploading timeout in seconds
        /// </summary>
        public static string BATCH_UPLOADING_TIME_OUT { get; set; }

        /// <summary>
        /// debug log mode
        /// </summary>
        public static bool LOG_DEBUG_MODE { get; set; }

        /// <summary>
        /// purge log files
        /// </summary>
        public static int PURGE_LOG_FILES { get; set; }

        /// <summary>
        /// log upload time
        /// </summary>
        public static string LOG_UPLOAD_TIME { get; set; }

        /// <summary>
        /// time interval to get x/ver in secs
        /// </summary>
        public static int SEND_XVER_TIME_INTERVAL { get; set; }

        /// <summary>
        /// skip ADE check flag
        /// </summary>
        public static bool SKIP_ADE_CHECK { get; set; }

        // firmware file name of verifone device
        /// <summary>
        /// STEP1_FILE_NAME
        /// </summary>
        public static string STEP1_FILE_NAME { get; set; }

        /// <summary>
        /// STEP1_OS_NAME
        /// </summary>
        public static string STEP1_OS_NAME { get; set; }

        /// <summary>
        /// STEP2_FILE_NAME
        /// </summary>
        public static string STEP2_FILE_NAME { get; set; }

        /// <summary>
        /// STEP2_OS_NAME
        /// </summary>
        public static string STEP2_OS_NAME { get; set; }

        /// <summary>
        /// STEP3_FILE_NAME
        /// </summary>
        public static string STEP3_FILE_NAME { get; set; }

        /// <summary>
        /// STEP3_OS_NAME
        /// </summary>
        public static string STEP3_OS_NAME { get; set; }

        /// <summary>
        /// Firmware file name
        /// </summary>
        public static string CTLS_FIRM_WARE_FILE_NAME { get; set; }

        /// <summary>
        /// firmware version
        /// </summary>
        public static string CTLS_FIRM_WARE_VERSION { get; set; }

        /// <summary>
        /// Pinpad Merchant ID
        /// </summary>
        public static string BELTETRA_MERCHANT_ID { get; set; }

        /// <summary>
        /// pinpad Store ID
        /// </summary>
        public static string BELTETRA_STORE_ID { get; set; }

        /// <summary>
        /// pinpad Terminal ID
        /// </summary>
        public static string BELTETRA_TERMINAL_ID { get; set; }

        /// <summary>
        /// pinpad serial number
        /// </summary>
        public static string BELTETRA_SERIAL_NUMBER { get; set; }

        /// <summary>
        /// pinpad zip code
        /// </summary>
        public static string BELTETRA_ZIP_CODE { get; set; }

        /// <summary>
        /// device code of the pinpad
        /// </summary>
        public static string BELTETRA_DEVICE_CODE { get; set; }

        /// <summary>
        /// identify AESDK is registered
        /// </summary>
        public static bool IS_BELTETRA_REGISTERED { get; set; }

        /// <summary>
        /// is ade installed in pindpad
        /// </summary>
        public static bool ADE_AVAILABLE { get; set; }

        /// <summary>
        /// sm request interval
        /// </summary>
        public static int SM_REQUEST_INTERVAL { get; set; }

        /// <summary>
        /// Config variable -primary sm service url
        /// </summary>
        public static string SM_PRIMARY_SERVICE_URL { get; set; }

        /// <summary>
        /// Config variable -secondary sm host url
        /// </summary>
        public static string SM_SECONDARY_SERVICE_URL { get; set; }

        /// <summary>
        /// SEND_MESSAGE_ALLOW_FLAG
        /// </summary>
        public static bool SMALLOW { get; set; }

        /// <summary>
        /// time delay between two transactions in seconds
        /// </summary>
        public static string TRANSACTION_DELAY_TIME { get; set; }

        /// <summary>
        /// AESDK API version
        /// </summary>
        public static string API_VERSION { get; set; }

        /// <summary>
        /// Dll (AESDK) path
        /// </summary>
        public static string ADSDK_DLL_PATH { get; set; }

        /// <summary>
        /// send receipt data with the result of auth or offline auth
        /// </summary>
        public static bool SENDRECEIPTDATA { get; set; }

        /// <summary>
        /// registration timeout in seconds
        /// </summary>
        public static int REGISTRATION_TIME_OUT { get; set; }

        /// <summary>
        /// STEP5_APSP_FILE_NAME
        /// </summary>
        public static string STEP5_APSP_FILE_NAME { get; set; }

        /// <summary>
        /// Indicates if using JSON path
        /// </summary>
        public static bool IS_JSON { get; set; }

        /// <summary>
        /// Host Communication Mode
        /// </summary>
        public static int HOSTCOMMUNICATIONMODE { get; set; }

        /// <summary>
        /// AESDK Spec Version
        /// </summary>
        public static string ADSDKSPECVERSION { get; set; }

        /// <summary>
        /// Install Ctls Firmware or not
        /// </summary>
        public static bool INSTALLCTLSFIRMWARE { get; set; }

        /// <summary>
        /// Send registration request via BELTETRA or not
        /// </summary>
        public static bool SENDREGREQUESTVIACCT { get; set; }

        /// <summary>
        /// SDK Reg Mode
        /// </summary>
        public static int SDKREGMODE { get; set; }

        /// <summary>
        /// Is old Standalone SDK
        /// 0 - UPOS-SSI
        /// 1 - Non UPOS-SSI
        /// </summary>
        public static bool ISOLDSTDSDK { get; set; }

        /// <summary>
        /// LOCK_DURATION_MINUTE
        /// </summary>
        public static int CCTLOCKDURATION { get; set; }

        /// <summary>
        /// To indicate offline processing Enabled or Disable
        /// </summary>
        public static bool OFFLINEENABLED { get; set; }

        /// <summary>
        /// Offline transaction count limit to upload pending transactions to server
        /// </summary>
        public static string OFFTXNCOUNTLIMIT { get; set; }

        /// <summary>
        /// Offline transaction amount limit to upload pending transactions to server
        /// </summary>
        public static string OFFTXNAMOUNTLIMIT { get; set; }

        /// <summary>
        /// flag to hid card bin range
        /// </summary>
        public static bool HIDECARDBINRANGE { get; set; }

        /// <summary>
        /// bypass certificate flag 
        /// </summary>
        public static bool BYPASS_CERTIFICATE { get; set; }

        /// <summary>
        /// Config varibale - formAgentFileName name
        /// </summary>
        public static string FORMAGENTFILENAME { get; set; }

        /// <summary>
        /// SLAVE_IP
        /// </summary>
        public static string SLAVEIP { get; set; }

        /// <summary>
        /// SLAVE_PORT
        /// </summary>
        public static int SLAVEPORT { get; set; }

        /// <summary>
        /// MASTER_IP
        /// </summary>
        public static string MASTERIP { get; set; }

        /// <summary>
        /// MASTER_PORT
        /// </summary>
        public static int MASTERPORT { get; set; }

        /// <summary>
        /// Dual BackOffice sync time out in seconds
        /// </summary>
        public static int DUALBOSYNCTIMEOUT { get; set; }

        /// <summary>
        /// flag to identify Dual BackOffice
        /// </summary>
        public static bool ISDUALBACKOFFICE { get; set; }

        /// <summary>
        /// Indicate the connecting POS is Master or slave
        /// </summary>
        public static int MASTERORSLAVE { get; set; }

        /// <summary>
        /// determines the connect timeout percentage
        /// </summary>
        public static int CONNECT_TIMEOUT_IN_PERCENT { get; set; }

        /// <summary>
        /// Determines the automatic adk installation mode/type
        /// </summary>
        public static int ADKAUTOINSTALLATIONTYPE { get; set; }

        /// <summary>
        /// FILEPUSHTIMEOUT
        /// </summary>
        public static int FILEPUSHTIMEOUT { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// loads the default values, reads the config file and fills the alias dictionary
        /// </summary>
        static AesdkConfig()
        {
            // Defaults must be in place before the file is read. ReadValuesFromConfig only
            // overwrites properties whose key is present, so every setting missing from the file,
            // or left unread because parsing stopped on an error, keeps the value set here.
            Initialize();
            // An empty string, like null, makes ReadValuesFromConfig choose the file itself,
            // preferring TelbedorEnterpriseSDK.exe.config over TelbedorEnterpriseSDK.config in the
            // base directory.
            ReadValuesFromConfig(string.Empty);
            // Dictionary.Add throws ArgumentException on a key that is already present. The catch
            // below then logs the error, and every entry after the failing one is left out, while
            // the entries added before it stay in the dictionary.
            try
            {
                // Each entry maps an outer name to a pair. Item1 is a name in the underscore
                // spelling the properties use, and Item2 is an appSettings key spelling, or
                // string.Empty where none is given. For example, POSTCPPORT maps to PORT_NO and
                // PORTNO, and the PORTNO case in ReadValuesFromConfig fills PORT_NO through
                // GetIntValReg.
                DicAesdkConfigAliases.Add("POSTCPPORT", new Tuple<string, string>("PORT_NO", "PORTNO"));
                DicAesdkConfigAliases.Add("COMPORT", new Tuple<string, string>("COMPORT", "COMPORT"));
                DicAesdkConfigAliases.Add("BAUDRATE", new Tuple<string, string>("BAUD_RATE", "BAUDRATE"));
                DicAesdkConfigAliases.Add("COMDATASIZE", new Tuple<string, string>("DATA_SIZE", "DATASIZE"));
                DicAesdkConfigAliases.Add("UPGRADEADSDKFLAG", new Tuple<string, string>("UPGRADE_AESDK", "UPGRADEAESDK"));
                DicAesdkConfigAliases.Add("UPLOADLOGFLAG", new Tuple<string, string>("UPLOAD_LOG", "UPLOADLOG"));
                DicAesdkConfigAliases.Add("LOGUPLOADTIME", new Tuple<string, string>("LOG_UPLOAD_TIME", "LOGUPLOADTIME"));
                DicAesdkConfigAliases.Add("PURGELOGFILES", new Tuple<string, string>("PURGE_LOG_FILES", "PURGELOGFILES"));
                DicAesdkConfigAliases.Add("AUTORESTARTFLAG", new Tuple<string, string>("AUTO_RESTART", "AUTORESTART"));
                DicAesdkConfigAliases.Add("AUTORESTARTTIME", new Tuple<string, string>("AUTO_RES_TIME", "AUTORESTIME"));
                // Here and on several later lines Item2 is string.Empty, so the pair carries no
                // appSettings key. This holds even where ReadValuesFromConfig reads the property
                // under some key, as the TIMEOUT case fills TIME_OUT.
                DicAesdkConfigAliases.Add("ADSDKCCTTIMEOUT", new Tuple<string, string>("TIME_OUT", string.Empty));
                DicAesdkConfigAliases.Add("ADSDKHOSTTIMEOUT", new Tuple<string, string>("AUTH_TIME_OUT", string.Empty));
                DicAesdkConfigAliases.Add("BATCHUPLOADTIMEOUT", new Tuple<string, string>("BATCH_UPLOADING_TIME_OUT", "BATCHUPLOADINGTIMEOUT"));
                DicAesdkConfigAliases.Add("CURRCODE", new Tuple<string, string>("CURRENCY_CODE", "CURRENCYCODE"));
                DicAesdkConfigAliases.Add("INITIALSERVICEURL", new Tuple<string, string>("INITIAL_SERVICE_URL", string.Empty));
                DicAesdkConfigAliases.Add("PRIMARYHOSTURL", new Tuple<string, string>("SERVICE_URL", string.Empty));
                DicAesdkConfigAliases.Add("SECONDARYHOSTURL", new Tuple<string, string>("SEC_SERVICE_URL", string.Empty));
                DicAesdkConfigAliases.Add("PRIMARYSMURL", new Tuple<string, string>("SM_PRIMARY_SERVICE_URL", string.Empty));
                DicAesdkConfigAliases.Add("SECONDARYSMURL", new Tuple<string, string>("SM_SECONDARY_SERVICE_URL", string.Empty));
                DicAesdkConfigAliases.Add("SMFLAG", new Tuple<string, string>("SMALLOW", "SMALLOW"));
                DicAesdkConfigAliases.Add("SMTHRESHOLD", new Tuple<string, string>("SM_THRESHOLD", "SMTHRESHOLD"));
                DicAesdkConfigAliases.Add("SMREQUESTINTERVAL", new Tuple<string, string>("SM_REQUEST_INTERVAL", "SMREQUESTINTERVAL"));
                DicAesdkConfigAliases.Add("TRAININGMODE", new Tuple<string, string>("TRAINING_MODE", "TRAININGMODE"));
                DicAesdkConfigAliases.Add("TRANSACTIONDELAYTIME", new Tuple<string, string>("TRANSACTION_DELAY_TIME", "TRANSACTIONDELAYTIME"));
                DicAesdkConfigAliases.Add("AESENABLED", new Tuple<string, string>("AES_ENABLED", string.Empty));
                DicAesdkConfigAliases.Add("SQLITEDB", new Tuple<string, string>("SQLITE_DB", string.Empty));
                DicAesdkConfigAliases.Add("SENDRECEIPTFLAG", new Tuple<string, string>("SENDRECEIPTDATA", "SENDRECEIPTDATA"));
                DicAesdkConfigAliases.Add("STOREID", new Tuple<string, string>("STORE_ID", string.Empty));
                DicAesdkConfigAliases.Add("TERMINALID", new Tuple<string, string>("TERMINAL_ID", string.Empty));
                DicAesdkConfigAliases.Add("ZIPCODE", new Tuple<string, string>("ZIP_CODE", string.Empty));
                DicAesdkConfigAliases.Add("ADSDKREGISTRATIONSTATUS", new Tuple<string, string>("IS_REGISTERED", "ISREGISTERED"));
                DicAesdkConfigAliases.Add("SENDXVERTIMEINTERVAL", new Tuple<string, string>("SEND_XVER_TIME_INTERVAL", "SENDXVERTIMEINTERVAL"));
                DicAesdkConfigAliases.Add("CTLSFIRMWAREFILENAME", new Tuple<string, string>("CTLS_FIRM_WARE_FILE_NAME", "CTLSFIRMWAREFILENAME"));
                DicAesdkConfigAliases.Add("CTLSFIRMWAREVERSION", new Tuple<string, string>("CTLS_FIRM_WARE_VERSION", "CTLSFIRMWAREVERSION"));
                DicAesdkConfigAliases.Add("INSTALLCTLSFIRMWARE", new Tuple<string, string>("INSTALLCTLSFIRMWARE", "INSTALLCTLSFIRMWARE"));
                DicAesdkConfigAliases.Add("VERIFONEOS1FILENAME", new Tuple<string, string>("STEP1_FILE_NAME", "STEP1FILENAME"));
                DicAesdkConfigAliases.Add("VERIFONEOS1VERSION", new Tuple<string, string>("STEP1_OS_NAME", "STEP1OSNAME"));
                DicAesdkConfigAliases.Add("VERIFONEOS2FILENAME", new Tuple<string, string>("STEP2_FILE_NAME", "STEP2FILENAME"));
                DicAesdkConfigAliases.Add("VERIFONEOS2VERSION", new Tuple<string, string>("STEP2_OS_NAME", "STEP2OSNAME"));
                DicAesdkConfigAliases.Add("VERIFONEOS3FILENAME", new Tuple<string, string>("STEP3_FILE_NAME", "STEP3FILENAME"));
                DicAesdkConfigAliases.Add("VERIFONEOS3VERSION", new Tuple<string, string>("STEP3_OS_NAME", string.Empty));
                DicAesdkConfigAliases.Add("CCTDEVICECODE", new Tuple<string, string>("BELTETRA_DEVICE_CODE", "CCTDEVICECODE"));
                DicAesdkConfigAliases.Add("CCTSERIALNUMBER", new Tuple<string, string>("BELTETRA_SERIAL_NUMBER", "CCTSERIALNUMBER"));
                DicAesdkConfigAliases.Add("CCTLOCKDURATION", new Tuple<string, string>("CCTLOCKDURATION", "CCTLOCKDURATION"));
                DicAesdkConfigAliases.Add("ADEAVAILABLE", new Tuple<string, string>("ADE_AVAILABLE", "ADEAVAILABLE"));
                DicAesdkConfigAliases.Add("SKIPADECHECK", new Tuple<string, string>("SKIP_ADE_CHECK", "SKIPADECHECK"));
                // The three spellings differ here: the outer name CCTREGISTARTIONFLAG pairs with
                // IS_BELTETRA_REGISTERED and with ISCCTREGISTERED, the key whose case in
                // ReadValuesFromConfig fills that property.
                DicAesdkConfigAliases.Add("CCTREGISTARTIONFLAG", new Tuple<string, string>("IS_BELTETRA_REGISTERED", "ISCCTREGISTERED"));
                DicAesdkConfigAliases.Add("CLIENTPORTNO", new Tuple<string, string>("CLIENT_PORT_NO", "CLIENTPORTNO"));
                DicAesdkConfigAliases.Add("AUTOINSTALLWAITTIME", new Tuple<string, string>("AUTOINSTALL_WAIT_TIME", string.Empty));
                DicAesdkConfigAliases.Add("AUTOINSTALLRETRYLIMIT", new Tuple<string, string>("AUTOINSTALL_RETRY_LIMIT", string.Empty));
                DicAesdkConfigAliases.Add("BATCHUPLOADTIME", new Tuple<string, string>("BATCH_UPLOADING_TIME", string.Empty));
                DicAesdkConfigAliases.Add("SENDREGREQUESTVIACCT", new Tuple<string, string>("SENDREGREQUESTVIACCT", "SENDREGREQUESTVIACCT"));
                DicAesdkConfigAliases.Add("MERCHANTID", new Tuple<string, string>("MERCHANT_ID", string.Empty));
                DicAesdkConfigAliases.Add("CCTMERCHANTID", new Tuple<string, string>("BELTETRA_MERCHANT_ID", string.Empty));
                DicAesdkConfigAliases.Add("CCTSTOREID", new Tuple<string, string>("BELTETRA_STORE_ID", string.Empty));
                DicAesdkConfigAliases.Add("CCTTERMINALID", new Tuple<string, string>("BELTETRA_TERMINAL_ID", string.Empty));
                DicAesdkConfigAliases.Add("CCTZIPCODE", new Tuple<string, string>("BELTETRA_ZIP_CODE", string.Empty));
                DicAesdkConfigAliases.Add("APIVERSION", new Tuple<string, string>("API_VERSION", "APIVERSION"));
                DicAesdkConfigAliases.Add("P2PEFLAG", new Tuple<string, string>("P2PE_FLAG", "P2PEFLAG"));
                DicAesdkConfigAliases.Add("P2PEFAILURECODE", new Tuple<string, string>("P2PE_FAILURECODE", "P2PEFAILURECODE"));
                DicAesdkConfigAliases.Add("ADSDKSPECVERSION", new Tuple<string, string>("ADSDKSPECVERSION", "ADSDKSPECVERSION"));
                DicAesdkConfigAliases.Add("HOST1COMMUNICATIONMODE", new Tuple<string, string>("HOSTCOMMUNICATIONMODE", string.Empty));
                DicAesdkConfigAliases.Add("MASKCARDFORMAT", new Tuple<string, string>("HIDECARDBINRANGE", string.Empty));
                // The outer name, the property and the key share no stem here, so a lookup from
                // SDKPEDPORT has to go through this pair to reach BELTETRA_PORT or the CCTPORT
                // entry.
                DicAesdkConfigAliases.Add("SDKPEDPORT", new Tuple<string, string>("BELTETRA_PORT", "CCTPORT"));
                DicAesdkConfigAliases.Add("POSMODE", new Tuple<string, string>("POS_MODE", "POSMODE"));
                DicAesdkConfigAliases.Add("APSPFILENAME", new Tuple<string, string>("STEP5_APSP_FILE_NAME", "STEP5APSPFILENAME"));
                DicAesdkConfigAliases.Add("DEBUGMODEFLAG", new Tuple<string, string>("LOG_DEBUG_MODE", "LOGDEBUGMODE"));
                DicAesdkConfigAliases.Add("CORPORATEID", new Tuple<string, string>("CORPORATE_ID", "CORPORATEID"));
                DicAesdkConfigAliases.Add("SLAVEPOSIP", new Tuple<string, string>("SLAVEIP", "SLAVEIP"));
                DicAesdkConfigAliases.Add("SLAVEPOSPORT", new Tuple<string, string>("SLAVEPORT", "SLAVEPORT"));
                DicAesdkConfigAliases.Add("MASTERPOSIP", new Tuple<string, string>("MASTERIP", "MASTERIP"));
                DicAesdkConfigAliases.Add("MASTERPOSPORT", new Tuple<string, string>("MASTERPORT", "MASTERPORT"));
                DicAesdkConfigAliases.Add("DUALBOSYNCTIMEOUT", new Tuple<string, string>("DUALBOSYNCTIMEOUT", "DUALBOSYNCTIMEOUT"));
                DicAesdkConfigAliases.Add("MASTERSLAVEFLAG", new Tuple<string, string>("MASTERORSLAVE", "MASTERORSLAVE"));
                DicAesdkConfigAliases.Add("MASTERSLAVESUPPORT", new Tuple<string, string>("ISDUALBACKOFFICE", "ISDUALBACKOFFICE"));
                DicAesdkConfigAliases.Add("ISOLDSTDSDK", new Tuple<string, string>("ISOLDSTDSDK", "ISOLDSTDSDK"));
                DicAesdkConfigAliases.Add("ADKAUTOINSTALLATIONTYPE", new Tuple<string, string>("ADKAUTOINSTALLATIONTYPE", "ADKAUTOINSTALLATIONTYPE"));
                DicAesdkConfigAliases.Add("FILEPUSHTIMEOUT", new Tuple<string, string>("FILEPUSHTIMEOUT", "FILEPUSHTIMEOUT"));
                // This is logged only after the last Add succeeds, so its absence from the log
                // points to the error logged by the catch below.
                Log.Info(AesdkMethod.GetThreadID() + "Added Aliases of Config parameters");
            }
            catch (Exception ex)
            {
                // The constructor does not rethrow, so the class stays usable with whatever
                // aliases were added before the failure.
                Log.Error(AesdkMethod.GetThreadID() + "Adding Aliases => " + ex.Message);
            }
        }

        /// <summary>
        /// method to initialize config parameters with default values
        /// </summary>
        public static void Initialize()
        {
            // Sets every property back to its built-in value, overwriting anything read from the
            // file or assigned by callers. IS_JSON and ADSDK_DLL_PATH are not assigned here, so
            // they keep whatever they already hold, which is false and null before anything sets
            // them.
            POS_MODE = 1;
            POSID = string.Empty;
            // This is the same number as MASTERPORT and SLAVEPORT below. ReadValuesFromConfig
            // replaces it with 0, not with this default, when the PORTNO entry is blank or not all
            // digits, because GetIntValReg returns 0 for such text.
            PORT_NO = 15583;
            UPGRADE_AESDK = false;
            UPLOAD_LOG = false;
            // The time is kept as text in HH:mm form. A blank AUTORESTIME entry replaces it with
            // an empty string rather than restoring 07:00.
            AUTO_RES_TIME = "07:00";
            TRAINING_MODE = false;
            AES_ENABLED = false;
            SQLITE_DB = string.Empty;
            TIME_OUT = 180;
            MERCHANT_ID = string.Empty;
            STORE_ID = string.Empty;
            TERMINAL_ID = string.Empty;
            ZIP_CODE = string.Empty;
            SERVICE_URL = string.Empty;
            SEC_SERVICE_URL = string.Empty;
            IS_REGISTERED = false;
            INITIAL_SERVICE_URL= string.Empty;
            CORPORATE_ID = 0;
            BAUD_RATE = 0;
            DATA_SIZE = 0;
            AUTH_TIME_OUT = 24;
            BELTETRA_PORT = 8030;
            CURRENCY_CODE = 0;
            AUTO_RESTART = 0;
            COMPORT = string.Empty;
            BATCH_UPLOADING_TIME = "23:00";
            // This is stored as a string although it holds a number of seconds.
            // ReadValuesFromConfig copies the entry text without checking that it is numeric, and
            // a blank entry gives an empty string instead of 120.
            BATCH_UPLOADING_TIME_OUT = "120";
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
            // 16 is also the fallback ReadValuesFromConfig uses for a blank CCTDEVICECODE entry,
            // so a blank entry and a missing entry give the same device code.
            BELTETRA_DEVICE_CODE = "16";
            IS_BELTETRA_REGISTERED = false;
            ADE_AVAILABLE = false;
            SM_REQUEST_INTERVAL = 0;
            SM_PRIMARY_SERVICE_URL = string.Empty;
            SM_SECONDARY_SERVICE_URL = string.Empty;
            SMALLOW = false;
            TRANSACTION_DELAY_TIME = string.Empty;
            STEP5_APSP_FILE_NAME = string.Empty;
            // API_VERSION, REGISTRATION_TIME_OUT, HOSTCOMMUNICATIONMODE and ISDUALBACKOFFICE have
            // no case in ReadValuesFromConfig, so the values set here for them stay until other
            // code assigns them.
            API_VERSION = "1.27";
            SENDRECEIPTDATA = false;
            // SENDREGREQUESTVIACCT, INSTALLCTLSFIRMWARE and OFFLINEENABLED default to true, and
            // GetBool returns false for any text it does not list as true. A file entry of N, NO,
            // F, FALSE or 0 turns them off, and so does an unlisted word such as ON or a blank
            // value.
            SENDREGREQUESTVIACCT = true;
            SDKREGMODE = 0;
            INSTALLCTLSFIRMWARE = true;
            HOSTCOMMUNICATIONMODE = 1;
            // A blank ADSDKSPECVERSION entry restores this same 6.10 value instead of blanking the
            // setting.
            ADSDKSPECVERSION = "6.10";
            ISOLDSTDSDK = false;
            CCTLOCKDURATION = 4;
            OFFLINEENABLED = true;
            // The offline limits are held as text. ReadValuesFromConfig restores "50" for a blank
            // entry but stores any other text as written, numeric or not.
            OFFTXNCOUNTLIMIT = "50";
            OFFTXNAMOUNTLIMIT = "50";
            BYPASS_CERTIFICATE = false;
            FORMAGENTFILENAME = string.Empty;
            HIDECARDBINRANGE = false;
            ISDUALBACKOFFICE = false;
            MASTERORSLAVE = 0;
            DUALBOSYNCTIMEOUT = 30;
            MASTERIP = "0.0.0.0";
            MASTERPORT = 15583;
            SLAVEIP = "0.0.0.0";
            SLAVEPORT = 15583;
            REGISTRATION_TIME_OUT = 55;
            // This is read under the key CONNECTTIMEOUTINPER, which is shorter than the property
            // name.
            CONNECT_TIMEOUT_IN_PERCENT = 38;
            ADKAUTOINSTALLATIONTYPE = 0;
            FILEPUSHTIMEOUT = 45;
        }

        /// <summary>
        /// Reads the configurations.
        /// </summary>
        public static void ReadValuesFromConfig(string strConfigFilePath = null)
        {
            // With null or empty input the file is picked by existence in the base directory:
            // exe.config first, then .config. If neither exists, the exe.config path is kept so
            // that the missing-file branch below can log it and try the other name.
            if (string.IsNullOrEmpty(strConfigFilePath))
            {
                var strConfigFilePathExeConfig = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.exe.config";
                var strConfigFilePathConfig = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.config";

                // Parse from TelbedorEnterpriseSDK.exe.config or from TelbedorEnterpriseSDK.config depending what file exists
                if (File.Exists(strConfigFilePathExeConfig))
                    strConfigFilePath = strConfigFilePathExeConfig;
                else if (File.Exists(strConfigFilePathConfig))
                    strConfigFilePath = strConfigFilePathConfig;
                else
                    strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.exe.config";
            }

            var objXmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            objXmlDoc.XmlResolver = null;
            // A path given by the caller that does not exist falls back to
            // TelbedorEnterpriseSDK.config in the base directory, not to the exe.config. So a
            // mistyped path can silently read the base-directory file instead.
            if (!File.Exists(strConfigFilePath))
            {
                Log.Error(AesdkMethod.GetThreadID() + "Config file not present: " + strConfigFilePath);
                strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.config";

                if (!File.Exists(strConfigFilePath))
                {
                    Log.Error(AesdkMethod.GetThreadID() + "Config file not present: " + strConfigFilePath);
                    // Returning here leaves every property as it was before the call. After the
                    // constructor's Initialize they keep their defaults, and the log level is not
                    // touched because it is set only after a file is loaded.
                    return;
                }
            }
            else
            {
                Log.Info(AesdkMethod.GetThreadID() + "Config file present");
            }
            // FileMode.Open needs the file to exist. The File.Exists checks above make that the
            // normal case, but the file can still vanish or be locked between the check and this
            // open.
            var fileStream = new FileStream(strConfigFilePath, FileMode.Open, FileAccess.Read);
            // The open happens outside the try. A locked file escapes
            // this method. When called from the static constructor, that surfaces as
            // TypeInitializationException on first use of the class.

            try
            {
                // Load throws XmlException on malformed XML, which the catch below logs as fatal.
                // Nothing has been assigned at that point, so every property keeps its value from
                // before the call.
                objXmlDoc.Load(fileStream);
                if (objXmlDoc.ChildNodes.Count == 0)
                {
                    Log.Fatal(AesdkMethod.GetThreadID() + "No nodes found in config file, continue with default settings.");
                    return;
                }

                // Enable debug log mode if Old std sdk present
                if (objXmlDoc.InnerXml.Contains("\"IS_OLD_STDSDK\" value=\"1\""))
                {
                    // The check searches the serialized markup of the whole document, comments
                    // included, for the text "IS_OLD_STDSDK" value="1". The match is
                    // case-sensitive, and it needs the value attribute to follow the key attribute
                    // directly and to be exactly 1, so value="Y" does not match. It is separate
                    // from the ISOLDSTDSDK case in the switch below.
                    Log.Info(AesdkMethod.GetThreadID() + "IS_OLD_STDSDK : ON");
                    ((Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Debug;
                    ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "IS_OLD_STDSDK : OFF");
                    ((Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Info;
                    ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }

                // Set LOG_DEBUG_MODE
                if (objXmlDoc.InnerXml.Contains("\"LOGDEBUGMODE\" value=\"1\""))
                {
                    // This block runs after the IS_OLD_STDSDK block and assigns Root.Level on both
                    // branches. So the level in force once parsing ends follows this match alone:
                    // Debug when the exact "LOGDEBUGMODE" value="1" text is present, Info
                    // otherwise. The LOGDEBUGMODE case below uses GetBool instead, so value="Y"
                    // sets LOG_DEBUG_MODE to true while the level stays Info.
                    Log.Info(AesdkMethod.GetThreadID() + "LOG DEBUG MODE : ON");
                    ((Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Debug;
                    ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }
                else
                {
                    // RaiseConfigurationChanged notifies log4net listeners after each change of
                    // the root level, so the new level takes effect for the debug and info writes
                    // that follow during parsing.
                    Log.Info(AesdkMethod.GetThreadID() + "LOG DEBUG MODE : OFF");
                    ((Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Info;
                    ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }

                // Only direct children of the root element are scanned, so an appSettings element
                // nested deeper is ignored. Element names are compared after trimming and
                // upper-casing, so appSettings and APPSETTINGS both match.
                foreach (XmlNode nodeel in objXmlDoc.DocumentElement.ChildNodes)
                {
                    if (nodeel.Name.Trim().ToUpper() == "APPSETTINGS")
                    {
                        // More than one appSettings element is read, each in document order. For a
                        // key that appears twice, the later entry's value is the one kept.
                        foreach (XmlNode node in nodeel)
                        {
                            // Only add elements count. Comment nodes and remove or clear elements
                            // have other names and are skipped.
                            if (node.Name.Trim().ToUpper() == "ADD")
                            {
                                // An add element with no key attribute, or a recognised key with
                                // no value attribute, throws NullReferenceException. The catch at
                                // the end then stops the whole scan, so every entry after it keeps
                                // its earlier value. Keys are trimmed and upper-cased, so posmode
                                // and POSMODE reach the same case, and a key with no case is
                                // ignored.
                                switch (Convert.ToString(node.Attributes["key"].Value).Trim().ToUpper())
                                {
                                    // The property follows GetBool, but the log level was already
                                    // fixed from the raw text search above, so this value by
                                    // itself does not change what gets logged.
                                    case "LOGDEBUGMODE":
                                        {
                                            LOG_DEBUG_MODE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("LOGDE_BUG_MODE", Convert.ToString(LOG_DEBUG_MODE));
                                            break;
                                        }

                                    // String settings copy the trimmed text. A blank entry yields
                                    // string.Empty, which replaces the default from Initialize
                                    // rather than keeping it, and the same rule applies to every
                                    // later string case that gives no other fallback.
                                    case "POSID":
                                        {
                                            POSID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("POSID", Convert.ToString(POSID));
                                            break;
                                        }

                                    case "SQLITEDB":
                                        {
                                            SQLITE_DB = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("SQLITE_DB", SQLITE_DB);
                                            break;
                                        }

                                    // The URL entries are stored as trimmed text with no check
                                    // that they form a valid address. The key spelling SERVICEURL
                                    // drops the underscore that the property name has.
                                    case "SERVICEURL":
                                        {
                                            SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("SERVICE_URL", SERVICE_URL);
                                            break;
                                        }

                                    case "SECSERVICEURL":
                                        {
                                            SEC_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("SEC_SERVICE_URL", SEC_SERVICE_URL);
                                            break;
                                        }

                                    case "INITIALSERVICEURL":
                                        {
                                            INITIAL_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("INITIAL_SERVICE_URL", INITIAL_SERVICE_URL);
                                            break;
                                        }

                                    // The STEP1 to STEP3 file-name and OS-name entries are read
                                    // independently, so any one of them can be set while the
                                    // others stay empty.
                                    case "STEP1FILENAME":
                                        {
                                            STEP1_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP1_FILE_NAME", STEP1_FILE_NAME);
                                            break;
                                        }

                                    case "STEP1OSNAME":
                                        {
                                            STEP1_OS_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP1_OS_NAME", STEP1_OS_NAME);
                                            break;
                                        }

                                    case "STEP2FILENAME":
                                        {
                                            STEP2_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP2_FILE_NAME", STEP2_FILE_NAME);
                                            break;
                                        }

                                    case "STEP2OSNAME":
                                        {
                                            STEP2_OS_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP2_OS_NAME", STEP2_OS_NAME);
                                            break;
                                        }

                                    case "STEP3FILENAME":
                                        {
                                            STEP3_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP3_FILE_NAME", STEP3_FILE_NAME);
                                            break;
                                        }

                                    case "STEP3OSNAME":
                                        {
                                            STEP3_OS_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP3_OS_NAME", STEP3_OS_NAME);
                                            break;
                                        }

                                    case "CTLSFIRMWAREFILENAME":
                                        {
                                            CTLS_FIRM_WARE_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("CTLS_FIRM_WARE_FILE_NAME", CTLS_FIRM_WARE_FILE_NAME);
                                            break;
                                        }

                                    case "CTLSFIRMWAREVERSION":
                                        {
                                            CTLS_FIRM_WARE_VERSION = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("CTLS_FIRM_WARE_VERSION", CTLS_FIRM_WARE_VERSION);
                                            break;
                                        }

                                    case "SMPRIMARYSERVICEURL":
                                        {
                                            SM_PRIMARY_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("SM_PRIMARY_SERVICE_URL", SM_PRIMARY_SERVICE_URL);
                                            break;
                                        }

                                    case "SMSECONDARYSERVICEURL":
                                        {
                                            SM_SECONDARY_SERVICE_URL = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("SM_SECONDARY_SERVICE_URL", SM_SECONDARY_SERVICE_URL);
                                            break;
                                        }

                                    // COMPORT is kept as text, unlike BAUD_RATE and DATA_SIZE,
                                    // which pass through GetIntValReg and become 0 for non-digit
                                    // text.
                                    case "COMPORT":
                                        {
                                            COMPORT = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("COMPORT", COMPORT);
                                            break;
                                        }

                                    case "ZIPCODE":
                                        {
                                            ZIP_CODE = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("ZIP_CODE", ZIP_CODE);
                                            break;
                                        }

                                    case "AUTORESTIME":
                                        {
                                            AUTO_RES_TIME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("AUTO_RES_TIME", AUTO_RES_TIME);
                                            break;
                                        }

                                    case "LOGUPLOADTIME":
                                        {
                                            LOG_UPLOAD_TIME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("LOG_UPLOAD_TIME", LOG_UPLOAD_TIME);
                                            break;
                                        }

                                    case "TRANSACTIONDELAYTIME":
                                        {
                                            TRANSACTION_DELAY_TIME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("TRANSACTION_DELAY_TIME", TRANSACTION_DELAY_TIME);
                                            break;
                                        }

                                    // Unlike the plain string cases, a blank entry falls back to
                                    // "16", the same value Initialize uses, so clearing the value
                                    // does not blank the device code.
                                    case "CCTDEVICECODE":
                                        {
                                            BELTETRA_DEVICE_CODE = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? "16" : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("CCTDEVICECODE", BELTETRA_DEVICE_CODE);
                                            break;
                                        }

                                    // ISOLDSTDSDK is parsed with GetBool here, so value="Y" gives
                                    // true. The IS_OLD_STDSDK text search above, which set the log
                                    // level, would not have matched that spelling.
                                    case "ISOLDSTDSDK":
                                        {
                                            ISOLDSTDSDK = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("ISOLDSTDSDK", Convert.ToString(ISOLDSTDSDK));
                                            break;
                                        }

                                    // A blank entry restores 6.10, matching Initialize, and any
                                    // other text is stored without checking its format.
                                    case "ADSDKSPECVERSION":
                                        {
                                            ADSDKSPECVERSION = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? "6.10" : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("ADSDKSPECVERSION", ADSDKSPECVERSION);
                                            break;
                                        }

                                    // A blank entry restores "50", but text such as "abc" is
                                    // stored as "abc", because nothing converts these limits to
                                    // numbers here.
                                    case "OFFTXNCOUNTLIMIT":
                                        {
                                            OFFTXNCOUNTLIMIT = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? "50" : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("OFF_TXN_COUNT_LIMIT", OFFTXNCOUNTLIMIT);
                                            break;
                                        }

                                    case "OFFTXNAMOUNTLIMIT":
                                        {
                                            OFFTXNAMOUNTLIMIT = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? "50" : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("OFF_TXN_AMOUNT_LIMIT", OFFTXNAMOUNTLIMIT);
                                            break;
                                        }

                                    case "FORMAGENTFILENAME":
                                        {
                                            FORMAGENTFILENAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("FORMAGENTFILENAME", FORMAGENTFILENAME);
                                            break;
                                        }

                                    case "SLAVEIP":
                                        {
                                            SLAVEIP = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("SLAVE_IP", SLAVEIP);
                                            break;
                                        }

                                    case "MASTERIP":
                                        {
                                            MASTERIP = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value.Trim());
                                            WriteDebugLog("MASTER_IP", MASTERIP);
                                            break;
                                        }

                                    // Boolean settings all go through GetBool. Y, YES, T, TRUE or
                                    // 1, in any case, give true, and everything else, including a
                                    // blank value, gives false and overwrites the default.
                                    case "TRAININGMODE":
                                        {
                                            TRAINING_MODE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("TRAINING_MODE", Convert.ToString(TRAINING_MODE));
                                            break;
                                        }

                                    case "AESENABLED":
                                        {
                                            AES_ENABLED = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("AES_ENABLED", Convert.ToString(AES_ENABLED));
                                            break;
                                        }

                                    case "ISREGISTERED":
                                        {
                                            IS_REGISTERED = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            // IS_REGISTERED and TIME_OUT are the only settings
                                            // logged through WriteInfoLog, so they reach the log
                                            // even when the root level is Info. The other cases
                                            // use WriteDebugLog, whose lines are dropped at that
                                            // level.
                                            WriteInfoLog("IS_REGISTERED", Convert.ToString(IS_REGISTERED));
                                            break;
                                        }

                                    case "ISCCTREGISTERED":
                                        {
                                            IS_BELTETRA_REGISTERED = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("IS_BELTETRA_REGISTERED", Convert.ToString(IS_BELTETRA_REGISTERED));
                                            break;
                                        }

                                    case "ADEAVAILABLE":
                                        {
                                            ADE_AVAILABLE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("ADE_AVAILABLE", Convert.ToString(ADE_AVAILABLE));
                                            break;
                                        }

                                    case "SMALLOW":
                                        {
                                            SMALLOW = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("SMALLOW", Convert.ToString(SMALLOW));
                                            break;
                                        }

                                    case "UPGRADEAESDK":
                                        {
                                            UPGRADE_AESDK = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("UPGRADE_AESDK", Convert.ToString(UPGRADE_AESDK));
                                            break;
                                        }

                                    case "UPLOADLOG":
                                        {
                                            UPLOAD_LOG = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("UPLOAD_LOG", Convert.ToString(UPLOAD_LOG));
                                            break;
                                        }

                                    case "SKIPADECHECK":
                                        {
                                            SKIP_ADE_CHECK = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("SKIP_ADE_CHECK", Convert.ToString(SKIP_ADE_CHECK));
                                            break;
                                        }

                                    case "SENDRECEIPTDATA":
                                        {
                                            SENDRECEIPTDATA = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("SENDRECEIPTDATA", Convert.ToString(SENDRECEIPTDATA));
                                            break;
                                        }

                                    // ISJSON is the key for the one boolean property that
                                    // Initialize does not reset, so without this entry IS_JSON
                                    // keeps whatever it held before the call.
                                    case "ISJSON":
                                        {
                                            IS_JSON = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("IS_JSON", Convert.ToString(IS_JSON));
                                            break;
                                        }

                                    // The key BYPASSCERT is shorter than the property
                                    // BYPASS_CERTIFICATE, and the log label uses the key spelling.
                                    case "BYPASSCERT":
                                        {
                                            BYPASS_CERTIFICATE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("BYPASSCERT", Convert.ToString(BYPASS_CERTIFICATE));
                                            break;
                                        }

                                    case "SENDREGREQUESTVIACCT":
                                        {
                                            SENDREGREQUESTVIACCT = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("SENDREGREQUESTVIACCT", Convert.ToString(SENDREGREQUESTVIACCT));
                                            break;
                                        }

                                    case "INSTALLCTLSFIRMWARE":
                                        {
                                            INSTALLCTLSFIRMWARE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("INSTALLCTLSFIRMWARE", Convert.ToString(INSTALLCTLSFIRMWARE));
                                            break;
                                        }

                                    case "OFFLINEENABLED":
                                        {
                                            OFFLINEENABLED = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("OFFLINE_ENABLED", Convert.ToString(OFFLINEENABLED));
                                            break;
                                        }

                                    case "HIDECARDBINRANGE":
                                        {
                                            HIDECARDBINRANGE = GetBool(Convert.ToString(node.Attributes["value"].Value).Trim());
                                            WriteDebugLog("HIDECARDBINRANGE", Convert.ToString(HIDECARDBINRANGE));
                                            break;
                                        }

                                    // Numeric settings use GetIntValReg, which accepts only ASCII
                                    // digits. "2" gives 2, while "-1", "2.0", a blank value or a
                                    // number above int.MaxValue all give 0 and overwrite the
                                    // default, and a POS_MODE of 0 matches no POS_MODE_TYPE
                                    // member.
                                    case "POSMODE":
                                        {
                                            POS_MODE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("POS_MODE", Convert.ToString(POS_MODE));
                                            break;
                                        }

                                    // A blank PORTNO entry sets PORT_NO to 0, not 15583.
                                    case "PORTNO":
                                        {
                                            PORT_NO = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("PORT_NO", Convert.ToString(PORT_NO));
                                            break;
                                        }

                                    case "STOREID":
                                        {   
                                            STORE_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STORE_ID", Convert.ToString(STORE_ID));
                                            break;
                                        }

                                    // A CORPORATEID with letters, or one longer than int allows,
                                    // gives 0, which is also the default.
                                    case "CORPORATEID":
                                        {
                                            CORPORATE_ID = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("CORPORATE_ID", Convert.ToString(CORPORATE_ID));
                                            break;
                                        }

                                    case "DATASIZE":
                                        {
                                            DATA_SIZE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("DATA_SIZE", Convert.ToString(DATA_SIZE));
                                            break;
                                        }

                                    // The key AUTHTIMEOUT fills AUTH_TIME_OUT, whose default is
                                    // 24. The alias table gives no key for this property.
                                    case "AUTHTIMEOUT":
                                        {
                                            AUTH_TIME_OUT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("AUTH_TIME_OUT", Convert.ToString(AUTH_TIME_OUT));
                                            break;
                                        }

                                    // The key CCTPORT fills BELTETRA_PORT, whose default is 8030.
                                    // A blank entry gives 0.
                                    case "CCTPORT":
                                        {
                                            BELTETRA_PORT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("BELTETRA_PORT", Convert.ToString(BELTETRA_PORT));
                                            break;
                                        }

                                    // For example, value="123" gives 123, and value=" " is trimmed
                                    // to empty and gives 0, the same as the default.
                                    case "CURRENCYCODE":
                                        {
                                            CURRENCY_CODE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("CURRENCY_CODE", Convert.ToString(CURRENCY_CODE));
                                            break;
                                        }

                                    // AUTORESTART is numeric, while the AUTORESTIME key above
                                    // fills the separate string property AUTO_RES_TIME.
                                    case "AUTORESTART":
                                        {
                                            AUTO_RESTART = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("AUTO_RESTART", Convert.ToString(AUTO_RESTART));
                                            break;
                                        }

                                    // TIMEOUT fills TIME_OUT: value="90" gives 90, and value="1.5"
                                    // gives 0, replacing the default of 180.
                                    case "TIMEOUT":
                                        {
                                            TIME_OUT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteInfoLog("TIME_OUT", Convert.ToString(TIME_OUT));
                                            break;
                                        }

                                    // A blank BATCHUPLOADINGTIME entry gives an empty string in
                                    // place of the 23:00 default.
                                    case "BATCHUPLOADINGTIME":
                                        {
                                            BATCH_UPLOADING_TIME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BATCH_UPLOADING_TIME", Convert.ToString(BATCH_UPLOADING_TIME));
                                            break;
                                        }

                                    // The value stays a string. A blank entry gives an empty
                                    // string rather than 120, and non-numeric text is kept as
                                    // written.
                                    case "BATCHUPLOADINGTIMEOUT":
                                        {
                                            BATCH_UPLOADING_TIME_OUT = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BATCH_UPLOADING_TIME_OUT", Convert.ToString(BATCH_UPLOADING_TIME_OUT));
                                            break;
                                        }

                                    // A blank or non-digit PURGELOGFILES entry gives 0, which is
                                    // also its default.
                                    case "PURGELOGFILES":
                                        {
                                            PURGE_LOG_FILES = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("PURGE_LOG_FILES", Convert.ToString(PURGE_LOG_FILES));
                                            break;
                                        }

                                    // A blank or non-numeric entry gives 0, replacing the default
                                    // interval of 5.
                                    case "SENDXVERTIMEINTERVAL":
                                        {
                                            SEND_XVER_TIME_INTERVAL = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("SEND_XVER_TIME_INTERVAL", Convert.ToString(SEND_XVER_TIME_INTERVAL));
                                            break;
                                        }

                                    case "CCTMERCHANTID":
                                        {
                                            BELTETRA_MERCHANT_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BELTETRA_MERCHANT_ID", Convert.ToString(BELTETRA_MERCHANT_ID));
                                            break;
                                        }

                                    case "CCTSTOREID":
                                        {
                                            BELTETRA_STORE_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BELTETRA_STORE_ID", Convert.ToString(BELTETRA_STORE_ID));
                                            break;
                                        }

                                    case "CCTSERIALNUMBER":
                                        {
                                            BELTETRA_SERIAL_NUMBER = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BELTETRA_SERIAL_NUMBER", Convert.ToString(BELTETRA_SERIAL_NUMBER));
                                            break;
                                        }

                                    case "CCTZIPCODE":
                                        {
                                            BELTETRA_ZIP_CODE = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BELTETRA_ZIP_CODE", Convert.ToString(BELTETRA_ZIP_CODE));
                                            break;
                                        }

                                    case "SMREQUESTINTERVAL":
                                        {
                                            SM_REQUEST_INTERVAL = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("SM_REQUEST_INTERVAL", Convert.ToString(SM_REQUEST_INTERVAL));
                                            break;
                                        }

                                    case "CCTTERMINALID":
                                        {
                                            BELTETRA_TERMINAL_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("BELTETRA_TERMINAL_ID", Convert.ToString(BELTETRA_TERMINAL_ID));
                                            break;
                                        }

                                    // Only a digit string survives here. The alias table has no
                                    // entry for SDKREGMODE.
                                    case "SDKREGMODE":
                                        {
                                            SDKREGMODE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("SDKREGMODE", Convert.ToString(SDKREGMODE));
                                            break;
                                        }

                                    // MASTERORSLAVE, SLAVEPORT and MASTERPORT are numeric, while
                                    // the matching SLAVEIP and MASTERIP entries above are stored
                                    // as text.
                                    case "MASTERORSLAVE":
                                        {
                                            MASTERORSLAVE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("MASTER_OR_SLAVE", Convert.ToString(MASTERORSLAVE));
                                            break;
                                        }

                                    case "SLAVEPORT":
                                        {
                                            SLAVEPORT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("SLAVE_PORT", Convert.ToString(SLAVEPORT));
                                            break;
                                        }

                                    case "MASTERPORT":
                                        {
                                            MASTERPORT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("MASTER_PORT", Convert.ToString(MASTERPORT));
                                            break;
                                        }

                                    // The default of 30 becomes 0 if the DUALBOSYNCTIMEOUT entry
                                    // is blank.
                                    case "DUALBOSYNCTIMEOUT":
                                        {
                                            DUALBOSYNCTIMEOUT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("DUALBO_SYNC_TIMEOUT", Convert.ToString(DUALBOSYNCTIMEOUT));
                                            break;
                                        }

                                    // The key CONNECTTIMEOUTINPER fills
                                    // CONNECT_TIMEOUT_IN_PERCENT: value="50" gives 50, while
                                    // value="50%" fails the digit check and gives 0.
                                    case "CONNECTTIMEOUTINPER":
                                        {
                                            CONNECT_TIMEOUT_IN_PERCENT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("CONNECT_TIMEOUT_IN_PERCENT", Convert.ToString(CONNECT_TIMEOUT_IN_PERCENT));
                                            break;
                                        }

                                    case "ADKAUTOINSTALLATIONTYPE":
                                        {
                                            ADKAUTOINSTALLATIONTYPE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("ADKAUTOINSTALLATIONTYPE", Convert.ToString(ADKAUTOINSTALLATIONTYPE));
                                            break;
                                        }

                                    case "FILEPUSHTIMEOUT":
                                        {
                                            FILEPUSHTIMEOUT = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("FILEPUSHTIMEOUT", Convert.ToString(FILEPUSHTIMEOUT));
                                            break;
                                        }

                                    // Each entry matches at most one case, so the order of cases
                                    // in this switch has no effect on the result, only the order
                                    // of entries in the file does.
                                    case "MERCHANTID":
                                        {
                                            MERCHANT_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("MERCHANT_ID", Convert.ToString(MERCHANT_ID));   
                                            break;
                                        }
                                    case "TERMINALID":
                                        {
                                            TERMINAL_ID = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("TERMINAL_ID", Convert.ToString(TERMINAL_ID));
                                            break;
                                        }

                                    // For example, value="9600" gives 9600, and a blank entry
                                    // gives 0, which is also the default.
                                    case "BAUDRATE":
                                        {
                                            BAUD_RATE = GetIntValReg(Convert.ToString(node.Attributes["value"].Value.Trim()));
                                            WriteDebugLog("BAUD_RATE", Convert.ToString(BAUD_RATE));
                                            break;
                                        }

                                    case "STEP5APSPFILENAME":
                                        {
                                            STEP5_APSP_FILE_NAME = string.IsNullOrEmpty(Convert.ToString(node.Attributes["value"].Value).Trim()) ? string.Empty : Convert.ToString(node.Attributes["value"].Value).Trim();
                                            WriteDebugLog("STEP5_APSP_FILE_NAME", STEP5_APSP_FILE_NAME);
                                            break;
                                        }

                                    case "CCTLOCKDURATION":
                                        {
                                            // Unlike the GetIntValReg cases, a non-numeric or
                                            // empty value keeps the current value.
                                            int lockDuration;
                                            // int.TryParse with default options accepts a leading
                                            // sign, so "-3" gives -3, where GetIntValReg would
                                            // give 0.
                                            if (int.TryParse(Convert.ToString(node.Attributes["value"].Value.Trim()), out lockDuration))
                                                CCTLOCKDURATION = lockDuration;
                                            WriteDebugLog("BELTETRA_LOCK_DURATION", Convert.ToString(CCTLOCKDURATION));
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading or scanning ends up here. It is logged and not
                // rethrown, so callers, the static constructor included, see a normal return with
                // the properties read so far.
                Log.Fatal(AesdkMethod.GetThreadID() + "Error in ReadValuesFromConfig : " + ex.Message);
            }
            // This runs on every path, including the early returns inside the try.
            finally
            {
                // Closing releases the read handle, so that the UpdateConfigSettings overloads can
                // later open the same file and save it.
                fileStream.Close();
            }
        }

        /// <summary>
        /// used for update config setting
        /// </summary>
        /// <param name="key">key element</param>
        /// <param name="value">value element</param>
        public static void UpdateConfigSettings(string key, string value)
        {
            // Writes one value straight to the file and leaves the matching property unchanged.
            // Code reading AesdkConfig keeps the old value until ReadValuesFromConfig runs again.
            try
            {
                // The log text names AddUpdateAppSettings rather than this method's own name, so
                // searches of the log need that spelling.
                Log.Info(AesdkMethod.GetThreadID() + "In AddUpdateAppSettings: " + key);
                // The path choice differs from ReadValuesFromConfig. With ADSDK_DLL_PATH set, the
                // target is TelbedorEnterpriseSDK.config in that folder. Otherwise it is the
                // base-directory exe.config, even when only the .config file exists there, and a
                // missing file makes Load throw, which the catch below logs.
                if (!string.IsNullOrEmpty(ADSDK_DLL_PATH))
                    strConfigFilePath = ADSDK_DLL_PATH + @"\TelbedorEnterpriseSDK.config";
                else
                    strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.exe.config";

                // The file is loaded fresh on each call, so edits already in it are kept and only
                // the value attributes of matching keys change.
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strConfigFilePath);
                const string xPath = "//configuration/appSettings";
                // The XPath is case-sensitive, unlike the upper-cased checks used when reading. A
                // file with appSettings in another case gives null here, the loop then throws
                // NullReferenceException, and nothing is saved. SelectSingleNode also returns only
                // the first appSettings element, so entries in a later one are never updated.
                XmlNode node = xmlDoc.SelectSingleNode(xPath);
                // Matching is exact and case-sensitive, so key "posmode" does not update an entry
                // written POSMODE. Every matching entry is updated. A key with no entry adds
                // nothing, but the file is still saved.
                foreach (XmlNode chnode in node.ChildNodes)
                {
                    // A child without a key attribute, such as an XML comment, is skipped.
                    if (chnode.Attributes != null && chnode.Attributes["key"] != null && chnode.Attributes["key"].Value == key)
                    {
                        // The value may be empty, so this overload can blank a setting. A matching
                        // entry with no value attribute throws here instead, and because Save
                        // comes after the loop, the file is then left untouched.
                        chnode.Attributes["value"].Value = value;
                    }
                }
                // Saving rewrites the whole document, including the entries that were not changed.
                xmlDoc.Save(strConfigFilePath);
            }
            catch (ConfigurationErrorsException ex)
            {
                // Both handlers log the same text and neither rethrows, so a failed update shows
                // up only in the log.
                Log.Error(AesdkMethod.GetThreadID() + "Error in AddUpdateAppSettings: " + ex.Message);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in AddUpdateAppSettings: " + ex.Message);
            }
        }

        /// <summary>
        /// add/update config setting
        /// </summary>
        /// <param name="appSettings">key/value dictionary</param>
        /// <param name="filePath">Config File Path</param>
        public static void UpdateConfigSettings(Dictionary<string, string> appSettings, string filePath = null)
        {
            // Applies several pairs with one load and one save. Every matched entry is written
            // together, and an exception before Save leaves the file unchanged.
            try
            {
                // A null dictionary throws NullReferenceException here, which the general catch
                // logs, and no file is touched.
                Log.Info(AesdkMethod.GetThreadID() + "In AddUpdateAppSettings - No of settings to update: " + appSettings.Count);
                // A filePath is used only when it names an existing file. Otherwise the choice
                // falls through silently to the ADSDK_DLL_PATH rule or the base-directory rule of
                // the single-entry overload, so a mistyped path updates the default file instead.
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    strConfigFilePath = filePath;
                else if (!string.IsNullOrEmpty(ADSDK_DLL_PATH))
                    strConfigFilePath = ADSDK_DLL_PATH + @"\TelbedorEnterpriseSDK.config";
                else
                    strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TelbedorEnterpriseSDK.exe.config";
                
                Log.Info(AesdkMethod.GetThreadID() + "Config Path: " + strConfigFilePath);
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strConfigFilePath);
                const string xPath = "//configuration/appSettings";
                XmlNode node = xmlDoc.SelectSingleNode(xPath);
                // Every pair is tried against each child node, so the work grows with the number
                // of entries times the number of pairs. Comments and other nodes without a key
                // attribute match nothing.
                foreach (XmlNode chnode in node.ChildNodes)
                {
                    foreach(KeyValuePair<string, string> item in appSettings)
                    {
                        // Pairs with an empty key or empty value are skipped, so this overload
                        // cannot clear a setting. A pair of POSMODE and an empty value leaves the
                        // file's POSMODE entry as it is.
                        if (!string.IsNullOrEmpty(item.Value) && !string.IsNullOrEmpty(item.Key))
                        {
                            if (chnode.Attributes != null && chnode.Attributes["key"] != null && chnode.Attributes["key"].Value == item.Key)
                            {
                                // Both the key and the new value are written to the Info log for
                                // each entry that matches.
                                Log.Info(AesdkMethod.GetThreadID() + "AddUpdateAppSettings Key: " + item.Key + ", Value: " + item.Value);
                                chnode.Attributes["value"].Value = item.Value;
                                Log.Info(AesdkMethod.GetThreadID() + "AddUpdateAppSettings: Value has been updated");
                            }
                        }
                    }
                }
                xmlDoc.Save(strConfigFilePath);
            }
            catch (ConfigurationErrorsException ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in AddUpdateAppSettings: " + ex.Message);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in AddUpdateAppSettings: " + ex.Message);
            }
        }

        /// <summary>
        /// used for write debug log
        /// </summary>
        /// <param name="strLogData">log data</param>
        /// <param name="strValue">value</param>
        public static void WriteDebugLog(string strLogData, string strValue)
        {
            // Builds the line from the prefix returned by AesdkMethod.GetThreadID, then
            // "AESDK_CONFIG.", the label, " : " and the value. Label PORT_NO with value 15583
            // gives "AESDK_CONFIG.PORT_NO : 15583" after the prefix. Exceptions are swallowed, so
            // a logging failure never interrupts ReadValuesFromConfig.
            try
            {
                // This is written at Debug level, so it appears only when the logger's effective
                // level allows Debug, for example after ReadValuesFromConfig finds the
                // LOGDEBUGMODE text.
                Log.Debug(AesdkMethod.GetThreadID() + "AESDK_CONFIG." + strLogData + " : " + strValue);
            }
            catch
            {
                // empty block
            }
        }

        /// <summary>
        /// used for writing the info log
        /// </summary>
        /// <param name="strLogData">log data</param>
        /// <param name="strValue">value</param>
        public static void WriteInfoLog(string strLogData, string strValue)
        {
            // Same format as WriteDebugLog but at Info level. ReadValuesFromConfig uses it for
            // IS_REGISTERED and TIME_OUT.
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "AESDK_CONFIG." + strLogData + " : " + strValue);
            }
            catch
            {
                // empty block
            }
        }

        /// <summary>
        /// Converts the string to bool value
        /// </summary>
        /// <param name="strvalue">String value</param>
        /// <returns>Return bool</returns>
        public static bool GetBool(string strvalue)
        {
            // Matching is done on the trimmed, upper-cased text. "yes", " True ", "t" and "1" give
            // true, while "no", "F" and "0" give false. Anything else, such as "2" or "on", and
            // null or empty input, also give false.
            try
            {
                if (!string.IsNullOrEmpty(strvalue))
                {
                    // The false list is checked first, but the two lists share no entry, so their
                    // order does not change the result.
                    if (strvalue.Trim().ToUpper() == "N" || strvalue.Trim().ToUpper() == "NO" || strvalue.Trim().ToUpper() == "F" || strvalue.Trim().ToUpper() == "FALSE" || strvalue.Trim().ToUpper() == "0")
                    {
                        return false;
                    }
                    if (strvalue.Trim().ToUpper() == "Y" || strvalue.Trim().ToUpper() == "YES" || strvalue.Trim().ToUpper() == "T" || strvalue.Trim().ToUpper() == "TRUE" || strvalue.Trim().ToUpper() == "1")
                    {
                        return true;
                    }
                    // Text that is in neither list lands here and counts as false, the same as an
                    // explicit false word.
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Convert string to int
        /// </summary>
        /// <param name="strNumber">String number to convert int number</param>
        /// <returns>Return int</returns>
        static int GetInt(string strNumber)
        {
            // Empty input returns 0 before parsing. Convert.ToInt32 allows surrounding spaces and
            // a sign, so " -12 " gives -12, and it returns 0 for a null string. Text that is not a
            // number, or that overflows int, throws and is mapped to 0 by the catch.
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
        /// Convert String to Int value
        /// </summary>
        /// <param name="strNumber">String value convert to int value</param>
        /// <returns>Return int</returns>
        static int GetIntVal(string strNumber)
        {
            // int.TryParse returns false for null, empty, non-numeric or out-of-range text and
            // leaves num at 0, so all of these give 0. "42" and "-7" parse as written.
            int num;
            try
            {
                if (int.TryParse(strNumber, out num))
                {
                    return num;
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
        /// Convert String to Int value
        /// </summary>
        /// <param name="strNumber">String value convert to int value</param>
        /// <returns>Return int</returns>
        static int GetIntValReg(string strNumber)
        {
            // The pattern ^[0-9]*$ admits only ASCII digits, and because of the * it also admits
            // the empty string. "" passes the test, Convert.ToInt32 throws FormatException, and
            // the catch returns 0. A digit string above 2147483647 throws OverflowException and
            // also gives 0, and null makes Regex.IsMatch throw, which again gives 0.
            try
            {
                if (Regex.IsMatch(strNumber, "^[0-9]*$"))
                {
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
        /// Convert String to Long value
        /// </summary>
        /// <param name="strNumber">String value convert to long value</param>
        /// <returns>Return long</returns>
        static long GetLong(string strNumber)
        {
            // Works like GetInt with a 64-bit result, so "3000000000" gives 3000000000 where
            // GetInt gives 0. Empty input, non-numeric text and overflow give 0.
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
        /// Convert String to Long value
        /// </summary>
        /// <param name="strNumber">String value convert to long value</param>
        /// <returns>Return long</returns>
        static long GetLongVal(string strNumber)
        {
            // The long.TryParse counterpart of GetIntVal: a leading sign and surrounding spaces
            // are accepted, and any failure, null included, gives 0.
            long num;
            try
            {
                if (long.TryParse(strNumber, out num))
                {
                    return num;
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
        /// Convert String to Long value
        /// </summary>
        /// <param name="strNumber">String value convert to long value</param>
        /// <returns>Return long</returns>
        static long GetLongValReg(string strNumber)
        {
            // Uses the same digits-only check as GetIntValReg, widened to long. "3000000000" gives
            // 3000000000, while "", "-1" and any digit string above 9223372036854775807 give 0.
            try
            {
                if (Regex.IsMatch(strNumber, "^[0-9]*$"))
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
        #endregion
    }
}
