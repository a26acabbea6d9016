/*
 * A list of online ordering modifier codes. In binary it is an Int32 count followed by each code;
 * in XML it is repeated "OnlineOrderingModifierCode" elements.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
	/// <summary>Serialized list of <see cref="Pos.OnlineOrderingModifierCode">modifiers codes</see>.</summary>
	[System.Serializable]
	public class OnlineOrderingModifierCodes : List<OnlineOrderingModifierCode>, ISerialize, IXmlSerialize
	{	
		#region isUSBE Memory Methods ...............

		void ISerialize.Read(IReader reader)
		{
			// This is the count prefix from Write; a value of 5 presizes the list and reads five
			// codes in order.
			int count = reader.ReadInt32();

			// Read appends, so it expects an empty list: a Capacity below the current Count, or a
			// negative count, throws ArgumentOutOfRangeException.
			Capacity = count;

			for (int i = 0; i < count; i++)
			{
				OnlineOrderingModifierCode item = reader.ReadObject<OnlineOrderingModifierCode>();

				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (OnlineOrderingModifierCode item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

        #region Xml Methods ............................

        void IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
			reader.ReadObjectListItems("OnlineOrderingModifierCode", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectListItems("OnlineOrderingModifierCode", this);
		}

		#endregion
	}
}
