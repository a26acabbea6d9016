using System;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using Pos;
using Pos.Security;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion.V15
{
    /// <summary>
    /// AddOrderDepositEvent that contains the OrderId of the deposit.
    /// </summary>
    [SerializeIgnore]
    internal class AddOrderDepositEventWithOrderId : IXmlSerialize
    {
        private OrderDepositWithOrderId _deposit;

        /// <summary>
        /// Gets the <see cref="Deposit"/> of the event.
        /// </summary>
        /// <value>
        /// Details of the deposit that was added.
        /// </value>
        internal OrderDepositWithOrderId Deposit
        {
            get
            {
                return _deposit;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so this type is only read or written through
        /// IXmlSerialize.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            _deposit = reader.ReadObject<OrderDepositWithOrderId>("Deposit", _deposit);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject<OrderDepositWithOrderId>("Deposit", _deposit);
        }
    }

    /// <summary>
    /// The <see cref="AdjustTipEvent"/> for version 2.0 and previous. Some variables names didn't exist
    /// before.
    /// </summary>
    [SerializeIgnore]
    public class AdjustTipEvent : EventBase
    {
        private string _adjustReferenceNumber;
        private string _newRefNo;
        private long _orderId;
        private int _paymentId;
        private short _terminalTransactionNumber;
        private decimal _tipAmount;

        /// <summary>
        /// Gets the adjust reference number.
        /// </summary>
        /// <value>The adjust reference number.</value>
        public string AdjustReferenceNumber
        {
            get
            {
                return _adjustReferenceNumber;
            }
        }

        /// <summary>
        /// Gets the new reference no.
        /// </summary>
        /// <value>The new reference no.</value>
        public string NewRefNo
        {
            get
            {
                return _newRefNo;
            }
        }

        /// <summary>
        /// Gets the order id.
        /// </summary>
        /// <value>The order id.</value>
        public long OrderId
        {
            get
            {
                return _orderId;
            }
        }

        /// <summary>
        /// Gets the payment id.
        /// </summary>
        /// <value>The payment id.</value>
        public int PaymentId
        {
            get
            {
                return _paymentId;
            }
        }

        /// <summary>
        /// Gets the terminal transaction number.
        /// </summary>
        /// <value>The terminal transaction number.</value>
        public short TerminalTransactionNumber
        {
            get
            {
                return _terminalTransactionNumber;
            }
        }

        /// <summary>
        /// Gets the amount of the tip.
        /// </summary>
        /// <value>The amount of the tip.</value>
        public decimal TipAmount
        {
            get
            {
                return _tipAmount;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustTipEvent"/> class.
        /// </summary>
        public AdjustTipEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _adjustReferenceNumber = reader.ReadString("AdjustReferenceNumber", _adjustReferenceNumber);
            _newRefNo = reader.ReadString("NewRefNo", _newRefNo);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _paymentId = reader.ReadInt32("PaymentId", _paymentId);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            _tipAmount = reader.ReadDecimal("TipAmount", _tipAmount);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("AdjustReferenceNumber", _adjustReferenceNumber);
            writer.WriteString("NewRefNo", _newRefNo);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("PaymentId", _paymentId);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            writer.WriteDecimal("TipAmount", _tipAmount);
        }
    }

    /// <summary>
    /// The <see cref="ApplyCashPaymentEvent"/> for pre version 2.0.
    /// </summary>
    [SerializeIgnore]
    public class ApplyCashPaymentEvent : EventBase, IApplyPaymentOrRefundEvent<CashPayment>
    {
        private CashPayment _payment;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCashPaymentEvent"/> class.
        /// </summary>
        public ApplyCashPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<CashPayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<CashPayment>("Payment", _payment);
        }

        CashPayment IApplyPaymentOrRefundEvent<CashPayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyCashRefundEvent"/> for pre version 2.0.
    /// </summary>
    [SerializeIgnore]
    public class ApplyCashRefundEvent : EventBase, IApplyPaymentOrRefundEvent<CashPayment>
    {
        private CashPayment _payment;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCashRefundEvent"/> class.
        /// </summary>
        public ApplyCashRefundEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<CashPayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<CashPayment>("Payment", _payment);
        }

        CashPayment IApplyPaymentOrRefundEvent<CashPayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyCheckPaymentEvent"/> for pre version 2.0.
    /// </summary>
    [SerializeIgnore]
    public class ApplyCheckPaymentEvent : EventBase, IApplyPaymentOrRefundEvent<CheckPayment>
    {
        private CheckPayment _payment;

        /// <summary>
        /// Gets the details of the payment.
        /// </summary>
        /// <value>Payment details.</value>
        internal CheckPayment Payment
        {
            get
            {
                return _payment;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCheckPaymentEvent"/> class.
        /// </summary>

        public ApplyCheckPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<CheckPayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<CheckPayment>("Payment", _payment);
        }

        CheckPayment IApplyPaymentOrRefundEvent<CheckPayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyCreditCardPaymentEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class ApplyCreditCardPaymentEvent : EventBase,
        IApplyPaymentOrRefundEvent<CreditCardPayment>, ITerminalTransactionNumberEvent
    {
        private CreditCardPayment _payment;
        private short _terminalTransactionNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCreditCardPaymentEvent"/> class.
        /// </summary>

        public ApplyCreditCardPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<CreditCardPayment>("Payment", _payment);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<CreditCardPayment>("Payment", _payment);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        CreditCardPayment IApplyPaymentOrRefundEvent<CreditCardPayment>.Payment
        {
            get { return _payment; }
        }

        short ITerminalTransactionNumberEvent.TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyCreditCardRefundEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class ApplyCreditCardRefundEvent : EventBase,
        IApplyPaymentOrRefundEvent<CreditCardPayment>, ITerminalTransactionNumberEvent
    {
        private CreditCardPayment _payment;
        private short _terminalTransactionNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCreditCardRefundEvent"/> class.
        /// </summary>

        public ApplyCreditCardRefundEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<CreditCardPayment>("Payment", _payment);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<CreditCardPayment>("Payment", _payment);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        CreditCardPayment IApplyPaymentOrRefundEvent<CreditCardPayment>.Payment
        {
            get { return _payment; }
        }

        short ITerminalTransactionNumberEvent.TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyGiftCardPaymentEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class ApplyGiftCardPaymentEvent : EventBase,
        IApplyPaymentOrRefundEvent<GiftCardPayment>, ITerminalTransactionNumberEvent
    {
        private GiftCardPayment _payment;
        private short _terminalTransactionNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyGiftCardPaymentEvent"/> class.
        /// </summary>
        public ApplyGiftCardPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<GiftCardPayment>("Payment", _payment);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<GiftCardPayment>("Payment", _payment);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        GiftCardPayment IApplyPaymentOrRefundEvent<GiftCardPayment>.Payment
        {
            get { return _payment; }
        }

        short ITerminalTransactionNumberEvent.TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyGiftCardRefundEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class ApplyGiftCardRefundEvent : EventBase,
        IApplyPaymentOrRefundEvent<GiftCardPayment>, ITerminalTransactionNumberEvent
    {
        private GiftCardPayment _payment;
        private short _terminalTransactionNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyGiftCardRefundEvent"/> class.
        /// </summary>
        public ApplyGiftCardRefundEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<GiftCardPayment>("Payment", _payment);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<GiftCardPayment>("Payment", _payment);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
        }

        GiftCardPayment IApplyPaymentOrRefundEvent<GiftCardPayment>.Payment
        {
            get { return _payment; }
        }

        short ITerminalTransactionNumberEvent.TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyGiftCertificatePaymentEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    public class ApplyGiftCertificatePaymentEvent : EventBase, IApplyPaymentOrRefundEvent<GiftCertificatePayment>
    {
        private GiftCertificatePayment _payment;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyGiftCertificatePaymentEvent"/> class.
        /// </summary>

        public ApplyGiftCertificatePaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<GiftCertificatePayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<GiftCertificatePayment>("Payment", _payment);
        }

        GiftCertificatePayment IApplyPaymentOrRefundEvent<GiftCertificatePayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyHouseAccountPaymentEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    public class ApplyHouseAccountPaymentEvent : EventBase, IApplyPaymentOrRefundEvent<HouseAccountPayment>
    {
        private HouseAccountPayment _payment;

        /// <summary>
        /// Gets the details of the payment.
        /// </summary>
        /// <value>Payment details.</value>
        internal HouseAccountPayment Payment
        {
            get
            {
                return _payment;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyHouseAccountPaymentEvent"/> class.
        /// </summary>

        public ApplyHouseAccountPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<HouseAccountPayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<HouseAccountPayment>("Payment", _payment);
        }

        HouseAccountPayment IApplyPaymentOrRefundEvent<HouseAccountPayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="ApplyPaymentEvent"/> for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class ApplyPaymentEvent : EventBase, IApplyPaymentOrRefundEvent<ExternalPayment>
    {
        private ExternalPayment _payment;

        /// <summary>
        /// Gets the details of the payment.
        /// </summary>
        /// <value>Payment details.</value>
        internal ExternalPayment Payment
        {
            get
            {
                return _payment;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyPaymentEvent"/> class.
        /// </summary>

        public ApplyPaymentEvent()
            : base(default(Event), true)
        {
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _payment = reader.ReadObject<ExternalPayment>("Payment", _payment);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<ExternalPayment>("Payment", _payment);
        }

        ExternalPayment IApplyPaymentOrRefundEvent<ExternalPayment>.Payment
        {
            get { return _payment; }
        }
    }

    /// <summary>
    /// The <see cref="CashPayment"/> class for pre 2.0.
    /// </summary>
    internal class CashPayment : Payment
    {
    }

    /// <summary>
    /// Extension to <see cref="PaymentOrRefundAppliedConverter{T,U}"/> for pre 2.0 <see cref="CashPaymentOrRefundAppliedConverter{T}"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class CashPaymentOrRefundAppliedConverter<T> : PaymentOrRefundAppliedConverter<T, CashPayment>
        where T : EventBase, IApplyPaymentOrRefundEvent<CashPayment>, new()
    {
        /// <summary>
        /// Overridden. Converts additional fields.
        /// </summary>
        protected override ApplyPaymentInfo GetAdditionalInfo(T oldEvent)
        {
            // no additional conversion
            return null;
        }
    }

    /// <summary>
    /// The <see cref="CashPaymentAppliedConverter"/> for pre 2.0.
    /// </summary>
    internal class CashPaymentAppliedConverter : CashPaymentOrRefundAppliedConverter<ApplyCashPaymentEvent>
    {
    }

    /// <summary>
    /// The <see cref="CashRefundAppliedConverter"/> for pre 2.0.
    /// </summary>
    internal class CashRefundAppliedConverter : CashPaymentOrRefundAppliedConverter<ApplyCashRefundEvent>
    {
    }

    /// <summary>
    /// The <see cref="CheckPayment"/> class for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class CheckPayment : Payment
    {
        private int _checkNumber;

        /// <summary>
        /// Gets the check number.
        /// </summary>
        ///
        /// <value>
        /// The check number.
        /// </value>
        internal int CheckNumber
        {
            get { return _checkNumber; }
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        ///
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _checkNumber = reader.ReadInt32("CheckNumber", _checkNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        ///
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("CheckNumber", _checkNumber);
        }
    }

    /// <summary>
    /// The <see cref="CheckPaymentAppliedConverter"/> for pre 2.0.
    /// </summary>
    internal class CheckPaymentAppliedConverter : PaymentOrRefundAppliedConverter<ApplyCheckPaymentEvent, CheckPayment>
    {
        protected override ApplyPaymentInfo GetAdditionalInfo(ApplyCheckPaymentEvent oldEvent)
        {
            // The check number is stored as an int in old data but passed on as text, so 1234
            // becomes "1234" and leading zeros are never present.
            return new ApplyCheckPaymentInfo(oldEvent.Payment.CheckNumber.ToString());
        }
    }

    /// <summary>
    /// The <see cref="CreditCardPayment"/> class for pre 2.0.
    /// </summary>
    [SerializeIgnore]
    internal class CreditCardPayment : Payment
    {
        private MerchantAccountType _accountType;
        private string _acquirerReferenceData;
        [XmlSerializeNative]
        private NameValuePairs _additionalData;
        private string _adjustReferenceNumber;
        private string _authCode;
        private string _avsResult;
        private decimal _balance;
        private CardType _cardType;
        private string _cardHolderName;
        private bool _cardPresent;
        private string _cvvResult;
        private string _expirationDate;
        [XmlSerializeNameAttribute("IsBalanceValid")]
        [XmlSerializeDefaultAttribute("false")]
        private bool _isBalanceValid;
        [XmlSerializeNameAttribute("IsSettled")]
        [XmlSerializeDefaultAttribute("true")]
        private bool _isSettled;
        private string _maskedCardNumber;
        private string _processData;
        private long _processTime;
        private string _recordNo;
        private string _refNo;
        private string _token;
        private string _zipCode;

        /// <summary>
        /// Gets the type of the merchant account used.
        /// </summary>
        /// <value>The type of the account.</value>
        internal MerchantAccountType AccountType
        {
            get
            {
                return _accountType;
            }
        }

        /// <summary>
        /// Gets the acquirer reference data.
        /// </summary>
        /// <value>The acquirer reference data.</value>
        internal string AcquirerReferenceData
        {
            get
            {
                return _acquirerReferenceData;
            }
        }

        /// <summary>
        /// Gets the additional data.
        /// </summary>
        /// <value>
        /// The additional data.
        /// </value>
        internal NameValuePairs AdditionalData
        {
            get { return _additionalData; }
        }

        /// <summary>
        /// Gets the adjust reference number.
        /// </summary>
        /// <value>
        /// The adjust reference number.
        /// </value>
        internal string AdjustReferenceNumber
        {
            get { return _adjustReferenceNumber; }
        }

        /// <summary>
        /// Gets the authentication code.
        /// </summary>
        /// <value>The authentication code.</value>
        internal string AuthCode
        {
            get
            {
                return _authCode;
            }
        }

        /// <summary>
        /// Gets the AVS result.
        /// </summary>
        /// <value>The AVS result.</value>
        internal string AvsResult
        {
            get
            {
                return _avsResult;
            }
        }

        /// <summary>
        /// The balance on the credit card if it was received
        /// </summary>
        internal decimal Balance
        {
            get { return _balance; }
        }

        /// <summary>
        /// Gets the type of the card.
        /// </summary>
        /// <value>The type of the card.</value>
        internal CardType CardType
        {
            get
            {
                return _cardType;
            }
        }

        /// <summary>
        /// Gets the name of the card holder.
        /// </summary>
        /// <value>
        /// The name of the card holder.
        /// </value>
        internal string CardHolderName
        {
            get { return _cardHolderName; }
        }

        /// <summary>
        /// Gets a Boolean indicating if the card was present.
        /// </summary>
        /// <value>
        /// A Boolean indicating whether the card was present.
        /// </value>
        internal bool CardPresent
        {
            get { return _cardPresent; }
        }

        /// <summary>
        /// Gets the CVV result.
        /// </summary>
        /// <value>The CVV result.</value>
        internal string CvvResult
        {
            get
            {
                return _cvvResult;
            }
        }

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        /// <value>The expiration date.</value>
        internal string ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CreditCardPayment"/> is a valid balance of the card.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the balance is valid; otherwise, <c>false</c>.
        /// </value>
        internal bool IsBalanceValid { get { return _isBalanceValid; } }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CreditCardPayment" /> has been settled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is settled; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// This should only ever be false in Ontario where it is possible to finalize
        /// the transaction later in time if the required credit and cash payments are not used
        /// </remarks>
        internal bool IsSettled
        {
            get
            {
                return _isSettled;
            }
        }

        /// <summary>
        /// Gets the masked card number.
        /// </summary>
        /// <value>
        /// The masked card number.
        /// </value>
        internal string MaskedCardNumber
        {
            get { return _maskedCardNumber; }
        }

        /// <summary>
        /// Gets the process data.
        /// </summary>
        /// <value>The process data.</value>
        internal string ProcessData
        {
            get
            {
                return _processData;
            }
        }

        /// <summary>
        /// The time of process
        /// </summary>
        internal long ProcessTime
        {
            get { return _processTime; }
        }

        /// <summary>
        /// Gets the record number.
        /// </summary>
        /// <value>The record number.</value>
        internal string RecordNo
        {
            get
            {
                return _recordNo;
            }
        }

        /// <summary>
        /// Gets the reference number.
        /// </summary>
        /// <value>The reference number.</value>
        internal string RefNo
        {
            get
            {
                return _refNo;
            }
        }

        /// <summary>
        /// Gets the card token.
        /// </summary>
        /// <value>The device token.</value>
        internal string Token
        {
            get
            {
                return _token;
            }
        }

        /// <summary>
        /// Gets the zip code.
        /// </summary>
        /// <value></value>
        internal string ZipCode
        {
            get { return _zipCode; }
        }

        /// <inheritdoc/>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _accountType = reader.ReadEnum("AccountType", _accountType);
            _acquirerReferenceData = reader.ReadString("AcquirerReferenceData", _acquirerReferenceData);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _adjustReferenceNumber = reader.ReadString("AdjustReferenceNumber", _adjustReferenceNumber);
            _authCode = reader.ReadString("AuthCode", _authCode);
            _avsResult = reader.ReadString("AvsResult", _avsResult);
            _balance = reader.ReadDecimal("Balance", _balance);
            _cardType = reader.ReadEnum("CardType", _cardType);
            _cardHolderName = reader.ReadString("CardHolderName", _cardHolderName);
            _cardPresent = reader.ReadBoolean("CardPresent", _cardPresent);
            _cvvResult = reader.ReadString("CvvResult", _cvvResult);
            // Absent elements default to false for IsBalanceValid and true for IsSettled, matching
            // the attribute defaults on the fields; these fixed defaults ignore the current field
            // values.
            _isBalanceValid = reader.ReadBoolean("IsBalanceValid", false);
            _isSettled = reader.ReadBoolean("IsSettled", true);
            _maskedCardNumber = reader.ReadString("MaskedCardNumber", _maskedCardNumber);
            _processData = reader.ReadString("ProcessData", _processData);
            _processTime = reader.ReadInt64("ProcessTime", _processTime);
            _recordNo = reader.ReadString("RecordNo", _recordNo);
            _refNo = reader.ReadString("RefNo", _refNo);
            _token = reader.ReadString("Token", _token);
            _zipCode = reader.ReadString("ZipCode", _zipCode);

            // The expiration date is read as text first to decide its format; a null, empty, or
            // up-to-6-character value is kept as plain text.
            string expirationDate = reader.ReadString("ExpirationDate", null);

            // we decide if we want to decrypt information
            if (string.IsNullOrEmpty(expirationDate) || expirationDate.Length <= 6)
            {
                _expirationDate = expirationDate;
            }
            else
            {
                // Longer values are treated as encrypted bytes: the same element is re-read as a
                // byte array and decrypted before storing.
                _expirationDate = Encryptor.Decrypt(reader.ReadByteArray("ExpirationDate", null));
            }
        }

        /// <inheritdoc/>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("AccountType", _accountType);
            writer.WriteString("AcquirerReferenceData", _acquirerReferenceData);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AdjustReferenceNumber", _adjustReferenceNumber);
            writer.WriteString("AuthCode", _authCode);
            writer.WriteString("AvsResult", _avsResult);
            writer.WriteDecimal("Balance", _balance);
            writer.WriteEnum("CardType", _cardType);
            writer.WriteString("CardHolderName", _cardHolderName);
            writer.WriteBoolean("CardPresent", _cardPresent);
            writer.WriteString("CvvResult", _cvvResult);
            // Writes the expiration date as plain text, so a value decrypted on read is not
            // re-encrypted here.
            writer.WriteString("ExpirationDate", _expirationDate);
            // The trailing argument is the default, which matches the read default so the element
            // can be omitted when equal to it.
            writer.WriteBoolean("IsBalanceValid", _isBalanceValid, false);
            writer.WriteBoolean("IsSettled", _isSettled, true);
            writer.WriteString("MaskedCardNumber", _maskedCardNumber);
            writer.WriteString("ProcessData", _processData);
            writer.WriteInt64("ProcessTime", _processTime);
            writer.WriteString("RecordNo", _recordNo);
            writer.WriteString("RefNo", _refNo);
            writer.WriteString("Token", _token);
            writer.WriteString("ZipCode", _zipCode);
        }
    }

    /// <summary>
    /// The <see cref="CreditCardPaymentAppliedConverter"/> for pre 2.0.
    /// </summary>
    internal class CreditCardPaymentAppliedConverter : CreditCardPaymentOrRefundAppliedConverter<ApplyCreditCardPaymentEvent>
    {
    }

    /// <summary>
    /// The <see cref="CreditCardPaymentOrRefundAppliedConverter{T}"/> class for pre 2.0.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class CreditCardPaymentOrRefundAppliedConverter<T> : PaymentOrRefundAppliedConverter<T, CreditCardPayment>
        where T : EventBase, IApplyPaymentOrRefundEvent<CreditCardPayment>, ITerminalTransactionNumberEvent, new()
    {
        /// <summary>
        /// Shared by payment and refund conversions; the terminal transaction number comes from the
        /// event itself, not from the payment.
        /// </summary>
        protected override ApplyPaymentInfo GetAdditionalInfo(T oldEvent)
        {
            CreditCardPayment currentEvent = oldEvent.Payment;
            // The balance is passed only when IsBalanceValid is true, otherwise null, so an
            // unreported balance of 0 is not mistaken for a real zero balance.
            return new ApplyCreditCardPaymentInfo(currentEvent.AccountType, currentEvent.CardType, currentEvent.MaskedCardNumber, currentEvent.ExpirationDate, currentEvent.CardHolderName, currentEvent.CardPresent, currentEvent.AuthCode, currentEvent.RefNo, currentEvent.AcquirerReferenceData, currentEvent.RecordNo, currentEvent.ProcessData, currentEvent.AdditionalData,
                currentEvent.IsSettled, currentEvent.IsBalanceValid ? currentEvent.Balance : (decimal?)null, oldEvent.TerminalTransactionNumber, (int)currentEvent.ProcessTime, currentEvent.Token);
        }
    }

    /// <summary>
    /// The <see cref="CreditCardRefundAppliedConverter"/> for pre 2.0.
    /// </summary>
    internal class CreditCardRefundAppliedConverter : CreditCardPaymentOrRefundAppliedConverter<ApplyCreditCardRefundEvent>
    {
    }
}
