using System;
using System.Collections.Generic;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    /// Contains the collision details on a location.
    /// </summary>
    public class CollisionSummary
    {
        /// <summary>
        /// Details starts out empty so callers can append to it without a null check.
        /// </summary>
        public CollisionSummary()
        {
            Details = new List<CollisionDetails>();
        }

        /// <summary>
        /// The location Id
        /// </summary>
        public Guid LocationId { get; set; }

        /// <summary>
        /// The name of the location.
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// The percentage of collisions on this location.
        /// </summary>
        public double CollisionPercentage { get; set; }

        public List<CollisionDetails> Details { get; set; }
    }
}
