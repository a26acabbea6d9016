/*
 * Holds one cash drawer's settings and converts them to and from two formats: a positional binary
 * stream through Read(IReader) and Write(IWriter), and named XML elements through Read(IXmlReader)
 * and Write(IXmlWriter). Each override calls SettingsObjectBase first and then handles this
 * class's fields, so base data comes before drawer data. The binary pair carries no names, so both
 * methods must keep the same field order and types. The XML pair pairs fields by name and gives
 * each read a fallback value.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class CashDrawer : SettingsObjectBase
    {
        /// <summary>
        /// Each XmlSerializeDefault value here matches the fallback that Read(IXmlReader) passes
        /// for the same property, for example "3" for AttemptsAllowed, so change the two together.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal DefaultBank { get; set; }
        [XmlSerializeDefault("OpenStatusPhase.Low")]
        public OpenStatusPhase OpenStatusPhase { get; set; }
        [XmlSerializeDefault("0")]
        public byte PortNumber { get; set; }
        [XmlSerializeDefault("false")]
        public bool Public { get; set; }
        [XmlSerializeDefault("false")]
        public bool PerformReconciliation { get; set; }
        [XmlSerializeDefault("3")]
        public byte AttemptsAllowed { get; set; }
        [XmlSerializeDefault("false")]
        public bool IsCompulsory { get; set; }
        [XmlSerializeDefault("false")]
        public bool CashLimitWarningEnabled { get; set; }
        [XmlSerializeDefault("0")]
        public double CashInDrawerLimit { get; set; }
        [XmlSerializeDefault("0")]
        public int TransactionFrequency { get; set; }
        public bool HasNewTill { get; set; }
        /// <summary>
        /// Type, DrawerNumber, TerminalId and LogicalName carry no XmlSerializeDefault, and their
        /// XML reads use the value the object already holds as the fallback instead of a constant.
        /// </summary>
        public DrawerType Type { get; set; }
        [XmlSerializeDefault("0")]
        public int PrinterId { get; set; }
        public byte DrawerNumber { get; set; }
        public int TerminalId { get; set; }
        /// <summary>
        /// LogicalName is the only field that uses the ReadStringNull and WriteStringNull pair in
        /// the binary format, in line with its SerializeNull attribute.
        /// </summary>
        [SerializeNull]
        public string LogicalName { get; set; }

        protected override void Read(IReader reader)
        {
            // Base fields are read first because Write emits them first. The drawer fields then
            // follow in exactly the order Write uses, because the stream has no field names and
            // one misplaced read shifts every later value.
            base.Read(reader);
            DefaultBank = reader.ReadDecimal();
            // Enums travel as one byte and are cast back with no range check, so any byte value
            // becomes an OpenStatusPhase, defined or not.
            OpenStatusPhase = (OpenStatusPhase)reader.ReadByte();
            PortNumber = reader.ReadByte();
            Public = reader.ReadBoolean();
            PerformReconciliation = reader.ReadBoolean();
            AttemptsAllowed = reader.ReadByte();
            IsCompulsory = reader.ReadBoolean();
            CashLimitWarningEnabled = reader.ReadBoolean();
            CashInDrawerLimit = reader.ReadDouble();
            TransactionFrequency = reader.ReadInt32();
            Type = (DrawerType)reader.ReadByte();
            PrinterId = reader.ReadInt32();
            DrawerNumber = reader.ReadByte();
            TerminalId = reader.ReadInt32();
            LogicalName = reader.ReadStringNull();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal(DefaultBank);
            // The cast to byte keeps only the low eight bits, so an enum value above 255 would not
            // survive a round trip.
            writer.WriteByte((byte)OpenStatusPhase);
            writer.WriteByte(PortNumber);
            writer.WriteBoolean(Public);
            writer.WriteBoolean(PerformReconciliation);
            writer.WriteByte(AttemptsAllowed);
            writer.WriteBoolean(IsCompulsory);
            writer.WriteBoolean(CashLimitWarningEnabled);
            writer.WriteDouble(CashInDrawerLimit);
            writer.WriteInt32(TransactionFrequency);
            writer.WriteByte((byte)Type);
            writer.WriteInt32(PrinterId);
            writer.WriteByte(DrawerNumber);
            writer.WriteInt32(TerminalId);
            writer.WriteStringNull(LogicalName);
        }
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The second argument is the fallback for this field, and most fields use a constant:
            // for example, AttemptsAllowed gets 3.
            DefaultBank = reader.ReadDecimal("DefaultBank", 0);
            OpenStatusPhase = reader.ReadEnum("OpenStatusPhase", OpenStatusPhase.Low);
            PortNumber = reader.ReadByte("PortNumber", 0);
            Public = reader.ReadBoolean("Public", false);
            PerformReconciliation = reader.ReadBoolean("PerformReconciliation", false);
            AttemptsAllowed = reader.ReadByte("AttemptsAllowed", 3);
            IsCompulsory = reader.ReadBoolean("IsCompulsory", false);
            CashLimitWarningEnabled = reader.ReadBoolean("CashLimitWarningEnabled", false);
            CashInDrawerLimit = reader.ReadDouble("CashInDrawerLimit", 0);
            TransactionFrequency = reader.ReadInt32("TransactionFrequency", 0);
            // The fallback here is the current Type, so the value set before the call is what the
            // reader is handed if it finds no Type element.
            Type = reader.ReadEnum("Type", this.Type);
            PrinterId = reader.ReadInt32("PrinterId", 0);
            DrawerNumber = reader.ReadByte("DrawerNumber", this.DrawerNumber);
            TerminalId = reader.ReadInt32("TerminalId", this.TerminalId);
            LogicalName = reader.ReadString("LogicalName", this.LogicalName);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Element names here must stay identical to the names Read(IXmlReader) asks for,
            // because the two sides pair fields only by name.
            writer.WriteDecimal("DefaultBank", DefaultBank, 0);
            writer.WriteEnum("OpenStatusPhase", OpenStatusPhase, OpenStatusPhase.Low);
            writer.WriteByte("PortNumber", PortNumber, 0);
            writer.WriteBoolean("Public", Public, false);
            writer.WriteBoolean("PerformReconciliation", PerformReconciliation, false);
            writer.WriteByte("AttemptsAllowed", AttemptsAllowed, 3);
            writer.WriteBoolean("IsCompulsory", IsCompulsory, false);
            writer.WriteBoolean("CashLimitWarningEnabled", CashLimitWarningEnabled);
            writer.WriteDouble("CashInDrawerLimit", CashInDrawerLimit);
            writer.WriteInt32("TransactionFrequency", TransactionFrequency);
            writer.WriteEnum("Type", Type);
            writer.WriteInt32("PrinterId", PrinterId, 0);
            writer.WriteByte("DrawerNumber", DrawerNumber);
            writer.WriteInt32("TerminalId", TerminalId);
            writer.WriteString("LogicalName", LogicalName);
        }
    }
}
