/*
 * Wraps a Changeset with an integer Id, its locations, audits, name, notes and an optional
 * ChangeId, serialized in binary in one fixed field order. The constructor creates Changes and
 * Locations because Write sends them through the non-null WriteObject call. Audits, Name, Notes
 * and ChangeId go through the null-aware calls and may stay null.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.Settings.Changes
{
	[Serializable]
	public class ChangesetInfo : ISerialize
	{
		[SerializeNull]
		public ChangesetAudits Audits { get; set; }

		public Changeset Changes { get; set; }

		public int Id { get; set; }

		public ChangesetLocations Locations { get; set; }

		[SerializeNull]
		public string Name { get; set; }

		[SerializeNull]
		public string Notes { get; set; }

		public Guid? ChangeId { get; set; }

		public ChangesetInfo()
		{
			Changes = new Changeset();
			Locations = new ChangesetLocations();
		}

		public ChangesetInfo Clone()
		{
			return BinarySerializer.Clone(this);
		}

		#region ISerialize members

		void ISerialize.Read(IReader reader)
		{
			Audits = reader.ReadObjectNull<ChangesetAudits>();
			Changes = reader.ReadObject<Changeset>();
			Id = reader.ReadInt32();
			Locations = reader.ReadObject<ChangesetLocations>();
			Name = reader.ReadStringNull();
			Notes = reader.ReadStringNull();
			ChangeId = reader.ReadGuidNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObjectNull(Audits);
			writer.WriteObject(Changes);
			writer.WriteInt32(Id);
			writer.WriteObject(Locations);
			writer.WriteStringNull(Name);
			writer.WriteStringNull(Notes);
			writer.WriteGuidNull(ChangeId);
		}

		#endregion ISerialize members
	}
}
