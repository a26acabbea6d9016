/*
 * Extends a location publish error with the package's status at that location and a publish status
 * per changeset id. Its ISerialize methods run the inherited Read or Write first, then append the
 * status as one byte, a count, and id/status pairs as Int32 values.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace ChangesetService.Contracts.ChangesetPackage
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(PackageStatusDetails))]
    public class PackageStatusDetails : ChangesetLocationPublishError, ISerialize
    {
        [DataMember] public PackageLocationStatus Status { get; set; }
        [DataMember] public Dictionary<int, ChangesetPublishStatus> ChangesetsStatus { get; set; } = new Dictionary<int, ChangesetPublishStatus>();

        public PackageStatusDetails(){}
        public PackageStatusDetails(PackageLocationStatus status)
        {
            Status = status;
        }

        #region ISerializeable

        void ISerialize.Read(IReader reader)
        {
            // Inherited fields come first, matching Write, so the two methods must stay in step.
            Read(reader);

            Status = (PackageLocationStatus)reader.ReadByte();
            
            var statusCount = reader.ReadInt32();
            // Replaces any existing map rather than adding to it, sized to the count that was
            // read.
            ChangesetsStatus = new Dictionary<int, ChangesetPublishStatus>(statusCount);
            for (var i = 0; i < statusCount; i++)
            {
                var changesetId = reader.ReadInt32();
                // Statuses are stored as Int32 here, while Status above uses a single byte.
                var itemStatus = (ChangesetPublishStatus)reader.ReadInt32();

                ChangesetsStatus.Add(changesetId, itemStatus);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);

            writer.WriteByte((byte)Status);

            writer.WriteInt32(ChangesetsStatus.Count);
            foreach (var item in ChangesetsStatus)
            {
                var key = item.Key;
                writer.WriteInt32(key);

                var value = item.Value;
                writer.WriteInt32((int)value);
            }
        }
        #endregion

        /// <summary>
        /// Prints only a header and the inherited text; Status and the per-changeset map are not
        /// included.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine();
            sb.AppendLine("PackageStatusDetails");
            sb.AppendLine(base.ToString());
            sb.AppendLine();

            return sb.ToString();
        }
    }
}
