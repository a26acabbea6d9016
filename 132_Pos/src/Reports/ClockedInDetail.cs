/*
 * Defines one clocked-in row of five fields and a list type of such rows, each writing itself
 * through the IWriter and restoring itself from the IReader. A row's fields go out as a fixed
 * positional sequence. The list writes a 32-bit count and then passes each row to WriteObject or
 * ReadObject, so nested rows use the same order.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ClockedInDetail : ISerialize
    {
        /// <summary>
        /// A name associated with a employee - last, first.
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// Business date of when employee clocked in.
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// Time employee clocked in.
        /// </summary>
        public DateTime TimeIn { get; set; }

        /// <summary>
        /// The job of the employee.
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// Employee's clocked-in comments.
        /// </summary>
        public string Comments { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Fields are read back in exactly the order Write emits them; the stream carries no
            // names, so reordering either side alone misreads every later field.
            EmployeeName = reader.ReadString();
            BusinessDate = reader.ReadDateTime();
            TimeIn = reader.ReadDateTime();
            Job = reader.ReadString();
            Comments = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteDateTime(BusinessDate);
            writer.WriteDateTime(TimeIn);
            writer.WriteString(Job);
            writer.WriteString(Comments);
        }
    }

    public sealed class ClockedInDetails : List<ClockedInDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizing to the stored count avoids regrowth while adding; a negative count makes
            // the Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var clockedInDetail = reader.ReadObject<ClockedInDetail>();
                base.Add(clockedInDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var clockedInDetail in this)
            {
                writer.WriteObject(clockedInDetail);
            }
        }
    }
}
