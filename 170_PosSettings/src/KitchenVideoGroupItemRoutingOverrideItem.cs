/*
 * Extends the keyed settings base with one integer item id, held in a backing field that is
 * changed through SetProperty.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class KitchenVideoGroupItemRoutingOverrideItem : KeyedSettingsObject
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                SetProperty(ref _itemId, value, "ItemId");
            }
        }
        private int _itemId;
        /// <summary>
        /// Base fields come first in both Read and Write, then the id as one 32-bit integer. Read
        /// sets the field directly, so SetProperty does not run during a load.
        /// </summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _itemId = reader.ReadInt32();
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_itemId);
        }
    }
}
