/*
 * Defines scheduled report sets and the pieces they are built from, each readable and writable
 * both as binary (ISerialize) and as XML (IXmlSerialize). ScheduledReportSets is a dictionary of
 * ScheduledReportSet keyed by integer id; each set holds target location ids, mail recipients, a
 * list of report types and one ScheduledReportSchedule saying when it runs. Binary reads and
 * writes nest through ReadObject and WriteObject in a fixed field order with no names. The XML
 * forms read each named value with a fallback, usually the value already in the object, so a
 * missing element leaves the constructor's defaults in place.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Reporting;

#endregion

// ReSharper disable once CheckNamespace
namespace Pos.Groups
{
    /// <summary>
    /// Binary form is a count followed by each recipient; in XML each item is an element named
    /// MailRecipient.
    /// </summary>
    [Serializable]
    public class MailRecipients : List<MailRecipient>, ISerialize, IXmlSerialize
    {
        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int length = reader.ReadInt32();
            // Presizing assumes the list is empty; a Capacity below Count, or a negative count,
            // throws ArgumentOutOfRangeException.
            Capacity = length;
            for (int i = 0; i < length; i++)
            {
                MailRecipient item = reader.ReadObject<MailRecipient>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (MailRecipient mailAddress in this)
                writer.WriteObject(mailAddress);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("MailRecipient", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("MailRecipient", this);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class ScheduledReport : ISerialize, IXmlSerialize
    {
        #region Properties

        public ReportType Type { get; set; }

        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The report type is stored as one signed byte, so only enum values from -128 to 127
            // round-trip.
            Type = (ReportType) reader.ReadSByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteSByte((sbyte) Type);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The raw text is read first so that WeeklyTimecard is mapped to EmployeeTimecard
            // before ReadEnum sees it; any other value goes through ReadEnum with the current Type
            // as fallback. Write always emits the enum name, so reading then writing replaces
            // WeeklyTimecard with EmployeeTimecard's name.
            string type = reader.ReadString("Type", null);
            if (type == "WeeklyTimecard")
                Type = ReportType.EmployeeTimecard;
            else
                Type = reader.ReadEnum("Type", Type);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("Type", Type);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class ScheduledReports : List<ScheduledReport>, ISerialize, IXmlSerialize
    {
        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int length = reader.ReadInt32();
            Capacity = length;
            for (int i = 0; i < length; i++)
            {
                ScheduledReport item = reader.ReadObject<ScheduledReport>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ScheduledReport report in this)
                writer.WriteObject(report);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("ScheduledReport", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ScheduledReport", this);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class ScheduledReportSchedule : ISerialize, IXmlSerialize
    {
        #region Properties

        /// <summary>
        /// The defaults named in these attributes, EndOfDay and all seven days, are the same ones
        /// the XML Read and Write pass in code; change them together.
        /// </summary>
        [XmlSerializeDefault(nameof(ScheduledReportScheduleType) + "." + nameof(ScheduledReportScheduleType.EndOfDay))]
        public ScheduledReportScheduleType Type { get; set; }

        public Guid LocationId { get; set; }

        public TimeSpan Time { get; set; }

        [XmlSerializeDefault(nameof(Days) + "." + nameof(Days.Sunday) + " | " + nameof(Days) + "." + nameof(Days.Monday) + " | " + nameof(Days) + "." + nameof(Days.Tuesday) + " | " + nameof(Days) + "." + nameof(Days.Wednesday) + " | " + nameof(Days) + "." + nameof(Days.Thursday) + " | " + nameof(Days) + "." + nameof(Days.Friday) + " | " + nameof(Days) + "." + nameof(Days.Saturday))]
        public Days Days { get; set; }

        /// <summary>
        /// Each day property views one flag of Days: the getter tests the bit, and the setter
        /// returns early when nothing would change, otherwise it ORs the bit in or clears it with
        /// AND NOT. Example: Days = Monday | Friday, setting Sunday = true gives Sunday | Monday |
        /// Friday, then Monday = false leaves Sunday | Friday.
        /// </summary>
        public bool Sunday
        {
            get { return ((Days & Days.Sunday) == Days.Sunday); }
            set
            {
                if (Sunday == value) return;

                if (value) Days |= Days.Sunday;
                else Days &= ~Days.Sunday;
            }
        }

        public bool Monday
        {
            get { return ((Days & Days.Monday) == Days.Monday); }
            set
            {
                if (Monday == value) return;

                if (value) Days |= Days.Monday;
                else Days &= ~Days.Monday;
            }
        }



        public bool Tuesday
        {
            get { return ((Days & Days.Tuesday) == Days.Tuesday); }
            set
            {
                if (Tuesday == value) return;

                if (value) Days |= Days.Tuesday;
                else Days &= ~Days.Tuesday;
            }
        }

        public bool Wednesday
        {
            get { return ((Days & Days.Wednesday) == Days.Wednesday); }
            set
            {
                if (Wednesday == value) return;

                if (value) Days |= Days.Wednesday;
                else Days &= ~Days.Wednesday;
            }
        }

        public bool Thursday
        {
            get { return ((Days & Days.Thursday) == Days.Thursday); }
            set
            {
                if (Thursday == value) return;

                if (value) Days |= Days.Thursday;
                else Days &= ~Days.Thursday;
            }
        }

        public bool Friday
        {
            get { return ((Days & Days.Friday) == Days.Friday); }
            
            set
            {
                if (Friday == value) return;

                if (value) Days |= Days.Friday;
                else Days &= ~Days.Friday;
            }
        }

        public bool Saturday
        {
            get { return ((Days & Days.Saturday) == Days.Saturday); }
            set
            {
                if (Saturday == value) return;

                if (value) Days |= Days.Saturday;
                else Days &= ~Days.Saturday;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false only when dayOfWeek is a day whose flag is clear in Days, and true
        /// otherwise. Example: Days = Monday | Wednesday gives true for DayOfWeek.Wednesday and
        /// false for DayOfWeek.Tuesday. A DayOfWeek value outside Sunday to Saturday matches no
        /// check and returns true.
        /// </summary>
        public bool ValidWeekDay(DayOfWeek dayOfWeek)
        {
            if ((dayOfWeek == DayOfWeek.Sunday) && (!Sunday))
                return false;
            if ((dayOfWeek == DayOfWeek.Monday) && (!Monday))
                return false;
            if ((dayOfWeek == DayOfWeek.Tuesday) && (!Tuesday))
                return false;
            if ((dayOfWeek == DayOfWeek.Wednesday) && (!Wednesday))
                return false;
            if ((dayOfWeek == DayOfWeek.Thursday) && (!Thursday))
                return false;
            if ((dayOfWeek == DayOfWeek.Friday) && (!Friday))
                return false;
            if ((dayOfWeek == DayOfWeek.Saturday) && (!Saturday))
                return false;
            return true;
        }

        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Binary layout is a Type byte, LocationId, Time, then Days narrowed to one byte, so
            // only flag values below 256 round-trip; Write emits the same order.
            Type = (ScheduledReportScheduleType) reader.ReadByte();
            LocationId = reader.ReadGuid();
            Time = reader.ReadTimeSpan();
            Days = (Days) reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte) Type);
            writer.WriteGuid(LocationId);
            writer.WriteTimeSpan(Time);
            writer.WriteByte((byte)Days);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Type falls back to EndOfDay rather than its current value, while LocationId and Time
            // fall back to whatever the object already holds; a missing Days element yields all
            // seven days.
            Type = reader.ReadEnum("Type", ScheduledReportScheduleType.EndOfDay);
            LocationId = reader.ReadGuid("LocationId", LocationId);
            Time = reader.ReadTimeSpan("Time", Time);
            Days = reader.ReadEnum("Days", Days.Sunday | Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("Type", Type, ScheduledReportScheduleType.EndOfDay);
            writer.WriteGuid("LocationId", LocationId);
            writer.WriteTimeSpan("Time", Time);
            writer.WriteEnum("Days", Days, Days.Sunday | Days.Monday | Days.Tuesday | Days.Wednesday | Days.Thursday | Days.Friday | Days.Saturday);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class ScheduledReportSet : ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>
        /// Every nested object starts non-null, so the XML Read, which passes each current object
        /// as its fallback, has an instance to keep when an element is missing.
        /// </summary>
        public ScheduledReportSet()
        {
            LocationIds = new GuidList();
            Recipients = new MailRecipients();
            Reports = new ScheduledReports();
            Schedule = new ScheduledReportSchedule();
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        public GuidList LocationIds { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public MailRecipients Recipients { get; set; }

        public ScheduledReports Reports { get; set; }

        public ScheduledReportSchedule Schedule { get; set; }

        public int ReportStartDateOffset { get; set; }

        public int ReportEndDateOffset { get; set; }

        public bool ConsolidateLocations { get; set; }

        public bool SalesSummaryByLocationIsExcelFormat { get; set; }

        public bool EditedShiftsIsExcelFormat { get; set; }
        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        /// <summary>
        /// Twelve values in a fixed order: Id, LocationIds, Name, Active, Recipients, Reports,
        /// Schedule, the two date offsets and the three flags. Write emits the same sequence, and
        /// any change must be made on both sides.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            LocationIds = reader.ReadObject<GuidList>();
            Name = reader.ReadString();
            Active = reader.ReadBoolean();
            Recipients = reader.ReadObject<MailRecipients>();
            Reports = reader.ReadObject<ScheduledReports>();
            Schedule = reader.ReadObject<ScheduledReportSchedule>();
            ReportStartDateOffset = reader.ReadInt32();
            ReportEndDateOffset = reader.ReadInt32();
            ConsolidateLocations = reader.ReadBoolean();
            SalesSummaryByLocationIsExcelFormat = reader.ReadBoolean();
            EditedShiftsIsExcelFormat = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteObject(LocationIds);
            writer.WriteString(Name);
            writer.WriteBoolean(Active);
            writer.WriteObject(Recipients);
            writer.WriteObject(Reports);
            writer.WriteObject(Schedule);
            writer.WriteInt32(ReportStartDateOffset);
            writer.WriteInt32(ReportEndDateOffset);
            writer.WriteBoolean(ConsolidateLocations);
            writer.WriteBoolean(SalesSummaryByLocationIsExcelFormat);
            writer.WriteBoolean(EditedShiftsIsExcelFormat);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each element falls back to the current property value, so on a fresh set a missing
            // element keeps the empty collections, a false flag, a zero or a null Name.
            Id = reader.ReadInt32("Id", Id);
            LocationIds = reader.ReadObject("LocationIds", LocationIds);
            Name = reader.ReadString("Name", Name);
            Active = reader.ReadBoolean("Active", Active);
            Recipients = reader.ReadObject("Recipients", Recipients);
            Reports = reader.ReadObject("Reports", Reports);
            Schedule = reader.ReadObject("Schedule", Schedule);
            ReportStartDateOffset = reader.ReadInt32("ReportStartDateOffset", ReportStartDateOffset);
            ReportEndDateOffset = reader.ReadInt32("ReportEndDateOffset", ReportEndDateOffset);
            ConsolidateLocations = reader.ReadBoolean("ConsolidateLocations", ConsolidateLocations);
            SalesSummaryByLocationIsExcelFormat = reader.ReadBoolean("SalesSummaryByLocationIsExcelFormat", SalesSummaryByLocationIsExcelFormat);
            EditedShiftsIsExcelFormat = reader.ReadBoolean("EditedShiftsIsExcelFormat", EditedShiftsIsExcelFormat);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteObject("LocationIds", LocationIds);
            writer.WriteString("Name", Name);
            writer.WriteBoolean("Active", Active);
            writer.WriteObject("Recipients", Recipients);
            writer.WriteObject("Reports", Reports);
            writer.WriteObject("Schedule", Schedule);
            writer.WriteInt32("ReportStartDateOffset", ReportStartDateOffset);
            writer.WriteInt32("ReportEndDateOffset", ReportEndDateOffset);
            writer.WriteBoolean("ConsolidateLocations", ConsolidateLocations);
            writer.WriteBoolean("SalesSummaryByLocationIsExcelFormat", SalesSummaryByLocationIsExcelFormat);
            writer.WriteBoolean("EditedShiftsIsExcelFormat", EditedShiftsIsExcelFormat);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// XmlSerializeKey names Id as the key for the XML dictionary form, matching the XML Read,
    /// which takes each entry's key from the set's Id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class ScheduledReportSets : Dictionary<int, ScheduledReportSet>, ISerialize, IXmlSerialize
    {

        #region Constructors

        public ScheduledReportSets()
        {
        }
        /// <summary>
        /// Deserialization constructor handed straight to Dictionary, which implements
        /// ISerializable and needs this constructor in derived types for the runtime serialization
        /// path.
        /// </summary>
        public ScheduledReportSets(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Binary form is a count followed by key and value pairs. Entries are added to any
            // already present, and Add throws ArgumentException on a repeated key.
            int length = reader.ReadInt32();
            for (int i = 0; i < length; i++)
            {
                // The key is read from the stream separately from the set's own Id, so the binary
                // path does not require them to match; the XML path instead derives the key from
                // value.Id.
                int key = reader.ReadInt32();
                ScheduledReportSet value = reader.ReadObject<ScheduledReportSet>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Pairs are written in the dictionary's enumeration order.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, ScheduledReportSet> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);
                ScheduledReportSet value = pair.Value;
                writer.WriteObject(value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("ScheduledReportSet", value => value.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("ScheduledReportSet", this);
        }
        #endregion
        #endregion
    }
}
