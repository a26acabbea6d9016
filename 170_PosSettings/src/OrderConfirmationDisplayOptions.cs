using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region OrderConfirmationDisplayOptions Class

    /// <summary>
    /// Contains the options for an order confirmation display.
    /// </summary>
    [DataContract]
    public class OrderConfirmationDisplayOptions : NamedSettingsObject
    {
        private bool _autoClaim;
        private int? _baudRate;
        private int? _comPort;
        private int? _defaultTerminalId;

        private OrderConfirmationDisplayInterfaceType _interfaceType;
        [SerializeNull]
        private string _ipAddress;
        private int? _ipPort;
        private bool _limitRegisters;
        private OrderConfirmationDisplayModel _model;

        /// <inheritdoc />
        public OrderConfirmationDisplayOptions()
        {
            this.EligibleTerminalIds = new List<EligibleTerminal>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the order should be automatically claim after a set length of time.
        /// </summary>
        [DataMember]
        public bool AutoClaim
        {
            get => _autoClaim;
            set => SetProperty(ref _autoClaim, value);
        }

        /// <summary>
        /// Gets or sets the baud rate for the order confirmation display.
        /// </summary>
        [DataMember]
        public int? BaudRate
        {
            get => _baudRate;
            set => SetProperty(ref _baudRate, value);
        }

        /// <summary>
        /// Gets or sets the COM port for the order confirmation display.
        /// </summary>
        [DataMember]
        public int? ComPort
        {
            get => _comPort;
            set => SetProperty(ref _comPort, value);
        }

        /// <summary>
        /// Gets or sets the default terminal id for orders to show up on the display.
        /// </summary>
        [DataMember]
        public int? DefaultTerminalId
        {
            get => _defaultTerminalId;
            set => SetProperty(ref _defaultTerminalId, value);
        }

        /// <summary>
        /// Gets or sets the list of terminal ids that use this order confirmation display.
        /// </summary>
        [DataMember]
        public List<EligibleTerminal> EligibleTerminalIds { get; set; }

        /// <summary>
        /// Gets or sets the interface type for the order confirmation display.
        /// </summary>
        [DataMember]
        public OrderConfirmationDisplayInterfaceType InterfaceType
        {
            get => _interfaceType;
            set => SetProperty(ref _interfaceType, value);
        }

        /// <summary>
        /// Gets or sets the IP address for the order confirmation display.
        /// </summary>
        [DataMember]
        public string IpAddress
        {
            get => _ipAddress;
            set => SetProperty(ref _ipAddress, value);
        }

        /// <summary>
        /// Gets or sets the IP port for the order confirmation display.
        /// </summary>
        [DataMember]
        public int? IpPort
        {
            get => _ipPort;
            set => SetProperty(ref _ipPort, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to limit the number of registers in the display.
        /// </summary>
        [DataMember]
        public bool LimitRegisters
        {
            get => _limitRegisters;
            set => SetProperty(ref _limitRegisters, value);
        }

        /// <summary>
        /// Gets or sets the model for the order confirmation display.
        /// </summary>
        [DataMember]
        public OrderConfirmationDisplayModel Model
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Read must consume fields in exactly the order Write emits them, base fields first,
            // or every later value is read from the wrong bytes.
            base.Read(reader);
            // Fields are assigned directly rather than through the properties, so loading raises
            // no SetPropertyBehavior notifications.
            _autoClaim = reader.ReadBoolean();
            _baudRate = reader.ReadInt32Null();
            _comPort = reader.ReadInt32Null();
            _defaultTerminalId = reader.ReadInt32Null();

            // The list is prefixed by an Int32 count: two terminals are stored as the count 2
            // followed by two objects, and an empty list as 0 alone.
            var count = reader.ReadInt32();
            // Replaces the list made in the constructor, so entries added before Read are
            // discarded.
            this.EligibleTerminalIds = new List<EligibleTerminal>(count);
            for (var i = 0; i < count; ++i)
            {
                var eligibleTerminalIdsItem = reader.ReadObject<EligibleTerminal>();
                this.EligibleTerminalIds.Add(eligibleTerminalIdsItem);
            }

            // Enums are stored in one byte here; a value above 255 would not survive the byte cast
            // in Write.
            _interfaceType = (OrderConfirmationDisplayInterfaceType)reader.ReadByte();
            _ipAddress = reader.ReadStringNull();
            _ipPort = reader.ReadInt32Null();
            _limitRegisters = reader.ReadBoolean();
            _model = (OrderConfirmationDisplayModel)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Keep in step with Read: adding, removing or reordering a field changes the binary
            // layout for both sides.
            base.Write(writer);
            writer.WriteBoolean(_autoClaim);
            writer.WriteInt32Null(_baudRate);
            writer.WriteInt32Null(_comPort);
            writer.WriteInt32Null(_defaultTerminalId);
            // EligibleTerminalIds must not be null here, since Count is read unconditionally; the
            // constructor starts it as an empty list.
            writer.WriteInt32(this.EligibleTerminalIds.Count);
            foreach (var eligibleTerminalIdsItem in this.EligibleTerminalIds)
            {
                writer.WriteObject(eligibleTerminalIdsItem);
            }

            // The byte width must match the ReadByte in Read.
            writer.WriteByte((byte)_interfaceType);
            writer.WriteStringNull(_ipAddress);
            writer.WriteInt32Null(_ipPort);
            writer.WriteBoolean(_limitRegisters);
            writer.WriteByte((byte)_model);
        }
    }

    #endregion
}
