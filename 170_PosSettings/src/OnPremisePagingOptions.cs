/*
 * Holds connection options for on-premise paging: serial settings (baud rate, COM port, handshake,
 * parity), network settings (IP address and port), a terminal id, an interface type and a paging
 * type. Every value except the paging type may be null. Read and Write share one fixed binary
 * layout after the owning base object's data. Nullable enums are narrowed to nullable bytes for
 * storage, while the paging type is written as a plain byte.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class OnPremisePagingOptions : OwnedSettingsObject
    {
        #region Fields

        /// <summary>
        /// Each nullable field here may be null and round-trips as null; only _type always has a
        /// value.
        /// </summary>
        private int? _baudRate;
        private byte? _comPort;
        private OnPremisePagingHandshake? _handshake;
        private OnPremisePagingInterfaceType? _interfaceType;
        [SerializeNull]
        private string _ipAddress;
        private int? _ipPort;
        private OnPremisePagingParity? _parity;
        private int? _terminalId;
        private OnPremisePagingType _type;

        #endregion Fields

        #region Properties

        [DataMember]
        public int? BaudRate
        {
            get { return _baudRate; }

            set
            {
                SetProperty(ref _baudRate, value, nameof(BaudRate));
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
        public OnPremisePagingHandshake? Handshake
        {
            get { return _handshake; }

            set
            {
                SetProperty(ref _handshake, value, nameof(Handshake));
            }
        }

        [DataMember]
        public OnPremisePagingInterfaceType? InterfaceType
        {
            get { return _interfaceType; }

            set
            {
                SetProperty(ref _interfaceType, value, nameof(InterfaceType));
            }
        }

        [DataMember]
        public string IPAddress
        {
            get { return _ipAddress; }

            set
            {
                SetProperty(ref _ipAddress, value, nameof(IPAddress));
            }
        }

        [DataMember]
        public int? IPPort
        {
            get { return _ipPort; }

            set
            {
                SetProperty(ref _ipPort, value, nameof(IPPort));
            }
        }

        [DataMember]
        public OnPremisePagingParity? Parity
        {
            get { return _parity; }

            set
            {
                SetProperty(ref _parity, value, nameof(Parity));
            }
        }

        [DataMember]
        public int? TerminalId
        {
            get { return _terminalId; }

            set
            {
                SetProperty(ref _terminalId, value, nameof(TerminalId));
            }
        }

        [DataMember]
        public OnPremisePagingType Type
        {
            get { return _type; }

            set
            {
                SetProperty(ref _type, value, nameof(Type));
            }
        }

        #endregion Properties

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _baudRate = reader.ReadInt32Null();
            _comPort = reader.ReadByteNull();

            {
                // Each enum is read inside its own block so the same local name can be reused; a
                // null byte yields a null enum, otherwise the byte is cast back to the enum.
                byte? value = reader.ReadByteNull();
                _handshake = !value.HasValue ? null : (OnPremisePagingHandshake?)value.GetValueOrDefault();
            }
            {
                byte? value = reader.ReadByteNull();
                _interfaceType = !value.HasValue ? null : (OnPremisePagingInterfaceType?)value.GetValueOrDefault();
            }

            // The address uses the null-aware string read, matching the null-aware write, so a
            // null address comes back as null.
            _ipAddress = reader.ReadStringNull();
            _ipPort = reader.ReadInt32Null();

            {
                byte? value = reader.ReadByteNull();
                _parity = !value.HasValue ? null : (OnPremisePagingParity?)value.GetValueOrDefault();
            }

            _terminalId = reader.ReadInt32Null();

            // The paging type is read as a plain byte with no null marker, and comes last,
            // matching Write.
            _type = (OnPremisePagingType)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32Null(_baudRate);
            writer.WriteByteNull(_comPort);

            {
                OnPremisePagingHandshake? value = _handshake;
                // Converts the nullable enum to a nullable byte: null stays null, and an enum
                // value is narrowed to one byte, so it must lie in 0 to 255 to read back
                // unchanged.
                writer.WriteByteNull(!value.HasValue ? null : (byte?)value.GetValueOrDefault());
            }
            {
                OnPremisePagingInterfaceType? value = _interfaceType;
                writer.WriteByteNull(!value.HasValue ? null : (byte?)value.GetValueOrDefault());
            }

            writer.WriteStringNull(_ipAddress);
            writer.WriteInt32Null(_ipPort);

            {
                OnPremisePagingParity? value = _parity;
                writer.WriteByteNull(!value.HasValue ? null : (byte?)value.GetValueOrDefault());
            }

            writer.WriteInt32Null(_terminalId);

            // The stream has no field tags and values are matched purely by position, so moving
            // any write here requires the same move in Read.
            writer.WriteByte((byte)_type);
        }

        #endregion Methods
    }
}
