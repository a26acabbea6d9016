/*
 * An ordered list of Deposit objects that serializes as a count followed by each deposit in order,
 * or as Deposit XML items.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Deposits : List<Deposit>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Presizes the list for the stored count; a negative count throws before any deposit
			// is read.
			this.Capacity = count;

			for (var i = 0; i < count; i++)
			{
				var value = reader.ReadObject<Deposit>();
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
			reader.ReadObjectListItems("Deposit", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("Deposit", this);
		}
	}
}
