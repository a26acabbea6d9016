/*
 * Holds one employee's shift on a register, with its hours, clock-in state and breaks, and copies
 * it to and from the binary reader and writer. The break list goes first, as a count followed by
 * each break. The scalar fields follow in alphabetical order, and Read must mirror Write exactly.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class RegisterEmployeeShiftData : ISerialize
    {
        #region Properties
        public int EmployeeId { get; set; }
        public DateTime EndTime { get; set; }
        public int ExtendedHours { get; set; }
        public bool IsClockedIn { get; set; }
        public int JobId { get; set; }
        public int OvertimeHours { get; set; }
        public int RegularHours { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Starts as an empty list, so Write on a fresh instance emits a count of 0 and no breaks.
        /// </summary>
        public List<RegisterEmployeeBreakData> Breaks { get; set; } = new List<RegisterEmployeeBreakData>();

        #endregion

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {
            var breakCount = reader.ReadInt32();
            // Replaces any existing breaks; the count sizes the new list before the loop reads
            // exactly that many objects.
            Breaks = new List<RegisterEmployeeBreakData>(breakCount);
            for (var j = 0; j < breakCount; j++)
            {
                var breakItem = reader.ReadObject<RegisterEmployeeBreakData>();
                Breaks.Add(breakItem);
            }
            EmployeeId = reader.ReadInt32();
            EndTime = reader.ReadDateTime();
            ExtendedHours = reader.ReadInt32();
            IsClockedIn = reader.ReadBoolean();
            JobId = reader.ReadInt32();
            OvertimeHours = reader.ReadInt32();
            RegularHours = reader.ReadInt32();
            StartTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count prefix is what tells Read how many break objects follow.
            writer.WriteInt32(Breaks.Count);
            foreach (var breakItem in Breaks)
            {
                writer.WriteObject(breakItem);
            }
            writer.WriteInt32(EmployeeId);
            writer.WriteDateTime(EndTime);
            writer.WriteInt32(ExtendedHours);
            writer.WriteBoolean(IsClockedIn);
            writer.WriteInt32(JobId);
            writer.WriteInt32(OvertimeHours);
            writer.WriteInt32(RegularHours);
            writer.WriteDateTime(StartTime);
        }
        #endregion
    }
}
