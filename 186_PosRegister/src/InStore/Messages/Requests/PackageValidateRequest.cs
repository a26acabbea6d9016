using System;
using ChangesetService.Contracts.ChangesetPackage;

namespace Pos.InStore.Messages.Requests
{
    /// <summary>
    /// The changeset service's request that the location validate its pending packages, as the
    /// in-store messages carry it (mapped to and from LocationValidatePackageRequest by name).
    /// </summary>
    public class PackageValidateRequest
    {
        public bool ContextIsRetry { get; set; }
        public Guid ContextGroupId { get; set; }
        public Guid ContextLocationId { get; set; }
        public DateTime? ContextPackageSearchLimitedToDate { get; set; }
        public Guid? ContextPackageSearchLimitedToPackageId { get; set; }
        public PackageQueryScope ContextQueryScope { get; set; }
        public string CorrelationId { get; set; }
        public RequestTypes Operation { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
