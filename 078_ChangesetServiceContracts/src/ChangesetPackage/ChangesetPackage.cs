/*
 * Holds a request to publish a set of changesets: the changesets, their target locations,
 * notification recipients, scheduling flags and the identity behind it. Constructors set
 * timestamps, identity or both, and SetUserIdentity demands that at least one of the user id and
 * web-service account id is non-empty. ISerialize writes and reads the fields in one fixed order,
 * which leaves out the created and modified timestamps. Clone copies the package memberwise and
 * gives it its own ChangesetCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Syrator.Foundation;

namespace ChangesetService.Contracts.ChangesetPackage
{

	[Serializable]
	[DataContract]
    public class ChangesetPackage : IChangesetPackage, ISerialize
	{
	    [DataMember] public List<string> NotificationList { get; set; } = new List<string>();

	    [DataMember] public TargetsCollection Targets { get; set; } = new TargetsCollection();

	    [DataMember] public ChangesetCollection Changesets { get; set; } = new ChangesetCollection();
		public ChangesetPackage()
        {
        }
        /// <summary>
        /// With explicit null or empty ids for both, SetUserIdentity throws; a bare new
        /// ChangesetPackage() resolves to the parameterless constructor instead, which sets no
        /// identity.
        /// </summary>
        public ChangesetPackage(Guid? userId = null, Guid? wsAccountId = null) 
        {
            SetUserIdentity(userId, wsAccountId);
        }

        public ChangesetPackage(DateTime created, DateTime modified)
        {
            this.CreatedTimestamp = created;
            this.ModifiedTimestamp = modified;
        }

        public ChangesetPackage(DateTime created, DateTime modified, Guid userId, Guid wsAccountId)
        {
            this.CreatedTimestamp = created;
            this.ModifiedTimestamp = modified;
            this.SetUserIdentity(userId, wsAccountId);
        }

		public ChangesetPackage Clone()
		{
			// MemberwiseClone leaves Targets and NotificationList shared with the original; only
			// Changesets is copied, and that copy still shares its bodies.
			var clonedPackage = (ChangesetPackage)this.MemberwiseClone();
		    clonedPackage.Changesets = this.Changesets.Clone();

		    return clonedPackage;
		}

		[DataMember] public Guid Id { get; set; }

		/// <summary>
		/// An unsaved package is recognised by the empty Guid as Id.
		/// </summary>
		public bool IsNew => Id == Guid.Empty;

		[DataMember] public PackageSources Source { get; set; }
		[DataMember] public String Name { get; set; }

		[DataMember] public String Notes { get; set; }

		[DataMember] public Guid UserId { get; set; }
        [DataMember] public Guid WebServiceAccountId { get; set; }

		[DataMember] public DateTime CreatedTimestamp { get; set; }

		[DataMember] public DateTime ModifiedTimestamp { get; set; }

		[DataMember] public bool AutoResolveErrors { get; set; }
		[DataMember] public bool IsImmediatePublish { get; set; }
		[DataMember] public DateTime TargetPublishBusinessDate { get; set; }
		[DataMember] public DateTime? TargetPublishDateTimeUtc { get; set; }

        /// <summary>
        /// Stored and serialized on its own, not derived from Changesets.Count.
        /// </summary>
        [DataMember] public int ChangesetCount { get; set; }

        #region Overrides
        public override int GetHashCode()
		{
			// An empty Id contributes Int32.MinValue, and each flag contributes a different
			// constant for true and false. Name, Notes, Source, identity and schedule do not
			// affect the hash.
			return 1 ^ 
				(Id != Guid.Empty ? Id.GetHashCode() : Int32.MinValue) ^ 
				CreatedTimestamp.GetHashCode() ^ 
				ModifiedTimestamp.GetHashCode() ^ 
				(AutoResolveErrors ? 1 : -1) ^ 
				(IsImmediatePublish ? 11 : -11) ^ 
				Targets.GetHashCode() ^ 
				Changesets.GetHashCode();
		}
		#endregion


		#region ISerialize
		/// <summary>
		/// Must mirror Write field for field; the created and modified timestamps are not in the
		/// stream, so they keep whatever value the instance already had.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadGuid();

			// Source travels as one byte, so PackageSources values must fit in 0 to 255.
			Source = (PackageSources)reader.ReadByte();

			Name = reader.ReadString();
			Notes = reader.ReadStringNull();

			var notificationListCount = reader.ReadInt32();
			NotificationList = new List<string>(notificationListCount);
			for (var i = 0; i < notificationListCount; i++)
				NotificationList.Add(reader.ReadString());

			UserId = reader.ReadGuid();
            WebServiceAccountId = reader.ReadGuid();

			AutoResolveErrors = reader.ReadBoolean();
			IsImmediatePublish = reader.ReadBoolean();
			
			TargetPublishBusinessDate = reader.ReadDateTime();
			TargetPublishDateTimeUtc = reader.ReadDateTimeNull();

			ChangesetCount = reader.ReadInt32();

			Targets = reader.ReadObject<TargetsCollection>();
            Changesets = reader.ReadObject<ChangesetCollection>();
		}
		
		/// <summary>
		/// Order here defines the stream format; any change must be made in Read too.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteGuid(Id);

			writer.WriteByte((byte)Source);

			writer.WriteString(Name);
			writer.WriteStringNull(Notes);

			writer.WriteInt32(NotificationList.Count);
			foreach (var email in NotificationList)
				writer.WriteString(email);
			
			writer.WriteGuid(UserId);
            writer.WriteGuid(WebServiceAccountId);

			writer.WriteBoolean(AutoResolveErrors);
			writer.WriteBoolean(IsImmediatePublish);

			writer.WriteDateTime(TargetPublishBusinessDate);
			writer.WriteDateTimeNull(TargetPublishDateTimeUtc);

			writer.WriteInt32(ChangesetCount);

            writer.WriteObject(Targets);
            writer.WriteObject(Changesets); 
        }
		#endregion

		/// <summary>
		/// Throws only when both ids are null or empty; otherwise a null id is stored as
		/// Guid.Empty, so (null, X) gives an empty UserId and a WebServiceAccountId of X.
		/// </summary>
		public void SetUserIdentity(Guid? userId, Guid? wsAccountId)
        {
            if ((!userId.HasValue || userId.Value == Guid.Empty) &&
                (!wsAccountId.HasValue || wsAccountId.Value == Guid.Empty))
            {
                throw new ArgumentException("Either UserId or WebServiceAccountId must be known. Can not continue with empty/default values for both parameters!");
            }

            this.UserId = userId ?? Guid.Empty;
            this.WebServiceAccountId = wsAccountId ?? Guid.Empty;
        }

        /// <summary>
        /// A default timestamp prints as Now or Never. The schedule prints Now for an immediate
        /// publish, otherwise the UTC time if set, else the business date.
        /// </summary>
        public override string ToString()
        {
			var sb = new StringBuilder();
			
            sb.AppendLine($"Changeset Package ({Name ?? "Unnamed"}):");
			sb.AppendLine($" Id: {Id} (Is New ? = {IsNew}),");
			sb.AppendLine($" Source: {Source}");
			sb.AppendLine($" Changeset(s): {Changesets?.Count},");
			sb.AppendLine($" Target Location(s): {Targets?.Locations.Count()},");
			// Append, not AppendLine, so the user and account ids continue on the same line as the
			// created time.
			sb.Append($" Created (UTC/GMT): " + (CreatedTimestamp != default(DateTime) ? CreatedTimestamp.ToString() : "Now"));
			sb.AppendLine($" by User: {UserId}, WebServiceAccount: {WebServiceAccountId},");
			sb.AppendLine($" Modified (UTC/GMT): " + (ModifiedTimestamp != default(DateTime) ? ModifiedTimestamp.ToString() : "Never") + ",");
			sb.AppendLine($" Notification(s): {NotificationList?.Count ?? 0} email(s),");
			sb.AppendLine(" Requires Automatic Error-Resolution: " + (AutoResolveErrors ? "Yes" : "No") + ",");
			sb.Append(" Schedule (UTC/GMT): " + (IsImmediatePublish ? "Now" : TargetPublishDateTimeUtc?.ToString() ?? TargetPublishBusinessDate.ToString()));
			sb.AppendLine(" (" + (IsImmediatePublish ? "Immediate" : "Future") + "),");
			sb.AppendLine(" Notes: " + (Notes ?? "N/A"));

            return sb.ToString();
        }
    }
}
