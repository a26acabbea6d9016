/*
 * Pairs a business date with a last-modified time.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class ShiftSyncTimestamp
	{
		public DateTime BusinessDate { get; set; }

		public DateTimeOffset LastModified { get; set; }
	}
}
