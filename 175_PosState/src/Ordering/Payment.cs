/*
 * Base class for the listed payment types: it holds a payment's list of details and derives its
 * totals from them. Amount, Change and TipAmount are computed on first read and cached. AddDetail,
 * FinalizeChange and the IEditablePayment setters clear the cache they affect. An unfinalized
 * Change detail holds change still owed, which counts in Change but not in Amount; FinalizeChange
 * moves it into Amount. Binary and XML Read/Write persist the details and header fields, and the
 * attributes plus two maps tie each subclass to its XML name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    [SerializeDerived(typeof(CashPayment))]
    [SerializeDerived(typeof(CheckPayment))]
    [SerializeDerived(typeof(CreditCardPayment))]
    [SerializeDerived(typeof(DebitPayment))]
    [SerializeDerived(typeof(ExternalPayment))]
    [SerializeDerived(typeof(GiftCardPayment))]
    [SerializeDerived(typeof(GiftCertificatePayment))]
    [SerializeDerived(typeof(HouseAccountPayment))]
    [XmlSerializeDerived(typeof(CashPayment), "Cash")]
    [XmlSerializeDerived(typeof(CheckPayment), "Check")]
    [XmlSerializeDerived(typeof(CreditCardPayment), "CreditCard")]
    [XmlSerializeDerived(typeof(DebitPayment), "Debit")]
    [XmlSerializeDerived(typeof(ExternalPayment), "External")]
    [XmlSerializeDerived(typeof(GiftCardPayment), "GiftCard")]
    [XmlSerializeDerived(typeof(GiftCertificatePayment), "GiftCertificate")]
    [XmlSerializeDerived(typeof(HouseAccountPayment), "HouseAccount")]
    public abstract class Payment<TDetail> : ObjectBaseInt32, IPayment, IEditablePayment where TDetail : PaymentDetail, new()
    {
        /// <summary>
        /// Maps an XML name to its payment type, compared case-sensitively. Its entries mirror the
        /// XmlSerializeDerived attributes, so a new payment type needs an attribute and an entry in
        /// both maps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>(StringComparer.Ordinal)
        {
            { "Cash", typeof(CashPayment) },
            { "Check", typeof(CheckPayment) },
            { "CreditCard", typeof(CreditCardPayment) },
            { "Debit", typeof(DebitPayment) },
            { "External", typeof(ExternalPayment) },
            { "GiftCard", typeof(GiftCardPayment) },
            { "GiftCertificate", typeof(GiftCertificatePayment) },
            { "HouseAccount", typeof(HouseAccountPayment) }
        };

        /// <summary>
        /// Reverse of the map above, giving each payment type its XML name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(CashPayment), "Cash" },
            { typeof(CheckPayment), "Check" },
            { typeof(CreditCardPayment), "CreditCard" },
            { typeof(DebitPayment), "Debit" },
            { typeof(ExternalPayment), "External" },
            { typeof(GiftCardPayment), "GiftCard" },
            { typeof(GiftCertificatePayment), "GiftCertificate" },
            { typeof(HouseAccountPayment), "HouseAccount" }
        };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }

        /// <summary>
        /// Cached totals. Null means the value has not been computed yet or was cleared by a change
        /// to the details. None of them are serialized.
        /// </summary>
        [SerializeIgnore, XmlSerializeIgnore]
        private Decimal? _amount;

        [SerializeIgnore, XmlSerializeIgnore]
        private Decimal? _change;

        [SerializeIgnore, XmlSerializeIgnore]
        private Decimal? _tipAmount;

        private List<TDetail> _details = new List<TDetail>();
        private DateTime _businessDate;
        private PaymentSource _source;
        private Int32 _tenderId;
        private readonly PaymentType _type;

        public Decimal Amount
        {
            // Computes on first read and stores the result. Later reads return the cache until
            // something sets _amount back to null.
            get { return _amount ?? (_amount = CalculateAmount()).Value; }
        }

        public DateTime BusinessDate
        {
            get { return _businessDate; }
        }

        public Decimal Change
        {
            get { return _change ?? (_change = CalculateChange()).Value; }
        }

        [XmlSerializeDefault("null")]
        public Int32? DepositId { get; set; }

        [SerializeNative, SerializeNull, XmlSerializeNative]
        public NameValuePairs AdditionalData { get; set; }

        protected List<TDetail> DetailList
        {
            get { return _details; }
        }

        public IEnumerable<TDetail> Details
        {
            get { return _details; }
        }

        IEnumerable<PaymentDetail> IPayment.Details
        {
            get { return _details; }
        }

        public Boolean IsRefund
        {
            // Decided by the first detail alone: a negative amount marks a refund. With no
            // details, First throws.
            get { return _details.First().Amount < 0m; }
        }

        public PaymentSource Source
        {
            get { return _source; }
        }

        public Int32 TenderId
        {
            get { return _tenderId; }
        }

        public Decimal TipAmount
        {
            get { return _tipAmount ?? (_tipAmount = CalculateTipAmount()).Value; }
        }

        public PaymentType Type
        {
            get { return _type; }
        }

        public Boolean WasDeposit
        {
            // A null DepositId and a zero DepositId both count as no deposit.
            get { return DepositId.GetValueOrDefault() != 0; }
        }

        /// <summary>
        /// CloneNameValuePairs turns null or empty additional data into null.
        /// </summary>
        protected Payment(PaymentType type, NameValuePairs additionalData = null, PaymentSource source = PaymentSource.Default)
        {
            _source = source;
            _type = type;
            AdditionalData = CloneNameValuePairs(additionalData);
        }

        /// <summary>
        /// Chains to the constructor above, then sets the id, tender and business date.
        /// </summary>
        protected Payment(PaymentType type, Int32 id, Int32 tenderId, DateTime businessDate, NameValuePairs additionalData, PaymentSource source = PaymentSource.Default)
            : this(type, additionalData, source)
        {
            Id = id;
            _tenderId = tenderId;
            _businessDate = businessDate;
        }

        /// <summary>
        /// Unlike the protected constructors, this one stores additionalData as given, without
        /// CloneNameValuePairs, and leaves Id unset.
        /// </summary>
        [JsonConstructor]
        public Payment(DateTime businessDate, PaymentSource source, int tenderId, PaymentType type, NameValuePairs additionalData, int? depositId)
        {
            _businessDate = businessDate;
            _source = source;
            _tenderId = tenderId;
            _type = type;
            AdditionalData = additionalData;
            DepositId = depositId;
        }

        public abstract IPayment Clone();

        void IPayment.AddDetail(PaymentDetail detail)
        {
            if (detail == null)
                throw new ArgumentNullException("detail");

            // Rejects a detail of the wrong class with ArgumentException, since the list holds
            // only TDetail.
            TDetail tDetail = detail as TDetail;
            if (tDetail == null)
                throw new ArgumentException("detail");

            AddDetail(tDetail);
        }

        public void AddDetail(TDetail detail)
        {
            if (detail == null)
                throw new ArgumentNullException("detail");

            _details.Add(detail);
            // An open (unfinalized) Change detail is left out of Amount, so adding one keeps the
            // caches. SetChange resets _change itself.
            if(detail.AdjustmentType != PaymentDetailAdjustmentType.Change || detail.Finalized)
            {
                _amount = null;
                _tipAmount = null;
            }
        }

        private Decimal CalculateAmount()
        {
            // Example: Initial 20, finalized Change -5 and open Change -3 give 20 - 5 = 15.
            return _details.Where(i => i.AdjustmentType != PaymentDetailAdjustmentType.Change || i.Finalized).Sum(i => i.Amount);
        }

        private Decimal CalculateChange()
        {
            // Open change amounts are stored negative. In the example above, the open -3 becomes a
            // Change of 3.
            return Math.Abs(_details.Where(i => i.AdjustmentType == PaymentDetailAdjustmentType.Change && !i.Finalized).Sum(i => i.Amount));
        }
        
        private Decimal CalculateTipAmount()
        {
            // Sums the tip of every detail, open change included. Change created through
            // CreatePaymentDetail carries a tip of 0.
            return _details.Sum(i => i.TipAmount);
        }

        public IPayment Clone(Int32 id)
        {
            // Relies on Clone returning an ObjectBaseInt32, as the Payment subclasses do, so the
            // cast can set Id.
            IPayment clone = Clone();
            ((ObjectBaseInt32)clone).Id = id;
            return clone;
        }

        protected static NameValuePairs CloneNameValuePairs(NameValuePairs pairs)
        {
            if (pairs.IsNullOrEmpty())
                return null;
            return pairs.Clone();
        }

        /// <summary>
        /// Subclasses override this to build their own detail class. SetChange casts the result to
        /// TDetail, so an override must return that type or the cast throws. The tip is always 0.
        /// </summary>
        protected virtual PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, Decimal amount, Int32 employeeId,
                                                            DateTime paymentTime, Int32 tillNumber, Boolean finalized)
        {
            return new PaymentDetail(adjustmentType, GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, 0.0m, finalized);
        }

        /// <summary>
        /// Marks each open Change detail final, so its amount moves from Change into Amount.
        /// Example: with Initial 20 and open Change -5, Amount is 20 and Change 5 before; after,
        /// Amount is 15 and Change 0.
        /// </summary>
        public void FinalizeChange()
        {
            Boolean modified = false;
            foreach (TDetail detail in _details.Where(i => i.AdjustmentType == PaymentDetailAdjustmentType.Change && !i.Finalized))
            {
                detail.FinalizeDetail();
                modified = true;
            }
            if (modified)
            {
                _change = null;
                _amount = null;
            }
        }

        public Int32 GetFirstEmployeeId()
        {
            // Throws ArgumentOutOfRangeException when there are no details.
            return DetailList[0].EmployeeId;
        }

        protected T GetFirstOrDefaultDetailValue<T>(Func<TDetail, T> getValue, T defaultValue = default)
        {
            if (_details.Count == 0)
                return defaultValue;

            return getValue(_details[0]);
        }

        public Int32 GetNextDetailId()
        {
            if (_details.Count == 0)
                return 1;

            // Uses the highest id rather than the count, so ids stay unique after a detail is
            // removed. For example, ids 1 and 3 give 4.
            return _details.Max(i => i.Id) + 1;
        }

        protected void SetValueOfFirstDetail(Action<TDetail> setValue)
        {
            // Editing needs a first detail to exist; an empty list throws.
            if (_details.Count == 0)
                throw new InvalidOperationException();

            setValue(_details[0]);
        }

        /// <summary>
        /// Reads in exactly the order Write emits: base data, additional data, business date,
        /// detail count, then each detail, source byte, tender id and deposit id.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _businessDate = reader.ReadDateTime();

            Int32 detailCount = reader.ReadInt32();
            // Replaces the list instead of appending to it, so any details already held are
            // dropped.
            _details = new List<TDetail>(detailCount);
            for (Int32 i = 0; i < detailCount; i++)
            {
                TDetail detail = reader.ReadObject<TDetail>();
                _details.Add(detail);
            }

            // Source is stored as one byte, so its enum values must fit between 0 and 255.
            _source = (PaymentSource)reader.ReadByte();
            _tenderId = reader.ReadInt32();
            DepositId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            SerializeHelper.WriteNameValuePairsNull(writer, AdditionalData);
            writer.WriteDateTime(_businessDate);

            writer.WriteInt32(_details.Count);
            foreach (TDetail detail in _details)
                writer.WriteObject(detail);

            writer.WriteByte((Byte)_source);
            writer.WriteInt32(_tenderId);
            writer.WriteInt32Null(DepositId);
        }

        /// <summary>
        /// Elements are read by name, in the same order the XML Write emits them. Details holds one
        /// Detail element per entry.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AdditionalData = reader.ReadNameValuePairs("AdditionalData", AdditionalData);
            _businessDate = reader.ReadDateTime("BusinessDate", BusinessDate);
            DepositId = reader.ReadInt32Null("DepositId", DepositId);
            _source = reader.ReadEnum("Source", Source);
            _tenderId = reader.ReadInt32("TenderId", TenderId);
            _details = reader.ReadObjectList<List<TDetail>, TDetail>("Details", "Detail", _details);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteNameValuePairs("AdditionalData", AdditionalData);
            writer.WriteDateTime("BusinessDate", _businessDate);
            writer.WriteInt32Null("DepositId", DepositId);
            writer.WriteEnum("Source", _source);
            writer.WriteInt32("TenderId", _tenderId);
            writer.WriteObjectList("Details", "Detail", _details);
        }

        /// <summary>
        /// Moves the difference between originalAmount and newAmount onto the details through the
        /// getter and setter, then calls resetTotal to clear the affected cache. A decrease takes
        /// from the newest detail backward; an increase goes entirely to the newest one.
        /// </summary>
        private void ApplyAdjustmentToDetails(Decimal originalAmount, Decimal newAmount, Func<TDetail, Decimal> getDetailAmount, Action<TDetail, Decimal> setDetailAmount, Action resetTotal)
        {
            Decimal adjust = originalAmount - newAmount;
            if (adjust == 0m) return;

            // A reversed copy lets the newest detail come first without changing the stored order.
            // Open change is left out, as Amount excludes it.
            TDetail[] details = Enumerable.Reverse(DetailList).Where(i => i.AdjustmentType != PaymentDetailAdjustmentType.Change || i.Finalized).ToArray();
            // Example decrease: details 10 then 5, original 15, new 8, so adjust is 7. The 5 drops
            // to 0 with 2 left to remove, and the 10 becomes 8.
            if (adjust > 0m)
            {
                Decimal amountToRemove = adjust;
                for (Int32 i = 0; i < details.Length; i++)
                {
                    TDetail detail = details[i];
                    Decimal detailAmount = getDetailAmount(detail);
                    if (detailAmount > amountToRemove) // When the remaining amount to be removed is less than this detail amount, just minus the value.
                    {
                        setDetailAmount(detail, detailAmount - amountToRemove);
                        amountToRemove = 0;
                    }
                    else if (detailAmount <= amountToRemove) // When the remaining amount to be removed is at least this detail amount, need to empty the detail and do it again for the next detail.
                    {
                        amountToRemove -= detailAmount;
                        setDetailAmount(detail, 0m);
                    }
                    // If the details run out first, they all end at 0 and the remainder is
                    // dropped.
                    if(amountToRemove == 0m)
                    {
                        break;
                    }
                }
            }
            else
            {
                // adjust is negative here, so subtracting it raises the newest detail; original 15
                // and new 20 add 5. With no qualifying details, details[0] throws.
                setDetailAmount(details[0], getDetailAmount(details[0]) - adjust);
            }

            resetTotal();
        }

        void IEditablePayment.SetAmount(Decimal newAmount)
        {
            // Amount excludes open change, and so does the set of details the helper edits, so the
            // two stay consistent.
            ApplyAdjustmentToDetails(Amount, newAmount, i => i.Amount, (i, j) => i.SetAmount(j), () => { _amount = null; });
        }

        void IEditablePayment.SetBusinessDate(DateTime businessDate)
        {
            _businessDate = businessDate;
        }

        void IEditablePayment.SetChange(Decimal change, DateTime processTime)
        {
            Boolean modified = false;

            // A change of zero removes the open change detail, if there is one.
            if (change == decimal.Zero)
            {
                // Start at the end of the list since the change we want to remove was always added there.
                Int32 i = _details.Count - 1;
                Boolean changeRemoved = false;
                for (; i >= 0; i--)
                {
                    TDetail detail = _details[i];
                    if (detail.AdjustmentType == PaymentDetailAdjustmentType.Change && !detail.Finalized)
                    {
                        // A second open change detail throws; the scan continues past the first
                        // removal to find one. Removing while walking backward leaves lower
                        // indices unchanged.
                        if (changeRemoved)
                            throw new InvalidOperationException();

                        _details.RemoveAt(i);
                        changeRemoved = true;
                        modified = true;
                    }
                }
            }
            else
            {
                // Change amounts are all negative so we will search for the value we are interested in which is always negative.
                TDetail detail = _details.SingleOrDefault(i => i.AdjustmentType == PaymentDetailAdjustmentType.Change && !i.Finalized);
                // SingleOrDefault above throws if more than one open change detail exists.
                if (detail == null)
                {
                    // Change owed is stored negative, with employee and till set to 0;
                    // SetChangeOwner fills those in later. Example: a change of 5 adds a detail of
                    // -5, and Change then reads 5.
                    detail = (TDetail)CreatePaymentDetail(PaymentDetailAdjustmentType.Change, -change, 0, processTime, 0, false);
                    AddDetail(detail);
                    modified = true;
                }
                else
                {
                    IEditablePaymentDetail editableDetail = detail;
                    // Skips the edit, and keeps the cache, when the amount already matches.
                    if (detail.Amount != -change)
                    {
                        editableDetail.SetAmount(-change);
                        modified = true;
                    }
                }
            }

            // Only _change is cleared, because open change does not count toward Amount and
            // AddDetail keeps the other caches for it.
            if (modified)
                _change = null;
        }

        /// <summary>
        /// Assigns only open change details to the till and employee; finalized details keep their
        /// owners.
        /// </summary>
        void IEditablePayment.SetChangeOwner(Int32 tillNumber, Int32 employeeId)
        {
            foreach (TDetail detail in _details.Where(i => i.AdjustmentType == PaymentDetailAdjustmentType.Change && !i.Finalized))
            {
                IEditablePaymentDetail editableDetail = detail;
                editableDetail.SetTillNumber(tillNumber);
                editableDetail.SetEmployeeId(employeeId);
            }
        }

        void IEditablePayment.SetId(Int32 id)
        {
            Id = id;
        }

        void IEditablePayment.SetPaymentTime(DateTime paymentTime)
        {
            // Only the first detail's time changes, and later details keep theirs. Throws when
            // there are no details.
            SetValueOfFirstDetail(i => i.SetPaymentTime(paymentTime));
        }

        void IEditablePayment.SetTipAmount(Decimal newTipAmount)
        {
            // Tips are moved by the same newest-first rule as SetAmount, over the same details,
            // with open change excluded.
            ApplyAdjustmentToDetails(TipAmount, newTipAmount, i => i.TipAmount, (i, j) => i.SetTipAmount(j), () => { _tipAmount = null; });
        }
    }
}
