/*
 * Stores loyalty rewards in a dictionary keyed by int and serializes a mixed set of reward
 * subclasses. The binary format is a count and then, for each entry, the key, a one-byte type tag
 * and the reward's own data. XML reading and writing use the type-name maps on LoyaltyReward to
 * choose the subclass for each element.
 */
#region using

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class LoyaltyRewards : Dictionary<int, LoyaltyReward>, ISerialize, IXmlSerialize
	{
		public LoyaltyRewards() { }
		public LoyaltyRewards(SerializationInfo info, StreamingContext context) : base(info, context) { }
		
		#region Binary Serialize

		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				LoyaltyReward item;

				// The tag must match Write's numbering: 0 AddValue, 1 Discount, 2 Promotion, 3
				// Voucher. For example, tag 2 reads a PromotionReward, and any other value throws.
				var type = reader.ReadByte();
				if (type == 0)
					item = reader.ReadObject<AddValueReward>();
				else if (type == 1)
					item = reader.ReadObject<DiscountReward>();
				else if (type == 2)
					item = reader.ReadObject<PromotionReward>();
				else if (type == 3)
					item = reader.ReadObject<VoucherReward>();
				else
					throw new InvalidDerivedTypeException();

				// Dictionary.Add throws if a key appears twice in the stream.
				Add(key, item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var pair in this)
			{
				var key = pair.Key;
				writer.WriteInt32(key);

				var item = pair.Value;
				// Order matters: a subclass of DiscountReward would get tag 1 and be read back as
				// a plain DiscountReward.
				if (item is AddValueReward)
					writer.WriteByte(0);
				else if (item is DiscountReward)
					writer.WriteByte(1);
				else if (item is PromotionReward)
					writer.WriteByte(2);
				else if (item is VoucherReward)
					writer.WriteByte(3);
				else
					throw new InvalidDerivedTypeException();

				writer.WriteObject(item);
			}
		}

		#endregion

		#region Xml Serialize

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectTypedDictionaryItems(
				nameof(LoyaltyReward),
				k => k.Id, 
				LoyaltyReward.XmlNameTypeMap, 
				this, 
				XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectTypedDictionaryItems(
				nameof(LoyaltyReward),
				LoyaltyReward.XmlTypeNameMap,
				this);
		}

		#endregion
	}
}
