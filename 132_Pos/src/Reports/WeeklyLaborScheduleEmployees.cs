/*
 * An int-keyed dictionary of WeeklyLaborScheduleEmployee entries. It is written as an Int32 count
 * and then each key with its employee as an object, and Read rebuilds it by adding the pairs in
 * stream order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class WeeklyLaborScheduleEmployees : Dictionary<int, WeeklyLaborScheduleEmployee>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // index is the stored count. A count of 0 leaves the dictionary as it was, and a
            // repeated key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                WeeklyLaborScheduleEmployee value = reader.ReadObject<WeeklyLaborScheduleEmployee>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, WeeklyLaborScheduleEmployee> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                WeeklyLaborScheduleEmployee value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
