/*
 * Base of the old payment formats, holding the fields that every old payment shares; it reads them
 * after the ObjectBaseInt32 base. The derived-type attributes and the static name-to-type map both
 * list the same seven subclasses by element name. OrderPaymentIntercept passes the map to
 * ReadObjectTyped to choose the concrete class. The subclasses that override Read and Write call
 * the base versions first, so the shared elements come before their own elements.
 */
using Syrator;
using Syrator.Foundation;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pos.State.Persistence.Conversion.V15
{
    /// <summary>
    /// Each attribute ties an element name to a subclass, and these names match the keys in
    /// _xmlNameTypeMap. A new payment kind therefore needs an entry in both places.
    /// </summary>
    [XmlSerializeDerived(typeof(CashPayment), "CashPayment")]
    [XmlSerializeDerived(typeof(CheckPayment), "CheckPayment")]
    [XmlSerializeDerived(typeof(CreditCardPayment), "CreditCardPayment")]
    [XmlSerializeDerived(typeof(ExternalPayment), "ExternalPayment")]
    [XmlSerializeDerived(typeof(GiftCardPayment), "GiftCardPayment")]
    [XmlSerializeDerived(typeof(GiftCertificatePayment), "GiftCertificatePayment")]
    [XmlSerializeDerived(typeof(HouseAccountPayment), "HouseAccountPayment")]
    [SerializeIgnore]
    internal class Payment : ObjectBaseInt32
    {
        /// <summary>
        /// Hidden from editor browsing; it exposes the map that
        /// OrderPaymentIntercept.ReadOldPayment passes to ReadObjectTyped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }


        /// <summary>
        /// The converters use this as the default payment amount; the gift card conversions use
        /// AuthorizedAmount instead.
        /// </summary>
        public decimal Amount { get; set; }

        public DateTime BusinessDate { get; set; }

        public decimal Change { get; set; }

        /// <summary>
        /// OrderPaymentIntercept turns a value of 0 into a null DepositId on the new payment.
        /// </summary>
        public int DepositId { get; set; }

        public int EmployeeId { get; set; }

        /// <summary>
        /// PaymentOrRefundAppliedConverter passes this as the order id of the new
        /// ApplyPaymentEvent.
        /// </summary>
        public long OrderId { get; set; }

        public DateTime PaymentTime { get; set; }

        /// <summary>
        /// A flags value; the gift card conversions test it for Refunded.
        /// </summary>
        public OrderPaymentState State { get; set; }

        public bool TenderAllowsChange { get; set; }

        public int TenderId { get; set; }

        public int TillNumber { get; set; }

        public decimal TipAmount { get; set; }

        /// <summary>
        /// Elements are read in the same order that Write emits them, so keep both lists aligned.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            this.Amount = reader.ReadDecimal("Amount", this.Amount);
            this.BusinessDate = reader.ReadDateTime("BusinessDate", this.BusinessDate);
            this.Change = reader.ReadDecimal("Change", this.Change);
            this.DepositId = reader.ReadInt32("DepositId", this.DepositId);
            this.EmployeeId = reader.ReadInt32("EmployeeId", this.EmployeeId);
            this.OrderId = reader.ReadInt64("OrderId", this.OrderId);
            this.PaymentTime = reader.ReadDateTime("PaymentTime", this.PaymentTime);
            this.State = reader.ReadEnum<OrderPaymentState>("State", this.State);
            this.TenderAllowsChange = reader.ReadBoolean("TenderAllowsChange", this.TenderAllowsChange);
            this.TenderId = reader.ReadInt32("TenderId", this.TenderId);
            this.TillNumber = reader.ReadInt32("TillNumber", this.TillNumber);
            this.TipAmount = reader.ReadDecimal("TipAmount", this.TipAmount);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Amount", this.Amount);
            writer.WriteDateTime("BusinessDate", this.BusinessDate);
            writer.WriteDecimal("Change", this.Change);
            writer.WriteInt32("DepositId", this.DepositId);
            writer.WriteInt32("EmployeeId", this.EmployeeId);
            writer.WriteInt64("OrderId", this.OrderId);
            writer.WriteDateTime("PaymentTime", this.PaymentTime);
            writer.WriteEnum<OrderPaymentState>("State", this.State);
            writer.WriteBoolean("TenderAllowsChange", this.TenderAllowsChange);
            writer.WriteInt32("TenderId", this.TenderId);
            writer.WriteInt32("TillNumber", this.TillNumber);
            writer.WriteDecimal("TipAmount", this.TipAmount);
        }

        /// <summary>
        /// Built once when the type is initialized; its keys repeat the names in the
        /// XmlSerializeDerived attributes above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type> 
        {  
            {"CashPayment", typeof(CashPayment)},
            {"CheckPayment", typeof(CheckPayment)},
            {"CreditCardPayment", typeof(CreditCardPayment)},
            {"ExternalPayment", typeof(ExternalPayment)},
            {"GiftCardPayment", typeof(GiftCardPayment)},
            {"GiftCertificatePayment", typeof(GiftCertificatePayment)},
            {"HouseAccountPayment", typeof(HouseAccountPayment)},
        };

    }
}
