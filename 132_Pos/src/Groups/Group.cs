using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Describes a POS group, identified by a guid.
	/// </summary>
	[Serializable]
	public class Group : ISerialize
	{
		/// <summary>
		/// The name of the database this group is associated with.
		/// </summary>
		public string Database { get; set; }

		/// <summary>
		/// An external token identifier that associated this group with an external entity.
		/// </summary>
		public string ExternalToken { get; set; }

		/// <summary>
		/// The guid of the group.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Flag denoting whether the group is franchised.
		/// </summary>
		public bool IsFranchised { get; set; }

		/// <summary>
		/// A list of any locations that are in this group.
		/// </summary>
		public List<Guid> LocationIds { get; set; }

		/// <summary>
		/// Name of the group.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Marked SerializeNull, yet the ISerialize methods below neither read nor write
		/// HistoricalDatabase.
		/// </summary>
		[SerializeNull]
		public string HistoricalDatabase { get; set; }

		#region Convenience

		/// <summary>
		/// The number of locations in this group.
		/// </summary>
		public int LocationCount { get { return LocationIds.Count; } }

		/// <summary>
		/// Creates a new instance of the group.
		/// </summary>
		public Group()
		{
			// LocationCount dereferences LocationIds, so it must never be null.
			LocationIds = new List<Guid>();
		}

		/// <summary>
		/// Creates a new instance of the group for a new guid.
		/// </summary>
		public Group(Guid id, string name, string database, string externalToken, bool isFranchised, string historicalDatabase)
		{
			Id = id;
			Name = name;
			Database = database;
			ExternalToken = externalToken;
			IsFranchised = isFranchised;
			LocationIds = new List<Guid>();
			HistoricalDatabase = historicalDatabase;
		}
		#endregion

		#region ISerialize
		/// <summary>
		/// Location ids are stored as an int count followed by that many guids, between
		/// IsFranchised and Name.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Database = reader.ReadString();
			ExternalToken = reader.ReadString();
			Id = reader.ReadGuid();
			IsFranchised = reader.ReadBoolean();
			int count = reader.ReadInt32();
			// The list is pre-sized from the stream count; a negative count would throw here.
			LocationIds = new List<Guid>(count);
			for (int i = 0; i < count; i++)
			{
				var temp = reader.ReadGuid();
				LocationIds.Add(temp);
			}
			Name = reader.ReadString();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Database);
			writer.WriteString(ExternalToken);
			writer.WriteGuid(Id);
			writer.WriteBoolean(IsFranchised);
			writer.WriteInt32(LocationIds.Count);
			foreach (var item in LocationIds)
			{
				writer.WriteGuid(item);
			}
			writer.WriteString(Name);
		}
		#endregion
	}
}
