/*
 * Describes a price change for one item: its id, name, current and original prices, and a list of
 * component price changes that in turn hold per-item overrides. Both prices are kept at two
 * decimal places. Read and Write share one binary layout in which the component list comes before
 * the scalar fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ItemPriceChange : KeyedSettingsObject
    {
        #region Fields

        private int _itemId;
        private string _name;
        private decimal? _price;
        private decimal? _originalPrice;

        public ItemPriceChange()
        {
            ComponentPriceChanges = new List<ComponentPriceChange>();
        }
        #endregion Fields

        #region Properties

        [DataMember]
        public List<ComponentPriceChange> ComponentPriceChanges { get; set; }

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
        public string Name
        {
            get { return _name; }

            set
            {
                SetProperty(ref _name, value, nameof(Name));
            }
        }

        [DataMember]
        public decimal? Price
        {
            get
            {
                // Rounds again on the way out because Read fills the field directly, without the
                // setter's rounding; Math.Round uses round-half-to-even by default, so 2.345
                // returns 2.34 and 2.355 returns 2.36.
                if(_price.HasValue)
                    return Math.Round(_price.Value, 2);
                return _price;
            }

            set
            {
                // Stores the rounded value, so assigning 10.005 keeps 10.00 and assigning null
                // keeps null.
                SetProperty(ref _price, value.HasValue ? Math.Round(value.Value, 2) : value, nameof(Price));
            }
        }

        [DataMember]
        public decimal? OriginalPrice
        {
            get
            {
                if (_originalPrice.HasValue)
                    return Math.Round(_originalPrice.Value, 2);
                return _originalPrice;
            }

            set
            {
                SetProperty(ref _originalPrice, value.HasValue ? Math.Round(value.Value, 2) : value, nameof(OriginalPrice));
            }
        }

        #endregion Properties

        #region Methods

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Rebuilds the list from a count prefix followed by that many nested objects,
            // replacing whatever list the constructor created.
            var countOfComponentPriceChanges = reader.ReadInt32();

            ComponentPriceChanges = new List<ComponentPriceChange>(countOfComponentPriceChanges);

            for (int i = 0; i < countOfComponentPriceChanges; i++)
            {
                ComponentPriceChange componentPriceChange = reader.ReadObject<ComponentPriceChange>();
                ComponentPriceChanges.Add(componentPriceChange);
            }

            _itemId = reader.ReadInt32();
            _name = reader.ReadString();
            _price = reader.ReadDecimalNull();
            _originalPrice = reader.ReadDecimalNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(ComponentPriceChanges.Count);
            foreach (ComponentPriceChange componentPriceChange in ComponentPriceChanges)
            {
                writer.WriteObject(componentPriceChange);
            }

            writer.WriteInt32(_itemId);
            // A null name is written as an empty string, so it reads back as an empty string
            // rather than null.
            writer.WriteString(_name ?? string.Empty);
            // Writes the raw field, so a value with more than two decimals that came in through
            // Read goes out with those decimals.
            writer.WriteDecimalNull(_price);
            writer.WriteDecimalNull(_originalPrice);
        }

        #endregion Methods
    }
}
