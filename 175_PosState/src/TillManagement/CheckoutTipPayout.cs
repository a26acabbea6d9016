using Syrator.Foundation;

namespace Pos.State.TillManagement 
{
	/// <summary>Tip payout that occurred on checkout</summary>
	public class CheckoutTipPayout : ISerialize, IXmlSerialize
	{
		#region ISerialize Implementation

		/// <summary>
		/// The binary layout is flag, order, detail, then payment or deposit id, and Write must
		/// keep this same order. Changing it breaks data already saved.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_isDeposit = reader.ReadBoolean();
			_orderId = reader.ReadInt64();
			_paymentDetailId = reader.ReadInt32();
			_paymentOrDepositId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(_isDeposit);
			writer.WriteInt64(_orderId);
			writer.WriteInt32(_paymentDetailId);
			writer.WriteInt32(_paymentOrDepositId);
		}

		#endregion

		#region IXmlSerialize

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// IsDeposit falls back to false when absent, which matches Write leaving out the
			// default value. The other fields keep their current values.
			_isDeposit = reader.ReadBoolean(nameof(IsDeposit), false);
			_orderId = reader.ReadInt64(nameof(OrderId), _orderId);
			_paymentDetailId = reader.ReadInt32(nameof(PaymentDetailId), _paymentDetailId);
			_paymentOrDepositId = reader.ReadInt32(nameof(PaymentOrDepositId), _paymentOrDepositId);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			// The false argument is the default, matching the XmlSerializeDefault attribute on the
			// field.
			writer.WriteBoolean(nameof(IsDeposit), _isDeposit, false);
			writer.WriteInt64(nameof(OrderId), _orderId);
			writer.WriteInt32(nameof(PaymentDetailId), _paymentDetailId);
			writer.WriteInt32(nameof(PaymentOrDepositId), _paymentOrDepositId);
		}

		#endregion

		#region Data

		[XmlSerializeDefault("false")]
		[XmlSerializeName(nameof(IsDeposit))]
		private bool _isDeposit;
		private long _orderId;
		private int _paymentDetailId;
		private int _paymentOrDepositId;

		#endregion

		#region Getters / Setters

		/// <summary>true if the payout payment is a deposit</summary>
		public bool IsDeposit => _isDeposit;

		/// <summary>Order</summary>
		public long OrderId => _orderId;

		/// <summary>PaymentDetail whose tip was paid out</summary>
		public int PaymentDetailId => _paymentDetailId;

		/// <summary>
		/// Holds a payment id when IsDeposit is false and a deposit id when it is true.
		/// </summary>
		public int PaymentOrDepositId => _paymentOrDepositId;

		#endregion

		#region Constructors

		/// <summary>Default constructor</summary>
		public CheckoutTipPayout()
		{}

		/// <summary>Constructor</summary>
		/// <param name="orderId">Order</param>
		/// <param name="isDeposit">true if the payout payment is a deposit</param>
		/// <param name="paymentOrDepositId">Payment or deposit whose tip was paid out</param>
		/// <param name="paymentDetailId">PaymentDetail whose tip was paid out</param>
		public CheckoutTipPayout(long orderId, bool isDeposit, int paymentOrDepositId, int paymentDetailId)
		{
			_orderId = orderId;
			_isDeposit = isDeposit;
			_paymentOrDepositId = paymentOrDepositId;
			_paymentDetailId = paymentDetailId;
		}

		#endregion
	}
}
