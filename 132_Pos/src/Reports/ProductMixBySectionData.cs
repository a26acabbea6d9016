/*
 * Serializes the product mix by section report as nested maps. ProductMixBySectionData maps an int
 * key, called a sale type id in its loops, to a ProductMixSection. Each section holds a name and a
 * map from item id to ProductMixBySectionDetail. Every map is written as its count followed by key
 * and value pairs, and each value writes its own fields through its Read and Write. Reading
 * rebuilds every dictionary from the stored counts in the same order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Data for the product mix by section report. Has an enumeration of section id -> section.
    /// </summary>
    [XmlSerializeIgnore]
    public class ProductMixBySectionData : ReportData
    {
        public Dictionary<int, ProductMixSection> Sections { get; set; }

        public ProductMixBySectionData()
        {
            Sections = new Dictionary<int, ProductMixSection>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            int count = reader.ReadInt32();
            // Replaces the constructor's dictionary with one sized to the stored count; a negative
            // count makes the constructor throw.
            Sections = new Dictionary<int, ProductMixSection>(count);
            for (int index = 0; index < count; ++index)
            {
                int saleTypeId = reader.ReadInt32();
                ProductMixSection detail = reader.ReadObject<ProductMixSection>();
                // Add throws on a repeated section key, so a stream with duplicates fails instead
                // of merging sections.
                Sections.Add(saleTypeId, detail);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Example: one section with two items writes 1, the section key, the section name, 2,
            // and then an item id and its detail twice.
            writer.WriteInt32(Sections.Count);
            foreach (KeyValuePair<int, ProductMixSection> kvp in Sections)
            {
                int saleTypeId = kvp.Key;
                writer.WriteInt32(saleTypeId);
                ProductMixSection detail = kvp.Value;
                writer.WriteObject(detail);
            }
        }
    }

    /// <summary>
    /// Section for the ProductMixBySectionData report. Has a name, and an enumeration of item id -> ProductMixBySectionDetail
    /// </summary>
    [XmlSerializeIgnore]
    public class ProductMixSection : ISerialize
    {
        public string Name { get; set; }
        public Dictionary<int, ProductMixBySectionDetail> Details { get; set; }

        public ProductMixSection( )
        {
            Details = new Dictionary<int, ProductMixBySectionDetail>();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            int count = reader.ReadInt32();
            Details = new Dictionary<int, ProductMixBySectionDetail>(count);
            for (int index = 0; index < count; ++index)
            {
                int itemId = reader.ReadInt32();
                ProductMixBySectionDetail detail = reader.ReadObject<ProductMixBySectionDetail>();
                // Item ids need only be unique within one section; the same id under two sections
                // is accepted because each section has its own dictionary.
                Details.Add(itemId, detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Details.Count);
            foreach (KeyValuePair<int, ProductMixBySectionDetail> kvp in Details)
            {
                int itemId = kvp.Key;
                writer.WriteInt32(itemId);
                ProductMixBySectionDetail detail = kvp.Value;
                writer.WriteObject(detail);
            }
        }
    }

    /// <summary>
    /// Product mix by section detail. Holds detail for a specific item.
    /// </summary>
    [XmlSerializeIgnore]
    public class ProductMixBySectionDetail : ISerialize
    {
        public string ItemName { get; set; }
        public int TotalQuantity { get; set; }
        public decimal TotalValue { get; set; }
        /// <summary>
        /// AveragePrice and Percent are stored values; nothing here derives them from TotalValue
        /// and TotalQuantity.
        /// </summary>
        public decimal AveragePrice { get; set; }
        public decimal Percent { get; set; }

        /// <summary>
        /// Leaves ItemName null and the numbers zero until Read or a caller sets them.
        /// </summary>
        public ProductMixBySectionDetail()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            ItemName = reader.ReadString();
            TotalQuantity = reader.ReadInt32();
            TotalValue = reader.ReadDecimal();
            AveragePrice = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemName);
            writer.WriteInt32(TotalQuantity);
            writer.WriteDecimal(TotalValue);
            writer.WriteDecimal(AveragePrice);
            writer.WriteDecimal(Percent);
        }
    }
}
