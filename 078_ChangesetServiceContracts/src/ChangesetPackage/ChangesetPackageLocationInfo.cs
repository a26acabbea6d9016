/*
 * Carries the publish state of one package at one location: both ids, the location name, a status
 * with its timestamp, an error count and whether publishing was attempted. Every property is a
 * DataMember, so all of them travel through data contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts.ChangesetPackage
{
    [DataContract]
    public class ChangesetPackageLocationInfo
    {
        /// <summary>
        /// Parameterless form for serializers and object initializers; leaves every field at its
        /// default.
        /// </summary>
        public ChangesetPackageLocationInfo() { }

        public ChangesetPackageLocationInfo(Guid packageId, Guid locationId, string locationName, PackageLocationStatus status, DateTime statusTimestamp, int errorsCount, bool hasAttemptedPublish)
        {
            PackageId = packageId;
            LocationId = locationId;
            LocationName = locationName;
            Status = status;
            StatusTimestamp = statusTimestamp;
            ErrorsCount = errorsCount;
            HasAttemptedPublish = hasAttemptedPublish;
        }

        [DataMember] public Guid PackageId { get; set; }
        [DataMember] public Guid LocationId { get; set; }
        [DataMember] public string LocationName { get; set; }

        [DataMember] public PackageLocationStatus Status { get; set; }
        [DataMember] public DateTime StatusTimestamp { get; set; }

        /// <summary>
        /// Virtual, so a derived type may supply the count itself.
        /// </summary>
        [DataMember] public virtual int ErrorsCount { get; set; }
        [DataMember] public bool HasAttemptedPublish { get; set; }
    }
}
