/*
 * Builds alert records for a terminal and stores them in a local table, either raising an alert
 * with its detail values or resolving an earlier one. CreateSMAlertRequest maps the two-digit
 * alert code to an error code and copies that code's detail values into the shared m21 field.
 * setM21Parameters then turns those values into key/value pairs, which are nested under one M20
 * and one M17 inside a JsonRequest and serialized with Json.NET. InsertIntoDB removes the oldest
 * row once six exist for the same terminal and error code, inserts the trimmed JSON with date,
 * time and status, and updates the stored status through SmHelper. The instance fields carry the
 * timestamp, codes and detail values between these steps, so setM21Parameters and InsertIntoDB
 * depend on CreateSMAlertRequest having run first, and the two pending-signature methods are
 * ready-made callers for code 07.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using UtilityManager;
using log4net.Util;
using System.Xml.Serialization;
using Newtonsoft.Json;
using log4net;

namespace ServiceProvider.StateManager
{
    /// <summary>
    /// Per-call state lives in instance fields: CreateSMAlertRequest overwrites the timestamp, the
    /// wrapper objects and m21 on every call, and setM21Parameters and InsertIntoDB read them
    /// afterwards. Because every call rewrites the same fields, calls on one instance must not
    /// overlap.
    /// </summary>
    public class SmAlertRequest
    {
        /// <summary>
        /// Used by ResolvePendingSignatureUploadAlert to read the stored alert status; InsertIntoDB
        /// creates its own SmHelper instead of using this field.
        /// </summary>
        SmHelper objSMHelper = new SmHelper();
        /// <summary>
        /// Logger looked up by its name string, so every message here goes wherever that named
        /// logger is configured; most messages are prefixed with the thread id from
        /// AesdkMethod.GetThreadID.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("SMFILEAPPENDER");

        /// <summary>
        /// Set at the start of CreateSMAlertRequest and written both into the JSON (m23, m24) and
        /// into the AlertDate and AlertTime columns by InsertIntoDB. Calling InsertIntoDB without a
        /// prior CreateSMAlertRequest stores the empty initial values, or the values left from the
        /// last call.
        /// </summary>
        String strAlertDate = String.Empty;
        String strAlertTime = String.Empty;
        /// <summary>
        /// Receives the final error code, for example "e07", once the request has been assembled.
        /// </summary>
        String strErrorCode = String.Empty;
        /// <summary>
        /// Scratch objects rebuilt on each CreateSMAlertRequest call: objM17 holds the alert code
        /// and error code, objM20 holds the detail pairs and timestamp, and objJsonRequest is the
        /// outer object that gets serialized.
        /// </summary>
        M17 objM17;
        M20 objM20;
        M21 objM21;
        JsonRequest objJsonRequest;
        /// <summary>
        /// Holds the detail values copied from the request for the current alert code;
        /// setM21Parameters reads them from here rather than from the request, so it must run after
        /// this has been filled.
        /// </summary>
        clsM21parameters m21;

        /// <summary>
        /// Builds the JSON for one alert or resolve request and passes it to InsertIntoDB.
        /// refBoolResult is only ever set to true, and only by a successful insert, so callers must
        /// start it at false; an exception anywhere here or a failed insert leaves it unchanged. A
        /// null objReq throws inside the try and is only logged.
        /// </summary>
        public void CreateSMAlertRequest(SmRequestParameter objReq, ref bool refBoolResult)
        {
            try
            {
                // Month, day and four-digit year without separators, then the 24-hour time as six
                // digits, so 2:07:09 PM becomes "140709". Both are read from the local clock.
                strAlertDate = System.DateTime.Now.ToString("MMddyyyy");
                strAlertTime = System.DateTime.Now.ToString("HHmmss");
                // New objects for every call so nothing from the previous alert reaches this one's
                // JSON; setM21Parameters relies on m21 and objM17 being non-null from here on.
                objJsonRequest = new JsonRequest();
                m21 = new clsM21parameters();
                objM17 = new M17();
                objM20 = new M20();
                objM21 = new M21();

                // True raises an alert with its detail fields; false resolves an earlier alert,
                // and its JSON carries only the m22 flag.
                if (objReq.BlnAlertStatus)
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Assigning alert generation request params");
                    // Each branch below handles one two-digit alert code: it sets the error code
                    // to "e" plus the same digits, sets m22 to "Y" and copies that code's p-fields
                    // from the request into m21. Codes 01 to 24, 27 and 28 have a branch; any
                    // other value, such as "25", matches none, so m19 and m22 keep whatever the
                    // caller set and setM21Parameters later returns an empty list.
                    if (objReq.m18 == "01")
                    {
                        // The request object itself is changed here, so InsertIntoDB later reads
                        // this same m19 for its count query, its AlertErrorCode column and the
                        // status update.
                        objReq.m19 = "e01";//Form Factor POS Communication Failure
                        objReq.m22 = "Y";
                        // Seven values are copied for code 01; setM21Parameters emits them as
                        // p01_1 to p01_7, so a field added here also needs a matching pair there
                        // or it never reaches the JSON.
                        m21.p01_1_currentEcrURL = objReq.p01_1_currentEcrURL;
                        m21.p01_2_lastNetworkConnection = objReq.p01_2_lastNetworkConnection;
                        m21.p01_3_deviceIP = objReq.p01_3_deviceIP;
                        m21.p01_4_comPort = objReq.p01_4_comPort;
                        m21.p01_5_baudRate = objReq.p01_5_baudRate;
                        m21.p01_6_dataSize = objReq.p01_6_dataSize;
                        m21.p01_7_parity = objReq.p01_7_parity;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating FormFactorPOScommunicationFailure ALERT REQUEST.");
                    }

                    else if (objReq.m18 == "02")
                    {
                        objReq.m19 = "e02";//Duplicate transactions
                        objReq.m22 = "Y";
                        // Five transaction values for code 02, emitted as p02_1 to p02_5; only the
                        // last four card digits are carried.
                        m21.p02_1_transSequenceNumber = objReq.p02_1_transSequenceNumber;
                        m21.p02_2_transDateTime = objReq.p02_2_transDateTime;
                        m21.p02_3_lastFourDigitOfCard = objReq.p02_3_lastFourDigitOfCard;
                        m21.p02_4_transAmount = objReq.p02_4_transAmount;
                        m21.p02_5_posTicketNumber = objReq.p02_5_posTicketNumber;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating DuplicateTransactions ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "03")
                    {
                        objReq.m19 = "e03";//Form Factor Response Timeout
                        objReq.m22 = "Y";
                        // Eight values for code 03, later emitted as p03_1 through p03_8 in this
                        // same order.
                        m21.p03_1_timeOutTimeBetweenBELTETRAAndHost = objReq.p03_1_timeOutTimeBetweenBELTETRAAndHost;
                        m21.p03_2_timeOutWithDLL = objReq.p03_2_timeOutWithDLL;
                        m21.p03_3_transSequenceNumber = objReq.p03_3_transSequenceNumber;
                        m21.p03_4_transDateTime = objReq.p03_4_transDateTime;
                        m21.p03_5_transAmount = objReq.p03_5_transAmount;
                        m21.p03_6_transType = objReq.p03_6_transType;
                        m21.p03_7_lastFourDigitOfCard = objReq.p03_7_lastFourDigitOfCard;
                        m21.p03_8_transMode = objReq.p03_8_transMode;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating FormFactorResponseTimeout ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "04")
                    {
                        objReq.m19 = "e04";//Form Factor Host Communication failure
                        objReq.m22 = "Y";
                        // Nine values for code 04, both host addresses and both ports among them,
                        // emitted as p04_1 to p04_9.
                        m21.p04_1_hostURL1 = objReq.p04_1_hostURL1;
                        m21.p04_2_hostURL2 = objReq.p04_2_hostURL2;
                        m21.p04_3_port1 = objReq.p04_3_port1;
                        m21.p04_4_port2 = objReq.p04_4_port2;
                        m21.p04_5_transType = objReq.p04_5_transType;
                        m21.p04_6_lastFourDigitOfCard = objReq.p04_6_lastFourDigitOfCard;
                        m21.p04_7_transAmount = objReq.p04_7_transAmount;
                        m21.p04_8_transMode = objReq.p04_8_transMode;
                        m21.p04_9_lastNetworkConnection = objReq.p04_9_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating FormFactorHostCommunicationFailure ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "05")
                    {
                        objReq.m19 = "e05";//Application Download Failure
                        objReq.m22 = "Y";
                        // Five values for code 05, emitted as p05_1 to p05_5; versions and the
                        // scheduled date are copied as plain strings without checks.
                        m21.p05_1_downloadedApplicationVersion = objReq.p05_1_downloadedApplicationVersion;
                        m21.p05_2_updatedScheduledDate = objReq.p05_2_updatedScheduledDate;
                        m21.p05_3_oldApplicationVersion = objReq.p05_3_oldApplicationVersion;
                        m21.p05_4_scpServerAddress = objReq.p05_4_scpServerAddress;
                        m21.p05_5_scpPort = objReq.p05_5_scpPort;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating ApplicationDownloadFailure ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "06")
                    {
                        objReq.m19 = "e06";//Advertisement Images Download Failure
                        objReq.m22 = "Y";
                        // Six values for code 06, emitted as p06_1 to p06_6.
                        m21.p06_1_imageName = objReq.p06_1_imageName;
                        m21.p06_2_imageLocation = objReq.p06_2_imageLocation;
                        m21.p06_3_imageType = objReq.p06_3_imageType;
                        m21.p06_4_scpServerAddress = objReq.p06_4_scpServerAddress;
                        m21.p06_5_scpPort = objReq.p06_5_scpPort;
                        m21.p06_6_imageFileSize = objReq.p06_6_imageFileSize;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating AdvertisementImagesDownloadFailure ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "07")
                    {
                        objReq.m19 = "e07";//Pending Signature Uploads
                        objReq.m22 = "Y";
                        // Four values for code 07; CreatePendingSignatureUploadAlert fills exactly
                        // these four from its arguments.
                        m21.p07_1_remainingSignCountToUpload = objReq.p07_1_remainingSignCountToUpload;
                        m21.p07_2_totalOfflineSignCount = objReq.p07_2_totalOfflineSignCount;
                        m21.p07_3_signFolderSize = objReq.p07_3_signFolderSize;
                        m21.p07_4_lastNetworkConnection = objReq.p07_4_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating PendingSignatureUploads ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "08")
                    {
                        objReq.m19 = "e08";//Offline Mode
                        objReq.m22 = "Y";
                        // Four values for code 08, emitted as p08_1 to p08_4.
                        m21.p08_1_totalOfflineTxnLimitPerDay = objReq.p08_1_totalOfflineTxnLimitPerDay;
                        m21.p08_2_pendingOfflineTransToUpload = objReq.p08_2_pendingOfflineTransToUpload;
                        m21.p08_3_formFactorOfflineReason = objReq.p08_3_formFactorOfflineReason;
                        m21.p08_4_lastNetworkConnection = objReq.p08_4_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating OfflineMode ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "09")
                    {
                        objReq.m19 = "e09";//Registration failed on Form Factor
                        objReq.m22 = "Y";
                        // Five values for code 09, emitted as p09_1 to p09_5.
                        m21.p09_1_zipCode = objReq.p09_1_zipCode;
                        m21.p09_2_responseMessage = objReq.p09_2_responseMessage;
                        m21.p09_3_dummyMerchantID = objReq.p09_3_dummyMerchantID;
                        m21.p09_4_dummyStoreID = objReq.p09_4_dummyStoreID;
                        m21.p09_5_lastNetworkConnection = objReq.p09_5_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating RegistrationFailedonFormFactor ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "10")
                    {
                        objReq.m19 = "e10";//Network Diagnostics Performed on Form Factor
                        objReq.m22 = "Y";
                        // Eight status values for code 10, emitted as p10_1 to p10_8; the property
                        // names, including posConnectiviyStatus, must match the request type as
                        // spelled.
                        m21.p10_1_currentEcrURL = objReq.p10_1_currentEcrURL;
                        m21.p10_2_lastNetworkConnection = objReq.p10_2_lastNetworkConnection;
                        m21.p10_3_gatewayPingStatus = objReq.p10_3_gatewayPingStatus;
                        m21.p10_4_hostConnectStatus = objReq.p10_4_hostConnectStatus;
                        m21.p10_5_dnsLookupStatus = objReq.p10_5_dnsLookupStatus;
                        m21.p10_6_posConnectiviyStatus = objReq.p10_6_posConnectiviyStatus;
                        m21.p10_7_giftCardTestTransStatus = objReq.p10_7_giftCardTestTransStatus;
                        m21.p10_8_creditCardTestTransStatus = objReq.p10_8_creditCardTestTransStatus;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Network Diagnostics Performed on Form Factor ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "11")
                    {
                        objReq.m19 = "e11";//Register Type Changed Manually
                        objReq.m22 = "Y";
                        // Three values for code 11, current and previous URL plus the last
                        // connection.
                        m21.p11_1_currentEcrURL = objReq.p11_1_currentEcrURL;
                        m21.p11_2_previousEcrURL = objReq.p11_2_previousEcrURL;
                        m21.p11_3_lastNetworkConnection = objReq.p11_3_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Register Type Changed Manually ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "12")
                    {
                        objReq.m19 = "e12";//Scan and Trace POS Location
                        objReq.m22 = "Y";
                        // Four values for code 12, emitted as p12_1 to p12_4.
                        m21.p12_1_currentEcrURL = objReq.p12_1_currentEcrURL;
                        m21.p12_2_previousEcrURL = objReq.p12_2_previousEcrURL;
                        m21.p12_3_availableEvmeVexPs = objReq.p12_3_availableEvmeVexPs;
                        m21.p12_4_portNo = objReq.p12_4_portNo;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Scan and Trace POS Location ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "13")
                    {
                        objReq.m19 = "e13";//Manual Application Download
                        objReq.m22 = "Y";
                        // Two values for code 13, the new and the old application version.
                        m21.p13_1_downloadedApplicationVersion = objReq.p13_1_downloadedApplicationVersion;
                        m21.p13_2_oldApplicationVersion = objReq.p13_2_oldApplicationVersion;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Manual Application Download ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "14")
                    {
                        objReq.m19 = "e14";//Device Authentication Failure
                        objReq.m22 = "Y";
                        // Code 14 carries the current and the registered MAC address and serial
                        // number side by side, emitted as p14_1 to p14_4.
                        m21.p14_1_currentDeviceMACAddress = objReq.p14_1_currentDeviceMACAddress;
                        m21.p14_2_currentDeviceSerialNumber = objReq.p14_2_currentDeviceSerialNumber;
                        m21.p14_3_registeredDeviceMACAddress = objReq.p14_3_registeredDeviceMACAddress;
                        m21.p14_4_registeredDeviceSerialNumber = objReq.p14_4_registeredDeviceSerialNumber;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Device Authentication Failure ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "15")
                    {
                        objReq.m19 = "e15";//No Sale for Previous day
                        objReq.m22 = "Y";
                        // Seven values for code 15, emitted as p15_1 to p15_7.
                        m21.p15_1_dateOfBusinessDay = objReq.p15_1_dateOfBusinessDay;
                        m21.p15_2_terminalStatus = objReq.p15_2_terminalStatus;
                        m21.p15_3_MACAddress = objReq.p15_3_MACAddress;
                        m21.p15_4_serialNumber = objReq.p15_4_serialNumber;
                        m21.p15_5_applicationName = objReq.p15_5_applicationName;
                        m21.p15_6_connectionType = objReq.p15_6_connectionType;
                        m21.p15_7_sourcePort = objReq.p15_7_sourcePort;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating No Sale for Previous day ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "16")
                    {
                        objReq.m19 = "e16";//Settlement Failed
                        objReq.m22 = "Y";
                        // Sixteen values for code 16, the largest set; keys run up to p16_16.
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
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Settlement Failed ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "17")
                    {
                        objReq.m19 = "e17";//Debit Transaction Failed
                        objReq.m22 = "Y";
                        // Seven values for code 17, emitted as p17_1 to p17_7.
                        m21.p17_1_transactionDateTime = objReq.p17_1_transactionDateTime;
                        m21.p17_2_transSequenceNumber = objReq.p17_2_transSequenceNumber;
                        m21.p17_3_lastFourDigitOfCard = objReq.p17_3_lastFourDigitOfCard;
                        m21.p17_4_transactionType = objReq.p17_4_transactionType;
                        m21.p17_5_transAmount = objReq.p17_5_transAmount;
                        m21.p17_6_responseMessage = objReq.p17_6_responseMessage;
                        m21.p17_7_lastNetworkConnection = objReq.p17_7_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Debit Transaction Failed ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "18")
                    {
                        objReq.m19 = "e18";//Form Factor Application Crashed
                        objReq.m22 = "Y";
                        // Code 18 carries a single value, the crash reason.
                        m21.p18_1_reasonForCrash = objReq.p18_1_reasonForCrash;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Form Factor Application Crashed ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "19")
                    {
                        objReq.m19 = "e19";//Invalid Server Response
                        objReq.m22 = "Y";
                        // Five values for code 19, emitted as p19_1 to p19_5.
                        m21.p19_1_transMode = objReq.p19_1_transMode;
                        m21.p19_2_invalidServerResponseReason = objReq.p19_2_invalidServerResponseReason;
                        m21.p19_3_transType = objReq.p19_3_transType;
                        m21.p19_4_transAmount = objReq.p19_4_transAmount;
                        m21.p19_5_lastFourDigitOfCard = objReq.p19_5_lastFourDigitOfCard;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating InvalidServerResponse ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "20")
                    {
                        objReq.m19 = "e20";//Key Exchange Failure
                        objReq.m22 = "Y";
                        // Three values for code 20, emitted as p20_1 to p20_3.
                        m21.p20_1_reasonOfFailure = objReq.p20_1_reasonOfFailure;
                        m21.p20_2_keyExchangeType = objReq.p20_2_keyExchangeType;
                        m21.p20_3_lastNetworkConnection = objReq.p20_3_lastNetworkConnection;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating KeyExchangeFailure ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "21")
                    {
                        objReq.m19 = "e21";//Reward Communication Test - Fail
                        objReq.m22 = "Y";
                        // Code 21 carries a single value.
                        m21.p21_1_lastConntest = objReq.p21_1_lastConntest;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Reward Communication Test Fail ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "22")
                    {
                        objReq.m19 = "e22"; //Reward Not Applied
                        objReq.m22 = "Y";
                        // Five values for code 22, emitted as p22_1 to p22_5 and copied as given.
                        m21.p22_1_transactionType = objReq.p22_1_transactionType;
                        m21.p22_2_transactionAmount = objReq.p22_2_transactionAmount;
                        m21.p22_3_loyaltyAmount = objReq.p22_3_loyaltyAmount;
                        m21.p22_4_transactionId = objReq.p22_4_transactionId;
                        m21.p22_5_customerEmailId = objReq.p22_5_customerEmailId;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Reward Not Applied ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "23")
                    {
                        objReq.m19 = "e23";//Form Factor Is Busy
                        objReq.m22 = "Y";
                        // Code 23 carries a single value.
                        m21.p23_1_pumpNumber = objReq.p23_1_pumpNumber;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Form Factor Is Busy ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "24")
                    {
                        objReq.m19 = "e24";//Delayed transaction response time
                        objReq.m22 = "Y";
                        // Six values for code 24, emitted as p24_1 to p24_6.
                        m21.p24_1_transTimeSpan = objReq.p24_1_transTimeSpan;
                        m21.p24_2_transHostUrl = objReq.p24_2_transHostUrl;
                        m21.p24_3_transSequenceNumber = objReq.p24_3_transSequenceNumber;
                        m21.p24_4_transType = objReq.p24_4_transType;
                        m21.p24_5_transCardType = objReq.p24_5_transCardType;
                        m21.p24_6_transDateTime = objReq.p24_6_transDateTime;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Delayed transaction response time ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "27")
                    {
                        objReq.m19 = "e27";//Low Flash, RAM OR CPU
                        objReq.m22 = "Y";
                        // Eight values for code 27, each threshold next to its total and used
                        // amount, emitted as p27_1 to p27_8. The codes jump from 24 to 27, so 25
                        // and 26 fall through as unmatched.
                        m21.p27_1_RAMThreshold = objReq.p27_1_RAMThreshold;
                        m21.p27_2_TotalRAM = objReq.p27_2_TotalRAM;
                        m21.p27_3_Used_RAM = objReq.p27_3_Used_RAM;
                        m21.p27_4_FlashThreshold = objReq.p27_4_FlashThreshold;
                        m21.p27_5_TotalFlash = objReq.p27_5_TotalFlash;
                        m21.p27_6_UsedFlash = objReq.p27_6_UsedFlash;
                        m21.p27_7_UsedCPUThreshold = objReq.p27_7_UsedCPUThreshold;
                        m21.p27_8_UsedCPU = objReq.p27_8_UsedCPU;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Low Flash, RAM OR CPU ALERT REQUEST.");
                    }
                    else if (objReq.m18 == "28")
                    {
                        objReq.m19 = "e28";//Processor not reachable
                        objReq.m22 = "Y";
                        // Two values for code 28, emitted as p28_1 and p28_2.
                        m21.p28_1_FormFactorAlertReason = objReq.p28_1_FormFactorAlertReason;
                        m21.p28_2_LastConnectedTime = objReq.p28_2_LastConnectedTime;
                        Log.Info(AesdkMethod.GetThreadID() + "Creating Processor not reachable ALERT REQUEST.");
                    }
                    // Copied after the chain so objM17 carries the code and the error code chosen
                    // above; for an unmatched code m19 is whatever the caller supplied.
                    objM17.m18 = objReq.m18;
                    objM17.m19 = objReq.m19;
                }
                else 
                {
                    // The resolve path derives the error code instead of using a branch: m18 "07"
                    // gives "e07", the same value the alert path sets, so the count query, status
                    // lookup and update all hit the same rows. A null m18 gives just "e".
                    Log.Info(AesdkMethod.GetThreadID() + "Assigning Alert Resolve Request params");
                    objM17.m18 = objReq.m18;
                    // The chained assignment writes the derived code both into the wrapper and
                    // back into the request, which InsertIntoDB reads later.
                    objM17.m19 = objReq.m19 = "e" + objReq.m18;
                    // "N" becomes the lone m22 pair in the resolve JSON; the Status column is set
                    // separately from BlnAlertStatus.
                    objReq.m22 = "N";
                }
                    // Copied into m21 before setM21Parameters runs, because every branch there
                    // appends m22 as its last pair.
                    m21.m22 = objReq.m22;
                    // Example: alert code "18" with BlnAlertStatus true yields two pairs, p18_1
                    // with the crash reason and m22 "Y"; the same code as a resolve yields only
                    // m22 "N".
                    objM20.m21 = setM21Parameters(objReq);
                    objM20.m23 = strAlertDate;
                    objM20.m24 = strAlertTime;

                    List<M20> lstM20 = new List<M20>();
                    // The list holds exactly one M20, built from objM20's values; objM20 only
                    // stages them.
                    lstM20.Add(new M20 { m21 = objM20.m21, m23 = objM20.m23, m24 = objM20.m24 });
                    strErrorCode = objM17.m19;
                    objM17.m20 = lstM20;

                    List<M17> lstM17 = new List<M17>();
                    // One M17 holding the code, the error code and the one-item M20 list becomes
                    // the only item of the outer list.
                    lstM17.Add(new M17 { m18 = objM17.m18, m19 = objM17.m19, m20 = objM17.m20 });
                    objJsonRequest.m17 = lstM17;

                    // Serialized with Json.NET's default settings, so property names come from the
                    // wrapper types as declared.
                    string strJsonRequest = Newtonsoft.Json.JsonConvert.SerializeObject(objJsonRequest);
                    // The two Substring calls cut eight characters from the front and two from the
                    // end of the serialized wrapper. If the wrapper serializes as {"m17":[ ... ]},
                    // those are exactly {"m17":[ and ]}, leaving the single M17 object as the
                    // stored text. Any change to JsonRequest's shape or property name shifts these
                    // offsets, and a string shorter than ten characters throws and is caught
                    // below.
                    strJsonRequest = strJsonRequest.Substring(8);
                    strJsonRequest = strJsonRequest.Substring(0, strJsonRequest.Length - 2);
                    // The request is logged after conversion by AesdkMethod.ConvertStringToHex,
                    // not as plain text.
                    Log.Info(AesdkMethod.GetThreadID() + "ALERT REQUEST GENERATED : " + AesdkMethod.ConvertStringToHex(strJsonRequest));
                    // refBoolResult is passed on by reference, so the caller sees the insert
                    // result directly.
                    InsertIntoDB(objReq, strJsonRequest, ref refBoolResult);
            }
            catch (Exception ex)
            {
                // Only the message is logged and nothing is rethrown; callers learn of failure
                // only through refBoolResult keeping its starting value.
                Log.Error(AesdkMethod.GetThreadID() + "Error in CreateSMAlertRequest=>>" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// ab'c becomes ab''c. Null returns null, and concatenating null into the query string
        /// yields an empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stores one alert row for a terminal and error code, first dropping the oldest row once
        /// six exist, then updates the stored status through SmHelper. Date and time come from the
        /// fields set by CreateSMAlertRequest, and objReq.m19 must already hold the final error
        /// code.
        /// </summary>
        public void InsertIntoDB(SmRequestParameter objReq, string strJsonRequest, ref bool refBoolResult)
        {
            // New helper instances per call: the SQLite helper runs the count, delete and insert,
            // and SmHelper reads and writes the status.
            SqliteHelper objSqliteDb = new SqliteHelper();
            SmHelper objSmHelper = new SmHelper();
            try
            {
                //DB record deletion 
                string strQuery = string.Empty;
                // Counts the rows for this error code and terminal and finds their lowest id. As
                // an aggregate without GROUP BY it returns one row even when nothing matches, with
                // count 0 and a null MinId, so Rows[0] exists in that case as well.
                strQuery = "select count(AlertErrorCode) as CntAlertErrorCode,MIN(id) as MinId from tblSMAlertDetails where alerterrorcode='" + EscapeSqlLiteral(objReq.m19) + "' and TID='" + EscapeSqlLiteral(objReq.TID) + "'";
                DataTable dt = new DataTable();
                dt = objSqliteDb.GetDataTable(strQuery);

                // Example: with six stored rows whose lowest id is 41, row 41 is deleted and the
                // insert below brings the count back to six. Only one row is removed per call, so
                // a pair already holding more than six keeps that many after the insert; a count
                // of 0 skips deletion.
                if (Convert.ToInt32(Convert.ToString(dt.Rows[0]["CntAlertErrorCode"])) >= 6)
                {
                    strQuery = "Delete from tblSMAlertDetails where ID=" + Convert.ToString(dt.Rows[0]["MinId"]);
                    objSqliteDb.ExecuteNonQuery(strQuery);
                    Log.Info(AesdkMethod.GetThreadID() + "Deleted oldest alert count >=6 for TID=" + objReq.TID);
                }

                //Insert Alert request
                Dictionary<string, string> dicResult = new Dictionary<string, string>();
                // Column names mapped to values for the helper's Insert; each key appears once
                // here, since Dictionary.Add throws on a repeated key. AlertDetail holds the
                // trimmed JSON.
                dicResult.Add("AlertDate", strAlertDate);
                dicResult.Add("AlertTime", strAlertTime);
                dicResult.Add("TID", objReq.TID);
                dicResult.Add("AlertErrorCode", objReq.m19);
                dicResult.Add("AlertDetail", strJsonRequest);
                // Status follows BlnAlertStatus rather than m22; the two agree for resolves and
                // for alerts whose code has a branch.
                if (objReq.BlnAlertStatus)
                { dicResult.Add("Status", "Y"); }
                else
                { dicResult.Add("Status", "N"); }

                //If insert successful set refBoolResult=true 
                bool CrAgtTransInsertStatus = objSqliteDb.Insert("tblSMAlertDetails", dicResult);

                // The insert result alone decides refBoolResult; the status update below runs
                // whether or not the insert succeeded.
                if (CrAgtTransInsertStatus)
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Alert request added in DB.");
                    refBoolResult = true;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Error while inserting alert record in DB.");
                }

                //Check if status is already in db or not
                string strStatusResult = objSmHelper.GetStatus(objReq.TID, objReq.m19);
                // An alert flips the stored status only when GetStatus returns exactly "N"; the
                // comparison is case-sensitive, so a value such as "n" or an empty result falls to
                // the else branch.
                if (strStatusResult == "N" && objReq.BlnAlertStatus)
                {
                    objSmHelper.UpdateStatus(objReq.TID, objReq.m19, "Y");
                }
                else
                {
                    // Otherwise only a resolve request changes the stored status, setting it to
                    // "N"; a repeated alert leaves it unchanged.
                    if (!objReq.BlnAlertStatus)
                    {
                        objSmHelper.UpdateStatus(objReq.TID, objReq.m19, "N");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed: a failure before the insert leaves refBoolResult
                // unchanged, while a failure in the status update after a successful insert leaves
                // it true.
                Log.Error(AesdkMethod.GetThreadID() + "Error in InsertIntoDB=>>" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Turns the detail values in m21 into an ordered list of key/value pairs for the code in
        /// objM17.m18. For an alert each branch adds one pair per detail field, keyed by its short
        /// prefix, and ends with m22; for a resolve it adds only m22. objReq is read only for
        /// BlnAlertStatus, so calling this before CreateSMAlertRequest has built objM17 throws on
        /// the null field.
        /// </summary>
        public List<M21> setM21Parameters(SmRequestParameter objReq)
        {
            objM21 = new M21();
            List<M21> lst = new List<M21>();

            // Compares objM17.m18, which CreateSMAlertRequest copied from objReq.m18 on both
            // paths, so the pairs follow the same code as the detail copying.
            if (objM17.m18 == "01")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Pair order here is the order in the JSON: p01_1 to p01_7, then m22, eight
                    // pairs in all.
                    lst.Add(new M21 { key = "p01_1", value = m21.p01_1_currentEcrURL });
                    lst.Add(new M21 { key = "p01_2", value = m21.p01_2_lastNetworkConnection });
                    lst.Add(new M21 { key = "p01_3", value = m21.p01_3_deviceIP });
                    lst.Add(new M21 { key = "p01_4", value = m21.p01_4_comPort });
                    lst.Add(new M21 { key = "p01_5", value = m21.p01_5_baudRate });
                    lst.Add(new M21 { key = "p01_6", value = m21.p01_6_dataSize });
                    lst.Add(new M21 { key = "p01_7", value = m21.p01_7_parity });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    // A resolve carries only the flag, whose value is "N" from the resolve path.
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "02")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Five detail pairs plus m22 for code 02, six in all.
                    lst.Add(new M21 { key = "p02_1", value = m21.p02_1_transSequenceNumber });
                    lst.Add(new M21 { key = "p02_2", value = m21.p02_2_transDateTime });
                    lst.Add(new M21 { key = "p02_3", value = m21.p02_3_lastFourDigitOfCard });
                    lst.Add(new M21 { key = "p02_4", value = m21.p02_4_transAmount });
                    lst.Add(new M21 { key = "p02_5", value = m21.p02_5_posTicketNumber });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "03")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Nine pairs for code 03: p03_1 to p03_8, then m22.
                    lst.Add(new M21 { key = "p03_1", value = m21.p03_1_timeOutTimeBetweenBELTETRAAndHost });
                    lst.Add(new M21 { key = "p03_2", value = m21.p03_2_timeOutWithDLL });
                    lst.Add(new M21 { key = "p03_3", value = m21.p03_3_transSequenceNumber });
                    lst.Add(new M21 { key = "p03_4", value = m21.p03_4_transDateTime });
                    lst.Add(new M21 { key = "p03_5", value = m21.p03_5_transAmount });
                    lst.Add(new M21 { key = "p03_6", value = m21.p03_6_transType });
                    lst.Add(new M21 { key = "p03_7", value = m21.p03_7_lastFourDigitOfCard });
                    lst.Add(new M21 { key = "p03_8", value = m21.p03_8_transMode });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "04")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Ten pairs for code 04: p04_1 to p04_9, then m22.
                    lst.Add(new M21 { key = "p04_1", value = m21.p04_1_hostURL1 });
                    lst.Add(new M21 { key = "p04_2", value = m21.p04_2_hostURL2 });
                    lst.Add(new M21 { key = "p04_3", value = m21.p04_3_port1 });
                    lst.Add(new M21 { key = "p04_4", value = m21.p04_4_port2 });
                    lst.Add(new M21 { key = "p04_5", value = m21.p04_5_transType });
                    lst.Add(new M21 { key = "p04_6", value = m21.p04_6_lastFourDigitOfCard });
                    lst.Add(new M21 { key = "p04_7", value = m21.p04_7_transAmount });
                    lst.Add(new M21 { key = "p04_8", value = m21.p04_8_transMode });
                    lst.Add(new M21 { key = "p04_9", value = m21.p04_9_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "05")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Six pairs for code 05: p05_1 to p05_5, then m22.
                    lst.Add(new M21 { key = "p05_1", value = m21.p05_1_downloadedApplicationVersion });
                    lst.Add(new M21 { key = "p05_2", value = m21.p05_2_updatedScheduledDate });
                    lst.Add(new M21 { key = "p05_3", value = m21.p05_3_oldApplicationVersion });
                    lst.Add(new M21 { key = "p05_4", value = m21.p05_4_scpServerAddress });
                    lst.Add(new M21 { key = "p05_5", value = m21.p05_5_scpPort });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "06")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Seven pairs for code 06: p06_1 to p06_6, then m22.
                    lst.Add(new M21 { key = "p06_1", value = m21.p06_1_imageName });
                    lst.Add(new M21 { key = "p06_2", value = m21.p06_2_imageLocation });
                    lst.Add(new M21 { key = "p06_3", value = m21.p06_3_imageType });
                    lst.Add(new M21 { key = "p06_4", value = m21.p06_4_scpServerAddress });
                    lst.Add(new M21 { key = "p06_5", value = m21.p06_5_scpPort });
                    lst.Add(new M21 { key = "p06_6", value = m21.p06_6_imageFileSize });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "07")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Five pairs for code 07: the four signature values, then m22 "Y".
                    lst.Add(new M21 { key = "p07_1", value = m21.p07_1_remainingSignCountToUpload });
                    lst.Add(new M21 { key = "p07_2", value = m21.p07_2_totalOfflineSignCount });
                    lst.Add(new M21 { key = "p07_3", value = m21.p07_3_signFolderSize });
                    lst.Add(new M21 { key = "p07_4", value = m21.p07_4_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "08")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Five pairs for code 08: p08_1 to p08_4, then m22.
                    lst.Add(new M21 { key = "p08_1", value = m21.p08_1_totalOfflineTxnLimitPerDay });
                    lst.Add(new M21 { key = "p08_2", value = m21.p08_2_pendingOfflineTransToUpload });
                    lst.Add(new M21 { key = "p08_3", value = m21.p08_3_formFactorOfflineReason });
                    lst.Add(new M21 { key = "p08_4", value = m21.p08_4_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "09")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p09_1", value = m21.p09_1_zipCode });
                    lst.Add(new M21 { key = "p09_2", value = m21.p09_2_responseMessage });
                    lst.Add(new M21 { key = "p09_3", value = m21.p09_3_dummyMerchantID });
                    lst.Add(new M21 { key = "p09_4", value = m21.p09_4_dummyStoreID });
                    lst.Add(new M21 { key = "p09_5", value = m21.p09_5_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "10")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Nine pairs for code 10: eight status values, then m22.
                    lst.Add(new M21 { key = "p10_1", value = m21.p10_1_currentEcrURL });
                    lst.Add(new M21 { key = "p10_2", value = m21.p10_2_lastNetworkConnection });
                    lst.Add(new M21 { key = "p10_3", value = m21.p10_3_gatewayPingStatus });
                    lst.Add(new M21 { key = "p10_4", value = m21.p10_4_hostConnectStatus });
                    lst.Add(new M21 { key = "p10_5", value = m21.p10_5_dnsLookupStatus });
                    lst.Add(new M21 { key = "p10_6", value = m21.p10_6_posConnectiviyStatus });
                    lst.Add(new M21 { key = "p10_7", value = m21.p10_7_giftCardTestTransStatus });
                    lst.Add(new M21 { key = "p10_8", value = m21.p10_8_creditCardTestTransStatus });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "11")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p11_1", value = m21.p11_1_currentEcrURL });
                    lst.Add(new M21 { key = "p11_2", value = m21.p11_2_previousEcrURL });
                    lst.Add(new M21 { key = "p11_3", value = m21.p11_3_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "12")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p12_1", value = m21.p12_1_currentEcrURL });
                    lst.Add(new M21 { key = "p12_2", value = m21.p12_2_previousEcrURL });
                    lst.Add(new M21 { key = "p12_3", value = m21.p12_3_availableEvmeVexPs });
                    lst.Add(new M21 { key = "p12_4", value = m21.p12_4_portNo });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "13")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Three pairs for code 13: both versions, then m22.
                    lst.Add(new M21 { key = "p13_1", value = m21.p13_1_downloadedApplicationVersion });
                    lst.Add(new M21 { key = "p13_2", value = m21.p13_2_oldApplicationVersion });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "14")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p14_1", value = m21.p14_1_currentDeviceMACAddress });
                    lst.Add(new M21 { key = "p14_2", value = m21.p14_2_currentDeviceSerialNumber });
                    lst.Add(new M21 { key = "p14_3", value = m21.p14_3_registeredDeviceMACAddress });
                    lst.Add(new M21 { key = "p14_4", value = m21.p14_4_registeredDeviceSerialNumber });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "15")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Eight pairs for code 15: p15_1 to p15_7, then m22.
                    lst.Add(new M21 { key = "p15_1", value = m21.p15_1_dateOfBusinessDay });
                    lst.Add(new M21 { key = "p15_2", value = m21.p15_2_terminalStatus });
                    lst.Add(new M21 { key = "p15_3", value = m21.p15_3_MACAddress });
                    lst.Add(new M21 { key = "p15_4", value = m21.p15_4_serialNumber });
                    lst.Add(new M21 { key = "p15_5", value = m21.p15_5_applicationName });
                    lst.Add(new M21 { key = "p15_6", value = m21.p15_6_connectionType });
                    lst.Add(new M21 { key = "p15_7", value = m21.p15_7_sourcePort });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "16")
            {
                if (objReq.BlnAlertStatus)
                {
                    // The largest set: sixteen detail pairs, p16_1 to p16_16, then m22, seventeen
                    // in all; keys from p16_10 on have two-digit suffixes.
                    lst.Add(new M21 { key = "p16_1", value = m21.p16_1_batchAmount });
                    lst.Add(new M21 { key = "p16_2", value = m21.p16_2_transmissionDate });
                    lst.Add(new M21 { key = "p16_3", value = m21.p16_3_batchNumber });
                    lst.Add(new M21 { key = "p16_4", value = m21.p16_4_batchSettlementType });
                    lst.Add(new M21 { key = "p16_5", value = m21.p16_5_totalNumberOfTrans });
                    lst.Add(new M21 { key = "p16_6", value = m21.p16_6_saleAmount });
                    lst.Add(new M21 { key = "p16_7", value = m21.p16_7_refundAmount });
                    lst.Add(new M21 { key = "p16_8", value = m21.p16_8_numberOfSaleTrans });
                    lst.Add(new M21 { key = "p16_9", value = m21.p16_9_numberOfRefundTrans });
                    lst.Add(new M21 { key = "p16_10", value = m21.p16_10_batchStatus });
                    lst.Add(new M21 { key = "p16_11", value = m21.p16_11_failedReason });
                    lst.Add(new M21 { key = "p16_12", value = m21.p16_12_MACAddress });
                    lst.Add(new M21 { key = "p16_13", value = m21.p16_13_serialNumber });
                    lst.Add(new M21 { key = "p16_14", value = m21.p16_14_applicationName });
                    lst.Add(new M21 { key = "p16_15", value = m21.p16_15_connectionType });
                    lst.Add(new M21 { key = "p16_16", value = m21.p16_16_sourcePort });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "17")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p17_1", value = m21.p17_1_transactionDateTime });
                    lst.Add(new M21 { key = "p17_2", value = m21.p17_2_transSequenceNumber });
                    lst.Add(new M21 { key = "p17_3", value = m21.p17_3_lastFourDigitOfCard });
                    lst.Add(new M21 { key = "p17_4", value = m21.p17_4_transactionType });
                    lst.Add(new M21 { key = "p17_5", value = m21.p17_5_transAmount });
                    lst.Add(new M21 { key = "p17_6", value = m21.p17_6_responseMessage });
                    lst.Add(new M21 { key = "p17_7", value = m21.p17_7_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "18")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Two pairs for code 18: the crash reason, then m22.
                    lst.Add(new M21 { key = "p18_1", value = m21.p18_1_reasonForCrash });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "19")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p19_1", value = m21.p19_1_transMode });
                    lst.Add(new M21 { key = "p19_2", value = m21.p19_2_invalidServerResponseReason });
                    lst.Add(new M21 { key = "p19_3", value = m21.p19_3_transType });
                    lst.Add(new M21 { key = "p19_4", value = m21.p19_4_transAmount });
                    lst.Add(new M21 { key = "p19_5", value = m21.p19_5_lastFourDigitOfCard });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "20")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p20_1", value = m21.p20_1_reasonOfFailure });
                    lst.Add(new M21 { key = "p20_2", value = m21.p20_2_keyExchangeType });
                    lst.Add(new M21 { key = "p20_3", value = m21.p20_3_lastNetworkConnection });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "21")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p21_1", value = m21.p21_1_lastConntest });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "22")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p22_1", value = m21.p22_1_transactionType });
                    lst.Add(new M21 { key = "p22_2", value = m21.p22_2_transactionAmount });
                    lst.Add(new M21 { key = "p22_3", value = m21.p22_3_loyaltyAmount });
                    lst.Add(new M21 { key = "p22_4", value = m21.p22_4_transactionId });
                    lst.Add(new M21 { key = "p22_5", value = m21.p22_5_customerEmailId });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "23")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Two pairs for code 23: the single value, then m22.
                    lst.Add(new M21 { key = "p23_1", value = m21.p23_1_pumpNumber });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "24")
            {
                if (objReq.BlnAlertStatus)
                {
                    lst.Add(new M21 { key = "p24_1", value = m21.p24_1_transTimeSpan });
                    lst.Add(new M21 { key = "p24_2", value = m21.p24_2_transHostUrl });
                    lst.Add(new M21 { key = "p24_3", value = m21.p24_3_transSequenceNumber });
                    lst.Add(new M21 { key = "p24_4", value = m21.p24_4_transType });
                    lst.Add(new M21 { key = "p24_5", value = m21.p24_5_transCardType });
                    lst.Add(new M21 { key = "p24_6", value = m21.p24_6_transDateTime });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "27")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Nine pairs for code 27: p27_1 to p27_8, then m22.
                    lst.Add(new M21 { key = "p27_1", value = m21.p27_1_RAMThreshold });
                    lst.Add(new M21 { key = "p27_2", value = m21.p27_2_TotalRAM });
                    lst.Add(new M21 { key = "p27_3", value = m21.p27_3_Used_RAM });
                    lst.Add(new M21 { key = "p27_4", value = m21.p27_4_FlashThreshold });
                    lst.Add(new M21 { key = "p27_5", value = m21.p27_5_TotalFlash });
                    lst.Add(new M21 { key = "p27_6", value = m21.p27_6_UsedFlash });
                    lst.Add(new M21 { key = "p27_7", value = m21.p27_7_UsedCPUThreshold });
                    lst.Add(new M21 { key = "p27_8", value = m21.p27_8_UsedCPU });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            else if (objM17.m18 == "28")
            {
                if (objReq.BlnAlertStatus)
                {
                    // Three pairs for code 28: p28_1, p28_2, then m22.
                    lst.Add(new M21 { key = "p28_1", value = m21.p28_1_FormFactorAlertReason });
                    lst.Add(new M21 { key = "p28_2", value = m21.p28_2_LastConnectedTime });
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
                else
                {
                    lst.Add(new M21 { key = "m22", value = m21.m22 });
                }
            }
            // Empty when the code matched no branch, in which case not even the m22 pair is sent.
            return lst;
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
            // Raises alert code 07 for a terminal from integer counts. Convert.ToString turns them
            // into text, so 3 pending out of 10 gives "3" and "10"; the request then goes through
            // the normal alert path and the outcome is only logged.
            SmRequestParameter SmRequest = new SmRequestParameter();
            // Starts false because CreateSMAlertRequest only ever sets it to true; it ends true
            // only if the insert succeeded.
            bool smCreateRequestOutput = false;

            try
            {
                SmRequest.BlnAlertStatus = true;
                SmRequest.m18 = "07";
                SmRequest.TID = terminalID;
                SmRequest.p07_1_remainingSignCountToUpload = Convert.ToString(pendingSignCount);
                SmRequest.p07_2_totalOfflineSignCount = Convert.ToString(totalSignCount);
                SmRequest.p07_3_signFolderSize = Convert.ToString(folderSize);
                // Read from the shared AesdkVariable.LastConnectionTime at the moment the alert is
                // built.
                SmRequest.p07_4_lastNetworkConnection = AesdkVariable.LastConnectionTime;

                // Takes the "07" alert branch, which sets m19 to "e07" and m22 to "Y" and copies
                // the four values set above.
                CreateSMAlertRequest(SmRequest, ref smCreateRequestOutput);

                if (smCreateRequestOutput)
                {
                    Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Pending signature upload alert created successfully.");
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Failed to create pending signature upload alert.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "[CreatePendingSignatureUploadAlert] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Resolve pending signature upload alert
        /// </summary>
        /// <param name="terminalID"></param>
        public void ResolvePendingSignatureUploadAlert(string terminalID)
        {
            // Sends a resolve for code 07 only when the stored e07 status is "Y"; any other value
            // does nothing and logs nothing.
            SmRequestParameter SmRequest = new SmRequestParameter();
            bool smCreateRequestOutput = false;

            try
            {
                // "e07" matches the error code both paths produce for code "07", so this lookup
                // reads the same status that InsertIntoDB updates.
                string alertStatus = objSMHelper.GetStatus(terminalID, "e07");

                if (alertStatus == "Y")
                {
                    // No m19 or detail values are set: the resolve branch in CreateSMAlertRequest
                    // derives "e07" from m18 and sends only m22 "N", and InsertIntoDB then writes
                    // status "N".
                    SmRequest.m18 = "07";
                    SmRequest.BlnAlertStatus = false;
                    SmRequest.TID = terminalID;

                    CreateSMAlertRequest(SmRequest, ref smCreateRequestOutput);

                    if (smCreateRequestOutput)
                    {
                        Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Pending signature upload alert resolved successfully.");
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(AesdkVariable.ThreadId) + "Failed to resolve pending signature upload alert.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "[ResolvePendingSignatureUploadAlert] Exception : " + ex.Message);
            }
        }
    }
}
