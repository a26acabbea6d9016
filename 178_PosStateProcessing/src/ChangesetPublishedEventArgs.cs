using System;

namespace Pos.State.Processing
{
    /// <summary>
    /// Contains the event arguments for the <see cref="IEventProcessorManager.ChangesetPublished"/> event.
    /// </summary>
    public class ChangesetPublishedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the ID of the Changeset package.
        /// </summary>
        public Guid ChangesetPackageId { get; }

        /// <summary>
        /// Gets the ID of the location where the changeset was published from.
        /// </summary>
        public Guid LocationId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangesetPublishedEventArgs"/> class.
        /// </summary>
        /// <param name="changesetPackageId">The ID of the Changeset package.</param>
        /// <param name="locationId">The ID of the location where the Changeset was published from.</param>
        public ChangesetPublishedEventArgs(Guid changesetPackageId, Guid locationId)
        {
            // Both IDs are stored as given, with no check against Guid.Empty.
            ChangesetPackageId = changesetPackageId;
            LocationId = locationId;
        }
    }
}
