/*
 * Marks a data-carrying synchronization item as an Add: both constructors pass
 * SynchronizationItemType.Add, and the byte array, when given, becomes the payload.
 */
namespace Pos.Synchronization
{
    public class AddSynchronizationItem : DataSynchronizationItem
    {
        #region ctor

        public AddSynchronizationItem()
            : base(SynchronizationItemType.Add)
        {
        }

        public AddSynchronizationItem(byte[] data)
            : base(SynchronizationItemType.Add, data)
        {
        }

        #endregion
    }
}
