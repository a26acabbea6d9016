/*
 * Pairs a modifier code id with a price as a keyed settings object, serialised as an Int32
 * followed by a decimal after the base data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
	public class ItemModifierCodePricing : KeyedSettingsObject
	{
		private int _modifiercodeId;
		private decimal _price;

        [DataMember]
        public int ModifierCodeId
        {
            get
            {
                return _modifiercodeId;
            }

            set
            {
                SetProperty(ref _modifiercodeId, value, "ModifierCodeId");
            }
        }

        [DataMember]
        public decimal Price
        {
            get
            {
                return _price;
            }

            set
            {
                SetProperty(ref _price, value, "Price");
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Field order mirrors Write exactly, id first and then price; the setters are
            // bypassed, so SetProperty is not called while loading.
            _modifiercodeId = reader.ReadInt32();
            _price = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_modifiercodeId);
            writer.WriteDecimal(_price);
        }
    }
}
