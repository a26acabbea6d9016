/*
 * Four name-indexed lists of daily metric entries (item groups, destinations, discounts and
 * promotions) share one pattern: a first-match lookup by name and a binary round trip through
 * ISerialize. Write emits an Int32 count followed by each element in list order, and Read consumes
 * exactly that layout, so the two methods must change together.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricBusinessItemGroups : List<DailyMetricBusinessItemGroup>, ISerialize
    {
        /// <summary>
        /// Scans in list order and returns the first element whose Name equals name by ordinal,
        /// case-sensitive comparison; with duplicate names later entries are never reached, and a
        /// miss returns null.
        /// </summary>
        public DailyMetricBusinessItemGroup GetByName(string name)
        {
            foreach (var c in this)
            {
                if (c.Name == name)
                    return c;
            }

            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizing avoids regrowth while adding; because Capacity may not drop below Count,
            // this expects an empty list, and a negative count throws ArgumentOutOfRangeException.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                // Items are appended in stream order, so after a round trip GetByName returns the
                // same first match as before.
                var item = reader.ReadObject<DailyMetricBusinessItemGroup>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count must come first, since Read uses it both to size the list and to know how
            // many objects follow.
            writer.WriteInt32(Count);
            foreach (var itemGroup in this)
            {
                writer.WriteObject(itemGroup);
            }
        }
    }

    [XmlSerializeIgnore]
    public class DailyMetricBusinessDestinations : List<DailyMetricBusinessDestination>, ISerialize
    {
        /// <summary>
        /// Same first-match, null-on-miss lookup as the item group list.
        /// </summary>
        public DailyMetricBusinessDestination GetByName(string name)
        {
            foreach (var c in this)
            {
                if (c.Name == name)
                    return c;
            }

            return null;
        }

        /// <summary>
        /// Same count-then-objects layout; reading into a non-empty list hits the Capacity rule
        /// above.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<DailyMetricBusinessDestination>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var destination in this)
            {
                writer.WriteObject(destination);
            }
        }
    }

    [XmlSerializeIgnore]
    public class DailyMetricBusinessDiscounts : List<DailyMetricBusinessDiscount>, ISerialize
    {
        /// <summary>
        /// A name shared by several discounts resolves to the earliest one.
        /// </summary>
        public DailyMetricBusinessDiscount GetByName(string name)
        {
            foreach (var c in this)
            {
                if (c.Name == name)
                    return c;
            }

            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<DailyMetricBusinessDiscount>();
                Add(item);
            }
        }

        /// <summary>
        /// An empty list writes only a zero count, which Read turns back into an empty list.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var discount in this)
            {
                writer.WriteObject(discount);
            }
        }
    }

    [XmlSerializeIgnore]
    public class DailyMetricBusinessPromotions : List<DailyMetricBusinessPromotion>, ISerialize
    {
        /// <summary>
        /// Linear scan, so lookup cost grows with the number of promotions.
        /// </summary>
        public DailyMetricBusinessPromotion GetByName(string name)
        {
            foreach (var c in this)
            {
                if (c.Name == name)
                    return c;
            }

            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<DailyMetricBusinessPromotion>();
                Add(item);
            }
        }

        /// <summary>
        /// Element order is preserved on write, keeping duplicate-name resolution stable after
        /// reading.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var promotion in this)
            {
                writer.WriteObject(promotion);
            }
        }
    }
}
