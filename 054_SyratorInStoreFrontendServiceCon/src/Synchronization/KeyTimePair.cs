/*
 * Pairs a string key with a time that includes its offset.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class KeyTimePair
	{
		public string Key { get; set; }
		public DateTimeOffset Time { get; set; }
	}
}
