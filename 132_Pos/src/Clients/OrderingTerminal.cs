namespace Pos.Clients
{
    using System;
    using System.ComponentModel;
    using Syrator.Foundation;
    using Syrator.Hardware;

    /// <summary>
    /// Represents an ordering terminal.
    /// </summary>
    [Serializable]
    public abstract class OrderingTerminal : Terminal
    {
        #region LaneId Property

        private int _laneId;

        /// <summary>
        /// Gets or sets the lane id if applicable.
        /// </summary>
        public int LaneId
        {
            get { return _laneId; }

            set
            {
                // Only LaneId raises PropertyChanged; the other settings are auto-properties and
                // raise nothing when set.
                _laneId = value;
                OnPropertyChanged(nameof(LaneId));
            }
        }

        #endregion

        #region PropertyCenter

        /// <summary>
        /// Gets or sets a value indicating whether the manager should auto-open a order.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool AutoOpenNewOrder { get; set; }

        /// <summary>
        /// Gets or sets the bar code reader name.
        /// </summary>
        [SerializeNull]
        public string BarCodeReaderName { get; set; }

        /// <summary>
        /// Gets or sets the bar code reader port.
        /// </summary>
        [XmlSerializeDefault("0")]
        public byte BarCodeReaderPort { get; set; }

        /// <summary>
        /// Gets or sets the bar code reader type.
        /// </summary>
        [XmlSerializeDefault("BarCodeReaderType.None")]
        public BarCodeReaderType BarCodeReaderType { get; set; }

        /// <summary>
        /// Gets or sets the default screen id.
        /// </summary>
        public int DefaultScreenId { get; set; }

        /// <summary>
        /// Gets or sets the destination register id if applicable.
        /// </summary>
        public int DestinationId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the keyboard should be expanded.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool ExpandKeyboard { get; set; }

        /// <summary>
        /// Gets or sets the local printer id.
        /// </summary>
        public int LocalPrinterId { get; set; }

        /// <summary>
        /// Gets or sets the order entry method.
        /// </summary>
        public OrderEntryMethod OrderEntryMethod { get; set; }

        /// <summary>
        /// Gets or sets the mag stripe reader name.
        /// </summary>
        [SerializeNull]
        public string MagStripeReaderName { get; set; }

        /// <summary>
        /// Gets or sets the mag stripe reader port.
        /// </summary>
        [XmlSerializeDefault("0")]
        public byte MagStripeReaderPort { get; set; }

        /// <summary>
        /// Gets or sets the mag stripe reader type.
        /// </summary>
        [XmlSerializeDefault("MagStripeType.None")]
        public MagStripeType MagStripeReaderType { get; set; }

        /// <summary>
        /// Gets or sets payment device id.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int PaymentDeviceId { get; set; }

        /// <summary>
        /// Gets or sets the screen timeout in seconds.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int ScreenTimeoutSeconds { get; set; }

        /// <summary>
        /// Gets or sets the section id.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int SectionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the manager should show the mouse pointer.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool ShowMousePointer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the manager should use the bar code reader.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool UseBarCodeReader { get; set; }

        /// <summary>
        /// Gets or sets the menu id.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int MenuId { get; set; }

        /// <summary>
        /// Gets or sets the register integrations.
        /// </summary>
        public RegisterIntegrations Integrations { get; set; }

        #endregion PropertyCenter

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="name">Name of the value that has been updated.</param>
        protected void OnPropertyChanged(string name)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderingTerminal"/> class.
        /// </summary>
        /// <param name="type">Represents the type of terminal.</param>
        protected OrderingTerminal(TerminalType type) : base(type)
        {
            // A new terminal starts with an Integrations instance rather than null.
            Integrations = new RegisterIntegrations();
        }

        /// <summary>
        /// Gets the current screen id.
        /// </summary>
        /// <returns>The current screen id.</returns>
        public virtual int GetCurrentScreenId()
        {
            // By default the current screen is DefaultScreenId; derived terminals may override
            // this.
            return DefaultScreenId;
        }

        /// <summary>
        /// Reads a bit stream and populates the object's properties.
        /// </summary>
        /// <param name="reader">Reader to use to read the bit stream.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Fields are read in exactly the order Write(IWriter) emits them, after the base
            // fields; the stream has no names, so any field added, removed or reordered here must
            // change identically in Write, or every later value is misread.
            _laneId = reader.ReadInt32();
            AutoOpenNewOrder = reader.ReadBoolean();
            BarCodeReaderName = reader.ReadStringNull();
            BarCodeReaderPort = reader.ReadByte();
            BarCodeReaderType = (BarCodeReaderType)reader.ReadInt32();
            DefaultScreenId = reader.ReadInt32();
            DestinationId = reader.ReadInt32();
            ExpandKeyboard = reader.ReadBoolean();
            LocalPrinterId = reader.ReadInt32();
            // Read as a signed byte to match the sbyte written by Write(IWriter).
            OrderEntryMethod = (OrderEntryMethod)reader.ReadSByte();
            MagStripeReaderName = reader.ReadStringNull();
            MagStripeReaderPort = reader.ReadByte();
            MagStripeReaderType = (MagStripeType)reader.ReadInt32();
            PaymentDeviceId = reader.ReadInt32();
            ScreenTimeoutSeconds = reader.ReadInt32();
            SectionId = reader.ReadInt32();
            ShowMousePointer = reader.ReadBoolean();
            UseBarCodeReader = reader.ReadBoolean();
            MenuId = reader.ReadInt32();
            Integrations = reader.ReadObject<RegisterIntegrations>();
        }

        /// <summary>
        /// Writes the object's properties to a bit stream.
        /// </summary>
        /// <param name="writer">Writer to use to write the bit stream.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // This order is the binary layout and must stay in step with Read(IReader), field for
            // field and type for type.
            writer.WriteInt32(_laneId);
            writer.WriteBoolean(AutoOpenNewOrder);
            writer.WriteStringNull(BarCodeReaderName);
            writer.WriteByte(BarCodeReaderPort);
            writer.WriteInt32((int)BarCodeReaderType);
            writer.WriteInt32(DefaultScreenId);
            writer.WriteInt32(DestinationId);
            writer.WriteBoolean(ExpandKeyboard);
            writer.WriteInt32(LocalPrinterId);
            // OrderEntryMethod is stored as a single signed byte, so its values must stay within
            // -128 to 127 or they will not come back unchanged.
            writer.WriteSByte((sbyte)OrderEntryMethod);
            writer.WriteStringNull(MagStripeReaderName);
            writer.WriteByte(MagStripeReaderPort);
            writer.WriteInt32((int)MagStripeReaderType);
            writer.WriteInt32(PaymentDeviceId);
            writer.WriteInt32(ScreenTimeoutSeconds);
            writer.WriteInt32(SectionId);
            writer.WriteBoolean(ShowMousePointer);
            writer.WriteBoolean(UseBarCodeReader);
            writer.WriteInt32(MenuId);
            writer.WriteObject(Integrations);
        }

        /// <summary>
        /// Reads a block of XML and populates the object's properties.
        /// </summary>
        /// <param name="reader">Reader to use to read the XML.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Missing elements fall back to the current value for the ids, names and
            // OrderEntryMethod, but to fixed defaults for the flags, ports, types and the ids from
            // PaymentDeviceId on, so reading onto an existing object keeps some old settings and
            // resets others.
            _laneId = reader.ReadInt32("LaneId", _laneId);
            // A missing element means true, matching the XmlSerializeDefault on AutoOpenNewOrder.
            AutoOpenNewOrder = reader.ReadBoolean("AutoOpenNewOrder", true);
            BarCodeReaderName = reader.ReadString("BarCodeReaderName", BarCodeReaderName);
            BarCodeReaderPort = reader.ReadByte("BarCodeReaderPort", (byte)0);
            BarCodeReaderType = reader.ReadEnum<BarCodeReaderType>("BarCodeReaderType", default(BarCodeReaderType));
            DefaultScreenId = reader.ReadInt32("DefaultScreenId", DefaultScreenId);
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
            ExpandKeyboard = reader.ReadBoolean("ExpandKeyboard", false);
            LocalPrinterId = reader.ReadInt32("LocalPrinterId", LocalPrinterId);
            OrderEntryMethod = reader.ReadEnum<OrderEntryMethod>("OrderEntryMethod", OrderEntryMethod);
            MagStripeReaderName = reader.ReadString("MagStripeReaderName", MagStripeReaderName);
            MagStripeReaderPort = reader.ReadByte("MagStripeReaderPort", (byte)0);
            MagStripeReaderType = reader.ReadEnum<MagStripeType>("MagStripeReaderType", default(MagStripeType));
            PaymentDeviceId = reader.ReadInt32("PaymentDeviceId", 0);
            ScreenTimeoutSeconds = reader.ReadInt32("ScreenTimeoutSeconds", 0);

            // A timeout of -1 from XML loads as 0, so it is written back as the 0 default; binary
            // reads keep the value as stored.
            if (ScreenTimeoutSeconds == -1)
            {
                ScreenTimeoutSeconds = 0;
            }

            SectionId = reader.ReadInt32("SectionId", 0);
            ShowMousePointer = reader.ReadBoolean("ShowMousePointer", false);
            UseBarCodeReader = reader.ReadBoolean("UseBarCodeReader", false);
            MenuId = reader.ReadInt32("MenuId", 0);

            // Older card-reader keys are applied after MagStripeReader*, so when present they
            // override it; CardReader* below is applied last and wins over both.
            var readerName = reader.ReadString("ReaderName", (string)null);
            if (readerName != null)
            {
                MagStripeReaderName = readerName;
            }

            // A port of 0 counts as absent, so an older key can never set the port back to 0.
            var readerPort = reader.ReadByte("ReaderPort", (byte)0);
            if (readerPort != 0)
            {
                MagStripeReaderPort = readerPort;
            }

            // The default reader type counts as absent, so an older key cannot reset the type to
            // its default.
            var readerType = reader.ReadEnum<MagStripeType>("ReaderType", default(MagStripeType));
            if (readerType != default(MagStripeType))
            {
                MagStripeReaderType = readerType;
            }

            // When both ReaderName and CardReaderName are present, CardReaderName is the value
            // kept.
            readerName = reader.ReadString("CardReaderName", (string)null);
            if (readerName != null)
            {
                MagStripeReaderName = readerName;
            }

            readerPort = reader.ReadByte("CardReaderPort", (byte)0);
            if (readerPort != 0)
            {
                MagStripeReaderPort = readerPort;
            }

            readerType = reader.ReadEnum<MagStripeType>("CardReaderType", default(MagStripeType));
            if (readerType != default(MagStripeType))
            {
                MagStripeReaderType = readerType;
            }

            // The current Integrations instance is passed as the fallback for the list.
            Integrations = reader.ReadObjectList<RegisterIntegrations, RegisterIntegration>("Integrations", "Integration", Integrations, default(XmlReadListOptions));
        }

        /// <summary>
        /// Writes a block of XML from the object's properties.
        /// </summary>
        /// <param name="writer">Writer to use to write the XML.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // Element names must match those read in Read(IXmlReader).
            writer.WriteInt32("LaneId", _laneId);
            // The last argument matches the default Read(IXmlReader) uses for this element; keep
            // the two in step.
            writer.WriteBoolean("AutoOpenNewOrder", AutoOpenNewOrder, true);
            writer.WriteString("BarCodeReaderName", BarCodeReaderName);
            writer.WriteByte("BarCodeReaderPort", BarCodeReaderPort, (byte)0);
            writer.WriteEnum<BarCodeReaderType>("BarCodeReaderType", BarCodeReaderType, default(BarCodeReaderType));
            writer.WriteInt32("DefaultScreenId", DefaultScreenId);
            writer.WriteInt32("DestinationId", DestinationId);
            writer.WriteBoolean("ExpandKeyboard", ExpandKeyboard, false);
            writer.WriteInt32("LocalPrinterId", LocalPrinterId);
            writer.WriteEnum("OrderEntryMethod", OrderEntryMethod);
            writer.WriteString("MagStripeReaderName", MagStripeReaderName);
            writer.WriteByte("MagStripeReaderPort", MagStripeReaderPort, (byte)0);
            writer.WriteEnum<MagStripeType>("MagStripeReaderType", MagStripeReaderType, default(MagStripeType));
            writer.WriteInt32("PaymentDeviceId", PaymentDeviceId, 0);
            writer.WriteInt32("ScreenTimeoutSeconds", ScreenTimeoutSeconds, 0);
            writer.WriteInt32("SectionId", SectionId, 0);
            writer.WriteBoolean("ShowMousePointer", ShowMousePointer, false);
            writer.WriteBoolean("UseBarCodeReader", UseBarCodeReader, false);
            writer.WriteInt32("MenuId", MenuId, 0);
            writer.WriteObjectList<RegisterIntegration>("Integrations", "Integration", Integrations);
        }
    }
}
