/*
 * Exception carrying the location, group and changeset ids both as properties and as entries in
 * the exception's Data. The parameterless constructor leaves all three as Guid.Empty and adds no
 * data.
 */
using System;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	public class ChangesetAlreadyInProgressOrPublishedException : Exception
	{
		public Guid LocationId { get; set; }

		public Guid GroupId { get; set; }

		public Guid ChangesetId { get; set; }

		public ChangesetAlreadyInProgressOrPublishedException(Guid locationId, Guid groupId, Guid changesetId)

		{
			LocationId = locationId;
			GroupId = groupId;
			ChangesetId = changesetId;

			this.AddData(nameof(GroupId), groupId);
			this.AddData(nameof(ChangesetId), changesetId);
			this.AddLocationIdData(locationId);
		}

		public ChangesetAlreadyInProgressOrPublishedException()
		{
		}
	}
}
