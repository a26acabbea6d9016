/*
 * Holds the lifecycle details of a location's settings (active and inactive dates, parent id,
 * status, version) and turns them into a byte stream and back through ISerialize. Read must take
 * the fields in exactly the order that Write emits them.
 */
using Syrator.Foundation;
using System;

namespace Pos.Settings
{
	[Serializable]
	public class LocationSettingsDetails : ISerialize
	{
		public DateTime? ActiveDate { get; set; }
		public Guid Id { get; set; }
		public DateTime? InactiveDate { get; set; }
		public Guid? ParentId { get; set; }
		public LocationSettingsStatus Status { get; set; }
		public int Version { get; set; }

		void ISerialize.Read(IReader reader)
		{
			ActiveDate = reader.ReadDateTimeNull();
			Id = reader.ReadGuid();
			InactiveDate = reader.ReadDateTimeNull();
			ParentId = reader.ReadGuidNull();
			// Status travels as a single byte, cast from the enum on write and back to it on read.
			Status = (LocationSettingsStatus) reader.ReadByte();
			Version = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTimeNull(ActiveDate);
			writer.WriteGuid(Id);
			writer.WriteDateTimeNull(InactiveDate);
			writer.WriteGuidNull(ParentId);
			writer.WriteByte((byte)Status);
			writer.WriteInt32(Version);
		}
	}
}
