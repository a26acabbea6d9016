/*
 * Serializes one break as two DateTime values, writing EndTime before StartTime. Read takes them
 * in the same order, so changing the order on one side only would swap the two times.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RegisterEmployeeBreakData:ISerialize
    {
        public DateTime EndTime { get; set; }

        public DateTime StartTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            EndTime = reader.ReadDateTime();
            StartTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(EndTime);
            writer.WriteDateTime(StartTime);
        }
    }
}
