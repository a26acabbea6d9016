/*
 * Holds the processor response for one credit card payment entry: acquirer reference, process data
 * and time, record and reference numbers, and an optional signature with its MIME type. These sit
 * on top of what CardPaymentDetail keeps, such as amount, tip, authorization code and card token.
 * The setters are internal, so outside the assembly these values change only through construction
 * or deserialization, while CreditCardPayment edits them from inside. The binary and XML
 * Read/Write overrides append these fields after the base ones.
 */
using System;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class CreditCardPaymentDetail : CardPaymentDetail
    {
        [SerializeNull]
        public string AcquirerReferenceData { get; internal set; }

		[SerializeNull]
		public string ProcessData { get; internal set; }

        public int ProcessTime { get; internal set; }

		[SerializeNull]
		public string RecordNumber { get; internal set; }

		[SerializeNull]
		public string ReferenceNumber { get; internal set; }

		[SerializeNull]
		public byte[] Signature { get; internal set; }

		[SerializeNull]
		public string SignatureMimeType { get; internal set; }

		public CreditCardPaymentDetail() { }

        /// <summary>
        /// Json.NET uses this constructor. CreditCardPayment also calls it, once with full data for
        /// the initial detail and again with nulls and zeros for adjustments. finalized defaults to
        /// true.
        /// </summary>
        [JsonConstructor]
        public CreditCardPaymentDetail(PaymentDetailAdjustmentType adjustmentType, Int32 id, Decimal amount, Int32 employeeId,
            DateTime paymentTime, Int32 tillNumber, Decimal tipAmount, String acquirerReferenceData, String authorizationCode,
            String processData, Int32 processTime, String recordNumber, String referenceNumber, Byte[] signature,
            String signatureMimeType, String cardToken, bool finalized = true)
            : base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, cardToken, finalized)
        {
            this.AcquirerReferenceData = acquirerReferenceData;
            this.ProcessData = processData;
            this.ProcessTime = processTime;
            this.RecordNumber = recordNumber;
            this.ReferenceNumber = referenceNumber;
            this.Signature = signature;
            this.SignatureMimeType = signatureMimeType;
        }

        /// <summary>
        /// Field order must match Write exactly, or every later value is misread. ProcessTime is
        /// the only non-nullable value in the sequence.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.AcquirerReferenceData = reader.ReadStringNull();
            this.ProcessData = reader.ReadStringNull();
            this.ProcessTime = reader.ReadInt32();
            this.RecordNumber = reader.ReadStringNull();
            this.ReferenceNumber = reader.ReadStringNull();
            this.Signature = reader.ReadByteArrayNull();
            this.SignatureMimeType = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this.AcquirerReferenceData);
            writer.WriteStringNull(this.ProcessData);
            writer.WriteInt32(this.ProcessTime);
            writer.WriteStringNull(this.RecordNumber);
            writer.WriteStringNull(this.ReferenceNumber);
            writer.WriteByteArrayNull(this.Signature);
            writer.WriteStringNull(this.SignatureMimeType);
        }
        /// <summary>
        /// The first five fields keep their current value when their element is missing.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.AcquirerReferenceData = reader.ReadString("AcquirerReferenceData", this.AcquirerReferenceData);
            this.ProcessData = reader.ReadString("ProcessData", this.ProcessData);
            this.ProcessTime = reader.ReadInt32("ProcessTime", this.ProcessTime);
            this.RecordNumber = reader.ReadString("RecordNumber", this.RecordNumber);
            this.ReferenceNumber = reader.ReadString("ReferenceNumber", this.ReferenceNumber);
            // Unlike the fields above, Signature and SignatureMimeType fall back to null rather
            // than to their current value.
            this.Signature = reader.ReadByteArray("Signature", null);
            this.SignatureMimeType = reader.ReadString("SignatureMimeType", null);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("AcquirerReferenceData", this.AcquirerReferenceData);
            writer.WriteString("ProcessData", this.ProcessData);
            writer.WriteInt32("ProcessTime", this.ProcessTime);
            writer.WriteString("RecordNumber", this.RecordNumber);
            writer.WriteString("ReferenceNumber", this.ReferenceNumber);
            // Null is passed as the default for both signature fields, pairing with the reader's
            // null fallback.
            writer.WriteByteArray("Signature", this.Signature, null);
            writer.WriteString("SignatureMimeType", this.SignatureMimeType, null);
        }
    }
}
