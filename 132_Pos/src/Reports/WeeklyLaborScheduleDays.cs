/*
 * An int-keyed dictionary of WeeklyLaborScheduleDay entries, serialized as an Int32 count followed
 * by each key and day object in enumeration order. Seven entries would write 7 and then seven
 * pairs.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class WeeklyLaborScheduleDays : Dictionary<int, WeeklyLaborScheduleDay>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Reads the count once, then that many pairs. A duplicate key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                WeeklyLaborScheduleDay value = reader.ReadObject<WeeklyLaborScheduleDay>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, WeeklyLaborScheduleDay> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                WeeklyLaborScheduleDay value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
