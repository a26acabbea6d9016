/*
 * Request to change an existing payment on an order, covering the amount, tip, reference number
 * and optional type-specific details. Write sends the base fields, then the terminal transaction
 * number. Next come the optional details as a presence flag, a one-byte type tag and the object.
 * Last come till, order, payment, amount, tip and reference number. Read takes the same sequence
 * back and rebuilds the details object from the tag.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AdjustPaymentRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// May be null. For null, Write sends a false flag with no tag or object, and Read sets the
        /// field back to null when it sees that flag.
        /// </summary>
        [SerializeNull]
        private Pos.State.Data.AdjustPaymentInfo _additionalInfo;

        private short _terminalTransactionNumber;
        private int _tillNumber;

        public Pos.State.Data.AdjustPaymentInfo AdditionalInfo
        {
            get { return _additionalInfo; }
        }

        public long OrderId { get; set; }

        public int PaymentId { get; set; }

        /// <summary>
        /// Nullable, so it goes through WriteDecimalNull/ReadDecimalNull, whereas TipAmount is a
        /// plain decimal.
        /// </summary>
        public decimal? Amount { get; set; }

        public decimal TipAmount { get; set; }

        [SerializeNull]
        public string NewRefNo { get; set; }

        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        public AdjustPaymentRequest()
        {
        }

        [JsonConstructor]
        public AdjustPaymentRequest(
            long orderId,
            int paymentId,
            int tillNumber,
            decimal? amount,
            decimal tipAmount,
            string newRefNo,
            short terminalTransactionNumber,
            Pos.State.Data.AdjustPaymentInfo additionalInfo)
        {
            _additionalInfo = additionalInfo;
            NewRefNo = newRefNo;
            OrderId = orderId;
            PaymentId = paymentId;
            _tillNumber = tillNumber;
            Amount = amount;
            TipAmount = tipAmount;
            _terminalTransactionNumber = terminalTransactionNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _terminalTransactionNumber = reader.ReadInt16();

            // The flag tells whether a tag byte and an object follow. Tag 0x00 is the only one
            // accepted here; any other byte throws InvalidDerivedTypeException before the
            // remaining fields are read.
            if (reader.ReadBoolean())
            {
                switch (reader.ReadByte())
                {
                    case 0x00:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.AdjustGiftCardPaymentInfo>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }
            }
            else
            {
                _additionalInfo = null;
            }

            _tillNumber = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            PaymentId = reader.ReadInt32();
            Amount = reader.ReadDecimalNull();
            TipAmount = reader.ReadDecimal();
            NewRefNo = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16(_terminalTransactionNumber);

            if (_additionalInfo == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);

                // Only an AdjustGiftCardPaymentInfo gets a tag, 0x00, which Read maps back to that
                // type. Any other AdjustPaymentInfo type throws InvalidDerivedTypeException after
                // the true flag has been written.
                if (_additionalInfo is Pos.State.Data.AdjustGiftCardPaymentInfo)
                {
                    writer.WriteByte(0x00);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                writer.WriteObject(_additionalInfo);
            }

            writer.WriteInt32(_tillNumber);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(PaymentId);
            writer.WriteDecimalNull(Amount);
            writer.WriteDecimal(TipAmount);
            writer.WriteStringNull(NewRefNo);
        }
    }
}
