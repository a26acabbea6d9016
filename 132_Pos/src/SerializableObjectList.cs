/*
 * A generic list of ISerialize/IXmlSerialize elements. In binary form it writes an Int32 count
 * followed by each element in order, and reads that same layout back. XML handling goes to item
 * helpers using the name "T".
 */
using System.Collections.Generic;
using Syrator.Foundation;

// ReSharper disable RedundantExtendsListEntry

namespace Pos
{
	public class SerializableObjectList<T> : List<T>, ISerialize, IXmlSerialize
			where T : ISerialize, IXmlSerialize, new()
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();

			// Read appends without clearing, so it expects an empty list; setting Capacity below
			// the current Count would throw.
			Capacity = count;

			for (int i = 0; i < count; i++)
			{
				Add(reader.ReadObject<T>());
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (T element in this)
			{
				writer.WriteObject(element);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("T", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("T", this);
		}
	}
}
