/*
 * Drives a serial-attached card and barcode terminal through one shared ClE355Communicator
 * instance and a single SerialPort. Connect finds candidate ports through WMI, probes each one and
 * runs a fixed startup sequence. After that, every exchange goes through ProcessCmd: GetHexCmd
 * turns a command name into a hex frame, the frame is written as bytes, and ProcessCmd polls the
 * dataReceived field, which SerialPort_DataReceived fills on the port's event thread. The handler
 * keeps a frame only if it contains one of the '~'-separated markers in
 * strCurrentCmdCorrentResponse, so callers set that field before each ProcessCmd call.
 * ProcessResponse judges and acknowledges each reply, and ParseResponse, when asked, decodes card,
 * PIN, token and prompt results into cardType, static flags and
 * ClientSessionManager.Instance.TokenSessionInfo, sometimes sending further commands itself.
 * Barcode frames skip this path and are queued as XML in the static listdata list.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using TransactionManager.TransactionHandler;
using ServiceManager.UtilityManager;
using UtilityManager = ServiceManager.UtilityManager;
namespace FormFactorManager.BTHandler
{
    /// <summary>
    /// A process-wide singleton: the private constructor and the Instance property mean every
    /// caller shares one SerialPort, one reply slot and the static flags below. ProcessCmd keeps
    /// the pending command and its reply in instance fields, so only one command exchange can be in
    /// progress at a time. The DataReceived handler writes into those fields from the port's event
    /// thread.
    /// </summary>
    public class ClE355Communicator : IDisposable
    {
        /// <summary>
        /// Line settings applied by Connect. The timeouts are in milliseconds, so a single serial
        /// read gives up after 2 s and a write after 1 s, independently of ProcessCmd's much longer
        /// reply wait.
        /// </summary>
        private const int baudRate = 115200;
        private const int readTimeout = 2000;
        private const int writeTimeout = 1000;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created when the type is first used; Instance returns this object, and the private
        /// constructor prevents any other.
        /// </summary>
        private static readonly ClE355Communicator instance = new ClE355Communicator();
        public static bool IsGetCardBinDone = false;
        public static bool isTransactioninProcess = false;
        public static bool isPassCodeReceived = false;
        public static string strPasscodeReceived = string.Empty;
        public static string signatureReceiptFlag = 0.ToString();
        /// <summary>
        /// Set true when C30 reports a bad swipe and whenever GetHexCmd builds the S13_1 fallback
        /// prompt; ClerAll does not reset it.
        /// </summary>
        public static bool isFallback = false;
        /// <summary>
        /// Gate for ProcessGetcardBin: while false, its keyed-entry argument is forced to "N", so
        /// both the manual path and the "F" I05 pre-step are skipped.
        /// </summary>
        public static bool isAllowKeyedEntry = false;
        public static string strisAVSFlag = "N";
        /// <summary>
        /// Set by OpenBarcodeMode after all its commands succeed and cleared by CloseBarcodeMode.
        /// While true, the DataReceived handler parses frames with the scanner prefix as barcodes
        /// instead of replies.
        /// </summary>
        public static bool isBarcodeScannerDeviceOpen = false;
        public static string TRANSACTION_TYPE = string.Empty;
        /// <summary>
        /// Records which E06 parsing path produced TrackData: false for the delimited encrypted
        /// form, true when the plain-data parser was used instead.
        /// </summary>
        public static bool isPlainData = false;
        public static string lastRequest = string.Empty;
        public static string lastTransactionTotalAmount = string.Empty;
        public static string lastResponse = string.Empty;
        public static string orgGiftCardNo = string.Empty;
        /// <summary>
        /// Absolute transaction amount set by ProcessGetcardBin. GetHexCmd reads it when building
        /// the C30 and C32 frames, and the S13_1 answer passes it back into ProcessGetcardBin.
        /// </summary>
        public static double transAmount = 0;
        /// <summary>
        /// Cleared by PingDevice on each of its exit paths, whether the ping succeeded, failed or
        /// threw.
        /// </summary>
        public static bool PiggingInProcess = false;
        public static bool Regitrationstatus = false;
        public static string RegitrationType = string.Empty;
        public static string RegitrationResponseCode = string.Empty;           // Response Code
        public static string RegitrationResponseText = string.Empty;
        public static Dictionary<string, string> PLCCBalanceDataInfo = new Dictionary<string, string>();
        /// <summary>
        /// Written by GetCardNumber and returned from it. GetCardType declares a local with the
        /// same name, so this field only keeps the last number extracted.
        /// </summary>
        private static string strTrackCardNumber = string.Empty;
        #region data
        /// <summary>
        /// Name of the command last passed to ProcessCmd. ProcessResponse and ParseResponse switch
        /// on it, and nested ProcessCmd calls made while parsing replace it.
        /// </summary>
        private string currentCmd = string.Empty;
        /// <summary>
        /// Reply markers for the current command, as hex substrings separated by '~'.
        /// SerialPort_DataReceived stores an incoming frame into dataReceived only if it contains
        /// one of them, and an empty string matches every frame. Callers set it before each
        /// ProcessCmd, and it persists across later calls until reassigned.
        /// </summary>
        private string strCurrentCmdCorrentResponse = string.Empty;
        private SerialPort serialPort = new SerialPort();
        /// <summary>
        /// Reads the live port state. A value assigned through the setter goes to _isPortConnected
        /// and does not change what this returns.
        /// </summary>
        public bool IsPortConnected { get { return serialPort.IsOpen; } set { _isPortConnected = value; } }
        /// <summary>
        /// Reply slot shared between the port's event thread, which writes accepted frames as
        /// upper-case hex, and ProcessCmd, which clears it before sending and polls it until it is
        /// non-empty.
        /// </summary>
        private string dataReceived;
        /// <summary>
        /// Queue of barcode XML messages filled from the DataReceived handler. Entries already
        /// marked IsSent are removed the next time a scan is queued.
        /// </summary>
        public static List<BarcodeData> listdata = new List<BarcodeData>();
        /// <summary>
        /// Set true by the DataReceived handler for every frame that reaches its final marker
        /// match. Connect clears it before its closeXPI probe and treats it as the sign that the
        /// port answered.
        /// </summary>
        public bool IsdataReceived = false;
        public static ClE355Communicator Instance { get { return instance; } }

        /// <summary>
        /// When false, a card removal is pending and the display helpers skip their commands.
        /// PerformCardRemove sets it false, and ParseResponse's I02 case sets it back to true once
        /// removal is reported.
        /// </summary>
        public volatile bool isCardRemoved = true;
        public static string HeaderMessage = string.Empty;
        public static string MessageLine1 = string.Empty;
        /// <summary>
        /// Reset on every C30 reply, and set when a swiped track 2 holds two or more '='
        /// separators.
        /// </summary>
        public static bool assocaiteCardFound = false;
        public enum CardTypes { SWIPE = 0, EMV = 1, MANUAL = 2, CTLS = 3, CANCELLED = 4, CHIPERROR = 5, CANDICANDIDATELISTEMPTY = 6, NOTCONNECTED = 7, MANUALCORRECTION = 8, TIMEOUT = 9, CARDREMOVED = 10, BADSWIPE = 11 };
        /// <summary>
        /// Outcome of the last card step as a CardTypes value. ProcessGetcardBin resets it to
        /// CANCELLED, ParseResponse overwrites it per command, and later steps in ProcessGetcardBin
        /// test it to decide whether to continue.
        /// </summary>
        public int cardType = (int)CardTypes.CANCELLED;
        public static string CardToken;
        public static string CardExpiryDate;
        public static string EMVCardExpiryDate;
        public static string OTT = string.Empty;
        /// <summary>
        /// Set from the tap indicator in C30 replies and cleared only by ClerAll. While isTapEMV is
        /// true, ProcessGetcardBin skips the C32, C36 and C34 steps.
        /// </summary>
        public static bool isTapMSR = false;
        public static bool isTapEMV = false;
        public bool _isPortConnected = false;
        /// <summary>
        /// Private, so the static instance is the only object, and the SerialPort created with it
        /// is the only port object this class uses.
        /// </summary>
        private ClE355Communicator() { }
        #endregion

        #region Communication Method
        public bool IsE355Connected()
        {
            return serialPort.IsOpen;
        }
        /// <summary>
        /// This method is will connect the serial port with a configured set of parameters.
        /// </summary>
        public void Connect()
        {
            // While ClBTHandler.isE355Download is set, connecting waits up to 900 seconds (15
            // minutes) on a new AutoResetEvent stored in ClBTHandler.objwaitStartDownload. Because
            // the event is created here, only a Set made after this line releases it early, and
            // after the timeout the method continues regardless.
            if (ClBTHandler.isE355Download)
            {
                ClBTHandler.objwaitStartDownload = new System.Threading.AutoResetEvent(false);
                ClBTHandler.objwaitStartDownload.WaitOne(TimeSpan.FromSeconds(900d));
            }
            serialPort.PortName = ServiceManager.UtilityManager.AESDK_CONFIG.COMPORT.ToString();
            if (!serialPort.IsOpen)
            {
                log.Info(ClBTHandler.THREAD_ID + "Port Status : " + serialPort.IsOpen);
                log.Info(ClBTHandler.THREAD_ID + "Port Name : " + serialPort.PortName);
                // Line settings are fixed at 115200 baud, no parity, one stop bit and no
                // handshaking; data bits keep the SerialPort default.
                serialPort.BaudRate = baudRate;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.Handshake = Handshake.None;
                serialPort.ReadTimeout = readTimeout;
                serialPort.WriteTimeout = writeTimeout;

                // Candidate ports come from WMI. If none match, the single configured port is
                // tried instead.
                List<string> lstPort = new List<string>();
                lstPort = FindSerialPortForRFIDReaderCore();

                if (lstPort.Count < 1)
                {
                    lstPort.Add(ServiceManager.UtilityManager.AESDK_CONFIG.COMPORT.ToString());
                }

                // Candidates are tried in order on the same SerialPort object. The first one that
                // answers the closeXPI probe is kept, and the break below ends the loop, so later
                // candidates are never opened.
                foreach (string port in lstPort)
                {
                    serialPort.PortName = port;

                    // An exception while opening or talking to one candidate, for example when
                    // another program holds the port, is logged and the loop moves on to the next
                    // candidate.
                    try//*************************THIS IS TO AVOID UNAUTHIRISED EXCEPTION GETTING THROWN BY COM PORT*****************
                    {
                        log.Info(ClBTHandler.THREAD_ID + "Trying to open Port : " + serialPort.PortName);
                        serialPort.Open();
                        if (serialPort.IsOpen)
                        {
                            log.Info(ClBTHandler.THREAD_ID + "Open Port Successful : " + serialPort.PortName);
                            // Handlers are attached only once the port is open, and they are
                            // detached again on the no-answer path, so a rejected candidate leaves
                            // no handler behind.
                            serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                            serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(SerialPort_ErrorReceived);
                            strCurrentCmdCorrentResponse = string.Empty;                   
                         
                            #region Close XPI at Start
                            // Probe: IsdataReceived is cleared and closeXPI is sent with an empty
                            // marker list, so the first frame that reaches the handler's final
                            // matching step sets IsdataReceived and also ends ProcessCmd's wait. A
                            // silent port leaves the flag false only after the full ProcessCmd
                            // wait of about 270 seconds.
                            IsdataReceived = false;
                            ProcessCmd("closeXPI", false);

                            if (IsdataReceived)
                            {
                                // The answering port is written to app settings, the in-memory
                                // config, the extended-config dictionary and the extended INI
                                // file, so it becomes the configured port used whenever WMI finds
                                // no candidate.
                                ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("COMPORT", port);
                                ServiceManager.UtilityManager.AESDK_CONFIG.COMPORT = port;
                                log.Info(ClBTHandler.THREAD_ID + "COM Port Updated");
                                ServiceManager.UtilityManager.GlobalVar.dictAESDKExtendedConfigINI["E355SERIALPORT"] = port;
                                ServiceManager.UtilityManager.ClINIHandler objINIHandler = new ServiceManager.UtilityManager.ClINIHandler(AppDomain.CurrentDomain.BaseDirectory + "\\TelbedorEnterpriseSDK_Extended_Config.ini");
                                objINIHandler.Write("appSettings", "E355SERIALPORT", port);
                            }
                            else
                            {
                                log.Info(ClBTHandler.THREAD_ID + "TRYING TO OPEN OTHER PORT");
                                // A port that gave no answer is unhooked and closed before the
                                // next one is tried, and the single SerialPort object is pointed
                                // at the new name.
                                serialPort.DataReceived -= new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                                serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(SerialPort_ErrorReceived);
                                serialPort.Close();
                                continue;
                            }
                            #endregion
                            #region OPEN XPI AND VALIDATE RETRY MECHANISM
                            // openXPI is resent while its reply contains the marker in the loop
                            // condition. Each retry waits 10 s, closes and reopens the port and
                            // sends again, for at most 6 retries, so this stage can add a minute
                            // of sleeping plus each reply wait. dataReceived is never null here
                            // because ProcessCmd sets it to an empty string first.
                            ProcessCmd("openXPI", false);
                            int i = 0;
                            while (dataReceived.ToUpper().Contains("FF5A6E32371912") && i < 6)
                            {
                                Thread.Sleep(10000);
                                serialPort.Close();                                
                                serialPort.Open();
                                ProcessCmd("openXPI", false);
                                i++;
                            }
                            // Sent only while isCardRemoved is true, like the other display
                            // helpers.
                            ShowInitializationInProgress();

                            #endregion

                            #region STARTUP COMMNANDS
                            // The startup commands run with the empty marker list still in place,
                            // so each wait ends at the first frame that reaches the handler's
                            // final matching step.
                            ProcessCmd("D01", false);
                            ProcessCmd("D30", false);
                            ProcessCmd("openControlMode", false);
                            strCurrentCmdCorrentResponse = string.Empty;
                            #endregion

                            ProcessCmd("AutoBeepMode", false);

                            Instance.ClearPromts();

                            // _isPortConnected records the port state at this moment, while
                            // IsPortConnected itself reads serialPort.IsOpen directly.
                            _isPortConnected = serialPort.IsOpen;
                            break;
                        }
                    }
                    catch (Exception ex) // serialport Exceptions can be ignored 
                    {
                        log.Error(ClBTHandler.THREAD_ID + "Exception in Connect : " + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// This and the other display helpers send their screen only while isCardRemoved is true,
        /// with an empty marker list so that any reply ends the wait.
        /// </summary>
        public void ShowRegistrationInProgress()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("REGISTRATION_IN_PROGRESS", false);
            }
        }
        /// <summary>
        /// Re-runs the startup configuration on an already open port: baud rate and startup
        /// message, control mode, the G43 and G60 queries, then E10. Each marker list is set just
        /// before the command it belongs to, and G60 reuses the one set for G43. Any exception
        /// stops the sequence and is only logged.
        /// </summary>
        public void ExecuteStartUpCommands()
        {
            try
            {
                log.Info(ClBTHandler.THREAD_ID + "Init started .....");
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("D01", false);
                ProcessCmd("D30", false);
                strCurrentCmdCorrentResponse = "FF5A6135~FF5A6E35";
                ProcessCmd("openControlMode", false);
                strCurrentCmdCorrentResponse = "FF5A6435";
                ProcessCmd("G43", false);
                ProcessCmd("G60", false);
                strCurrentCmdCorrentResponse = "453131";
                ProcessCmd("E10", false);
            }
            catch (Exception ex)
            {
                log.Error(ClBTHandler.THREAD_ID + "Error in ExecuteStartUpCommands() : " + ex.Message);
            }
        }
        /// <summary>
        /// Logs only that an error event occurred; the error type in e is not recorded and no state
        /// changes.
        /// </summary>
        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            log.Info(ClBTHandler.THREAD_ID + "Error in Serial port : ");
        }
        /// <summary>
        /// Runs on the SerialPort event thread whenever bytes arrive and routes each read in order:
        /// frames with the first fixed prefix, scanner frames while the scanner is open, a
        /// discarded acknowledgement, frames stored unconditionally, and finally the marker match
        /// that feeds ProcessCmd. Each event handles only the bytes available at that moment, so a
        /// reply split across events is tested piece by piece, and a later piece that matches
        /// replaces an earlier one in dataReceived.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string data = ReadData();
            log.Debug(ClBTHandler.THREAD_ID + "Received Data  " + UtilsMethods.AESEncryptedText(data, ServiceManager.UtilityManager.AESDK_CONFIG.strE355CommandKey));
            // A frame with this fixed content is stored directly when it also carries the marker
            // that GetPortStatus waits for. This ends that wait without setting IsdataReceived.
            if (data.Contains("FF5A64323030303502000106039807"))
            {
                if (data.Contains("024048424003"))
                {
                    dataReceived = data;
                    return;
                }
                else
                {
                    // Otherwise the frame is answered with the same fixed acknowledgement frame
                    // that ProcessResponse sends, and it then still goes through the marker match
                    // at the end.
                    WriteData("FF5A643230303031063AC7");
                }
            }
            else if (data.Contains("FF5A6433") && isBarcodeScannerDeviceOpen)//DATA RECEIVED FROM BARCODE SCANNER
            {
                // Scanner frames are recognised by their prefix only while OpenBarcodeMode has set
                // isBarcodeScannerDeviceOpen; otherwise they fall through to the later branches
                // like any reply. Parse failures are logged and the scan is dropped.
                try
                {
                    // Only frames whose 8 hex digits at offset 32 equal this value are treated as
                    // scans. Other scanner frames skip the parsing and reach the marker match
                    // unchanged.
                    if (data.Substring(32, 8) == "80000000")
                    {
                        // The timestamp joins the date digits with a 12-hour time without an AM/PM
                        // marker, and it is used only in the log line.
                        string strtimestamp = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                        log.Info(ClBTHandler.THREAD_ID + "Barcode Data : " + UtilsMethods.AESEncryptedText(data,ServiceManager.UtilityManager.AESDK_CONFIG.strE355CommandKey) + ", DateTime : " + strtimestamp);
                        string original = string.Empty;
                        original = GetParsedBarcodeData(data);
                        string BarcodeType= GetParsedBarcodeType(data);

                        // When TLV parsing fails, the barcode is taken from hex offset 48 with the
                        // last 4 hex digits (2 bytes) removed, then converted to text. A frame
                        // shorter than 52 digits throws into the catch below.
                        if(original == "ERROR")//TO PARSE WHEN DATA IS NOT IN TLV FORMAT
                        {
                            original = data.Substring(48);
                            original = CommandUtility.HexStringToString(original.Remove(original.Length - 4));
                        }
                        
                        // The XML carries an empty Type element, the parsed type name and the
                        // character count of the decoded barcode, for example Length 12 for a
                        // 12-character code.
                        string response = "<BarcodeData><Type></Type><BarcodeType>" + BarcodeType + "</BarcodeType><Length>" + original.Length + "</Length><Barcode>" + original + "</Barcode></BarcodeData>";
                        WriteScannerDataToFile(response);
                        // Blanking data means the marker match below can at most store an empty
                        // string, which ProcessCmd treats as no reply, so a scan never ends a
                        // command's wait. IsdataReceived is still set to true.
                        data = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    log.Info(ClBTHandler.THREAD_ID + "Barcode Data  " + data   + " exception "+ ex.Message);
                }
            }
            else if (data.Contains("FF5A6435"))
            {
                // This exact acknowledgement is discarded without touching dataReceived or
                // IsdataReceived. Other frames with the same prefix skip the next branch and go to
                // the marker match.
                if (data.Contains("FF5A643530303031062616"))
                {
                    return;
                }
            }
            else if (data.Contains("FF5A6435303030") || data.Contains("FF5A6432303030"))
            {
                // Frames reaching this branch are stored regardless of the marker list, and the
                // method returns before IsdataReceived is set. They end a ProcessCmd wait but do
                // not count as an answer in Connect's probe.
                log.Debug(ClBTHandler.THREAD_ID + "Received Data  " + UtilsMethods.AESEncryptedText(data, ServiceManager.UtilityManager.AESDK_CONFIG.strE355CommandKey));
                dataReceived = data;
                return;
            }
            // Every frame that gets here marks IsdataReceived, even when none of the markers
            // match; Connect's probe relies on this.
            IsdataReceived = true;
            // The expected markers are split on '~', and the frame is stored if it contains any of
            // them. For "FF5A6135~FF5A6E35", a frame containing FF5A6E35 is stored. For an empty
            // list, Split yields one empty string, which every frame contains, so any frame is
            // stored.
            string[] strResponses = strCurrentCmdCorrentResponse.Split('~');
            foreach (string item in strResponses)
            {
                if (data.Contains(item))
                {
                    dataReceived = data;
                }
                
            }

        }
        /// <summary>
        /// Queues a barcode XML message in the shared listdata list rather than writing a file.
        /// Entries already marked IsSent are purged first, then the new one is appended as unsent.
        /// An empty message is only logged.
        /// </summary>
        private void WriteScannerDataToFile(string barcodedataRequest)
        {
            try
            {
                if (!string.IsNullOrEmpty(barcodedataRequest))
                {
                    #region Remove scan data already sent
                    ClE355Communicator.listdata.RemoveAll(item => item.IsSent);
                    #endregion
                    string strtimestamp = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                    // The logged copy is encrypted with GlobalVar.strAESKEY plus the timestamp,
                    // not with the command key used for the other log lines.
                    log.Info(ClBTHandler.THREAD_ID + "Data send to App : " + UtilsMethods.AESEncryptedText(barcodedataRequest, ServiceManager.UtilityManager.GlobalVar.strAESKEY + strtimestamp) + ", DateTime : " + strtimestamp);
                    BarcodeData data = new BarcodeData();                    
                    data.Data = barcodedataRequest;
                    data.IsSent = false;
                    ClE355Communicator.listdata.Add(data);
                    log.Info(ClBTHandler.THREAD_ID + "Data Added in list");
                }
                else
                {
                    log.Info(ClBTHandler.THREAD_ID + "EMPTY DATA RECEIVED FROM E355");
                }
            }
            catch (Exception ex)
            {
                log.Info(ClBTHandler.THREAD_ID + "Exception in WriteScannerDataToFile  " + barcodedataRequest + " exception " + ex.Message);
            }
        }
        /// <summary>
        /// Extracts the barcode text from a scanner frame of hex digits. The first 8 digits are
        /// dropped, and the next 8 are passed through UtilsMethods.HexToString and parsed as a
        /// hexadecimal count N. The N*2 digits after them form the payload, whose first 32 digits
        /// are skipped and the rest converted with HexToString. For example, a parsed count of 0x2E
        /// (46) keeps 92 digits and converts the last 60. Any exception returns "ERROR", which the
        /// caller uses as its cue for the fixed-offset fallback.
        /// </summary>
        private string GetParsedBarcodeData(string data)
        {
            //FF5A6433 80000000 0000002E 80000180 02663030303031313137303031363236373135393032003437313635313641303030303030464520 0003 0000 1FF519
            string original = string.Empty;
            try
            {
                data = data.Substring(8);
                string length = data.Substring(0, 8);
                length = UtilsMethods.HexToString(length);
                int intlength = int.Parse(length, System.Globalization.NumberStyles.HexNumber);
                intlength = intlength * 2;
                data = data.Substring(8);
                data = data.Substring(0, intlength);
                data = data.Substring(32);
                original = UtilsMethods.HexToString(data);
            }
            catch (Exception ex)
            {
                original = "ERROR";
                log.Error("Error in GetParsedBarcodeData :" + ex.Message.ToString());
            }
            return original;
        }
        /// <summary>
        /// Uses the same count and payload slicing as GetParsedBarcodeData but takes the 2 hex
        /// digits at payload offset 26. It converts them with HexToString and maps the numeric code
        /// of the first resulting character through GetBarcodeType. If slicing fails or conversion
        /// yields no character, "ERROR" is returned and ends up in the BarcodeType element of the
        /// XML.
        /// </summary>
        private string GetParsedBarcodeType(string data)
        {
            //FF5A6433 80000000 0000002E 80000180 02663030303031313137303031363236373135393032003437313635313641303030303030464520 0003 0000 1FF519
            string original = string.Empty;
            try
            {
                data = data.Substring(8);
                string length = data.Substring(0, 8);
                length = UtilsMethods.HexToString(length);
                int intlength = int.Parse(length, System.Globalization.NumberStyles.HexNumber);
                intlength = intlength * 2;
                data = data.Substring(8);
                data = data.Substring(0, intlength);
                data = data.Substring(26, 2);
                original = UtilsMethods.HexToString(data);
                original =GetBarcodeType(original[0]);
            }
            catch (Exception ex)
            {
                original = "ERROR";
                log.Error("Error in GetParsedBarcodeType :" + ex.Message.ToString());
            }
            return original;
        }
        /// <summary>
        /// Maps a character code to a symbology name. Every code from 1 through 69 has a fixed
        /// name; any other code, including 0, returns an empty string, so an unknown type gives an
        /// empty BarcodeType element rather than an error. For example, code 3 gives BC_CODE128 and
        /// code 24 gives BC_QRCODE.
        /// </summary>
        private string GetBarcodeType(char BarcodeTypeReceived)
        {
            string BarcodeType = string.Empty;
            try
            {
                switch ((int)BarcodeTypeReceived)
                {
                    case 1:
                        {
                            BarcodeType = "BC_CODE39";
                            break;
                        }
                    case 2:
                        {
                            BarcodeType = "BC_CODABAR";
                            break;
                        }
                    case 3:
                        {
                            BarcodeType = "BC_CODE128";
                            break;
                        }
                    case 4:
                        {
                            BarcodeType = "BC_D25";
                            break;
                        }
                    case 5:
                        {
                            BarcodeType = "BC_IATA";
                            break;
                        }
                    case 6:
                        {
                            BarcodeType = "BC_ITF";
                            break;
                        }
                    case 7:
                        {
                            BarcodeType = "BC_CODE93";
                            break;
                        }
                    case 8:
                        {
                            BarcodeType = "BC_UPCA";
                            break;
                        }
                    case 9:
                        {
                            BarcodeType = "BC_UPCE";
                            break;
                        }
                    case 10:
                        {
                            BarcodeType = "BC_EAN8";
                            break;
                        }
                    case 11:
                        {
                            BarcodeType = "BC_EAN13";
                            break;
                        }
                    case 12:
                        {
                            BarcodeType = "BC_CODE11";
                            break;
                        }
                    case 13:
                        {
                            BarcodeType = "BC_MSI";
                            break;
                        }
                    case 14:
                        {
                            BarcodeType = "BC_EAN128";
                            break;
                        }
                    case 15:
                        {
                            BarcodeType = "BC_UPCE1";
                            break;
                        }
                    case 16:
                        {
                            BarcodeType = "BC_PDF417";
                            break;
                        }
                    case 17:
                        {
                            BarcodeType = "BC_CODE39FULL";
                            break;
                        }
                    case 18:
                        {
                            BarcodeType = "BC_TRIOPTIC";
                            break;
                        }
                    case 19:
                        {
                            BarcodeType = "BC_BOOKLAND";
                            break;
                        }
                    case 20:
                        {
                            BarcodeType = "BC_COUPONCODE";
                            break;
                        }
                    case 21:
                        {
                            BarcodeType = "BC_ISBT128";
                            break;
                        }
                    case 22:
                        {
                            BarcodeType = "BC_MICROPDF";
                            break;
                        }
                    case 23:
                        {
                            BarcodeType = "BC_DATAMATRIX";
                            break;
                        }
                    case 24:
                        {
                            BarcodeType = "BC_QRCODE";
                            break;
                        }
                    case 25:
                        {
                            BarcodeType = "BC_POSTNETUS";
                            break;
                        }
                    case 26:
                        {
                            BarcodeType = "BC_PLANETUS";
                            break;
                        }
                    case 27:
                        {
                            BarcodeType = "BC_CODE32";
                            break;
                        }
                    case 28:
                        {
                            BarcodeType = "BC_ISBT128CONC";
                            break;
                        }
                    case 29:
                        {
                            BarcodeType = "BC_POSTALJAPAN";
                            break;
                        }
                    case 30:
                        {
                            BarcodeType = "BC_POSTALAUST";
                            break;
                        }
                    case 31:
                        {
                            BarcodeType = "BC_POSTALDUTCH";
                            break;
                        }
                    case 32:
                        {
                            BarcodeType = "BC_MAXICODE";
                            break;
                        }
                    case 33:
                        {
                            BarcodeType = "BC_POSTBARCA";
                            break;
                        }
                    case 34:
                        {
                            BarcodeType = "BC_POSTALUK";
                            break;
                        }
                    case 35:
                        {
                            BarcodeType = "BC_MACROPDF417";
                            break;
                        }
                    case 36:
                        {
                            BarcodeType = "BC_RSS14";
                            break;
                        }
                    case 37:
                        {
                            BarcodeType = "BC_RSSLIMIT";
                            break;
                        }
                    case 38:
                        {
                            BarcodeType = "BC_RSSEXPAND";
                            break;
                        }
                    case 39:
                        {
                            BarcodeType = "BC_SCANLETWEB";
                            break;
                        }
                    case 40:
                        {
                            BarcodeType = "BC_CUECAT";
                            break;
                        }
                    case 41:
                        {
                            BarcodeType = "BC_UPCA_2";
                            break;
                        }
                    case 42:
                        {
                            BarcodeType = "BC_UPCE_2";
                            break;
                        }
                    case 43:
                        {
                            BarcodeType = "BC_EAN8_2";
                            break;
                        }
                    case 44:
                        {
                            BarcodeType = "BC_EAN13_2";
                            break;
                        }
                    case 45:
                        {
                            BarcodeType = "BC_UPCE1_2";
                            break;
                        }
                    case 46:
                        {
                            BarcodeType = "BC_CCA_EAN128";
                            break;
                        }
                    case 47:
                        {
                            BarcodeType = "BC_CCA_EAN13";
                            break;
                        }
                    case 48:
                        {
                            BarcodeType = "BC_CCA_EAN8";
                            break;
                        }
                    case 49:
                        {
                            BarcodeType = "BC_CCA_RSSEXPAND";
                            break;
                        }
                    case 50:
                        {
                            BarcodeType = "BC_CCA_RSSLIMIT";
                            break;
                        }
                    case 51:
                        {
                            BarcodeType = "BC_CCA_RSS14";
                            break;
                        }
                    case 52:
                        {
                            BarcodeType = "BC_CCA_UPCA";
                            break;
                        }
                    case 53:
                        {
                            BarcodeType = "BC_CCA_UPCE";
                            break;
                        }
                    case 54:
                        {
                            BarcodeType = "BC_CCC_EAN128";
                            break;
                        }
                    case 55:
                        {
                            BarcodeType = "BC_TLC39";
                            break;
                        }
                    case 56:
                        {
                            BarcodeType = "BC_CCB_EAN128";
                            break;
                        }
                    case 57:
                        {
                            BarcodeType = "BC_CCB_EAN13";
                            break;
                        }
                    case 58:
                        {
                            BarcodeType = "BC_CCB_EAN8";
                            break;
                        }
                    case 59:
                        {
                            BarcodeType = "BC_CCB_RSSEXPAND";
                            break;
                        }
                    case 60:
                        {
                            BarcodeType = "BC_CCB_RSSLIMIT";
                            break;
                        }
                    case 61:
                        {
                            BarcodeType = "BC_CCB_RSS14";
                            break;
                        }
                    case 62:
                        {
                            BarcodeType = "BC_CCB_UPCA";
                            break;
                        }
                    case 63:
                        {
                            BarcodeType = "BC_CCB_UPCE";
                            break;
                        }
                    case 64:
                        {
                            BarcodeType = "BC_KOR3OF5";
                            break;
                        }
                    case 65:
                        {
                            BarcodeType = "BC_UPCA_5";
                            break;
                        }
                    case 66:
                        {
                            BarcodeType = "BC_UPCE_5";
                            break;
                        }
                    case 67:
                        {
                            BarcodeType = "BC_EAN8_5";
                            break;
                        }
                    case 68:
                        {
                            BarcodeType = "BC_EAN13_5";
                            break;
                        }
                    case 69:
                        {
                            BarcodeType = "BC_UPCE1_5";
                            break;
                        }
                    default:
                        BarcodeType = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Error(ClBTHandler.THREAD_ID + "Error in GetBarcodeType:" + ex.Message.ToString());
            }
            return BarcodeType;
        }
        /// <summary>
        /// Detaches both handlers and closes the port, returning true whenever nothing throws.
        /// Removing a newly constructed delegate works because delegates compare by target and
        /// method. Dispose does not close the port, so this is the method that releases it.
        /// </summary>
        public bool Disconnect()
        {
            serialPort.DataReceived -= new SerialDataReceivedEventHandler(SerialPort_DataReceived);
            serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(SerialPort_ErrorReceived);
            serialPort.Close();
            return true;
        }
        /// <summary>
        /// Converts hex text to bytes and writes them. It returns false instead of throwing when
        /// the write times out after the 1000 ms WriteTimeout or fails in any other way, such as a
        /// closed port or invalid hex text. ProcessCmd then logs the failure and skips waiting for
        /// a reply.
        /// </summary>
        public bool WriteData(string data)
        {
            try
            {
                byte[] byteData = StrToByteArray(data);
                serialPort.Write(byteData, 0, byteData.Length);
                Console.WriteLine("Data write :" + data);
                return true;
            }
            catch (TimeoutException ex)
            {

                log.Error(ClBTHandler.THREAD_ID + "Error in WriteData  TimeoutException:" + ex.Message.ToString());
                return false;
            }
            catch (Exception ex)
            {

                log.Error(ClBTHandler.THREAD_ID + "Error in WriteData :" + ex.Message.ToString());
                return false;
            }
        }



        /// <summary>
        /// Reads exactly the bytes that were waiting when it was called and returns them as
        /// upper-case hex with no separators; for example, bytes 0xFF and 0x5A become "FF5A". Every
        /// marker comparison in this class works on this form. The read timeout is re-applied
        /// before each read.
        /// </summary>
        public string ReadData()
        {
            int bytesToRead = serialPort.BytesToRead;
            byte[] d = new byte[bytesToRead];
            serialPort.ReadTimeout = readTimeout;
            int bytesReceived = serialPort.Read(d, 0, bytesToRead);
            string message = BitConverter.ToString(d).Replace("-", string.Empty);
            Console.WriteLine("Final Data Received in ReadData, bytes :" + bytesReceived);
            return message;
        }
        #region Required Methods
        /// <summary>
        /// Switches to control mode, sends G25, and then reads the reply from dataReceived. The hex
        /// is converted to text, the segment after the first 0x02 character is split on commas, and
        /// each field whose upper-cased text contains one of three names is stored under that name
        /// with the text after its first '='. For example, "battery_remaining_charge=80" is stored
        /// as BATTERY_REMAINING_CHARGE "80". Nothing is caught here: a reply without 0x02, or a
        /// matched field without '=', throws to the caller.
        /// </summary>
        public Dictionary<string, string> GetBatteryDetails()
        {
            string parsedString = string.Empty;
            strCurrentCmdCorrentResponse = "FF5A6135~FF5A6E35";
            ProcessCmd("openControlMode", false);
            strCurrentCmdCorrentResponse = "FF5A6435";
            ProcessCmd("G25", false);
            Dictionary<string, string> BatteryDetails = new Dictionary<string, string>();
            parsedString = CommandUtility.HexStringToString(dataReceived);
            string[] strParsedString = parsedString.Split(new char[] { (char)0x2 })[1].Split(new char[] { ',' });
            foreach (string SplitedString in strParsedString)
            {
                if (SplitedString.ToUpper().Contains("BUNDLE_VERSION"))
                    BatteryDetails["BUNDLE_VERSION"] = SplitedString.Split(new char[] { '=' })[1];
                else if (SplitedString.ToUpper().Contains("BATTERY_FULL_CHARGE"))
                    BatteryDetails["BATTERY_FULL_CHARGE"] = SplitedString.Split(new char[] { '=' })[1];
                else if (SplitedString.ToUpper().Contains("BATTERY_REMAINING_CHARGE"))
                    BatteryDetails["BATTERY_REMAINING_CHARGE"] = SplitedString.Split(new char[] { '=' })[1];
            }
            return BatteryDetails;
        }
        /// <summary>
        /// Sends S95, converts the reply to text, and takes the segment after the first 0x1D
        /// character. That segment is split on 0x1C into fields whose first two characters are a
        /// tag: tags 12, 16 and 18 fill FIRMWARE, OS and SERIALNUMBER with the rest of the field,
        /// and other tags are ignored. For example, "18ABC123" gives SERIALNUMBER "ABC123". A reply
        /// without 0x1D, or a field shorter than two characters, throws to the caller.
        /// </summary>
        public Dictionary<string, string> GetE355details()
        {
            string parsedString = string.Empty;
            strCurrentCmdCorrentResponse = "5339353030";
            ProcessCmd("S95", false);
            parsedString = CommandUtility.HexStringToString(dataReceived);
            Console.WriteLine("Details : " + parsedString);
            string[] strParsedString = parsedString.Split(new char[] { (char)0x1D })[1].Split(new char[] { (char)0x1c });
            Dictionary<string, string> dictE355DeviceDetails = new Dictionary<string, string>();
            foreach (string splitString in strParsedString)
            {
                switch (splitString.Substring(0, 2))
                {
                    case "12":
                        dictE355DeviceDetails["FIRMWARE"] = splitString.Substring(2);
                        break;
                    case "16":
                        dictE355DeviceDetails["OS"] = splitString.Substring(2);
                        break;
                    case "18":
                        dictE355DeviceDetails["SERIALNUMBER"] = splitString.Substring(2);
                        break;
                    default:
                        break;
                }
            }
            return dictE355DeviceDetails;
        }
        /// <summary>
        /// Sets isTransactioninProcess even when the spinner itself is skipped because a card
        /// removal is pending.
        /// </summary>
        public void ShowProgress()
        {
            isTransactioninProcess = true;
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("S14", false);
            }

        }
        public void ShowPleaseWait()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("PLEASE_WAIT", false);
            }

        }
        public void ShowInitializationInProgress()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("INITIALIZATION_IN_PROGRESS", false);
            }

        }
        public void ShowDownloadInProgress()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("DOWNLOAD_IN_PROGRESS", false);
            }
        }
        /// <summary>
        /// CLEAR_PROMPTS is followed by a 100 ms pause and then S01. Both are skipped while a card
        /// removal is pending.
        /// </summary>
        public void ClearPromts()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("CLEAR_PROMPTS", false);
                Thread.Sleep(100);
                ProcessCmd("S01", false);
            }
        }
        /// <summary>
        /// Clears the screen with the literal S00_Clear frame. The success that ProcessResponse
        /// reports for it is discarded here.
        /// </summary>
        public void CancelTrans()
        {
            if (isCardRemoved)
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("S00_Clear", false);
            }
        }

        // Swipe Card Changes
        public void PinPrompt()
        {
            // PIN entry waits for either of two markers and is parsed into PinBlock and KsnBlock,
            // or a CANCELLED/BYPASS value. S01 then runs with an empty marker list regardless of
            // the outcome.
            strCurrentCmdCorrentResponse = "023731~5A3632";
            ProcessCmd("PIN", true);
            strCurrentCmdCorrentResponse = string.Empty;
            ProcessCmd("S01", false);
        }

        /// <summary>
        /// Runs one card-read cycle for amount and leaves the outcome in cardType and
        /// TokenSessionInfo. Keyed entry ("Y") asks for a manual token and then sends E06.
        /// Otherwise the terminal shows its startup message, is cleared, is optionally prompted
        /// with I05 ("F"), and is read with C30; card results then get E06 and, for an untapped
        /// chip, the C32, C36 and C34 steps, each only while cardType still allows it. Exceptions,
        /// such as an unparseable amount, are logged and end the cycle.
        /// </summary>
        public void ProcessGetcardBin(string amount, string strAllowKeyedEntry)
        {
            Instance.cardType = (int)CardTypes.CANCELLED;
            try
            {
                // Keyed entry is possible only while the static isAllowKeyedEntry is true.
                // Otherwise every argument, including the "F" passed from the S13_1 answer,
                // becomes "N".
                if (!isAllowKeyedEntry)
                {
                    strAllowKeyedEntry = "N";
                }
                // The amount is parsed with the current culture and stored without sign; with '.'
                // as the decimal separator, "-12.50" becomes 12.5. GetHexCmd uses this value for
                // the C30 and C32 frames.
                transAmount = double.Parse(amount);
                transAmount = Math.Abs(transAmount);
                // The keyed path skips C30 and the card follow-ups. S00_Clear accepts any reply,
                // Manual fills the token and cardType, and E06 is sent whatever Manual produced.
                if (strAllowKeyedEntry.Equals("Y"))
                {
                    strCurrentCmdCorrentResponse = "FF5A64323030303502000106039807~4333313038";
                    strCurrentCmdCorrentResponse = string.Empty;
                    ProcessCmd("S00_Clear", false);
                    strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034~023932";
                    ProcessCmd("Manual", true);
                    strCurrentCmdCorrentResponse = "453037";
                    ProcessCmd("E06", true);

                }
                else
                {
                    // D30 redraws the startup message from HeaderMessage and MessageLine1 before
                    // the screen is cleared with an empty marker list.
                    ProcessCmd("D30", false);
                    strCurrentCmdCorrentResponse = "FF5A64323030303502000106039807~4333313038";

                    strCurrentCmdCorrentResponse = string.Empty;
                    ProcessCmd("S00_Clear", false);

                    // With "F", I05 runs first. A matching reply chains into I02, which keeps
                    // resending until the card-removed reply arrives.
                    if (strAllowKeyedEntry.Equals("F"))
                    {
                        strCurrentCmdCorrentResponse = "02493035";
                        ProcessCmd("I05", true);
                    }
                    strCurrentCmdCorrentResponse = "02433331";
                    ProcessCmd("C30", true);
                    // Follow-up steps run only when C30 produced something other than CANCELLED or
                    // CARDREMOVED. TIMEOUT and BADSWIPE still pass this test and end up in the S01
                    // branch below.
                    if (!cardType.Equals((int)CardTypes.CANCELLED) && !cardType.Equals((int)CardTypes.CARDREMOVED))
                    {
                        // After a chip error, the S13_1 question is shown. Its answer is handled
                        // in ParseResponse, which calls this method again with "F" or "N", so the
                        // second read happens inside this call and decides the cardType seen
                        // afterwards.
                        if (cardType.Equals((int)CardTypes.CHIPERROR))
                        {
                            strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034~023130~023131";
                            ProcessCmd("S13_1", true);
                        }
                        else
                        {
                            log.Info(ClBTHandler.THREAD_ID + "PROCESS GETCARD BIN " + cardType);
                            // E06 fetches the track blob for swipe, manual and chip results alike.
                            if (cardType.Equals((int)CardTypes.EMV) || cardType.Equals((int)CardTypes.MANUAL) || cardType.Equals((int)CardTypes.SWIPE))
                            {
                                strCurrentCmdCorrentResponse = "453037";
                                ProcessCmd("E06", true);
                                if (cardType.Equals((int)CardTypes.EMV))
                                {
                                    // For chip reads not flagged as a tap, C32 runs first. C36
                                    // follows unless the result became CANCELLED, TIMEOUT or
                                    // CARDREMOVED, and C34 follows unless it became CANCELLED or
                                    // CARDREMOVED. Because isTapEMV is cleared only by ClerAll, a
                                    // tap seen earlier skips these steps until then.
                                    if (!isTapEMV)
                                    {
                                        strCurrentCmdCorrentResponse = "433333";
                                        ProcessCmd("C32", true);
                                        if (!cardType.Equals((int)CardTypes.CANCELLED) && !cardType.Equals((int)CardTypes.TIMEOUT) && !cardType.Equals((int)CardTypes.CARDREMOVED))
                                        {
                                            strCurrentCmdCorrentResponse = "433336";
                                            ProcessCmd("C36", true);
                                            if (!cardType.Equals((int)CardTypes.CANCELLED) && !cardType.Equals((int)CardTypes.CARDREMOVED))
                                            {
                                                strCurrentCmdCorrentResponse = "433334";
                                                ProcessCmd("C34", true);
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Any other read result, such as TIMEOUT or BADSWIPE, just
                                // restores the idle screen with S01.
                                strCurrentCmdCorrentResponse = string.Empty;
                                ProcessCmd("S01", false);
                            }
                        }
                    }
                    strCurrentCmdCorrentResponse = string.Empty;

                    // S01 is sent here only for CANCELLED; every other result skips it.
                    if (cardType.Equals((int)CardTypes.CANCELLED))
                    {
                        log.Info("S01 Called after Cancelled");
                        ProcessCmd("S01", false);
                    }
                    else
                        log.Info(ClBTHandler.THREAD_ID + "Skip S01");
                }
            }
            catch (Exception ex)
            {
                // The exception text is logged after conversion with UtilsMethods.StringToHex.
                log.Info(ClBTHandler.THREAD_ID + "e355 GetCardbin Request Processing status : " + UtilsMethods.StringToHex(ex.Message.ToString()));
            }
        }
        /// <summary>
        /// Returns the text between the first occurrence of starttoGet and the last occurrence of
        /// endtoGet. For ";123=45." with ";" and ".", start is 0+1=1 and end is 7, so Substring(1,
        /// 6) gives "123=45". If endtoGet is missing or lies before the start, Substring throws and
        /// "" is returned. If starttoGet is missing, IndexOf's -1 plus its length becomes the
        /// start.
        /// </summary>
        private static string GetStringInBetween(string completeString, string starttoGet, string endtoGet)
        {
            try
            {
                var start = completeString.IndexOf(starttoGet) + starttoGet.Length;
                var end = completeString.LastIndexOf(endtoGet);
                return completeString.Substring(start, end - start);
            }
            catch (Exception ex)
            {
                log.Info(ClBTHandler.THREAD_ID + "Error in getStringInBetween: " + ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Returns the string that ClBinManagement.GetBin gives for the account number in the track
        /// data stored in TokenSessionInfo. The tracks are trimmed, GetEntryMode classifies them,
        /// and GetCardNumber extracts the number. With no track present (mode 0), it returns an
        /// empty string without a lookup. Both Track1Data and Track2Data keys must exist, because
        /// the Dictionary indexer throws on a missing key, for example right after ClerAll.
        /// </summary>
        public static string GetCardType()
        {
            int intEntryMode = 0;
            string strTrackCardNumber;
            string cardType = string.Empty;
            string track1data = ClientSessionManager.Instance.TokenSessionInfo["Track1Data"];
            string track2data = ClientSessionManager.Instance.TokenSessionInfo["Track2Data"];
            // Track 1 is rebuilt as "%B" plus the text between the first "%B" and the last "?",
            // and track 2 as ";" plus the text between ";" and the last ".". A value that is a
            // single NUL character is left untouched and still counts as present in GetEntryMode.
            if (!string.IsNullOrEmpty(track1data) && track1data != ((char)0).ToString())
            {
                track1data = "%B" + GetStringInBetween(track1data, "%B", "?");
            }
            if (!string.IsNullOrEmpty(track2data) && track2data != ((char)0).ToString())
            {
                track2data = ";" + GetStringInBetween(track2data, ";", ".");
            }
            // Track 3 is always passed empty, so only 0, 1, 2 or 4 can come back.
            intEntryMode = GetEntryMode(track1data, track2data, string.Empty);

            if (intEntryMode == 4 || intEntryMode == 1 || intEntryMode == 2)
            {
                strTrackCardNumber = GetCardNumber(track1data, track2data, intEntryMode);
                if (isTapMSR)
                {
                    if (intEntryMode == (int)CardTypes.EMV) intEntryMode = (int)CardTypes.TIMEOUT;
                    else if (intEntryMode == (int)CardTypes.MANUAL) intEntryMode = (int)CardTypes.CARDREMOVED;
                    else if (intEntryMode == (int)CardTypes.CANCELLED) intEntryMode = (int)CardTypes.BADSWIPE;
                }
                TransactionManager.BinManagement.ClBinManagement objBinManagement = new TransactionManager.BinManagement.ClBinManagement();
                cardType = objBinManagement.GetBin(strTrackCardNumber);// The card BIN obtained from BinManagmentProcessor (like: VISA:CREDIT, MC:DEBIT...)
            }

            return cardType;
        }
        /// <summary>
        /// Classifies which tracks are present: 4 when track 1 and track 2 are both present (with
        /// or without track 3), 2 for track 2 alone, 1 for track 1 alone, and 0 for none. For
        /// example, an empty track 1 with a non-empty track 2 gives 2, so GetCardNumber reads the
        /// number from track 2.
        /// </summary>
        private static int GetEntryMode(string Track1Data, string Track2Data, string Track3Data)
        {
            int intEntryMode = 0;
            if (!String.IsNullOrEmpty(Track1Data) && !String.IsNullOrEmpty(Track2Data) && !String.IsNullOrEmpty(Track3Data))
            {
                intEntryMode = 4;
            }
            else if (!String.IsNullOrEmpty(Track1Data) && !String.IsNullOrEmpty(Track2Data))
            {
                intEntryMode = 4;
            }
            else if (!String.IsNullOrEmpty(Track2Data))
            {
                intEntryMode = 2;
            }
            else if (!String.IsNullOrEmpty(Track1Data))
            {
                intEntryMode = 1;
            }
            return intEntryMode;
        }
        /// <summary>
        /// For modes 2, 3 and 4, the number is the part of track 2 before the first '=', without
        /// its first character (the ';' that GetCardType prepends). For mode 1, it is the part of
        /// track 1 before the first '^', without its first two characters ("%B"). For example,
        /// ";1234=5678" gives "1234". The field is cleared first and exceptions are swallowed, so a
        /// failure or any other mode returns an empty string.
        /// </summary>
        private static string GetCardNumber(string Track1Data, string Track2Data, int Trackpresent)
        {
            try
            {
                strTrackCardNumber = string.Empty;
                if (Trackpresent == 3 || Trackpresent == 2 || Trackpresent == 4)
                {
                    string m_track = Track2Data;
                    string[] words = m_track.Split('=');
                    strTrackCardNumber = words[0].Substring(1, words[0].Length - 1);
                }
                else if (Trackpresent == 1)
                {
                    string m_track = Track1Data;
                    string[] words = m_track.Split('^');
                    strTrackCardNumber = words[0].Substring(2, words[0].Length - 2);
                }
            }
            catch (Exception)
            {

            }
            return strTrackCardNumber;
        }
        /// <summary>
        /// Sends one command and blocks until SerialPort_DataReceived stores an accepted reply or
        /// about 270 seconds pass. ProcessResponse then judges the reply and, when
        /// isResponseToParse is true, ParseResponse decodes it. The caller must set the marker list
        /// beforehand, and this method leaves it unchanged. Because ParseResponse may call
        /// ProcessCmd again, currentCmd and dataReceived can describe a nested command after this
        /// returns.
        /// </summary>
        public bool ProcessCmd(string cmd, bool isResponseToParse)
        {
            // Clearing dataReceived first means a reply left over from an earlier command cannot
            // end this wait. Only a frame that arrives after this point and is accepted by the
            // handler does.
            dataReceived = string.Empty;
            currentCmd = cmd;
            var hexcmd = GetHexCmd(cmd); // Build Command for E355
            bool status = WriteData(hexcmd);
            // The timestamp is taken once, before the wait, so the "Data Received" log line
            // carries the send time, not the arrival time.
            string strtimestamp = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
            if (status)
            {
                log.Info(ClBTHandler.THREAD_ID + "E355 Command Write " + UtilsMethods.AESEncryptedText(hexcmd, ServiceManager.UtilityManager.AESDK_CONFIG.strE355CommandKey) + ", DateTime : " + strtimestamp);
                // Polls up to 2700 times with 100 ms sleeps, so a command with no accepted reply
                // blocks the caller for about 270 seconds before giving up.
                for (int i = 0; i < 2700; i++)
                {

                    if (!string.IsNullOrEmpty(dataReceived))
                    {
                        log.Info(ClBTHandler.THREAD_ID + "E355 Data Received " + UtilsMethods.AESEncryptedText(dataReceived, ServiceManager.UtilityManager.AESDK_CONFIG.strE355CommandKey) + ", DateTime : " + strtimestamp);
                        break;
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                // Without a reply, the method returns false and ParseResponse is skipped, so
                // fields such as cardType keep whatever value they had. With a reply, the result
                // is ProcessResponse's status, which can be true for only four commands.
                bool response = false;
                if (!string.IsNullOrEmpty(dataReceived))
                {
                    response = ProcessResponse(dataReceived);
                    if (isResponseToParse)
                        ParseResponse(dataReceived);
                }
                return response;

            }
            else
            {
                log.Info(ClBTHandler.THREAD_ID + "Com Port Write failed, DateTime : " + strtimestamp);
                return false;
            }
        }

        /// <summary>
        /// Decodes the reply to the command named in currentCmd after dropping the first 24 hex
        /// digits (12 bytes) of the frame. Several cases call ProcessCmd again (I02 retries, I05,
        /// the S13 prompts, Manual retries), replacing currentCmd, dataReceived and the marker list
        /// before this call returns. The S13_1 answer re-enters ProcessGetcardBin. A reply too
        /// short for a case's offsets throws out through ProcessCmd to its caller.
        /// </summary>
        private void ParseResponse(string data)
        {
            data = data.Substring(24);
            switch (currentCmd)
            {
                // I02 loops until the first 8 payload digits equal the expected value. A match
                // marks the card as removed, re-enabling the display helpers, and shows Please
                // Wait. Any other reply resends I02 and parses again, so each mismatch adds a
                // recursion level and up to 270 seconds of waiting.
                case "I02":
                    if (data.Substring(0, 8) == "49303230")
                    {
                        isCardRemoved = true;
                        ShowPleaseWait();
                    }
                    else
                    {
                        strCurrentCmdCorrentResponse = "493032";
                        ProcessCmd("I02", true);
                    }
                    break;
                // I05 acts only on its expected result, chaining into the I02 wait for card
                // removal; any other reply is ignored.
                case "I05":
                    if (data.Substring(0, 8) == "49303531")
                    {
                        strCurrentCmdCorrentResponse = "493032";
                        ProcessCmd("I02", true);

                    }
                    break;
                case "C30":
                    // The 4 hex digits at payload offset 6 select the read outcome written to
                    // cardType. assocaiteCardFound is reset on every C30 reply so that an earlier
                    // swipe's value cannot carry over.
                    string cardtype = data.Substring(6, 4);
                    assocaiteCardFound = false;
                    if (cardtype == "3231")//Swipe J07 etc
                    {
                        cardType = (int)CardTypes.SWIPE;
                        // Swipe: the whole payload is converted to text and split on the 'Â'
                        // character. Part 1 holds track 2 and part 2 holds track 1; each is kept
                        // without its first two characters, and only if longer than two. With
                        // fewer than three parts, indexing throws and the outer catch blanks the
                        // expiry, while any track already extracted is still stored below.
                        string strTLVvalue = CommandUtility.HexStringToString(data);
                        string strTrack2 = string.Empty;
                        string strTrack1 = string.Empty;
                        try
                        {
                            string[] strSwipeData = strTLVvalue.Split(new string[] { "Â" }, StringSplitOptions.None);
                            if (!string.IsNullOrEmpty(strSwipeData[1].Trim()) && strSwipeData[1].Length > 2)
                            {
                                strTrack2 = strSwipeData[1].Substring(2);
                            }

                            if (!string.IsNullOrEmpty(strSwipeData[2].Trim()) && strSwipeData[2].Length > 2)
                            {
                                strTrack1 = strSwipeData[2].Substring(2);
                            }


                            string strCardExpiry = string.Empty;
                            // The expiry is the first four characters of the last '='-separated
                            // part of track 2, or of the last '^'-separated part of track 1 when
                            // track 2 is empty. Two or more '=' separators in track 2 set
                            // assocaiteCardFound. For example, "1234=5678=3011" has three parts,
                            // so the flag is set and the expiry comes from "3011".
                            if (!string.IsNullOrEmpty(strTrack2))
                            {
                                strCardExpiry = strTrack2.Split('=')[strTrack2.Split('=').Length - 1].Substring(0, 4);
                                int arrayLength = strTrack2.Split('=').Length - 1;
                                if (arrayLength >= 2)
                                {
                                    assocaiteCardFound = true;
                                }
                            }
                            else if (!string.IsNullOrEmpty(strTrack1))
                            {
                                strCardExpiry = strTrack1.Split('^')[strTrack1.Split('^').Length - 1].Substring(0, 4);
                            }
                            else
                            {
                                strCardExpiry = string.Empty;
                            }
                            // The four digits are parsed as MMyy, and when that fails the halves
                            // are swapped and parsed again. For example, "3011" fails as month 30,
                            // becomes "1130", and is stored as "1130". If the swapped value also
                            // fails, the outer catch stores an empty expiry.
                            DateTime CardExpiry = new DateTime();
                            try
                            {
                                CardExpiry = DateTime.ParseExact(strCardExpiry, "MMyy", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                if(!string.IsNullOrEmpty(strCardExpiry))
                                CardExpiry = DateTime.ParseExact(strCardExpiry.Substring(2) + strCardExpiry.Substring(0, 2), "MMyy", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (!string.IsNullOrEmpty(strCardExpiry))
                            {
                                ClientSessionManager.Instance.TokenSessionInfo["EMVCardExipry"] = CardExpiry.ToString("MMyy");
                            }
                            else
                            {
                                ClientSessionManager.Instance.TokenSessionInfo["EMVCardExipry"] = string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            ClientSessionManager.Instance.TokenSessionInfo["EMVCardExipry"] = string.Empty;
                            log.Info(ClBTHandler.THREAD_ID + "Error in parsing expiry date: " + ex.Message);
                        }
                        // Both tracks are stored even when empty, so GetCardType can always index
                        // them after a swipe.
                        ClientSessionManager.Instance.TokenSessionInfo["Track1Data"] = strTrack1;
                        ClientSessionManager.Instance.TokenSessionInfo["Track2Data"] = strTrack2;
                        // The two hex digits after the first "9F3901" in the payload set isTapMSR
                        // ("91") or isTapEMV ("07"). Other values leave both flags alone.
                        string[] strTapIndicator = data.Split(new string[] { "9F3901" }, StringSplitOptions.None);
                        if(strTapIndicator.Length>1)
                        {
                            string TapIndicator = strTapIndicator[1].Substring(0, 2);
                            if (TapIndicator == "91")
                            {
                                isTapMSR = true;
                            }
                            else if (TapIndicator == "07")
                            {
                                isTapEMV = true;
                            }
                        }
                    }
                    else if (cardtype.Equals("3030"))//Chip J01 etc (Non EMV) Fallback
                    {
                        // Chip read: cardType becomes EMV, CommandUtility extracts the C31 TLV
                        // values and the PIN indication from the payload, only the "07" tap value
                        // is recognised, and a ResolveChipErrorAlert call is issued through
                        // ClGaldeNoHostService.
                        cardType = (int)CardTypes.EMV;
                        CommandUtility.GetTLVvalue(data, "C31");
                        CommandUtility.CheckforEMVPin(data);
                        //check for contactless tap indicator
                        string[] strTapIndicator = data.Split(new string[] { "9F3901" }, StringSplitOptions.None);
                        if (strTapIndicator.Length > 1)
                        {
                            string TapIndicator = strTapIndicator[1].Substring(0, 2);
                            if (TapIndicator == "07")
                            {
                                isTapEMV = true;
                            }
                        }
                        TransactionManager.TransactionHandler.ClGaldeNoHostService AP = new TransactionManager.TransactionHandler.ClGaldeNoHostService();
                        AP.GenericThreadAlertCall("ResolveChipErrorAlert", ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, "", "", null, "", "", "", "");
                    }
                    else if (cardtype.Equals("3038")) //CTLS
                    {
                        // This outcome sets CANCELLED, so ProcessGetcardBin skips the follow-up
                        // steps and sends S01.
                        cardType = (int)CardTypes.CANCELLED;


                    }
                    else if (cardtype.Equals("3232") || cardtype.Equals("3432"))//Chip Error J05
                    {
                        // A chip error sets CHIPERROR, which makes ProcessGetcardBin offer the
                        // S13_1 prompt. The CreateChipErrorAlert call carries ClBTHandler's
                        // transaction type and amount.
                        cardType = (int)CardTypes.CHIPERROR;

                        TransactionManager.TransactionHandler.ClGaldeNoHostService AP = new TransactionManager.TransactionHandler.ClGaldeNoHostService();
                        AP.GenericThreadAlertCall("CreateChipErrorAlert", ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, "", "", null, "", ClBTHandler.G_strTransactionType, ClBTHandler.G_strTransAmount, "");
                    }
                    else if (cardtype.Equals("3932"))//Bad Swipe
                    {
                        isFallback = true;
                        log.Info("Bad Swipe.");
                        cardType = (int)CardTypes.BADSWIPE;

                    }
                    else if (cardtype.Equals("3036"))
                    {
                        cardType = (int)CardTypes.TIMEOUT;
                    }
                    else if (cardtype.Equals("3233"))
                    {
                        cardType = (int)CardTypes.CARDREMOVED;
                    }
                    else
                    {
                        cardType = (int)CardTypes.CANCELLED;
                    }

                    break;

                case "C32":
                    // The result code at payload offset 6 decides the outcome; on success, the C33
                    // TLV values and the PIN indication are extracted. Two different codes both
                    // map to CARDREMOVED, and any unlisted code sets CANCELLED, which stops the
                    // C36 and C34 steps in ProcessGetcardBin.
                    string strC32Result = data.Substring(6, 4);

                    if (strC32Result.Equals("3030"))
                    {
                        CommandUtility.GetTLVvalue(data, "C33");
                        CommandUtility.CheckforEMVPin(data);
                        // When PIN bypass is flagged and the application identifier in
                        // EMVtagInfo["4F"] contains one of the listed values in upper or lower
                        // case, the S13_2 question is shown. Its answer is handled in the default
                        // case below. IsPinByPass must already exist in TokenSessionInfo, or the
                        // indexer throws.
                        if (ClientSessionManager.Instance.TokenSessionInfo["IsPinByPass"] == "Y")
                        {
                            string AppID = ClientSessionManager.Instance.EMVtagInfo["4F"];
                            if ((AppID.Contains("A0000000033010") || AppID.Contains("a0000000033010") || AppID.Contains("A0000000042203") || AppID.Contains("a0000000042203") || AppID.Contains("A0000000980840") || AppID.Contains("a0000000980840") ||
                                AppID.Contains("A0000000043060") || AppID.Contains("a0000000043060") || AppID.Contains("A0000001524010") || AppID.Contains("a0000001524010") || AppID.Contains("A00000980840") || AppID.Contains("a00000980840") ||
                                AppID.Contains("A00000042203") || AppID.Contains("a00000042203")) && AppID.Length > 0)
                            {
                                strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034~023130~023131";
                                ProcessCmd("S13_2", true);
                            }
                        }
                    }
                    else if (strC32Result.Equals("3036"))
                    {
                        cardType = (int)CardTypes.TIMEOUT;
                    }
                    else if (strC32Result.Equals("3233"))
                    {
                        cardType = (int)CardTypes.CARDREMOVED;
                    }
                    else if (strC32Result.Equals("3130"))
                    {
                        cardType = (int)CardTypes.CARDREMOVED;
                    }
                    else
                    {
                        cardType = (int)CardTypes.CANCELLED;
                    }
                    break;

                case "C34":
                    // C34 extracts TLV values only on its success code and never changes cardType.
                    string strC34Result = data.Substring(6, 4);
                    log.Info("Parsing C34 Result " + strC34Result);
                    if (strC34Result.Equals("3030"))
                    {
                        CommandUtility.GetTLVvalue(data, "C34");
                    }
                    break;

                case "C36":
                    // C36 extracts TLV values on success; otherwise it sets CARDREMOVED for one
                    // code and CANCELLED for any other, which stops the C34 step.
                    string strC36Result = data.Substring(6, 4);
                    if (strC36Result.Equals("3030"))
                    {
                        CommandUtility.GetTLVvalue(data, "C36");
                    }
                    else if (strC36Result.Equals("3233"))
                    {
                        cardType = (int)CardTypes.CARDREMOVED;
                    }
                    else
                    {
                        cardType = (int)CardTypes.CANCELLED;
                    }
                    break;
                case "E06":
                    // E06: the base64 blob in the payload is decoded, its bytes are mapped
                    // one-to-one to characters with ISO-8859-1, and the result is turned back into
                    // hex. Latin-1 maps each of the 256 byte values to one character, so no byte
                    // is lost in this round trip.
                    string strBlobData = CommandUtility.GetBlobData(data);
                    byte[] btData = Convert.FromBase64String(strBlobData);
                    Encoding objE = Encoding.GetEncoding("iso-8859-1");
                    string testResult = objE.GetString(btData);
                    testResult = CommandUtility.StringToHex(testResult);
                    string trackData = string.Empty;
                    try
                    {
                        // Encrypted track data is what CommandUtility.GetStringInBetween returns
                        // for "9020" and "9021", minus its first four hex digits. If that throws,
                        // the blob goes through ParsePlainblogData and isPlainData records that
                        // the plain path was used.
                        trackData = CommandUtility.GetStringInBetween(testResult, "9020", "9021");
                        trackData = trackData.Substring(4, trackData.Length - 4);
                        isPlainData = false;
                    }
                    catch
                    {
                        trackData = CommandUtility.ParsePlainblogData(testResult);
                        isPlainData = true;
                    }
                    string strKSN = string.Empty;
                    try
                    {
                        // The KSN is the text after the first "9021", minus four hex digits. If
                        // "9021" is absent, indexing throws and the KSN stays empty; both
                        // TrackData and KSN are written whenever the blob decodes.
                        strKSN = testResult.Split(new string[] { "9021" }, StringSplitOptions.None)[1].ToString();
                        strKSN = strKSN.Substring(4, strKSN.Length - 4);
                    }
                    catch
                    {
                    }
                    ClientSessionManager.Instance.TokenSessionInfo["TrackData"] = trackData;
                    ClientSessionManager.Instance.TokenSessionInfo["KSN"] = strKSN;
                    break;
                case "PIN":

                    Dictionary<string, string> dictSessionInfo = ClientSessionManager.Instance.TokenSessionInfo;

                    // Any reply that contains "5A3632" anywhere counts as a cancel. This is also
                    // one of the two markers PinPrompt waits for, so such a reply both ends the
                    // wait and lands here.
                    if (data.ToString().Contains("5A3632"))
                    {
                        dictSessionInfo["PinBlock"] = "CANCELLED";
                    }
                    else
                    {
                        try
                        {
                            // Otherwise the first 6 hex digits, as text, must equal "710". For a
                            // longer remainder, the last 10 hex digits are dropped and the rest
                            // converted to text; its last 16 characters become PinBlock and
                            // everything before them KsnBlock. A remainder of 16 hex digits or
                            // fewer sets PinBlock to BYPASS and shows S13_2. Any parse failure
                            // records CANCELLED.
                            string PinData = data.Substring(0, 6);
                            if (CommandUtility.HexStringToString(PinData) == "710")
                            {
                                data = data.Substring(6);
                                if (data.Length > 16)
                                {
                                    data = data.Substring(0, data.Length - 10);
                                    data = CommandUtility.HexStringToString(data);
                                    dictSessionInfo["PinBlock"] = data.Substring(data.Length - 16, 16);
                                    dictSessionInfo["KsnBlock"] = data.Substring(0, data.Length - 16);
                                }
                                else
                                {
                                    dictSessionInfo["PinBlock"] = "BYPASS";
                                    strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034~023130~023131";
                                    ProcessCmd("S13_2", true);
                                }
                            }
                            else
                                dictSessionInfo["PinBlock"] = "CANCELLED";
                        }
                        catch
                        {
                            dictSessionInfo["PinBlock"] = "CANCELLED";
                        }
                    }
                    break;

                case "Manual":
                    // Manual: the first two characters of the payload text are a status. "00"
                    // stores the token (the text after the status up to the first 0x1C) and sets
                    // MANUAL. "04" resends the request and parses again with a shorter marker
                    // list. "02" sets TIMEOUT, and anything else shows Please Wait and sets
                    // CANCELLED.
                    data = CommandUtility.HexStringToString(data);
                    if (data.Substring(0, 2) == "00")
                    {
                        ClientSessionManager.Instance.TokenSessionInfo["Token"] = data.Substring(2).Split(new char[] { (char)0x1C })[0];
                        cardType = (int)CardTypes.MANUAL;
                    }
                    else if (data.Substring(0, 2) == "04")
                    {
                        strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034";
                        ProcessCmd("Manual", true);
                    }
                    else if (data.Substring(0, 2) == "02")
                    {
                        cardType = (int)CardTypes.TIMEOUT;
                    }
                    else
                    {
                        ShowPleaseWait();
                        cardType = (int)CardTypes.CANCELLED;
                    }
                    break;
                default:
                    // S11 replies need no parsing here, because ValidatePrompts reads dataReceived
                    // itself after ProcessCmd returns.
                    if (currentCmd.Contains("S11"))// Duplicate Card Pop Up Prompt
                    {
                    }
                    else if (currentCmd.Contains("S13"))
                    {
                        // For S13 prompts, the suffix after '_' picks the prompt and the first 4
                        // payload hex digits are the answer. For S13_1, "3130" re-runs
                        // ProcessGetcardBin with "F" and any other answer uses "N", passing
                        // transAmount as text. That text is parsed again with the same culture.
                        string[] arrCommand = currentCmd.Split('_');
                        data = data.Substring(0, 4);
                        if (arrCommand[1] == "1")
                        {
                            if (data == "3130")
                            {
                                ProcessGetcardBin(transAmount.ToString(), "F");
                            }
                            else  //3031
                            {
                                ProcessGetcardBin(transAmount.ToString(), "N");
                            }
                        }
                        else if (arrCommand[1] == "2") // Emptycandidate List Commands
                        {
                            // For S13_2, answers other than "3130" and "3030" set cardType to
                            // CANCELLED and PinBlock to CANCELLED.
                            if (data != "3130" && data != "3030")
                            {
                                cardType = (int)CardTypes.CANCELLED;
                                ClientSessionManager.Instance.TokenSessionInfo["PinBlock"] = "CANCELLED";
                            }
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Returns true only for openXPI, openBarcode, openControlMode and S00_Clear, and only when
        /// the reply contains their markers. Every other command yields false even on a good reply,
        /// so ProcessCmd's result is not a general success flag. Every reply is then answered with
        /// the fixed acknowledgement frame, and WriteData's result is ignored.
        /// </summary>
        private bool ProcessResponse(string dataReceived)
        {
            bool status = false;
            switch (currentCmd)
            {
                case "openXPI":
                    if (dataReceived.Contains("FF5A6132"))
                        status = true;
                    break;
                case "openBarcode":
                    if (dataReceived.Contains("FF5A6133") || dataReceived.Contains("FF5A6433"))
                        status = true;
                    break;
                case "openControlMode":
                    if (dataReceived.Contains("FF5A6135") || dataReceived.Contains("FF5A6E35"))
                        status = true;
                    break;
                case "S00_Clear":
                    if (dataReceived.Contains("FF5A64323030303502000106039807"))
                        status = true;
                    break;
                default:
                    break;
            }
            WriteData("FF5A643230303031063AC7");
            return status;
        }
        /// <summary>
        /// Maps a command name to the hex text of a frame. Five open/close commands and S00_Clear
        /// are complete literal frames, and AutoBeepMode comes straight from its builder. The rest
        /// are built by CommandUtility and wrapped by BuildE355ComRequest, with "3" for barcode
        /// device commands, "5" for the G-series queries and "2" for all others. An unknown name
        /// yields an empty string: WriteData writes nothing and reports success, so ProcessCmd
        /// still waits until some frame is accepted or 270 seconds pass.
        /// </summary>
        private string GetHexCmd(string cmd)
        {
            string strRespCmd = string.Empty;

            switch (cmd)
            {
                case "D01":  //Set Baud Rate
                    strRespCmd = CommandUtility.BuildCD01Cmd(); //D01S,115200,8,N,1
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;

                case "E10":  //WFServer Configuration           || Only when AV
                    strRespCmd = CommandUtility.BuildE10();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;

                case "D25":  //All Commands Except Get 
                    strRespCmd = CommandUtility.BuildD25Cmd();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;

                case "D30":  //Startup message
                    strRespCmd = CommandUtility.BuildD30(HeaderMessage, MessageLine1); //D30MSG, Header Line and Message Line 1
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;

                // The literal frames in these cases are sent exactly as written, without
                // BuildE355ComRequest.
                case "openXPI":   //OpenXPI
                    strRespCmd = "FF5A6F32C266";
                    break;

                case "openBarcode": //OpenBCB
                    strRespCmd = "FF5A6F33D3EF";
                    break;

                case "openControlMode": //OpenCTL
                    strRespCmd = "FF5A6F35B6D9";
                    break;

                case "closeXPI":  //CloseXPI
                    strRespCmd = "FF5A63326BC6";
                    break;

                case "closeBarcode": //CloseBCB
                    strRespCmd = "FF5A63337A4F";
                    break;

                case "S00_Clear":  //S00 Clear
                    strRespCmd = "FF5A64323030303702533030310361A1B6";
                    break;
                case "C30":  //Select Command 		C30
                    strRespCmd = CommandUtility.BuildC30Cmd(transAmount);
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "E06":  //Swipe Request     E06
                    strRespCmd = "024530360340";
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "C32":  //C32 CTLS Requests
                    strRespCmd = CommandUtility.Buildc32(transAmount);
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "C34":  //Chip Condition Code manipulation
                    strRespCmd = CommandUtility.BuildC34();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "C36":  //CTLS AID Switch
                    strRespCmd = CommandUtility.BuildC36();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "I02":
                    strRespCmd = CommandUtility.BuildI02();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "I05":  //II005C12----Test Message
                    strRespCmd = CommandUtility.BuildI05();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "S01":  //Logo Display			S01
                    strRespCmd = CommandUtility.BuildS01();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "X01":  //Terminal Reset
                    strRespCmd = CommandUtility.BuildX01();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "S95":       //Get Device Information
                    strRespCmd = CommandUtility.BuildS95();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "PLEASE_WAIT":
                    strRespCmd = CommandUtility.BuildSPleaseWait();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "CLEAR_PROMPTS":
                    strRespCmd = CommandUtility.BuildS09(true);
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "CARD_READ_ERROR":
                    strRespCmd = CommandUtility.BuildS09(false);
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "S14":  //Progress Spinner
                    strRespCmd = CommandUtility.BuildS14();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "PIN":  //S17-Get PIN
                    strRespCmd = CommandUtility.BuildPinRequest();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "Manual":   //Get Token Message
                    strRespCmd = CommandUtility.BuildManualRequest();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "OpenBarcodeDevice":
                    strRespCmd = CommandUtility.BuildOpenBarcodeDevice();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "3");
                    break;
                case "StartBarcodeScan":
                    strRespCmd = CommandUtility.BuildStartBarcodeScan();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "3");
                    break;
                // AutoBeepMode is sent exactly as CommandUtility builds it, without the request
                // wrapper.
                case "AutoBeepMode":
                    strRespCmd = CommandUtility.BuildAutobeepOnCmd();
                    break;
                case "StoBarcodeScan":
                    strRespCmd = CommandUtility.BuildStopBarcodeScan();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "3");
                    break;
                case "CloseBarcodeDevice":
                    strRespCmd = CommandUtility.BuildCloseBarcodeDevice();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "3");
                    break;

                //Get
                case "G25":  //Device Status
                    strRespCmd = CommandUtility.BuildG25();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "5");
                    break;

                case "G60":  //Device Configuration
                    strRespCmd = CommandUtility.BuildG60();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "5");
                    break;

                case "G55":  //All Core Tables
                    strRespCmd = CommandUtility.BuildG55();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "5");
                    break;

                case "G43":       //XPIC Configuration
                    strRespCmd = CommandUtility.BuildG43();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "5");
                    break;

                case "DOWNLOAD_IN_PROGRESS":
                    strRespCmd = CommandUtility.DownloadInProgress();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "REGISTRATION_IN_PROGRESS":
                    strRespCmd = CommandUtility.RegistrationInProgress();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                case "INITIALIZATION_IN_PROGRESS":
                    strRespCmd = CommandUtility.InitializationInProgress();
                    strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                    break;
                default:
                    // S11, S12 and S13 carry their arguments in the command name, separated by
                    // '_'. For example, "S12_096_9_9_99" gives message id 096, lengths 9 and 9,
                    // and timeout 99. An argument that itself contains '_' shifts the later
                    // fields, and S12 lengths that are not integers make int.Parse throw.
                    if (cmd.Contains("S11"))// Duplicate Card Pop Up Prompt
                    {
                        string[] arrCommand = cmd.Split('_');
                        strRespCmd = CommandUtility.BuildS11(arrCommand[1], arrCommand[2], arrCommand[3], arrCommand[4]);
                        strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");

                    }
                    else if (cmd.Contains("S12"))// S12 - General Entry Prompts 
                    {
                        string[] arrCommand = cmd.Split('_');
                        strRespCmd = CommandUtility.BuildSGeneralEntryPrompts(arrCommand[1], int.Parse(arrCommand[2]), int.Parse(arrCommand[3]), arrCommand[4]);
                        strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");

                    }
                    else if (cmd.Contains("S13"))//A popup Confirmation Request Prompt
                    {
                        // S13_1 builds the swipe question and sets isFallback while building,
                        // before any answer arrives; S13_2 builds the credit question. Any other
                        // S13 suffix leaves the frame empty.
                        string[] arrCommand = cmd.Split('_');
                        if (arrCommand[1] == "1")
                        {
                            strRespCmd = CommandUtility.BuildS13(("Do you want to"), ("swipe your card?"), ("YES"), ("NO"));
                            strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                            isFallback = true;
                        }
                        else if (arrCommand[1] == "2")
                        {
                            strRespCmd = CommandUtility.BuildS13(("Process As"), ("Credit?"), ("YES"), ("NO"));
                            strRespCmd = CommandUtility.BuildE355ComRequest(strRespCmd, "2");
                        }
                    }
                    break;
            }


            return strRespCmd;
        }
        /// <summary>
        /// Converts hex text to bytes two digits at a time, using a table of the 256 upper-case
        /// two-digit strings, so "FF5A" becomes 255 and 90. Lower-case digits raise
        /// KeyNotFoundException, and an odd length makes Substring throw; WriteData catches both
        /// and returns false. The table is rebuilt on every call.
        /// </summary>
        private byte[] StrToByteArray(string data)
        {
            Dictionary<string, byte> hexindex = new Dictionary<string, byte>();
            for (int i = 0; i <= 255; i++)
                hexindex.Add(i.ToString("X2"), (byte)i);

            List<byte> hexres = new List<byte>();
            for (int i = 0; i < data.Length; i += 2)
                hexres.Add(hexindex[data.Substring(i, 2)]);

            return hexres.ToArray();
        }
        #endregion
        #endregion
        #region IDisposable Members
        /// <summary>
        /// Only suppresses finalization. The port stays open and the handlers stay attached, so
        /// Disconnect is the method that releases the port.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Shows the S11 prompt built from the four messages, then reads dataReceived directly. The
        /// reply is converted to text and cut at the first 0x03 character, and its last character
        /// decides the result: "0" or "1" gives "01", and anything else gives "03". For example,
        /// text ending in "1" before 0x03 returns "01". If the text before 0x03 is empty, Substring
        /// throws to the caller.
        /// </summary>
        public string ValidatePrompts(string Message1, string Message2, string Message3, string Message4)
        {
            string value = "01";
            strCurrentCmdCorrentResponse = "0230303030";
            ProcessCmd("S11_" + Message1 + "_" + Message2 + "_" + Message3 + "_" + Message4, true);
            string hexOutput = CommandUtility.HexStringToString(dataReceived);
            hexOutput = hexOutput.Split(new char[] { (char)0x03 })[0];
            hexOutput = hexOutput.Substring(hexOutput.Length - 1);
            if (hexOutput == "0" || hexOutput == "1") value = "01";
            else value = "03";
            return value;
        }
        /// <summary>
        /// Queries WMI's Win32_SerialPort class and logs every port found. It returns the DeviceID
        /// (such as COM3) of each port whose upper-cased PNPDeviceID contains "E355" or the one
        /// fixed device-instance path, in the order WMI reports them. An empty list makes Connect
        /// fall back to the configured port.
        /// </summary>
        private static List<string> FindSerialPortForRFIDReaderCore()
        {
            List<string> PortComm = new List<string>();

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from WIN32_SerialPort");
            foreach (ManagementObject obj in searcher.Get())
            {
                log.Info(ClBTHandler.THREAD_ID + "Available Port with Details: " + obj["DeviceID"].ToString() + " Port PNPDeviceID : " + obj["PNPDeviceID"].ToString().ToUpper());
                if (obj["PNPDeviceID"].ToString().ToUpper().Contains("E355") || obj["PNPDeviceID"].ToString().ToUpper().Contains("USB\\VID_11CA&PID_0241\\5&27435A1F&0&6"))
                {
                    PortComm.Add(obj["DeviceID"].ToString());
                    log.Info(ClBTHandler.THREAD_ID + "Added E355 Port : " + obj["DeviceID"].ToString());
                }
            }
            return PortComm;
        }

        #region STATIC VARIABLE RESET

        /// <summary>
        /// Resets per-transaction data: both ClientSessionManager collections are emptied, and the
        /// static card, passcode, amount-text and tap fields are cleared. isFallback,
        /// isBarcodeScannerDeviceOpen, transAmount and the instance's cardType keep their values.
        /// Code that indexes TokenSessionInfo directly, such as GetCardType, throws until the keys
        /// are written again.
        /// </summary>
        public static void ClerAll()
        {
            log.Info(ClBTHandler.THREAD_ID + "CLEAR ALL");
            ClientSessionManager.Instance.TokenSessionInfo.Clear();
            ClientSessionManager.Instance.EMVtagInfo.Clear();
            CardToken = string.Empty;
            CardExpiryDate = string.Empty;
            isPassCodeReceived = false;
            strPasscodeReceived = string.Empty;
            lastTransactionTotalAmount = string.Empty;
            EMVCardExpiryDate = string.Empty;
            isTapMSR = false;
            isTapEMV = false;
        }
        #endregion


        /// <summary>
        /// Runs any S12 entry prompt, not only expiry, and files the answer by message id. After
        /// the 24-digit frame header is dropped, the first 4 hex digits are a status. On "3030",
        /// the remaining digits are converted to text, cut at the first 0x03, and stored under the
        /// key for the id, for example 096 under SSN or 103 under HomePhoneNumber. An unknown id
        /// stores nothing.
        /// </summary>
        public void PromptForExpiryDate(string strMessageID, int minLength, int maxLength, string strTimeout)
        {
            strCurrentCmdCorrentResponse = "023030~023031~023032~023033~023034";
            ProcessCmd("S12_" + strMessageID + "_" + minLength + "_" + maxLength + "_" + strTimeout, true);
            dataReceived = dataReceived.Substring(24);
            // Any status not handled below, for any message id, writes CANCELLED to CardExpiry,
            // which is why GetApplicationRequestDetails checks CardExpiry after every prompt. With
            // no reply, dataReceived is empty and Substring(24) throws to the caller.
            if (dataReceived.Substring(0, 4) == "3030")
            {
                string completeString = CommandUtility.HexStringToString(dataReceived.Substring(4));
                completeString = completeString.Split((char)0x03)[0];
                switch (strMessageID)
                {
                    case "102":
                        ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] = completeString;
                        break;
                    case "101":
                        ClientSessionManager.Instance.TokenSessionInfo["PassCode"] = completeString;
                        break;
                    case "095":
                        ClientSessionManager.Instance.TokenSessionInfo["ZipCode"] = completeString;
                        break;
                    case "096":
                        ClientSessionManager.Instance.TokenSessionInfo["SSN"] = completeString;
                        break;
                    case "099":
                        ClientSessionManager.Instance.TokenSessionInfo["AnualIncome"] = completeString;
                        break;
                    case "098":
                        ClientSessionManager.Instance.TokenSessionInfo["MonthlyDebit"] = completeString;
                        break;
                    case "103":
                        ClientSessionManager.Instance.TokenSessionInfo["HomePhoneNumber"] = completeString;
                        break;
                    default:
                        break;
                }
            }
            else if (dataReceived.Substring(0, 4) == "3032" && strMessageID == "101")
            {
                // Only message 101 gives these two status codes their own handling, TIMEOUT or an
                // empty PassCode. For other ids, they fall through to the CANCELLED case below.
                ClientSessionManager.Instance.TokenSessionInfo["PassCode"] = "TIMEOUT";
                //input timed out 
            }
            else if (dataReceived.Substring(0, 4) == "3033" && strMessageID == "101")
            {
                ClientSessionManager.Instance.TokenSessionInfo["PassCode"] = string.Empty;
                //input cancelled 
            }
            else
            {
                //input cancelled 
                ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] = "CANCELLED";
            }
        }

        /// <summary>
        /// Blocks until I02 reports the card removed. isCardRemoved is cleared first, so helpers
        /// such as ShowPleaseWait and ClearPromts send nothing until ParseResponse's I02 case sets
        /// it back to true and shows Please Wait.
        /// </summary>
        public void PerformCardRemove()
        {
            isCardRemoved = false;
            strCurrentCmdCorrentResponse = "493032";
            ProcessCmd("I02", true);
        }

        /// <summary>
        /// Enters barcode mode in a fixed order: openBarcode, openControlMode, then
        /// OpenBarcodeDevice and StartBarcodeScan. isBarcodeScannerDeviceOpen is set only after all
        /// four exchanges, so scanner frames that arrive earlier are not queued as barcodes.
        /// </summary>
        public void OpenBarcodeMode()
        {
            strCurrentCmdCorrentResponse = string.Empty;
            ProcessCmd("openBarcode", false);
            strCurrentCmdCorrentResponse = "FF5A6135~FF5A6E35";
            ProcessCmd("openControlMode", false);
            strCurrentCmdCorrentResponse = string.Empty;
            ProcessCmd("OpenBarcodeDevice", false);
            ProcessCmd("StartBarcodeScan", false);
            isBarcodeScannerDeviceOpen = true;
        }
        /// <summary>
        /// Stops the scan and closes the device. The flag is cleared only if neither ProcessCmd
        /// call throws; otherwise the exception is logged and scanner frames can still be queued.
        /// </summary>
        public void CloseBarcodeMode()
        {
            try
            {
                strCurrentCmdCorrentResponse = string.Empty;
                ProcessCmd("StoBarcodeScan", false);
                ProcessCmd("CloseBarcodeDevice", false);
                isBarcodeScannerDeviceOpen = false;

            }
            catch (Exception ex)
            {
                log.Info(ClBTHandler.THREAD_ID + "CloseBarcodeMode exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Collects a sequence of entries through PromptForExpiryDate, using CardExpiry as a shared
        /// cancel flag. It blanks CardExpiry, then asks 096 (exactly 9 characters) and 099 (3 to
        /// 10). It asks 098 (3 to 10) only when strApplicationType is "I" in any case, and finally
        /// 103 (10 to 14). A CANCELLED value after any prompt before 103 stops the sequence, and
        /// the outcome of 103 is left in TokenSessionInfo.
        /// </summary>
        public void GetApplicationRequestDetails(string strApplicationType)
        {
            ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] = string.Empty;
            PromptForExpiryDate("096", 9, 9, "99");
            if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] != "CANCELLED")
            {
                PromptForExpiryDate("099", 3, 10, "99");
                if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] != "CANCELLED")
                {
                    if (strApplicationType.ToUpper() == "I")
                    {
                        PromptForExpiryDate("098", 3, 10, "99");
                        if (ClientSessionManager.Instance.TokenSessionInfo["CardExpiry"] == "CANCELLED")
                        {
                            return;
                        }
                    }
                    PromptForExpiryDate("103", 10, 14, "99");
                }
            }
        }

        /// <summary>
        /// Returns a fixed four-digit version for known application identifiers, comparing only the
        /// first 10 characters in upper or lower case. Two different prefix groups both map to
        /// 0001. Unmatched prefixes return an empty string, and an argument shorter than 10
        /// characters makes Substring throw.
        /// </summary>
        public string Get9F09ApplicationVersion(string aID)
        {
            string AppVer = string.Empty;
            aID = aID.Substring(0, 10);
            //VISA 0096
            //MASTERCARD 0002
            //AMEX, DISCOVER 0001
            if (aID.Equals("a000000003") || aID.Equals("a000000098") || aID.Equals("A000000003") || aID.Equals("A000000098"))
            {
                AppVer = "0096";
            }
            else if (aID.Equals("a000000004") || aID.Equals("A000000004"))
            {
                AppVer = "0002";
            }

            else if (aID.Equals("a000000025") || aID.Equals("A000000025"))
            {
                AppVer = "0001";
            }
            else if (aID.Equals("a000000152") || aID.Equals("a000000324") || aID.Equals("A000000152") || aID.Equals("A000000324"))
            {
                AppVer = "0001";
            }
            return AppVer;
        }
        /// <summary>
        /// Unlike Get9F09ApplicationVersion, this compares the whole argument. Only a value exactly
        /// equal to one of the listed 10-character identifiers returns a capability string, and a
        /// longer identifier returns empty.
        /// </summary>
        public string GetAmexDiscoverTerminalCapability(string aID)
        {
            string TerminalCapab = string.Empty;
            if (aID.Equals("a000000025") || aID.Equals("A000000025"))
            {
                TerminalCapab = "E0E8C8";
            }
            else if (aID.Equals("a000000152") || aID.Equals("a000000324") || aID.Equals("A000000152") || aID.Equals("A000000324"))
            {
                TerminalCapab = "E068C8";
            }
            return TerminalCapab;
        }

        /// <summary>
        /// Makes up to tries attempts. Each attempt reconnects through Connect if the port is
        /// closed, then probes with GetPortStatus, returning true at the first success and sleeping
        /// 3 s after each failure. For tries 3 with no answer, three probes run with 9 s of sleep
        /// in total, and each probe may itself wait up to 270 seconds. A tries value of 0 or less
        /// returns false at once.
        /// </summary>
        public bool PingDevice(int tries)
        {
            bool isPingSuccess = false;
            try
            {
                for (int i = 0; i < tries; i++)
                {
                    log.Info(ClBTHandler.THREAD_ID + "Tries : " + i);
                    if (!serialPort.IsOpen)
                    {
                        log.Info(ClBTHandler.THREAD_ID + "Port is closed , Connecting to port");
                        Connect();
                    }
                    log.Info(ClBTHandler.THREAD_ID + "Pinging Device");
                    isPingSuccess = GetPortStatus();
                    if (isPingSuccess)
                    {
                        PiggingInProcess = false;
                        return true;
                    }
                    Thread.Sleep(3000);
                }
                PiggingInProcess = false;
            }
            catch (Exception ex)
            {
                PiggingInProcess = false;
                log.Error("Error in PingDevice " + ex.Message.ToString());
            }
            return false;
        }
        /// <summary>
        /// Sends G55 with the marker "024048424003". The handler's first branch stores a frame that
        /// contains both its fixed prefix and this marker, and the final marker match stores other
        /// frames that contain it. Success means dataReceived contains the marker. On failure, the
        /// port is cleared and closed so that the next PingDevice attempt goes through Connect
        /// again. Exceptions are logged and reported as failure.
        /// </summary>
        public bool GetPortStatus()
        {
            bool isSuccess = false;
            try
            {
                strCurrentCmdCorrentResponse = "024048424003";
                bool status = ProcessCmd("G55", false);
                string xx = dataReceived;
                if (xx.Contains(strCurrentCmdCorrentResponse))
                {
                    log.Info(ClBTHandler.THREAD_ID + "Ping Successfully Done");
                    isSuccess = true;
                }
                else
                {
                    log.Info(ClBTHandler.THREAD_ID + "Ping Failed close the serial port");
                    // Discarding both buffers before closing drops any partial reply, so a
                    // reconnect starts with empty input, and detaching the handlers lets Connect
                    // attach them afresh.
                    serialPort.DiscardOutBuffer();
                    serialPort.DiscardInBuffer();
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                    serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(SerialPort_ErrorReceived);
                    serialPort.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetPortStatus : " + ex.Message.ToString());
            }

            return isSuccess;
        }
    }
}
