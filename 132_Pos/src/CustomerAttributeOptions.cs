/*
 * A list of customer attribute options. In binary it is an Int32 count followed by each item; in
 * XML it is repeated "CustomerAttributeOption" elements.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
	/// <summary>Serialized list of <see cref="Pos.CustomerAttributeOption">CustomerAttributeOptions</see>.
	/// Serializable.
	/// </summary>
	[System.Serializable]
	public class CustomerAttributeOptions : List<CustomerAttributeOption>, ISerialize, IXmlSerialize
	{		
		#region isUSBin Memory Methods ...............

		void ISerialize.Read(IReader reader)
		{
			// This is the count prefix written by Write; a stream holding 3 sets Capacity to 3 and
			// then reads three items.
			int count = reader.ReadInt32();

			// Items are appended, so Read expects an empty list: a Capacity below the current
			// Count, or a negative count, throws ArgumentOutOfRangeException.
			Capacity = count;

			for (int i = 0; i < count; i++)
			{
                CustomerAttributeOption item = reader.ReadObject<CustomerAttributeOption>();

				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

            foreach (CustomerAttributeOption item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

		#region Xml Methods ..........................

		void IXmlSerialize.Read(IXmlReader reader)
		{
            reader.ReadObjectListItems("CustomerAttributeOption", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
            writer.WriteObjectListItems("CustomerAttributeOption", this);
		}

		#endregion
	}
}
