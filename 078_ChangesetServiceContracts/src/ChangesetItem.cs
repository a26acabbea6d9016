using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// One change: a new, edited or deleted item, or a target that names the item its children
	/// apply to. Child items and properties nest as in the settings.
	/// </summary>
	[Serializable]
	[DataContract]
	public class ChangesetItem : ISerialize
	{
		[DataMember] public List<ChangesetItem> Items { get; set; } = new List<ChangesetItem>();
		[DataMember] public string Name { get; set; }
		[DataMember] public string NewItemType { get; set; }
		/// <summary>
		/// The number of the changeset the item belongs to in its package.
		/// </summary>
		[DataMember] public int ParentChangesetId { get; set; }
		[DataMember] public List<ChangesetItemProperty> Properties { get; set; } = new List<ChangesetItemProperty>();
		[DataMember] public ChangesetItemType Type { get; set; }

		void ISerialize.Read(IReader reader)
		{
			Type = (ChangesetItemType)reader.ReadByte();
			Name = reader.ReadStringNull();
			NewItemType = reader.ReadStringNull();
			ParentChangesetId = reader.ReadInt32();
			Properties = reader.ReadObjectList<ChangesetItemProperty>();
			Items = reader.ReadObjectList<ChangesetItem>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)Type);
			writer.WriteStringNull(Name);
			writer.WriteStringNull(NewItemType);
			writer.WriteInt32(ParentChangesetId);
			writer.WriteObjectList(Properties);
			writer.WriteObjectList(Items);
		}
	}
}
