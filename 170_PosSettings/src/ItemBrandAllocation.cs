/*
 * Stores one brand id and a decimal weight for an item and streams them after the
 * KeyedSettingsObject base data: first the id as an Int32, then the weight as a decimal. Read and
 * Write must keep that order. The weight is kept exactly as given, with no rounding.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ItemBrandAllocation : KeyedSettingsObject
    {
        private int _brandId;
        private decimal _weight;

        [DataMember]
        public int BrandId
        {
            get => this._brandId;
            set => this.SetProperty(ref this._brandId, value, "BrandId");
        }

        [DataMember]
        public decimal Weight
        {
            get => this._weight;
            set => this.SetProperty(ref this._weight, value, "Weight");
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._brandId = reader.ReadInt32();
            this._weight = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._brandId);
            writer.WriteDecimal(this._weight);
        }
    }
}
