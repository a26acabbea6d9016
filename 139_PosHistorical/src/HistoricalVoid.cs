/*
 * Records a void's reason id, approver, employee and time, and serializes these four fields in a
 * fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalVoid : ISerialize
    {
        public int VoidReasonId { get; set; }
        public int ApproverEmployeeId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime VoidTime { get; set; }


        /// <summary>
        /// Reads the same four fields in the order Write emits them. The stream has no field tags,
        /// so the two methods must change together.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.VoidReasonId = reader.ReadInt32();
            this.ApproverEmployeeId = reader.ReadInt32();
            this.EmployeeId = reader.ReadInt32();
            this.VoidTime = reader.ReadDateTime();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.VoidReasonId);
            writer.WriteInt32(this.ApproverEmployeeId);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteDateTime(this.VoidTime);
        }
    }
}
