using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// A changeset as the changeset service sends it: its items and the settings version it was
	/// made for (0 when none).
	/// </summary>
	[Serializable]
	[DataContract]
	public class Changeset : ISerialize
	{
		/// <summary>
		/// The changeset's number in its package; only the package sets it (SetChangesetId).
		/// </summary>
		[DataMember] public int ChangesetId { get; private set; }
		[DataMember] public Guid Id { get; set; }
		[DataMember] public List<ChangesetItem> Items { get; set; } = new List<ChangesetItem>();
		[DataMember] public string Name { get; set; }
		[DataMember] public int Version { get; set; }

		public void SetChangesetId(int changesetId)
		{
			ChangesetId = changesetId;
		}

		void ISerialize.Read(IReader reader)
		{
			ChangesetId = reader.ReadInt32();
			Id = reader.ReadGuid();
			Name = reader.ReadStringNull();
			Version = reader.ReadInt32();
			Items = reader.ReadObjectList<ChangesetItem>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(ChangesetId);
			writer.WriteGuid(Id);
			writer.WriteStringNull(Name);
			writer.WriteInt32(Version);
			writer.WriteObjectList(Items);
		}
	}
}
