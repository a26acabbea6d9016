/*
 * Sends terminal alerts, open error statuses and trace-parameter messages to a primary server URL,
 * and falls back to a secondary URL when the primary fails, using two System.Timers timers started
 * from StartTimerForPostSMRequest. On each shorter tick the handler checks RAM, drive and CPU
 * usage, stages up to two rows of tblSMAlertDetails into tblSMAlertDetails_PROC, posts them per
 * TID and then sends the trace requests queued in GlobalVar.htTraceRequest; the longer tick posts
 * open rows of tblTIDErrorStatus. Every request starts from the JSON template built by
 * SetDefaultvalues, which also reloads the server URLs into fields the senders read, so it must
 * run before a send. Replies are split on the U+001C character. A reply's deviceEnableCode either
 * sets GlobalVar.gstrEnabletrace or, for this terminal's own TID, queues trace parameters,
 * restarts the service or runs a key exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using TransactionManager.DbManager;
using TransactionManager.TransactionHandler;
using Newtonsoft.Json;
using ServiceManager.SecurityManager;

using ServiceManager.UtilityManager;
using System.Timers;
using System.Runtime.CompilerServices;

namespace TransactionManager.StateManager
{
    /// <summary>
    /// Every send path reads per-instance state: each SetDefaultvalues call rewrites the server
    /// URLs and the template fields. The two timer handlers lock on the instance through
    /// MethodImplOptions.Synchronized, so their ticks never overlap on one object.
    /// </summary>
    public class ClSMCommunicator
    {
        /// <summary>
        /// Static logger fetched by the name SMFILEAPPENDER and shared by all instances; every log
        /// line in this class goes through it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SMFILEAPPENDER");
        /// <summary>
        /// Primary and secondary server URLs, copied from AESDK_CONFIG on every SetDefaultvalues
        /// call. Until that method has run once both are empty strings, and the trace-request loop
        /// in the timer handler reads whatever the last call left here.
        /// </summary>
        private string smPrimaryURL = string.Empty;
        private string smSecondaryURL = string.Empty;

        /// <summary>
        /// Template values written by SetDefaultvalues and read only there, when it concatenates
        /// the request JSON. Each call overwrites them, so their values between calls carry no
        /// meaning; m05 and m06 hold placeholder text that senders later replace with the send
        /// time.
        /// </summary>
        string m01, m02, m03, m04, m05, m06, m07, m08, m09, m10, m11, m12, m13, m14, m15, m16, m25, m26, m27;

        /// <summary>
        /// Shape of the reply JSON. Newtonsoft leaves any property that is absent from the reply as
        /// null. A null deviceEnableCode falls to the final else branch in the reply handlers,
        /// which sets GlobalVar.gstrEnabletrace to 00.
        /// </summary>
        class JsonResponse
        {
            public string deviceCode { get; set; }
            public string deviceEnableCode { get; set; }
            public string responseCode { get; set; }
            public string responseText { get; set; }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example
        /// a'b becomes a''b. Null becomes an empty string, so the query then compares against ''.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            return strValue == null ? string.Empty : strValue.Replace("'", "''");
        }
        //
        private string GetHostName(string strURI)
        {

            // Returns only the host part of a URL, dropping scheme, port and path. UriBuilder
            // throws on null or malformed input; the catch swallows that, so callers get an empty
            // host rather than an exception.
            string strResponseHost = string.Empty;           
            try
            {                   
                UriBuilder objUriBuilder = new UriBuilder(strURI);

                strResponseHost = objUriBuilder.Host;


            }
            catch (Exception)
            {
            }
            return strResponseHost;
        }

       

        /// <summary>
        /// Posts staged alerts once per TID. Rows move from tblSMAlertDetails into
        /// tblSMAlertDetails_PROC, and each TID's staged rows are joined into the m17 array of a
        /// fresh template. The reply goes to ProcessAlertResponse, which deletes or unstages them.
        /// An exception anywhere, such as a reply with no U+001C separator, ends the whole pass in
        /// the outer catch, so TIDs after the failing one wait for the next tick.
        /// </summary>
        private void PostSMRequest()
        {
            try
            {              


                ClSQLiteHelper objClSQLiteHelper = new ClSQLiteHelper();
                ClSMHelper objClSMHelper = new ClSMHelper();

                string strMsgDtl = string.Empty;
                string strRequest = string.Empty;

                // Copy up to two alerts into the processing table.
                string strQuery = "insert into tblSMAlertDetails_PROC select * from tblSMAlertDetails where ID not in (select ID from tblSMAlertDetails_PROC) Order by ID LIMIT 2";
                // The LIMIT applies to the whole table, not per TID, so one tick stages at most
                // two new rows, lowest IDs first. Rows already staged are excluded by ID and stay
                // staged until ProcessAlertResponse deletes them.
                int intRetVal = objClSQLiteHelper.ExecuteNonQuery(strQuery);


                // get data from tblSMAlertDetails
                strQuery = "select distinct(tid) from tblSMAlertDetails";

                System.Data.DataTable dtblTID = new System.Data.DataTable();

                // TIDs are read from the source table, not the staging table. A TID whose rows are
                // all still unstaged therefore gets a pass here and lands in the else branch that
                // calls RunAfterEveryInterval with false.
                dtblTID = objClSQLiteHelper.GetDataTable(strQuery);

                if (dtblTID.Rows.Count > 0)
                {
                    for (int theTID = 0; theTID < dtblTID.Rows.Count; theTID++)
                    {

                        string strTid = Convert.ToString(dtblTID.Rows[theTID]["tid"]);
                        // Each TID gets its own template, and the call also refreshes smPrimaryURL
                        // and smSecondaryURL before the sends below.
                        strRequest = SetDefaultvalues(strTid);
                        if (string.IsNullOrEmpty(strRequest))
                        {

                            log.Info(GlobalVar.gThreadNo(1) + "Details not found in TID Setup..");
                            // A TID missing from tblTIDSetup is skipped, and the later TIDs
                            // are still sent on this tick.
                            continue;

                        }

                        // Reads at most two staged rows for this TID in ID order; only AlertDetail
                        // is used below.
                        strQuery = "SELECT AlertDetail,Status FROM tblSMAlertDetails_PROC Where tid='" + EscapeSqlValue(strTid) + "' Order by ID LIMIT 2";

                        System.Data.DataTable dtblMsgDtl = new System.Data.DataTable();

                        dtblMsgDtl = objClSQLiteHelper.GetDataTable(strQuery);

                        if (dtblMsgDtl.Rows.Count > 0)
                        {

                            // Called with true when this TID has staged alerts, and with false in
                            // the else branch below when it has none.
                            objClSMHelper.RunAfterEveryInterval(strTid, true);

                            // Joins the AlertDetail texts with commas, so two rows A and B give
                            // A,B, which become the elements of the m17 array. strMsgDtl is
                            // overwritten at index 0, so text from the previous TID does not carry
                            // over.
                            for (int intMsgDtlCounter = 0; intMsgDtlCounter < dtblMsgDtl.Rows.Count; intMsgDtlCounter++)
                            {
                                if (intMsgDtlCounter == 0)
                                {
                                    strMsgDtl = Convert.ToString(dtblMsgDtl.Rows[intMsgDtlCounter]["AlertDetail"]);
                                }
                                else
                                {
                                    strMsgDtl = strMsgDtl + "," + Convert.ToString(dtblMsgDtl.Rows[intMsgDtlCounter]["AlertDetail"]);
                                }

                            }

                            // The template holds "m17":[] and the match is at the m of m17. m17
                            // plus the quote, colon and bracket is six characters, so index + 6
                            // points just inside the empty brackets and the alert text becomes the
                            // array contents.
                            int intStart = strRequest.IndexOf("m17");
                            string strRequest1 = strRequest.Insert(intStart + 6, strMsgDtl);
                            // The placeholders from m05 and m06 are filled with the send time
                            // here: the date as MMddyyyy and the time as 24-hour HHmmss.
                            string strAlertDate = DateTime.Now.ToString("MMddyyyy");
                            string strAlertTime = DateTime.Now.ToString("HHmmss");

                            strRequest1 = strRequest1.Replace("strAlertDate", strAlertDate);

                            strRequest1 = strRequest1.Replace("strAlertTime", strAlertTime);

                            // The request is logged hex-encoded through UtilsMethods.StringToHex
                            // rather than as plain text.
                            log.Info(GlobalVar.gThreadNo(1) + "Final Request for Alert : " + UtilsMethods.StringToHex(strRequest1));

                            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();

                            // The reply is split on U+001C, the ASCII file separator. Element 0 is
                            // the status checked below and element 1 is the body passed on.
                            string strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest1, smPrimaryURL, 600000, 1, 99);

                            string[] strResponseArr = strResponse.Split('\u001C');
                            // A status other than 00 resends to the secondary URL. So does a 00
                            // reply whose body contains WP-SM-028, matched case-insensitively
                            // through ToUpper. The primary's body is dropped in both cases, and
                            // the secondary's reply is used without a further check.
                            if (strResponseArr[0] != "00")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "- Primary Fails ,Try Secondary .");
                                strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest1, smSecondaryURL, 600000, 1, 99);
                                strResponseArr = strResponse.Split('\u001C');


                            }
                            else if (strResponseArr[0] == "00" && strResponseArr[1].ToUpper().Contains("WP-SM-028"))
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "- Responses - Time Out(WP-SM-028) Try Secondary .");
                                strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest1, smSecondaryURL, 600000, 1, 99);
                                strResponseArr = strResponse.Split('\u001C');

                            }
                            // This is the body of whichever server answered last. If that reply
                            // has no separator, indexing [1] throws and the outer catch ends this
                            // pass.
                            ProcessAlertResponse(strResponseArr[1], strTid);

                        }
                        else
                        {
                            objClSMHelper.RunAfterEveryInterval(strTid, false);
                        }

                    }

                }
            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in PostSMRequest : " + exP.Message.ToString());
            }
        }

        /// <summary>
        /// Builds a trace-parameter request for the TID in TP_termid and queues it in
        /// GlobalVar.htTraceRequest; the alert timer handler sends and removes it. A TID that is
        /// already queued keeps its first request, and this call then does nothing. A null
        /// parameter, or a TID with no tblTIDSetup row (empty template, so IndexOf gives -1 and
        /// Insert throws), ends in the catch and nothing is queued.
        /// </summary>
        public void ProcessTraceParamsRequest(ClSMRequestParameter objSMRequestParameter)
        {
            try
            {
                string strTID = Convert.ToString(objSMRequestParameter.TP_termid);
                string strTraceRequest = string.Empty;
                string strRequest = SetDefaultvalues(strTID);
                // The serializer returns a JSON array of two objects. Trimming its outer brackets
                // leaves the two objects, which are inserted into the existing traceParameters
                // brackets of the template.
                string strTraceParamValue = CreateTraceParamRequest(objSMRequestParameter).Trim('[').Trim(']');

                // traceParameters is fifteen characters. With the closing quote, colon and opening
                // bracket that makes 18, so the insert lands inside "traceParameters":[].
                int intStart = strRequest.IndexOf("traceParameters");
                strTraceRequest = strRequest.Insert(intStart + 18, strTraceParamValue);


                string strAlertDate = DateTime.Now.ToString("MMddyyyy");
                string strAlertTime = DateTime.Now.ToString("HHmmss");

                strTraceRequest = strTraceRequest.Replace("strAlertDate", strAlertDate);

                strTraceRequest = strTraceRequest.Replace("strAlertTime", strAlertTime);
                // htTraceRequest is a shared GlobalVar collection that the timer handler also
                // drains. The key check keeps Add from throwing on a duplicate TID.
                if (!GlobalVar.htTraceRequest.ContainsKey(strTID))
                {
                    // Every occurrence of the text null in the request becomes two double quotes,
                    // so JSON null values from the serializer go out as empty strings.
                    strTraceRequest = strTraceRequest.Replace("null", "\"\"");
                    log.Info("In ProcessTraceParamsRequest Adding traceparams Request : " + strTraceRequest + " For TID : " + strTID);
                    GlobalVar.htTraceRequest.Add(strTID, strTraceRequest);

                }

            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in PostSMRequest : " + exP.Message.ToString());
            }

        }
        //
        private string CreateTraceParamRequest(ClSMRequestParameter objClSMRequestParameter)
        {
            // Returns a JSON array with an Internal group whose parameter list is empty and a
            // Configurable group holding the list from ClSMAlertRequest.SetTraceParams. On any
            // exception it logs and returns an empty string, and the caller's Insert then adds
            // nothing to the traceParameters array.
            string strTraceParamRequest = string.Empty;

            try
            {
                ClSMAlertRequest objClSMAlertRequest = new ClSMAlertRequest();


                List<clsTraceParams> objTraceParamList = new List<clsTraceParams>();

                List<TraceParams> objTraceParams = new List<TraceParams>();


                List<TraceParams> parameters2 = new List<TraceParams>();

                objTraceParams = objClSMAlertRequest.SetTraceParams(objClSMRequestParameter);

                objTraceParamList.Add(new clsTraceParams { parameterType = "Internal", parameters = parameters2 });

                objTraceParamList.Add(new clsTraceParams { parameterType = "Configurable", parameters = objTraceParams });


                strTraceParamRequest = JsonConvert.SerializeObject(objTraceParamList);

            }
            catch (Exception Ex)
            {

                log.Error(GlobalVar.gThreadNo(1) + "[CreateTraceParamRequest] Exception :" + Ex.Message);
            }
            return strTraceParamRequest;
        }
        //
        private string SetDefaultvalues(string strTID)
        {

            // Builds the request template for one TID from its tblTIDSetup row and returns it. It
            // returns an empty string when the TID has no row or anything throws. It also reloads
            // smPrimaryURL and smSecondaryURL from AESDK_CONFIG and rewrites the m fields, so
            // every sender must call it before sending. m17 and traceParameters are left as empty
            // arrays for callers to fill.
            string strRequest = string.Empty;
            try
            {
                // This timestamp uses the 12-hour hh format and feeds only the log line, both as
                // part of the encryption key for the TID and as plain text.
                string strRequestTime = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                log.Info(GlobalVar.gThreadNo(1) + "In setDefaultvalues for TID : " + UtilsMethods.AESEncryptedText(strTID, GlobalVar.gstrDefaultKey + strRequestTime) + " , DateTime : " + strRequestTime); //for Security Purpose
                smPrimaryURL = AESDK_CONFIG.SM_PRIMARY_SERVICE_URL;
                smSecondaryURL = AESDK_CONFIG.SM_SECONDARY_SERVICE_URL;

                // Only m01 to m16 are cleared here; m25 to m27 keep their last values. The branch
                // below assigns all of them before the template is built, and when the TID is
                // missing no template is built at all.
                m01 = m02 = m03 = m04 = m05 = m06 = m07 = m08 = m09 = m10 = m11 = m12 = m13 = m14 = m15 = m16 = string.Empty;
                string strquery = "Select [SerialID],[MID],[SID],[SMDeviceCode],[CurrentApplicationVersion],[MacAddress],[ApplicationName],[OSVersion],[ConnectionType] from [tblTIDSetup] where TID='" + EscapeSqlValue(strTID) + "'";
                System.Data.DataTable srdTable = new System.Data.DataTable();
                srdTable = new ClSQLiteHelper().GetDataTable(strquery);
                // A TID missing from tblTIDSetup leaves strRequest empty, which PostSMRequest
                // treats as a skip.
                if (srdTable.Rows.Count > 0)
                {
                    m01 = strTID;
                    m02 = Convert.ToString(srdTable.Rows[0]["SID"]);
                    m03 = Convert.ToString(srdTable.Rows[0]["MID"]);
                    m04 = Convert.ToString(srdTable.Rows[0]["SMDeviceCode"]);
                    // These are placeholders, not values: each sender replaces these strings with
                    // the date and time at which it sends.
                    m05 = "strAlertDate";
                    m06 = "strAlertTime";
                    // Host names of the configured server URLs, each paired with a fixed port of
                    // 443. GetHostName returns an empty string for an unparsable URL.
                    m07 = GetHostName(AESDK_CONFIG.SM_PRIMARY_SERVICE_URL);
                    m08 = "443";
                    m09 = GetHostName(AESDK_CONFIG.SERVICE_URL);
                    m10 = "443";
                    m11 = Convert.ToString(srdTable.Rows[0]["CurrentApplicationVersion"]);
                    m12 = Convert.ToString(srdTable.Rows[0]["MacAddress"]);
                    m13 = Convert.ToString(srdTable.Rows[0]["SerialID"]);
                    m14 = Convert.ToString(srdTable.Rows[0]["ApplicationName"]);
                    m15 = Convert.ToString(srdTable.Rows[0]["OSVersion"]);
                    m16 = Convert.ToString(srdTable.Rows[0]["ConnectionType"]);
                    m25 = HardwareInfo.GetMachineName();
                    // Takes the last two characters of the machine name. If they parse as an
                    // integer, m26 is REG followed by them, so a name ending in 07 gives REG07;
                    // otherwise m26 is REG1. A machine name shorter than two characters makes
                    // Substring throw, and the method then returns an empty template.
                    string strTempVariable = HardwareInfo.GetMachineName().Substring(HardwareInfo.GetMachineName().Length - 2);

                    int testVariable = 0;
                    if (Int32.TryParse(strTempVariable, out testVariable))
                        m26 = "REG" + strTempVariable; else m26 = "REG1";
                    m27 = string.Empty;

                    // The fields appear in a fixed order, ending with the empty arrays m17 and
                    // traceParameters. Callers locate those two by IndexOf and insert at fixed
                    // offsets, so their key text and the :[] that follows must not change.
                    strRequest = "{\"m01\":\"" + m01 + "\",\"m02\":\"" + m02 + "\",\"m03\":\"" + m03 + "\",\"m04\":\"" + m04 + "\",\"m05\":\"" + m05 + "\",\"m06\":\"" + m06 + "\",\"m07\":\"" + m07 + "\",\"m08\":\"" + m08 + "\",\"m09\":\"" + m09 + "\",\"m10\":\"" + m10 + "\",\"m11\":\"" + m11 + "\",\"m12\":\"" + m12 + "\",\"m13\":\"" + m13 + "\",\"m14\":\"" + m14 + "\",\"m15\":\"" + m15 + "\",\"m16\":\"" + m16 + "\",\"m25\":\"" + m25 + "\",\"m26\":\"" + m26 + "\",\"m27\":\"" + m27 + "\",\"m17\":[],\"traceParameters\":[]}";
                }
            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in setDefaultvalues=>>" + exP.Message.ToString());

            }


            return strRequest;
        }

        //
        private void RestartTelbedorPOSEnterpriseService()
        {
            // Starts the restart batch file in the application base directory and does not wait
            // for it to finish. A missing file or a failed start is only logged.
            try
            {

                string strBatchFileName = System.AppDomain.CurrentDomain.BaseDirectory.ToString();

                strBatchFileName = strBatchFileName + @"\RestartTelbedorEnterpriseSDK.bat";

                System.Diagnostics.Process.Start(strBatchFileName.ToString());


            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in  RestartTelbedorPOSEnterpriseService=>>" + exP.Message);
            }
        }

        /// <summary>
        /// Sends a key-exchange request to AESDK_CONFIG.SERVICE_URL and returns the raw reply, or
        /// an empty string if anything throws. An inner JSON with dotted keys carries the merchant,
        /// store and terminal IDs, device data and the time. It is hex-encoded and wrapped between
        /// the literal texts STX and ETX in the payload field of an outer JSON. Callers only log
        /// the length of the reply.
        /// </summary>
        private string ProcessKeyExchange(string strMERCHANT_ID, string strSTORE_ID, string strTERMINAL_ID)
        {


            string strResponse = string.Empty;
            string strHexRetrunValue = string.Empty;
            try
            {
                string strURL = AESDK_CONFIG.SERVICE_URL;
                string strHexDATA = "{\"1.1\":\"" + strMERCHANT_ID +   "\",\"1.2\":\"" + strSTORE_ID +  "\",\"1.3\":\"" + strTERMINAL_ID + "\",\"2.1\":\"" +
                GlobalVar.SERIAL_NO + "\",\"2.2\":\"" + GlobalVar.GetMACAddress() + "\",\"2.3\":\"" + GlobalVar.GetIP() + "\",\"3.1\":\"1\",\"3.5\":\"" +
                GlobalVar.GstrSoftVer + "\",\"3.6\":\"1.01\",\"4.1\":\"63\",\"4.18\":\"" + DateTime.Now.ToString("MMddyyyy") +
                "\",\"4.19\":\"" + DateTime.Now.ToString("hhmmss") + "\",\"4.26\":\"1\",\"10.1\":\"1\",\"10.2\":\"1\",\"10.3\":\"0\"}";
                string strHex = UtilsMethods.StringToHex(strHexDATA);


                // The date and time here are read from the clock separately from those in the
                // inner JSON, and both use the 12-hour hhmmss format.
                strResponse = "{\"formFactorId\":\"" + strTERMINAL_ID + "\",\"txnDateTime\":\"" + DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss") + "\",\"encryptionFlag\":\"00\",\"payload\":\"STX" + strHex + "ETX\"}";

                ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();

                strHexRetrunValue = objGaldeNoHostService.ProcessHostRequest(strResponse, strURL, 600000, 1, 0);



            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in ProcessKeyExchange=>>" + exP.Message);
            }
            return strHexRetrunValue;
        }

        //        
        private void ProcessAlertResponse(string JsonResponse, string strTID)
        {


            // Handles the body of an alert reply for one TID. The deviceEnableCode decides what
            // happens to the trace flag or to this terminal, then responseText decides whether the
            // TID's staged alerts are deleted for good or only unstaged for a resend. An empty
            // body is only logged and leaves the staged rows in place; JSON that fails to parse
            // ends in the catch, which also leaves them.
            try
            {
                string strQuery = string.Empty;
                int intRetVal = 0;
                ClSQLiteHelper objClSQLiteHelper = new ClSQLiteHelper();
                if (!string.IsNullOrEmpty(JsonResponse))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "SM Server Response : " + UtilsMethods.StringToHex(JsonResponse));

                    JsonResponse objJsonResponse = JsonConvert.DeserializeObject<JsonResponse>(JsonResponse);

                    log.Info(GlobalVar.gThreadNo(1) + "SM Server Response Code: " + objJsonResponse.responseCode + ", Response Text : " + objJsonResponse.responseText);
                    log.Info(GlobalVar.gThreadNo(1) + " ");


                    // For code 01, a TID other than the configured terminal only sets
                    // GlobalVar.gstrEnabletrace. The terminal's own TID instead queues a trace
                    // request built from its configuration, which the alert timer handler sends
                    // after its alert pass. A null parse result ends inside
                    // ProcessTraceParamsRequest's catch.
                    if (objJsonResponse.deviceEnableCode == "01")
                    {
                        if (AESDK_CONFIG.TERMINAL_ID != strTID)
                            GlobalVar.gstrEnabletrace = "01";
                        else if (AESDK_CONFIG.TERMINAL_ID == strTID)
                        {

                            bool theResult = false;
                            ClSMRequestParameter objSMRequestParameter = new ClSMRequestParameter();
                            objSMRequestParameter = ParseTraceParameters(CreateNonPayTraceParamRequest(), ref theResult);
                            ProcessTraceParamsRequest(objSMRequestParameter);
                        }

                    }
                    else if (objJsonResponse.deviceEnableCode == "02")
                    {
                        // For code 02, other TIDs only set the flag; the terminal's own TID may
                        // restart the service through the batch file.
                        if (AESDK_CONFIG.TERMINAL_ID != strTID)
                        {
                            GlobalVar.gstrEnabletrace = "02";
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(0) + "**** : " + GlobalVar.gstrIsResponseSend + " : " + GlobalVar.gstrLastRequest);
                            // The restart runs only when GlobalVar.gstrIsResponseSend is not NO,
                            // compared case-insensitively, and the last request was HEARTBEAT or
                            // empty. Otherwise nothing happens for this code.
                            if (GlobalVar.gstrIsResponseSend.ToUpper() != "NO" && (GlobalVar.gstrLastRequest == "HEARTBEAT" || GlobalVar.gstrLastRequest == ""))
                            {
                                log.Info(GlobalVar.gThreadNo(0) + "RESTARTING SERVICE.");
                                RestartTelbedorPOSEnterpriseService();
                            }
                        }


                    }
                    else if (objJsonResponse.deviceEnableCode == "03")
                    {
                        // For code 03, other TIDs only set the flag; the terminal's own TID runs a
                        // key exchange on this thread before the alert rows are handled.
                        if (AESDK_CONFIG.TERMINAL_ID != strTID)
                        {
                            GlobalVar.gstrEnabletrace = "03";
                        }
                        else
                        {
                            log.Info(" ************* STARTING KEY EXCHAGE REQUEST (SM-TRIGGERED)*************");

                            // To Run Keyexchange
                            string strExvhangeResponse = ProcessKeyExchange(AESDK_CONFIG.MERCHANT_ID, AESDK_CONFIG.STORE_ID, AESDK_CONFIG.TERMINAL_ID);

                            log.Info(" ************* KEY EXCHAGE RESPONSE (SM-TRIGGERED) LENGTH : " + (strExvhangeResponse == null ? 0 : strExvhangeResponse.Length));
                        }
                    }
                    else
                    {
                        // Any other code, including a missing one, resets the flag to 00. A code
                        // of 01, 02 or 03 for the terminal's own TID leaves the flag unchanged.
                        GlobalVar.gstrEnabletrace = "00";
                    }


                    // Only the exact text APPROVE counts as accepted. The delete removes rows of
                    // this TID that are staged and that are also among the two lowest IDs of the
                    // whole source table. The TID's staging is cleared only when at least one row
                    // was deleted; otherwise the staged rows stay and are read and sent again on
                    // the next tick.
                    if (objJsonResponse.responseText == "APPROVE")
                    {
                        strQuery = "delete from tblSMAlertDetails where id in (select id from tblSMAlertDetails_PROC) and TID ='" + EscapeSqlValue(strTID) + "' and id in (select id from tblSMAlertDetails Order by ID LIMIT 2)";
                        intRetVal = objClSQLiteHelper.ExecuteNonQuery(strQuery);

                        if (intRetVal > 0)
                        {

                            strQuery = "DELETE FROM tblSMAlertDetails_PROC where TID ='" + EscapeSqlValue(strTID) + "'";
                            intRetVal = objClSQLiteHelper.ExecuteNonQuery(strQuery);
                        }
                    }
                    else
                    {

                        // Any other reply text unstages this TID's rows but keeps them in
                        // tblSMAlertDetails, so a later pass can stage and send them again.
                        strQuery = "DELETE FROM tblSMAlertDetails_PROC where TID ='" + EscapeSqlValue(strTID) + "'";
                        intRetVal = objClSQLiteHelper.ExecuteNonQuery(strQuery);
                    }

                }

                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "No Response !!! ");
                }




            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in ProcessAlertResponse : " + exP.Message.ToString());
            }

        }
        //

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void PostSMAlertDelayStatusRequest(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Timer handler for the longer interval. For each TID in tblTIDSetup it fetches error
            // rows whose ErrorStatus is not C, turns those with status N into m17 entries, posts
            // one request and applies the reply's deviceEnableCode as the alert path does. It
            // neither updates tblTIDErrorStatus nor deletes anything, so open rows go out again on
            // every tick. It locks on the instance, so it and the alert handler wait for each
            // other.
            ClSQLiteHelper objClSQLiteHelper = new ClSQLiteHelper();
            string strAlertDetails = string.Empty;

            string strRequest = string.Empty;
            string strQuery = string.Empty;
            string strErrorStatus = string.Empty;


            try
            {

                string strTID1 = string.Empty;
                strQuery = "select distinct(tid) from tblTIDSetup";

                System.Data.DataTable dtblTID = new System.Data.DataTable();

                dtblTID = objClSQLiteHelper.GetDataTable(strQuery);

                if (dtblTID.Rows.Count > 0)
                {
                    for (int theTID = 0; theTID < dtblTID.Rows.Count; theTID++)
                    {

                        strTID1 = Convert.ToString(dtblTID.Rows[theTID]["tid"]);


                        // Rows with any status other than C are fetched, but the loop below builds
                        // entries only for status N.
                        strQuery = "select * from tblTIDErrorStatus where TID='" + EscapeSqlValue(strTID1) + "' and ErrorStatus <> 'C' ";

                        System.Data.DataTable dtblMsgDtl = new System.Data.DataTable();

                        dtblMsgDtl = objClSQLiteHelper.GetDataTable(strQuery);

                        if (dtblMsgDtl.Rows.Count > 0)
                        {

                            // An empty template, which SetDefaultvalues returns when it fails,
                            // makes IndexOf return -1 and the Insert below throw, which ends this
                            // tick in the catch.
                            strRequest = SetDefaultvalues(strTID1);
                            string strErrorCode = string.Empty;
                            for (int intMsgDtlCounter = 0; intMsgDtlCounter < dtblMsgDtl.Rows.Count; intMsgDtlCounter++)
                            {
                                strErrorStatus = Convert.ToString(dtblMsgDtl.Rows[intMsgDtlCounter]["ErrorStatus"]);
                                strErrorCode = Convert.ToString(dtblMsgDtl.Rows[intMsgDtlCounter]["ErrorCode"]);


                                if (strErrorStatus == "N")
                                {
                                    if (intMsgDtlCounter == 0)
                                    {
                                        // Each N row becomes one m17 element: m18 is the error
                                        // code without its first character and m19 is the whole
                                        // code, so E105 gives 105 and E105; m22 carries the status
                                        // N. An empty ErrorCode makes Substring(1) throw and ends
                                        // the tick. errorDate and errorTime are placeholders
                                        // replaced below.
                                        strAlertDetails = "{\"m18\":\"" + strErrorCode.Substring(1) + "\",\"m19\":\"" + strErrorCode + "\",\"m20\":[{\"m21\":[{\"key\":\"m22\",\"value\":\"" + strErrorStatus + "\"}],\"m23\":\"errorDate\",\"m24\":\"errorTime\"}]}";
                                    }
                                    else
                                    {
                                        strAlertDetails = strAlertDetails + ",{\"m18\":\"" + strErrorCode.Substring(1) + "\",\"m19\":\"" + strErrorCode + "\",\"m20\":[{\"m21\":[{\"key\":\"m22\",\"value\":\"" + strErrorStatus + "\"}],\"m23\":\"errorDate\",\"m24\":\"errorTime\"}]}";
                                    }
                                }

                            }
                            // Same offset rule as the alert pass: index + 6 is just inside the
                            // empty m17 brackets. Every entry gets the same date and time, taken
                            // once for this request.
                            int intStart = strRequest.IndexOf("m17");
                            string strAlertDate = DateTime.Now.ToString("MMddyyyy");
                            string strAlertTime = DateTime.Now.ToString("HHmmss");

                            strRequest = strRequest.Insert(intStart + 6, strAlertDetails);

                            strRequest = strRequest.Replace("strAlertDate", strAlertDate);
                            strRequest = strRequest.Replace("strAlertTime", strAlertTime);

                            strRequest = strRequest.Replace("errorDate", strAlertDate);
                            strRequest = strRequest.Replace("errorTime", strAlertTime);

                            // This time uses 12-hour hh and appears only in the log line.
                            string strRequestTime = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");

                            log.Info(GlobalVar.gThreadNo(1) + "Final Delay Status request for " + strTID1 + " =" + UtilsMethods.StringToHex(strRequest) + " , DateTime : " + strRequestTime);

                            ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();

                            string strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, smPrimaryURL, 600000, 1, 99);

                            string[] strResponseArr = strResponse.Split('\u001C');
                            // Same fallback as the alert pass: a status other than 00, or a 00
                            // body containing WP-SM-028, resends to the secondary URL, and the
                            // secondary reply is used as it is.
                            if (strResponseArr[0] != "00")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Primary Fails, Trying on Secondary server...");
                                strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, smSecondaryURL, 600000, 1, 99);
                                strResponseArr = strResponse.Split('\u001C');
                            }
                            else if (strResponseArr[0] == "00" && strResponseArr[1].ToUpper().Contains("WP-SM-028"))
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Response - Time Out(WP-SM-028), Trying on Secondary server...");
                                strResponse = objGaldeNoHostService.ProcessHostRequest(strRequest, smSecondaryURL, 600000, 1, 99);
                                strResponseArr = strResponse.Split('\u001C');

                            }

                            log.Info(GlobalVar.gThreadNo(1) + "SM Server Response for Delay Status request=>>" + UtilsMethods.StringToHex(strResponseArr[1]));


                            if (!string.IsNullOrEmpty(strResponseArr[1]))
                            {


                                JsonResponse objJsonResponse = JsonConvert.DeserializeObject<JsonResponse>(strResponseArr[1]);

                                log.Info(GlobalVar.gThreadNo(1) + "SM Server Response for Delay Status Response Code=>>" + objJsonResponse.responseCode + ", Response Text : " + objJsonResponse.responseText);

                                // The deviceEnableCode handling below matches
                                // ProcessAlertResponse. Other TIDs set GlobalVar.gstrEnabletrace;
                                // the terminal's own TID queues trace parameters, restarts or runs
                                // a key exchange; any other code sets the flag to 00.
                                if (objJsonResponse.deviceEnableCode == "01")
                                {
                                    if (AESDK_CONFIG.TERMINAL_ID != strTID1)
                                        GlobalVar.gstrEnabletrace = "01";
                                    else if (AESDK_CONFIG.TERMINAL_ID == strTID1)
                                    {
                                        bool theResult = false;
                                        ClSMRequestParameter objSMRequestParameter = new ClSMRequestParameter();
                                        objSMRequestParameter = ParseTraceParameters(CreateNonPayTraceParamRequest(), ref theResult);
                                        ProcessTraceParamsRequest(objSMRequestParameter);
                                    }


                                }
                                else if (objJsonResponse.deviceEnableCode == "02")
                                {

                                    if (AESDK_CONFIG.TERMINAL_ID != strTID1)
                                    {
                                        GlobalVar.gstrEnabletrace = "02";
                                    }
                                    else
                                    {

                                        if (GlobalVar.gstrIsResponseSend.ToUpper() != "NO" && (GlobalVar.gstrLastRequest == "HEARTBEAT" || GlobalVar.gstrLastRequest == ""))
                                        {
                                            log.Info(GlobalVar.gThreadNo(0) + "RESTARTING SERVICE.");
                                            RestartTelbedorPOSEnterpriseService();
                                        }
                                    }
                                }
                                else if (objJsonResponse.deviceEnableCode == "03")
                                {
                                    if (AESDK_CONFIG.TERMINAL_ID != strTID1)
                                    {
                                        GlobalVar.gstrEnabletrace = "03";
                                    }
                                    else
                                    {
                                        log.Info(" ************* STARTING KEY EXCHAGE REQUEST (SM-TRIGGERED)*************");

                                        // To Run Keyexchange
                                        string strExvhangeResponse = ProcessKeyExchange(AESDK_CONFIG.MERCHANT_ID, AESDK_CONFIG.STORE_ID, AESDK_CONFIG.TERMINAL_ID);

                                        log.Info(" ************* KEY EXCHAGE RESPONSE (SM-TRIGGERED) LENGTH : " + (strExvhangeResponse == null ? 0 : strExvhangeResponse.Length));
                                    }

                                }
                                else
                                {
                                    GlobalVar.gstrEnabletrace = "00";
                                }
                            }
                            else
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "No response.");
                            }

                        }

                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "No records found for TID=>>" + strTID1);
                        }
                    }
                }
            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in PostSMAlertDelayStatusRequest=>>" + exP.Message.ToString());
            }


        }


        //
        public ClSMRequestParameter ParseTraceParameters(string strData, ref bool boolResult)
        {
            // Reads a ~-separated list of &key=value pairs into a ClSMRequestParameter. Each key
            // is trimmed of spaces and ampersands and upper-cased, so " &termid=1234" sets
            // TP_termid to 1234. Unknown keys are ignored, and a repeated key keeps its last
            // value. Returns the object with boolResult true, or null with boolResult false when
            // anything throws, such as a null input or most known keys with no = after them.
            ClSMRequestParameter objSMRequestParameter = new ClSMRequestParameter();
            try
            {
                string[] stringSeparators = new string[] { "~" };
                string[] strValues = strData.Split(stringSeparators, StringSplitOptions.None);

                for (int itrVal = 0; itrVal < strValues.Length; itrVal++)
                {
                    // Only the text between the first and second = is kept as the value, so a
                    // value that itself contains = is cut at that point.
                    string[] strParam = strValues[itrVal].Split('=');

                    if (strParam[0].Trim().Trim('&').ToUpper() == "ECRIP")
                        objSMRequestParameter.TP_ecrip = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "HOSTIP1")
                        objSMRequestParameter.TP_hostip1 = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "PORT1")
                        objSMRequestParameter.TP_port1 = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "HOSTIP2")
                        objSMRequestParameter.TP_hostip2 = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "PORT2")
                        objSMRequestParameter.TP_port2 = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SSLFLAG")
                        objSMRequestParameter.TP_sslflag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "TERMID")
                        objSMRequestParameter.TP_termid = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "MERID")
                        objSMRequestParameter.TP_merid = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "STOREID")
                        objSMRequestParameter.TP_storeid = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "CURRCODE")
                        objSMRequestParameter.TP_currcode = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "COUNTRYCODE")
                        objSMRequestParameter.TP_countrycode = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "TIMEZONE")
                        objSMRequestParameter.TP_timezone = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "LANGUAGEINDICATOR")
                        objSMRequestParameter.TP_languageIndicator = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "APPLICATIONFILENAME")
                        objSMRequestParameter.TP_applicationFileName = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "DUMMY")
                        objSMRequestParameter.TP_dummy = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "ECRURL")
                        objSMRequestParameter.TP_ecrurl = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "HOSTURL1" || strParam[0].Trim().Trim('&').ToUpper() == "HOSTURL2")
                    {
                        // For these two keys, as for OLBATCHUPLOADTIME and SMPORT further down,
                        // the incoming value is ignored. TP_hosturl1 and TP_hosturl2 take the host
                        // names of SERVICE_URL and SEC_SERVICE_URL, OLBATCHUPLOADTIME takes
                        // BATCH_UPLOADING_TIME_OUT, and SMPORT is fixed at 443.
                        if (strParam[0].Trim().Trim('&').ToUpper() == "HOSTURL1")
                            objSMRequestParameter.TP_hosturl1 = GetHostName(AESDK_CONFIG.SERVICE_URL);
                        else if (strParam[0].Trim().Trim('&').ToUpper() == "HOSTURL2")
                            objSMRequestParameter.TP_hosturl2 = GetHostName(AESDK_CONFIG.SEC_SERVICE_URL);

                    }

                    else if (strParam[0].Trim().Trim('&').ToUpper() == "DEBITPROMPTFLAG")
                        objSMRequestParameter.TP_debiTPromptFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "DEBITPROMPTLIMIT")
                        objSMRequestParameter.TP_debiTPromptlimit = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SIGNPROMPTFLAG")
                        objSMRequestParameter.TP_signPromptFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SIGNPROMPTLIMIT")
                        objSMRequestParameter.TP_signPromptlimit = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "CARDTYPE")
                        objSMRequestParameter.TP_cardtype = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "OFFLINEFLAG")
                        objSMRequestParameter.TP_offlineflag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "OFFAMT")
                        objSMRequestParameter.TP_offamt = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "OFINTERVAL")
                        objSMRequestParameter.TP_ofinterval = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "OFFTRANSCOUNT")
                        objSMRequestParameter.TP_offtranscount = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "PINENCRYPT")
                        objSMRequestParameter.TP_PINEncrypt = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SIGNATUREFLAG")
                        objSMRequestParameter.TP_signatureflag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "MASKCHAR")
                        objSMRequestParameter.TP_maskChar = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "TIPENLARGEDFLAG")
                        objSMRequestParameter.TP_tipEnlargedFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "DEBITKEYEXCHAGEFLAG")
                        objSMRequestParameter.TP_debitKeyExchageFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "OLBATCHUPLOADTIME")
                        objSMRequestParameter.TP_oLBatchUploadtime = Convert.ToString(AESDK_CONFIG.BATCH_UPLOADING_TIME_OUT);
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "POSTALCODEFLAG")
                        objSMRequestParameter.TP_postalCodeFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "CHECKDUPTXNFLAG")
                        objSMRequestParameter.TP_checkDupTxnFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SETLEMNTBATCHUPLOADTIME")
                        objSMRequestParameter.TP_setlemntBatchUploadtime = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SETTLEMENTFLAG")
                        objSMRequestParameter.TP_settlementflag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "ENCRYPTKEYXCHNGFLAG")
                        objSMRequestParameter.TP_encryptKeyXchngFlag = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SOFTVER")
                        objSMRequestParameter.TP_softver = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SMHOSTIP")
                        objSMRequestParameter.TP_SMhostip = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SMPORT")
                        objSMRequestParameter.TP_SMport = "443";
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SMDELAYTIME")
                        objSMRequestParameter.TP_SMDelayTime = strParam[1].Trim();
                    else if (strParam[0].Trim().Trim('&').ToUpper() == "SMDEVICESTATFLAG")
                        objSMRequestParameter.TP_SMDevicestatflag = strParam[1].Trim();
                }

                boolResult = true;
            }
            catch (Exception exP)
            {
                boolResult = false;
                log.Error(GlobalVar.gThreadNo(0) + "Exception in ParseTraceParameters=>>" + exP.Message);
                // On failure the partly filled object is discarded and null is returned.
                return null;
            }
            return objSMRequestParameter;
        }
        //
        private string CreateNonPayTraceParamRequest()
        {
            // Builds this terminal's parameter string in the format ParseTraceParameters reads:
            // pieces separated by ~, each &key=value, with spaces before most ampersands that the
            // parser trims. Many keys are left empty. Host keys carry host names from the
            // configured URLs, ports are fixed at 443, and SMDevicestatflag is 1 or 0 from
            // AESDK_CONFIG.SMALLOW. Keys the parser does not know, such as addate, are dropped. On
            // an exception it returns an empty string, which parses to an object with no fields
            // set.
            string strMessage = string.Empty;
            try
            {
                strMessage = "&addate=" + DateTime.Now.ToString("MMddyyyy") + "~ &adtime=" + DateTime.Now.ToString("HHmmss") + "~&autflag=~ &txseqnum=~ &ScreenTimeOut=~ &termid=" + Convert.ToString(AESDK_CONFIG.TERMINAL_ID) + "~ &merid=" + Convert.ToString(AESDK_CONFIG.MERCHANT_ID) + "~ &storeid=" + Convert.ToString(AESDK_CONFIG.STORE_ID) + "~ &signatureflag=~ &tipflag=~ &softver=" + GlobalVar.GetAESDKVersion() + "~ &specver=~ &currcode=~ &countrycode=~ &timezone=~ &LanguageIndicator=~ &RespTO=~ &ConnectRetry=~ &postalCodeFlag=~ &RevFileDel=~ &dummy=~ &DebitPromptFlag=~ &DebitPromptlimit=~ &SignPromptlimit=~ &cardtype=~ &offlineflag=~ &oftime=~ &offtxnseqnumber=~ &offtranscount=~ &KeyXchngStatus=~ &OLBatchUploadtime=" + Convert.ToString(AESDK_CONFIG.BATCH_UPLOADING_TIME_OUT) + "~ &MaskChar=~ &OLBatchUploadUpertime=" + Convert.ToString(AESDK_CONFIG.BATCH_UPLOADING_TIME_OUT) + "~ &ElavonCounter=~ &SupportEncryption=~ &setlemntBatchUploadtime=~ &SignPromptFlag=~ &offamt=~ &ecrip=~ &hostip1=" + GetHostName(AESDK_CONFIG.SERVICE_URL) + "~ &port1=443~ &hostip2=" + GetHostName(AESDK_CONFIG.SEC_SERVICE_URL) + "~ &port2=443~ &sslflag=~ &languageIndicator=~ &applicationFileName=~ &ecrurl=~ &hosturl1=" + GetHostName(AESDK_CONFIG.SERVICE_URL) + "~ &hosturl2=" + GetHostName(AESDK_CONFIG.SEC_SERVICE_URL) + "~ &PINEncrypt=~ &SMhostip=" + GetHostName(AESDK_CONFIG.SM_PRIMARY_SERVICE_URL) + "~ &SMport=443~ &SMDelayTime=" + Convert.ToString(AESDK_CONFIG.SM_REQUEST_INTERVAL) + "~ &SMDevicestatflag=" + Convert.ToInt32(AESDK_CONFIG.SMALLOW) + "";
            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CreateNonPayTraceParamRequest=>>" + exP.Message);
            }
            return strMessage;
        }
        //
        public void StartTimerForPostSMRequest()
        {
            // Starts the two timers: the alert timer runs every (SM_REQUEST_INTERVAL + STORE_ID
            // mod 10) minutes, and the error-status timer at six times that. With an interval of 5
            // and store 1234, mod is 4, so alerts run every 9 minutes (540000 ms) and error
            // statuses every 54 minutes (3240000 ms). An empty interval setting uses 5. A
            // non-integer STORE_ID or interval throws before either timer starts, and the catch
            // only logs it.
            try
            {

                ClSMHelper objClSMHelper = new ClSMHelper();
              
                // ClSMHelper.InitializeErrorStatus runs before either timer exists, so it finishes
                // before the first tick.
                objClSMHelper.InitializeErrorStatus();


                string strTimeInterval = Convert.ToString(AESDK_CONFIG.SM_REQUEST_INTERVAL);

                int intTimeInterval = 2 * 60000;
                int intDefaultSMReqestInterval = 5;

                string strStoreId = AESDK_CONFIG.STORE_ID;

                int mod = Convert.ToInt32(strStoreId) % 10;

                if (!string.IsNullOrEmpty(strTimeInterval))
                {
                    intDefaultSMReqestInterval = Convert.ToInt32(strTimeInterval);
                }

                intTimeInterval = (intDefaultSMReqestInterval + mod) * 60000;
                
                
                log.Info(GlobalVar.gThreadNo(1) + "Time Interval of posting SM request is: " + intTimeInterval + "(ms) for SID=" + strStoreId);


                System.Timers.Timer TimerForPostSMRequest = new System.Timers.Timer();
                // The Timer is held only in a local variable. System.Timers runs handlers on pool
                // threads; the handlers are synchronized, so a handler that runs longer than the
                // interval makes the next tick wait for it.
                TimerForPostSMRequest.Elapsed += new ElapsedEventHandler(PostSMRequest);
                // The first tick comes one full interval after Start, not immediately.
                TimerForPostSMRequest.Interval = intTimeInterval;
                TimerForPostSMRequest.Enabled = true;
                TimerForPostSMRequest.Start();
                log.Info(GlobalVar.gThreadNo(1) + "Timer started for Posting SM requests...");


                int intTimeInterval1 = intTimeInterval * 6;

                log.Info(GlobalVar.gThreadNo(1) + "Time Interval of posting delay request is: " + intTimeInterval1 + "(ms) for SID=" + strStoreId);

                System.Timers.Timer TimerForPostSMAlertDelayStatusRequest = new System.Timers.Timer();
                TimerForPostSMAlertDelayStatusRequest.Elapsed += new ElapsedEventHandler(PostSMAlertDelayStatusRequest);
                TimerForPostSMAlertDelayStatusRequest.Interval = intTimeInterval1;
                TimerForPostSMAlertDelayStatusRequest.Enabled = true;
                TimerForPostSMAlertDelayStatusRequest.Start();
                log.Info(GlobalVar.gThreadNo(1) + "Timer started for Posting delay requests...");


                log.Info(GlobalVar.gThreadNo(1) + " ");

            }
            catch (Exception exP)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in StartTimerForPostSMRequest=>>" + exP.Message);
            }
        }
        //
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void PostSMRequest(Object source, System.Timers.ElapsedEventArgs e)
        {

            // Alert-timer tick. It checks resource usage, which may raise or resolve a resource
            // alert through ClSMAlertRequest, then posts staged alerts, then sends each queued
            // trace request once. It runs under the instance lock shared with the error-status
            // handler.
            try
            {
                CheckforLowFlashRAMCPU();

                PostSMRequest();

                //Check for traceparameters request
                if(GlobalVar.htTraceRequest.Count>0)
                {
                    string strTraceParamResult = string.Empty;
                    // The loop walks a copy of htTraceRequest, so removing entries inside it does
                    // not break the enumeration. Requests queued while it runs wait for the next
                    // tick.
                    foreach(DictionaryEntry traceRequest in new ArrayList(GlobalVar.htTraceRequest))
                    {
                        
                        log.Info(GlobalVar.gThreadNo(1) + "Processing TRACE params Request=>>" + traceRequest.Value.ToString() + " For TID : " +traceRequest.Key.ToString());
                        ClGaldeNoHostService objGaldeNoHostService = new ClGaldeNoHostService();
                        // Sent to smPrimaryURL as set by the last SetDefaultvalues call, normally
                        // the one from the alert pass just above.
                        strTraceParamResult = objGaldeNoHostService.ProcessHostRequest(traceRequest.Value.ToString(), smPrimaryURL, 600000, 1, 99);
                        string[] strTraceParamResultArr = strTraceParamResult.Split('\u001C');

                        // Same secondary fallback as the alert pass. The secondary reply is logged
                        // unsplit and is not checked.
                        if (strTraceParamResultArr[0] != "00")
                        {

                            log.Info(GlobalVar.gThreadNo(1) + "Primary Fails ,Trying on secondary server...");
                            strTraceParamResult = objGaldeNoHostService.ProcessHostRequest(traceRequest.Value.ToString(), smSecondaryURL, 600000, 1, 99);

                        }
                        else if (strTraceParamResultArr[0] == "00" && strTraceParamResultArr[1].ToUpper().Contains("WP-SM-028"))
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Response - Time Out(WP-SM-028), Trying on secondary server...");
                            strTraceParamResult = objGaldeNoHostService.ProcessHostRequest(traceRequest.Value.ToString(), smSecondaryURL, 600000, 1, 99);

                        }
                        log.Info(GlobalVar.gThreadNo(1) + "Processing TRACE params Response=>>" + strTraceParamResult);

                        // Each entry is removed after one attempt whatever the reply, so a request
                        // that failed on both servers is not retried. An exception before this
                        // line, such as a 00 reply with no body element, leaves this entry and the
                        // rest of the queue for the next tick.
                        GlobalVar.htTraceRequest.Remove(traceRequest.Key);
                    }
                }
            }
            catch (Exception exp)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in PostSMRequest=>>" + exp.Message);
            }

        }

        /// <summary>
        /// Runs only when AESDK_CONFIG.SMALLOW is set. It computes RAM, drive and CPU usage as
        /// whole percentages and compares each with AESDK_CONFIG.SM_THRESHOLD. If any exceeds it,
        /// an alert is created; otherwise the alert is resolved. The local thresholds of 80 are
        /// only passed on to the alert methods; the comparison uses SM_THRESHOLD.
        /// </summary>
        private void CheckforLowFlashRAMCPU()
        {
            try
            {
                if (AESDK_CONFIG.SMALLOW)
                {
                    ClSMAlertRequest objClSMAlertRequest = new ClSMAlertRequest();
                    long lngTotalRAM = HardwareInfo.GetPhysicalMemory();
                    long lnguseRAM = HardwareInfo.GetUsedPhysicalMemory();
                    long lngTotalRAMThreshold = 80;
                    // Integer arithmetic truncates: 6000 used of 8000 total gives 600000 / 8000 =
                    // 75. A total of zero throws and ends in the catch, so no alert is created or
                    // resolved on that tick.
                    long lngTotalRAMPercent = 100 * lnguseRAM / lngTotalRAM;

                    string[] strarrydri = HardwareInfo.GetCurrentDriveUsage().Split(':');
                    long lngTotalflashThreshold = 80;
                    // A drive usage string without a colon, or with non-numeric parts, throws here
                    // and ends in the catch.
                    long lngTotalflashRAM = Convert.ToInt64(strarrydri[0]);
                    long lngTotalflashuseRAM = Convert.ToInt64(strarrydri[1]);
                    long lngTotalflashFreeRAM = lngTotalflashRAM - lngTotalflashuseRAM;
                    // This is the used-space percentage, compared with the same threshold as
                    // the other usage percentages. The drive usage string is read as total:used.
                    long lngTotalflashRAMPercent = 100 * lngTotalflashuseRAM / lngTotalflashRAM;
                    long lngTotalCPUThreshold = 80;
                    long lngCPUPercent = HardwareInfo.GetCurrentCPUUsage();
                    // With SM_THRESHOLD 80, RAM at 75, drive at 85 and CPU at 40 takes the alert
                    // branch, because the drive alone exceeds the threshold. A value equal to the
                    // threshold does not count.
                    if (lngTotalRAMPercent > AESDK_CONFIG.SM_THRESHOLD || lngTotalflashRAMPercent > AESDK_CONFIG.SM_THRESHOLD || lngCPUPercent > AESDK_CONFIG.SM_THRESHOLD)
                    {

                        log.Info(GlobalVar.gThreadNo(1)+ "RAM PERCENT=>>" + lngTotalRAMPercent);
                        log.Info(GlobalVar.gThreadNo(1) + "FLASH PERCENT=>>" + lngTotalflashRAMPercent);
                        log.Info(GlobalVar.gThreadNo(1) + "CPU PERCENT=>>" + lngCPUPercent);
                        // Both branches pass the total and free drive space and the CPU
                        // percentage, but not the RAM figures.
                        objClSMAlertRequest.CreateLowFlashRAMCPUAlert(AESDK_CONFIG.TERMINAL_ID, lngTotalRAMThreshold, lngTotalflashThreshold, lngTotalflashRAM, lngTotalflashFreeRAM, lngTotalCPUThreshold, lngCPUPercent);
                    }
                    else
                    {
                        objClSMAlertRequest.ResolveLowFlashRAMCPUAlert(AESDK_CONFIG.TERMINAL_ID, lngTotalRAMThreshold, lngTotalflashThreshold, lngTotalflashRAM, lngTotalflashFreeRAM, lngTotalCPUThreshold, lngCPUPercent);
                    }
                }


            }
            catch (Exception exp)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CheckforLowFlashRAMCPU=>>" + exp.Message);
            }
        }
    }
}
