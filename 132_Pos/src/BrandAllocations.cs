/*
 * Stores a list of BrandAllocation items. In binary form it writes a count followed by each item;
 * in XML it writes repeated BrandAllocation elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class BrandAllocations : List<BrandAllocation>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			// Capacity is set from the count so the list allocates once, and a negative count
			// makes this assignment throw.
			Capacity = count;
			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<BrandAllocation>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<BrandAllocation>("BrandAllocation", this, default(XmlReadListOptions));
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("BrandAllocation", this);
		}
	}
}
