/*
 * Models locations and the group that owns them, each with a binary form for the ISerialize
 * reader/writer pair. GroupLocation holds one location's id, name, number, public id, status and
 * the ids of the location groups it is assigned to. GroupLocationCollection is a list of these,
 * written as a count followed by each item, and can map between Guid ids and integer public ids.
 * Location names a group and owns a GroupLocationCollection. Each Read must consume fields in
 * exactly the order its Write emits them, since the stream carries no field names.
 */
#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;
using Syrator.Foundation;

#endregion

// ReSharper disable once CheckNamespace
namespace Pos.Groups
{
    [Serializable]
    public class GroupLocation : ISerialize
    {
        #region Constructors

        public GroupLocation()
        {
        }

        /// <summary>
        /// A location known only by id and name (the frontend service's group location lookup).
        /// </summary>
        public GroupLocation(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public GroupLocation(Guid id, string name, int number, int publicId, IdList assignedLocationGroups, LocationStatus status)
        {
            Id = id;
            Name = name;
            Number = number;
            PublicId = publicId;

            AssignedLocationGroups = assignedLocationGroups;
            Status = status;
        }

        #endregion

        #region Properties

        public Guid Id { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }
        /// <summary>
        /// Used to identify the location outside of this system.
        /// </summary>
        public int PublicId { get; set; }

        /// <summary>
        /// Starts as an empty IdList, so a location built by either of the first two constructors
        /// never has a null list; the six-argument constructor replaces it with whatever it is
        /// given.
        /// </summary>
        public IdList AssignedLocationGroups { get; set; } = new IdList();

        public LocationStatus Status { get; set; }

        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        /// <summary>
        /// The nested IdList is read first, before Id, to match Write; reordering either side alone
        /// shifts every later field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AssignedLocationGroups = reader.ReadObject<IdList>();
            Id = reader.ReadGuid();
            Name = reader.ReadString();
            Number = reader.ReadInt32();
            PublicId = reader.ReadInt32();
            // Status travels as a single byte, so only enum values from 0 to 255 survive a round
            // trip.
            Status = (LocationStatus) reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(AssignedLocationGroups);
            writer.WriteGuid(Id);
            writer.WriteString(Name);
            writer.WriteInt32(Number);
            writer.WriteInt32(PublicId);
            writer.WriteByte((byte) Status);
        }

        #endregion

        #endregion
    }

    [Serializable]
    public class GroupLocationCollection : List<GroupLocation>, ISerialize
    {
        /// <summary>
        /// 3.9 did not have PublicId
        /// This will translate a public id to location id
        /// </summary>
        public Guid TranslateToId(int publicId)
        {
            // Returns the first match in list order, so when two locations share a PublicId the
            // earlier one wins; with no match the result is Guid.Empty. Example: items with
            // PublicIds 4 and 9, asking for 9 returns the second item's Id.
            GroupLocation location = this.FirstOrDefault(i => i.PublicId == publicId);
            if (location == null)
                return Guid.Empty;
            return location.Id;
        }

        /// <summary>
        /// 3.9 did not have PublicId
        /// This will translate a location id to public id
        /// </summary>
        public int TranslateToPublicId(Guid id)
        {
            // With no match this returns 0, so a caller cannot tell an unknown id from a location
            // whose PublicId really is 0.
            GroupLocation location = this.FirstOrDefault(i => i.Id == id);
            if (location == null)
                return 0;
            return location.PublicId;
        }

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int length = reader.ReadInt32();
            // Presizing expects the collection to be empty, because setting Capacity below the
            // current Count, or to a negative count, throws ArgumentOutOfRangeException.
            Capacity = length;
            for (int i = 0; i < length; i++)
            {
                GroupLocation item = reader.ReadObject<GroupLocation>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (GroupLocation location in this)
                writer.WriteObject(location);
        }

        #endregion

        #endregion
    }

    public class GroupNotFoundException : Exception
    {
        #region Constructors

        public GroupNotFoundException()
        {
        }

        #endregion
    }

    [Serializable]
    public class Location : ISerialize
    {
        #region Constructors

        public Location()
        {
            // Only this constructor creates an empty collection; the four-argument one stores the
            // collection it is given.
            Locations = new GroupLocationCollection();
        }

        public Location(Guid id, string name, GroupLocationCollection locations, string customerPortalName)
        {
            Id = id;
            Name = name;
            Locations = locations;
            CustomerPortalName = customerPortalName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters are private, so these values change only through a constructor or
        /// ISerialize.Read.
        /// </summary>
        public string CustomerPortalName { get; private set; }

        public Guid Id { get; private set; }

        public GroupLocationCollection Locations { get; private set; }

        public string Name { get; private set; }

        #endregion

        #region Explicitly Implemented Interfaces

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadGuid();
            Locations = reader.ReadObject<GroupLocationCollection>();
            Name = reader.ReadString();
            CustomerPortalName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(Id);
            writer.WriteObject(Locations);
            writer.WriteString(Name);
            writer.WriteString(CustomerPortalName);
        }

        #endregion

        #endregion
    }
}
