/*
 * Stores a count with its price on top of the keyed base object; both are data-contract members
 * and are streamed by Read/Write after the base fields.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ModifierGroupPriceTier : KeyedSettingsObject
    {
        /// <summary>
        /// Byte, so a count runs from 0 to 255.
        /// </summary>
        private byte _count;

        [DataMember]
        public byte Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }

        private decimal _price;

        [DataMember]
        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        #region Read/Write

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Reads in the same order Write emits: base, count, price. Assigning the fields
            // directly keeps loading out of SetProperty.
            _count = reader.ReadByte();
            _price = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByte(_count);
            writer.WriteDecimal(_price);
        }

        #endregion
    }
}
