/*
 * A list of LaborScheduleDay that stores itself in binary as an Int32 count followed by each day,
 * and in XML as repeated items named LaborScheduleDay.
 */
namespace Pos
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    /// <summary>
    /// Days of scheduled labor.
    /// </summary>
    [System.Serializable]
    public class LaborScheduleDays : List<LaborScheduleDay>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LaborScheduleDays"/> class.
        /// </summary>
        public LaborScheduleDays()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LaborScheduleDays"/> class.
        /// </summary>
        public LaborScheduleDays(IEnumerable<LaborScheduleDay> laborScheduleDays) : base(laborScheduleDays)
        {
        }

        /// <summary>
        /// Reads the count written by Write, sets Capacity to it, then reads that many days and
        /// appends them after any items already in the list. A negative count, or one smaller than
        /// the current Count, makes the Capacity assignment throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int dayCount = reader.ReadInt32();
            Capacity = dayCount;

            for (int i = 0; i < dayCount; i++)
            {
                LaborScheduleDay day = reader.ReadObject<LaborScheduleDay>();
                Add(day);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (LaborScheduleDay day in this)
            {
                writer.WriteObject(day);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("LaborScheduleDay", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LaborScheduleDay", this);
        }
    }
}
