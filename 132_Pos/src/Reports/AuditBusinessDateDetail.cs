/*
 * One audit event, made of its time, the employee and terminal names, an Int32 sequence, an Int64
 * order id and a description. It passes through a reader or writer field by field in that fixed
 * order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    public class AuditBusinessDateDetail : ISerialize
    {
        #region Properties

        public DateTime EventTime { get; set; }

        public String EmployeeName { get; set; }

        public String TerminalName { get; set; }

        public Int32 Sequence { get; set; }

        public Int64 OrderId { get; set; }

        public String Description { get; set; }

        #endregion Properties

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            EventTime = reader.ReadDateTime();
            EmployeeName = reader.ReadString();
            TerminalName = reader.ReadString();
            Sequence = reader.ReadInt32();
            // OrderId is 64-bit, unlike Sequence, so both sides use the Int64 calls. A width
            // mismatch on one side would shift every field after it.
            OrderId = reader.ReadInt64();
            Description = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(EventTime);
            writer.WriteString(EmployeeName);
            writer.WriteString(TerminalName);
            writer.WriteInt32(Sequence);
            writer.WriteInt64(OrderId);
            writer.WriteString(Description);
        }

        #endregion Serialization
    }
}
