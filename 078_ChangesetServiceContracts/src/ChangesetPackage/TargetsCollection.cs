/*
 * Holds the set of target location ids; because it is a HashSet, a repeated id is stored once. The
 * list and array constructors reject null or empty input, while AddTargetLocation and ISerialize
 * add ids without any checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    ///     List of all locations the package will be published to
    /// </summary>
	[Serializable]
	[DataContract]
	public class TargetsCollection : HashSet<Guid>, ISerialize
	{
	    /// <summary>
        ///     Empty Constructor
	    /// </summary>
	    public TargetsCollection(){}

        /// <summary>
        ///     Standard contructor that creates a valid package of targets
        /// </summary>
        public TargetsCollection(List<Guid> targetLocationIds)
        {
            // The array constructor calls ToList before this check, so a null array throws
            // ArgumentNullException there instead.
            if (targetLocationIds == null || targetLocationIds.Count == 0)
                throw new ArgumentException("At least 1 Target Location must be specified.");

            targetLocationIds.ForEach(p => Add(p));
        }

        public TargetsCollection(Guid[] targetLocationIds)
            : this (targetLocationIds.ToList()){ }

        /// <summary>
        /// Returns the set itself, not a copy, and is left out of the data contract.
        /// </summary>
        [IgnoreDataMember]
        public IEnumerable<Guid> Locations => this;

	    public void AddTargetLocation(Guid locationId)
		{
			Add(locationId);
		}

		#region Overrides
		/// <summary>
		/// XOR makes the hash independent of iteration order; it is seeded with Count (1 if empty),
		/// and each id adds 1 + its own hash.
		/// </summary>
		public override int GetHashCode()
		{
			// http://stackoverflow.com/questions/113361/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
			int hash = Count.GetHashCode();
			if (hash == 0) hash = 1;

			foreach (var key in this)
				hash ^= 1 + key.GetHashCode();

			return hash;
		}
		#endregion

		#region ISerialize
		/// <summary>
		/// Adds onto existing contents; a repeated id in the stream is dropped.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			var itemsCount = reader.ReadInt32();
			for (var i = 0; i < itemsCount; i++)
				this.Add(reader.ReadGuid());
		}

		/// <summary>
		/// Format is an Int32 count followed by that many Guids.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var locationId in this)
				writer.WriteGuid(locationId);
		}
		#endregion

	}
}
