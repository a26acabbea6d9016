/*
 * Carries the rows of a discount detail report through an IReader/IWriter stream.
 * DiscountDetailData writes its base report fields and then one DiscountDetailDetails list. The
 * list writes a row count followed by each DiscountDetailDetail, and each row writes its nine
 * fields in a fixed order. Reading walks the same path, so every Read must consume values in
 * exactly the order its matching Write produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;


    public class DiscountDetailData : ReportData
    {
        public DiscountDetailDetails Details { get; set; }

        public DiscountDetailData()
        {
            // Starts with an empty list so a freshly built report has a collection to fill and
            // write.
            this.Details = new DiscountDetailDetails();
        }

        public DiscountDetailData(DiscountDetailDetails details)
        {
            // Keeps the caller's list reference itself, so later changes to that list show up in
            // this report.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Must follow base.Read, because Write puts the base fields ahead of the details.
            this.Details = reader.ReadObject<DiscountDetailDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Details);
        }
    }

    public class DiscountDetailDetail : ISerialize
    {
        public long OrderId { get; set; }
        public string OrderIdFormatted { get; set; }
        public string DiscountName { get; set; }
        public int DiscountId { get; set; }
        public string EmployeeName { get; set; }
        public DateTime DiscountTime { get; set; }
        public decimal Amount { get; set; }
        public string ApproverName { get; set; }
        /// <summary>
        /// Only Name uses the null-aware string calls in Read and Write, so it can carry a null
        /// value through a round trip.
        /// </summary>
        [SerializeNull]
        public string Name { get; set; }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Reads fields in the same order Write emits them; changing the order on one side only
            // misaligns every later value.
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            DiscountName = reader.ReadString();
            DiscountId = reader.ReadInt32();
            EmployeeName = reader.ReadString();
            DiscountTime = reader.ReadDateTime();
            Amount = reader.ReadDecimal();
            ApproverName = reader.ReadString();
            Name = reader.ReadStringNull();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteString(DiscountName);
            writer.WriteInt32(DiscountId);
            writer.WriteString(EmployeeName);
            writer.WriteDateTime(DiscountTime);
            writer.WriteDecimal(Amount);
            writer.WriteString(ApproverName);
            writer.WriteStringNull(Name);
        }
        #endregion
    }

    public sealed class DiscountDetailDetails : List<DiscountDetailDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sizes the list to the stored count before adding, so the loop does not regrow it; a
            // negative count makes the Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var val = reader.ReadObject<DiscountDetailDetail>();
                Add(val);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many rows follow.
            writer.WriteInt32(Count);
            foreach (DiscountDetailDetail row in this)
            {
                writer.WriteObject(row);
            }
        }
        #endregion
    }

}
