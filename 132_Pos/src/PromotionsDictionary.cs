/*
 * Keeps every promotion keyed by an integer and offers lookups over them. These cover the next
 * free ids for combo components and qualifications, a case-insensitive search by code or barcode,
 * and the kind of a promotion by id. Binary serialization writes a count, then for each entry its
 * key, a one-byte subtype tag and the promotion. XML serialization instead keys entries by each
 * promotion's Id and names subtypes through Promotion's static maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Promotions : Dictionary<int, Promotion>, ISerialize, IXmlSerialize
    {
        public int GetNextComboPromotionComponentId()
        {
            // Gathers component ids from ComboPromotion values only, deleted ones included, and
            // returns the largest plus one: ids 2, 5 and 9 give 10, and no components at all give
            // 1.
            var ids = 
                Values.OfType<ComboPromotion>()
                    .SelectMany(i => i.Components)
                    .Select(i => i.Id)
                    .ToList();
            // If there are no ids, just start at 0
            return ((ids.Count == 0) ? 0 : ids.Max()) + 1;
        }

        /// <summary>
        ///     Retrieve the next (unique) qualification id that can be used for promotions.
        /// </summary>
        /// <returns></returns>
        public int GetNextQualificationId()
        {
            // Scans the Qualifications of every promotion, deleted or not, so the id is unique
            // across the whole dictionary rather than within one promotion; ids 3 and 7 give 8.
            var ids =
                Values.SelectMany(i => i.Qualifications)
                    .Select(i => i.Id)
                    .ToList();
            // If there are no ids, just start at 0
            return ((ids.Count == 0) ? 0 : ids.Max()) + 1;
        }

        public Promotion LookupPromotionByBarCode(string barCode)
        {
            // Null or empty input returns null before any scan.
            if (string.IsNullOrEmpty(barCode))
            {
                return null;
            }

            // Skips deleted promotions and those with a null BarCode. Both sides are lowercased,
            // so "ABC" matches "abc", and the first match in dictionary enumeration order wins.
            foreach (var promotion in Values.Where(i => !i.IsDeleted))
            {
                if (promotion.BarCode != null)
                {
                    if (promotion.BarCode.ToLower() == barCode.ToLower())
                    {
                        return promotion;
                    }
                }
            }
            return null;
        }

        public Promotion LookupPromotionByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            // Same search as LookupPromotionByBarCode, applied to Code; CodeRequired is not
            // consulted here.
            foreach (var promotion in Values.Where(i => !i.IsDeleted))
            {
                if (promotion.Code != null)
                {
                    if (promotion.Code.ToLower() == code.ToLower())
                    {
                        return promotion;
                    }
                }
            }
            return null;
        }

        public PromotionType GetTypeById(int id)
        {
            // Matches on the promotion's own Id rather than the dictionary key and returns the
            // first non-deleted match. No match, or only a deleted one, yields PromotionType.None.
            foreach (var promotion in Values.Where(i => !i.IsDeleted && i.Id == id))
            {
                return promotion.Type;
            }

            return PromotionType.None;
        }

        void ISerialize.Read(IReader reader)
        {
            int count;
            // The count is read once before the loop. Each pass then reads the key, the tag byte
            // and the object, in the order Write emits them.
            for (int c = count = reader.ReadInt32(), i = 0; i < c; i++)
            {
                var key = reader.ReadInt32();
                Promotion value;
                var derivation = reader.ReadByte();
                if (derivation == 0)
                {
                    value = reader.ReadObject<BogoPromotion>();
                }
                else if (derivation == 1)
                {
                    value = reader.ReadObject<ComboPromotion>();
                }
                else if (derivation == 2)
                {
                    value = reader.ReadObject<CouponPromotion>();
                }
                else if (derivation == 3)
                {
                    value = reader.ReadObject<GiftCardPromotion>();
                }
                else if (derivation == 4)
                {
                    value = reader.ReadObject<OrderReductionPromotion>();
                }
                else
                {
                    // An unknown tag stops the read with an exception, leaving the entries added
                    // so far in the dictionary.
                    throw new InvalidDerivedTypeException();
                }
                // Dictionary.Add throws if a key repeats in the stream.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                if (value is BogoPromotion)
                {
                    writer.WriteByte(0);
                }
                else if (value is ComboPromotion)
                {
                    writer.WriteByte(1);
                }
                else if (value is CouponPromotion)
                {
                    writer.WriteByte(2);
                }
                else if (value is GiftCardPromotion)
                {
                    writer.WriteByte(3);
                }
                else if (value is OrderReductionPromotion)
                {
                    writer.WriteByte(4);
                }
                else
                {
                    // Any other Promotion subclass throws after the count and the earlier entries
                    // have already been written.
                    throw new InvalidDerivedTypeException();
                }
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Keys come from each promotion's Id, whereas the binary Read takes them from the
            // stream.
            reader.ReadObjectTypedDictionaryItems("Promotion", k => k.Id, Promotion.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectTypedDictionaryItems("Promotion", Promotion.XmlTypeNameMap, this);
        }
    }
}
