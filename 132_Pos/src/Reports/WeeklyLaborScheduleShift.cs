/*
 * One shift, made of a job name and a start and end time, written and read in that order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class WeeklyLaborScheduleShift : ISerialize
    {
        #region Properties

        public string JobName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        #endregion Properties

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            JobName = reader.ReadString();
            StartTime = reader.ReadDateTime();
            // Both times are stored exactly as read, and nothing here compares EndTime with
            // StartTime.
            EndTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(JobName);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);
        }

        #endregion Serialization
    }
}
