using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using TransactionManager.DbManager;
using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;

namespace TransactionManager.StateManager
{
    public class ClSMAlertRequest
    {
        /// <summary>
        /// Every message from this class goes to the logger named "SMFILEAPPENDER", and each one
        /// starts with the value of GlobalVar.gThreadNo(1).
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SMFILEAPPENDER");
        /// <summary>
        /// The Resolve helpers use this instance to read the stored status for a terminal and its
        /// "e"-prefixed code before deciding whether to send a resolve. InsertIntoDB creates its
        /// own ClSMHelper and does not use this one.
        /// </summary>
        ClSMHelper objSMHelper = new ClSMHelper();
        /// <summary>
        /// Stamped once at the start of CreateSMAlertRequest and read again by InsertIntoDB. As a
        /// result, the m23/m24 values inside the JSON and the AlertDate/AlertTime columns of the
        /// stored row carry the same stamp. InsertIntoDB depends on CreateSMAlertRequest having set
        /// both first.
        /// </summary>
        private string strAlertDate = string.Empty;
        private string strAlertTime = string.Empty;
        /// <summary>
        /// These message parts are rebuilt at the start of every CreateSMAlertRequest call. They
        /// pass data between that method and SetM21Parameters within one call and carry no meaning
        /// from one call to the next.
        /// </summary>
        private M17 objM17;
        private M20 objM20;
        private M21 objM21;
        private JsonRequest objJsonRequest;
        /// <summary>
        /// Holds the code-specific values copied from the request. CreateSMAlertRequest fills only
        /// the fields for the current code, plus m22, and SetM21Parameters reads them back using
        /// the same code.
        /// </summary>
        private clsM21parameters m21;

        /// <summary>
        /// create/resolve alert request
        /// </summary>
        /// <param name="objReq"></param>
        /// <param name="refBoolResult"></param>
        public void CreateSMAlertRequest(ClSMRequestParameter objReq, ref bool refBoolResult)
        {
            // The whole build runs inside one try. Any exception while copying values, serializing
            // or trimming is logged and swallowed, so the caller learns of a failure only through
            // refBoolResult. This method never sets that flag itself; only a successful insert in
            // InsertIntoDB turns it true.
            try
            {
                // Two-digit month, two-digit day and four-digit year give an eight-character date.
                // The time uses the 24-hour clock, so 14:05:09 becomes "140509". Both values come
                // from the local clock.
                strAlertDate = System.DateTime.Now.ToString("MMddyyyy");
                strAlertTime = System.DateTime.Now.ToString("HHmmss");
                // All five holders are replaced on every call, so values copied for an earlier
                // alert code cannot leak into this message. In particular, m21 starts with none of
                // its p fields set.
                objJsonRequest = new JsonRequest();
                m21 = new clsM21parameters();
                objM17 = new M17();
                objM20 = new M20();
                objM21 = new M21();
           
                #region Alert Status

                // A true AlertStatus builds a raise: its detail list carries the code's values and
                // ends with m22 set to "Y". A false AlertStatus builds a resolve: its detail list
                // holds only m22 set to "N".
                if (objReq.AlertStatus)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Assigning alert generation request params");
                    // Every branch in this chain follows one pattern. M19 becomes "e" plus the
                    // code, so "01" gives "e01"; M22 becomes "Y"; and the code's values are copied
                    // into m21 for SetM21Parameters to emit in order. Code "01" copies seven
                    // values, emitted as keys p01_1 to p01_7. No helper in this class raises "01",
                    // so the caller must fill the P01 properties.
                    if (objReq.M18 == "01")
                    {
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p01_1_currentEcrURL = objReq.P01_1_currentEcrURL;
                        m21.p01_2_lastNetworkConnection = objReq.P01_2_lastNetworkConnection;
                        m21.p01_3_deviceIP = objReq.P01_3_deviceIP;
                        m21.p01_4_comPort = objReq.P01_4_comPort;
                        m21.p01_5_baudRate = objReq.P01_5_baudRate;
                        m21.p01_6_dataSize = objReq.P01_6_dataSize;
                        m21.p01_7_parity = objReq.P01_7_parity;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating FormFactorPOScommunicationFailure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "02")
                    {
                        // Code "02" gives "e02" and copies five values, emitted as p02_1 to p02_5.
                        // These come straight from the caller, because no helper here raises this
                        // code.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p02_1_transSequenceNumber = objReq.P02_1_transSequenceNumber;
                        m21.p02_2_transDateTime = objReq.P02_2_transDateTime;
                        m21.p02_3_lastFourDigitOfCard = objReq.P02_3_lastFourDigitOfCard;
                        m21.p02_4_transAmount = objReq.P02_4_transAmount;
                        m21.p02_5_posTicketNumber = objReq.P02_5_posTicketNumber;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating DuplicateTransactions ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "03")
                    {
                        // Code "03" gives "e03", the key ResolveHostResponseTimeoutAlert checks.
                        // CreateHostResponseTimeoutAlert fills all eight values. The property
                        // names mix an upper-case P (P03_1 to P03_4) with a lower-case p (p03_5 to
                        // p03_8), and each spelling must match ClSMRequestParameter exactly.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p03_1_timeOutTimeBetweenBELTETRAAndHost = objReq.P03_1_timeOutTimeBetweenBELTETRAAndHost;
                        m21.p03_2_timeOutWithDLL = objReq.P03_2_timeOutWithDLL;
                        m21.p03_3_transSequenceNumber = objReq.P03_3_transSequenceNumber;
                        m21.p03_4_transDateTime = objReq.P03_4_transDateTime;
                        m21.p03_5_transAmount = objReq.p03_5_transAmount;
                        m21.p03_6_transType = objReq.p03_6_transType;
                        m21.p03_7_lastFourDigitOfCard = objReq.p03_7_lastFourDigitOfCard;
                        m21.p03_8_transMode = objReq.p03_8_transMode;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating FormFactorResponseTimeout ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "04")
                    {
                        // Code "04" gives "e04", the key ResolveHostCommunicationFailureAlert
                        // checks. CreateHostCommunicationFailureAlert fills all nine values, which
                        // are emitted as p04_1 to p04_9.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p04_1_hostURL1 = objReq.p04_1_hostURL1;
                        m21.p04_2_hostURL2 = objReq.p04_2_hostURL2;
                        m21.p04_3_port1 = objReq.p04_3_port1;
                        m21.p04_4_port2 = objReq.p04_4_port2;
                        m21.p04_5_transType = objReq.p04_5_transType;
                        m21.p04_6_lastFourDigitOfCard = objReq.p04_6_lastFourDigitOfCard;
                        m21.p04_7_transAmount = objReq.p04_7_transAmount;
                        m21.p04_8_transMode = objReq.p04_8_transMode;
                        m21.p04_9_lastNetworkConnection = objReq.p04_9_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating FormFactorHostCommunicationFailure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "05")
                    {
                        // Code "05" gives "e05" and copies five values, emitted as p05_1 to p05_5.
                        // No helper in this class raises it, so the caller supplies every value.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p05_1_downloadedApplicationVersion = objReq.p05_1_downloadedApplicationVersion;
                        m21.p05_2_updatedScheduledDate = objReq.p05_2_updatedScheduledDate;
                        m21.p05_3_oldApplicationVersion = objReq.p05_3_oldApplicationVersion;
                        m21.p05_4_scpServerAddress = objReq.p05_4_scpServerAddress;
                        m21.p05_5_scpPort = objReq.p05_5_scpPort;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating ApplicationDownloadFailure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "06")
                    {
                        // Code "06" gives "e06" and copies six values, emitted as p06_1 to p06_6.
                        // The caller supplies them all.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p06_1_imageName = objReq.p06_1_imageName;
                        m21.p06_2_imageLocation = objReq.p06_2_imageLocation;
                        m21.p06_3_imageType = objReq.p06_3_imageType;
                        m21.p06_4_scpServerAddress = objReq.p06_4_scpServerAddress;
                        m21.p06_5_scpPort = objReq.p06_5_scpPort;
                        m21.p06_6_imageFileSize = objReq.p06_6_imageFileSize;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating AdvertisementImagesDownloadFailure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "07")
                    {
                        // Code "07" gives "e07". CreatePendingSignatureUploadAlert fills the four
                        // values: three counts converted to strings and the last connection time.
                        // They are emitted as p07_1 to p07_4.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p07_1_remainingSignCountToUpload = objReq.p07_1_remainingSignCountToUpload;
                        m21.p07_2_totalOfflineSignCount = objReq.p07_2_totalOfflineSignCount;
                        m21.p07_3_signFolderSize = objReq.p07_3_signFolderSize;
                        m21.p07_4_lastNetworkConnection = objReq.p07_4_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating PendingSignatureUploads ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "08")
                    {
                        // Code "08" gives "e08", the key ResolveOfflineModeAlert checks.
                        // CreateOfflineModeAlert fills the four values, emitted as p08_1 to p08_4.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p08_1_totalOfflineTxnLimitPerDay = objReq.p08_1_totalOfflineTxnLimitPerDay;
                        m21.p08_2_pendingOfflineTransToUpload = objReq.p08_2_pendingOfflineTransToUpload;
                        m21.p08_3_formFactorOfflineReason = objReq.p08_3_formFactorOfflineReason;
                        m21.p08_4_lastNetworkConnection = objReq.p08_4_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating OfflineMode ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "09")
                    {
                        // Code "09" gives "e09" and copies five caller-supplied values, emitted as
                        // p09_1 to p09_5.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p09_1_zipCode = objReq.p09_1_zipCode;
                        m21.p09_2_responseMessage = objReq.p09_2_responseMessage;
                        m21.p09_3_dummyMerchantID = objReq.p09_3_dummyMerchantID;
                        m21.p09_4_dummyStoreID = objReq.p09_4_dummyStoreID;
                        m21.p09_5_lastNetworkConnection = objReq.p09_5_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating RegistrationFailedonFormFactor ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "10")
                    {
                        // Code "10" gives "e10" and copies eight caller-supplied values, emitted
                        // as p10_1 to p10_8.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p10_1_currentEcrURL = objReq.p10_1_currentEcrURL;
                        m21.p10_2_lastNetworkConnection = objReq.p10_2_lastNetworkConnection;
                        m21.p10_3_gatewayPingStatus = objReq.p10_3_gatewayPingStatus;
                        m21.p10_4_hostConnectStatus = objReq.p10_4_hostConnectStatus;
                        m21.p10_5_dnsLookupStatus = objReq.p10_5_dnsLookupStatus;
                        m21.p10_6_posConnectiviyStatus = objReq.p10_6_posConnectiviyStatus;
                        m21.p10_7_giftCardTestTransStatus = objReq.p10_7_giftCardTestTransStatus;
                        m21.p10_8_creditCardTestTransStatus = objReq.p10_8_creditCardTestTransStatus;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Network Diagnostics Performed on Form Factor ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "11")
                    {
                        // Code "11" gives "e11" and copies three caller-supplied values, emitted
                        // as p11_1 to p11_3.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p11_1_currentEcrURL = objReq.p11_1_currentEcrURL;
                        m21.p11_2_previousEcrURL = objReq.p11_2_previousEcrURL;
                        m21.p11_3_lastNetworkConnection = objReq.p11_3_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Register Type Changed Manually ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "12")
                    {
                        // Code "12" gives "e12" and copies four caller-supplied values, emitted as
                        // p12_1 to p12_4.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p12_1_currentEcrURL = objReq.p12_1_currentEcrURL;
                        m21.p12_2_previousEcrURL = objReq.p12_2_previousEcrURL;
                        m21.p12_3_availableEvmeVexPs = objReq.p12_3_availableEvmeVexPs;
                        m21.p12_4_portNo = objReq.p12_4_portNo;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Scan and Trace POS Location ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "13")
                    {
                        // Code "13" gives "e13" and copies two caller-supplied values, emitted as
                        // p13_1 and p13_2.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p13_1_downloadedApplicationVersion = objReq.p13_1_downloadedApplicationVersion;
                        m21.p13_2_oldApplicationVersion = objReq.p13_2_oldApplicationVersion;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Manual Application Download ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "14")
                    {
                        // Code "14" gives "e14" and copies four caller-supplied values, emitted as
                        // p14_1 to p14_4.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p14_1_currentDeviceMACAddress = objReq.p14_1_currentDeviceMACAddress;
                        m21.p14_2_currentDeviceSerialNumber = objReq.p14_2_currentDeviceSerialNumber;
                        m21.p14_3_registeredDeviceMACAddress = objReq.p14_3_registeredDeviceMACAddress;
                        m21.p14_4_registeredDeviceSerialNumber = objReq.p14_4_registeredDeviceSerialNumber;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Device Authentication Failure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "15")
                    {
                        // Code "15" gives "e15" and copies seven caller-supplied values, emitted
                        // as p15_1 to p15_7.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p15_1_dateOfBusinessDay = objReq.p15_1_dateOfBusinessDay;
                        m21.p15_2_terminalStatus = objReq.p15_2_terminalStatus;
                        m21.p15_3_MACAddress = objReq.p15_3_MACAddress;
                        m21.p15_4_serialNumber = objReq.p15_4_serialNumber;
                        m21.p15_5_applicationName = objReq.p15_5_applicationName;
                        m21.p15_6_connectionType = objReq.p15_6_connectionType;
                        m21.p15_7_sourcePort = objReq.p15_7_sourcePort;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating No Sale for Previous day ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "16")
                    {
                        // Code "16" gives "e16" and copies sixteen values, the most of any code.
                        // They are emitted as p16_1 to p16_16, so the detail list has seventeen
                        // entries once m22 is added.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p16_1_batchAmount = objReq.p16_1_batchAmount;
                        m21.p16_2_transmissionDate = objReq.p16_2_transmissionDate;
                        m21.p16_3_batchNumber = objReq.p16_3_batchNumber;
                        m21.p16_4_batchSettlementType = objReq.p16_4_batchSettlementType;
                        m21.p16_5_totalNumberOfTrans = objReq.p16_5_totalNumberOfTrans;
                        m21.p16_6_saleAmount = objReq.p16_6_saleAmount;
                        m21.p16_7_refundAmount = objReq.p16_7_refundAmount;
                        m21.p16_8_numberOfSaleTrans = objReq.p16_8_numberOfSaleTrans;
                        m21.p16_9_numberOfRefundTrans = objReq.p16_9_numberOfRefundTrans;
                        m21.p16_10_batchStatus = objReq.p16_10_batchStatus;
                        m21.p16_11_failedReason = objReq.p16_11_failedReason;
                        m21.p16_12_MACAddress = objReq.p16_12_MACAddress;
                        m21.p16_13_serialNumber = objReq.p16_13_serialNumber;
                        m21.p16_14_applicationName = objReq.p16_14_applicationName;
                        m21.p16_15_connectionType = objReq.p16_15_connectionType;
                        m21.p16_16_sourcePort = objReq.p16_16_sourcePort;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Settlement Failed ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "17")
                    {
                        // Code "17" gives "e17", and CreateDebitTransactionFailedAlert is the
                        // helper that fills these values. That helper does not assign
                        // p17_2_transSequenceNumber, so p17_2 carries whatever the fresh
                        // ClSMRequestParameter holds for it.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p17_1_transactionDateTime = objReq.p17_1_transactionDateTime;
                        m21.p17_2_transSequenceNumber = objReq.p17_2_transSequenceNumber;
                        m21.p17_3_lastFourDigitOfCard = objReq.p17_3_lastFourDigitOfCard;
                        m21.p17_4_transactionType = objReq.p17_4_transactionType;
                        m21.p17_5_transAmount = objReq.p17_5_transAmount;
                        m21.p17_6_responseMessage = objReq.p17_6_responseMessage;
                        m21.p17_7_lastNetworkConnection = objReq.p17_7_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Debit Transaction Failed ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "18")
                    {
                        // Code "18" gives "e18" and copies one value, so the raise list has just
                        // p18_1 followed by m22.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p18_1_reasonForCrash = objReq.p18_1_reasonForCrash;

                        log.Info(GlobalVar.gThreadNo(1) + "Creating Form Factor Application Crashed ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "19")
                    {
                        // Code "19" gives "e19", the key ResolveInvalidServerResponseAlert checks.
                        // CreateInvalidServerResponseAlert fills the five values, with a fixed
                        // mode and reason text.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p19_1_transMode = objReq.p19_1_transMode;
                        m21.p19_2_invalidServerResponseReason = objReq.p19_2_invalidServerResponseReason;
                        m21.p19_3_transType = objReq.p19_3_transType;
                        m21.p19_4_transAmount = objReq.p19_4_transAmount;
                        m21.p19_5_lastFourDigitOfCard = objReq.p19_5_lastFourDigitOfCard;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating InvalidServerResponse ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "20")
                    {
                        // Code "20" gives "e20". CreateKeyExchangeFailureAlert fills the three
                        // values, emitted as p20_1 to p20_3.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p20_1_reasonOfFailure = objReq.p20_1_reasonOfFailure;
                        m21.p20_2_keyExchangeType = objReq.p20_2_keyExchangeType;
                        m21.p20_3_lastNetworkConnection = objReq.p20_3_lastNetworkConnection;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating KeyExchangeFailure ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "21")
                    {
                        // Code "21" gives "e21" and copies one caller-supplied value, emitted as
                        // p21_1.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p21_1_lastConntest = objReq.p21_1_lastConntest;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Reward Communication Test Fail ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "22")
                    {
                        // Code "22" gives "e22" and copies five caller-supplied values, emitted as
                        // p22_1 to p22_5.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p22_1_transactionType = objReq.p22_1_transactionType;
                        m21.p22_2_transactionAmount = objReq.p22_2_transactionAmount;
                        m21.p22_3_loyaltyAmount = objReq.p22_3_loyaltyAmount;
                        m21.p22_4_transactionId = objReq.p22_4_transactionId;
                        m21.p22_5_customerEmailId = objReq.p22_5_customerEmailId;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Reward Not Applied ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "23")
                    {
                        // Code "23" gives "e23" and copies one caller-supplied value, emitted as
                        // p23_1.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p23_1_pumpNumber = objReq.p23_1_pumpNumber;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Form Factor Is Busy ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "24")
                    {
                        // Code "24" gives "e24". CreateDelayedTransResponseTimeAlert fills the six
                        // values, and ResolveDelayedTransResponseTimeAlert checks this key.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p24_1_transTimeSpan = objReq.p24_1_transTimeSpan;
                        m21.p24_2_transHostUrl = objReq.p24_2_transHostUrl;
                        m21.p24_3_transSequenceNumber = objReq.p24_3_transSequenceNumber;
                        m21.p24_4_transType = objReq.p24_4_transType;
                        m21.p24_5_transCardType = objReq.p24_5_transCardType;
                        m21.p24_6_transDateTime = objReq.p24_6_transDateTime;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Delayed transaction response time ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "25")
                    {
                        // Code "25" gives "e25". CreateChipErrorAlert fills p25_1, p25_3 and p25_4
                        // only, so p25_2 keeps whatever the fresh request holds for it.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p25_1_transactionDateTime = objReq.p25_1_transactionDateTime;
                        m21.p25_2_transSequenceNumber = objReq.p25_2_transSequenceNumber;
                        m21.p25_3_transactionType = objReq.p25_3_transactionType;
                        m21.p25_4_transAmount = objReq.p25_4_transAmount;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Delayed transaction response time ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "27")
                    {
                        // Code "27" gives "e27", and CreateLowFlashRAMCPUAlert fills the eight
                        // values. Only the first property is spelled with a lower-case p (p27_1);
                        // P27_2 to P27_8 use an upper-case P.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p27_1_RAMThreshold = objReq.p27_1_RAMThreshold;
                        m21.p27_2_TotalRAM = objReq.P27_2_TotalRAM;
                        m21.p27_3_Used_RAM = objReq.P27_3_Used_RAM;
                        m21.p27_4_FlashThreshold = objReq.P27_4_FlashThreshold;
                        m21.p27_5_TotalFlash = objReq.P27_5_TotalFlash;
                        m21.p27_6_UsedFlash = objReq.P27_6_UsedFlash;
                        m21.p27_7_UsedCPUThreshold = objReq.P27_7_UsedCPUThreshold;
                        m21.p27_8_UsedCPU = objReq.P27_8_UsedCPU;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Low Flash, RAM OR CPU ALERT REQUEST.");
                    }
                    else if (objReq.M18 == "28")
                    {
                        // Code "28" gives "e28". CreateProcessorNotReachableAlert fills the two
                        // values, and ResolveProcessorNotReachableAlert checks this key.
                        objReq.M19 = "e" + objReq.M18;
                        objReq.M22 = "Y";
                        m21.p28_1_FormFactorAlertReason = objReq.P28_1_FormFactorAlertReason;
                        m21.p28_2_LastConnectedTime = objReq.P28_2_LastConnectedTime;
                        log.Info(GlobalVar.gThreadNo(1) + "Creating Processor not reachable ALERT REQUEST.");
                    }

                    // A code that matches no branch in the chain, such as "26", leaves M19 and M22
                    // as the caller set them. In that case SetM21Parameters returns an empty
                    // detail list.
                    objM17.m18 = objReq.M18;
                    objM17.m19 = objReq.M19;
                }
                #endregion

                #region Alert Resolve
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Assigning Alert Resolve Request params");
                    // A resolve copies no p values. M19 is rebuilt from M18, so the stored key is
                    // "e" plus the code even if the caller set M19 differently. The chained
                    // assignment writes that key to both objReq and objM17.
                    objM17.m18 = objReq.M18;
                    objM17.m19 = objReq.M19 = ("e" + objReq.M18);
                    // This "N" becomes the value of the single m22 entry in the resolve's detail
                    // list.
                    objReq.M22 = "N";
                }
                #endregion

                // m22 must be copied before SetM21Parameters runs. Every list it builds for a
                // known code ends with an entry holding m21.m22, and for a resolve that entry is
                // the whole list.
                m21.m22 = objReq.M22;
                // SetM21Parameters branches on objM17.m18, which the raise or resolve block above
                // has just set; calling it any earlier would see no code from this call. For
                // example, a raise of "04" yields ten entries, p04_1 to p04_9 followed by m22 "Y",
                // while a resolve of "04" yields the single entry m22 "N".
                objM20.m21 = SetM21Parameters(objReq);
                // m23 receives the eight-character date and m24 the six-character time stamped at
                // the start of this call.
                objM20.m23 = strAlertDate;
                objM20.m24 = strAlertTime;

                List<M20> lstM20 = new List<M20>();
                // The detail is placed in a new M20 built from objM20's three members. The object
                // initializer copies references, so the m21 list is the same list instance, not a
                // copy.
                lstM20.Add(new M20
                {
                    m21 = objM20.m21,
                    m23 = objM20.m23,
                    m24 = objM20.m24
                });

                // Each level of the message holds exactly one element: one M17 in the root's m17
                // list, and one M20 in that M17's m20 list.
                objM17.m20 = lstM20;
                List<M17> lstM17 = new List<M17>();
                lstM17.Add(new M17
                {
                    m18 = objM17.m18,
                    m19 = objM17.m19,
                    m20 = objM17.m20
                });
                objJsonRequest.m17 = lstM17;
                // Newtonsoft.Json's default SerializeObject writes compact JSON with no
                // indentation. The trimming below depends on that compact form.
                string strJsonRequest = JsonConvert.SerializeObject(objJsonRequest);
                // Removes the first eight characters and then the last two. For output shaped like
                // {"m17":[ ... ]}, the first eight are {"m17":[ and the last two are ]}, leaving
                // only the single M17 object. This holds only while the root serializes m17 as its
                // sole member in compact form.
                strJsonRequest = strJsonRequest.Substring(8);
                strJsonRequest = strJsonRequest.Substring(0, strJsonRequest.Length - 2);

                // The trimmed JSON is logged through UtilsMethods.StringToHex rather than as plain
                // text.
                log.Info(GlobalVar.gThreadNo(1) + "ALERT REQUEST GENERATED : " + UtilsMethods.StringToHex(strJsonRequest));
                // The trimmed string passed here becomes the AlertDetail column. refBoolResult is
                // forwarded by reference, so the insert's outcome reaches this method's caller.
                InsertIntoDB(objReq, strJsonRequest, ref refBoolResult);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The stack trace is dropped and the
                // exception does not propagate.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CreateSMAlertRequest=>>" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Insert into database
        /// </summary>
        /// <param name="objReq"></param>
        /// <param name="strJsonRequest"></param>
        private void InsertIntoDB(ClSMRequestParameter objReq, string strJsonRequest, ref bool refBoolResult)
        {
            // Both helpers are created on each call. The local objSMHelper hides the class field
            // of the same name within this method.
            ClSQLiteHelper obj = new ClSQLiteHelper();
            ClSMHelper objSMHelper = new ClSMHelper();
            try
            {
                string strQuery = string.Empty;
                // Counts the existing rows for this terminal and "e" code and finds their lowest
                // id. Both values pass through EscapeSqlValue before being placed inside quoted
                // literals. For TID "T1" and code "e08", the filter reads alerterrorcode='e08' and
                // TID='T1'. An aggregate without GROUP BY returns one row even when nothing
                // matches, so Rows[0] exists and the count is 0.
                strQuery = "select count(AlertErrorCode) as CntAlertErrorCode,MIN(id) as MinId from tblSMAlertDetails where alerterrorcode='" + EscapeSqlValue(objReq.M19) + "' and TID='" + EscapeSqlValue(objReq.TID) + "'";
                DataTable dtOfflineTxn = new DataTable();
                dtOfflineTxn = obj.GetDataTable(strQuery);
                // Keeps six rows per terminal and code in steady state. With six stored, the
                // lowest-id row is deleted and the insert below brings the total back to six. With
                // five stored, nothing is deleted and the insert makes six. At most one row is
                // removed per call.
                if (Convert.ToInt32(Convert.ToString(dtOfflineTxn.Rows[0]["CntAlertErrorCode"])) >= 6)
                {
                    // The id read by the query above is concatenated without quotes, as a number.
                    strQuery = "Delete from tblSMAlertDetails where ID=" + Convert.ToString(dtOfflineTxn.Rows[0]["MinId"]);
                    obj.ExecuteNonQuery(strQuery);
                    log.Info(GlobalVar.gThreadNo(1) + "Deleted oldest alert count >=6 for TID=" + objReq.TID);
                }

                // The row carries six values: the date and time stamped by CreateSMAlertRequest,
                // the terminal ID, the "e" code, the trimmed JSON, and the Status chosen next.
                Dictionary<string, string> dictAlertRecord = new Dictionary<string, string>();
                dictAlertRecord.Add("AlertDate", strAlertDate);
                dictAlertRecord.Add("AlertTime", strAlertTime);
                dictAlertRecord.Add("TID", objReq.TID);
                dictAlertRecord.Add("AlertErrorCode", objReq.M19);
                dictAlertRecord.Add("AlertDetail", strJsonRequest);
                // Status is "Y" for a raise and "N" for a resolve, matching the m22 value inside
                // AlertDetail.
                if (objReq.AlertStatus)
                {
                    dictAlertRecord.Add("Status", "Y");
                }
                else
                {
                    dictAlertRecord.Add("Status", "N");
                }

                // Insert's boolean result alone decides refBoolResult. A false return is logged
                // and leaves the caller's flag unchanged.
                bool bResult = obj.Insert("tblSMAlertDetails", dictAlertRecord);
                if (bResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Alert request added in DB.");
                    refBoolResult = true;
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Error while inserting alert record in DB.");
                }
                // The status step below runs whether or not the insert succeeded. It looks up the
                // status by the same terminal ID and "e" code that the Resolve helpers check for
                // "Y".
                var strStatus = objSMHelper.GetStatus(objReq.TID, objReq.M19);
                // A raise turns a stored "N" into "Y".
                if (strStatus == "N" && objReq.AlertStatus)
                {
                    objSMHelper.UpdateStatus(objReq.TID, objReq.M19, "Y");
                }
                else
                {
                    // Otherwise, whatever the stored status, including a missing one, only a
                    // resolve sets it to "N". A repeated raise leaves the status unchanged.
                    if (!objReq.AlertStatus)
                    {
                        objSMHelper.UpdateStatus(objReq.TID, objReq.M19, "N");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the count query, the delete, the insert or the status update are
                // logged here and not rethrown. If the insert has already succeeded, refBoolResult
                // stays true even when the status update then fails.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in InsertIntoDB=>>" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Null becomes an empty string, and each single quote is doubled, so "a'b" becomes
            // "a''b" and stays inside one quoted SQL literal. The caller still has to wrap the
            // result in single quotes itself.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Set TraceParams
        /// </summary>
        /// <param name="objClSMRequestParameter"></param>
        /// <returns></returns>
        public List<TraceParams> SetTraceParams(ClSMRequestParameter objClSMRequestParameter)
        {
            // Builds a fixed, ordered list of 42 key/value entries from the TP_ properties of the
            // request. It reads no instance state and nothing in this class calls it, so it does
            // not depend on CreateSMAlertRequest having run.
            List<TraceParams> lstTraceParam = new List<TraceParams>();
            // If reading a property throws, the catch logs the error and the method returns the
            // entries added so far, so the list can hold fewer than 42 entries.
            try
            {
                // Keys are fixed strings emitted exactly as written. The list order is the order
                // of these Add calls, so inserting an entry in the middle shifts every later
                // position.
                lstTraceParam.Add(new TraceParams
                {
                    key = "ecrip",
                    value = objClSMRequestParameter.TP_ecrip
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "hostip1",
                    value = objClSMRequestParameter.TP_hostip1
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "port1",
                    value = objClSMRequestParameter.TP_port1
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "hostip2",
                    value = objClSMRequestParameter.TP_hostip2
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "sslflag",
                    value = objClSMRequestParameter.TP_sslflag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "termid",
                    value = objClSMRequestParameter.TP_termid
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "merid",
                    value = objClSMRequestParameter.TP_merid
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "storeid",
                    value = objClSMRequestParameter.TP_storeid
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "currcode",
                    value = objClSMRequestParameter.TP_currcode
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "countrycode",
                    value = objClSMRequestParameter.TP_countrycode
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "timezone",
                    value = objClSMRequestParameter.TP_timezone
                });
                lstTraceParam.Add(new TraceParams
                {
                    key = "languageIndicator",
                    value = objClSMRequestParameter.TP_languageIndicator
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "applicationFileName",
                    value = objClSMRequestParameter.TP_applicationFileName
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "dummy",
                    value = objClSMRequestParameter.TP_dummy
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "ecrurl",
                    value = objClSMRequestParameter.TP_ecrurl
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "hosturl1",
                    value = objClSMRequestParameter.TP_hosturl1
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "hosturl2",
                    value = objClSMRequestParameter.TP_hosturl2
                });

                // The key "debitPromptFlag" takes its value from TP_debiTPromptFlag. The two
                // differ in case, and only the key string appears in the entry, so renaming the
                // property leaves the key unchanged.
                lstTraceParam.Add(new TraceParams
                {
                    key = "debitPromptFlag",
                    value = objClSMRequestParameter.TP_debiTPromptFlag
                });

                // The key "debitPromptlimit" likewise comes from the differently cased
                // TP_debiTPromptlimit.
                lstTraceParam.Add(new TraceParams
                {
                    key = "debitPromptlimit",
                    value = objClSMRequestParameter.TP_debiTPromptlimit
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "signPromptFlag",
                    value = objClSMRequestParameter.TP_signPromptFlag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "signPromptlimit",
                    value = objClSMRequestParameter.TP_signPromptlimit
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "cardtype",
                    value = objClSMRequestParameter.TP_cardtype
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "offlineflag",
                    value = objClSMRequestParameter.TP_offlineflag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "offamt",
                    value = objClSMRequestParameter.TP_offamt
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "ofinterval",
                    value = objClSMRequestParameter.TP_ofinterval
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "offtranscount",
                    value = objClSMRequestParameter.TP_offtranscount
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "PINEncrypt",
                    value = objClSMRequestParameter.TP_PINEncrypt
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "signatureflag",
                    value = objClSMRequestParameter.TP_signatureflag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "maskChar",
                    value = objClSMRequestParameter.TP_maskChar
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "tipEnlargedFlag",
                    value = objClSMRequestParameter.TP_tipEnlargedFlag
                });

                // The key "debitKeyExchageFlag" is emitted exactly as spelled here and matches
                // TP_debitKeyExchageFlag. Changing either spelling changes what consumers of the
                // list receive.
                lstTraceParam.Add(new TraceParams
                {
                    key = "debitKeyExchageFlag",
                    value = objClSMRequestParameter.TP_debitKeyExchageFlag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "oLBatchUploadtime",
                    value = objClSMRequestParameter.TP_oLBatchUploadtime
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "postalCodeFlag",
                    value = objClSMRequestParameter.TP_postalCodeFlag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "checkDupTxnFlag",
                    value = objClSMRequestParameter.TP_checkDupTxnFlag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "setlemntBatchUploadtime",
                    value = objClSMRequestParameter.TP_setlemntBatchUploadtime
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "settlementflag",
                    value = objClSMRequestParameter.TP_settlementflag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "encryptKeyXchngFlag",
                    value = objClSMRequestParameter.TP_encryptKeyXchngFlag
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "softver",
                    value = objClSMRequestParameter.TP_softver
                });

                // The last four entries carry the SM-prefixed settings: SMhostip, SMport,
                // SMDelayTime and SMDevicestatflag.
                lstTraceParam.Add(new TraceParams
                {
                    key = "SMhostip",
                    value = objClSMRequestParameter.TP_SMhostip
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "SMport",
                    value = objClSMRequestParameter.TP_SMport
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "SMDelayTime",
                    value = objClSMRequestParameter.TP_SMDelayTime
                });

                lstTraceParam.Add(new TraceParams
                {
                    key = "SMDevicestatflag",
                    value = objClSMRequestParameter.TP_SMDevicestatflag
                });
            }
            catch (Exception ex)
            {
                // Only the message is logged. The partial list is still returned below.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in setTraceParams : " + ex.Message.ToString());
            }
            // Never returns null; at worst it returns an empty list, if the first property read
            // throws.
            return lstTraceParam;
        }

        /// <summary>
        /// Set M21 Parameters
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private List<M21> SetM21Parameters(ClSMRequestParameter objReq)
        {
            // Builds the ordered key/value detail list for the code in objM17.m18. A raise lists
            // every p entry of that code and then m22. A resolve lists only m22. An unmatched
            // code produces an empty list with no m22 entry at all.
            objM21 = new M21();
            List<M21> lstM21 = new List<M21>();
            // Branches on objM17.m18 rather than objReq.M18. Both hold the same code because
            // CreateSMAlertRequest copies one into the other before calling, but the raise/resolve
            // choice inside each branch reads objReq.AlertStatus directly. Any other caller would
            // have to set objM17.m18 first.
            if (objM17.m18 == "01")
            {
                // A raise of "01" yields eight entries: p01_1 to p01_7 from the values copied into
                // m21, then m22 holding "Y". The keys use the short pNN_n form, not the long field
                // names of m21.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p01_1",
                        value = m21.p01_1_currentEcrURL
                    });

                    lstM21.Add(new M21
                    {
                        key = "p01_2",
                        value = m21.p01_2_lastNetworkConnection
                    });
                    lstM21.Add(new M21
                    {
                        key = "p01_3",
                        value = m21.p01_3_deviceIP
                    });

                    lstM21.Add(new M21
                    {
                        key = "p01_4",
                        value = m21.p01_4_comPort
                    });

                    lstM21.Add(new M21
                    {
                        key = "p01_5",
                        value = m21.p01_5_baudRate
                    });

                    lstM21.Add(new M21
                    {
                        key = "p01_6",
                        value = m21.p01_6_dataSize
                    });

                    lstM21.Add(new M21
                    {
                        key = "p01_7",
                        value = m21.p01_7_parity
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    // A resolve emits only the m22 entry, whose value is "N". Every branch below
                    // repeats this same else.
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "02")
            {
                // A raise of "02" yields six entries: p02_1 to p02_5, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p02_1",
                        value = m21.p02_1_transSequenceNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p02_2",
                        value = m21.p02_2_transDateTime
                    });
                    lstM21.Add(new M21
                    {
                        key = "p02_3",
                        value = m21.p02_3_lastFourDigitOfCard
                    });

                    lstM21.Add(new M21
                    {
                        key = "p02_4",
                        value = m21.p02_4_transAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p02_5",
                        value = m21.p02_5_posTicketNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "03")
            {
                // A raise of "03" yields nine entries: p03_1 to p03_8, then m22. The JSON array
                // keeps this insertion order.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p03_1",
                        value = m21.p03_1_timeOutTimeBetweenBELTETRAAndHost
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_2",
                        value = m21.p03_2_timeOutWithDLL
                    });
                    lstM21.Add(new M21
                    {
                        key = "p03_3",
                        value = m21.p03_3_transSequenceNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_4",
                        value = m21.p03_4_transDateTime
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_5",
                        value = m21.p03_5_transAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_6",
                        value = m21.p03_6_transType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_7",
                        value = m21.p03_7_lastFourDigitOfCard
                    });

                    lstM21.Add(new M21
                    {
                        key = "p03_8",
                        value = m21.p03_8_transMode
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "04")
            {
                // A raise of "04" yields ten entries. When CreateHostCommunicationFailureAlert
                // raised it, p04_3 and p04_4 are both "443" and p04_8 is "OFFLINE".
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p04_1",
                        value = m21.p04_1_hostURL1
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_2",
                        value = m21.p04_2_hostURL2
                    });
                    lstM21.Add(new M21
                    {
                        key = "p04_3",
                        value = m21.p04_3_port1
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_4",
                        value = m21.p04_4_port2
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_5",
                        value = m21.p04_5_transType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_6",
                        value = m21.p04_6_lastFourDigitOfCard
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_7",
                        value = m21.p04_7_transAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_8",
                        value = m21.p04_8_transMode
                    });

                    lstM21.Add(new M21
                    {
                        key = "p04_9",
                        value = m21.p04_9_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "05")
            {
                // A raise of "05" yields six entries: p05_1 to p05_5, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p05_1",
                        value = m21.p05_1_downloadedApplicationVersion
                    });

                    lstM21.Add(new M21
                    {
                        key = "p05_2",
                        value = m21.p05_2_updatedScheduledDate
                    });
                    lstM21.Add(new M21
                    {
                        key = "p05_3",
                        value = m21.p05_3_oldApplicationVersion
                    });

                    lstM21.Add(new M21
                    {
                        key = "p05_4",
                        value = m21.p05_4_scpServerAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p05_5",
                        value = m21.p05_5_scpPort
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "06")
            {
                // A raise of "06" yields seven entries: p06_1 to p06_6, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p06_1",
                        value = m21.p06_1_imageName
                    });

                    lstM21.Add(new M21
                    {
                        key = "p06_2",
                        value = m21.p06_2_imageLocation
                    });
                    lstM21.Add(new M21
                    {
                        key = "p06_3",
                        value = m21.p06_3_imageType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p06_4",
                        value = m21.p06_4_scpServerAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p06_5",
                        value = m21.p06_5_scpPort
                    });

                    lstM21.Add(new M21
                    {
                        key = "p06_6",
                        value = m21.p06_6_imageFileSize
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "07")
            {
                // A raise of "07" yields five entries. The counts arrive as decimal strings, so a
                // pending count of 12 gives p07_1 "12".
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p07_1",
                        value = m21.p07_1_remainingSignCountToUpload
                    });

                    lstM21.Add(new M21
                    {
                        key = "p07_2",
                        value = m21.p07_2_totalOfflineSignCount
                    });
                    lstM21.Add(new M21
                    {
                        key = "p07_3",
                        value = m21.p07_3_signFolderSize
                    });

                    lstM21.Add(new M21
                    {
                        key = "p07_4",
                        value = m21.p07_4_lastNetworkConnection
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "08")
            {
                // A raise of "08" yields five entries. When CreateOfflineModeAlert raised it,
                // p08_1 holds AESDK_CONFIG.OFFTXNCOUNTLIMIT.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p08_1",
                        value = m21.p08_1_totalOfflineTxnLimitPerDay
                    });

                    lstM21.Add(new M21
                    {
                        key = "p08_2",
                        value = m21.p08_2_pendingOfflineTransToUpload
                    });
                    lstM21.Add(new M21
                    {
                        key = "p08_3",
                        value = m21.p08_3_formFactorOfflineReason
                    });

                    lstM21.Add(new M21
                    {
                        key = "p08_4",
                        value = m21.p08_4_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "09")
            {
                // A raise of "09" yields six entries: p09_1 to p09_5, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p09_1",
                        value = m21.p09_1_zipCode
                    });

                    lstM21.Add(new M21
                    {
                        key = "p09_2",
                        value = m21.p09_2_responseMessage
                    });
                    lstM21.Add(new M21
                    {
                        key = "p09_3",
                        value = m21.p09_3_dummyMerchantID
                    });

                    lstM21.Add(new M21
                    {
                        key = "p09_4",
                        value = m21.p09_4_dummyStoreID
                    });

                    lstM21.Add(new M21
                    {
                        key = "p09_5",
                        value = m21.p09_5_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "10")
            {
                // A raise of "10" yields nine entries: p10_1 to p10_8, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p10_1",
                        value = m21.p10_1_currentEcrURL
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_2",
                        value = m21.p10_2_lastNetworkConnection
                    });
                    lstM21.Add(new M21
                    {
                        key = "p10_3",
                        value = m21.p10_3_gatewayPingStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_4",
                        value = m21.p10_4_hostConnectStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_5",
                        value = m21.p10_5_dnsLookupStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_6",
                        value = m21.p10_6_posConnectiviyStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_7",
                        value = m21.p10_7_giftCardTestTransStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p10_8",
                        value = m21.p10_8_creditCardTestTransStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "11")
            {
                // A raise of "11" yields four entries: p11_1 to p11_3, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p11_1",
                        value = m21.p11_1_currentEcrURL
                    });

                    lstM21.Add(new M21
                    {
                        key = "p11_2",
                        value = m21.p11_2_previousEcrURL
                    });
                    lstM21.Add(new M21
                    {
                        key = "p11_3",
                        value = m21.p11_3_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "12")
            {
                // A raise of "12" yields five entries: p12_1 to p12_4, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p12_1",
                        value = m21.p12_1_currentEcrURL
                    });

                    lstM21.Add(new M21
                    {
                        key = "p12_2",
                        value = m21.p12_2_previousEcrURL
                    });
                    lstM21.Add(new M21
                    {
                        key = "p12_3",
                        value = m21.p12_3_availableEvmeVexPs
                    });

                    lstM21.Add(new M21
                    {
                        key = "p12_4",
                        value = m21.p12_4_portNo
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "13")
            {
                // A raise of "13" yields three entries: p13_1, p13_2, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p13_1",
                        value = m21.p13_1_downloadedApplicationVersion
                    });

                    lstM21.Add(new M21
                    {
                        key = "p13_2",
                        value = m21.p13_2_oldApplicationVersion
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "14")
            {
                // A raise of "14" yields five entries: p14_1 to p14_4, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p14_1",
                        value = m21.p14_1_currentDeviceMACAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p14_2",
                        value = m21.p14_2_currentDeviceSerialNumber
                    });
                    lstM21.Add(new M21
                    {
                        key = "p14_3",
                        value = m21.p14_3_registeredDeviceMACAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p14_4",
                        value = m21.p14_4_registeredDeviceSerialNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "15")
            {
                // A raise of "15" yields eight entries: p15_1 to p15_7, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p15_1",
                        value = m21.p15_1_dateOfBusinessDay
                    });

                    lstM21.Add(new M21
                    {
                        key = "p15_2",
                        value = m21.p15_2_terminalStatus
                    });
                    lstM21.Add(new M21
                    {
                        key = "p15_3",
                        value = m21.p15_3_MACAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p15_4",
                        value = m21.p15_4_serialNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p15_5",
                        value = m21.p15_5_applicationName
                    });

                    lstM21.Add(new M21
                    {
                        key = "p15_6",
                        value = m21.p15_6_connectionType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p15_7",
                        value = m21.p15_7_sourcePort
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "16")
            {
                // A raise of "16" yields seventeen entries, the longest list. Keys from p16_10
                // onward have two-digit suffixes, and the array follows insertion order rather
                // than string order, so p16_10 comes after p16_9.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p16_1",
                        value = m21.p16_1_batchAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_2",
                        value = m21.p16_2_transmissionDate
                    });
                    lstM21.Add(new M21
                    {
                        key = "p16_3",
                        value = m21.p16_3_batchNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_4",
                        value = m21.p16_4_batchSettlementType
                    });
                    lstM21.Add(new M21
                    {
                        key = "p16_5",
                        value = m21.p16_5_totalNumberOfTrans
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_6",
                        value = m21.p16_6_saleAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_7",
                        value = m21.p16_7_refundAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_8",
                        value = m21.p16_8_numberOfSaleTrans
                    });


                    lstM21.Add(new M21
                    {
                        key = "p16_9",
                        value = m21.p16_9_numberOfRefundTrans
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_10",
                        value = m21.p16_10_batchStatus
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_11",
                        value = m21.p16_11_failedReason
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_12",
                        value = m21.p16_12_MACAddress
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_13",
                        value = m21.p16_13_serialNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_14",
                        value = m21.p16_14_applicationName
                    });

                    lstM21.Add(new M21
                    {
                        key = "p16_15",
                        value = m21.p16_15_connectionType
                    });
                    lstM21.Add(new M21
                    {
                        key = "p16_16",
                        value = m21.p16_16_sourcePort
                    });


                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "17")
            {
                // A raise of "17" yields eight entries: p17_1 to p17_7, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p17_1",
                        value = m21.p17_1_transactionDateTime
                    });

                    lstM21.Add(new M21
                    {
                        key = "p17_2",
                        value = m21.p17_2_transSequenceNumber
                    });
                    lstM21.Add(new M21
                    {
                        key = "p17_3",
                        value = m21.p17_3_lastFourDigitOfCard
                    });

                    lstM21.Add(new M21
                    {
                        key = "p17_4",
                        value = m21.p17_4_transactionType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p17_5",
                        value = m21.p17_5_transAmount
                    });
                    lstM21.Add(new M21
                    {
                        key = "p17_6",
                        value = m21.p17_6_responseMessage
                    });
                    lstM21.Add(new M21
                    {
                        key = "p17_7",
                        value = m21.p17_7_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "18")
            {
                // A raise of "18" yields two entries: p18_1, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p18_1",
                        value = m21.p18_1_reasonForCrash
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "19")
            {
                // A raise of "19" yields six entries. When CreateInvalidServerResponseAlert raised
                // it, p19_1 is "OFFLINE" and p19_2 is "Invalid Server Response".
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p19_1",
                        value = m21.p19_1_transMode
                    });

                    lstM21.Add(new M21
                    {
                        key = "p19_2",
                        value = m21.p19_2_invalidServerResponseReason
                    });
                    lstM21.Add(new M21
                    {
                        key = "p19_3",
                        value = m21.p19_3_transType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p19_4",
                        value = m21.p19_4_transAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p19_5",
                        value = m21.p19_5_lastFourDigitOfCard
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "20")
            {
                // A raise of "20" yields four entries. When CreateKeyExchangeFailureAlert raised
                // it, p20_2 is the fixed string "63".
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p20_1",
                        value = m21.p20_1_reasonOfFailure
                    });

                    lstM21.Add(new M21
                    {
                        key = "p20_2",
                        value = m21.p20_2_keyExchangeType
                    });
                    lstM21.Add(new M21
                    {
                        key = "p20_3",
                        value = m21.p20_3_lastNetworkConnection
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "21")
            {
                // A raise of "21" yields two entries: p21_1, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p21_1",
                        value = m21.p21_1_lastConntest
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "22")
            {
                // A raise of "22" yields six entries: p22_1 to p22_5, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p22_1",
                        value = m21.p22_1_transactionType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p22_2",
                        value = m21.p22_2_transactionAmount
                    });
                    lstM21.Add(new M21
                    {
                        key = "p22_3",
                        value = m21.p22_3_loyaltyAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "p22_4",
                        value = m21.p22_4_transactionId
                    });

                    lstM21.Add(new M21
                    {
                        key = "p22_5",
                        value = m21.p22_5_customerEmailId
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "23")
            {
                // A raise of "23" yields two entries: p23_1, then m22.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p23_1",
                        value = m21.p23_1_pumpNumber
                    });
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "24")
            {
                // A raise of "24" yields seven entries. When CreateDelayedTransResponseTimeAlert
                // raised it, p24_6 is a fourteen-digit MMddyyyyHHmmss stamp.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p24_1",
                        value = m21.p24_1_transTimeSpan
                    });

                    lstM21.Add(new M21
                    {
                        key = "p24_2",
                        value = m21.p24_2_transHostUrl
                    });
                    lstM21.Add(new M21
                    {
                        key = "p24_3",
                        value = m21.p24_3_transSequenceNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p24_4",
                        value = m21.p24_4_transType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p24_5",
                        value = m21.p24_5_transCardType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p24_6",
                        value = m21.p24_6_transDateTime
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
            else if (objM17.m18 == "25")
            {
                // A raise of "25" yields five entries. When CreateChipErrorAlert raised it, p25_2
                // carries whatever value that helper left unassigned.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p25_1",
                        value = m21.p25_1_transactionDateTime
                    });

                    lstM21.Add(new M21
                    {
                        key = "p25_2",
                        value = m21.p25_2_transSequenceNumber
                    });

                    lstM21.Add(new M21
                    {
                        key = "p25_3",
                        value = m21.p25_3_transactionType
                    });

                    lstM21.Add(new M21
                    {
                        key = "p25_4",
                        value = m21.p25_4_transAmount
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }

            else if (objM17.m18 == "27")
            {
                // A raise of "27" yields nine entries. When CreateLowFlashRAMCPUAlert raised it,
                // p27_2 and p27_3 come from HardwareInfo and the rest come from its arguments.
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p27_1",
                        value = m21.p27_1_RAMThreshold
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_2",
                        value = m21.p27_2_TotalRAM
                    });
                    lstM21.Add(new M21
                    {
                        key = "p27_3",
                        value = m21.p27_3_Used_RAM
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_4",
                        value = m21.p27_4_FlashThreshold
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_5",
                        value = m21.p27_5_TotalFlash
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_6",
                        value = m21.p27_6_UsedFlash
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_7",
                        value = m21.p27_7_UsedCPUThreshold
                    });

                    lstM21.Add(new M21
                    {
                        key = "p27_8",
                        value = m21.p27_8_UsedCPU
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }

            else if (objM17.m18 == "28")
            {
                // A raise of "28" yields three entries. When CreateProcessorNotReachableAlert
                // raised it, p28_1 is "Processor Not Reachable".
                if (objReq.AlertStatus)
                {
                    lstM21.Add(new M21
                    {
                        key = "p28_1",
                        value = m21.p28_1_FormFactorAlertReason
                    });

                    lstM21.Add(new M21
                    {
                        key = "p28_2",
                        value = m21.p28_2_LastConnectedTime
                    });

                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
                else
                {
                    lstM21.Add(new M21
                    {
                        key = "m22",
                        value = m21.m22
                    });
                }
            }
             // A code with no branch, such as "26", fails every test and returns the empty list
             // with no m22 entry.
             return lstM21;
        }

        /// <summary>
        /// Create host communication failure alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void CreateHostCommunicationFailureAlert(string terminalID)
        {
            // Builds a raise for code "04" from configuration and GlobalVar transaction values.
            // boolResult starts false and becomes true only if InsertIntoDB inserts the row.
            // CreateSMAlertRequest catches its own exceptions, so this catch sees only errors
            // raised while filling the request.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "04";
                objReq.TID = terminalID;
                objReq.p04_1_hostURL1 = AESDK_CONFIG.SERVICE_URL;
                objReq.p04_2_hostURL2 = AESDK_CONFIG.SEC_SERVICE_URL;
                // Both ports are the fixed string "443" and the mode is the fixed string
                // "OFFLINE", whatever the actual connection settings are.
                objReq.p04_3_port1 = "443";
                objReq.p04_4_port2 = "443";
                objReq.p04_5_transType = GlobalVar.gstrSMTransType;
                objReq.p04_6_lastFourDigitOfCard = GlobalVar.gstrSMTransLastFourDigit;
                objReq.p04_7_transAmount = GlobalVar.gstrSMTransRequestedAmount;
                objReq.p04_8_transMode = "OFFLINE";
                objReq.p04_9_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Host Communication failure alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create host communication failure alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateHostCommunicationFailureAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve host communication failure alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveHostCommunicationFailureAlert(string terminalID)
        {
            // Every Resolve helper follows this pattern. The request is filled only after the
            // status check, and it carries nothing but the code, the false flag and the terminal
            // ID.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // A resolve is sent only when the stored status for "e04" is exactly "Y". A
                // terminal with no stored status, or one already at "N", produces no row and no
                // log line.
                string strStatus = objSMHelper.GetStatus(terminalID, "e04");
                if (strStatus == "Y")
                {
                    objReq.M18 = "04";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Host Communication failure alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve host communication failure alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveHostCommunicationFailureAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create delayed transaction response time alert
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="transTimeSpan"></param>
        public void CreateDelayedTransResponseTimeAlert(string terminalID, string transTimeSpan)
        {
            // Builds a raise for code "24". The caller's transTimeSpan is passed through unchanged
            // as p24_1, and the other values come from configuration and GlobalVar.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "24";
                objReq.TID = terminalID;
                objReq.p24_1_transTimeSpan = transTimeSpan;
                objReq.p24_2_transHostUrl = AESDK_CONFIG.SERVICE_URL;
                objReq.p24_3_transSequenceNumber = GlobalVar.gstrSMTransSequenceNum;
                objReq.p24_4_transType = GlobalVar.gstrSMTransType;
                objReq.p24_5_transCardType = GlobalVar.gstrSMCardType;
                // Fourteen characters: month, day and four-digit year followed by a 24-hour time,
                // so 14:05:09 ends the string with "140509".
                objReq.p24_6_transDateTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Delayed transaction response time alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create delayed transaction response time alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateDelayedTransResponseTimeAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve delayed transaction response time alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveDelayedTransResponseTimeAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e24" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e24");
                if (strStatus == "Y")
                {
                    objReq.M18 = "24";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Delayed transaction response time alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve delayed transaction response time alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveDelayedTransResponseTimeAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create invalid server response alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void CreateInvalidServerResponseAlert(string terminalID)
        {
            // Builds a raise for code "19". The mode and reason are fixed strings, and the
            // transaction type, amount and last four digits come from GlobalVar.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "19";
                objReq.TID = terminalID;
                objReq.p19_1_transMode = "OFFLINE";
                objReq.p19_2_invalidServerResponseReason = "Invalid Server Response";
                objReq.p19_3_transType = GlobalVar.gstrSMTransType;
                objReq.p19_4_transAmount = GlobalVar.gstrSMTransRequestedAmount;
                objReq.p19_5_lastFourDigitOfCard = GlobalVar.gstrSMTransLastFourDigit;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Invalid server response alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create invalid server response alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateInvalidServerResponseAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve invalid server response alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveInvalidServerResponseAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e19" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e19");
                if (strStatus == "Y")
                {
                    objReq.M18 = "19";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Invalid server response alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve invalid server response alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveInvalidServerResponseAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create host response timeout alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void CreateHostResponseTimeoutAlert(string terminalID)
        {
            // Builds a raise for code "03" with both timeout values fixed at the string "4". The
            // transaction details come from GlobalVar and a local timestamp.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "03";
                objReq.TID = terminalID;
                objReq.P03_1_timeOutTimeBetweenBELTETRAAndHost = "4";
                objReq.P03_2_timeOutWithDLL = "4";
                objReq.P03_3_transSequenceNumber = GlobalVar.gstrSMTransSequenceNum;
                // Uses the same fourteen-character MMddyyyyHHmmss stamp as the delayed-response
                // alert.
                objReq.P03_4_transDateTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                objReq.p03_5_transAmount = GlobalVar.gstrSMTransRequestedAmount;
                objReq.p03_6_transType = GlobalVar.gstrSMTransType;
                objReq.p03_7_lastFourDigitOfCard = GlobalVar.gstrSMTransLastFourDigit;
                objReq.p03_8_transMode = "OFFLINE";
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Host response timeout alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create host response timeout alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateHostResponseTimeoutAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve host response timeout alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveHostResponseTimeoutAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e03" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e03");
                if (strStatus == "Y")
                {
                    objReq.M18 = "03";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Host response timeout alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve host response timeout alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveHostResponseTimeoutAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create offline mode alert
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="strTransactionCount"></param>
        /// <param name="OfflineReason"></param>
        public void CreateOfflineModeAlert(string terminalID, string strTransactionCount, string OfflineReason)
        {
            // Unlike the other helpers, this one creates the request and flag inside the try. Any
            // error from those constructors is therefore logged here as well.
            try
            {
                ClSMRequestParameter objReq = new ClSMRequestParameter();
                bool boolResult = false;
                log.Info(GlobalVar.gThreadNo(1) + "In Form factor Create Offline Mode alert.");
                objReq.AlertStatus = true;
                objReq.M18 = "08";
                objReq.TID = terminalID;
                // p08_1 is read from AESDK_CONFIG.OFFTXNCOUNTLIMIT at call time. The pending count
                // and reason are passed through from the arguments.
                objReq.p08_1_totalOfflineTxnLimitPerDay = AESDK_CONFIG.OFFTXNCOUNTLIMIT;
                objReq.p08_2_pendingOfflineTransToUpload = strTransactionCount;
                objReq.p08_3_formFactorOfflineReason = OfflineReason;
                objReq.p08_4_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Form factor in Offline Mode alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create form factor in Offline Mode alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateOfflineModeAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve offline mode alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveOfflineModeAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e08" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e08");
                if (strStatus == "Y")
                {
                    objReq.M18 = "08";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Form factor in offline mode alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve form factor in offline mode alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveOfflineModeAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create pending signature upload alert
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="pendingSignCount"></param>
        /// <param name="totalSignCount"></param>
        /// <param name="folderSize"></param>
        public void CreatePendingSignatureUploadAlert(string terminalID, int pendingSignCount, int totalSignCount, int folderSize)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "07";
                objReq.TID = terminalID;
                // The three integer arguments become decimal strings, so 12 becomes "12".
                objReq.p07_1_remainingSignCountToUpload = Convert.ToString(pendingSignCount);
                objReq.p07_2_totalOfflineSignCount = Convert.ToString(totalSignCount);
                objReq.p07_3_signFolderSize = Convert.ToString(folderSize);
                objReq.p07_4_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Pending signature upload alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create pending signature upload alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreatePendingSignatureUploadAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve pending signature upload alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolvePendingSignatureUploadAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e07" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e07");
                if (strStatus == "Y")
                {
                    objReq.M18 = "07";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Pending signature upload alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve pending signature upload alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolvePendingSignatureUploadAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create low flash, RAM or CPU alert
        /// </summary>
        public void CreateLowFlashRAMCPUAlert(string terminalID, long ramThreshold, long flashThreshold, long totalFlash, long usedFlash, long cpuThreshold, long usedCPU)
        {
            // Builds a raise for code "27". Total and used RAM are read from HardwareInfo at call
            // time, while the thresholds, flash figures and CPU figures come from the arguments;
            // each long becomes a decimal string.
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "27";
                objReq.TID = terminalID;
                objReq.p27_1_RAMThreshold = Convert.ToString(ramThreshold);
                objReq.P27_2_TotalRAM = Convert.ToString(HardwareInfo.GetPhysicalMemory());
                objReq.P27_3_Used_RAM = Convert.ToString(HardwareInfo.GetUsedPhysicalMemory());
                objReq.P27_4_FlashThreshold = Convert.ToString(flashThreshold);
                objReq.P27_5_TotalFlash = Convert.ToString(totalFlash);
                objReq.P27_6_UsedFlash = Convert.ToString(usedFlash);
                objReq.P27_7_UsedCPUThreshold = Convert.ToString(cpuThreshold);
                objReq.P27_8_UsedCPU = Convert.ToString(usedCPU);
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Low flash RAM CPU alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create Low flash RAM CPU alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateLowFlashRAMCPUAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve low flash, RAM or CPU alert
        /// </summary>
        public void ResolveLowFlashRAMCPUAlert(string terminalID, long ramThreshold, long flashThreshold, long totalFlash, long usedFlash, long cpuThreshold, long usedCPU)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e27" is "Y". The resolve
                // itself carries just the code, the flag and the terminal ID.
                string strStatus = objSMHelper.GetStatus(terminalID, "e27");
                if (strStatus == "Y")
                {
                    objReq.M18 = "27";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "LowFlashRAMCPU alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve LowFlashRAMCPU alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveLowFlashRAMCPUAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create key exchange failure alert
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="reasonOfFailure"></param>
        public void CreateKeyExchangeFailureAlert(string terminalID, string reasonOfFailure)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "20";
                objReq.TID = terminalID;
                objReq.p20_1_reasonOfFailure = reasonOfFailure;
                // p20_2 is always the fixed string "63". The caller's reason and the last
                // connection time fill the other two values.
                objReq.p20_2_keyExchangeType = "63";
                objReq.p20_3_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "KeyExchange Failure alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create KeyExchange Failure alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateKeyExchangeFailureAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve key exchange failure alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveKeyExchangeFailureAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e20" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e20");
                if (strStatus == "Y")
                {
                    objReq.M18 = "20";
                    objReq.AlertStatus = false;
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "KeyExchange Failure alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolve KeyExchange Failure alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveKeyExchangeFailureAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve processor not reachable alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveProcessorNotReachableAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e28" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e28");
                if (strStatus == "Y")
                {
                    objReq.AlertStatus = false;
                    objReq.M18 = "28";
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Processor Not Reachable alert Resolve successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to Resolve Processor Not Reachable alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveProcessorNotReachableAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create processor not reachable alert
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="lastProcesserConnectedTime"></param>
        public void CreateProcessorNotReachableAlert(string terminalID, string lastProcesserConnectedTime)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "28";
                objReq.TID = terminalID;
                // The reason is the fixed text "Processor Not Reachable". The last connected time
                // is passed through from the caller.
                objReq.P28_1_FormFactorAlertReason = "Processor Not Reachable";
                objReq.P28_2_LastConnectedTime = lastProcesserConnectedTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Processor Not Reachable alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create Processor Not Reachable alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateProcessorNotReachableAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create chip error alert
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="transactionType"></param>
        /// <param name="amount"></param>
        public void CreateChipErrorAlert(string terminalId, string transactionType, string amount)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                // Raises code "25" with a local fourteen-character timestamp and the caller's type
                // and amount. p25_2 is not assigned here.
                objReq.M18 = "25";
                objReq.TID = terminalId;
                objReq.p25_1_transactionDateTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                objReq.p25_3_transactionType = transactionType;
                objReq.p25_4_transAmount = amount;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ChipError alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create ChipError alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateChipErrorAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve chip error alert
        /// </summary>
        /// <param name="terminalId"></param>
        public void ResolveChipErrorAlert(string terminalId)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e25" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalId, "e25");
                if (strStatus == "Y")
                {
                    objReq.AlertStatus = false;
                    objReq.M18 = "25";
                    objReq.TID = terminalId;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "ChipError alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolved ChipError alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveChipErrorAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Create debit transaction failed alert
        /// </summary>
        public void CreateDebitTransactionFailedAlert(string terminalID, string transactionType, string amount, string lastFourDigit, string transactionDateTime, string responseMessage)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                objReq.AlertStatus = true;
                objReq.M18 = "17";
                objReq.TID = terminalID;
                // The caller's transactionDateTime is used as given, without reformatting. p17_2
                // is not assigned here.
                objReq.p17_1_transactionDateTime = transactionDateTime;
                objReq.p17_3_lastFourDigitOfCard = lastFourDigit;
                objReq.p17_4_transactionType = transactionType;
                objReq.p17_5_transAmount = amount;
                objReq.p17_6_responseMessage = responseMessage;
                objReq.p17_7_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                CreateSMAlertRequest(objReq, ref boolResult);
                if (boolResult)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "DebitTransactionFailed alert created successfully.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to create DebitTransactionFailed alert.");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CreateDebitTransactionFailedAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve debit transaction failed alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolveDebitTransactionFailedAlert(string terminalID)
        {
            ClSMRequestParameter objReq = new ClSMRequestParameter();
            bool boolResult = false;
            try
            {
                // Sends the resolve only when the stored status for "e17" is "Y".
                string strStatus = objSMHelper.GetStatus(terminalID, "e17");
                if (strStatus == "Y")
                {
                    objReq.AlertStatus = false;
                    objReq.M18 = "17";
                    objReq.TID = terminalID;
                    CreateSMAlertRequest(objReq, ref boolResult);
                    if (boolResult)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "DebitTransactionFailed alert resolved successfully.");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to resolved DebitTransactionFailed alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ResolveDebitTransactionFailedAlert] Exception : " + ex.Message);
            }
        }
    }
}
