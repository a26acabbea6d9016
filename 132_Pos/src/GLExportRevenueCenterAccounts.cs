/*
 * A list of GL export revenue center accounts. In binary it is an Int32 count followed by each
 * account; in XML it is repeated "GLExportRevenueCenterAccount" elements.
 */
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos
{
	/// <summary>Serialized list of GL export revenue center accounts.</summary>
	[System.Serializable]
	public class GLExportRevenueCenterAccounts : List<GLExportRevenueCenterAccount>, ISerialize, IXmlSerialize
	{
		#region isUSBin Memory Methods ...............

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();

			// Read appends, so it expects an empty list: a Capacity below the current Count, or a
			// negative count, throws ArgumentOutOfRangeException.
			Capacity = count;

			for (int i = 0; i < count; i++)
			{
				GLExportRevenueCenterAccount item = reader.ReadObject<GLExportRevenueCenterAccount>();

				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (GLExportRevenueCenterAccount item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

		#region Xml Methods ..........................

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("GLExportRevenueCenterAccount", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("GLExportRevenueCenterAccount", this);
		}

		#endregion
	}
}
