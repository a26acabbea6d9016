/*
 * Defines the parts of a trading day and a keyed collection of them. Each part stores only its
 * start time. The collection works out where each part ends and which part covers a given time of
 * day. A part ends one millisecond before the next later, non-deleted part starts, or at
 * 23:59:59.999 when none follows, so end times are derived rather than stored. GetDayPartForTime
 * builds a filtered set with GetSortedDayParts and asks GetEndTime for each part's end; parts and
 * collection round-trip through both the binary and the XML formats.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using System.Runtime.Serialization;
    using Syrator.Foundation;
    using Syrator;

    /// <summary>
    /// Only StartTime is persisted by this class; EndTime is excluded from both formats and is
    /// never set here, so an end time comes from DayParts.GetEndTime instead.
    /// </summary>
    [Serializable]
    public class DayPart : SettingsObjectBase
    {
        [XmlSerializeTime]
        public DateTime StartTime { get; set; }
        [SerializeIgnore]
        [XmlSerializeIgnore]
        public DateTime EndTime { get; set; }

        protected override void Read(IReader reader)
        {
            // Base fields come first, so the order here must match Write(IWriter) exactly or the
            // stream falls out of step.
            base.Read(reader);

            StartTime = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDateTime(StartTime);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // When the StartTime element is missing, the value already on the object is kept.
            StartTime = reader.ReadTime("StartTime", StartTime);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteTime("StartTime", StartTime);
        }
    }

    [SerializeIgnore]
    [XmlSerializeIgnore]
    public sealed class SortedDayParts : Dictionary<DateTime, DayPart> { }
    [SerializeIgnore]
    [XmlSerializeIgnore]
    public sealed class DayPartList : List<DayPart> { }

    /// <summary>
    /// IComparer implementation to sort DayPart instances based on the StartTime
    /// </summary>
    [SerializeIgnore]
    [XmlSerializeIgnore]
    public class StartTimeComparer : IComparer<DayPart>
    {
        /// <summary>
        /// Compares the start time of the 2 dayparts and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="part1"></param>
        /// <param name="part2"></param>
        /// <returns>Returns -1 if value1 is less than value2; 0 if they are equal; otherwise, 1.</returns>
        public int Compare(DayPart part1, DayPart part2)
        {
            // Stays 0 when both start times are equal, so the result is -1, 0 or 1 by StartTime
            // alone; neither argument may be null because both are dereferenced.
            int result = 0;

            if (part1.StartTime < part2.StartTime)
            {
                result = -1;
            }
            else if (part1.StartTime > part2.StartTime)
            {
                result = 1;
            }

            return result;
        }
    }

    /// <summary>
    /// Binary keys are written separately from each part, while XML keys are taken from the part's
    /// Id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class DayParts : Dictionary<int, DayPart>, ISerialize, IXmlSerialize
    {
        public DayParts()
            : base()
        {
        }

        public DayParts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public SortedDayParts GetSortedDayParts()
        {
            SortedDayParts sortedDayParts = new SortedDayParts();

            // Deleted parts and parts with Id 0 are skipped; when two parts share a StartTime, the
            // first one enumerated is kept and later ones are dropped instead of throwing on a
            // duplicate key.
            foreach (DayPart part in this.Values.Where(i => !i.IsDeleted && i.Id != 0))
            {
                if (!sortedDayParts.ContainsKey(part.StartTime))
                    sortedDayParts.Add(part.StartTime, part);
            }

            return sortedDayParts;
        }

        public DateTime GetEndTime(int dayPartId)
        {
            DayPart dayPart = this.GetById(dayPartId);

            // An unknown id yields DateTime.MinValue rather than an exception.
            if (dayPart == null)
                return DateTime.MinValue;

            return GetEndTime(dayPart);
        }

        /// <summary>
        /// Finds the earliest non-deleted part whose full StartTime is later than this one's. With
        /// starts at 06:00, 11:00 and 16:00, the ends are 10:59:59.999, 15:59:59.999 and, for the
        /// last, 0001-01-01 23:59:59.999.
        /// </summary>
        public DateTime GetEndTime(DayPart dayPart)
        {
            // Get the next daypart
            DayPart nextDayPart = this.Values.Where(d => d.StartTime > dayPart.StartTime && !d.IsDeleted).OrderBy(d => d.StartTime).FirstOrDefault();

            // If it exists, then the end time is 1 millisecond before it
            if (nextDayPart != null)
                return nextDayPart.StartTime.AddMilliseconds(-1);

            // If the daypart doesn't exist, then the end time is the final millisecond of the day
            else
                return new DateTime(1, 1, 2, 0, 0, 0).AddMilliseconds(-1);
        }

        /// <summary>
        /// Returns the id of the first part whose start-to-end range, compared by time of day only,
        /// contains dtTime, or 0 when none does. With the parts above, 12:30 is past 10:59:59.999
        /// for the 06:00 part but matches the 11:00 part; 05:00 matches nothing and gives 0.
        /// </summary>
        public int GetDayPartForTime(DateTime dtTime)
        {
            SortedDayParts dayParts;
            TimeSpan tsDayPartEnd;

            dayParts = GetSortedDayParts();
            foreach (DayPart dayPart in dayParts.Values)
            {
                if (!dayPart.IsDeleted)
                {
                    DateTime dtEnd = GetEndTime(dayPart.Id);
                    if (dtTime.TimeOfDay >= dayPart.StartTime.TimeOfDay)
                    {
                        tsDayPartEnd = dtEnd.TimeOfDay;
                        if (dtTime.TimeOfDay <= tsDayPartEnd)
                            return dayPart.Id;
                    }
                }
            }

            return 0;
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The format is a count followed by key and object pairs; Add throws if a key repeats.
            int count = reader.ReadInt32();

            for (int i = 0; i < count; ++i)
            {
                int key = reader.ReadInt32();
                DayPart value = reader.ReadObject<DayPart>();

                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<int, DayPart> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);

                DayPart value = pair.Value;
                writer.WriteObject(value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each part's Id becomes its dictionary key.
            reader.ReadObjectDictionaryItems("DayPart", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("DayPart", this);
        }

        #endregion
    }
}
