/*
 * Holds one location and day-part row comparing members with non-members. It covers order counts,
 * guest counts, shares of orders and item sales, and averages per order and per person, and comes
 * with a list of such rows. The values are stored as given; nothing here computes a percent or
 * average. Both classes serialize positionally, so field order is the format.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class MemberSalesComparisonByDayPartDetail : ISerialize
    {
        /// <summary>
        /// The two strings lead the stream and use plain ReadString and WriteString, not the
        /// StringNull pair.
        /// </summary>
        public string LocationName { get; set; }
        public string DayPart { get; set; }

        public int MemberOrderCount { get; set; }
        public int NonMemberOrderCount { get; set; }

        /// <summary>
        /// Guest counts are decimals while order counts are Int32. Read must therefore call
        /// ReadDecimal here and ReadInt32 above; swapping either misreads every later field.
        /// </summary>
        public decimal MemberGuestCount { get; set; }
        public decimal NonMemberGuestCount { get; set; }

        public decimal MemberOrderPercent { get; set; }
        public decimal NonMemberOrderPercent { get; set; }

        public decimal MemberItemSales { get; set; }
        public decimal NonMemberItemSales { get; set; }

        public decimal MemberItemSalesPercent { get; set; }
        public decimal NonMemberItemSalesPercent { get; set; }

        public decimal MemberAverageOrder { get; set; }
        public decimal NonMemberAverageOrder { get; set; }

        public decimal MemberAveragePerson { get; set; }
        public decimal NonMemberAveragePerson { get; set; }

        /// <summary>
        /// Reads sixteen values, the two names followed by member and non-member pairs, exactly as
        /// Write emits them. A new field must go in at the same place in both methods.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            DayPart = reader.ReadString();
            MemberOrderCount = reader.ReadInt32();
            NonMemberOrderCount = reader.ReadInt32();
            MemberGuestCount = reader.ReadDecimal();
            NonMemberGuestCount = reader.ReadDecimal();
            MemberOrderPercent = reader.ReadDecimal();
            NonMemberOrderPercent = reader.ReadDecimal();
            MemberItemSales = reader.ReadDecimal();
            NonMemberItemSales = reader.ReadDecimal();
            MemberItemSalesPercent = reader.ReadDecimal();
            NonMemberItemSalesPercent = reader.ReadDecimal();
            MemberAverageOrder = reader.ReadDecimal();
            NonMemberAverageOrder = reader.ReadDecimal();
            MemberAveragePerson = reader.ReadDecimal();
            NonMemberAveragePerson = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteString(DayPart);
            writer.WriteInt32(MemberOrderCount);
            writer.WriteInt32(NonMemberOrderCount);
            writer.WriteDecimal(MemberGuestCount);
            writer.WriteDecimal(NonMemberGuestCount);
            writer.WriteDecimal(MemberOrderPercent);
            writer.WriteDecimal(NonMemberOrderPercent);
            writer.WriteDecimal(MemberItemSales);
            writer.WriteDecimal(NonMemberItemSales);
            writer.WriteDecimal(MemberItemSalesPercent);
            writer.WriteDecimal(NonMemberItemSalesPercent);
            writer.WriteDecimal(MemberAverageOrder);
            writer.WriteDecimal(NonMemberAverageOrder);
            writer.WriteDecimal(MemberAveragePerson);
            writer.WriteDecimal(NonMemberAveragePerson);
        }
    }

    /// <summary>
    /// List of rows written as an Int32 count and then each row. Read sets Capacity to that count
    /// before appending, so it expects an empty list and a count no smaller than zero.
    /// </summary>
    public sealed class MemberSalesComparisonByDayPartDetails : System.Collections.Generic.List<MemberSalesComparisonByDayPartDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var index = 0; index < count; index++)
            {
                var detail = reader.ReadObject<MemberSalesComparisonByDayPartDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
