/*
 * A list of WeeklyLaborScheduleShift that writes an Int32 count and then each shift as an object,
 * in list order. Read appends that many shifts back.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public sealed class WeeklyLaborScheduleShifts : List<WeeklyLaborScheduleShift>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list. A negative count, or one below the number of shifts already held,
            // makes List throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                WeeklyLaborScheduleShift shift = reader.ReadObject<WeeklyLaborScheduleShift>();
                Add(shift);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (WeeklyLaborScheduleShift shift in this)
            {
                writer.WriteObject(shift);
            }
        }

        #endregion Serialization
    }
}
