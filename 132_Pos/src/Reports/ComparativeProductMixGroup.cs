/*
 * Defines a product mix group that carries a nullable name, an integer id and a list of
 * integer-keyed detail dictionaries, together with the dictionary and detail types it holds. Each
 * type writes its fields in a fixed order and reads them back in that same order, nesting through
 * ReadObject and WriteObject: the group, then each dictionary as a count plus key/detail pairs,
 * then each detail's five fields.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeProductMixGroup : ISerialize
    {
        /// <summary>
        /// SerializeNull pairs with the ReadStringNull/WriteStringNull calls, so GroupName may be
        /// null.
        /// </summary>
        [SerializeNull]
        public String GroupName { get; set; }

        public Int32 GroupId { get; set; }

        public List<ComparativeProductMixDetailDictionary> Details { get; set; }

        public ComparativeProductMixGroup()
        {
            Details = new List<ComparativeProductMixDetailDictionary>();
        }

        /// <summary>
        /// Unlike the parameterless constructor, which leaves Details empty, this one seeds exactly
        /// two empty dictionaries, giving indexes 0 and 1 ready for filling.
        /// </summary>
        public ComparativeProductMixGroup(String groupName, Int32 groupId)
        {
            GroupName = groupName;
            GroupId = groupId;

            Details = new List<ComparativeProductMixDetailDictionary>();
            Details.Add(new ComparativeProductMixDetailDictionary());
            Details.Add(new ComparativeProductMixDetailDictionary());
        }

        void ISerialize.Read(IReader reader)
        {
            GroupName = reader.ReadStringNull();
            GroupId = reader.ReadInt32();

            Int32 count = reader.ReadInt32();
            // Read rebuilds Details from the stream, so the list length is whatever was written,
            // not necessarily two.
            Details = new List<ComparativeProductMixDetailDictionary>(count);

            for (Int32 i = 0; i < count; i++)
            {
                ComparativeProductMixDetailDictionary value = reader.ReadObject<ComparativeProductMixDetailDictionary>();
                Details.Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(GroupName);
            writer.WriteInt32(GroupId);

            writer.WriteInt32(Details.Count);

            foreach (ComparativeProductMixDetailDictionary value in Details)
            {
                writer.WriteObject((value));
            }
        }
    }

    [XmlSerializeIgnore]
    public class ComparativeProductMixDetailDictionary : Dictionary<Int32, ComparativeProductMixDetail>, ISerialize
    {
        /// <summary>
        /// Entries are added to whatever the dictionary already holds; a key repeated in the stream
        /// makes Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                ComparativeProductMixDetail value = reader.ReadObject<ComparativeProductMixDetail>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<Int32, ComparativeProductMixDetail> i in this)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                ComparativeProductMixDetail value = i.Value;
                writer.WriteObject((value));
            }
        }
    }

    [XmlSerializeIgnore]
    public class ComparativeProductMixDetail : ISerialize
    {
        /// <summary>
        /// ItemName goes through ReadString and WriteString, not the null-aware pair used for
        /// GroupName, and carries no SerializeNull attribute.
        /// </summary>
        public String ItemName { get; set; }

        public Decimal TotalQuantity { get; set; }

        public Decimal TotalValue { get; set; }

        public Decimal AveragePrice { get; set; }

        public Decimal Percent { get; set; }

        public ComparativeProductMixDetail() { }

        /// <summary>
        /// Field order here must match Write exactly; AveragePrice and Percent are stored values,
        /// not computed from the others.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ItemName = reader.ReadString();
            TotalQuantity = reader.ReadDecimal();
            TotalValue = reader.ReadDecimal();
            AveragePrice = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemName);
            writer.WriteDecimal(TotalQuantity);
            writer.WriteDecimal(TotalValue);
            writer.WriteDecimal(AveragePrice);
            writer.WriteDecimal(Percent);
        }
    }
}
