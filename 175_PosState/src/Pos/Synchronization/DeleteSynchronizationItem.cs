/*
 * Marks a keyed synchronization item as a Delete, which carries only a string key and no data
 * payload.
 */
using System;

namespace Pos.Synchronization
{
    public class DeleteSynchronizationItem : KeyedSynchronizationItem
    {
        #region ctor

        public DeleteSynchronizationItem()
            : base(SynchronizationItemType.Delete)
        {
        }

        public DeleteSynchronizationItem(String key)
            : base(SynchronizationItemType.Delete, key)
        {
        }

        #endregion
    }
}
