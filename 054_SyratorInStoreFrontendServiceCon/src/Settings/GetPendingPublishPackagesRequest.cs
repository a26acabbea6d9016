/*
 * Asks for packages pending publish on a business date. The date and package id limits are
 * nullable, so either may be left unset.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetPendingPublishPackagesRequest
	{
		public DateTime BusinessDate { get; set; }
		public bool IsRetry { get; set; }
		public DateTime? PackageSearchLimitedToDate { get; set; }
		public Guid? PackageSearchLimitedToPackageId { get; set; }
		public PackageQueryScope QueryScope { get; set; }
		public RequestTypes RequestType { get; set; }
		public DateTimeOffset Timestamp { get; set; }
	}
}
