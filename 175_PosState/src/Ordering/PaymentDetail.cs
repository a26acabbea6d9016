/*
 * Records one payment step: its adjustment type, amount, tip, employee, till, time and whether it
 * is finalized. The state sits in private fields behind read-only properties. Changes go through
 * internal setters, a public SetTillNumber, or explicit IEditablePaymentDetail members, and only
 * that interface can set EmployeeId or the Finalized flag directly from outside the assembly.
 * Binary, XML and JSON all fill the same fields. The protected virtual Read and Write methods are
 * reached through explicit ISerialize and IXmlSerialize members, so derived detail types can
 * override them. Two static dictionaries pair XML names with the three derived detail types, one
 * in each direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    /// <summary />
    [SerializeDerived(typeof(CreditCardPaymentDetail))]
    [SerializeDerived(typeof(DebitPaymentDetail))]
    [SerializeDerived(typeof(GiftCardPaymentDetail))]
    
    [XmlSerializeDerived(typeof(DebitPaymentDetail), "Debit")]
    [XmlSerializeDerived(typeof(CreditCardPaymentDetail), "CreditCard")]
    [XmlSerializeDerived(typeof(GiftCardPaymentDetail), "GiftCard")]
    public class PaymentDetail : ISerialize, IXmlSerialize, IEditablePaymentDetail
    {
        private PaymentDetailAdjustmentType _adjustmentType;
        private decimal _amount;
        private int _employeeId;
        /// <summary>
        /// The attribute names true as Finalized's XML default. This matches the true fallback in
        /// the XML Read and the true default given to the writer.
        /// </summary>
        [XmlSerializeDefault("true")]
        private bool _finalized;
        private int _id;
        private DateTime _paymentTime;
        private int _tillNumber;
        /// <summary>
        /// TipAmount's XML default is 0, matching the 0 fallback in the XML Read and the 0 passed
        /// to WriteDecimal.
        /// </summary>
        [XmlSerializeDefault("0")]
        private decimal _tipAmount;

        /// <summary />
        public PaymentDetailAdjustmentType AdjustmentType => _adjustmentType;

        /// <summary />
        public decimal Amount => _amount;

        /// <summary />
        public int EmployeeId => _employeeId;

        /// <summary />
        public bool Finalized => _finalized;

        /// <summary />
        public int Id => _id;

        /// <summary />
        public DateTime PaymentTime => _paymentTime;

        /// <summary />
        public int TillNumber => _tillNumber;

        /// <summary />
        public decimal TipAmount => _tipAmount;

        /// <summary />
        [XmlSerializeIgnore]
        public int? TipPaidOutTillNumber { get; set; }

        /// <summary />
        public PaymentDetail()
        {
        }

        /// <summary />
        public PaymentDetail(PaymentDetailAdjustmentType adjustmentType, int id, decimal amount, int employeeId,
            DateTime paymentTime, int tillNumber, decimal tipAmount, bool finalized = true)
        {
            // The optional finalized argument defaults to true, so a caller that omits it gets a
            // finalized detail. TipPaidOutTillNumber stays null in this constructor.
            _adjustmentType = adjustmentType;
            _amount = amount;
            _employeeId = employeeId;
            _finalized = finalized;
            _id = id;
            _paymentTime = paymentTime;
            _tillNumber = tillNumber;
            _tipAmount = tipAmount;
        }

        /// <summary />
        [Newtonsoft.Json.JsonConstructor]
        public PaymentDetail(
            PaymentDetailAdjustmentType adjustmentType, 
            decimal amount, 
            int employeeId, 
            bool finalized, 
            int id, 
            DateTime paymentTime, 
            int tillNumber, 
            decimal tipAmount,
            int? tipPaidOutTillNumber)
        {
            // Json.NET matches these parameter names to JSON property names, which is how the
            // read-only fields are restored from JSON. It is the only constructor that also sets
            // TipPaidOutTillNumber.
            _adjustmentType = adjustmentType;
            _amount = amount;
            _employeeId = employeeId;
            _finalized = finalized;
            _id = id;
            _paymentTime = paymentTime;
            _tillNumber = tillNumber;
            _tipAmount = tipAmount;
            TipPaidOutTillNumber = tipPaidOutTillNumber;
        }

        internal void FinalizeDetail()
        {
            // Only moves the flag from false to true, so calling it again does nothing. Clearing
            // the flag is possible only through IEditablePaymentDetail.SetFinalized, a constructor
            // or deserialization.
            if (!_finalized)
            {
                _finalized = true;
            }
        }

        internal void SetAdjustmentType(PaymentDetailAdjustmentType adjustmentType)
        {
            _adjustmentType = adjustmentType;
        }

        internal void SetAmount(decimal amount)
        {
            _amount = amount;
        }

        internal void SetPaymentTime(DateTime paymentTime)
        {
            _paymentTime = paymentTime;
        }

        internal void SetTipAmount(decimal amount)
        {
            _tipAmount = amount;
        }

        /// <summary />
        public void SetTillNumber(int tillNumber)
        {
            // Unlike the other setters in the class, this one is public, so code outside the
            // assembly can change the till without the editable interface.
            _tillNumber = tillNumber;
        }

        #region Serialization

        /// <summary />
        protected virtual void Read(IReader reader)
        {
            // Binary order is adjustment type, amount, finalized, employee id, id, time, till,
            // tip, then tip paid-out till. Finalized comes before employee id, unlike the field
            // declarations, and Write must keep this exact order.
            _adjustmentType = (PaymentDetailAdjustmentType)reader.ReadByte();
            _amount = reader.ReadDecimal();
            _finalized = reader.ReadBoolean();
            _employeeId = reader.ReadInt32();
            _id = reader.ReadInt32();
            _paymentTime = reader.ReadDateTime();
            _tillNumber = reader.ReadInt32();
            _tipAmount = reader.ReadDecimal();
            // TipPaidOutTillNumber travels only in the binary form. The XML methods neither read
            // nor write it and the property is marked XmlSerializeIgnore, so after an XML read it
            // keeps whatever value the object already had.
            TipPaidOutTillNumber = reader.ReadInt32Null();
        }

        /// <summary />
        protected virtual void Write(IWriter writer)
        {
            writer.WriteByte((byte)_adjustmentType);
            writer.WriteDecimal(_amount);
            writer.WriteBoolean(_finalized);
            writer.WriteInt32(_employeeId);
            writer.WriteInt32(_id);
            writer.WriteDateTime(_paymentTime);
            writer.WriteInt32(_tillNumber);
            writer.WriteDecimal(_tipAmount);
            writer.WriteInt32Null(TipPaidOutTillNumber);
        }

        /// <summary />
        protected virtual void Read(IXmlReader reader)
        {
            _adjustmentType = reader.ReadEnum("AdjustmentType", _adjustmentType);
            _amount = reader.ReadDecimal("Amount", _amount);
            // A missing Finalized reads as true and a missing TipAmount as 0, whatever the fields
            // held before. These are the same defaults given to the writer.
            _finalized = reader.ReadBoolean("Finalized", true);
            _employeeId = reader.ReadInt32("EmployeeId", _employeeId);
            _id = reader.ReadInt32("Id", _id);
            _paymentTime = reader.ReadDateTime("PaymentTime", _paymentTime);
            _tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
            _tipAmount = reader.ReadDecimal("TipAmount", 0);
        }

        /// <summary />
        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteEnum("AdjustmentType", _adjustmentType);
            writer.WriteDecimal("Amount", _amount);
            // The defaults true and 0 passed here must stay equal to the fallbacks in the XML Read
            // so that these values round-trip.
            writer.WriteBoolean("Finalized", _finalized, true);
            writer.WriteInt32("EmployeeId", _employeeId);
            writer.WriteInt32("Id", _id);
            writer.WriteDateTime("PaymentTime", _paymentTime);
            writer.WriteInt32("TillNumber", _tillNumber);
            writer.WriteDecimal("TipAmount", _tipAmount, 0);
        }

        /// <summary>
        /// Each explicit member forwards to the protected virtual method. A call made through the
        /// interface therefore reaches a derived class's override.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        #endregion

        /// <summary>
        /// These setters can be reached only through an IEditablePaymentDetail reference.
        /// SetEmployeeId and SetFinalized exist only here, and SetFinalized can also set the flag
        /// back to false.
        /// </summary>
        void IEditablePaymentDetail.SetAdjustmentType(PaymentDetailAdjustmentType adjustmentType)
        {
            _adjustmentType = adjustmentType;
        }

        void IEditablePaymentDetail.SetAmount(decimal amount)
        {
            _amount = amount;
        }

        void IEditablePaymentDetail.SetEmployeeId(int employeeId)
        {
            _employeeId = employeeId;
        }

        void IEditablePaymentDetail.SetFinalized(bool finalized)
        {
            _finalized = finalized;
        }

        void IEditablePaymentDetail.SetPaymentTime(DateTime paymentTime)
        {
            _paymentTime = paymentTime;
        }

        void IEditablePaymentDetail.SetTillNumber(int tillNumber)
        {
            _tillNumber = tillNumber;
        }

        /// <summary />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        /// <summary />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;

        /// <summary>
        /// The two maps are inverses over the same three derived types. Adding a detail type needs
        /// an entry in each map, alongside its SerializeDerived and XmlSerializeDerived attributes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "Debit",      typeof(DebitPaymentDetail)      },
            { "CreditCard", typeof(CreditCardPaymentDetail) },
            { "GiftCard",   typeof(GiftCardPaymentDetail)   },
        };

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(DebitPaymentDetail),      "Debit"      },
            { typeof(CreditCardPaymentDetail), "CreditCard" },
            { typeof(GiftCardPaymentDetail),   "GiftCard" },
        };
    }
}
