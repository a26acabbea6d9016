/*
 * Describes a price change for one component, carrying its own nullable price plus a list of
 * per-item overrides. Write stores the base data, the component id, a count, each nested item
 * object, and finally the price. Read consumes the same sequence and rebuilds the list, so any
 * change to one method must be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    public class ComponentPriceChange : KeyedSettingsObject
    {
        #region Fields

        private int _componentId;
        private decimal? _price;

        public ComponentPriceChange()
        {
            // Starts with an empty list so Write can take Count on a freshly built object; a null
            // assigned through the public setter would make Write throw.
            ComponentItemPriceChanges = new List<ComponentItemPriceChange>();
        }
        #endregion Fields

        #region Properties

        [DataMember]
        public int ComponentId
        {
            get { return _componentId; }

            set
            {
                SetProperty(ref _componentId, value, nameof(ComponentId));
            }
        }

        [DataMember]
        public List<ComponentItemPriceChange> ComponentItemPriceChanges { get; set; }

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

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _componentId = reader.ReadInt32();

            // The count prefix sets both the list capacity and the loop length; a count of 0
            // yields an empty list, and a negative count makes the List constructor throw.
            var countOfComponentItemPriceChanges = reader.ReadInt32();

            ComponentItemPriceChanges = new List<ComponentItemPriceChange>(countOfComponentItemPriceChanges);

            for (int i = 0; i < countOfComponentItemPriceChanges; i++)
            {
                ComponentItemPriceChange componentItemPriceChange = reader.ReadObject<ComponentItemPriceChange>();
                ComponentItemPriceChanges.Add(componentItemPriceChange);
            }

            _price = reader.ReadDecimalNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_componentId);

            writer.WriteInt32(ComponentItemPriceChanges.Count);
            foreach (ComponentItemPriceChange componentItemPriceChange in ComponentItemPriceChanges)
            {
                writer.WriteObject(componentItemPriceChange);
            }

            writer.WriteDecimalNull(_price);
        }

        #endregion Methods
    }
}
