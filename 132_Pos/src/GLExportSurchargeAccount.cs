/*
 * Adds a surcharge id to the shared GL export account fields. A list type saves these records
 * either as a count-prefixed binary sequence or as repeated GLExportSurchargeAccount XML elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class GLExportSurchargeAccount : GLExportAccount
	{
public int SurchargeId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			SurchargeId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(SurchargeId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// There is no fallback to the Id element here, so a SurchargeId of 0 is kept as read.
			SurchargeId = reader.ReadInt32("SurchargeId", SurchargeId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("SurchargeId", SurchargeId);
		}
	};

	[Serializable]
	public class GLExportSurchargeAccounts : List<GLExportSurchargeAccount>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			// A negative stored count makes the Capacity setter throw, and a count of zero gives
			// an empty list without reading any records.
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				GLExportSurchargeAccount item = reader.ReadObject<GLExportSurchargeAccount>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// The count goes first so that Read knows how many objects follow.
			writer.WriteInt32(this.Count);

			foreach (GLExportSurchargeAccount item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<GLExportSurchargeAccount>("GLExportSurchargeAccount", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<GLExportSurchargeAccount>("GLExportSurchargeAccount", this);
		}
		#endregion
	}
}
