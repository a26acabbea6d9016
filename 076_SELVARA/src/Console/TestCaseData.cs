using System;
using System.Diagnostics;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;

namespace SELVARA.Console
{
    /// <summary>
    /// Debug trace test case data.
    /// This class is used to manage data used during the Debugging test process.
    /// A simple log is kept of the data as it traverses the system.
    /// It is intended to help test FiPay during its DHCTW testing process.
    /// </summary>
    public class TestCaseData
    {
        /// <summary>
        /// Constructor with XML data
        /// </summary>
        /// <param name="strXML">XML formatted string data to add to test data object</param>
        public TestCaseData(string strXML)
        {
            // A null or empty string leaves every field at its default, so Sequence is 0 and both
            // data strings stay null.
            if (!string.IsNullOrEmpty(strXML))
            {
                // The input may be a whole <TestCaseData> element or only its inner fields; when
                // the wrapper tag is absent the string is parsed as it stands.
                string strTDATA = BaseRout.XMLReadElement(strXML, XMLTags.TestCaseData.ToString() );
                if (string.IsNullOrEmpty(strTDATA) )
                    FromXML(strXML);
                else
                    FromXML(strTDATA);
            }
        }


        /// <summary>
        /// Shared by every instance and only advanced through NextSequence under seqLock, so
        /// entries built on different threads never get the same number.
        /// </summary>
        private static int iSequenceNumber = 0;
        private static object seqLock = new object();



        #region Class Enumerations and data

        /// <summary>
        /// Identifies which type of data is encapsulated in this data item
        /// </summary>
        public enum DataType { POS = 0, FipCred = 1, Host = 2, Device = 3, Admin = 4, Unknown = 5 }

        /// <summary>
        /// Identifies where the data has come from (processing block)
        /// </summary>
        public enum DataSource { POS = 0, FipCred = 1, Host = 2, Device = 3, FiPayEps = 4, Unknown = 5 }

        /// <summary>
        /// What is the XML tag for each data element in a data element
        /// </summary>
        protected enum XMLTags
        {
            TestCaseData,

            Sequence,
            TestCaseNumber,
            TimeStamp,
            Source,
            Dest,
            Type,
            SubType,
            DataLength,
            DataVersion,
            DataEncrypted,
            DataTDATA
        }

        /// <summary>
        /// Only the tracepoint constructor assigns this from NextSequence; the XML path takes the
        /// stored value and the Admin path sets 0, so imported and admin entries can repeat
        /// numbers.
        /// </summary>
        protected int _sequence;                        // Unique sequence number for all test data items
        protected int _testCaseNumber;                  // For use by test:run processing
        protected DateTime _timeStamp;                  // What is the time of this data item (usually .Now)

        /// <summary>
        /// Convert a string source type to a DataSource enum type
        /// </summary>
        /// <param name="strSource">String version of data source enumeration</param>
        /// <returns>DataSource enumberation for data source</returns>
        protected DataSource SourceFromString( string strSource )
        {
            switch ( strSource )
            {
                case "POS": return DataSource.POS;
                case "FipCred": return DataSource.FipCred;
                case "Host": return DataSource.Host;
                case "Device": return DataSource.Device;
                case "FiPayEps": return DataSource.FiPayEps;
                default: return DataSource.Unknown;
            }
        }

        // Handle string to enum conversion for DataType
        protected DataType TypeFromString( string strDataType )
        {
            switch ( strDataType )
            {
                case "POS": return DataType.POS;
                case "Device": return DataType.Device;
                case "Host": return DataType.Host;
                case "FipCred": return DataType.FipCred;
                case "Admin": return DataType.Admin;
                default: return DataType.Unknown;
            }
        }

        protected DataSource _source;                  // Where did this data come from
        protected DataSource _dest;                    // Where is this data going
        protected int _dataLength;                     // How many bytes are in the actual data
        /// <summary>
        /// Filled only by the tracepoint constructor; FromXML decrypts it into _data_TDATA and then
        /// empties it, so an imported entry only ever holds TDATA.
        /// </summary>
        protected string _data_Base64AES;              // This is an encrypted and Base64 encoded hex string with decrypted data length
        /// <summary>
        /// When this is non-null the Data property returns it in place of the encrypted text, so an
        /// empty string here still hides _data_Base64AES.
        /// </summary>
        protected string _data_TDATA;                  // This is a TDATA encoded cleartext string
        protected DataType _dataType;                  // What type of data is this

        protected string _dataSubType;                 // This is informational only - some explanation
        protected int _dataVersion;                    // In case we get an update to the overall processing
        #endregion


        #region Public Accessors
        public bool isPOS
        {
            get { return ( _dataType == DataType.POS ); }
        }

        public bool isHost
        {
            get { return ( _dataType == DataType.Host ); }
        }

        public bool isFipCred
        {
            get { return ( _dataType == DataType.FipCred ); }
        }

        public bool isDevice
        {
            get { return ( _dataType == DataType.Device ); }
        }

        public bool isConnect
        {
            // The 15-byte "~fd" test compares the raw length with the encoded Data text, so it
            // only matches entries whose TDATA is readable, such as imported ones.
            get { return (SubType.Contains("*AJBFIPAY") && (DataLength == 15) && Data.StartsWith("~fd")) || SubType.Contains("CONNECT"); }
        }

        public bool isHostPing
        {
            get
            {
                if ( isHost )
                {
                    if ( DataLength == 1 )
                    {
                        // A one-byte host message is a ping only when its TDATA form is exactly
                        // "~ff"; an entry that still holds only encrypted data is never a ping.
                        if ( _data_TDATA == "~ff" )
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Node ID of the item; the subType is split into its items
        /// and an empty Node ID is returned
        /// </summary>
        public string NodeID
        {
            get
            {
                // The split result is never used, so this property returns an empty string for
                // every subtype.
                string nodeID = string.Empty;

                char[] delimiters = new char[] { ' ' };
                string[] array = SubType.Split( delimiters, StringSplitOptions.RemoveEmptyEntries );

                return nodeID;
            }
        }

        #endregion


        #region Public Classes and Accessors

        #region Constructors

        ///
        /// <summary>
        /// Constructor with the following inputs
        ///   </p>
        /// see debugTrace tracePoint class for information on what trace points are valid
        ///   </p>
        /// </summary>
        ///
        public TestCaseData(DebugTrace.TracePoint tracePoint, byte[] messageData, string callerDescription)
        {
            // Version 1 is written to XML and read back as it stands; nothing in this class checks
            // it on import.
            _dataVersion = 1;                        // Keep track of the data version or type
            _testCaseNumber = 0;                     // Default to no Test Case Number specified (0)
            _timeStamp = System.DateTime.Now;        // Time stamp of the transaction 
            _sequence = NextSequence;				 // Unique sequence number
            
            // The tracepoint identifies all aspects of the communication (source, destination, type)
            switch ( tracePoint )
            {
                case DebugTrace.TracePoint.POS_Connect:
                case DebugTrace.TracePoint.POS_Disconnect:
                case DebugTrace.TracePoint.FipayEps_RequestReceivedFromPOS:            // Data have just arrived from POS
                    
                    _source = DataSource.POS;                                        // Source of communication is POS
                    _dest = DataSource.FiPayEps;                                     // Dest of communication is FiPayEps
                    _dataType = DataType.POS;                                        // This is POS data type communication
                    
                    break;
                    
                    
                case DebugTrace.TracePoint.FipayPin_SendRequestToFipCred:              // FipayPin has just sent a request
                    
                    _source = DataSource.FiPayEps;                                   // Source of communication is FiPayEps
                    _dest = DataSource.FipCred;                                      // Dest of communication is FipCred
                    _dataType = DataType.FipCred;                                    // This is FipCred authorization data type communication
                    
                    break;
                    
                    
                case DebugTrace.TracePoint.FipCred_ResponseReceivedFromAuthorizer:     // FipCred has just received a response
                    
                    _source = DataSource.Host;                                       // Source of communication is Host
                    _dest = DataSource.FiPayEps;                                     // Dest of communication is FiPayEps
                    _dataType = DataType.Host;                                       // This is Host data type communication
                    
                    break;


                case DebugTrace.TracePoint.Host_Connect:
                case DebugTrace.TracePoint.Host_Disconnect:
                case DebugTrace.TracePoint.FipCred_SendRequestToAuthorizer:            // FipCred has just sent a request to host
                    
                    _source = DataSource.FiPayEps;                                   // Source of communication is FiPayEps
                    _dest = DataSource.Host;                                         // Dest of communication is Host
                    _dataType = DataType.Host;                                       // This is Host data type communication
                    
                    break;
                    
                    
                case DebugTrace.TracePoint.FipayPin_ResponseReceivedFromFipCred:       // FipayPin has just received a response
                    
                    _source = DataSource.FipCred;                                    // Source of communication is FipCred
                    _dest = DataSource.FiPayEps;                                     // Dest of communication is FiPayEps
                    _dataType = DataType.FipCred;                                    // This is FipCred authorization data type comm
                    
                    break;
                    
                    
                case DebugTrace.TracePoint.FipayEps_SendResponseToPOS:                 // FipayPin has just send a response back
                    
                    _source = DataSource.FiPayEps;                                   // Source of communication is FiPayEps
                    _dest = DataSource.POS;                                          // Dest of communication is POS
                    _dataType = DataType.POS;                                        // This is POS data type comm

                    break;

                case DebugTrace.TracePoint.Device_ReceiveResponse:                     // A response has just arrived from a device
                    _source = DataSource.Device;                                     // Source of communication is Device
                    _dest = DataSource.FiPayEps;                                     // Dest of communication is FiPayEps
                    _dataType = DataType.Device;                                     // This is Device data type communication

                    break;

                case DebugTrace.TracePoint.Device_Connect:
                case DebugTrace.TracePoint.Device_Disconnect:
                case DebugTrace.TracePoint.Device_SendRequest:                         // FiPayEps has just sent a request to a device
                    _source = DataSource.FiPayEps;                                   // Source of communication is FiPayEps
                    _dest = DataSource.Device;                                       // Dest of communication is Device
                    _dataType = DataType.Device;                                     // This is Device data type communication

                    break;
            }
            
            // messageData must not be null. The length is of the raw bytes, taken before hex
            // encoding and encryption make the stored text longer.
            _dataLength = messageData.Length;  // Get length of raw un-encrypted data sent in
            
            // Encrypt the raw two byte input (data_asc_array)
            if (messageData.Length > 0)
            {
                // The bytes are turned into a string, then hex-encoded, then encrypted; FromXML
                // undoes these steps in reverse order, so changing one side breaks round trips.
                string hexString = BaseRout.HexEncode(BaseRout.GetString(messageData));
                _data_Base64AES = BaseRout.RTS_EnCryptData(hexString);
            }
            else
                _data_Base64AES = string.Empty;
            _dataSubType = callerDescription;             // SubType is purely informational

        } // TestCaseData class constructor



        ///
        /// <summary>
        /// Constructor for a TestCaseData object. XML input is used to
        /// populate a new TestCaseData object
        /// </summary>
        /// <param name="type">Type of data to place in the new object (Pos, Host, etc)</param>
        /// <param name="strXML">XML formatted string data to add to test data object</param>
        ///
        public TestCaseData(DataType type, string strXML)
        {
            // Admin entries carry the raw string itself as TDATA rather than parsing it, with
            // sequence 0 so they do not use up a sequence number.
            if (type == DataType.Admin)
            {
                _dataVersion = 1;                        // Keep track of the data version or type
                _testCaseNumber = 0;                     // Default to no Test Case Number specified (0)
                _timeStamp = System.DateTime.Now;        // Time stamp of the transaction 
                _sequence = 0;                           // Zero sequence number
                    _source = DataSource.FiPayEps;
                _dest = DataSource.FiPayEps;
                _dataType = DataType.Admin;

                _data_TDATA = BaseRout.TDATA_Encode( strXML );
                // This counts characters of the unencoded string, not bytes.
                _dataLength = strXML.Length;              // Get length of raw un-encrypted data sent in
                _dataSubType = "TestRunner Options";      // SubType is informational
            }
            else
            {
                if ( !string.IsNullOrEmpty( strXML ) )
                {
                    string strTDATA = BaseRout.XMLReadElement( strXML, XMLTags.TestCaseData.ToString() );
                    if ( string.IsNullOrEmpty( strTDATA ) )
                        FromXML( strXML );
                    else
                        FromXML( strTDATA );
                }
            }
        } // TestCaseData class constructor

        #endregion Constructors



        #region Accessors
        /// <summary>
        /// Return the unique sequence number
        /// </summary>
        private int NextSequence
        {
            get
            {
                lock ( seqLock )
                {
                    // The pre-increment under the lock makes the first number 1, so 0 can mean an
                    // Admin entry or an imported entry with no Sequence.
                    return ++iSequenceNumber;
                }
            }
        }
        
        
        /// <summary>
        /// Return the current sequence number
        /// </summary>
        public string Sequence
        {
            get { return _sequence.ToString(); }
        }


        /// <summary>
        /// Allow the client to manually specify the test case number
        // </summary>
        public string TestCaseNumber
        {
            // Set
            set { _testCaseNumber = BaseRout.atoi( value ); }

            // Get
            get { return _testCaseNumber.ToString(); }
        }


        /// <summary>
        /// Return the time stamp
        /// </summary>
        public string TimeStamp
        {
            // Display form only; ToXML stores the time as Ticks, so this string cannot be read
            // back by FromXML.
            get { return _timeStamp.ToString( "yyyy/MM/dd HH:mm:ss.fff" ); }
        }


        /// <summary>
        /// Return the data source
        /// </summary>
        public DataSource Source
        {
            get { return _source; }
        }


        /// <summary>
        /// Return the data destination
        /// </summary>
        public DataSource Dest
        {
            get { return _dest; }
        }


        /// <summary>
        /// Return the type of data in this data item
        /// </summary>
        public DataType Type
        {
            get { return _dataType; }
        }


        /// <summary>
        /// Return the type of data in this data item
        /// </summary>
        public string SubType
        {
            get { return _dataSubType; }
        }


        /// <summary>
        /// Return the length of the data in the data item
        /// </summary>
        public int DataLength
        {
            get { return _dataLength; }
            set { _dataLength = value; }
        }


        /// <summary>
        /// Return the version of all data in the data item
        /// </summary>
        public string DataVersion
        {
            get { return _dataVersion.ToString(); }
        }


        /// <summary>
        /// Return the TDATA encoded data, or the encrypted data when no TDATA is present
        /// </summary>
        public string Data
        {
            get
            {
                // The check is for null, not empty, so after FromXML this returns TDATA even when
                // it is an empty string.
                return ( _data_TDATA == null ) ? _data_Base64AES : _data_TDATA;
            }
            set
            {
                _data_TDATA = value;
            }
        }

        #endregion Accessors
        #region(s)XMLExport/Import

        /// <summary>
        /// Import an XML data element into this TestCaseData object
        /// </summary>
        public void FromXML(string strData)
        {
            // Import from the strXML string...
            _sequence = BaseRout.atoi( BaseRout.XMLReadElement( strData, XMLTags.Sequence.ToString() ) );
            _testCaseNumber = BaseRout.atoi( BaseRout.XMLReadElement( strData, XMLTags.TestCaseNumber.ToString() ) );
            // TimeStamp is held as Ticks; for example 636000000000000000 is read back as a
            // DateTime of that many 100 ns ticks.
            _timeStamp = new DateTime( BaseRout.atol( BaseRout.XMLReadElement( strData, XMLTags.TimeStamp.ToString() ) ) );
            _source = SourceFromString( BaseRout.XMLReadElement( strData, XMLTags.Source.ToString() ) );
            _dest = SourceFromString( BaseRout.XMLReadElement( strData, XMLTags.Dest.ToString() ) );
            _dataType = TypeFromString( BaseRout.XMLReadElement( strData, XMLTags.Type.ToString() ) );
            _dataSubType = BaseRout.XMLReadElement( strData, XMLTags.SubType.ToString() );
            _dataLength = BaseRout.atoi( BaseRout.XMLReadElement( strData, XMLTags.DataLength.ToString() ) );
            _dataVersion = BaseRout.atoi( BaseRout.XMLReadElement( strData, XMLTags.DataVersion.ToString() ) );
            _data_Base64AES = BaseRout.XMLReadElement( strData, XMLTags.DataEncrypted.ToString() );
            _data_TDATA = BaseRout.XMLReadElement( strData, XMLTags.DataTDATA.ToString() );

            // The decryption runs only when DataEncrypted was present, and it overwrites any
            // DataTDATA read just above.
            if ( !string.IsNullOrEmpty( _data_Base64AES ) )
            {
                string decryptedHexString = BaseRout.RTS_DeCryptData( _data_Base64AES );
                string asciiString = BaseRout.HexDecode( decryptedHexString );
                _data_TDATA = BaseRout.TDATA_Encode( asciiString, false, false );
                // The ciphertext is cleared so that ToXML writes the clear TDATA form from now on.
                _data_Base64AES = string.Empty;
            }
        }  // FromXML()


        /// <summary>
        /// Return the contents of the TestCaseData as an XML string
        /// </summary>
        public string ToXML()
        {
            string strWork = string.Empty;
            string strXML = string.Empty;

            strWork = BaseRout.XMLInsertElement( strXML, string.Empty, XMLTags.Sequence.ToString(), _sequence.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.TestCaseNumber.ToString(), _testCaseNumber.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.TimeStamp.ToString(), _timeStamp.Ticks.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.Source.ToString(), _source.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.Dest.ToString(), _dest.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.Type.ToString(), _dataType.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.SubType.ToString(), _dataSubType );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.DataLength.ToString(), _dataLength.ToString() );
            strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.DataVersion.ToString(), _dataVersion.ToString() );
            // An entry with TDATA writes only DataTDATA and drops any encrypted text; the two tags
            // are never written together.
            if ( string.IsNullOrEmpty( _data_TDATA ) )
                strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.DataEncrypted.ToString(), _data_Base64AES );
            else
                strWork = BaseRout.XMLInsertElement( strWork, string.Empty, XMLTags.DataTDATA.ToString(), _data_TDATA );

            // The fields are wrapped in one <TestCaseData> element, which the XML constructors
            // look for first.
            return BaseRout.XMLInsertElement( string.Empty, string.Empty, XMLTags.TestCaseData.ToString(), strWork );
        }  // ToXML()

        #endregion (e)XMLExport/Import

        public override string ToString()
        {
            return "TestCaseData = " + Type + " Seq# " + Sequence + " (" + SubType + ") from " + Source + "-->" + Dest + ": TDATA(" + DataLength + "," + Data + ")";
        } // ToString

        public string ToShortString()
        {
            string sRval = Data;
            // Data longer than 1000 characters is cut to 997 characters plus "...", so the result
            // is never longer than 1000 characters.
            if ( Data.Length > 1000 )
            {
                sRval = Data.Substring( 0, 997 ) + "...";
            }
            return "TCD." + Type.ToString() + ": " + Source + "-->" + Dest + ": TDATA(" + DataLength + "," + sRval + ")";
        } // ToShortString

        #endregion Public Classes and Accessors
    }
}
