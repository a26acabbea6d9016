using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    /// Contains the details of the collision
    /// </summary>
    public class CollisionDetails
    {
        /// <summary>
        /// The unique identifier of the package that published
        /// </summary>
        public Guid PackageId { get; set; }

        /// <summary>
        /// The name of the changeset
        /// </summary>
        public string PackageName { get; set; }

        /// <summary>
        /// A null value means the package published immediately; see IsImmediate.
        /// </summary>
        public DateTime? ScheduledDate { get; set; }

        /// <summary>
        /// Tells whether the package publish immediately or scheduled to be published at a later date.
        /// </summary>
        public bool IsImmediate { get => ScheduledDate == null; }
    }
}
