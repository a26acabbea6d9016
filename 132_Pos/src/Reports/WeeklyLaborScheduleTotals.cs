/*
 * An int-keyed dictionary of WeeklyLaborScheduleTotal values, written as an Int32 count and then
 * each key and total object in enumeration order. Two totals write 2, key, object, key, object.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class WeeklyLaborScheduleTotals : Dictionary<int, WeeklyLaborScheduleTotal>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Reads the count first and then that many pairs. A duplicate key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                WeeklyLaborScheduleTotal value = reader.ReadObject<WeeklyLaborScheduleTotal>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, WeeklyLaborScheduleTotal> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                WeeklyLaborScheduleTotal value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
