/*
 * Pairs the request context with package status details keyed by Guid.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class LocationPublishPackageResponse
	{
		public CommonContext Context { get; set; }
		public Dictionary<Guid, PackageStatusDetails> Status { get; set; }
	}
}
