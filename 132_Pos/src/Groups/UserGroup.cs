using System;
using Syrator.Foundation;
using Pos.Groups;


namespace Pos.Groups
{
	/// <summary>
	/// Represents a User Group that a user can be assigned to.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class UserGroup : ISerialize
	{
		public IdList AccessibleLocationGroupIds { get; set; }

		/// <summary>
		/// The locations that the user group has access to by location Id.
		/// </summary>
		public UserLocations AccessibleLocations { get; set; }

		/// <summary>
		/// The Location Groups assigned to this user group.
		/// </summary>
		public IdList AssignedLocationGroupIds { get; set; }

		/// <summary>
		/// The locations assigned to this user group.
		/// </summary>
		public UserLocations AssignedLocations { get; set; }

		public Guid Id { get; set; }

		public GroupRoles Roles { get; set; }

		/// <summary>
		/// Creates a new instance of the user group WITHOUT any assigned locations or users.
		/// </summary>
		public UserGroup()
		{
			AccessibleLocationGroupIds = new IdList();
			AccessibleLocations = new UserLocations();
			AssignedLocationGroupIds = new IdList();
			AssignedLocations = new UserLocations();

			Roles = new GroupRoles();
		}

		#region ISerialize
		/// <summary>
		/// Fields are read in the exact order Write emits them; changing either side alone corrupts
		/// the stream.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			// Each reader call replaces the list created in the constructor, so what the stream
			// holds wins over those defaults.
			AccessibleLocationGroupIds = reader.ReadObject<IdList>();
			AccessibleLocations = reader.ReadObject<UserLocations>();
			AssignedLocationGroupIds = reader.ReadObject<IdList>();
			AssignedLocations = reader.ReadObject<UserLocations>();
			// Id sits between the location lists and Roles in the layout, not first.
			Id = reader.ReadGuid();
			Roles = reader.ReadObject<GroupRoles>();
		}
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(AccessibleLocationGroupIds);
			writer.WriteObject(AccessibleLocations);
			writer.WriteObject(AssignedLocationGroupIds);
			writer.WriteObject(AssignedLocations);
			writer.WriteGuid(Id);
			writer.WriteObject(Roles);
		}
		#endregion
	}
}
