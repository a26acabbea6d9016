/*
 * Carries a promotion detail report as a list of promotion records, each tying a promotion to an
 * order, an employee, a time and an amount. The report writes its base fields and then the list,
 * and the list writes its count and then each record. Each record's Read must take fields in the
 * order its Write gives them.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    public class PromotionDetailData : ReportData
    {
        public PromotionDetailDetails Details { get; set; }

        /// <summary>
        /// Starts with an empty list; the other constructor keeps the list it is given.
        /// </summary>
        public PromotionDetailData()
        {
            Details = new PromotionDetailDetails();
        }

        public PromotionDetailData(PromotionDetailDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<PromotionDetailDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class PromotionDetailDetail : ISerialize
    {
        /// <summary>
        /// OrderId is a 64-bit number read and written with the Int64 methods, while
        /// OrderIdFormatted travels separately as a string.
        /// </summary>
        public long OrderId { get; set; }

        public string OrderIdFormatted { get; set; }

        public string PromotionName { get; set; }

        public int PromotionId { get; set; }

        public string EmployeeName { get; set; }

        public System.DateTime PromotionTime { get; set; }

        public string PromotionCode { get; set; }

        public decimal Amount { get; set; }

        [SerializeNull]
        public string ApproverName { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        /// <summary>
        /// PromotionCode, ApproverName and Name go through the nullable-string methods and may be
        /// null; OrderIdFormatted, PromotionName and EmployeeName use the plain string methods.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            PromotionName = reader.ReadString();
            PromotionId = reader.ReadInt32();
            EmployeeName = reader.ReadString();
            PromotionTime = reader.ReadDateTime();
            PromotionCode = reader.ReadStringNull();
            Amount = reader.ReadDecimal();
            ApproverName = reader.ReadStringNull();
            Name = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteString(PromotionName);
            writer.WriteInt32(PromotionId);
            writer.WriteString(EmployeeName);
            writer.WriteDateTime(PromotionTime);
            writer.WriteStringNull(PromotionCode);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(ApproverName);
            writer.WriteStringNull(Name);
        }
    }

    public sealed class PromotionDetailDetails : List<PromotionDetailDetail>, ISerialize
    {
        /// <summary>
        /// Reads the count, presizes the list and reads that many records in stream order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<PromotionDetailDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (PromotionDetailDetail item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
