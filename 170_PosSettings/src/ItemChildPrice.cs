/*
 * Pairs a child price id with a decimal price and streams them after the KeyedSettingsObject base
 * data: first the id as an Int32, then the price as a decimal. Read and Write must keep that
 * order. Unlike Item.Price, this price is rounded neither on set nor on get, so 1.005 stays 1.005.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ItemChildPrice : KeyedSettingsObject
    {
        private int _childPriceId;
        private decimal _price;

        [DataMember]
        public int ChildPriceId
        {
            get => this._childPriceId;
            set => this.SetProperty(ref this._childPriceId, value, "ChildPriceId");
        }

        [DataMember]
        public decimal Price
        {
            get => this._price;
            set => this.SetProperty(ref this._price, value, "Price");
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._childPriceId = reader.ReadInt32();
            this._price = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._childPriceId);
            writer.WriteDecimal(this._price);
        }
    }
}
