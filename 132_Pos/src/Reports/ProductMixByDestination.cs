/*
 * Carries a product mix report grouped by destination, as a map from integer key to destination.
 * Each destination holds a name and a map from integer key to item totals. These maps are plain
 * Dictionary instances, so the count-and-pair loops live in the owning classes' Read and Write
 * rather than in a collection class.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixByDestinationData : ReportData
    {
        public Dictionary<int, ProductMixDestination> Destinations { get; set; }

        public ProductMixByDestinationData()
        {
            Destinations = new Dictionary<int, ProductMixDestination>();
        }

        /// <summary>
        /// Reads the base fields, then a count, then that many key/destination pairs into a
        /// dictionary presized to that count; a negative count makes the Dictionary constructor
        /// throw, and a repeated key makes Add throw.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            var count = reader.ReadInt32();
            Destinations = new Dictionary<int, ProductMixDestination>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixDestination>();
                Destinations.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Writes the count before the pairs so Read can size its dictionary and loop; pairs
            // follow the dictionary's enumeration order.
            writer.WriteInt32(Destinations.Count);
            foreach (KeyValuePair<int, ProductMixDestination> pair in Destinations)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class ProductMixDestination : ISerialize
    {
        public string Name { get; set; }

        public Dictionary<int, ProductMixByDestinationDetail> Details { get; set; }

        public ProductMixDestination()
        {
            Details = new Dictionary<int, ProductMixByDestinationDetail>();
        }
        
        /// <summary>
        /// Name comes before the detail map, which is rebuilt here with the same count-then-pairs
        /// layout as the report level.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            var count = reader.ReadInt32();
            Details = new Dictionary<int, ProductMixByDestinationDetail>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixByDestinationDetail>();
                Details.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Details.Count);
            foreach (KeyValuePair<int, ProductMixByDestinationDetail> pair in Details)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class ProductMixByDestinationDetail : ISerialize
    {
        public string ItemName { get; set; }

        public int TotalQuantity { get; set; }

        public decimal TotalValue { get; set; }

        /// <summary>
        /// AveragePrice and Percent are stored as supplied; nothing here computes them from
        /// TotalQuantity and TotalValue.
        /// </summary>
        public decimal AveragePrice { get; set; }

        public decimal Percent { get; set; }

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
