/*
 * Holds one tax amount charged on a surcharge, keyed by tax id. It can be set only through the
 * constructor or by deserialization.
 */
namespace Pos.State.Ordering
{
	using Syrator.Foundation;

	public class OrderSurchargeTax : ObjectBaseInt32
	{
		[XmlSerializeDefault("0")]
		private decimal _amount;

		private int _taxId;

		public decimal Amount
		{
			get
			{
				return _amount;
			}
		}

		public int TaxId
		{
			get
			{
				return _taxId;
			}
		}

		public OrderSurchargeTax()
		{
		}

		public OrderSurchargeTax(int orderItemTaxId, int taxId, decimal amount)
		{
			Id = orderItemTaxId;
			_taxId = taxId;
			_amount = amount;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The binary order is amount, then tax id, matching Write.
			_amount = reader.ReadDecimal();
			_taxId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(_amount);
			writer.WriteInt32(_taxId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			// The XML form treats zero as the default. Write passes decimal.Zero, and Read passes
			// zero rather than the current field value, in line with the field's
			// XmlSerializeDefault attribute.
			_amount = reader.ReadDecimal("Amount", decimal.Zero);
			_taxId = reader.ReadInt32("TaxId", _taxId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", _amount, decimal.Zero);
			writer.WriteInt32("TaxId", _taxId);
		}
	}
}
