/*
 * Holds one domain mapping for a group: its domain, customer portal name, terminal, and an
 * optional set of locations to limit to. It serializes in binary form, and Read and Write handle
 * the fields in one fixed order, so the two must change together.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// GroupDomain describes the domain mapping that shifts screens to the POS online ordering URL.
	/// </summary>
	[Serializable]
	public class GroupDomain : ISerialize
	{
		public int Id { get; set; }
		public Guid GroupId { get; set; }
		public string Domain { get; set; }
		public string CustomerPortalName { get; set; }
		public int TerminalId { get; set; }
		public bool LimitLocations { get; set; }
		public GuidList LocationIds { get; set; }
		public GroupDomainLocationClusivity Clusivity { get; set; }

		/// <summary>
		/// Creates a new instance of the group domain.
		/// </summary>
		public GroupDomain()
		{
			LocationIds = new GuidList();
		}

		#region ISerialize
		/// <summary>
		/// Fields are read in exactly the order Write emits them; reordering or adding a field on
		/// one side only shifts every later value.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			GroupId = reader.ReadGuid();
			Domain = reader.ReadString();
			CustomerPortalName = reader.ReadString();
			TerminalId = reader.ReadInt32();
			LimitLocations = reader.ReadBoolean();
			LocationIds = reader.ReadObject<GuidList>();
			// Clusivity travels as a single byte and is cast straight back to the enum, so its
			// stored values must fit in 0 to 255.
			Clusivity = (GroupDomainLocationClusivity)reader.ReadByte();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteGuid(GroupId);
			writer.WriteString(Domain);
			writer.WriteString(CustomerPortalName);
			writer.WriteInt32(TerminalId);
			writer.WriteBoolean(LimitLocations);
			writer.WriteObject(LocationIds);
			writer.WriteByte((byte)Clusivity);
		}
		#endregion
	}
}
