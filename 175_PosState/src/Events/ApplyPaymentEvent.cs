/*
 * Records a payment applied to an order: amount, tip, tender, till, payment source, whether end of
 * day was triggered, and optional tender-specific details. It is built with Event.PaymentApplied
 * and exposes its OrderId through both a public property and an explicit IOrderEvent property,
 * which return the same field. The binary Read and Write must handle the base fields first and
 * then the same fields in the same order. Additional info is stored as a presence flag, a type tag
 * from 0 to 6 that selects one of seven subtypes, and then the object. The XML pair instead uses
 * the ApplyPaymentInfo name and type maps. The constructor marked JsonConstructor is the one
 * Newtonsoft.Json uses to build the event from JSON.
 */
using System;
using Newtonsoft.Json;
using Pos.State.Data;
using Pos.State.Ordering;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the ApplyPaymentEvent. Implements the <see cref="IOrderEvent" />
    /// and <see cref="IPaymentDeviceOrderEvent" /> interfaces.
    /// </summary>
    public class ApplyPaymentEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent, ITillEvent
    {
        #region Fields
        /// <summary>
        /// Null is allowed. The binary format writes only a false presence flag in its place.
        /// </summary>
        [Syrator.Foundation.SerializeNull]
        private ApplyPaymentInfo _additionalInfo;
        private Decimal _amount;
        /// <summary>
        /// This default matches the literal false that the XML Read and Write pass for
        /// EndOfDayTriggered.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefault("false")]
        private Boolean _endOfDayTriggered;
        private Int64 _orderId;
        private Int32 _paymentId;
        /// <summary>
        /// In the binary format this is cast to a single byte, and Read casts it back. The XML
        /// format writes it by enum name through WriteEnum.
        /// </summary>
        private PaymentSource _paymentSource;
        private Int32 _tenderId;
        private Int32 _tillNumber;
        private Decimal _tipAmount;
        #endregion
        #region Properties
        /// <summary>Gets the AdditionalInfo property.</summary>
        public ApplyPaymentInfo AdditionalInfo
        {
            get
            {
                return _additionalInfo;
            }
        }

        /// <summary>Gets the Amount property.</summary>
        public Decimal Amount
        {
            get
            {
                return _amount;
            }
        }

        /// <summary>
        /// This is false unless the constructor is called with endOfDayTriggered set to true. The
        /// parameter is optional and defaults to false.
        /// </summary>
        public bool EndOfDayTriggered
        {
            get { return _endOfDayTriggered; }
        }

        /// <summary>Gets the OrderId property.</summary>
        public Int64 OrderId
        {
            get
            {
                return _orderId;
            }
        }

        /// <summary>Gets the PaymentId property.</summary>
        public Int32 PaymentId
        {
            get
            {
                return _paymentId;
            }
        }

        /// <summary>Gets the PaymentSource property.</summary>
        public PaymentSource PaymentSource
        {
            get
            {
                return _paymentSource;
            }
        }

        /// <summary>Gets the TenderId property.</summary>
        public Int32 TenderId
        {
            get
            {
                return _tenderId;
            }
        }

        /// <summary>Gets the TillNumber property.</summary>
        public Int32 TillNumber
        {
            get
            {
                return _tillNumber;
            }
        }

        /// <summary>Gets the TipAmount property.</summary>
        public Decimal TipAmount
        {
            get
            {
                return _tipAmount;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ApplyPaymentEvent class.
        /// </summary>
        public ApplyPaymentEvent() : base(Event.PaymentApplied, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ApplyPaymentEvent class.
        /// </summary>
        /// <param name="orderId">The OrderId.</param>
        /// <param name="paymentId">The PaymentId.</param>
        /// <param name="tenderId">The TenderId.</param>
        /// <param name="tillNumber">The TillNumber.</param>
        /// <param name="amount">The Amount.</param>
        /// <param name="tipAmount">The TipAmount.</param>
        /// <param name="additionalInfo">The AdditionalInfo.</param>
        /// <param name="paymentSource">The PaymentSource.</param>
        /// <param name="endOfDayTriggered">The EndOfDayTriggered.</param>
        [JsonConstructor]
        public ApplyPaymentEvent(Int64 orderId, Int32 paymentId, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, ApplyPaymentInfo additionalInfo, PaymentSource paymentSource, Boolean endOfDayTriggered = false) : this()
        {
            // Nothing is validated. additionalInfo may be null, which both binary paths handle
            // through the presence flag.
            _orderId = orderId;
            _paymentId = paymentId;
            _tenderId = tenderId;
            _tillNumber = tillNumber;
            _amount = amount;
            _tipAmount = tipAmount;
            _additionalInfo = additionalInfo;
            _paymentSource = paymentSource;
            _endOfDayTriggered = endOfDayTriggered;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The base fields come first, to match Write.
            base.Read(reader);
            // False means there is no additional info, so no tag byte or object follows.
            if (reader.ReadBoolean() == false)
                _additionalInfo = null;
            else
            {
                // The tags map to types as follows: 0 check, 1 credit card, 2 debit, 3 external, 4
                // gift card, 5 house account, 6 EBT. These must stay in step with the tags in
                // Write. An unknown tag throws, because the layout of the bytes that follow would
                // be unknown.
                Byte id = reader.ReadByte();
                if (id == 0)
                {
                    _additionalInfo = reader.ReadObject<ApplyCheckPaymentInfo>();
                }
                else if (id == 1)
                {
                    _additionalInfo = reader.ReadObject<ApplyCreditCardPaymentInfo>();
                }
                else if (id == 2)
                {
                    _additionalInfo = reader.ReadObject<ApplyDebitPaymentInfo>();
                }
                else if (id == 3)
                {
                    _additionalInfo = reader.ReadObject<ApplyExternalPaymentInfo>();
                }
                else if (id == 4)
                {
                    _additionalInfo = reader.ReadObject<ApplyGiftCardPaymentInfo>();
                }
                else if (id == 5)
                {
                    _additionalInfo = reader.ReadObject<ApplyHouseAccountPaymentInfo>();
                }
                else if (id == 6)
                {
                    _additionalInfo = reader.ReadObject<ApplyEbtPaymentInfo>();
                }
                else
                    throw new Syrator.Foundation.InvalidDerivedTypeException();
            }

            // The rest must be read in exactly the order Write uses. Changing the order on only
            // one side misreads every field after it.
            _amount = reader.ReadDecimal();
            _endOfDayTriggered = reader.ReadBoolean();
            _orderId = reader.ReadInt64();
            _paymentId = reader.ReadInt32();
            // The value is cast back from one byte without a range check.
            _paymentSource = (PaymentSource)reader.ReadByte();
            _tenderId = reader.ReadInt32();
            _tillNumber = reader.ReadInt32();
            _tipAmount = reader.ReadDecimal();
        }

        /// <summary>
        /// Saves the object to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            // Same sequence as Read: base fields, then the additional info block, then the scalar
            // fields.
            base.Write(writer);
            // A false flag alone stands for null. The reader then skips straight to Amount.
            if (_additionalInfo == null)
                writer.WriteBoolean(false);
            else
            {
                writer.WriteBoolean(true);
                // The casts are tried in order and the first match sets the tag. A type that
                // derives from an earlier entry in this chain would get that earlier tag. A new
                // subtype needs a tag here and a branch in Read, or else it throws.
                if (_additionalInfo as ApplyCheckPaymentInfo != null)
                {
                    writer.WriteByte(0);
                }
                else if (_additionalInfo as ApplyCreditCardPaymentInfo != null)
                {
                    writer.WriteByte(1);
                }
                else if (_additionalInfo as ApplyDebitPaymentInfo != null)
                {
                    writer.WriteByte(2);
                }
                else if (_additionalInfo as ApplyExternalPaymentInfo != null)
                {
                    writer.WriteByte(3);
                }
                else if (_additionalInfo as ApplyGiftCardPaymentInfo != null)
                {
                    writer.WriteByte(4);
                }
                else if (_additionalInfo as ApplyHouseAccountPaymentInfo != null)
                {
                    writer.WriteByte(5);
                }
                else if (_additionalInfo as ApplyEbtPaymentInfo != null)
                {
                    writer.WriteByte(6);
                }
                else
                    throw new Syrator.Foundation.InvalidDerivedTypeException();

                // The object is written after the tag, so Read can build the right concrete type
                // before reading it.
                writer.WriteObject(_additionalInfo);
            }

            // This order mirrors Read: Amount, EndOfDayTriggered, OrderId, PaymentId,
            // PaymentSource, TenderId, TillNumber, TipAmount.
            writer.WriteDecimal(_amount);
            writer.WriteBoolean(_endOfDayTriggered);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentId);
            // The enum is narrowed to one byte, and Read widens it back.
            writer.WriteByte((Byte)_paymentSource);
            writer.WriteInt32(_tenderId);
            writer.WriteInt32(_tillNumber);
            writer.WriteDecimal(_tipAmount);
        }

        /// <summary>
        /// Loads the object from the XML reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            // Uses the name-to-type map to choose the concrete subtype. Write uses the reverse
            // map, so the two maps must agree.
            _additionalInfo = reader.ReadObjectTyped("AdditionalInfo", ApplyPaymentInfo.XmlNameTypeMap, _additionalInfo);
            _amount = reader.ReadDecimal("Amount", _amount);
            // The fallback is a fixed false, not the current field value as for the other fields.
            _endOfDayTriggered = reader.ReadBoolean("EndOfDayTriggered", false);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _paymentId = reader.ReadInt32("PaymentId", _paymentId);
            // The enum is read by name, with the current value as the fallback.
            _paymentSource = reader.ReadEnum("PaymentSource", _paymentSource);
            _tenderId = reader.ReadInt32("TenderId", _tenderId);
            _tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
            _tipAmount = reader.ReadDecimal("TipAmount", _tipAmount);
        }

        /// <summary>
        /// Saves the object to the XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectTyped("AdditionalInfo", ApplyPaymentInfo.XmlTypeNameMap, _additionalInfo);
            writer.WriteDecimal("Amount", _amount);
            // Passes false as the default value, which matches the fallback in Read and the field
            // attribute.
            writer.WriteBoolean("EndOfDayTriggered", _endOfDayTriggered, false);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("PaymentId", _paymentId);
            writer.WriteEnum("PaymentSource", _paymentSource);
            writer.WriteInt32("TenderId", _tenderId);
            writer.WriteInt32("TillNumber", _tillNumber);
            writer.WriteDecimal("TipAmount", _tipAmount);
        }
        #endregion

        /// <summary>
        /// Gets the OrderId property.
        /// </summary>
        Int64 IOrderEvent.OrderId
        {
            // Returns the same field as the public OrderId, so the class and interface views never
            // differ.
            get
            {
                return this._orderId;
            }
        }

    }

    #endregion
}
