/*
 * Describes per-location rows of a sales summary for serialization. Each detail row bundles guest
 * and order counts, three int-to-decimal maps for discounts, promotions and tenders, the
 * location's identity, and sales and till sub-objects. Each map is written as an Int32 pair count
 * followed by key/value pairs, placed among the other fields in the fixed order Write uses and
 * Read mirrors.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public sealed class SalesSummaryByLocationCountData : ISerialize
    {
        /// <summary>
        /// GuestCount is a decimal and OrderCount is an int, and both are written in that order.
        /// </summary>
        public decimal GuestCount { get; set; }

        public int OrderCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            GuestCount = reader.ReadDecimal();
            OrderCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(GuestCount);
            writer.WriteInt32(OrderCount);
        }
    }

    public class SalesSummaryByLocationDetail : ISerialize
    {
        public SalesSummaryByLocationCountData CountData { get; set; }

        public Dictionary<int, decimal> DiscountData { get; set; }

        public Guid LocationId { get; set; }
        public string LocationName { get; set; }

        public int LocationNumber { get; set; }

        public Dictionary<int, decimal> PromotionData { get; set; }

        public SalesSummaryByLocationSalesData SalesData { get; set; }

        public Dictionary<int, decimal> TenderData { get; set; }

        public SalesSummaryByLocationTillData TillData { get; set; }

        /// <summary>
        /// Every map and sub-object starts non-null, so Write works on a fresh row and Read can add
        /// entries straight into the maps.
        /// </summary>
        public SalesSummaryByLocationDetail()
        {
            CountData = new SalesSummaryByLocationCountData();
            DiscountData = new Dictionary<int, decimal>();
            PromotionData = new Dictionary<int, decimal>();
            SalesData = new SalesSummaryByLocationSalesData();
            TenderData = new Dictionary<int, decimal>();
            TillData = new SalesSummaryByLocationTillData();
            
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the maps and sub-objects exist before
        /// the location's identity is set.
        /// </summary>
        public SalesSummaryByLocationDetail(Guid locationId, string locationName, int locationNumber) : this()
        {
            LocationId = locationId;
            LocationName = locationName;
            LocationNumber = locationNumber;
        }

        void ISerialize.Read(IReader reader)
        {
            CountData = reader.ReadObject<SalesSummaryByLocationCountData>();

            // Pairs are added to the map the constructor made, so a row that already holds key 3
            // throws when the stream brings key 3 again; Read expects fresh maps.
            var countDiscount = reader.ReadInt32();
            for (var i = 0; i < countDiscount; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadDecimal();
                
                DiscountData.Add(key, value);
            }

            LocationId = reader.ReadGuid();
            LocationName = reader.ReadString();
            LocationNumber = reader.ReadInt32();

            var countPromotion = reader.ReadInt32();
            for (var i = 0; i < countPromotion; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadDecimal();

                PromotionData.Add(key, value);
            }

            SalesData = reader.ReadObject<SalesSummaryByLocationSalesData>();

            var countTender = reader.ReadInt32();
            for (var i = 0; i < countTender; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadDecimal();

                TenderData.Add(key, value);
            }

            TillData = reader.ReadObject<SalesSummaryByLocationTillData>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(CountData);

            // Writes the count and then each pair, so the map {3: 1.50, 7: 2.00} becomes 2, 3,
            // 1.50, 7, 2.00; the pair order follows Dictionary enumeration and is not fixed.
            writer.WriteInt32(DiscountData.Count);
            foreach (KeyValuePair<int, decimal> i in DiscountData)
            {
                var key = i.Key;
                writer.WriteInt32(key);
                
                var value = i.Value;
                writer.WriteDecimal(value);
            }

            // The location's identity sits between the discount and promotion maps in the stream,
            // and Read expects it at exactly that point.
            writer.WriteGuid(LocationId);
            writer.WriteString(LocationName);
            writer.WriteInt32(LocationNumber);

            writer.WriteInt32(PromotionData.Count);
            foreach (KeyValuePair<int, decimal> i in PromotionData)
            {
                var key = i.Key;
                writer.WriteInt32(key);

                var value = i.Value;
                writer.WriteDecimal(value);
            }

            writer.WriteObject(SalesData);

            writer.WriteInt32(TenderData.Count);
            foreach (KeyValuePair<int, decimal> i in TenderData)
            {
                var key = i.Key;
                writer.WriteInt32(key);

                var value = i.Value;
                writer.WriteDecimal(value);
            }

            writer.WriteObject(TillData);
        }
    }
}
