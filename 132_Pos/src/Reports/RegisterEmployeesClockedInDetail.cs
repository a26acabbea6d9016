/*
 * One clocked-in employee (name, start time, break flag, break duration) plus a sealed list of
 * them. Each employee writes its four fields in a fixed order, and the list writes its count and
 * then each employee. Read consumes the same sequence.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class RegisterEmployeesClockedInDetail : ISerialize
    {
        public string EmployeeName { get; set; }
        public DateTime StartTime { get; set; }
        public bool OnBreak { get; set; }
        public TimeSpan BreakTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            StartTime = reader.ReadDateTime();
            // OnBreak is a bool and BreakTime a TimeSpan, each with its own read call. These types
            // must match Write or the stream goes out of step.
            OnBreak = reader.ReadBoolean();
            BreakTime = reader.ReadTimeSpan();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteDateTime(StartTime);
            writer.WriteBoolean(OnBreak);
            writer.WriteTimeSpan(BreakTime);
        }
    }

    [XmlSerializeIgnore]
    public sealed class RegisterEmployeesClockedInDetails : List<RegisterEmployeesClockedInDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity takes the stored count before items are added, and a negative count throws.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<RegisterEmployeesClockedInDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
