/*
 * Holds the settings for one payment device: connection details (URI, TCP/IP address, ports, COM
 * port, host list), processor and merchant identifiers, prompts and display options, offline
 * limits, and cash drawer and tender behaviour. Each property stores its value through the base
 * SetProperty. Read and Write share one fixed binary layout that begins with the named base
 * object's data. Values are matched purely by position, so the order inside these two methods, not
 * the order of the field declarations, defines the format.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class PaymentDevice : NamedSettingsObject
    {
        #region Fields

        /// <summary>
        /// Every string field uses the null-aware string read and write calls, so each may hold
        /// null on both sides of a round trip.
        /// </summary>
        [SerializeNull]
        private string _uriAddress;
        private bool _autoTenderEnabled;

        /// <summary>
        /// A non-nullable enum stored as a single byte, so its numeric values must fit in 0 to 255.
        /// </summary>
        private CardInputMethod _cardInputMethod;

        [SerializeNull]
        private string _chain;
        private byte? _comPort;

        private bool _forceOffline;
        /// <summary>
        /// Nullable enums such as this one and _processorType are stored as nullable bytes; null
        /// round-trips as null.
        /// </summary>
        private GetCustomerInformationType? _getCustomerInformationType;
        /// <summary>
        /// Unlike the other enums in this class, this one is stored as a 32-bit integer, so its
        /// values are not limited to a byte.
        /// </summary>
        private GiftCardProcessingMode _giftCardProcessingMode;

        [SerializeNull]
        private string _hostList;
        /// <summary>
        /// Three-state value: null, true and false are each preserved by the nullable boolean
        /// calls, as with _promptForTip.
        /// </summary>
        private bool? _isSwipeAheadEnabled;

        [SerializeNull]
        private string _location;

        [SerializeNull]
        private string _merchantId;
        private PaymentDeviceModel _model;
        private bool _openCashDrawer;
        /// <summary>
        /// Ports are nullable unsigned 16-bit values, so each holds 0 to 65535 or null;
        /// _secondaryPort follows the same rule.
        /// </summary>
        private ushort? _port;
        private PaymentDeviceProcessorType? _processorType;
        private bool? _promptForTip;

        private bool _promptForTotal;

        [SerializeNull]
        private string _secureDevice;

        [SerializeNull]
        private string _reportingId;
        private ushort? _secondaryPort;

        private bool _showLineItems;

        private bool _showTipAmount;

        [SerializeNull]
        private string _tcpIpAddress;

        [SerializeNull]
        private string _terminalId;
        private int? _timeout;

        /// <summary>
        /// Stored as a nullable 16-bit integer, so a value outside -32768 to 32767 cannot be
        /// assigned.
        /// </summary>
        [SerializeNull]
        private short? _maximumNumberOfOfflineTransactions;

        /// <summary>
        /// A nullable decimal read and written directly after the offline transaction count.
        /// </summary>
        [SerializeNull]
        private decimal? _maximumTransactionAmount;

        private bool _supportStoreAndForward;


        #endregion Fields

        #region Properties

        [DataMember]
        public string UriAddress
        {
            get { return _uriAddress; }

            set
            {
                SetProperty(ref _uriAddress, value, nameof(UriAddress));
            }
        }

        [DataMember]
        public bool AutoTenderEnabled
        {
            get { return _autoTenderEnabled; }

            set
            {
                SetProperty(ref _autoTenderEnabled, value, nameof(AutoTenderEnabled));
            }
        }

        [DataMember]
        public CardInputMethod CardInputMethod
        {
            get { return _cardInputMethod; }

            set
            {
                SetProperty(ref _cardInputMethod, value, nameof(CardInputMethod));
            }
        }

        [DataMember]
        public string Chain
        {
            get { return _chain; }

            set
            {
                SetProperty(ref _chain, value, nameof(Chain));
            }
        }

        [DataMember]
        public byte? ComPort
        {
            get { return _comPort; }

            set
            {
                SetProperty(ref _comPort, value, nameof(ComPort));
            }
        }

        [DataMember]
        public bool ForceOffline
        {
            get { return _forceOffline; }

            set
            {
                SetProperty(ref _forceOffline, value, nameof(ForceOffline));
            }
        }

        [DataMember]
        public GetCustomerInformationType? GetCustomerInformationType
        {
            get { return _getCustomerInformationType; }

            set
            {
                SetProperty(ref _getCustomerInformationType, value, nameof(GetCustomerInformationType));
            }
        }

        [DataMember]
        public GiftCardProcessingMode GiftCardProcessingMode
        {
            get { return _giftCardProcessingMode; }

            set
            {
                SetProperty(ref _giftCardProcessingMode, value, nameof(GiftCardProcessingMode));
            }
        }

        [DataMember]
        public string HostList
        {
            get { return _hostList; }

            set
            {
                SetProperty(ref _hostList, value, nameof(HostList));
            }
        }

        [DataMember]
        public bool? IsSwipeAheadEnabled
        {
            get { return _isSwipeAheadEnabled; }

            set
            {
                SetProperty(ref _isSwipeAheadEnabled, value, nameof(IsSwipeAheadEnabled));
            }
        }

        [DataMember]
        public string Location
        {
            get { return _location; }

            set
            {
                SetProperty(ref _location, value, nameof(Location));
            }
        }

        [DataMember]
        public decimal? MaximumTransactionAmount
        {
            get { return _maximumTransactionAmount; }

            set
            {
                SetProperty(ref _maximumTransactionAmount, value, nameof(MaximumTransactionAmount));
            }
        }

        [DataMember]
        public short? MaximumNumberOfOfflineTransactions
        {
            get { return _maximumNumberOfOfflineTransactions; }

            set
            {
                SetProperty(ref _maximumNumberOfOfflineTransactions, value, nameof(MaximumNumberOfOfflineTransactions));
            }
        }

        [DataMember]
        public string MerchantId
        {
            get { return _merchantId; }

            set
            {
                SetProperty(ref _merchantId, value, nameof(MerchantId));
            }
        }

        [DataMember]
        public PaymentDeviceModel Model
        {
            get { return _model; }

            set
            {
                SetProperty(ref _model, value, nameof(Model));
            }
        }

        [DataMember]
        public bool OpenCashDrawer
        {
            get { return _openCashDrawer; }

            set
            {
                SetProperty(ref _openCashDrawer, value, nameof(OpenCashDrawer));
            }
        }

        [DataMember]
        public ushort? Port
        {
            get { return _port; }

            set
            {
                SetProperty(ref _port, value, nameof(Port));
            }
        }

        [DataMember]
        public PaymentDeviceProcessorType? ProcessorType
        {
            get { return _processorType; }

            set
            {
                SetProperty(ref _processorType, value, nameof(ProcessorType));
            }
        }

        [DataMember]
        public bool? PromptForTip
        {
            get { return _promptForTip; }

            set
            {
                SetProperty(ref _promptForTip, value, nameof(PromptForTip));
            }
        }

        [DataMember]
        public bool PromptForTotal
        {
            get { return _promptForTotal; }

            set
            {
                SetProperty(ref _promptForTotal, value, nameof(PromptForTotal));
            }
        }

        [DataMember]
        public string SecureDevice
        {
            get { return _secureDevice; }

            set
            {
                SetProperty(ref _secureDevice, value, nameof(SecureDevice));
            }
        }

        [DataMember]
        public ushort? SecondaryPort
        {
            get { return _secondaryPort; }

            set
            {
                SetProperty(ref _secondaryPort, value, nameof(SecondaryPort));
            }
        }

        [DataMember]
        public string ReportingId
        {
            get { return _reportingId; }

            set
            {
                SetProperty(ref _reportingId, value, nameof(ReportingId));
            }
        }

        [DataMember]
        public bool ShowLineItems
        {
            get { return _showLineItems; }

            set
            {
                SetProperty(ref _showLineItems, value, nameof(ShowLineItems));
            }
        }

        [DataMember]
        public bool ShowTipAmount
        {
            get { return _showTipAmount; }

            set
            {
                SetProperty(ref _showTipAmount, value, nameof(ShowTipAmount));
            }
        }

        [DataMember]
        public bool SupportStoreAndForward
        {
            get { return _supportStoreAndForward; }

            set
            {
                SetProperty(ref _supportStoreAndForward, value, nameof(SupportStoreAndForward));
            }
        }

        [DataMember]
        public string TcpIpAddress
        {
            get { return _tcpIpAddress; }

            set
            {
                SetProperty(ref _tcpIpAddress, value, nameof(TcpIpAddress));
            }
        }

        [DataMember]
        public string TerminalId
        {
            get { return _terminalId; }

            set
            {
                SetProperty(ref _terminalId, value, nameof(TerminalId));
            }
        }

        [DataMember]
        public int? Timeout
        {
            get { return _timeout; }

            set
            {
                SetProperty(ref _timeout, value, nameof(Timeout));
            }
        }

        #endregion Properties

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The URI address comes first after the base data; each following step must match the
            // corresponding step of Write.
            _uriAddress = reader.ReadStringNull();

            _autoTenderEnabled = reader.ReadBoolean();

            // The byte is cast straight back to the enum with no range check, so an unknown byte
            // yields an enum value with no named member.
            _cardInputMethod = (CardInputMethod)reader.ReadByte();

            _chain = reader.ReadStringNull();
            _comPort = reader.ReadByteNull();

            _forceOffline = reader.ReadBoolean();
            {
                // A separate block lets each nullable enum reuse the local name value; a null byte
                // gives a null enum, otherwise the byte is cast back.
                byte? value = reader.ReadByteNull();
                _getCustomerInformationType = !value.HasValue ? null : (GetCustomerInformationType?)value.GetValueOrDefault();
            }

            // Read as a full Int32 to consume the four bytes Write stores for this enum.
            _giftCardProcessingMode = (GiftCardProcessingMode)reader.ReadInt32();

            _hostList = reader.ReadStringNull();
            _isSwipeAheadEnabled = reader.ReadBooleanNull();

            _location = reader.ReadStringNull();
            // The offline transaction count precedes the maximum amount here and in Write, which
            // differs from the order of the properties above.
            _maximumNumberOfOfflineTransactions = reader.ReadInt16Null();
            _maximumTransactionAmount = reader.ReadDecimalNull();
            _merchantId = reader.ReadStringNull();

            _model = (PaymentDeviceModel)reader.ReadByte();

            _openCashDrawer = reader.ReadBoolean();
            // Read with the nullable unsigned 16-bit call, matching WriteUInt16Null for both
            // ports.
            _port = reader.ReadUInt16Null();

            {
                byte? value = reader.ReadByteNull();
                _processorType = !value.HasValue ? null : (PaymentDeviceProcessorType?)value.GetValueOrDefault();
            }

            _promptForTip = reader.ReadBooleanNull();

            _promptForTotal = reader.ReadBoolean();

            // The secondary port comes before the secure device and reporting id, which is not
            // their declaration order; the stream order is what counts.
            _secondaryPort = reader.ReadUInt16Null();
            _secureDevice = reader.ReadStringNull();
            _reportingId = reader.ReadStringNull();

            _showLineItems = reader.ReadBoolean();

            _showTipAmount = reader.ReadBoolean();

            _supportStoreAndForward = reader.ReadBoolean();

            _tcpIpAddress = reader.ReadStringNull();
            _terminalId = reader.ReadStringNull();
            // The timeout is the final value; any new setting has to be added at the same position
            // in both Read and Write, or every later value shifts.
            _timeout = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            // Base data goes first so Read, which also calls the base first, finds the fields that
            // follow at the same offsets.
            base.Write(writer);

            writer.WriteStringNull(_uriAddress);

            writer.WriteBoolean(_autoTenderEnabled);

            // The enum is narrowed to one byte to match the single byte that Read casts back.
            writer.WriteByte((byte)_cardInputMethod);

            writer.WriteStringNull(_chain);
            writer.WriteByteNull(_comPort);

            writer.WriteBoolean(_forceOffline);
            {
                GetCustomerInformationType? value = _getCustomerInformationType;
                // Converts the nullable enum to a nullable byte: null stays null, and a value is
                // narrowed to one byte, so it must lie in 0 to 255 to read back unchanged.
                writer.WriteByteNull(!value.HasValue ? null : (byte?)value.GetValueOrDefault());
            }

            // Cast to int and written in four bytes, the only enum here not narrowed to a byte.
            writer.WriteInt32((int)_giftCardProcessingMode);

            writer.WriteStringNull(_hostList);
            writer.WriteBooleanNull(_isSwipeAheadEnabled);

            writer.WriteStringNull(_location);
            // Count then amount, the same order Read uses.
            writer.WriteInt16Null(_maximumNumberOfOfflineTransactions);
            writer.WriteDecimalNull(_maximumTransactionAmount);
            writer.WriteStringNull(_merchantId);

            writer.WriteByte((byte)_model);

            writer.WriteBoolean(_openCashDrawer);
            writer.WriteUInt16Null(_port);

            {
                PaymentDeviceProcessorType? value = _processorType;
                writer.WriteByteNull(!value.HasValue ? null : (byte?)value.GetValueOrDefault());
            }

            writer.WriteBooleanNull(_promptForTip);

            writer.WriteBoolean(_promptForTotal);

            // The secondary port precedes the secure device and reporting id, mirroring Read.
            writer.WriteUInt16Null(_secondaryPort);
            writer.WriteStringNull(_secureDevice);
            writer.WriteStringNull(_reportingId);

            writer.WriteBoolean(_showLineItems);

            writer.WriteBoolean(_showTipAmount);

            writer.WriteBoolean(_supportStoreAndForward);

            writer.WriteStringNull(_tcpIpAddress);
            writer.WriteStringNull(_terminalId);
            // Last value in the stream, matching the final read in Read.
            writer.WriteInt32Null(_timeout);
        }

        #endregion Methods
    }
}
