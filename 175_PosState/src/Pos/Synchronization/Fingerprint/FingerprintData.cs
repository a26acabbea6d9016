/*
 * Holds one employee's fingerprint bytes with an optional consent date and a modification time,
 * and serializes them through ISerialize. Write and Read walk the fields in one fixed order, data,
 * employee id, consent date, modified time, so any field change has to be made in both methods at
 * the same position.
 */
using System;
using Syrator.Foundation;

namespace Pos.Synchronization.Fingerprint
{
    public class FingerprintData : ISerialize
    {
        #region Properties

        public DateTime? ConsentDate { get; set; }

        public byte[] Data { get; set; }

        public int EmployeeId { get; set; }

        public DateTime ModifiedTime { get; set; }

        #endregion

        #region ctor

        public FingerprintData()
        {
        }

        /// <summary>
        /// Leaves ConsentDate null.
        /// </summary>
        public FingerprintData(int employeeId, byte[] data, DateTime modifiedTime)
        {
            this.EmployeeId = employeeId;
            this.Data = data;
            this.ModifiedTime = modifiedTime;
        }

        public FingerprintData(int employeeId, byte[] data, DateTime? consentDate, DateTime modifiedTime)
        {
            this.EmployeeId = employeeId;
            this.Data = data;
            this.ConsentDate = consentDate;
            this.ModifiedTime = modifiedTime;
        }

        #endregion

        #region ISerialize IMPLEMENTATION

        void ISerialize.Read(IReader reader)
        {
            // Data and ConsentDate use the Null variants, so a missing payload or consent date
            // round-trips as null rather than failing.
            this.Data = reader.ReadByteArrayNull();
            this.EmployeeId = reader.ReadInt32();
            this.ConsentDate = reader.ReadDateTimeNull();
            this.ModifiedTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByteArrayNull(this.Data);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteDateTimeNull(this.ConsentDate);
            writer.WriteDateTime(this.ModifiedTime);
        }

        #endregion
    }
}
