/*
 * Adds a promotion id to the shared GL export account fields. A list type saves these records
 * either as a count-prefixed binary sequence or as XML elements named
 * GLExportPromotionAccountItem.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class GLExportPromotionAccount : GLExportAccount
	{
public int PromotionId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			PromotionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(PromotionId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			PromotionId = reader.ReadInt32("PromotionId", PromotionId);
			// A PromotionId of 0 is replaced by the Id element's value, which defaults to 0; for
			// example, a PromotionId of 0 with Id 4 gives 4.
			if (PromotionId == 0)
				PromotionId = reader.ReadInt32("Id", 0);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("PromotionId", PromotionId);
		}
	};

	[Serializable]
	public class GLExportPromotionAccounts : List<GLExportPromotionAccount>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				GLExportPromotionAccount item = reader.ReadObject<GLExportPromotionAccount>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (GLExportPromotionAccount item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// This element name carries an Item suffix, unlike the sibling lists, and it must
			// match the name used in Write for a saved file to load back.
			reader.ReadObjectListItems<GLExportPromotionAccount>("GLExportPromotionAccountItem", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<GLExportPromotionAccount>("GLExportPromotionAccountItem", this);
		}
		#endregion
	}
}
