/*
 * Adds a petty account id to the shared GL export account fields. Its list type saves these
 * records either as a count-prefixed binary sequence or as repeated GLExportPettyAccount XML
 * elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class GLExportPettyAccount : GLExportAccount
	{
public int PettyAccountId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Read after all base fields, to match Write, because the binary format holds no field
			// names.
			PettyAccountId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(PettyAccountId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// Unlike the discount, promotion and revenue center records, this read has no fallback
			// to the Id element, so a PettyAccountId of 0 stays 0.
			PettyAccountId = reader.ReadInt32("PettyAccountId", PettyAccountId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("PettyAccountId", PettyAccountId);
		}
	};

	[Serializable]
	public class GLExportPettyAccounts : List<GLExportPettyAccount>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			// The count that Write puts first decides how many records are read, and Capacity is
			// sized from it before any Add.
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				GLExportPettyAccount item = reader.ReadObject<GLExportPettyAccount>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (GLExportPettyAccount item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<GLExportPettyAccount>("GLExportPettyAccount", this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<GLExportPettyAccount>("GLExportPettyAccount", this);
		}
		#endregion
	}
}
