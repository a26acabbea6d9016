/*
 * Holds a closed order as kept in history: its header values, timestamps and stored sales totals,
 * plus child collections of entries, payments, discounts, promotions, surcharges, deposits and
 * donations. The report figures, such as gift card totals, void totals, refund amounts and per-tax
 * sums, are worked out again on every call by walking Items. These walks either filter
 * HistoricalItem entries by their Cleared, Deleted and Voided flags or pick out
 * HistoricalOrderGiftCard entries. The constructor creates the walked collections empty, so a
 * fresh order can be queried at once. Read and Write define one fixed binary layout that both must
 * follow field for field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Pos.Groups;
using Pos.Interfaces;
using Pos.Ordering;

namespace Pos.Historical
{
    /// <summary>
    /// IOrder members that clash with OrderBase are implemented explicitly near the end of the
    /// class, and ISerialize is implemented only through the explicit Read and Write.
    /// </summary>
    public class HistoricalOrder : OrderBase, IOrder, ISerialize
    {
        #region Additional Properties

        /// <summary>
        /// Starts null, and null survives a round trip because it is read and written with the
        /// null-aware name/value pair calls.
        /// </summary>
        [SerializeNull]
        public NameValuePairs AdditionalData { get; set; }
        public decimal Balance { get; set; }
        public bool Closed { get; set; }
        public int ClosedByEmployeeId { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue until set, and TotalTime subtracts CreatedTime from it.
        /// </summary>
        public DateTime CloseTime { get; set; }
        public DateTimeOffset CloseTimeOffset { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTimeOffset CreatedTimeOffset { get; set; }
        [SerializeNull]
        public HistoricalOrderDelivery Delivery { get; set; }
        public HistoricalDeposits Deposits { get; set; }
        public int DestinationId { get; set; }
        public HistoricalDiscounts Discounts { get; set; }
        public HistoricalDonations Donations { get; set; }
        [SerializeNull]
        public string EmailAddress { get; set; }
        [SerializeNull]
        public HistoricalOrderFutureOrder FutureOrder { get; set; }
        public decimal GuestCount { get; set; }
        public bool HasTaxFreeItems { get; set; }
        public bool IsRefund { get; set; }
        public bool IsTaxExempt { get; set; }
        public HistoricalOrderEntries Items { get; set; }
        public int LaneId { get; set; }
        public Guid LocationId { get; set; }
        /// <summary>
        /// Created by the constructor and serialized with the plain WriteObject/ReadObject pair,
        /// unlike PrintedMessageIds.
        /// </summary>
        public IdList MarketingCampaignIds { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public int OwnerEmployeeId { get; set; }
        public HistoricalPayments Payments { get; set; }
        /// <summary>
        /// Not created by the constructor, so it is null on a new order; it is serialized with the
        /// null-aware object calls.
        /// </summary>
        public IdList PrintedMessageIds { get; set; }
        public HistoricalPromotions Promotions { get; set; }
        public int SectionId { get; set; }
        public HistoricalSurcharges Surcharges { get; set; }
        [SerializeNull]
        public string TaxExemptId { get; set; }
        public int TillNumber { get; set; }
        public int TerminalId { get; set; }
        public decimal Total { get; set; }
        [SerializeNull]
        public HistoricalBumpDetails BumpDetails { get; set; }
        public DateTime BusinessDate { get; set; }
        public DateTimeOffset ModifiedTime { get; set; }
        /// <summary>
        /// The date and time for the first send
        /// </summary>
        public DateTime FirstSendTime { get; set; }
        /// <summary>
        /// The date and time for the first send
        /// </summary>
        public DateTimeOffset FirstSendTimeOffset { get; set; }
        /// <summary>
        /// The date and time the check was last sent to the kitchen.
        /// </summary>
        public DateTime LastSendTime { get; set; }
        public long PartyId { get; set; }
        public decimal Rounding { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Tax { get; set; }
        public Guid ShiftId { get; set; }
        /// <summary>
        /// Stored as a 16-bit value in the serialized layout, after Source.
        /// </summary>
        public short Number { get; set; }
        /// <summary>
        /// Serialized as a single byte by casting the enum, so only values 0 to 255 round-trip
        /// unchanged.
        /// </summary>
        public OrderSource Source { get; set; }
        /// <summary>
        /// Net value of gift cards on the order: for each gift card entry, its Price minus each of
        /// its own promotion amounts, while HistoricalItem entries are ignored. For example, one
        /// card at 50 with promotions of 5 and 2 gives 43, and an order with no gift cards gives 0.
        /// </summary>
        [SerializeIgnore]
        public Decimal GiftCardTotal
        {
            get
            {
                var giftCardTotal = 0.0M;
                foreach (var entry in Items.OfType<HistoricalOrderGiftCard>())
                {
                    giftCardTotal += entry.Price;
                    foreach (var promotion in entry.Promotions)
                    {
                        giftCardTotal -= promotion.Amount;
                    }
                }
                return giftCardTotal;
            }
        }
        /// <summary>
        /// Sum of the promotion amounts on all gift card entries, which is the part GiftCardTotal
        /// subtracts; with the card above it is 7.
        /// </summary>
        [SerializeIgnore]
        public Decimal GiftCardPromotions
        {
            get
            {
                var giftCardPromotions = 0.0M;
                foreach (var entry in Items.OfType<HistoricalOrderGiftCard>())
                {                    
                    foreach (var promotion in entry.Promotions)
                    {
                        giftCardPromotions += promotion.Amount;
                    }
                }
                return giftCardPromotions;
            }
        }
        /// <summary>
        /// The sales figures below are stored values, not computed by this class, and are
        /// serialized in this order after MarketingCampaignIds.
        /// </summary>
        public Decimal GrossSalesAdj { get; set; }
        public Decimal GrossSales { get; set; }
        public Decimal NetSales { get; set; }
        public Decimal Sales { get; set; }
        public Decimal TotalSales { get; set; }
        public short OrderCount { get; set; }
        public int RefundReasonId { get; set; }

        /// <summary>
        /// If CloseTime was never set it remains DateTime.MinValue, so the span comes out negative.
        /// </summary>
        public TimeSpan TotalTime
        {
            get { return CloseTime - CreatedTime; }
        }

        /// <summary>
        /// Adds, for each voided HistoricalItem, its Price plus GetValueOfModifiers(), and gift
        /// card entries are skipped. For example, a voided item at 8 with modifiers worth 1.50 next
        /// to a live item at 5 gives 9.50.
        /// </summary>
        public decimal VoidTotal
        {
            get
            {
                var voidTotal = 0.0M;
                foreach (var item in Items.OfType<HistoricalItem>())
                {
                    if (item.Voided)
                    {
                        voidTotal += item.Price + item.GetValueOfModifiers();
                    }
                }
                return voidTotal;
            }
        }

        /// <summary>
        /// FirstSendTime counts as unsent only while it equals DateTime.MinValue, its default
        /// value.
        /// </summary>
        [SerializeIgnore]
        public DateTime ReportedTime
        {
            //If future order then either after first send or by pickup time
            //for reports, otherwise CreatedTime
            get { return FutureOrder == null ? CreatedTime : FirstSendTime != DateTime.MinValue ? FirstSendTime : FutureOrder.PickUpTime; }
        }
        #endregion
        #region Constructor(s)
        /// <summary>
        /// Closed defaults to true. AdditionalData, Delivery, FutureOrder, PrintedMessageIds and
        /// the string fields stay null, which their null-aware serialization calls accept.
        /// </summary>
        public HistoricalOrder()
        {
            Closed = true;
            BumpDetails = new HistoricalBumpDetails();
            Deposits = new HistoricalDeposits();
            Discounts = new HistoricalDiscounts();
            Donations = new HistoricalDonations();
            Items = new HistoricalOrderEntries();
            Payments = new HistoricalPayments();
            Promotions = new HistoricalPromotions();
            Surcharges = new HistoricalSurcharges();
            MarketingCampaignIds = new IdList();
        }
        #endregion
        #region Copied over from the other Order Classes
     
        /// <summary>
        /// Active means a HistoricalItem that is not cleared, deleted or voided, so gift cards are
        /// never returned. The LINQ query is deferred, so it reflects Items at the time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<IOrderItem> GetActiveOrderItems()
        {
            return Items.OfType<HistoricalItem>().Where(x => !x.Cleared && !x.Deleted && !x.Voided);
        }

        public Guid CustomerId { get; set; }
        #endregion
        /// <summary>
        /// Each Sum over an empty collection is 0. Non-revenue items are added back when they are
        /// neither deleted nor cleared, without checking Voided. For example, Total 100, surcharges
        /// 5, tax 8 with removeTax true, promotions 10, non-revenue items 20 and discounts 3 give
        /// 100 + 5 - 8 - 10 + 20 - 3 = 104.
        /// </summary>
        public decimal CalculateRefund(bool removeTax = false)
        {
            return Total + Surcharges.Sum(i => i.Amount) - (removeTax ? Tax : 0.0M) - Promotions.Sum(i => i.Amount) +
                   Items.OfType<HistoricalItem>().Where(i => i.NonRevenueItem && !i.Deleted && !i.Cleared).Sum(i => i.Price)
                   - Discounts.Sum(i => i.Amount);
        }

        /// <summary>
        /// Only active HistoricalItem entries are matched, so a gift card with the same ItemId does
        /// not count.
        /// </summary>
        public bool ContainsItem(int itemId)
        {
            return Items.OfType<HistoricalItem>().Any(x => (!x.Cleared && !x.Deleted && !x.Voided && x.ItemId == itemId));
        }

        /// <summary>
        /// Collects the TaxTotalsByType() of every HistoricalItem, whatever its flags, into one
        /// running sum per tax id, and only then rounds each sum to 2 places with
        /// RoundingMethod.Nearest. Rounding after summing matters: two items with 0.333 each under
        /// one id give 0.666, then 0.67, whereas rounding each item first would give 0.66.
        /// </summary>
        public Dictionary<int, decimal> GetTaxesByTaxId()
        {
            var taxesByTypeId = new Dictionary<int, decimal>();
            foreach (var item in Items.OfType<HistoricalItem>())
            {
                foreach (var tax in item.TaxTotalsByType())
                {
                    if (taxesByTypeId.ContainsKey(tax.Key))
                        taxesByTypeId[tax.Key] += tax.Value;
                    else
                        taxesByTypeId[tax.Key] = tax.Value;
                }
            }

            var x = new Dictionary<int, decimal>();
            foreach (var kvp in taxesByTypeId)
            {
                x[kvp.Key] = MoneyHelper.Round(kvp.Value, RoundingMethod.Nearest, 2);
            }

            return x;
        }

        /// <summary>
        /// Adds the full Price of each HistoricalItem that carries any item-level discount or
        /// promotion above zero, whatever its flags, and rounds the sum to 2 places. Discount and
        /// promotion amounts are only tested, never subtracted.
        /// </summary>
        public decimal CalculateDiscountedItemsTotal(decimal currentStateVersion)
        {
            var itemsTotal = 0.0M;
            foreach (var item in Items.OfType<HistoricalItem>())
            {
                if (item.GetValueOfDiscounts() > 0.0M || item.GetValueOfPromotions() > 0.0M)
                {
                    itemsTotal += item.Price;
                }
            }
            return MoneyHelper.Round(itemsTotal, RoundingMethod.Nearest, 2);
        }

        /// <summary>
        /// Only count valid items and gift cards whose price is greater than zero
        /// </summary>
        public bool HasAtLeastOneItemOrGiftCard()
        {
            // Returns at the first qualifying entry, and an empty Items gives false. An entry of
            // any type other than the two checked also qualifies, because neither skip branch
            // applies to it.
            var hasItem = false;
            foreach (var entry in Items)
            {
                if (entry is HistoricalItem)
                {
                    var item = (HistoricalItem)entry;
                    if (item.Cleared || item.Deleted || item.Voided) continue;                    
                }
                else if (entry is HistoricalOrderGiftCard)
                {
                    var gc = (HistoricalOrderGiftCard)entry;
                    if (gc.Price <= 0.0M) continue;
                }
                hasItem = true;
                break;
            }

            return hasItem;
        }

        /// <summary>
        /// Sums the Amount of each order-level discount, giving 0 when there are none;
        /// CalculateRefund subtracts the same total.
        /// </summary>
        public decimal GetValueOfDiscounts()
        {
            var discountAmount = 0.0M;
            foreach (var discount in Discounts)
            {
                discountAmount += discount.Amount;
            }

            return discountAmount;
        }

        /// <summary>
        /// Sums the Amount of each order-level promotion, giving 0 when there are none; this is
        /// separate from the per-gift-card promotions used by GiftCardTotal.
        /// </summary>
        public decimal GetValueOfPromotions()
        {
            var promoAmount = 0.0M;
            foreach (var promo in Promotions)
            {
                promoAmount += promo.Amount;
            }
            return promoAmount;
        }

        /// <summary>
        /// Skips inactive items and returns true on the first active item whose ItemId is in
        /// itemIds. An order with no active items gives false.
        /// </summary>
        public bool ContainsAtLeastOneItemId(IdList itemIds)
        {
            foreach (var item in Items.OfType<HistoricalItem>())
            {
                if (item.Cleared || item.Deleted || item.Voided) continue;

                if (itemIds.Contains(item.ItemId))
                    return true;
            }
            return false;
        }

        #region ISerialize

        /// <summary>
        /// These explicit IOrder members forward to the Id and GetIdFormatted inherited from
        /// OrderBase.
        /// </summary>
        long IOrder.Id => Id;

        string IOrder.GetIdFormatted(GroupClientSettings groupClientSettings) => GetIdFormatted(groupClientSettings);

        /// <summary>
        /// Must read fields in exactly the order Write emits them. Adding, removing or moving a
        /// field in one method without the other shifts every later read and makes orders stored
        /// earlier unreadable. Nullable fields use the Null readers, while the collections use
        /// ReadObject and replace the instances the constructor created.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AdditionalData = reader.ReadNameValuePairsNull();
            BusinessDate = reader.ReadDateTime();
            PartyId = reader.ReadInt64();
            Id = reader.ReadInt64();
            OwnerEmployeeId = reader.ReadInt32();
            ClosedByEmployeeId = reader.ReadInt32();
            CreatedTime = reader.ReadDateTime();
            CreatedTimeOffset = reader.ReadDateTimeOffset();
            Closed = reader.ReadBoolean();
            CloseTime = reader.ReadDateTime();
            CloseTimeOffset = reader.ReadDateTimeOffset();
            FirstSendTime = reader.ReadDateTime();
            FirstSendTimeOffset = reader.ReadDateTimeOffset();
            LastSendTime = reader.ReadDateTime();
            Rounding = reader.ReadDecimal();
            SubTotal = reader.ReadDecimal();
            Tax = reader.ReadDecimal();
            Total = reader.ReadDecimal();
            IsRefund = reader.ReadBoolean();
            IsTaxExempt = reader.ReadBoolean();
            DestinationId = reader.ReadInt32();
            LaneId = reader.ReadInt32();
            LocationId = reader.ReadGuid();
            CustomerId = reader.ReadGuid();
            TerminalId = reader.ReadInt32();
            SectionId = reader.ReadInt32();
            GuestCount = reader.ReadDecimal();
            ModifiedTime = reader.ReadDateTimeOffset();
            ShiftId = reader.ReadGuid(); 
            TillNumber = reader.ReadInt32();
            TaxExemptId = reader.ReadStringNull();
            FutureOrder = reader.ReadObjectNull<HistoricalOrderFutureOrder>();
            Delivery = reader.ReadObjectNull<HistoricalOrderDelivery>();
            Name = reader.ReadStringNull();
            BumpDetails = reader.ReadObjectNull<HistoricalBumpDetails>();
            Items = reader.ReadObject<HistoricalOrderEntries>();
            Deposits = reader.ReadObject<HistoricalDeposits>();
            Discounts = reader.ReadObject<HistoricalDiscounts>();
            Donations = reader.ReadObject<HistoricalDonations>();
            PrintedMessageIds = reader.ReadObjectNull<IdList>();
            Promotions = reader.ReadObject<HistoricalPromotions>();
            Payments = reader.ReadObject<HistoricalPayments>();
            Surcharges = reader.ReadObject<HistoricalSurcharges>();
            MarketingCampaignIds = reader.ReadObject<IdList>();
            GrossSalesAdj = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            Sales = reader.ReadDecimal();
            TotalSales = reader.ReadDecimal();
            OrderCount = reader.ReadInt16();
            // Reads back the single byte written for Source and casts it to the enum without
            // checking its range.
            Source = (OrderSource)reader.ReadByte();
            Number = reader.ReadInt16();
            RefundReasonId = reader.ReadInt32();
            HasTaxFreeItems = reader.ReadBoolean();
            Balance = reader.ReadDecimal();
            EmailAddress = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirror of Read. New fields must go at the same position in both methods, and appending
        /// them at the end leaves earlier fields where stored data expects them.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteNameValuePairsNull(AdditionalData);
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt64(PartyId);
            writer.WriteInt64(Id);
            writer.WriteInt32(OwnerEmployeeId);
            writer.WriteInt32(ClosedByEmployeeId);
            writer.WriteDateTime(CreatedTime);
            writer.WriteDateTimeOffset(CreatedTimeOffset);
            writer.WriteBoolean(Closed);
            writer.WriteDateTime(CloseTime);
            writer.WriteDateTimeOffset(CloseTimeOffset);
            writer.WriteDateTime(FirstSendTime);
            writer.WriteDateTimeOffset(FirstSendTimeOffset);
            writer.WriteDateTime(LastSendTime);
            writer.WriteDecimal(Rounding);
            writer.WriteDecimal(SubTotal);
            writer.WriteDecimal(Tax);
            writer.WriteDecimal(Total);
            writer.WriteBoolean(IsRefund);
            writer.WriteBoolean(IsTaxExempt);
            writer.WriteInt32(DestinationId);
            writer.WriteInt32(LaneId);
            writer.WriteGuid(LocationId);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(TerminalId);
            writer.WriteInt32(SectionId);
            writer.WriteDecimal(GuestCount);
            writer.WriteDateTimeOffset(ModifiedTime);
            writer.WriteGuid(ShiftId);
            writer.WriteInt32(TillNumber);
            writer.WriteStringNull(TaxExemptId);
            writer.WriteObjectNull(FutureOrder);
            writer.WriteObjectNull(Delivery);
            writer.WriteStringNull(Name);
            writer.WriteObjectNull(BumpDetails);
            writer.WriteObject(Items);
            writer.WriteObject(Deposits);
            writer.WriteObject(Discounts);
            writer.WriteObject(Donations);
            writer.WriteObjectNull(PrintedMessageIds);
            writer.WriteObject(Promotions);
            writer.WriteObject(Payments);
            writer.WriteObject(Surcharges);
            writer.WriteObject(MarketingCampaignIds);
            writer.WriteDecimal(GrossSalesAdj);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(Sales);
            writer.WriteDecimal(TotalSales);
            writer.WriteInt16(OrderCount);
            writer.WriteByte((byte)Source);
            writer.WriteInt16(Number);
            writer.WriteInt32(RefundReasonId);
            writer.WriteBoolean(HasTaxFreeItems);
            writer.WriteDecimal(Balance);
            writer.WriteStringNull(EmailAddress);
        }
        #endregion ISerialize
    }
}
