/*
 * Defines five row types for a daily report: discounts, destinations, donations, promotions and
 * surcharges. Each row is an id, a name, a count and an amount, serialized in that order. There is
 * also a list of destination rows that writes its length and then each row. Every row reads its
 * fields back in exactly the order it writes them, because the stream holds only values in
 * sequence.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Row for one discount. Read and Write must stay in step, since changing the order or type of
    /// any field shifts every later value in the stream.
    /// </summary>
    public class DailyDiscountDetail : ISerialize
    {
        public int DiscountId { get; set; }
        /// <summary>
        /// Name alone goes through the StringNull read and write calls, unlike the plain string
        /// calls in other report rows. The attribute and both calls belong together.
        /// </summary>
        [SerializeNull]
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            DiscountId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DiscountId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    /// <summary>
    /// Same four-field layout as the discount row, with DestinationId first. This is the row type
    /// that DailyDestinationDetails holds.
    /// </summary>
    public class DailyDestinationDetail : ISerialize
    {
        public int DestinationId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            DestinationId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DestinationId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    public class DailyDonationDetail : ISerialize
    {
        public int CharityId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            CharityId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(CharityId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    public class DailyPromotionDetail : ISerialize
    {
        public int PromotionId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            PromotionId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(PromotionId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    public class DailySurchargeDetail : ISerialize
    {
        public int SurchargeId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            SurchargeId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SurchargeId);
            writer.WriteStringNull(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    /// <summary>
    /// List of destination rows that serializes as an Int32 count followed by each row. For
    /// example, two rows write 2, then row one, then row two.
    /// </summary>
    public sealed class DailyDestinationDetails : List<DailyDestinationDetail>, ISerialize
    {
        /// <summary>
        /// Expects an empty list: it appends rows after setting Capacity to the incoming count.
        /// List&lt;T&gt; throws ArgumentOutOfRangeException when Capacity is set below the items it
        /// already holds, which a negative count always is.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var index = 0; index < count; index++)
            {
                var detail = reader.ReadObject<DailyDestinationDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Count goes first so that Read knows how many rows to pull before whatever follows in
            // the stream.
            writer.WriteInt32(Count);
            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
