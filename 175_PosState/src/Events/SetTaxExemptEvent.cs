/*
 * Records whether an order is tax exempt, together with an optional exemption id string. The event
 * implements both the order-event and payment-device-order-event interfaces.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetTaxExemptEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
	{
		private bool _exempt;

		private long _orderId;

		/// <summary>
		/// The exemption id may be null, so the binary path uses the null-aware string calls for
		/// it.
		/// </summary>
		[SerializeNull]
		private string _taxExemptId;

		public bool Exempt => _exempt;

		public long OrderId => _orderId;

		public string TaxExemptId => _taxExemptId;

		public SetTaxExemptEvent()
			: base(Event.TaxExemptionSet, mustSerialize: true)
		{
		}

		/// <summary>
		/// The third argument is stored as _taxExemptId whatever its parameter spelling.
		/// </summary>
		public SetTaxExemptEvent(long orderId, bool exempt, string taxExexmptId)
			: this()
		{
			_orderId = orderId;
			_exempt = exempt;
			_taxExemptId = taxExexmptId;
		}

		/// <summary>
		/// Reads in Write's order: exempt flag, order id, then the nullable exemption id.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_exempt = reader.ReadBoolean();
			_orderId = reader.ReadInt64();
			_taxExemptId = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_exempt);
			writer.WriteInt64(_orderId);
			writer.WriteStringNull(_taxExemptId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_exempt = reader.ReadBoolean("Exempt", _exempt);
			_orderId = reader.ReadInt64("OrderId", _orderId);
			_taxExemptId = reader.ReadString("TaxExemptId", _taxExemptId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean("Exempt", _exempt);
			writer.WriteInt64("OrderId", _orderId);
			writer.WriteString("TaxExemptId", _taxExemptId);
		}
	}
}
