/*
 * A refund record (employee, order amount, order id as a number and as text, refund time) plus a
 * sealed list of such records. Each record writes its five fields in a fixed order. The list
 * writes a count followed by every record, and Read mirrors both sequences.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class RefundDetail : ISerialize
    {
        public string EmployeeName { get; set; }
        public decimal OrderAmount { get; set; }
        public long OrderId { get; set; }
        public string OrderIdFormatted { get; set; }
        public DateTime RefundTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Fields are read in Write's order: string, decimal, Int64, string, DateTime.
            EmployeeName = reader.ReadString();
            OrderAmount = reader.ReadDecimal();
            // OrderId is an Int64 on both sides. Reading it with a different width would misalign
            // every field after it.
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            RefundTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteDecimal(OrderAmount);
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteDateTime(RefundTime);
        }
    }

    public sealed class RefundDetails : List<RefundDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set to the stored count before the loop, and a negative count makes the
            // setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<RefundDetail>();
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
