/*
 * Holds one location's identity, group, franchise flag, number, status, environment type and
 * optional site id. It writes these to the binary serializer as a fixed sequence of fields, and
 * Read consumes them in the same sequence. Both full constructors assign every field. The
 * seven-argument constructor forwards a null site id.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global
{
	[Serializable]
	[XmlSerializeIgnore]
	public class LocationInfo : ISerialize
	{
		private Guid _id;
		private bool _isFranchisee;
		private Guid _groupId;
		private string _name;
		private int _number;
		private LocationStatus _status;
		[SerializeNull] private string _siteId;
		
		public Guid Id => _id;
		public bool IsFranchisee => _isFranchisee;
		public Guid GroupId => _groupId;
		public LocationEnvironmentType LocationEnvironmentType { get; private set; }
		public string Name => _name;
		public int Number => _number;
		public LocationStatus Status => _status;
		public string SiteId => _siteId;

		public LocationInfo()
		{
		}
		
		/// <summary>
		/// Kept for callers that have no site id; it chains to the full constructor with siteId
		/// null.
		/// </summary>
		public LocationInfo(Guid id, string name, int number, bool isFranchisee, LocationStatus status,
			Guid groupId, LocationEnvironmentType locationEnvironmentType)
			: this(id, name, number, isFranchisee, status, groupId, locationEnvironmentType, null)
		{
		}

		public LocationInfo(Guid id, string name, int number, bool isFranchisee, LocationStatus status,
			Guid groupId, LocationEnvironmentType locationEnvironmentType, string siteId)
		{
			_id = id;
			_isFranchisee = isFranchisee;
			_groupId = groupId;
			LocationEnvironmentType = locationEnvironmentType;
			_name = name;
			_number = number;
			_status = status;
			_siteId = siteId;
		}

		/// <summary>
		/// Field order here must match Write exactly, because the stream carries no field names.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_id = reader.ReadGuid();
			_isFranchisee = reader.ReadBoolean();
			_groupId = reader.ReadGuid();
			_name = reader.ReadString();
			_number = reader.ReadInt32();
			// The status travels as one unsigned byte, so its enum values must lie in 0 to 255 to
			// round-trip.
			_status = (LocationStatus) reader.ReadByte();
			// The environment type is stored as a signed byte, so its values must lie in -128 to
			// 127.
			LocationEnvironmentType = (LocationEnvironmentType) reader.ReadSByte();
			// The site id may be null, matching [SerializeNull] on the field and the null-aware
			// write below.
			_siteId = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteGuid(_id);
			writer.WriteBoolean(_isFranchisee);
			writer.WriteGuid(_groupId);
			writer.WriteString(_name);
			writer.WriteInt32(_number);
			writer.WriteByte((byte) _status);
			writer.WriteSByte((sbyte) LocationEnvironmentType);
			writer.WriteStringNull(_siteId);
		}
	}
}
