using System;
using System.Linq;
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents the target of a changeset, where a changeset is applied.
	/// </summary>
	[Serializable]
	public class ChangesetLocation : ISerialize
	{
		/// <summary>
		/// Audits.
		/// </summary>
		[SerializeNull]
		public ChangesetLocationAudits Audits { get; set; }

		/// <summary>
		/// No longer supported. Always <c>true</c>. Added in version one.
		/// </summary>
		public bool Active { get; set; }
		
		/// <summary>
		/// The identifier for the location row in the local database.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The LocationId to which the settings are published.
		/// </summary>
		public Guid LocationId { get; set; }

		/// <summary>
		/// The last time a publish attempt was made.
		/// </summary>
		public DateTimeOffset? LastPublishAttemptTime { get; set; }

		/// <summary>
		/// Error that may have occurred during last publish attempt.
		/// </summary>
		[SerializeIgnore]
		public Publish.ChangesetLocationPublishError PublishError { get; set; }
		
		/// <summary>
		/// The number of times a publish to this location has been attempted.
		/// </summary>
		public int PublishAttemptCount { get; set; }

		/// <summary>
		/// Destination status of publish.
		/// </summary>
		public ChangesetPublishDestination? PublishDestination { get; set; }
		
		/// <summary>
		/// Publish status.
		/// </summary>
		public ChangesetPublishStatus PublishStatus { get; set; }

		/// <summary>
		/// No longer supported. Added in version one.
		/// </summary>
		public bool Saved { get; set; }
		
		/// <summary>
		/// Used during the process of applying changes.
		/// </summary>
		public bool ChangeProcessed { get; set; }

		/// <summary>
		/// If the <see cref="ChangesetLocation"/> has been published <see cref="ChangesetLocation"/>.<see cref="PublishStatus"/>.Published.
		/// </summary>
		[SerializeIgnore]
		public bool Published => PublishStatus == ChangesetPublishStatus.Published;

		/// <summary>
		/// Fields are read in a fixed order that must match Write exactly; reordering either side
		/// breaks every stream written earlier.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.Active = reader.ReadBoolean();
			this.Audits = reader.ReadObjectNull<ChangesetLocationAudits>();
			this.Id = reader.ReadInt32();
			this.LastPublishAttemptTime = reader.ReadDateTimeOffsetNull();
			this.LocationId = reader.ReadGuid();
			this.PublishAttemptCount = reader.ReadInt32();
			// The destination travels as a nullable Int32, so a missing value round-trips as null
			// rather than the enum's zero member.
			var publishDestination = reader.ReadInt32Null();
			this.PublishDestination = publishDestination == null ? null : (ChangesetPublishDestination?)publishDestination.GetValueOrDefault();
			// The status is stored as one byte, so ChangesetPublishStatus values must stay within
			// 0 to 255.
			this.PublishStatus = (ChangesetPublishStatus)reader.ReadByte();
			this.Saved = reader.ReadBoolean();
			this.ChangeProcessed = reader.ReadBoolean();
		}

		/// <summary>
		/// PublishError and Published are not written here, so they are not restored on read.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.Active);
			writer.WriteObjectNull(this.Audits);
			writer.WriteInt32(this.Id);
			writer.WriteDateTimeOffsetNull(this.LastPublishAttemptTime);
			writer.WriteGuid(this.LocationId);
			writer.WriteInt32(this.PublishAttemptCount);
			// Mirrors Read: null stays null, and any other value is written as its underlying
			// integer.
			writer.WriteInt32Null(this.PublishDestination == null ? null : (int?)this.PublishDestination.GetValueOrDefault());
			writer.WriteByte((byte)this.PublishStatus);
			writer.WriteBoolean(this.Saved);
			writer.WriteBoolean(this.ChangeProcessed);
		}
	}

	/// <summary>
	/// List of <see cref="ChangesetLocation"/>.
	/// </summary>
	[Serializable]
	public class ChangesetLocations : List<ChangesetLocation>, ISerialize
	{
		/// <summary>
		/// The stream holds a count followed by that many location objects, in list order.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();

			// ReSharper disable once RedundantAssignment
			this.Capacity = count;

			for (var i = 0; i < count; ++i)
			{
				var item = reader.ReadObject<ChangesetLocation>();

				this.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}
	}
}
