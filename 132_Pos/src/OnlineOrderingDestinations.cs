/*
 * Ordered list of OnlineOrderingDestination items. In binary it is a count followed by each item;
 * in XML it is repeated OnlineOrderingDestination elements.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos
{
	[Serializable]
	public class OnlineOrderingDestinations : List<OnlineOrderingDestination>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			// Presets the capacity to the count read from the stream, so the loop adds items
			// without regrowing the list. A negative count makes this setter throw.
			this.Capacity = length;
			for (int i = 0; i < length; i++)
			{
				OnlineOrderingDestination destination = reader.ReadObject<OnlineOrderingDestination>();
				this.Add(destination);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (OnlineOrderingDestination destination in this)
			{
				writer.WriteObject(destination);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("OnlineOrderingDestination", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("OnlineOrderingDestination", this);
		}
	}
}
