/*
 * Defines a tender row recording amount, employee, location, order ids, tender name and time, plus
 * a list of such rows, both serialized through IReader/IWriter. A row writes its seven values in a
 * fixed order. The list writes a count and then each row via WriteObject, and Read consumes the
 * same sequence.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class TenderDetailDetail : ISerialize
    {
        public decimal Amount { get; set; }
        public string EmployeeName { get; set; }
        public string LocationName { get; set; }
        public long OrderId { get; set; }
        public string OrderIdFormatted { get; set; }
        public string TenderName { get; set; }
        public DateTime TenderTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read must mirror Write field for field; all strings here use plain ReadString, with
            // none marked SerializeNull.
            Amount = reader.ReadDecimal();
            EmployeeName = reader.ReadString();
            LocationName = reader.ReadString();
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            TenderName = reader.ReadString();
            TenderTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);
            writer.WriteString(EmployeeName);
            writer.WriteString(LocationName);
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteString(TenderName);
            writer.WriteDateTime(TenderTime);
        }
    }

    [XmlSerializeIgnore]
    public sealed class TenderDetailDetails : List<TenderDetailDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizes to the stored count; a negative value makes the Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var tenderDetailDetail = reader.ReadObject<TenderDetailDetail>();
                base.Add(tenderDetailDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count precedes the rows so Read knows how many to consume.
            writer.WriteInt32(Count);
            foreach (var tenderDetail in this)
            {
                writer.WriteObject(tenderDetail);
            }
        }
    }
}
