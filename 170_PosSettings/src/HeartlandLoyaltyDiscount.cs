/*
 * Pairs a discount id with a decimal point value as a keyed settings entry, and serialises both
 * after the KeyedSettingsObject base fields, id first and then value.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class HeartlandLoyaltyDiscount : KeyedSettingsObject
    {
        private int _discountId;
        private decimal _pointValue;

        /// <summary>
        /// A fixed upper bound of 999999999.99 exposed statically. Neither the PointValue setter
        /// nor Read applies it.
        /// </summary>
        public static decimal MaxValuePoint
        {
            get { return 999999999.99M; }
        }

        [DataMember]
        public int DiscountId
        {
            get { return _discountId; }
            set { SetProperty(ref _discountId, value); }
        }

        [DataMember]
        public decimal PointValue
        {
            get { return _pointValue; }
            set { SetProperty(ref _pointValue, value); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _discountId = reader.ReadInt32();
            _pointValue = reader.ReadDecimal();
        }
        /// <summary>
        /// Must emit the same sequence that Read consumes.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_discountId);
            writer.WriteDecimal(_pointValue);
        }
    }
}
