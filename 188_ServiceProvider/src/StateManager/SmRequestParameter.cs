/*
 * Collects in one flat, mutable object an alert flag, TID, ErrorCode, m18, m19, m22, the numbered
 * p-prefixed parameter groups and a block of TP_ settings. BlnAlertStatus is the only non-string
 * property, so numbers, amounts, dates and flags all travel as text and any parsing or range
 * checking falls to whoever reads them. No constructor runs any logic: unset strings stay null and
 * BlnAlertStatus stays false.
 */
using log4net;

namespace ServiceProvider.StateManager
{
    public class SmRequestParameter
    {
        /// <summary>
        /// As a bool auto-property it starts false, so an instance whose flag was never set cannot
        /// be told apart from one explicitly set to false.
        /// </summary>
        public bool BlnAlertStatus { get; set; }
        /// <summary>
        /// TID and ErrorCode accept any string, including null or empty; no format or length is
        /// checked when they are set.
        /// </summary>
        public string TID { get; set; }
        public string ErrorCode { get; set; }
        /// <summary>
        /// m22 and every p-prefixed property below also exist, with identical names, in
        /// clsM21parameters; BlnAlertStatus, TID, ErrorCode, m18, m19 and the TP_ block exist only
        /// here.
        /// </summary>
        public string m22 { get; set; }
        /// <summary>
        /// m18 and m19 share their names with the two string properties of M17 in JsonRequest.cs,
        /// but neither class references the other.
        /// </summary>
        public string m18 { get; set; }
        public string m19 { get; set; }
        /// <summary>
        /// Each pNN_k name places a value at position k of group NN. A name repeated across groups
        /// is a separate property each time: currentEcrURL exists as p01_1, p10_1, p11_1 and p12_1,
        /// and setting one leaves the others null.
        /// </summary>
        public string p01_1_currentEcrURL { get; set; }
        public string p01_2_lastNetworkConnection { get; set; }
        public string p01_3_deviceIP { get; set; }
        public string p01_4_comPort { get; set; }
        public string p01_5_baudRate { get; set; }
        public string p01_6_dataSize { get; set; }
        public string p01_7_parity { get; set; }
        /// <summary>
        /// Amounts in p02, p03, p04, p17, p19 and p22 are strings, so each keeps whatever decimal
        /// formatting its setter used; nothing here normalises them.
        /// </summary>
        public string p02_1_transSequenceNumber { get; set; }
        public string p02_2_transDateTime { get; set; }
        public string p02_3_lastFourDigitOfCard { get; set; }
        public string p02_4_transAmount { get; set; }
        public string p02_5_posTicketNumber { get; set; }
        public string p03_1_timeOutTimeBetweenBELTETRAAndHost { get; set; }
        public string p03_2_timeOutWithDLL { get; set; }
        public string p03_3_transSequenceNumber { get; set; }
        public string p03_4_transDateTime { get; set; }
        public string p03_5_transAmount { get; set; }
        public string p03_6_transType { get; set; }
        public string p03_7_lastFourDigitOfCard { get; set; }
        public string p03_8_transMode { get; set; }
        /// <summary>
        /// Host URLs and ports pair only by suffix: hostURL1 goes with port1 and hostURL2 with
        /// port2, with no structure enforcing that both halves are set.
        /// </summary>
        public string p04_1_hostURL1 { get; set; }
        public string p04_2_hostURL2 { get; set; }
        public string p04_3_port1 { get; set; }
        public string p04_4_port2 { get; set; }
        public string p04_5_transType { get; set; }
        public string p04_6_lastFourDigitOfCard { get; set; }
        public string p04_7_transAmount { get; set; }
        public string p04_8_transMode { get; set; }
        public string p04_9_lastNetworkConnection { get; set; }
        /// <summary>
        /// p05 and p13 both hold downloaded and old application versions as independent properties;
        /// p05 adds a scheduled date and an SCP address and port, which p06 also has under its own
        /// names.
        /// </summary>
        public string p05_1_downloadedApplicationVersion { get; set; }
        public string p05_2_updatedScheduledDate { get; set; }
        public string p05_3_oldApplicationVersion { get; set; }
        public string p05_4_scpServerAddress { get; set; }
        public string p05_5_scpPort { get; set; }
        public string p05_6_lastNetworkConnection { get; set; }
        public string p06_1_imageName { get; set; }
        public string p06_2_imageLocation { get; set; }
        public string p06_3_imageType { get; set; }
        public string p06_4_scpServerAddress { get; set; }
        public string p06_5_scpPort { get; set; }
        public string p06_6_imageFileSize { get; set; }
        /// <summary>
        /// Sign counts, folder size and offline limits are strings; comparing them as text
        /// misorders values, since ordinally "9" sorts after "10".
        /// </summary>
        public string p07_1_remainingSignCountToUpload { get; set; }
        public string p07_2_totalOfflineSignCount { get; set; }
        public string p07_3_signFolderSize { get; set; }
        public string p07_4_lastNetworkConnection { get; set; }
        public string p08_1_totalOfflineTxnLimitPerDay { get; set; }
        public string p08_2_pendingOfflineTransToUpload { get; set; }
        public string p08_3_formFactorOfflineReason { get; set; }
        public string p08_4_lastNetworkConnection { get; set; }
        public string p09_1_zipCode { get; set; }
        public string p09_2_responseMessage { get; set; }
        public string p09_3_dummyMerchantID { get; set; }
        public string p09_4_dummyStoreID { get; set; }
        public string p09_5_lastNetworkConnection { get; set; }
        public string p10_1_currentEcrURL { get; set; }
        public string p10_2_lastNetworkConnection { get; set; }
        public string p10_3_gatewayPingStatus { get; set; }
        public string p10_4_hostConnectStatus { get; set; }
        public string p10_5_dnsLookupStatus { get; set; }
        public string p10_6_posConnectiviyStatus { get; set; }
        public string p10_7_giftCardTestTransStatus { get; set; }
        public string p10_8_creditCardTestTransStatus { get; set; }
        /// <summary>
        /// p11 and p12 each keep a current and a previous ECR URL side by side; p12 adds
        /// p12_3_availableEvmeVexPs and a port number.
        /// </summary>
        public string p11_1_currentEcrURL { get; set; }
        public string p11_2_previousEcrURL { get; set; }
        public string p11_3_lastNetworkConnection { get; set; }
        public string p12_1_currentEcrURL { get; set; }
        public string p12_2_previousEcrURL { get; set; }
        public string p12_3_availableEvmeVexPs { get; set; }
        public string p12_4_portNo { get; set; }
        
        public string p13_1_downloadedApplicationVersion { get; set; }
        public string p13_2_oldApplicationVersion { get; set; }
        /// <summary>
        /// Current and registered values stand in matching pairs, MAC address _1 with _3 and serial
        /// number _2 with _4; the class holds both sides but performs no comparison.
        /// </summary>
        public string p14_1_currentDeviceMACAddress { get; set; }
        public string p14_2_currentDeviceSerialNumber { get; set; }
        public string p14_3_registeredDeviceMACAddress { get; set; }
        public string p14_4_registeredDeviceSerialNumber { get; set; }
        public string p15_1_dateOfBusinessDay { get; set; }
        public string p15_2_terminalStatus { get; set; }
        public string p15_3_MACAddress { get; set; }
        public string p15_4_serialNumber { get; set; }
        public string p15_5_applicationName { get; set; }
        public string p15_6_connectionType { get; set; }
        public string p15_7_sourcePort { get; set; }
        /// <summary>
        /// p16_12 through p16_16 repeat the names of p15_3 through p15_7 (MAC address, serial
        /// number, application name, connection type, source port) as separate properties, so each
        /// group carries its own copy.
        /// </summary>
        public string p16_1_batchAmount { get; set; }
        public string p16_2_transmissionDate { get; set; }
        public string p16_3_batchNumber { get; set; }
        public string p16_4_batchSettlementType { get; set; }
        public string p16_5_totalNumberOfTrans { get; set; }
        public string p16_6_saleAmount { get; set; }
        public string p16_7_refundAmount { get; set; }
        public string p16_8_numberOfSaleTrans { get; set; }
        public string p16_9_numberOfRefundTrans { get; set; }
        public string p16_10_batchStatus { get; set; }
        public string p16_11_failedReason { get; set; }
        public string p16_12_MACAddress { get; set; }
        public string p16_13_serialNumber { get; set; }
        public string p16_14_applicationName { get; set; }
        public string p16_15_connectionType { get; set; }
        public string p16_16_sourcePort { get; set; }
        public string p17_1_transactionDateTime { get; set; }
        public string p17_2_transSequenceNumber { get; set; }
        public string p17_3_lastFourDigitOfCard { get; set; }
        public string p17_4_transactionType { get; set; }
        public string p17_5_transAmount { get; set; }
        public string p17_6_responseMessage { get; set; }
        public string p17_7_lastNetworkConnection { get; set; }
        public string p18_1_reasonForCrash { get; set; }
        public string p19_1_transMode { get; set; }
        public string p19_2_invalidServerResponseReason { get; set; }
        public string p19_3_transType { get; set; }
        public string p19_4_transAmount { get; set; }
        public string p19_5_lastFourDigitOfCard { get; set; }
        public string p20_1_reasonOfFailure { get; set; }
        public string p20_2_keyExchangeType { get; set; }
        public string p20_3_lastNetworkConnection { get; set; }
        public string p21_1_lastConntest { get; set; }
        
        public string p22_1_transactionType { get; set; }
        public string p22_2_transactionAmount { get; set; }
        public string p22_3_loyaltyAmount { get; set; }
        public string p22_4_transactionId { get; set; }
        public string p22_5_customerEmailId { get; set; }
        
        public string p23_1_pumpNumber { get; set; }

        public string p24_1_transTimeSpan { get; set; }
        public string p24_2_transHostUrl { get; set; }
        public string p24_3_transSequenceNumber { get; set; }
        public string p24_4_transType { get; set; }
        public string p24_5_transCardType { get; set; }
        public string p24_6_transDateTime { get; set; }

        /// <summary>
        /// RAM and flash each get threshold, total and used values, while CPU has only threshold
        /// and used. As strings, a used value "9" sorts after a threshold "80" ordinally, so
        /// comparisons need numeric parsing first.
        /// </summary>
        public string p27_1_RAMThreshold { get; set; }
        public string p27_2_TotalRAM { get; set; }
        public string p27_3_Used_RAM { get; set; }
        public string p27_4_FlashThreshold { get; set; }
        public string p27_5_TotalFlash { get; set; }
        public string p27_6_UsedFlash { get; set; }
        public string p27_7_UsedCPUThreshold { get; set; }
        public string p27_8_UsedCPU { get; set; }

        public string p28_1_FormFactorAlertReason { get; set; }
        public string p28_2_LastConnectedTime { get; set; }

        /// <summary>
        /// Host endpoints pair by suffix (hostip1 with port1, hostip2 with port2) alongside
        /// separate hosturl1 and hosturl2 strings, and the ECR endpoint appears as both TP_ecrip
        /// and TP_ecrurl.
        /// </summary>
        public string TP_ecrip { get; set; }
        public string TP_hostip1 { get; set; }
        public string TP_port1 { get; set; }
        public string TP_hostip2 { get; set; }
        public string TP_port2 { get; set; }
        public string TP_sslflag { get; set; }
        public string TP_termid { get; set; }
        public string TP_merid { get; set; }
        public string TP_storeid { get; set; }
        public string TP_currcode { get; set; }
        public string TP_countrycode { get; set; }
        public string TP_timezone { get; set; }
        public string TP_languageIndicator { get; set; }
        public string TP_applicationFileName { get; set; }
        public string TP_dummy { get; set; }
        public string TP_ecrurl { get; set; }
        public string TP_hosturl1 { get; set; }
        public string TP_hosturl2 { get; set; }
        /// <summary>
        /// Flags and limits come in text pairs such as debiTPromptFlag with debiTPromptlimit; no
        /// encoding of on or off is fixed here, so each value means whatever the code filling it
        /// writes.
        /// </summary>
        public string TP_debiTPromptFlag { get; set; }
        public string TP_debiTPromptlimit { get; set; }
        public string TP_signPromptFlag { get; set; }
        public string TP_signPromptlimit { get; set; }
        public string TP_cardtype { get; set; }
        public string TP_offlineflag { get; set; }
        public string TP_offamt { get; set; }
        public string TP_ofinterval { get; set; }
        public string TP_offtranscount { get; set; }
        public string TP_PINEncrypt { get; set; }
        public string TP_signatureflag { get; set; }
        public string TP_maskChar { get; set; }
        public string TP_tipEnlargedFlag { get; set; }
        public string TP_debitKeyExchageFlag { get; set; }
        public string TP_oLBatchUploadtime { get; set; }
        public string TP_postalCodeFlag { get; set; }
        public string TP_checkDupTxnFlag { get; set; }
        public string TP_setlemntBatchUploadtime { get; set; }
        public string TP_settlementflag { get; set; }
        public string TP_encryptKeyXchngFlag { get; set; }

        /// <summary>
        /// TP_SMhostip and TP_SMport form an endpoint distinct from TP_hostip1/TP_port1 and
        /// TP_hostip2/TP_port2; the delay time and device-stat flag beside them are likewise
        /// unparsed strings.
        /// </summary>
        public string TP_softver { get; set; }
        public string TP_SMhostip { get; set; }
        public string TP_SMport { get; set; }
        public string TP_SMDelayTime { get; set; }
        public string TP_SMDevicestatflag { get; set; }
    }
}
