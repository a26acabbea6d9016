/*
 * Serializes one order deposit record and a list of them. Each OpenOrderDepositDetail writes the
 * order id as Int64 and as formatted text, then the deposit time, employee name, amount, tender
 * name and approver name. OpenOrderDepositDetails writes a count followed by each record.
 */
using System;
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class OpenOrderDepositDetail : ISerialize
    {
        public Int64 OrderId { get; set; } 
        /// <summary>
        /// The formatted id is stored next to the numeric one; nothing here derives one from the
        /// other.
        /// </summary>
        public string OrderIdFormatted { get; set; }
        public DateTime DepositTime { get; set; }
        public string EmployeeName { get; set; }
        public decimal Amount { get; set; }
        public string TenderName { get; set; }
        public string ApproverName { get; set; } 

        void ISerialize.Read(IReader reader)
        {
            this.OrderId = reader.ReadInt64();
            this.OrderIdFormatted = reader.ReadString();
            this.DepositTime = reader.ReadDateTime();
            this.EmployeeName = reader.ReadString();
            this.Amount = reader.ReadDecimal();
            this.TenderName = reader.ReadString();
            this.ApproverName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(this.OrderId);
            writer.WriteString(this.OrderIdFormatted);
            writer.WriteDateTime(this.DepositTime);
            writer.WriteString(this.EmployeeName);
            writer.WriteDecimal(this.Amount);
            writer.WriteString(this.TenderName);
            writer.WriteString(this.ApproverName);
        }
    }

    public sealed class OpenOrderDepositDetails : List<OpenOrderDepositDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizes the list from the stored count; a negative count throws from the Capacity
            // setter.
            Capacity = count;
            for (int index = 0; index < count; ++index)
            {
                OpenOrderDepositDetail detail = reader.ReadObject<OpenOrderDepositDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // An empty list writes only the count 0, and Read then adds nothing.
            writer.WriteInt32(Count);
            foreach (OpenOrderDepositDetail detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
