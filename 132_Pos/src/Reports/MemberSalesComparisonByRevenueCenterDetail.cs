/*
 * Carries member versus non-member sales per location, business date and revenue center. Each side
 * has its own list of Fraction quantities. A list of such rows and a report-data wrapper holding
 * that list complete the file. The wrapper writes the ReportData part first and then the list. The
 * list writes a count and each row. Each row writes its scalars, with each quantities list as a
 * count followed by its entries.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class MemberSalesComparisonByRevenueCenterDetail : ISerialize
    {
        public string Location { get; set; }
        public DateTime BusinessDate { get; set; }
        public string RevenueCenterName { get; set; }
        public Decimal MemberSales { get; set; }
        public Decimal MemberPercent { get; set; }
        public Decimal MemberAverageItemPrice { get; set; }
        /// <summary>
        /// No constructor creates MemberQuantities or NonMemberQuantities, so a caller must assign
        /// both before Write, which reads their Count. Read replaces both with new lists.
        /// </summary>
        public List<Fraction> MemberQuantities { get; set; }
        public Decimal NonMemberSales { get; set; }
        public Decimal NonMemberPercent { get; set; }
        public Decimal NonMemberAverageItemPrice { get; set; }
        public List<Fraction> NonMemberQuantities { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Location = reader.ReadString();
            BusinessDate = reader.ReadDateTime();
            RevenueCenterName = reader.ReadString();
            MemberSales = reader.ReadDecimal();
            MemberPercent = reader.ReadDecimal();
            MemberAverageItemPrice = reader.ReadDecimal();

            // Each quantities list is length-prefixed, and new List<Fraction>(length) throws
            // ArgumentOutOfRangeException on a negative length. With length 3, three Fraction
            // objects follow before NonMemberSales.
            var length = reader.ReadInt32();
            MemberQuantities = new List<Fraction>(length);
            for (var i = 0; i < length; ++i)
            {
                var fraction = reader.ReadObject<Fraction>();
                MemberQuantities.Add(fraction);
            }

            NonMemberSales = reader.ReadDecimal();
            NonMemberPercent = reader.ReadDecimal();
            NonMemberAverageItemPrice = reader.ReadDecimal();

            // The same length variable is reused for the second list, whose prefix sits right
            // after the three non-member decimals.
            length = reader.ReadInt32();
            NonMemberQuantities = new List<Fraction>(length);
            for (var i = 0; i < length; ++i)
            {
                var fraction = reader.ReadObject<Fraction>();
                NonMemberQuantities.Add(fraction);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Location);
            writer.WriteDateTime(BusinessDate);
            writer.WriteString(RevenueCenterName);

            writer.WriteDecimal(MemberSales);
            writer.WriteDecimal(MemberPercent);
            writer.WriteDecimal(MemberAverageItemPrice);
            // Count is written ahead of the entries to match the ReadInt32 that sizes the list in
            // Read.
            writer.WriteInt32(MemberQuantities.Count);
            foreach(var Fraction in MemberQuantities)
            {
                writer.WriteObject(Fraction);
            }

            writer.WriteDecimal(NonMemberSales);
            writer.WriteDecimal(NonMemberPercent);
            writer.WriteDecimal(NonMemberAverageItemPrice);
            writer.WriteInt32(NonMemberQuantities.Count);
            foreach(var Fraction in NonMemberQuantities)
            {
                writer.WriteObject(Fraction);
            }
        }
    }

    /// <summary>
    /// List of rows written as a count and then each row in list order. Read sets Capacity first,
    /// so it expects an empty list.
    /// </summary>
    public sealed class MemberSalesComparisonByRevenueCenterDetails : System.Collections.Generic.List<MemberSalesComparisonByRevenueCenterDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for(var index = 0; index < count; index++)
            {
                var detail = reader.ReadObject<MemberSalesComparisonByRevenueCenterDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach(var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }

    // create a class to hold the actual data
    public class MemberSalesComparisonByRevenueCenterData : ReportData
    {
        public MemberSalesComparisonByRevenueCenterDetails Details { get; set; }

        public MemberSalesComparisonByRevenueCenterData()
        {
            Details = new MemberSalesComparisonByRevenueCenterDetails();
        }

        public MemberSalesComparisonByRevenueCenterData(MemberSalesComparisonByRevenueCenterDetails details)
        {
            Details = details;
        }

        /// <summary>
        /// Base fields come first, then the details list, matching Write. A stream produced by one
        /// side is readable by the other only if both keep this order.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<MemberSalesComparisonByRevenueCenterDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
