/*
 * One tax applied to an order item: the tax id, the amount, and whether the amount is already
 * included in the price. Values are fixed after construction and change only when the binary or
 * XML Read overwrites the private fields.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Foundation;

    public class OrderItemTax : ObjectBaseInt32
    {
        /// <summary>
        /// The XML default attributes on these fields match the zero and false defaults passed to
        /// the XML reader and writer below.
        /// </summary>
        [XmlSerializeDefault("0")]
        private decimal _amount;

        [XmlSerializeDefault("false")]
        private bool _inclusive;
        private int _taxId;

        public OrderItemTax()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public OrderItemTax(int id, int taxId, decimal amount, bool inclusive)
        {
            Id = id;
            _taxId = taxId;
            _amount = amount;
            _inclusive = inclusive;
        }
        public decimal Amount
        {
            get
            {
                return _amount;
            }
        }

        /// <summary>
        /// OrderItemBase.TaxExclusivePrice subtracts inclusive taxes from Price, and
        /// OrderItemModifier tax totals leave them out unless asked to include them.
        /// </summary>
        public bool Inclusive
        {
            get
            {
                return _inclusive;
            }
        }


        public int TaxId
        {
            get
            {
                return _taxId;
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _amount = reader.ReadDecimal();
            _inclusive = reader.ReadBoolean();
            _taxId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(_amount);
            writer.WriteBoolean(_inclusive);
            writer.WriteInt32(_taxId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing Amount reads as zero and a missing Inclusive as false, while a missing
            // TaxId keeps the current field.
            _amount = reader.ReadDecimal("Amount", decimal.Zero);
            _inclusive = reader.ReadBoolean("Inclusive", false);
            _taxId = reader.ReadInt32("TaxId", _taxId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Amount", _amount, decimal.Zero);
            writer.WriteBoolean("Inclusive", _inclusive, false);
            writer.WriteInt32("TaxId", _taxId);
        }
    }
}
