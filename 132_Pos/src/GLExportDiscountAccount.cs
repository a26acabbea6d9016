/*
 * Adds a discount id to the shared GL export account fields. A list type saves these records
 * either as a count-prefixed binary sequence or as repeated XML elements named
 * GLExportDiscountAccount.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class GLExportDiscountAccount : GLExportAccount
	{
public int DiscountId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			DiscountId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(DiscountId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// If DiscountId reads as 0, the value of the Id element is used instead, with 0 as its
			// default; for example, a DiscountId of 0 with Id 12 gives DiscountId 12, and both at
			// 0 leave it 0.
			DiscountId = reader.ReadInt32("DiscountId", DiscountId);
			if (DiscountId == 0)
				DiscountId = reader.ReadInt32("Id", 0);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("DiscountId", DiscountId);
		}
	};

	[Serializable]
	public class GLExportDiscountAccounts : List<GLExportDiscountAccount>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			// Items are appended, and List<T>.Capacity throws ArgumentOutOfRangeException when set
			// below Count, so this expects an empty list and a non-negative count.
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				GLExportDiscountAccount item = reader.ReadObject<GLExportDiscountAccount>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (GLExportDiscountAccount item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<GLExportDiscountAccount>("GLExportDiscountAccount", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<GLExportDiscountAccount>("GLExportDiscountAccount", this);
		}
		#endregion
	}
}
