/*
 * Request that describes a pending-package search for a location and group, with a correlation id,
 * a retry flag, a query scope, a request type and a timestamp.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Settings;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetPendingPublishPackagesRequest
    {
        public DateTime BusinessDate { get; set; }
        public string CorrelationId { get; set; }
        public Guid GroupId { get; set; }
        public bool IsRetry { get; set; }
        public Guid LocationId { get; set; }
        /// <summary>
        /// A null value here means that no date limit or package limit was supplied, which is
        /// distinct from any real value.
        /// </summary>
        public DateTime? PackageSearchLimitedToDate { get; set; }
        public Guid? PackageSearchLimitedToPackageId { get; set; }
        public PackageQueryScope QueryScope { get; set; }
        public RequestTypes RequestType { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
