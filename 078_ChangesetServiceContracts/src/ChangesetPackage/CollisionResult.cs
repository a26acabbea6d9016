using System.Collections.Generic;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    /// Contains the results from the collisions.
    /// </summary>
    public class CollisionResult
    {
        /// <summary>
        /// Summaries starts out empty so callers can append to it without a null check.
        /// </summary>
        public CollisionResult()
        {
            Summaries = new List<CollisionSummary>();
        }

        public List<CollisionSummary> Summaries { get; set; }
    }
}
