/*
 * Represents an EBT card payment. It adds the account type, balance, card type and settled flag to
 * the card fields, while the processing data, processing time, record number and reference number
 * live on its EbtCardPaymentDetail entries. The full constructor records the sale as one initial
 * detail, whereas the JSON constructor creates none and leaves the details to deserialization.
 * Later adjustments obtain their details through CreatePaymentDetail, and Clone deep-copies by a
 * binary round trip through Read and Write.
 */
using System;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;
using Pos.State.Ordering.Payments.PaymentDetails;

namespace Pos.State.Ordering
{
	public class EbtCardPayment :
		CardPayment<EbtCardPaymentDetail>
    {
		public MerchantAccountType AccountType { get; private set; }

		[XmlSerializeDefault("null")]
		public decimal? Balance { get; set; }

		public CardType CardType { get; private set; }

		public string ProcessData
		{
			get { return GetFirstOrDefaultDetailValue(i => i.ProcessData); }
		}

		public int ProcessTime
		{
			get { return GetFirstOrDefaultDetailValue(i => i.ProcessTime); }
		}

		public string RecordNumber
		{
			get { return GetFirstOrDefaultDetailValue(i => i.RecordNumber); }
		}

		public string ReferenceNumber
		{
			get
			{
				// Unlike the first-detail values above, this takes the last detail with a
				// non-empty reference number, so a later adjustment's reference wins. For example,
				// details holding "A", "" and "B" give "B".
				var lastDetail = DetailList.Where(i => !string.IsNullOrEmpty(i.ReferenceNumber)).LastOrDefault();

				if (lastDetail != null)
					return lastDetail.ReferenceNumber;

				return null;
			}
		}

		[XmlSerializeDefault("true")]
		public bool IsSettled { get; set; }

		public EbtCardPayment() : base(PaymentType.Ebt)
		{
		}

		public EbtCardPayment(int id, int tenderId, int tillNumber, decimal amount, decimal tipAmount, string authorizationCode, string referenceNumber, string recordNumber, DateTime businessDate, DateTime paymentTime, int employeeId, MerchantAccountType accountType, bool cardPresent, CardType cardType, string cardHolderName, int processTime, string processData, bool isSettled, decimal? balance, string cardToken, string expirationDate, NameValuePairs additionalData, string maskedCardNumber, byte[] signature = null, string signatureMimeType = null, PaymentSource source = PaymentSource.Default) : base(PaymentType.Ebt, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime, employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
		{
			AccountType = accountType;
			Balance = balance;
			CardType = cardType;
			IsSettled = isSettled;

			// The initial detail carries the sale's amount, tip, authorization code and processor
			// values, and GetNextDetailId supplies its id.
			var detail = new EbtCardPaymentDetail(PaymentDetailAdjustmentType.Initial, GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, processData, processTime, recordNumber, referenceNumber);

			AddDetail(detail);
		}

		[JsonConstructor]
		public EbtCardPayment(int id, int tenderId, int tillNumber, decimal amount, decimal tipAmount, string authorizationCode, DateTime businessDate, DateTime paymentTime, int employeeId, MerchantAccountType accountType, bool cardPresent, CardType cardType, string cardHolderName, bool isSettled, decimal? balance, string expirationDate, NameValuePairs additionalData, string maskedCardNumber, PaymentSource source = PaymentSource.Default) : base(PaymentType.Ebt, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime, employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
		{
			AccountType = accountType;
			Balance = balance;
			CardType = cardType;
			IsSettled = isSettled;
		}

		protected override PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, DateTime paymentTime, int tillNumber, bool finalized)
		{
			// Adjustment details carry only the amount, employee, time and till. The tip is zero
			// and the processor fields are null or zero, so ReferenceNumber keeps reporting the
			// last detail that had one.
			return
				new EbtCardPaymentDetail(adjustmentType, GetNextDetailId(), amount, employeeId, paymentTime, tillNumber,
					0m, null, null, 0, null, null);
		}

		public override IPayment Clone()
		{
			return BinarySerializer.Clone(this);
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Both enums are stored as a single byte each, so their values must fit 0 to 255, and
			// these reads must match the order in Write.
			AccountType = (MerchantAccountType)reader.ReadByte();
			Balance = reader.ReadDecimalNull();
			CardType = (CardType)reader.ReadByte();
			IsSettled = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteByte((byte)AccountType);
			writer.WriteDecimalNull(Balance);
			writer.WriteByte((byte)CardType);
			writer.WriteBoolean(IsSettled);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			AccountType = reader.ReadEnum("AccountType", AccountType);
			// A missing Balance reads as null and a missing IsSettled as true. These defaults
			// match the ones passed in Write and the XmlSerializeDefault attributes.
			Balance = reader.ReadDecimalNull("Balance", null);
			CardType = reader.ReadEnum("CardType", CardType);
			var temp = reader.ReadString("ExpirationDate", null); // Ignorar...
			IsSettled = reader.ReadBoolean("IsSettled", true);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteEnum("AccountType", AccountType);
			writer.WriteDecimalNull("Balance", Balance, null);
			writer.WriteEnum("CardType", CardType);
			writer.WriteBoolean("IsSettled", IsSettled, true);
		}
	}
}
