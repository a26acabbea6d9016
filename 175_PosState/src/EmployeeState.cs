using Syrator.Foundation;
using Pos.State.Labor;
using System.Collections.Generic;

namespace Pos.State
{
    /// <summary>
    /// The stateful object for employee information
    /// </summary>
    public class EmployeeState : ISerialize
    {
        #region Constructors

        /// <summary>
        /// Collections are created here so Read can append to TillNumbers and callers never see
        /// null lists.
        /// </summary>
        public EmployeeState()
        {
            Shifts = new Shifts();
            TillNumbers = new List<int>();
        }

        #endregion

        #region Public Properties

        /// <summary>The current job for this employee.</summary>
        [SerializeNull]
        public EmployeeJob CurrentJob { get; set; }

        /// <summary>Whether the employee is currently clocked in or not</summary>
        public bool IsClockedIn => Shifts.CurrentShift != null;

        /// <summary>Whether the employee is on break or not</summary>
        public bool IsOnBreak => Shifts.IsEmployeeOnBreak;

        /// <summary>Hold the clock in/out history for this employee for the given business day</summary>
        public Shifts Shifts { get; set; }

        /// <summary>The number of tills connected to this employee</summary>
        public int TillCount { get; set; }

        /// <summary>The till numbers connected to this employee</summary>
        public List<int> TillNumbers { get; set; }

        #endregion

        #region Serialization

        /// <summary>
        /// Read the state object from the socket interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Field order must match Write exactly: job (nullable), shifts, till count, then each
            // till number.
            CurrentJob = reader.ReadObjectNull<EmployeeJob>();
            Shifts = reader.ReadObject<Shifts>();
            TillCount = reader.ReadInt32();

            // TillCount is taken from the stream, and numbers are appended to whatever list
            // already exists, so reading twice into one instance doubles the list.
            for (int i = 0; i < TillCount; i++) TillNumbers.Add(reader.ReadInt32());
        }

        /// <summary>
        /// Write the state object to the socket interface.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(CurrentJob);
            writer.WriteObject(Shifts);
            // Writes the list's real count, not TillCount, so the stored count always matches the
            // numbers that follow.
            writer.WriteInt32(TillNumbers.Count);

            foreach (int n in TillNumbers)
                writer.WriteInt32(n);
        }

        #endregion
    }
}
