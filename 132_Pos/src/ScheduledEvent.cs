/*
 * Abstract base for scheduled events that holds a recurrence kind, an active flag, a weekday, a
 * month day and a scheduled time, and persists them in binary and XML form on top of
 * SettingsObjectBase. Two static maps relate XML element names to derived types and back. Each
 * Read override calls the base first, then reads fields in the same order its matching Write emits
 * them, so each pair must change together. The event type comes only from the derived class's
 * constructor and is not among the fields serialized here.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Syrator.Foundation;
using System.ComponentModel;
 
namespace Pos
{
    /// <remarks>
    ///     <para>This is a generated class. The XmlReadAttribute(s) and XmlWriteAttribute(s) defined by this class are: [EndOfDayEvent]</para>
    /// </remarks>
    [Serializable]
    [SerializeDerived(typeof (EndOfDayEvent))]
    [XmlSerializeDerived(typeof (EndOfDayEvent), "EndOfDayEvent")]
    public abstract class ScheduledEvent : SettingsObjectBase
    {
        #region Possible values

        /// <summary>
        /// Lookup from an XML element name to the derived type; it holds three names, two of which
        /// are not listed in the class attributes above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<String, Type> _xmlNameTypeMap = new Dictionary
            <String, Type>
            {
                {"DisablePriceChangeEvent", typeof (DisablePriceChangeEvent)},
                {"EndOfDayEvent", typeof (EndOfDayEvent)},
                {"PriceChangeEvent", typeof (PriceChangeEvent)},
            };

        /// <summary>
        /// Reverse lookup from type to XML name; only EndOfDayEvent has an entry, so other derived
        /// types get no name from this map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, String> _xmlTypeNameMap = new Dictionary
            <Type, String>
            {
                {typeof (EndOfDayEvent), "EndOfDayEvent"},
            };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<String, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, String> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Set once by the constructor and never touched by the Read/Write overrides, so it
        /// survives only through the derived class passing it in.
        /// </summary>
        private readonly ScheduledEventType _type;

        #endregion

        #region Properties

        public ScheduleRecurenceType RecurrenceType { get; set; }

        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        public DayOfWeek WeekDay { get; set; }

        public byte MonthDay { get; set; }

        [XmlSerializeTime]
        public DateTime ScheduledTime { get; set; }

        public string RecurrenceTypeWithDay
        {
            get
            {
                var sb = new StringBuilder(RecurrenceType.ToString());
                return sb.ToString();
            }
        }

        public ScheduledEventType Type => _type;


        #endregion

        protected ScheduledEvent(ScheduledEventType type)
        {
            _type = type;
        }

        #region Read / Write

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Binary layout is one byte for recurrence, a bool, a four-byte weekday, one byte for
            // month day, then the DateTime; Write must keep this exact order or later fields are
            // misread.
            RecurrenceType = (ScheduleRecurenceType) reader.ReadByte();

            Active = reader.ReadBoolean();
            WeekDay = (DayOfWeek) reader.ReadInt32();
            MonthDay = reader.ReadByte();
            ScheduledTime = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Recurrence is narrowed to one byte, so its enum values must fit in 0 to 255 to
            // round-trip.
            writer.WriteByte((Byte) RecurrenceType);

            writer.WriteBoolean(Active);
            writer.WriteInt32((Int32) WeekDay);
            writer.WriteByte(MonthDay);
            writer.WriteDateTime(ScheduledTime);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Current property values act as defaults, so a missing XML element leaves that field
            // unchanged; Active instead falls back to true, matching its XmlSerializeDefault.
            RecurrenceType = reader.ReadEnum("RecurrenceType", RecurrenceType);

            Active = reader.ReadBoolean("Active", true);
            WeekDay = reader.ReadEnum("WeekDay", WeekDay);

            MonthDay = reader.ReadByte("MonthDay", MonthDay);

            // Uses the time-specific reader, matching the XmlSerializeTime marking on the
            // property.
            ScheduledTime = reader.ReadTime("ScheduledTime", ScheduledTime);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("RecurrenceType", RecurrenceType);

            // The trailing true is the same default Read uses for Active.
            writer.WriteBoolean("Active", Active, true);
            writer.WriteEnum("WeekDay", WeekDay);

            writer.WriteByte("MonthDay", MonthDay);

            writer.WriteTime("ScheduledTime", ScheduledTime);
        }
        #endregion
    }
}
