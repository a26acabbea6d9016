/*
 * Extends the base report with a pay period and a list of shift records. After the base fields it
 * writes the DateRange object, an Int32 count and then each shift.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RegisterEmployeeTimecardData : ReportData
    {
        public DateRange PayPeriod { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            PayPeriod = reader.ReadObject<DateRange>();


            var count = reader.ReadInt32();
            // Read replaces the list with a new one sized to the count, so any shifts held before
            // are dropped.
            Shifts = new List<RegisterEmployeeShiftData>(count);

            for (int i = 0; i < count; i++)
            {
                var shift = reader.ReadObject<RegisterEmployeeShiftData>();
                Shifts.Add(shift);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(PayPeriod);

            // Shifts must be non-null here, because its Count is read directly.
            writer.WriteInt32(Shifts.Count);
            foreach (var shift in Shifts)
            {
                writer.WriteObject(shift);
            }
        }

        public List<RegisterEmployeeShiftData> Shifts { get; set; } = new List<RegisterEmployeeShiftData>();
    }
}
