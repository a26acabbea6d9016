using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// A logical grouping of locations, other location groups and content assignment.
	/// </summary>
	[Serializable]
	public class LocationGroup : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Creates a new location group.
		/// </summary>
		public LocationGroup()
		{
		}

		#region Id

		/// <summary>
		/// A locally-unique Id within the parent group.
		/// </summary>
		public int Id { get; set; }

		#endregion Id

		#region Name

		/// <summary>
		/// Friendly name of the group.
		/// </summary>
		public string Name { get; set; }

		#endregion Name

		#region ParentLocationGroupId = null

		/// <summary>
		/// The id of the parent location group, or null if it is a top-level group.
		/// </summary>
		[XmlSerializeDefault(null)]
		public int? ParentLocationGroupId { get; set; }

		#endregion ParentLocationGroupId

		#region LocationGroupIds

		/// <summary>
		/// Gets the local Ids for the location groups in this location group.
		/// </summary>
		public IdList LocationGroupIds { get; private set; } = new IdList();

		#endregion LocationGroupIds

		#region LocationIds

		/// <summary>
		/// Gets the global Ids for the locations that are in this location group.
		/// </summary>
		public GuidList LocationIds { get; private set; } = new GuidList();

		#endregion LocationIds

		#region Helpers
		/// <summary>
		/// Any errors found when validating a location group.
		/// </summary>
		public enum ValidationError
		{
			/// <summary>
			/// None.
			/// </summary>
			None = 0,
			/// <summary>
			/// Circular reference.
			/// </summary>
			CircularReference = 1,
			/// <summary>
			/// Duplicate ids.
			/// </summary>
			DuplicateId = 2,
			/// <summary>
			/// Id not found.
			/// </summary>
			IdNotFound = 3,
		}

		/// <summary>
		/// Removes the location from every group in allGroups; returns true if at least one group
		/// held it.
		/// </summary>
		public static bool DeleteLocation(Guid locationId, LocationGroups allGroups)
		{
			bool was = false;
			foreach (var locationGroup in allGroups.Values)
			{
				// |= keeps the loop going after the first hit, so every group is cleaned, not just
				// the first.
				was |= locationGroup.LocationIds.RemoveAll(i => i == locationId) > 0;
			}
			return was;
		}

		/// <summary>
		/// Removes only references to the group from other groups' child lists; the group entry
		/// itself is left to the caller.
		/// </summary>
		public static bool DeleteLocationGroup(int locationGroupId, IEnumerable<LocationGroup> allGroups)
		{
			bool was = false;
			foreach (var locationGroup in allGroups)
			{
				was |= locationGroup.LocationGroupIds.RemoveAll(i => i == locationGroupId) > 0;
			}
			return was;
		}

		/// <summary>
		/// Depth-first walk over child location groups. The path stack holds only the groups on the
		/// current branch, so a group reached twice through different branches is allowed, but one
		/// that appears inside its own subtree is reported as circular. The action runs before the
		/// group's children.
		/// </summary>
		private static ValidationError Recurse(LocationGroup locationGroup, LocationGroups allGroups, Action<LocationGroup> action)
		{
			var path = new Stack<string>();
			Func<LocationGroup, ValidationError> recurse = null;
			recurse = i =>
			{
				string id = i.Id.ToString();
				// Ids are compared as strings, and the check is a linear scan of the current path.
				if (path.Any(j => j == id))
				{
					return ValidationError.CircularReference;
				}
				path.Push(id);
				if (action != null)
				{
					action(i);
				}
				// Duplicates are checked only within one group's child list, not across the whole
				// tree.
				var ids = new HashSet<int>();
				foreach (int locationGroupId in i.LocationGroupIds)
				{
					if (ids.Contains(locationGroupId))
					{
						// An early return skips the Pop below; this is harmless because the walk
						// stops and the stack is not reused.
						return ValidationError.DuplicateId;
					}
					ids.Add(locationGroupId);
					LocationGroup parent = null;
					if (!allGroups.TryGetValue(locationGroupId, out parent))
					{
						return ValidationError.IdNotFound;
					}
					var err = recurse(parent);
					if (err != ValidationError.None)
					{
						return err;
					}
				}
				path.Pop();
				return ValidationError.None;
			};
			return recurse(locationGroup);
		}

		/// <summary>
		/// Returns the first error found in a depth-first walk, or None if the subtree is acyclic
		/// and free of duplicates and every child id resolves.
		/// </summary>
		public static ValidationError Validate(LocationGroup locationGroup, LocationGroups allGroups)
		{
			return Recurse(locationGroup, allGroups, null);
		}

		#endregion Helpers

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			LocationGroupIds = reader.ReadObject<IdList>();
			LocationIds = reader.ReadObject<GuidList>();
			Name = reader.ReadString();
			// Nullable int, so a top-level group round-trips as null rather than zero.
			ParentLocationGroupId = reader.ReadInt32Null();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteObject(LocationGroupIds);
			writer.WriteObject(LocationIds);
			writer.WriteString(Name);
			writer.WriteInt32Null(ParentLocationGroupId);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Id = reader.ReadInt32(nameof(Id), Id);
			LocationGroupIds = reader.ReadObject(nameof(LocationGroupIds), LocationGroupIds);
			LocationIds = reader.ReadObject(nameof(LocationIds), LocationIds);
			Name = reader.ReadString(nameof(Name), Name);
			// An absent element gives null, not the current value, matching the
			// XmlSerializeDefault(null) attribute.
			ParentLocationGroupId = reader.ReadInt32Null(nameof(ParentLocationGroupId), default(int?));
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32(nameof(Id), Id);
			writer.WriteObject(nameof(LocationGroupIds), LocationGroupIds);
			writer.WriteObject(nameof(LocationIds), LocationIds);
			writer.WriteString(nameof(Name), Name);
			writer.WriteInt32Null(nameof(ParentLocationGroupId), ParentLocationGroupId);
		}
		#endregion
	}
}
