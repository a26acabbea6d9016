/*
 * Holds one printed message's text and the rules that gate it: weekdays, a time-of-day window,
 * dates, subtotal bounds, and id lists of destinations, items, printers and sections, each paired
 * with an on/off flag. GetMessageLines, IsDayValid and IsTimeValid are the only logic here;
 * everything else is storage. Both the binary and the XML form write the base settings first, then
 * these fields. The binary form depends on the exact field order, while the XML form names each
 * field.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A message printed on receipts or chits, limited by dates, days, times, subtotal and where it prints.
    /// </summary>
    [Serializable]
    public class PrinterMessage : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        public HorizontalAlignmentType Alignment { get; set; }

        /// <summary>
        /// A set of weekday flags that IsDayValid tests against the bit 1 &lt;&lt; DayOfWeek; that
        /// method does not look at EnforceDays.
        /// </summary>
        public Days Days { get; set; }

        /// <summary>
        /// EndDate and StartDate are stored as full DateTime values, and no method in this class
        /// compares against them.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// IsTimeValid uses only the TimeOfDay of this value, so its date part is ignored.
        /// </summary>
        public DateTime EndTime { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceDateRanges { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceDays { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceSubTotal { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceTimeRanges { get; set; }

        [XmlSerializeDefault("0")]
        public int Frequency { get; set; }

        /// <summary>
        /// Each Limit flag sits beside the Valid…Ids list of the same subject; this class stores
        /// both but never consults them.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitDestinations { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitItems { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitPrinters { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitSections { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitTerminals { get; set; }

        /// <summary>
        /// MaximumSubTotal and MinimumSubTotal are decimals stored as given; nothing here checks
        /// that the minimum is below the maximum.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal MaximumSubTotal { get; set; }

        /// <summary>
        /// May hold several lines separated by CR or CRLF (see GetMessageLines); null and empty
        /// both yield no lines.
        /// </summary>
        public string Message { get; set; }

        public SurchargeMethod Method { get; set; }

        [XmlSerializeDefault("0")]
        public decimal MinimumSubTotal { get; set; }

        public PrinterMessagePosition Position { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintOnChits { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintOnReceipts { get; set; }

        [XmlSerializeDefault("0")]
        public int Priority { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// The constructor creates each list empty, but binary Read replaces it with the list
        /// object taken from the stream.
        /// </summary>
        public IdList ValidDestinationIds { get; set; }

        public IdList ValidItemIds { get; set; }

        public IdList ValidPrinterIds { get; set; }

        public IdList ValidSectionIds { get; set; }

        public ValidTerminalType ValidTerminalTypes { get; set; }

        /// <summary>
        /// The id lists are never null on a new message. Every other property keeps its C# default,
        /// so Active starts false and the DateTime properties start at DateTime.MinValue.
        /// </summary>
        public PrinterMessage()
        {
            ValidDestinationIds = new IdList();
            ValidItemIds = new IdList();
            ValidPrinterIds = new IdList();
            ValidSectionIds = new IdList();
        }

        /// <summary>
        /// The lines of Message, split at CR or CRLF; null when there is no message.
        /// </summary>
        public string[] GetMessageLines()
        {
            // Example: "Thanks\r\nCome again\rBye" becomes three lines. A lone LF is not treated
            // as a break, and a trailing CR yields an empty last line.
            return string.IsNullOrEmpty(Message) ? null : Message.Replace("\r\n", "\r").Split('\r');
        }

        /// <summary>
        /// Whether the message may print on the weekday of the given local time: its day flag (or
        /// AllDays) is set.
        /// </summary>
        public bool IsDayValid(DateTime localTime)
        {
            // DayOfWeek runs from Sunday 0 to Saturday 6, so Wednesday (3) gives the bit 8; the
            // cast reads Days as flags in that order.
            var day = (Days)(1 << (int)localTime.DayOfWeek);
            // If Days shares any bit with AllDays, the weekday bit is never consulted; if Days is
            // zero, no day passes.
            return (Days & Days.AllDays) != 0 || (Days & day) != 0;
        }

        /// <summary>
        /// Whether the time of day lies between StartTime and EndTime, both inclusive.
        /// </summary>
        public bool IsTimeValid(DateTime localTime)
        {
            // Both ends are inclusive and compared as TimeSpans. With 09:00–17:00, 17:00:00 passes
            // and 17:00:01 fails. A window that starts later than it ends, such as 22:00–02:00,
            // matches no time at all.
            return localTime.TimeOfDay >= StartTime.TimeOfDay && localTime.TimeOfDay <= EndTime.TimeOfDay;
        }

        /// <summary>
        /// Reads in exactly the order Write writes, after the base fields. A new property must take
        /// the same position in both methods, or every later field is read from the wrong bytes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean();
            // Enums travel as Int32, so any underlying value, including combined flags,
            // round-trips unchanged.
            Alignment = (HorizontalAlignmentType)reader.ReadInt32();
            Days = (Days)reader.ReadInt32();
            EndDate = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();
            EnforceDateRanges = reader.ReadBoolean();
            EnforceDays = reader.ReadBoolean();
            EnforceSubTotal = reader.ReadBoolean();
            EnforceTimeRanges = reader.ReadBoolean();
            Frequency = reader.ReadInt32();
            LimitDestinations = reader.ReadBoolean();
            LimitItems = reader.ReadBoolean();
            LimitPrinters = reader.ReadBoolean();
            LimitSections = reader.ReadBoolean();
            LimitTerminals = reader.ReadBoolean();
            MaximumSubTotal = reader.ReadDecimal();
            // ReadStringNull pairs with WriteStringNull so that a null Message stays distinct from
            // an empty one.
            Message = reader.ReadStringNull();
            Method = (SurchargeMethod)reader.ReadInt32();
            MinimumSubTotal = reader.ReadDecimal();
            Position = (PrinterMessagePosition)reader.ReadInt32();
            PrintOnChits = reader.ReadBoolean();
            PrintOnReceipts = reader.ReadBoolean();
            Priority = reader.ReadInt32();
            StartDate = reader.ReadDateTime();
            StartTime = reader.ReadDateTime();
            // ReadObject replaces the lists the constructor made, so the property becomes whatever
            // list the stream holds.
            ValidDestinationIds = reader.ReadObject<IdList>();
            ValidItemIds = reader.ReadObject<IdList>();
            ValidPrinterIds = reader.ReadObject<IdList>();
            ValidSectionIds = reader.ReadObject<IdList>();
            ValidTerminalTypes = (ValidTerminalType)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            // The base settings go first because Read consumes them first.
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteInt32((int)Alignment);
            writer.WriteInt32((int)Days);
            writer.WriteDateTime(EndDate);
            writer.WriteDateTime(EndTime);
            writer.WriteBoolean(EnforceDateRanges);
            writer.WriteBoolean(EnforceDays);
            writer.WriteBoolean(EnforceSubTotal);
            writer.WriteBoolean(EnforceTimeRanges);
            writer.WriteInt32(Frequency);
            writer.WriteBoolean(LimitDestinations);
            writer.WriteBoolean(LimitItems);
            writer.WriteBoolean(LimitPrinters);
            writer.WriteBoolean(LimitSections);
            writer.WriteBoolean(LimitTerminals);
            writer.WriteDecimal(MaximumSubTotal);
            writer.WriteStringNull(Message);
            writer.WriteInt32((int)Method);
            writer.WriteDecimal(MinimumSubTotal);
            writer.WriteInt32((int)Position);
            writer.WriteBoolean(PrintOnChits);
            writer.WriteBoolean(PrintOnReceipts);
            writer.WriteInt32(Priority);
            writer.WriteDateTime(StartDate);
            writer.WriteDateTime(StartTime);
            writer.WriteObject(ValidDestinationIds);
            writer.WriteObject(ValidItemIds);
            writer.WriteObject(ValidPrinterIds);
            writer.WriteObject(ValidSectionIds);
            writer.WriteInt32((int)ValidTerminalTypes);
        }

        /// <summary>
        /// Elements are matched by name, so the order here is free, but each name must equal the
        /// one Write uses for that property.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean("Active", Active);
            Alignment = reader.ReadEnum("Alignment", Alignment);
            Days = reader.ReadEnum("Days", Days);
            EndDate = reader.ReadDateTime("EndDate", EndDate);
            EndTime = reader.ReadDateTime("EndTime", EndTime);
            EnforceDateRanges = reader.ReadBoolean("EnforceDateRanges", EnforceDateRanges);
            EnforceDays = reader.ReadBoolean("EnforceDays", EnforceDays);
            EnforceSubTotal = reader.ReadBoolean("EnforceSubTotal", EnforceSubTotal);
            EnforceTimeRanges = reader.ReadBoolean("EnforceTimeRanges", EnforceTimeRanges);
            Frequency = reader.ReadInt32("Frequency", Frequency);
            LimitDestinations = reader.ReadBoolean("LimitDestinations", LimitDestinations);
            LimitItems = reader.ReadBoolean("LimitItems", LimitItems);
            LimitPrinters = reader.ReadBoolean("LimitPrinters", LimitPrinters);
            LimitSections = reader.ReadBoolean("LimitSections", LimitSections);
            LimitTerminals = reader.ReadBoolean("LimitTerminals", LimitTerminals);
            MaximumSubTotal = reader.ReadDecimal("MaximumSubTotal", MaximumSubTotal);
            Message = reader.ReadString("Message", Message);
            Method = reader.ReadEnum("Method", Method);
            MinimumSubTotal = reader.ReadDecimal("MinimumSubTotal", MinimumSubTotal);
            Position = reader.ReadEnum("Position", Position);
            PrintOnChits = reader.ReadBoolean("PrintOnChits", PrintOnChits);
            PrintOnReceipts = reader.ReadBoolean("PrintOnReceipts", PrintOnReceipts);
            Priority = reader.ReadInt32("Priority", Priority);
            StartDate = reader.ReadDateTime("StartDate", StartDate);
            StartTime = reader.ReadDateTime("StartTime", StartTime);
            // Each id list is an element holding one Id child per entry, under the same element
            // names that Write emits.
            ValidDestinationIds = reader.ReadInt32List<IdList>("ValidDestinationIds", "Id", ValidDestinationIds);
            ValidItemIds = reader.ReadInt32List<IdList>("ValidItemIds", "Id", ValidItemIds);
            ValidPrinterIds = reader.ReadInt32List<IdList>("ValidPrinterIds", "Id", ValidPrinterIds);
            ValidSectionIds = reader.ReadInt32List<IdList>("ValidSectionIds", "Id", ValidSectionIds);
            ValidTerminalTypes = reader.ReadEnum("ValidTerminalTypes", ValidTerminalTypes);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("Active", Active);
            writer.WriteEnum("Alignment", Alignment);
            writer.WriteEnum("Days", Days);
            writer.WriteDateTime("EndDate", EndDate);
            writer.WriteDateTime("EndTime", EndTime);
            writer.WriteBoolean("EnforceDateRanges", EnforceDateRanges);
            writer.WriteBoolean("EnforceDays", EnforceDays);
            writer.WriteBoolean("EnforceSubTotal", EnforceSubTotal);
            writer.WriteBoolean("EnforceTimeRanges", EnforceTimeRanges);
            writer.WriteInt32("Frequency", Frequency);
            writer.WriteBoolean("LimitDestinations", LimitDestinations);
            writer.WriteBoolean("LimitItems", LimitItems);
            writer.WriteBoolean("LimitPrinters", LimitPrinters);
            writer.WriteBoolean("LimitSections", LimitSections);
            writer.WriteBoolean("LimitTerminals", LimitTerminals);
            writer.WriteDecimal("MaximumSubTotal", MaximumSubTotal);
            writer.WriteString("Message", Message);
            writer.WriteEnum("Method", Method);
            writer.WriteDecimal("MinimumSubTotal", MinimumSubTotal);
            writer.WriteEnum("Position", Position);
            writer.WriteBoolean("PrintOnChits", PrintOnChits);
            writer.WriteBoolean("PrintOnReceipts", PrintOnReceipts);
            writer.WriteInt32("Priority", Priority);
            writer.WriteDateTime("StartDate", StartDate);
            writer.WriteDateTime("StartTime", StartTime);
            writer.WriteInt32List("ValidDestinationIds", "Id", ValidDestinationIds);
            writer.WriteInt32List("ValidItemIds", "Id", ValidItemIds);
            writer.WriteInt32List("ValidPrinterIds", "Id", ValidPrinterIds);
            writer.WriteInt32List("ValidSectionIds", "Id", ValidSectionIds);
            writer.WriteEnum("ValidTerminalTypes", ValidTerminalTypes);
        }
    }
}
