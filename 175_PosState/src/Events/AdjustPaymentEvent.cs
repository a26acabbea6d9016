/*
 * Records an adjustment to a payment already on an order: an optional new amount, a tip, a new
 * reference number, the terminal transaction number, the till and optional gift-card details. The
 * event is built with Event.PaymentAdjusted and is read and written in two formats, binary and
 * XML. Each Read and Write calls the base class first, so the base fields always come before this
 * class's fields. The binary Read and Write must handle the same fields in the same order.
 * Additional info is stored as a presence flag, then a type tag byte, then the object.
 */
using Pos.State.Data;
using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AdjustPaymentEvent. Implements the
    /// <see cref="IOrderEvent" /> interface.
    /// </summary>
    public class AdjustPaymentEvent : EventBase, IOrderEvent
    {
        #region Fields
        /// <summary>
        /// Null is allowed here. The binary writer stores a false presence flag instead of an
        /// object, and the binary reader turns that flag back into null.
        /// </summary>
        [Syrator.Foundation.SerializeNull]
        private AdjustPaymentInfo _additionalInfo;
        /// <summary>
        /// Nullable, so an adjustment can leave the amount unset. Both formats use the nullable
        /// decimal calls, which keeps null and 0 as different values.
        /// </summary>
        private Decimal? _amount;
        private Int64 _orderId;
        private Int32 _paymentDetailId;
        private Int32 _paymentId;
        /// <summary>
        /// May be null. The binary format uses the nullable string calls. The XML reader passes the
        /// current value as its fallback.
        /// </summary>
        [Syrator.Foundation.SerializeNull]
        private string _newRefNo;
        private Int16 _terminalTransactionNumber;
        private Int32 _tillNumber;
        /// <summary>
        /// This default must match the literal 0.00M that the XML Read and Write pass for
        /// TipAmount.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefault("0.00M")]
        private Decimal _tipAmount;
        #endregion
        #region Properties
        /// <summary>Gets the AdditionalInfo property.</summary>
        public AdjustPaymentInfo AdditionalInfo
        {
            get
            {
                return _additionalInfo;
            }
        }

        /// <summary>Gets the Amount property.</summary>
        [Syrator.Foundation.XmlSerializeDefault("null")]
        public Decimal? Amount
        {
            get
            {
                return _amount;
            }
        }

        /// <summary>Gets the OrderId property.</summary>
        public Int64 OrderId
        {
            get
            {
                return _orderId;
            }
        }

        /// <summary>Gets the PaymentDetailId property.</summary>
        public Int32 PaymentDetailId
        {
            get
            {
                return _paymentDetailId;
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

        /// <summary>Gets the TipAmount property.</summary>
        public Decimal TipAmount
        {
            get
            {
                return _tipAmount;
            }
        }

        /// <summary>Gets the NewRefNo property.</summary>
        public String NewRefNo
        {
            get
            {
                return _newRefNo;
            }
        }

        /// <summary>Gets the TerminalTransactionNumber property.</summary>
        public Int16 TerminalTransactionNumber
        {
            get
            {
                return _terminalTransactionNumber;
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

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AdjustPaymentEvent class.
        /// </summary>
        public AdjustPaymentEvent() : base(Event.PaymentAdjusted, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AdjustPaymentEvent class.
        /// </summary>
        /// <param name="orderId">The OrderId.</param>
        /// <param name="paymentId">The PaymentId.</param>
        /// <param name="paymentDetailId">The PaymentDetailId.</param>
        /// <param name="amount">The Amount.</param>
        /// <param name="tipAmount">The TipAmount.</param>
        /// <param name="newRefNo">The NewRefNo.</param>
        /// <param name="terminalTransactionNumber">The TerminalTransactionNumber.</param>
        /// <param name="tillNumber">The TillNumber</param>
        /// <param name="additionalInfo">The AdditionalInfo.</param>
        public AdjustPaymentEvent(Int64 orderId, Int32 paymentId, Int32 paymentDetailId, Decimal? amount, Decimal tipAmount, String newRefNo, Int16 terminalTransactionNumber, Int32 tillNumber, AdjustPaymentInfo additionalInfo) : this()
        {
            // No argument is checked. additionalInfo and newRefNo may be null, and the binary
            // Write has a null path for each of them.
            _additionalInfo = additionalInfo;
            _orderId = orderId;
            _paymentId = paymentId;
            _paymentDetailId = paymentDetailId;
            _amount = amount;
            _tipAmount = tipAmount;
            _newRefNo = newRefNo;
            _terminalTransactionNumber = terminalTransactionNumber;
            _tillNumber = tillNumber;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The base fields must be read first, because Write puts them first in the stream.
            base.Read(reader);
            // False means Write found no additional info, so no tag or object follows.
            if (reader.ReadBoolean() == false)
                _additionalInfo = null;
            else
            {
                // The tag tells the reader which concrete type to build. Only 0
                // (AdjustGiftCardPaymentInfo) is known. Any other tag throws, because the reader
                // cannot tell how the bytes that follow are laid out.
                Byte id = reader.ReadByte();
                if (id == 0)
                {
                    _additionalInfo = reader.ReadObject<AdjustGiftCardPaymentInfo>();
                }
                else
                    throw new Syrator.Foundation.InvalidDerivedTypeException();
            }

            // The rest must be read in exactly the order Write uses: Amount, OrderId,
            // PaymentDetailId, PaymentId, NewRefNo, TerminalTransactionNumber, TillNumber,
            // TipAmount. Moving one field on only one side shifts every field after it.
            _amount = reader.ReadDecimalNull();
            _orderId = reader.ReadInt64();
            _paymentDetailId = reader.ReadInt32();
            _paymentId = reader.ReadInt32();
            _newRefNo = reader.ReadStringNull();
            _terminalTransactionNumber = reader.ReadInt16();
			_tillNumber = reader.ReadInt32();
            _tipAmount = reader.ReadDecimal();
        }

        /// <summary>
        /// Saves the object to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            // Same order as Read: base fields first, then the additional info block, then the
            // scalar fields.
            base.Write(writer);
            // A false flag alone marks a missing object, so the reader skips the tag and the
            // object.
            if (_additionalInfo == null)
                writer.WriteBoolean(false);
            else
            {
                writer.WriteBoolean(true);
                // Each concrete subtype needs its own tag here and a matching branch in Read. Any
                // other subtype throws InvalidDerivedTypeException.
                if (_additionalInfo as AdjustGiftCardPaymentInfo != null)
                {
                    writer.WriteByte(0);
                }
                else
                    throw new Syrator.Foundation.InvalidDerivedTypeException();

                // The object is written after its tag, so Read already knows the concrete type
                // when it reaches these bytes.
                writer.WriteObject(_additionalInfo);
            }

            // This order mirrors Read field by field.
            writer.WriteDecimalNull(_amount);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentDetailId);
            writer.WriteInt32(_paymentId);
            writer.WriteStringNull(_newRefNo);
            writer.WriteInt16(_terminalTransactionNumber);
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
            // Reads use the name-to-type map to pick the concrete subtype from the XML. Write uses
            // the reverse map, XmlTypeNameMap, so both maps must list the same pairs.
            _additionalInfo = reader.ReadObjectTyped("AdditionalInfo", AdjustPaymentInfo.XmlNameTypeMap, _additionalInfo);
            _amount = reader.ReadDecimalNull("Amount", _amount);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _paymentDetailId = reader.ReadInt32("PaymentDetailId", _paymentDetailId);
            _paymentId = reader.ReadInt32("PaymentId", _paymentId);
            _newRefNo = reader.ReadString("NewRefNo", _newRefNo);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
			_tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
            // Unlike the other fields, the fallback is the fixed 0.00M, not the current field
            // value.
            _tipAmount = reader.ReadDecimal("TipAmount", 0.00M);
        }

        /// <summary>
        /// Saves the object to the XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectTyped("AdditionalInfo", AdjustPaymentInfo.XmlTypeNameMap, _additionalInfo);
            writer.WriteDecimalNull("Amount", _amount);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("PaymentDetailId", _paymentDetailId);
            writer.WriteInt32("PaymentId", _paymentId);
            writer.WriteString("NewRefNo", _newRefNo);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
			writer.WriteInt32("TillNumber", _tillNumber);
            // Passes 0.00M as the default value, which matches the fallback used in Read and the
            // field attribute.
            writer.WriteDecimal("TipAmount", _tipAmount, 0.00M);
        }
        #endregion
    }

    #endregion
}
