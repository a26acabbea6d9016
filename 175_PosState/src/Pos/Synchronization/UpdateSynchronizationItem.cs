/*
 * Marks a data-carrying synchronization item as an Update: both constructors pass
 * SynchronizationItemType.Update, and the byte array, when given, becomes the payload.
 */
namespace Pos.Synchronization
{
    public class UpdateSynchronizationItem : DataSynchronizationItem
    {
        #region ctor

        public UpdateSynchronizationItem()
            : base(SynchronizationItemType.Update)
        {
        }

        public UpdateSynchronizationItem(byte[] data)
            : base(SynchronizationItemType.Update, data)
        {
        }

        #endregion
    }
}
