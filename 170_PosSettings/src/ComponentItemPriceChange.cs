/*
 * Holds a price override for one item inside a component and stores it as a fixed binary sequence:
 * the base object's data, then the item id as a 32-bit integer, then the nullable price.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    public class ComponentItemPriceChange : KeyedSettingsObject
    {
        #region Fields

        private int _itemId;
        private decimal? _price;

        #endregion Fields

        #region Properties

        [DataMember]
        public int ItemId
        {
            get { return _itemId; }

            set
            {
                SetProperty(ref _itemId, value, nameof(ItemId));
            }
        }

        [DataMember]
        public decimal? Price
        {
            get
            {
                return _price;
            }

            set
            {
                SetProperty(ref _price, value, nameof(Price));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Fields must be read in exactly the order Write emits them, after the base data; a null
        /// price round-trips as null.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _itemId = reader.ReadInt32();
            _price = reader.ReadDecimalNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_itemId);
            writer.WriteDecimalNull(_price);
        }

        #endregion Methods
    }
}
