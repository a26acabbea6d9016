using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SELVARA.Console
{
    //*******  ***************  ***************  ***************  ***************  ***************  ***************  ***************  ***************
    public class rts_access_tcp : TCPCommN
    {
        public rts_access_tcp(TextBoxBase TcpData)
            : base(TcpData)
        {

        }       //rts_access_tcp

        public override bool connectSocket(string ipAddr, string port, string[] TCPhandlerType, bool fUseSSL)
        {
            // No socket is opened. The packet handler talks to shared memory, so the ip, port and
            // SSL arguments are unused, and connect always reports success.
            PacketHandler = new rts_access_data();
            mTCPhandlerType = TCPhandlerType;
            PacketHandler.mTCPhandlerType = TCPhandlerType;

            PacketHandler.Connected();
            return true;
        }       //connectSocket

        //override
        public override void Close() { }        //Close

        //override
        public override void DisConnect()
        {
            Close();
        }       //DisConnect

        //override
        public override bool isConnected()
        {
            // Always reports connected because the link is shared memory, not a socket.
            return true;
        }       //isConnected
        
        public override void ReAttach(string[] updFields) { }       //ReAttach

        public override bool SSLEnabled
        {
            get
            {
                return true;
            }
        }       //SSLEnabled

    }       //class rts_access_tcp
    //*******  ***************  ***************  ***************  ***************  ***************  ***************  ***************  ***************
    public class rts_access_data : TCPCOMMN_DATA
    {
        public static rts_access arts;

        public bool isCommModule = false;

        public string g_module = "";

        public string def_nodeid = "";

        public rts_access_data()
        {

        }       //rts_access_data
        #region OverRides
        public override void Abort() { }        //Abort

        public override bool Connected()
        {
            // Entries are read as name/value pairs: the i++ at the bottom skips the value slot, so
            // an even index is always a name. A name in the last slot reads past the end of the
            // array and throws.
            for (int i = 0; i < mTCPhandlerType.Length; i++)
            {
                switch (mTCPhandlerType[i].ToUpper())
                {
                    case "PACKETIZATION":       //[i + 1] = length
                        // Any value containing "commhandler" anywhere marks this node as the comm
                        // module, which is passed to the shared rts_access created below.
                        if (mTCPhandlerType[i + 1].ToLower().IndexOf("commhandler") >= 0)
                            isCommModule = true;

                        // The value is split on '!' and the second token names the pipe module,
                        // for example "x!simq" gives "SIMQ". With no '!' the module stays "SIMQ".
                        string[] lParms = mTCPhandlerType[i + 1].ToLower().Split('!');
                        g_module = "SIMQ";      //default
                        if (lParms.Length > 1)
                            g_module = lParms[1].ToUpper();
                        break;
                    case "NODEID":      //i + 1  = NODEID
                        def_nodeid = mTCPhandlerType[i + 1];
                        break;
                    default:
                        break;
                }
                // This second increment pairs with the loop's own increment so each pass consumes
                // one name and its value. Removing it would treat every value as a name.
                i++;
            }

            // arts is static, so only the first Connected() call in the process builds the
            // shared-memory link. Later handlers reuse it and their isCommModule and g_module
            // values are ignored.
            if (arts == null)
            {
                arts = new rts_access(isCommModule);
                // The shared memory is attached before initPipe so the pipe is opened against it.
                arts.getSharedMemory();
                arts.initPipe(g_module);
            }

            return true;
        }   //Connected

        public override int Count()
        {
            return arts.Count();
        }       // Count

        public override bool isConnected()
        {
            return true;
        }   //isConnected

        public override bool RawSendPacket(string sData)
        {
            return SendPacket(sData);
        }       //RawSendPacket

        public override byte[] ReadBytes()
        {
            return null;
        }   //ReadBytes

        public override byte[] ReadBytes(Hashtable options)
        {
            string  lBuf = ReadPacket(options);
            // An empty packet comes back as null rather than as a zero-length array.
            if (lBuf != "")
            {
                return BaseRout.GetBytes(lBuf);
            }
            return null;
        }   //ReadBytes
        public override string ReadPacket(Hashtable options)
        {
            // A read is attempted only when arts reports queued messages, so an empty queue
            // returns "" without calling ReadMessage.
            if (Count() > 0)
            {
                int lBType = 0;
                int lRetCd = 0;
                int lRead = 0;
                string mNodeId = "";
                string lBuf = "";
                // The option keys are set only on a successful read. On failure lBuf may still be
                // returned, with options left untouched from earlier calls.
                if (arts.ReadMessage(ref mNodeId, ref lBuf, ref lBType, ref lRetCd, ref lRead))
                {
                    options["NodeId"] = mNodeId;
                    options["ncb_type"] = lBType.ToString();
                    options["ret_code"] = lRetCd.ToString();
                }

                return lBuf;
            }
            return "";
        }   //ReadPacket

        public override bool SendPacket(string sData, Hashtable options)
        {
            // An empty or missing NodeId falls back to the NODEID value given in the handler
            // parameters.
            string lNode = BaseRout.DefaultValue(options["NodeId"]);
            if (lNode == "") lNode = def_nodeid;

            string lOpts = BaseRout.DefaultValue(options["Options"]);
            // A "connectonly" option sends an empty message to the node instead of the data.
            // Success means SendMessage returned a positive value.
            if (lOpts.ToLower().IndexOf("connectonly") >= 0)
                return (arts.SendMessage(lNode, "") > 0);
            else
                return (arts.SendMessage(lNode, sData) > 0);
        }//SendPacket
        /// <summary>
        /// The overload without options always returns false, and RawSendPacket routes through it,
        /// so raw sends never reach arts.
        /// </summary>
        public override bool SendPacket(string sData)
        {
            return false;
        }   // SendPacket

        public override void SetParms() { }     //SetParms

        #endregion  //overRides
        public override void Create(TCPCommN sTCPCommn, Socket mHnd, string[] TCPhandlerType)
        {
            mTCPCommn = sTCPCommn;
            sHnd = mHnd;
            mTCPhandlerType = TCPhandlerType;
        }   //Create
    }       //rts_access_data
    
    #region History Tracking
    /*
     * Track the number of occurences of something on a per minute basis...
     * 
     * For example (in minutes), the last:
     *      24 hours        = 24 * 60 = 1440 (number of minutes kept in history)
     *      12 hours        = 12 * 60 =  720
     *       1 hour         =  1 * 60 =   60
     *      30 minutes      =  1 * 30 =   30 
    */

    public class NodeHistoryOfOccurences
    {
        /// <summary>
        /// MAX_MIN_KEPT is in minutes. Keys are seconds since 1970, so comparisons multiply by 60.
        /// For example, 60 minutes gives a 3600-second horizon.
        /// </summary>
        private long MAX_MIN_KEPT = 60;
        //dictionary = {mins since 1970, "occurence
        private Dictionary<long, int> history = new Dictionary<long, int>();

        //Initializer...
        //      Set initial value to 1...  
        public NodeHistoryOfOccurences()
        {
            IncrementCount();
        }

        //Initializer...
        //      Set initial value to `iOccurences`.
        public NodeHistoryOfOccurences(int iOccurences)
        {
            IncrementCount(iOccurences);
        }

        public void IncrementCount()
        {
             IncrementCount(1);
        }

        /// <summary>
        /// The count goes into the bucket for the current whole minute, and then buckets older than
        /// MAX_MIN_KEPT minutes are pruned.
        /// </summary>
        public void IncrementCount(int iOccurences)
        {
             // Seconds and milliseconds are zeroed so every event in the same minute shares one
             // key. Now is read separately for each field, so a call across a minute or hour
             // boundary can mix fields.
             DateTime thisPedioidTime = new DateTime(DateTime.Now.Year,
                                                     DateTime.Now.Month,
                                                     DateTime.Now.Day,
                                                     DateTime.Now.Hour,
                                                     DateTime.Now.Minute,
                                                     0, 0);
             long currentperiodTime = BaseRout.TimeSince1970(thisPedioidTime);
            
            ArrayList removeList   = null; 
            
            if (history.ContainsKey(currentperiodTime))
                history[currentperiodTime] = history[currentperiodTime] + iOccurences;
            else
                history.Add(currentperiodTime, iOccurences);

            // Keys are gathered first and removed afterward, because removing from a Dictionary
            // while enumerating its Keys throws.
            foreach (long time in history.Keys)
            {
                if (removeList == null)
                    removeList = new ArrayList();

                // A bucket exactly MAX_MIN_KEPT minutes old is kept. Only strictly older buckets
                // are removed.
                if (time < (currentperiodTime - (60 * MAX_MIN_KEPT)))
                    removeList.Add(time);       //Remove after we are done...
            }

            if (removeList != null)
            {
                foreach (object key in removeList)
                    history.Remove((long)key);
            }
        }       //IncrementCount

        /// <summary>
        /// Sums the buckets that started within the last TimeSpanInMinutes minutes, including the
        /// current partial minute. For example, a span of 5 at 10:07 counts the 10:03 through 10:07
        /// buckets.
        /// </summary>
        public int GetCurrentTotal(long TimeSpanInMinutes)
        {
            DateTime adjDateTime = new DateTime(DateTime.Now.Year,
                                                DateTime.Now.Month,
                                                DateTime.Now.Day,
                                                DateTime.Now.Hour,
                                                DateTime.Now.Minute,
                                                0, 0);
            long thisPedioidTime = BaseRout.TimeSince1970(adjDateTime);
           int total = 0;

            // Spans outside 1..60 return 0, because history never holds more than MAX_MIN_KEPT
            // (60) minutes.
            if (TimeSpanInMinutes > 0  && TimeSpanInMinutes <= 60)
            {
                foreach (long time in history.Keys)
                    if (time > (thisPedioidTime - (60 * TimeSpanInMinutes)))
                        total += history[time];
                return total;
            }

            return 0;
        }       //GetCurrentTotal
        
        /*  IncrementCountAndGetTotal
         *      Increment the current time period's occurences (by default it is '1')
         *      Also, get the current total for the passed in TimeSpanInMinutes.
         * */
        public int IncrementCountAndGetTotal(long TimeSpanInMinutes)
        {
            return IncrementCountAndGetTotal(1, TimeSpanInMinutes);
        }       //IncrementCountAndGetTotal

        /// <summary>
        /// Same bucketing as IncrementCount, but pruning and summing happen in one pass. For a span
        /// outside 1..60, nothing is recorded at all and 0 is returned.
        /// </summary>
        public int IncrementCountAndGetTotal(int iOccurences, long TimeSpanInMinutes)
        {
             DateTime adjDateTime = new DateTime(DateTime.Now.Year,
                                                 DateTime.Now.Month,
                                                 DateTime.Now.Day,
                                                 DateTime.Now.Hour,
                                                 DateTime.Now.Minute,
                                                 0, 0);
             long thisPedioidTime = BaseRout.TimeSince1970(adjDateTime);
            int total = 0;

            if (TimeSpanInMinutes > 0 && TimeSpanInMinutes <= 60)
            {
                if (history.ContainsKey(thisPedioidTime))
                    history[thisPedioidTime] = history[thisPedioidTime] + iOccurences;
                else
                    history.Add(thisPedioidTime, iOccurences);

                ArrayList removeList = new ArrayList();
                foreach (long time in history.Keys)
                {
                    // Buckets pruned here are excluded from the total. Every other bucket inside
                    // the requested span is summed in the same loop.
                    if (time < (thisPedioidTime - (60 * MAX_MIN_KEPT)))
                        removeList.Add(time);   //Remove, MAX_MIN_KEPT not counted, it will not be in total ouput...
                    else
                    {
                        if (time > (thisPedioidTime - (60 * TimeSpanInMinutes)))
                            total += history[time];
                    }
                }
                foreach (object key in removeList)
                    history.Remove((long)key);
                return total;
            }
            return 0;
        }       //IncrementCountAndGetTotal
    }       //NodeHistoryOfOccurences
    #endregion History Tracking


    /// <summary> 
    ///        This class provides the string enumerator definitions 
    ///        for standard APM applications along with the required 
    ///        Receipt Variable Tag Succinct String
    /// </summary>
    public class FiPay_APM
    {
        public FiPay_APM() { }

        public static string Apm_Rcpt_tag_prefix = "ApmRcpt_";      //Htable = apmRpt_Name

        public enum FIPAY_ENUM_APM_Receipt_Tag
        {
            AGREEMENT,
            AMOUNT,
            DATE,
            INVOICE,
            PARTNERTRANSID,
            SIGNATUREREQUIRED,
            TERMINALID,
            TIME,
            TRANSACTIONRESULT,
            TRANSID,

        }   //FIPAY_ENUM_APM_Receipt_Tag
        public enum FIPAY_ENUM_APM_Tag       //Htable 'apm_' + outDef
        {
            APM_APPNAME,
            APM_AuthCode,
            APM_OrgSaleAuthCode,
            APM_InvoiceNumber,
            APM_CashierName,
            APM_StoreID,
            APM_LaneID,
            APM_RedeemedUnits
        }   //FIPAY_ENUM_APM_Tag
    }       //FiPay_APM

    /// <summary> 
    ///        Secure Data BLOBs and Key/Value Parsing for the CPM...
    ///      Support for Secure Storage of secure data BLOBs, for example:  any private keys, 
    ///        signatures, certificates, authentication databases, etc.
    /// </summary>
    public class SecureDataBLOB
    {
        /// <summary>
        /// Every instance adds its Reload to the static ReloadAll delegate, so invoking ReloadAll
        /// clears the cached data of all live instances at once.
        /// </summary>
        public delegate void OnReloadAll();
        public static OnReloadAll ReloadAll = null;
        private static bool DebugOn = false;
        protected string _secureDataFile;
        private OnReloadAll ReloadLocal = null;

        protected object BLOB_LOCK = new object();
        protected byte[] _secureData = null;
        private Dictionary<string, string> _secureBlobHash = null;
        private Dictionary<string, string> _secureKeyPairHash = null;

        #region Class overhead (instantation, etc.
        public SecureDataBLOB()
        {
            _secureDataFile = "fcpnx.hosts.cfg";
            SetReloadAllHandler();    
        }
        public SecureDataBLOB(string SecureDataFile)
        {
            _secureDataFile = SecureDataFile;
            SetReloadAllHandler();
        }
        /// <summary>
        /// The finalizer unhooks this instance. However, the static delegate keeps a reference to
        /// it, so collection, and therefore this removal, will not occur while it stays subscribed.
        /// </summary>
        ~SecureDataBLOB()
        {
            ReloadAll -= ReloadLocal;
        }

        private void SetReloadAllHandler()
        {
            if (ReloadLocal == null)
                ReloadLocal = new OnReloadAll(Reload);
            if (ReloadAll == null)
                ReloadAll = ReloadLocal;
            else
                ReloadAll += ReloadLocal;
        }   //SetReloadAllHandler

        #endregion Class Overhead (instantation, etc.

        #region Helper functions
        /// <summary> 
        ///        Reload
        ///      Reload the core secure data BLOB (called by ReLoadAll delegate & event)...
        /// </summary>
        public void Reload()
        {
            // Reload only drops the raw bytes. The parsed dictionaries stay until the next
            // LoadSecureData replaces them.
            lock (BLOB_LOCK)
            {
                _secureData = null;
            }
        }       //Reload

        /// <summary> 
        ///        SecureDataFile 
        ///      Return the core secure data BLOB file...
        /// </summary>
        public string SecureDataFile
        {
            get { return _secureDataFile; }
            set { _secureDataFile = value; }
        }       //SecureDataFile

        /// <summary> 
        ///        SecureDataFileLen
        ///      Return the size of the secure data file...
        /// </summary>
        private long SecureDataFileLen
        {
            get
            {
                if (File.Exists(_secureDataFile))
                {
                    FileInfo fileInfo = new FileInfo(_secureDataFile);
                    return fileInfo.Length;
                }
                else
                    return 0;
            }
        }       //SecureData

        /// <summary> 
        ///        SecureData 
        ///      Return the core secure data BLOB...
        /// </summary>
        public byte[] SecureData
        {
            get
            {
                lock (BLOB_LOCK)
                {
                    LoadSecureData();
                    // A copy is returned so callers cannot alter the cached bytes. If loading
                    // failed, _secureData is null and this throws.
                    return (byte[])_secureData.Clone();
                }
            }
        }       //SecureData

        /// <summary> 
        ///        LoadSecureData 
        ///      Load the core secure data BLOB...
        /// </summary>
        private bool LoadSecureData()
        {
            lock (BLOB_LOCK)
            {
                if (this._secureData == null)
                {
                    long secureDataFileLen = SecureDataFileLen;
                    // Files of 16 bytes or fewer are treated as empty, leaving both dictionaries
                    // empty.
                    if (secureDataFileLen > 16) //Min base64 8 + overhead
                    {
                        // The buffer is twice the file size, to hold the decrypted output. Only
                        // readLen bytes are kept.
                        byte[] lBuffer = new byte[secureDataFileLen * 2];
                        int readLen = BaseRout.RTS_ReadCryptFile(_secureDataFile, ref lBuffer, lBuffer.Length);
                        if (readLen <= 0)
                        {
                            if (DebugOn)
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "SEC_BLOB", "RTS_ReadCryptFile didn't read '" + _secureDataFile + "' ok, returned '" + readLen + "'!" );
                            this._secureData = null;
                        }
                        else
                        {
                            _secureData = new byte[readLen];

                            Array.Copy((Array)lBuffer, (Array)_secureData, readLen);

                        }
                    }
                    // From the bytes in the BLOB, assign key value pairs or BLOBS, as necessary...
                    if (_secureData != null)
                        GetSecureDataHash(out _secureBlobHash, out _secureKeyPairHash);
                    else
                    {
                        //Set these to non-null to redun this code in addition...
                        _secureBlobHash = new Dictionary<string, string>();
                        // Empty dictionaries, not null, so callers that index them do not fail
                        // when the file is missing or unreadable.
                        _secureKeyPairHash = new Dictionary<string, string>();
                    }
                }
                return true;
            }
        }       //LoadSecureData
        #endregion Utilities

        #region Functions for writing secure store...
        /// <summary> 
        ///        UpdateBlobRecord 
        ///      Update a secured data BLOB record...
        /// </summary>
        public bool UpdateBlobRecord(string recordId, string recordValue)
        {
            // The data is reloaded from disk before editing, so the rewrite starts from the
            // current file contents.
            Reload();   //Reload in case another thread...
            LoadSecureData();
            //NOTE: Using lock here, instead of check key pair, etc...
            lock (BLOB_LOCK)
            {
                // Record ids are stored upper-cased, matching how GetSecureDataHash and
                // ReadSecureData key them.
                if (_secureBlobHash.ContainsKey(recordId.ToUpper()))
                    _secureBlobHash[recordId.ToUpper()] = recordValue;
                else
                    _secureBlobHash.Add(recordId.ToUpper(), recordValue);

                StringBuilder sb = new StringBuilder();
                // The whole file is rewritten: plain pairs as "KEY value" and blobs as "#BLOB#KEY
                // value", one per line. This is the same format GetSecureDataHash parses.
                foreach (string key in _secureKeyPairHash.Keys)
                    sb.Append(key + " " + _secureKeyPairHash[key] + Environment.NewLine);
                foreach (string key in _secureBlobHash.Keys)
                    sb.Append("#BLOB#" + key + " " + _secureBlobHash[key] + Environment.NewLine);

                BaseRout.RTS_WriteCryptFile(_secureDataFile, BaseRout.GetBytes(sb.ToString()));

                // The cache is cleared and reparsed so readers see exactly what was written.
                Reload();   //Reload new or updated secure blob...
                LoadSecureData();
                return true;
            }
        }       //UpdateBlobRecord

        /// <summary> 
        ///        GetSecureDataHash 
        ///      Gets hashtables of sequre data (per fcpnx.hosts.cfg)...
        /// </summary>
        private bool GetSecureDataHash(out Dictionary<string, string> blobHash, out Dictionary<string, string> keypairHash)
        {
            Dictionary<string, string> blobHashRes = new Dictionary<string, string>();
            Dictionary<string, string> keypairHashRes = new Dictionary<string, string>();
            ASCEncoding secureDataAsAscii = new ASCEncoding();
            string secureDataAsAsciiString = secureDataAsAscii.GetString(SecureData);
            // CRLF and lone CR are both normalised to LF before splitting, so any line-ending
            // style parses the same.
            string[] lines = secureDataAsAsciiString.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
            for (int line = 0; line < lines.Length; line++)
            {
                string curLine = BaseRout.CleanSpaces(lines[line]);
                // Lines starting with "//", after CleanSpaces, are comments.
                if (curLine.StartsWith("//"))
                {
                    //ignore
                }
                else
                {
                    // Splits only at the first space or tab, so the value may itself contain
                    // spaces. For example, "#BLOB#KEY a b" gives key "KEY" and value "a b". A line
                    // with no value is dropped.
                    string[] keavVals =  curLine.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (keavVals.Length == 2)
                    {       //Key..
                        // The length check rejects a bare "#BLOB#", which would give an empty key.
                        if (keavVals[0].Length > 6 && keavVals[0].StartsWith("#BLOB#"))
                        {
                            // When a key repeats, the first occurrence wins and later lines are
                            // skipped.
                            if (blobHashRes.ContainsKey(keavVals[0].Substring(6).ToUpper()))
                                continue;
                            blobHashRes.Add(keavVals[0].Substring(6).ToUpper(), keavVals[1]);
                        }
                        else
                        {
                            if (keypairHashRes.ContainsKey(keavVals[0].ToUpper()))
                                continue;
                            keypairHashRes.Add(keavVals[0].ToUpper(), keavVals[1]);
                        }
                    }
                }
            }

            blobHash = blobHashRes;
            keypairHash = keypairHashRes;

            // True only when at least one record was parsed.
            return (blobHash.Count > 0 || keypairHash.Count > 0);
        }       //GetSecureDataHash
        #endregion
        /// <summary> 
        ///        ReadSecureData 
        ///      Simple version to read secure data blobs...
        /// </summary>
        public string ReadSecureData(string Label)
        {
            return ReadSecureData(Label, false);
        }       //ReadSecureData w/o force

        /// <summary> 
        ///        ReadSecureData 
        ///      Read core secure data BLOB and translate according to hash table...
        /// </summary>
        public string ReadSecureData(string Label, bool ForceReload)
        {
            DebugOn = Tools.DebugOptionOn("SecureDataBLOB", "SEC_BLOB");
            
            if (ForceReload)
                Reload();

            // A null hash or cleared bytes trigger a load, so a forced reload or ReloadAll
            // rebuilds the parsed dictionaries. The lookup below is done outside BLOB_LOCK.
            if (_secureBlobHash == null || _secureData == null)
            {
                if (DebugOn)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "SEC_BLOB", "Reloading secureBlobHash for label '" + Label + "'!");
                LoadSecureData();
            }
            if (_secureBlobHash != null)
            {
                // Only blob records are looked up here, by upper-cased label. Plain key pairs are
                // never returned.
                if (_secureBlobHash.ContainsKey(Label.ToUpper()))
                    return _secureBlobHash[Label.ToUpper()];
                else
                {
                    if (DebugOn)
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "SEC_BLOB", "Unable to find the label in secureBlobHash for '" + Label + "'!");
                }
            }
            else
            {
                if (DebugOn)
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "SEC_BLOB", "Empty secureBlobHash... problems reading fcpnx.hosts.cfg... for label '" + Label + "'!");
            }
            // A missing label and a load failure both give "".
            return "";
        }       //ReadSecureData

        /// <summary> 
        ///        ParseXMLStyleNameValuePairs...  Avoid need for Hashtable.Parse compatability...
        ///      Parse a series of XML style name value pairs.  For example:
        ///      "<Name>Sample</><Age>44</><Hates>CHERRIES</>" or "<RecSep=X>" (for Field defs)...
        /// </summary>
        public static Dictionary<string, string> ParseXMLStyleNameValuePairs(string dataBLOB)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (!ParseXMLStyleNameValuePairs(dataBLOB, ref fields))
                return null;

            return fields;
        }       //ParseXMLStyleNameValuePairs

        /// <summary> 
        ///        ParseXMLStyleNameValuePairs...  Avoid need for Hashtable.Parse compatability...
        ///      Parse a series of XML style name value pairs.  For example:
        ///      "<Name>Sample</><Age>44</><Hates>CHERRIES</>" or "<RecSep=X>" (for Field defs)...
        /// </summary>
        public static bool ParseXMLStyleNameValuePairs(string dataBLOB,  ref Dictionary<string, string> ObjectToAppendTo)
        {
            if (ObjectToAppendTo == null)
                return false;

            // The target dictionary is cleared first, so this replaces its contents rather than
            // appending.
            ObjectToAppendTo.Clear();
            
            // Remove CF &n & tabs...  Then multi space handling turn into single space...
            string correctedDataBLOB = BaseRout.CleanSpaces(dataBLOB.Replace('\r', ' ').Replace('\n', ' '));
            // Splitting on '<' gives segments like "Name>Sample" and "/>". Closing segments start
            // with '/' and are skipped.
            string[] xmlFlds = dataBLOB.Split('<');
            foreach (string xmlFld in xmlFlds)
            {
                // for our special case:  "<fcpField<personalName=PERSONAL NAME<RecSep=X"...
                if (string.IsNullOrEmpty(xmlFld) || xmlFld[0] == '/')
                    continue;

                string[] kvPair = xmlFld.Split('>');        //Key and value pair...

                // Segments without exactly one '>', such as "RecSep=X" or "a>b>c", are ignored.
                if (kvPair.Length != 2)
                    continue;

                string fldName = kvPair[0].Trim();
                string fldValue = kvPair[1].Trim();       //Handle already clean strings...

                // Empty names or values are dropped. A repeated name makes Add throw.
                if (string.IsNullOrEmpty(fldName) || string.IsNullOrEmpty(fldValue))
                    continue;
                ObjectToAppendTo.Add(fldName, fldValue);
            }

            // An input that yields no pairs counts as failure, and the one-argument overload then
            // returns null.
            if (ObjectToAppendTo.Count == 0)
                return false;

            return true;
        }       //ParseXMLStyleNameValuePairs

        /// <summary> 
        ///        Transform...  Avoid need for Hashtable.Parse compatability...
        ///      Transform the passed in dictionary to a Hashtable...  Other wise 
        ///          there can be many places to overwrite...
        /// </summary>
        public static SELVARA.Collection.HashtableIgnoreCase Transform(Dictionary< string, string> source)
        {
            if (source == null)
                return null;

            SELVARA.Collection.HashtableIgnoreCase newHashtable = new SELVARA.Collection.HashtableIgnoreCase();
            foreach (string s in source.Keys)
            {
                // The target ignores case, so keys differing only in case collapse to the first
                // one enumerated.
                if (newHashtable.ContainsKey(s) == false)
                    newHashtable.Add(s, source[s]);
            }

            return newHashtable;
        }   //Transform

        /// <summary> 
        ///        GenerateXMLStyleNameValuePairs...  Avoid need for Hashtable.Parse compatability...
        ///      Generate a series of XML style name value pairs.  For example:
        ///      "<Name>Sample</><Age>44</><Hates>CHERRIES</>"...
        /// </summary>
        public static string GenerateXMLStyleNameValuePairs(Dictionary<string, string> ObjectToReadFrom)
        {
            StringBuilder dataBLOB = new StringBuilder();
            
            // Names and values are written as-is. A value containing '<' or '>' will not parse
            // back with ParseXMLStyleNameValuePairs.
            foreach (string kvName in ObjectToReadFrom.Keys)
                dataBLOB.Append("<" + kvName + ">" + ObjectToReadFrom[kvName] + "</>");
            return dataBLOB.ToString();
        }       //GenerateXMLStyleNameValuePairs
    }       //class SecureDataBLOB

    //Handles all Threading and Nullable issues for writing...
    public class SingletonBase<T>
        //DO NOT USE MS LAMBDA Expression = (() --> new T()), IT IS NOT ALLOWED IN CF
    {
        public static T Instance
        {
            get { 
                    return Nested.instance;
                }
        }
        /// <summary>
        /// The nested class's static constructor makes T's creation lazy: it happens on the first
        /// Instance access, and the runtime runs it once. T needs a public parameterless
        /// constructor for Activator.
        /// </summary>
        class Nested
        {
            static Nested() { }

            ~Nested()
            {
                if (Nested.instance is IDisposable)
                    ((IDisposable)(object)Nested.instance).Dispose();
            }

            internal static readonly T instance = (T)Activator.CreateInstance(typeof(T));
        }
    }       //SingletonBase

    /// <summary> 
    ///        VPSHttpResp...
    ///        Re-engineered Compatability stuff, see 'TCPCommNv2.cs' v20150110RTS for details...
    /// </summary>
    public class VPSHttpResp : IDisposable
    {
        #region Class variables
        protected static bool isDebug = false;
        #endregion

        #region Abstract Class overhead (instantation, etc.
        protected VPSHttpResp() { }   //Use Factory instead...  VPSHttpResp

        public static VPSHttpResp Create(WebResponse webResp)
        {
            // The handler type is resolved once, on first use, and shared by all factories.
            if (TCPCommNv2.HTTPS_Handler_OUT == TCPCommNv2.SSLHandler.UNKNOWN)
                TCPCommNv2.SSL_SetHandlerType(isDebug);
            switch (TCPCommNv2.HTTPS_Handler_OUT)
            {
                // For SBB, no wrapper is created and null is returned.
                case TCPCommNv2.SSLHandler.SBB:
                    break;
                case TCPCommNv2.SSLHandler.DEFAULT:
                default:
                    // Only HttpWebResponse is wrapped. Other WebResponse types, or a failed native
                    // Create, give null.
                    HttpWebResponse httpWebResp = (object)webResp as HttpWebResponse;
                    if (httpWebResp != null)
                    {
                        VPSHttpResp_Native httpWbResp = new VPSHttpResp_Native();
                        if (httpWbResp.Create(httpWebResp) == true)
                            return httpWbResp;
                    }
                    break;
            }

            return null;
        }    // VPSHttpResp Create (compat)
        #endregion Class Overhead (instantation, etc.

        #region Properties
        protected long _ContentLength;

        /// <summary> 
        ///        Properties...
        ///      These properties just return the base...  We can not in good C# style declare
        ///          then in an interface because these are instantiated/created by a factory...
        /// </summary>
        public virtual long ContentLength { get { return _ContentLength; } }

        public virtual WebHeaderCollection Headers { get { return null; } }
        public virtual HttpStatusCode StatusCode { get { return HttpStatusCode.NotImplemented; } }
        #endregion Properties

        #region Functions (required)...
        /// <summary> 
        ///        Close...
        ///      Just return the base version...  We can not in good C# style declare
        ///          in an interface because these are instantiated/created by a factory...
        /// </summary>
        public virtual void Close() { }

        /// <summary> 
        ///        DisposeAll...
        ///      Just return the base version...  We can not in good C# style declare
        ///          in an interface because these are instantiated/created by a factory...
        /// </summary>
        protected virtual void DisposeAll() { }

        // Called by public Dispose code.
        void IDisposable.Dispose() { DisposeAll(); }

        /// <summary> 
        ///        GetResponseStream...
        ///      Just return the base version...  We can not in good C# style declare
        ///          in an interface because these are instantiated/created by a factory...
        /// </summary>
        public virtual System.IO.Stream GetResponseStream() { return null; }
        #endregion Functions (required)...
    }    // VPSHttpResp (compat)

    /// <summary> 
    ///        VPSHttpListener...
    ///        Re-engineered Compatability stuff, see 'TCPCommNv2.cs' v20150110RTS for details...
    /// </summary>
    public class VPSHttpListener : IDisposable
    {
        #region Class variables
        protected static bool isDebug = false;
        #endregion

        #region Abstract Class overhead (instantation, etc.
        protected VPSHttpListener() { }   //Use Factory instead...  VPSHttpListener

        // For now, the HttpListener (as a facade)
        public static VPSHttpListener Create()
        {
            if (TCPCommNv2.HTTPS_Handler_IN == TCPCommNv2.SSLHandler.UNKNOWN)
                TCPCommNv2.SSL_SetHandlerType(isDebug);
            switch (TCPCommNv2.HTTPS_Handler_IN)
            {
                case TCPCommNv2.SSLHandler.SBB:
                // NOTE: No break here, any .Net HTTPResponse will handle SBB too, the diff happens when getting a context / response
                default:
                    return new VPSHttpListener_Native();
            }
        }   // Create
        #endregion Class Overhead (instantation, etc.

        #region Properties
        protected AuthenticationSchemes _AuthenticationSchemes;
        protected VPSAuthenticationSchemeSelector _AuthenticationSchemeSelectorDelegate;
        protected bool _IgnoreWriteExceptions;
        protected bool _IsListening;
        protected HttpListenerPrefixCollection _Prefixes;

        /// <summary> 
        ///        Properties...
        ///          These static properties just return the base version or the actual via the call as a facade...
        /// </summary>
        public static bool IsSupported { get { return HttpListener.IsSupported; } }

        public virtual AuthenticationSchemes AuthenticationSchemes
        {
            get { return _AuthenticationSchemes; }
            set { _AuthenticationSchemes = value; }
        }

        /// <summary>(compatability)...
        /// Not implemented by default...  We are not in a position to support Diegest, etc.  To do so we would just
        ///      need an extended version of AuthenticationSchemeSelector here.  Under .Net 4.x MS does shows a use...
        /// </summary>
        public virtual VPSAuthenticationSchemeSelector AuthenticationSchemeSelectorDelegate
        {
            get { return _AuthenticationSchemeSelectorDelegate; }
            set { _AuthenticationSchemeSelectorDelegate = value; }
        }

        public virtual bool IgnoreWriteExceptions
        {
            get { return _IgnoreWriteExceptions; }
            set { _IgnoreWriteExceptions = value; }
        }

        public virtual bool IsListening { get { return _IsListening; } }
        public virtual HttpListenerPrefixCollection Prefixes { get { return _Prefixes; } }
        #endregion Properties

        #region Functions (required)...
        public virtual VPSHttpListenerContext EndGetContext(IAsyncResult asyncResult) { return null; }

        public virtual VPSHttpListenerContext GetContext() { return null; }
                                    
        public virtual void Start() { }

        public virtual void Stop() { }
                                    
        protected virtual void DisposeAll() { }

        void IDisposable.Dispose() { DisposeAll(); }
        #endregion Functions (required)...
    }    // VPSHttpListener (compat)

    /// <summary>
    ///         VPSHttpListenerReq...
    ///         Re-engineered Compatability stuff, see 'TCPCommNv2.cs' v20150110RTS for details...
    /// </summary>
    public class VPSHttpListenerReq
    {
        #region Class variables
        protected static bool isDebug = false;
        #endregion

        #region Abstract Class overhead (instantation, etc.
        protected int _ClientCertificateError;
        protected long _ContentLength64;
        protected string _ContentType;
        protected NameValueCollection _Headers;
        protected string _HttpMethod;
        protected Stream _InputStream;
        protected bool _IsSecureConnection;
        protected string _RawUrl;
        protected IPEndPoint _RemoteEndPoint;
        protected Guid _RequestTraceIdentifier;
        protected Uri _Url;
        protected string _UserHostName;

        /// <summary> 
        ///        Factory Create...
        ///      Create the HTTPReq object...  created by factory HTTPListener object...
        /// </summary>
        public static VPSHttpListenerReq Create(HttpListenerRequest httpReq)
        {
            if (TCPCommNv2.HTTPS_Handler_IN == TCPCommNv2.SSLHandler.UNKNOWN)
                TCPCommNv2.SSL_SetHandlerType(isDebug);
            switch (TCPCommNv2.HTTPS_Handler_IN)
            {
                case TCPCommNv2.SSLHandler.SBB:
                // NOTE: No break here, any .Net HTTPResponse will handle SBB too, the diff happens when getting a context / response
                default:
                    return new VPSHttpListenerReq_Native(httpReq);
            }
        }   // Create
        #endregion Class Overhead (instantation, etc.

        #region Properties

        /// <summary> 
        ///        Properties...
        ///      These properties just return the base version or the actual version call as a facade...
        /// </summary>
        public virtual int ClientCertificateError { get { return _ClientCertificateError; } }
        public virtual long ContentLength64 { get { return _ContentLength64; } }
        public virtual string ContentType { get { return _ContentType; } }
        public virtual NameValueCollection Headers { get { return _Headers; } }
        public virtual string HttpMethod { get { return _HttpMethod; } }
        public virtual Stream InputStream { get { return _InputStream; } }

        #region NetTcpBinding Support...
        public virtual bool IsSecureConnection { get { return _IsSecureConnection; } }
        #endregion
        public virtual string RawUrl { get { return _RawUrl; } }
        public virtual IPEndPoint RemoteEndPoint { get { return _RemoteEndPoint; } }
        public virtual Guid RequestTraceIdentifier { get { return _RequestTraceIdentifier; } }
        public virtual Uri Url { get { return _Url; } }
        public virtual string UserHostName { get { return _UserHostName; } }
        #endregion Properties

        #region Functions (required)...
        /// <summary> 
        ///        GetClientCertificate...
        ///      Call as a Facade...       
        ///      Quote from Msdn:  The numeric value of the HttpListenerRequest.ClientCertificateError flag is ?2146762487. 
        ///          A simple Internet search on this ?2146762487 number will provide further information.  Essentially 
        ///          it could be an expired certificate, invalid certificate, or some other status code for the client 
        ///          certificate.  The full list can be found here: http://msdn.microsoft.com/en-us/library/windows/
        ///          desktop/aa378137(v=vs.85).aspx.
        /// </summary>
        public virtual System.Security.Cryptography.X509Certificates.X509Certificate2 GetClientCertificate()
        {
            return null;
        }
        #endregion Functions (required)...
    }    // VPSHttpListenerReq (compat)

    /// <summary>
    ///         VPSHttpListenerResp...
    ///         Re-engineered Compatability stuff, see 'TCPCommNv2.cs' v20150110RTS for details...
    /// </summary>
    public class VPSHttpListenerResp : IDisposable
    {
        #region Class variables
        protected static bool isDebug = false;
        #endregion

        #region Abstract Class overhead (instantation, etc.
        protected long _ContentLength64;
        protected string _ContentType;
        protected WebHeaderCollection _Headers;
        protected bool _KeepAlive;
        protected Stream _OutputStream;
        protected int _StatusCode;
        protected string _StatusDescription;

        /// <summary>
        /// The base constructor ignores its arguments. Only the native subclass uses them.
        /// </summary>
        protected VPSHttpListenerResp(HttpListenerResponse httpResp, VPSHttpListenerReq vpsHttpReq) { }   //Use Factory instead...  VPSHttpListenerResp

        /// <summary> 
        ///        Factory Create...
        ///      Create the HTTPListenerResp object...  This can pass in uninitialized VPSHttpListenerReq object...
        /// </summary>
        public static VPSHttpListenerResp Create(HttpListenerResponse httpResp, VPSHttpListenerReq vpsHttpReq)
        {
            if (TCPCommNv2.HTTPS_Handler_IN == TCPCommNv2.SSLHandler.UNKNOWN)
                TCPCommNv2.SSL_SetHandlerType(isDebug);
            switch (TCPCommNv2.HTTPS_Handler_IN)
            {
                case TCPCommNv2.SSLHandler.SBB:
                // NOTE: No break here, any .Net HTTPResponse will handle SBB too, the diff happens when getting a context / response
                default:
                    return new VPSHttpListenerResp_Native(httpResp, vpsHttpReq);
            }
        }   // Create
        #endregion Class Overhead (instantation, etc.

        #region Properties

        /// <summary> 
        ///        Properties...
        ///      These properties just return the base version or the actual via the call as a facade...
        /// </summary>
        public virtual long ContentLength64 { get { return _ContentLength64; } set { _ContentLength64 = value; } }
        public virtual string ContentType { get { return _ContentType; } set { _ContentType = value; } }
        public virtual WebHeaderCollection Headers { get { return _Headers; } set { _Headers = value; } }
        public virtual bool KeepAlive { get { return _KeepAlive; } set { _KeepAlive = value; } }
        public virtual Stream OutputStream { get { return _OutputStream; } }
        public virtual int StatusCode { get { return _StatusCode; } set { _StatusCode = value; } }
        public virtual string StatusDescription { get { return _StatusDescription; } set { _StatusDescription = value; } }
        #endregion Properties

        #region Functions (required)...
        /// <summary> 
        ///        Abort...
        ///      Call as a Facade...
        /// </summary>
        public virtual void Abort() { }

        /// <summary> 
        ///        AppendHeader...
        ///      Call as a Facade...
        /// </summary>
        public virtual void AppendHeader(string name, string value) { }

        /// <summary> 
        ///        Close...
        ///      Call as a Facade...
        /// </summary>
        public virtual void Close() { }

        /// <summary> 
        ///        DisposeAll...
        ///      Just return the base version...  We can not in good C# style declare
        ///          in an interface because these are instantiated/created by a factory...
        /// </summary>
        protected virtual void DisposeAll() { }

        // Called by public Dispose code.
        void IDisposable.Dispose() { DisposeAll(); }
        #endregion Functions (required)...
    }    // VPSHttpListenerResp (compat)

    /// <summary>
    ///         VPSHttpListenerContext...
    ///         Re-engineered Compatability stuff, see 'TCPCommNv2.cs' v20150110RTS for details...
    /// </summary>
    public class VPSHttpListenerContext
    {
        #region Class variables
        //Abstract Class overhead (instantation, etc... (NEVER INSTANTIATED DIRECTLY, ALWAYS USE FACTORY)...
        protected static bool isDebug = false;
        #endregion

        #region Properties

        /// <summary> 
        ///        Properties...
        ///      These properties just return the base version or the actual via the call as a facade...
        /// </summary>
        public virtual VPSHttpListenerReq Request { get { return null; } }
        public virtual VPSHttpListenerResp Response { get { return null; } }
        #endregion Properties
    }    // VPSHttpListenerContext (compat)
}
