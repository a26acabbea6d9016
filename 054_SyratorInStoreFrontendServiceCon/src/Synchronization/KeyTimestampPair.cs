/*
 * Pairs a string key with a timestamp; notify items hold lists of these.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class KeyTimestampPair
	{
		public string Key { get; set; }

		public DateTimeOffset Timestamp { get; set; }
	}
}
