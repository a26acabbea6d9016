/*
 * Base for notify items: a list of key and timestamp pairs, created empty by the constructor along
 * with the given type.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class NotifySynchronizationItem : SynchronizationItem
	{
		public List<KeyTimestampPair> KeyTimestampPairs { get; set; }

		public NotifySynchronizationItem(SynchronizationItemType itemType) : base(itemType)
		{
			KeyTimestampPairs = new List<KeyTimestampPair>();
		}
	}
}
