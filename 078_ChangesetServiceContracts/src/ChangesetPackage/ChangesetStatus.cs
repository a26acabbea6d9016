using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    /// Immutable per-location status; every value is set once in the constructor and has only a
    /// getter.
    /// </summary>
    public class ChangesetStatus
    {
        public string Audits { get; }

        public string LocationGroup { get; }

        public Guid LocationId { get; }

        public string LocationName { get; }

        /// <summary>
        /// Nullable, so a location can be reported before it has any package status.
        /// </summary>
        public byte? Status { get; }

        public string StatusText { get; }

        /// <summary>
        /// Constructs an immutable ChangesetStatus
        /// </summary>
        /// <param name="audits">The audits for the changeset as JSON string, if applicable</param>
        /// <param name="locationGroup">The location group name for the associated locationId, if applicable</param>
        /// <param name="locationId">The unique identifier for this package location</param>
        /// <param name="locationName">The name of the changeset location</param>
        /// <param name="status">The Changeset Package Status id for this package location</param>
        /// <param name="statusText">The Changeset Package Status text for this package location</param>
        public ChangesetStatus(string audits, string locationGroup, Guid locationId, string locationName, byte? status, string statusText)
        {
            Audits = audits;
            LocationGroup = locationGroup;
            LocationId = locationId;
            LocationName = locationName;
            Status = status;
            StatusText = statusText;
        }
    }
}
