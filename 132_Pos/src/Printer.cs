/*
 * Holds one printer's settings and copies them to and from two forms: a compact binary stream
 * through IReader/IWriter and named XML values through IXmlReader/IXmlWriter. Each Read/Write pair
 * calls the base class first and then handles the same fields in the same order. A stream written
 * by one Write is therefore read back field by field by the matching Read. The default values
 * passed in the XML calls match the XmlSerializeDefault attributes on the properties.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class Printer : SettingsObjectBase
    {
        /// <summary>
        /// Has no default attribute; the XML Read passes its current value as the second argument
        /// instead of a constant.
        /// </summary>
        public int BackupPrinterId { get; set; }

        /// <summary>
        /// Nullable, so the binary and XML forms both carry an explicit null rather than a default
        /// enum value.
        /// </summary>
        [XmlSerializeDefault("null")]
        public ChitType? ChitType { get; set; }

        [XmlSerializeDefault("null")]
        public DiscountChitPlacement? DiscountChitPlacement { get; set; }

        [XmlSerializeDefault("null")]
        public int? ItemLabelId { get; set; }

        [XmlSerializeDefault("KeyIngredientSummaryPlacement.None")]
        public KeyIngredientSummaryPlacement KeyIngredientSummaryPlacement { get; set; }

        [XmlSerializeDefault("null")]
        public int? SummaryLabelId { get; set; }

        /// <summary>
        /// The XML element is named Kitchen, not IsKitchen, and the XML Read and Write use that
        /// same literal; a change here needs the same change there.
        /// </summary>
        [XmlSerializeDefault("false"), XmlSerializeName("Kitchen")]
        public bool IsKitchen { get; set; }

        [XmlSerializeDefault("PrinterImageNumber.None")]
        public PrinterImageNumber StoredImageNumber { get; set; }

        public int TerminalId { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintAllItems { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintOnlyCustomizedItems { get; set; }

        [XmlSerializeDefault("null")]
        public int? PrintOnlyCustomizedItemsExceptionItemGroupId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ConsolidateLikeItems { get; set; }

        /// <summary>
        /// Model and InterfaceType have no default attribute, and their XML writes pass no default
        /// value, unlike Parity and Handshake.
        /// </summary>
        public PrinterModel Model { get; set; }
        public InterfaceType InterfaceType { get; set; }
        /// <summary>
        /// A byte, so the range is 0 to 255; the default 42 appears again in the XML Read and
        /// Write, so all three must change together.
        /// </summary>
        [XmlSerializeDefault("42")]
        public byte Width { get; set; }
        [XmlSerializeDefault("0")]
        public byte ComPort { get; set; }
        /// <summary>
        /// The default 9600 appears again in the XML Read and Write.
        /// </summary>
        [XmlSerializeDefault("9600")]
        public int BaudRate { get; set; }
        [XmlSerializeDefault("PrinterParity.Even")]
        public PrinterParity Parity { get; set; }
        [XmlSerializeDefault("PrinterHandshake.None")]
        public PrinterHandshake Handshake { get; set; }
        /// <summary>
        /// These three strings may be null; the binary form uses the null-aware string calls so
        /// that null survives a round trip.
        /// </summary>
        [SerializeNull]
        public string TcpIpAddress { get; set; }
        [SerializeNull]
        public string PrinterPath { get; set; }
        [SerializeNull]
        public string WindowsName { get; set; }

        /// <summary>
        /// The binary stream holds no field names, so fields are read in exactly the order Write
        /// writes them, after the base class's fields. Adding, removing or reordering a field in
        /// only one of the two methods shifts every later field.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BackupPrinterId = reader.ReadInt32();
            // The byte is read as nullable; when it is null the property stays null, and otherwise
            // the byte is cast to the enum.
            byte? chitType = reader.ReadByteNull();
            ChitType = chitType == null ? (ChitType?)null : (ChitType)chitType.GetValueOrDefault();
            byte? discountChitPlacement = reader.ReadByteNull();
            DiscountChitPlacement = discountChitPlacement == null ? (DiscountChitPlacement?)null : (DiscountChitPlacement)discountChitPlacement.GetValueOrDefault();
            ItemLabelId = reader.ReadInt32Null();
            // Casting a byte to an enum does not check that the value is defined, so an unknown
            // byte gives an unnamed enum value rather than an error.
            KeyIngredientSummaryPlacement = (KeyIngredientSummaryPlacement)reader.ReadByte();
            SummaryLabelId = reader.ReadInt32Null();
            IsKitchen = reader.ReadBoolean();
            StoredImageNumber = (PrinterImageNumber)reader.ReadByte();
            TerminalId = reader.ReadInt32();
            PrintAllItems = reader.ReadBoolean();
            PrintOnlyCustomizedItems = reader.ReadBoolean();
            PrintOnlyCustomizedItemsExceptionItemGroupId = reader.ReadInt32Null();
            ConsolidateLikeItems = reader.ReadBoolean();
            Model = (PrinterModel)reader.ReadByte();
            InterfaceType = (InterfaceType)reader.ReadByte();
            Width = reader.ReadByte();
            ComPort = reader.ReadByte();
            BaudRate = reader.ReadInt32();
            Parity = (PrinterParity)reader.ReadByte();
            Handshake = (PrinterHandshake)reader.ReadByte();
            TcpIpAddress = reader.ReadStringNull();
            PrinterPath = reader.ReadStringNull();
            WindowsName = reader.ReadStringNull();
        }

        /// <summary>
        /// Each enum is written as a single byte, so its values must lie in 0 to 255; in an
        /// unchecked context a (byte) cast keeps only the low 8 bits, so 300 would be written as
        /// 44.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(BackupPrinterId);
            // A null value becomes a null byte; any other value is written as its numeric value.
            writer.WriteByteNull(ChitType == null ? (byte?)null : (byte)ChitType);
            writer.WriteByteNull(DiscountChitPlacement == null ? (byte?)null : (byte)DiscountChitPlacement);
            writer.WriteInt32Null(ItemLabelId);
            writer.WriteByte((byte)KeyIngredientSummaryPlacement);
            writer.WriteInt32Null(SummaryLabelId);
            writer.WriteBoolean(IsKitchen);
            writer.WriteByte((byte)StoredImageNumber);
            writer.WriteInt32(TerminalId);
            writer.WriteBoolean(PrintAllItems);
            writer.WriteBoolean(PrintOnlyCustomizedItems);
            writer.WriteInt32Null(PrintOnlyCustomizedItemsExceptionItemGroupId);
            writer.WriteBoolean(ConsolidateLikeItems);
            writer.WriteByte((byte)Model);
            writer.WriteByte((byte)InterfaceType);
            writer.WriteByte(Width);
            writer.WriteByte(ComPort);
            writer.WriteInt32(BaudRate);
            writer.WriteByte((byte)Parity);
            writer.WriteByte((byte)Handshake);
            writer.WriteStringNull(TcpIpAddress);
            writer.WriteStringNull(PrinterPath);
            writer.WriteStringNull(WindowsName);
        }

        /// <summary>
        /// Each value is looked up by name with a second argument that matches the attribute
        /// default. BackupPrinterId, TerminalId, Model, InterfaceType and the three strings pass
        /// the property's current value there instead.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BackupPrinterId = reader.ReadInt32("BackupPrinterId", BackupPrinterId);
            ChitType = reader.ReadEnumNull<ChitType>("ChitType");
            DiscountChitPlacement = reader.ReadEnumNull<DiscountChitPlacement>("DiscountChitPlacement");
            ItemLabelId = reader.ReadInt32Null("ItemLabelId");
            KeyIngredientSummaryPlacement = reader.ReadEnum("KeyIngredientSummaryPlacement", KeyIngredientSummaryPlacement.None);
            SummaryLabelId = reader.ReadInt32Null("SummaryLabelId");
            // Reads the Kitchen element, matching the XmlSerializeName on IsKitchen.
            IsKitchen = reader.ReadBoolean("Kitchen");
            StoredImageNumber = reader.ReadEnum("StoredImageNumber", PrinterImageNumber.None);
            TerminalId = reader.ReadInt32("TerminalId", TerminalId);
            PrintAllItems = reader.ReadBoolean("PrintAllItems");
            PrintOnlyCustomizedItems = reader.ReadBoolean("PrintOnlyCustomizedItems");
            PrintOnlyCustomizedItemsExceptionItemGroupId = reader.ReadInt32Null("PrintOnlyCustomizedItemsExceptionItemGroupId");
            ConsolidateLikeItems = reader.ReadBoolean("ConsolidateLikeItems");
            Model = reader.ReadEnum("Model", Model);
            InterfaceType = reader.ReadEnum("InterfaceType", InterfaceType);
            // Width, ComPort, BaudRate, Parity and Handshake pass the same constants that their
            // attributes and the XML Write use.
            Width = reader.ReadByte("Width", 42);
            ComPort = reader.ReadByte("ComPort", 0);
            BaudRate = reader.ReadInt32("BaudRate", 9600);
            Parity = reader.ReadEnum("Parity", PrinterParity.Even);
            Handshake = reader.ReadEnum("Handshake", PrinterHandshake.None);
            TcpIpAddress = reader.ReadString("TcpIpAddress", TcpIpAddress);
            PrinterPath = reader.ReadString("PrinterPath", PrinterPath);
            WindowsName = reader.ReadString("WindowsName", WindowsName);
        }

        /// <summary>
        /// Writes the same names in the same order as the XML Read; wherever a third argument is
        /// given, it is the same default that the Read uses.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("BackupPrinterId", BackupPrinterId);
            writer.WriteEnumNull("ChitType", ChitType);
            writer.WriteEnumNull("DiscountChitPlacement", DiscountChitPlacement);
            writer.WriteInt32Null("ItemLabelId", ItemLabelId);
            writer.WriteEnum("KeyIngredientSummaryPlacement", KeyIngredientSummaryPlacement, KeyIngredientSummaryPlacement.None);
            writer.WriteInt32Null("SummaryLabelId", SummaryLabelId);
            writer.WriteBoolean("Kitchen", IsKitchen);
            writer.WriteEnum("StoredImageNumber", StoredImageNumber, PrinterImageNumber.None);
            writer.WriteInt32("TerminalId", TerminalId);
            writer.WriteBoolean("PrintAllItems", PrintAllItems);
            writer.WriteBoolean("PrintOnlyCustomizedItems", PrintOnlyCustomizedItems);
            writer.WriteInt32Null("PrintOnlyCustomizedItemsExceptionItemGroupId", PrintOnlyCustomizedItemsExceptionItemGroupId);
            writer.WriteBoolean("ConsolidateLikeItems", ConsolidateLikeItems);
            // Model and InterfaceType are written without a default argument.
            writer.WriteEnum("Model", Model);
            writer.WriteEnum("InterfaceType", InterfaceType);
            writer.WriteByte("Width", Width, 42);
            writer.WriteByte("ComPort", ComPort, 0);
            writer.WriteInt32("BaudRate", BaudRate, 9600);
            writer.WriteEnum("Parity", Parity, PrinterParity.Even);
            writer.WriteEnum("Handshake", Handshake, PrinterHandshake.None);
            writer.WriteString("TcpIpAddress", TcpIpAddress);
            writer.WriteString("PrinterPath", PrinterPath);
            writer.WriteString("WindowsName", WindowsName);
        }
    }
}
