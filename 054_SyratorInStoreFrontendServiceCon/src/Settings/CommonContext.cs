/*
 * Carries shared request context: a timestamp, a correlation id, the operation type, and the
 * group, location, retry flag and package search limits it applies to.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class CommonContext
	{
		public DateTime Timestamp { get; set; }
		public string CorrelationId { get; set; }
		public RequestTypes Operation { get; set; }
		public Guid ContextGroupId { get; set; }
		public Guid ContextLocationId { get; set; }
		public bool ContextIsRetry { get; set; }
		/// <summary>
		/// These limits are non-nullable, so an unset limit reads as the default date or empty
		/// Guid.
		/// </summary>
		public DateTime ContextPackageSearchLimitedToDate { get; set; }
		public Guid ContextPackageSearchLimitedToPackageId { get; set; }
		public PackageQueryScope ContextQueryScope { get; set; }
	}
}
