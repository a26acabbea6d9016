/*
 * Holds the inputs and output of one package publish: the dataset and location settings to check
 * against, id lists and a group id for validation, the published changeset ids, and the event set
 * on success.
 */
namespace Pos.Settings.ChangesetPackages.Publish
{
    using System;
    using System.Collections.Generic;
    using Pos.State.Events;
    using Pos.State;

    public class ChangesetPackagePublisherArg
    {
        public ChangesetPublishedEvent ChangesetPublishedEvent { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this is a scheduled changeset package publish.
        /// </summary>
        public bool IsScheduledChangesetPackagePublish { get; set; }

        public DataSet DataSet { get; set; }

        public ILocationSettings LocationSettings { get; set; }

        public List<int> ImageIds { get; set; }

        /// <summary>
        /// Starts as an empty set.
        /// </summary>
        public HashSet<int> PublishedChangesetIds { get; set; } = new HashSet<int>();

        public List<int> SoundIds { get; set; }

        public List<Guid> WebContentIds { get; set; }

        public List<Guid> LocationIds { get; set; }

        public Guid GroupId { get; set; }
    }
}
