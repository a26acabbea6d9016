/*
 * Request to apply a payment with a given tender, amount and tip to an order. It can carry
 * optional details for check, credit card, debit, external, gift card, house account or EBT
 * tenders. Write sends the base fields, then the details as a presence flag, a one-byte type tag
 * and the object. After that it sends amount, end-of-day flag, order id, payment source, tender
 * id, tip and till number. Read reverses this, choosing the concrete details type from the tag
 * before deserialising it. Every field can only be read from outside and is set by the
 * [JsonConstructor] constructor or by Read.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Ordering;

    [XmlSerializeIgnore]
    public class ApplyPaymentRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Null means no details. Write then emits only a false flag, and Read sets the field back
        /// to null.
        /// </summary>
        [SerializeNull]
        private Pos.State.Data.ApplyPaymentInfo _additionalInfo;

        private decimal _amount;
        private bool _endOfDayTriggered;
        private long _orderId;
        private PaymentSource _paymentSource;
        private int _tenderId;
        private int _tillNumber;
        private decimal _tip;

        public Pos.State.Data.ApplyPaymentInfo AdditionalInfo
        {
            get { return _additionalInfo; }
        }

        public decimal Amount
        {
            get { return _amount; }
        }

        public bool EndOfDayTriggered
        {
            get { return _endOfDayTriggered; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public PaymentSource PaymentSource
        {
            get { return _paymentSource; }
        }

        public int TenderId
        {
            get { return _tenderId; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        public decimal Tip
        {
            get { return _tip; }
        }

        public ApplyPaymentRequest()
        {
        }

        [JsonConstructor]
        public ApplyPaymentRequest(
            long orderId,
            int tenderId,
            decimal amount,
            decimal tip,
            Pos.State.Data.ApplyPaymentInfo additionalInfo,
            PaymentSource paymentSource,
            int tillNumber,
            bool endOfDayTriggered)
        {
            _orderId = orderId;
            _tenderId = tenderId;
            _amount = amount;
            _tip = tip;
            _additionalInfo = additionalInfo;
            _paymentSource = paymentSource;
            _tillNumber = tillNumber;
            _endOfDayTriggered = endOfDayTriggered;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The tag picks the details type: 0x00 check, 0x01 credit card, 0x02 debit, 0x03
            // external, 0x04 gift card, 0x05 house account, 0x06 EBT. Any other byte throws
            // InvalidDerivedTypeException before the scalar fields are read.
            if (reader.ReadBoolean())
            {
                switch (reader.ReadByte())
                {
                    case 0x00:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyCheckPaymentInfo>();
                        break;
                    case 0x01:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyCreditCardPaymentInfo>();
                        break;
                    case 0x02:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyDebitPaymentInfo>();
                        break;
                    case 0x03:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyExternalPaymentInfo>();
                        break;
                    case 0x04:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyGiftCardPaymentInfo>();
                        break;
                    case 0x05:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyHouseAccountPaymentInfo>();
                        break;
                    case 0x06:
                        _additionalInfo = reader.ReadObject<Pos.State.Data.ApplyEbtPaymentInfo>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }
            }
            else
            {
                _additionalInfo = null;
            }

            _amount = reader.ReadDecimal();
            _endOfDayTriggered = reader.ReadBoolean();
            _orderId = reader.ReadInt64();
            // PaymentSource is sent as one byte, so only enum values 0 to 255 round-trip
            // unchanged.
            _paymentSource = (PaymentSource)reader.ReadByte();
            _tenderId = reader.ReadInt32();
            _tip = reader.ReadDecimal();
            _tillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            if (_additionalInfo == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);

                // These type tests must produce the same bytes that Read switches on, and the
                // first test that matches picks the tag. A new details type therefore needs both a
                // branch here and a case in Read with the same byte. For example, an
                // ApplyDebitPaymentInfo writes true, then 0x02, then the object, and Read maps
                // 0x02 back to ApplyDebitPaymentInfo.
                if (_additionalInfo is Pos.State.Data.ApplyCheckPaymentInfo)
                {
                    writer.WriteByte(0x00);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyCreditCardPaymentInfo)
                {
                    writer.WriteByte(0x01);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyDebitPaymentInfo)
                {
                    writer.WriteByte(0x02);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyExternalPaymentInfo)
                {
                    writer.WriteByte(0x03);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyGiftCardPaymentInfo)
                {
                    writer.WriteByte(0x04);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyHouseAccountPaymentInfo)
                {
                    writer.WriteByte(0x05);
                }
                else if (_additionalInfo is Pos.State.Data.ApplyEbtPaymentInfo)
                {
                    writer.WriteByte(0x06);
                }
                else
                {
                    // A details type with no branch throws after the true flag has been written,
                    // before any tag byte or object.
                    throw new InvalidDerivedTypeException();
                }

                writer.WriteObject(_additionalInfo);
            }

            writer.WriteDecimal(_amount);
            writer.WriteBoolean(_endOfDayTriggered);
            writer.WriteInt64(_orderId);
            writer.WriteByte((byte)_paymentSource);
            writer.WriteInt32(_tenderId);
            writer.WriteDecimal(_tip);
            writer.WriteInt32(_tillNumber);
        }
    }
}
