/*
 * A list of graphical display image items. In binary it is an Int32 count followed by each item;
 * in XML it is repeated "GraphicalDisplayImageItem" elements.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
	/// <summary>Serialized list of <see cref="Pos.GraphicalDisplayImageItem">graphical imageItems</see>. [Serializable]</summary>
	[System.Serializable]
	public class GraphicalDisplayImageItems : List<GraphicalDisplayImageItem>, ISerialize, IXmlSerialize
	{	
		#region isUSBE Memory Methods ...............

		void ISerialize.Read(IReader reader)
		{
			// This is the count prefix from Write; a value of 2 sizes the list for two items and
			// reads two objects.
			int count = reader.ReadInt32();

			// Read appends, so it expects an empty list: a Capacity below the current Count, or a
			// negative count, throws ArgumentOutOfRangeException.
			Capacity = count;

			for (int i = 0; i < count; i++)
			{
				GraphicalDisplayImageItem item = reader.ReadObject<GraphicalDisplayImageItem>();

				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (GraphicalDisplayImageItem item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

        #region Xml Methods ............................

        void IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
			reader.ReadObjectListItems("GraphicalDisplayImageItem", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectListItems("GraphicalDisplayImageItem", this);
		}

		#endregion
	}
}
