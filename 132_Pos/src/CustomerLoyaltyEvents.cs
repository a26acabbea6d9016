/*
 * An ordered list of loyalty events that serializes as a count followed by each event in list
 * order, or as CustomerLoyaltyEvent XML items.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class CustomerLoyaltyEvents : List<CustomerLoyaltyEvent>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Presizes the list to the stored count; a negative count throws here, before any item
			// is read.
			this.Capacity = count;

			for (var i = 0; i < count; i++)
			{
				var value = reader.ReadObject<CustomerLoyaltyEvent>();
				Add(value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var kvp in this)
			{
				writer.WriteObject(kvp);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("CustomerLoyaltyEvent", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("CustomerLoyaltyEvent", this);
		}
	}
}
