/*
 * Holds one order's state as collections of entries, discounts, promotions, surcharges, donations,
 * deposits and payments, plus scalar fields, and derives the money figures from them. Totals are
 * built in a fixed order. UpdateSubTotal sets SubTotal from active items and gift cards.
 * UpdateTotalWithSubTotalAlreadyCalculated adds surcharges, tax, donations and rounding to make
 * Total. UpdateBalance then takes active payments off Total; adding or removing payments and
 * deposits reruns only this last step. Most members are hidden by a Deleted flag rather than
 * removed, so lookups and sums filter on it. Every stored field is read and written in one fixed
 * sequence for the binary form and by element name for XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.Groups;
using Pos.Interfaces;
using Pos.Ordering;
using Pos.Reporting;
using Pos.Settings;
using Pos.State.Interfaces;
using Pos.State.Ordering;

namespace Pos.State
{
    /// <summary>
    /// One order of the location state: its entries (items, modifiers, gift cards), discounts,
    /// promotions, surcharges, donations, deposits and payments, with the totals and balance
    /// worked out from them. Saved in binary and XML form (journal, persisted and future orders).
    /// </summary>
    [DebuggerDisplay("[{Id}] {Name} Total:{Total} Balance:{Balance}")]
    public class Order : Interfaces.IOrder, IEquatable<Order>
    {
        /// <summary>
        /// Default stateVersion for the lookups below, and the value stamped into Version on every
        /// newly built order.
        /// </summary>
        private const decimal CurrentStateVersion = 50.0160m;

        #region Constructors

        /// <summary>
        /// Each call gets a fresh random Guid. Because Equals compares Guid as well as Id, two
        /// orders built this way are not equal even when both Ids are zero.
        /// </summary>
        public Order() : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Every collection starts empty so the calculated properties and sums can enumerate
        /// without null checks. AdditionalData, Delivery and FutureOrder stay null until set.
        /// Totals and Balance start at zero until the Update methods run.
        /// </summary>
        public Order(Guid orderGuid)
        {
            Guid = orderGuid;
            IsNewOrder = true;
            Entries = new OrderEntries();
            Discounts = new OrderDiscounts();
            Donations = new OrderDonations();
            Deposits = new OrderDeposits();
            Promotions = new OrderPromotions();
            Surcharges = new OrderSurcharges();
            Payments = new Collection<IPayment>();
            PrintedMessageIds = new IdList();
            MarketingCampaignIds = new IdList();
            RemovedPromotionsIDs = new IdList();
            // MaxValue is the never-sent marker that Sent tests. Anything that clears the send
            // state must restore it rather than leave a real time.
            FirstSendTime = DateTime.MaxValue;
            // Entry ids start at 1: an id of 0 means no entry (no composite, no item ordered).
            NextUniqueId = 1;
            // Read and XML Read overwrite this with the stored value, so orders loaded from older
            // data keep their own version.
            Version = CurrentStateVersion;
        }

        #endregion

        /// <summary>
        /// Raised only through OnPropertyChanged. The total and balance updates call it for Total
        /// and Balance; the plain setters above and below never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Stored properties

        public NameValuePairs AdditionalData { get; set; }
        /// <summary>
        /// Set only by UpdateBalance and by the two Read methods. It is stale after Total or
        /// Payments change until UpdateBalance runs again.
        /// </summary>
        public decimal Balance { get; private set; }
        public bool Closed { get; set; }
        public int ClosedByEmployeeId { get; set; }
        public DateTime CloseTime { get; set; }
        public int ChitPrintCount { get; set; }
        public decimal CoverCount { get; set; }
        public string CustomerAccountNumber { get; set; }
        public bool CustomerAssigned { get; set; }
        public DateTime CustomerAssignedTime { get; set; }
        public Guid CustomerId { get; set; }
        public CustomerIdentificationMethod CustomerIdentificationMethod { get; set; }
        public string CustomerMaskedAccountNumber { get; set; }
        public DeliveryData Delivery { get; set; }
        public OrderDeposits Deposits { get; set; }
        public int DestinationId { get; set; }
        public OrderDiscounts Discounts { get; set; }
        public OrderDonations Donations { get; set; }
        public int EditCount { get; set; }
        public string EmailAddress { get; set; }
        public OrderEntries Entries { get; set; }
        public string ExternalLoyaltyAccount { get; set; }
        public DateTime FirstCloseTime { get; set; }
        /// <summary>
        /// Null until the first AddPayment sets it. Later payments leave it unchanged, even if the
        /// first payment is deleted.
        /// </summary>
        public DateTime? FirstPaidTime { get; set; }

        /// <summary>The first send time; DateTime.MaxValue while the order has never been sent.</summary>
        public DateTime FirstSendTime { get; set; }

        public FutureOrderData FutureOrder { get; set; }

        /// <summary>Sales with tax and surcharges, before donations and rounding.</summary>
        public decimal GrossSales { get; private set; }

        /// <summary>
        /// Together with Id, the only fields Equals compares.
        /// </summary>
        public Guid Guid { get; set; }
        public long Id { get; set; }
        public bool IsEditing { get; set; }
        public bool IsFired { get; set; }
        public bool IsNewOrder { get; set; }
        public int LaneId { get; set; }
        public DateTime LastSendTime { get; set; }
        public int ManualSortPriority { get; set; }
        public IdList MarketingCampaignIds { get; set; }
        public DateTime ModifiedTime { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// CalculateNextUniqueId treats NextUniqueId - 1 as already taken, so ids it hands out
        /// never fall below this value. For example, with NextUniqueId 1 and nothing on the order,
        /// it yields max(0) + 1 = 1.
        /// </summary>
        public int NextUniqueId { get; set; }
        public int Number { get; set; }
        public DateTime OpenTime { get; set; }
        /// <summary>
        /// Null means OpenTime is itself the original; GetOriginalOpenTime falls back to OpenTime
        /// in that case.
        /// </summary>
        public DateTime? OriginalOpenTime { get; set; }
        public bool OrderRushed { get; set; }
        public DateTime? OrderRushedTime { get; set; }
        public string OwnerDisplayName { get; set; }
        public int OwnerId { get; set; }
        public long PartyId { get; set; }
        public int? PreviousLaneId { get; set; }
        /// <summary>
        /// Read and written with dedicated IPayment collection calls rather than WriteObject, in
        /// both the binary and XML forms.
        /// </summary>
        public Collection<IPayment> Payments { get; set; }
        public int PrintCount { get; set; }
        public IdList PrintedMessageIds { get; set; }
        public OrderPromotions Promotions { get; set; }
        public int ReceiptPrintCount { get; set; }
        public bool Refund { get; set; }
        public int RefundReasonId { get; set; }
        public IdList RemovedPromotionsIDs { get; set; }
        public bool Reopened { get; set; }
        /// <summary>
        /// Added last into Total after donations; nothing in this class computes it, so callers set
        /// it before UpdateTotals.
        /// </summary>
        public decimal Rounding { get; set; }
        public int SectionId { get; set; }
        public short SendCount { get; set; }
        public Guid ShiftId { get; set; }
        public OrderSource Source { get; set; }
        /// <summary>
        /// Excludes surcharges because UpdateSubTotal passes includeSurcharges false; surcharges
        /// join later, in GrossSales.
        /// </summary>
        public decimal SubTotal { get; private set; }
        public OrderSurcharges Surcharges { get; set; }
        /// <summary>
        /// Zero when TaxExempt is set. Otherwise it covers only non-inclusive item and modifier
        /// taxes, plus all surcharge taxes.
        /// </summary>
        public decimal Tax { get; private set; }
        public bool TaxExempt { get; set; }
        public string TaxExemptId { get; set; }
        public int TerminalId { get; set; }
        public int TillNumber { get; set; }
        /// <summary>
        /// Written by UpdateTotalWithSubTotalAlreadyCalculated and the Read methods; UpdateBalance
        /// and GetTippableTotal read it.
        /// </summary>
        public decimal Total { get; private set; }
        public bool Training { get; set; }
        /// <summary>
        /// May differ from CurrentStateVersion for orders loaded from older stored data, since both
        /// Read methods overwrite it.
        /// </summary>
        public decimal Version { get; set; }

        #endregion

        #region Calculated properties

        /// <summary>The kitchen cell position the order is rushed to (set by the rush order event).</summary>
        public int CellDestination { get; set; }

        /// <summary>Change owed back on the active payments.</summary>
        public decimal Change => GetActivePayments().Sum(p => p.Change);

        /// <summary>A closed order is complete.</summary>
        public bool Complete => Closed;

        /// <summary>
        /// An empty account number counts the same as null, so only a non-empty number or the
        /// CustomerAssigned flag makes this true.
        /// </summary>
        public bool CustomerAssignedOrHasAccount => CustomerAssigned || !string.IsNullOrEmpty(CustomerAccountNumber);

        /// <summary>
        /// Deleted discounts are skipped. Amounts are summed as stored, so their sign is whatever
        /// the discount records hold.
        /// </summary>
        public decimal DiscountTotal => Discounts.Where(d => !d.Deleted).Sum(d => d.Amount);

        public decimal DonationTotal => Donations.Where(d => !d.Deleted).Sum(d => d.Amount);

        /// <summary>
        /// Each non-deleted gift card adds its price less the sum of its promotions. For example, a
        /// 50.00 card with a 5.00 promotion adds 45.00.
        /// </summary>
        public decimal GiftCardTotal
        {
            get
            {
                // Gift-card sales net of their promotions.
                return Entries.GiftCardItems.Where(g => !g.Deleted).Sum(g => g.Price - g.Promotions.Sum(p => p.Amount));
            }
        }

        /// <summary>
        /// Scans every item, including deleted and voided ones, unlike the queries below that go
        /// through GetActiveItems.
        /// </summary>
        public bool HasMovedItems => Entries.Items.Any(i => i.HasMoved);

        /// <summary>
        /// Only items passing IsActive are checked, so a voided tax-free item does not count.
        /// </summary>
        public bool HasTaxFreeItems => GetActiveItems().Any(i => i.IsTaxFree);

        public bool IsFutureOrder => FutureOrder != null;

        /// <summary>An order that sits in a lane (drive-thru, counter line) rather than a tab or table.</summary>
        public bool IsLaneOrder => LaneId != 0;

        /// <summary>What was paid beyond the total.</summary>
        public decimal Overpayment => Balance < 0m ? -Balance : 0m;

        public decimal PromotionTotal => Promotions.Where(p => !p.Deleted).Sum(p => p.Amount);

        /// <summary>
        /// MinValue, which is DateTime's default, also reads as not sent. So an order whose
        /// FirstSendTime was never assigned through the constructor is not taken as sent.
        /// </summary>
        public bool Sent => FirstSendTime != DateTime.MaxValue && FirstSendTime != DateTime.MinValue;

        public decimal SurchargeTotal => Surcharges.Where(s => !s.Deleted).Sum(s => s.Amount);

        /// <summary>
        /// Uses the current thread culture's currency format, so the symbol and separators follow
        /// the machine's locale.
        /// </summary>
        public string TotalSum => Total.ToString("C");

        #endregion

        #region Additional data

        /// <summary>
        /// Returns null when AdditionalData has never been created, instead of throwing.
        /// </summary>
        public string GetAdditionalDataValue(string name)
        {
            return AdditionalData?.GetValue(name);
        }

        /// <summary>The value converted to the type of <paramref name="defaultValue"/>, which a missing or empty value gives.</summary>
        public T GetAdditionalDataValue<T>(string name, T defaultValue) where T : IConvertible
        {
            // Null and empty both return defaultValue. A non-empty value that cannot convert
            // throws from Convert.ChangeType. The invariant culture makes "1.5" parse the same on
            // every locale; for example, "3" with a default of 0 as int yields 3.
            var value = GetAdditionalDataValue(name);
            return string.IsNullOrEmpty(value)
                ? defaultValue
                : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates the list lazily, so orders that never store extra data keep AdditionalData null.
        /// Both writers then store it as null or absent.
        /// </summary>
        public void SetAdditionalDataValue(string name, string value)
        {
            if (AdditionalData == null)
            {
                AdditionalData = new NameValuePairs();
            }

            AdditionalData.SetValue(name, value);
        }

        public void ClearAdditionalDataValue(string name)
        {
            // Removes every pair whose name matches exactly, case-sensitively. Does nothing when
            // no data has been stored.
            AdditionalData?.RemoveAll(p => p.Name == name);
        }

        #endregion

        #region Lookups

        /// <summary>
        /// Deferred LINQ: each enumeration re-reads Discounts, so later changes show up in results
        /// already handed out.
        /// </summary>
        public IEnumerable<OrderDiscount> GetActiveDiscounts()
        {
            return Discounts.Where(d => !d.Deleted);
        }

        /// <summary>Loyalty awards redeemed through the order's active discounts.</summary>
        public IEnumerable<int> GetDiscountLoyaltyAwardIds()
        {
            // A LoyaltyAwardId of zero means the discount is not tied to an award, so those are
            // skipped.
            return GetActiveDiscounts().Where(d => d.LoyaltyAwardId != 0).Select(d => d.LoyaltyAwardId);
        }

        /// <summary>
        /// IsActive on the item decides membership. Almost every total and query below goes through
        /// this one filter, so a change to IsActive moves all of them together.
        /// </summary>
        public IEnumerable<OrderItem> GetActiveItems()
        {
            return Entries.Items.Where(i => i.IsActive());
        }

        public IEnumerable<OrderEntry> GetActiveOrderEntries()
        {
            // Non-item entries such as gift cards count when not deleted. Items must also pass
            // IsActive, which can exclude them for reasons beyond Deleted.
            return Entries.Where(e => !e.Deleted && (!(e is OrderItem) || ((OrderItem)e).IsActive()));
        }

        public IEnumerable<IOrderItem> GetActiveOrderItems()
        {
            return GetActiveItems();
        }

        public IEnumerable<IPayment> GetActivePayments()
        {
            // The base of Change, IsEmpty, the tender check and UpdateBalance, so deleted payments
            // affect none of them.
            return Payments.Where(p => !p.Deleted);
        }

        public IEnumerable<IPayment> GetActivePaymentsExcludingPaymentType(PaymentType paymentType)
        {
            // Still excludes deleted payments before filtering on type.
            return GetActivePayments().Where(p => p.Type != paymentType);
        }

        /// <summary>
        /// True when a tender of an active payment on the order opens the cash drawer.
        /// </summary>
        public bool CashDrawerIsHandledByTender(Tenders tenders)
        {
            // Looks up each active payment's tender by id. An unknown id gives null, which `==
            // true` treats as not opening the drawer.
            return GetActivePayments().Any(p => tenders.GetById(p.TenderId)?.OpenDrawer == true);
        }

        public string GetIdFormatted(GroupClientSettings groupClientSettings)
        {
            return OrderIdHelper.ToString(Id, groupClientSettings);
        }

        /// <summary>Ids of the order's items (and, when asked, of their modifiers).</summary>
        public IdList GetItemIds(decimal stateVersion, bool includeDeleted = false, bool includeChildItems = false)
        {
            var ids = new IdList();
            // With includeDeleted, every item is taken, not only deleted ones. Duplicates are not
            // collapsed here, so two lines of the same item add its id twice.
            foreach (var item in Entries.Items.Where(i => includeDeleted || i.IsActive()))
            {
                ids.Add(item.ItemId);
                if (includeChildItems)
                {
                    // Walks nested modifiers to any depth through AddModifierItemIds.
                    AddModifierItemIds(item.Modifiers, ids);
                }
            }

            return ids;
        }

        /// <summary>
        /// Depth-first: each modifier's id is added before its own children's ids.
        /// </summary>
        private static void AddModifierItemIds(IEnumerable<OrderItemModifier> modifiers, IdList ids)
        {
            foreach (var modifier in modifiers)
            {
                ids.Add(modifier.ItemId);
                AddModifierItemIds(modifier.Modifiers, ids);
            }
        }

        public ItemQuantities GetOrderedItemQuantities(int itemId)
        {
            var quantities = new ItemQuantities();
            // Splits active quantities by each item's Sent flag. For example, one sent line of 2
            // and one unsent line of 1 for the same item give Sent 2 and Unsent 1.
            foreach (var item in GetActiveItems().Where(i => i.ItemId == itemId))
            {
                if (item.Sent)
                {
                    quantities.Sent += item.Quantity;
                }
                else
                {
                    quantities.Unsent += item.Quantity;
                }
            }

            return quantities;
        }

        public OrderEntry GetOrderEntryById(int orderEntryId, decimal stateVersion = CurrentStateVersion)
        {
            // Passes true as the third argument to Entries.GetById, which the gift-card and item
            // lookups below leave out. The effect of that flag lives in OrderEntries.
            return Entries.GetById(orderEntryId, stateVersion, true);
        }

        public OrderGiftCard GetOrderGiftCardById(int orderGiftCardId, decimal stateVersion = CurrentStateVersion)
        {
            // The `as` cast yields null both when nothing has that id and when the id belongs to a
            // different kind of entry.
            return Entries.GetById(orderGiftCardId, stateVersion) as OrderGiftCard;
        }

        public OrderItemBase GetOrderItemBaseById(int orderItemBaseId, decimal stateVersion = CurrentStateVersion)
        {
            return Entries.GetById(orderItemBaseId, stateVersion, true) as OrderItemBase;
        }

        public OrderItem GetOrderItemById(int orderItemId, decimal stateVersion = CurrentStateVersion)
        {
            return Entries.GetById(orderItemId, stateVersion) as OrderItem;
        }

        public DateTime GetOriginalOpenTime()
        {
            return OriginalOpenTime ?? OpenTime;
        }

        /// <summary>The item that holds the modifier, at any depth.</summary>
        public OrderItem GetParentOrderItem(OrderItemBase modifier, decimal stateVersion = CurrentStateVersion)
        {
            // Climbs ParentEntryId links until it reaches a non-modifier. If a lookup returns
            // null, the loop stops (null is not a modifier) and the method returns null.
            OrderEntry parent = modifier;
            while (parent is OrderItemModifier)
            {
                parent = GetOrderEntryById(((OrderItemModifier)parent).ParentEntryId, stateVersion);
            }

            return parent as OrderItem;
        }

        public IPayment GetPaymentById(int paymentId)
        {
            // Searches all payments, deleted ones included, and returns null when none has that
            // id.
            return Payments.FirstOrDefault(p => p.Id == paymentId);
        }

        public OrderItem GetSelectedItem()
        {
            // Returns the first selected item, even a deleted one, or null when none is selected.
            return Entries.Items.FirstOrDefault(i => i.Selected);
        }

        /// <summary>The number of entries (items with their modifiers) counted against the order limit.</summary>
        public int GetSumOfOrderEntries()
        {
            // Each active line counts its quantity times itself plus all nested modifiers. For
            // example, quantity 2 with one modifier that has one sub-modifier gives 2 × (1 + 2) =
            // 6.
            return GetActiveItems().Sum(i => i.Quantity * (1 + CountModifiers(i.Modifiers)));
        }

        public int GetSumOfOrderEntries(OrderItemBase excludedItem)
        {
            // ReferenceEquals skips only that exact instance; an equal copy of it would still be
            // counted.
            return GetActiveItems().Where(i => !ReferenceEquals(i, excludedItem))
                .Sum(i => i.Quantity * (1 + CountModifiers(i.Modifiers)));
        }

        /// <summary>
        /// The number of modifiers that ordering the item adds by itself: its included modifiers
        /// flagged AutomaticallyAdd.
        /// </summary>
        public int GetCountOfAutoAddModifiers(ILocationSettings settings, Pos.Item item)
        {
            // A null item yields zero instead of throwing.
            return item?.IncludedModifiers.Count(m => m.AutomaticallyAdd) ?? 0;
        }

        private static int CountModifiers(IEnumerable<OrderItemModifier> modifiers)
        {
            // Counts each modifier and all its descendants recursively; an empty list gives zero.
            return modifiers.Sum(m => 1 + CountModifiers(m.Modifiers));
        }

        public decimal GetTippableTotal(decimal stateVersion)
        {
            // Donations and gift-card sales are taken off the total. For example, Total 110.00
            // with 5.00 donated and a 20.00 gift card gives 85.00.
            return Total - DonationTotal - GiftCardTotal;
        }

        /// <summary>
        /// The order's taxes (active items, their modifiers and surcharges) summed per display
        /// name; a blank display name falls back to the tax name, and names group case-insensitively.
        /// Taxes not in <paramref name="taxes"/> are left out.
        /// </summary>
        public IEnumerable<AmountGroup> GetTaxTotalsByDisplayName(Taxes taxes)
        {
            // Flattens the per-type tax amounts of active items and non-deleted surcharges into
            // one sequence of tax-id/amount pairs.
            var taxTotalsByType = GetActiveItems().Select(i => i.GetTaxTotalsByType())
                .Concat(Surcharges.Where(s => !s.Deleted).Select(s => s.GetTaxTotalsByType()))
                .SelectMany(t => t);
            var groups = new Dictionary<string, AmountGroup>();
            foreach (var taxTotal in taxTotalsByType)
            {
                Tax tax;
                // A tax type missing from the supplied table is skipped, so its amount appears in
                // no group.
                if (!taxes.TryGetValue(taxTotal.Key, out tax))
                {
                    continue;
                }

                var name = string.IsNullOrWhiteSpace(tax.DisplayName) ? tax.Name : tax.DisplayName;
                // The lower-cased name is the grouping key, and ToLower follows the current
                // culture.
                var groupId = name.ToLower();
                AmountGroup group;
                if (!groups.TryGetValue(groupId, out group))
                {
                    // The group keeps the casing of the first name seen. For example, "VAT" then
                    // "vat" make one group named "VAT" with both amounts.
                    group = new AmountGroup { Id = groupId, Name = name };
                    groups.Add(groupId, group);
                }

                group.Amount += taxTotal.Value;
            }

            return groups.Values;
        }

        public int GetUnVoidedItemCount()
        {
            // Tests the three flags directly rather than using IsActive, so the result can differ
            // from GetActiveItems().Count().
            return Entries.Items.Count(i => !i.Voided && !i.Deleted && !i.Cleared);
        }

        #endregion

        #region Queries

        public bool ContainsAtLeastOneItemId(IdList itemIds)
        {
            // True as soon as one active item's id is in the list; an empty list gives false.
            return GetActiveItems().Any(i => itemIds.Contains(i.ItemId));
        }

        public bool ContainsItem(int itemId)
        {
            return GetActiveItems().Any(i => i.ItemId == itemId);
        }

        /// <summary>Only valid items and gift cards whose price is greater than zero count.</summary>
        public bool HasAtLeastOneItemOrGiftCard()
        {
            return GetActiveItems().Any() || Entries.GiftCardItems.Any(g => !g.Deleted && g.Price > 0m);
        }

        public bool HasHeldItems()
        {
            return GetActiveItems().Any(i => i.Held);
        }

        public bool HasSendableAndNotHeldItems(decimal stateVersion = CurrentStateVersion)
        {
            // CanSend gets the state version, so whether an item is sendable can depend on it.
            return GetActiveItems().Any(i => !i.Held && i.CanSend(stateVersion));
        }

        public bool HasSentItems()
        {
            // Voided items count here through IsActiveOrVoid, so a sent item that was later voided
            // still makes this true.
            return Entries.Items.Any(i => i.IsActiveOrVoid() && i.Sent);
        }

        public bool HasUnsentItems(decimal stateVersion = CurrentStateVersion)
        {
            return GetActiveItems().Any(i => !i.Sent);
        }

        public bool HasUnsentNotHeldItems()
        {
            // An unsent item that is held does not count, unlike HasUnsentItems.
            return GetActiveItems().Any(i => !i.Sent && !i.Held);
        }

        public bool IsEmpty()
        {
            // Only active entries and undeleted payments are checked. An order holding just
            // discounts, surcharges, donations or deposits still reads as empty.
            return !GetActiveOrderEntries().Any() && !Payments.Any(p => !p.Deleted);
        }

        #endregion

        #region Ids

        /// <summary>
        /// The next id for an entry, discount, promotion, payment and so on: one past the
        /// highest id the order holds.
        /// </summary>
        public int CalculateNextUniqueId(decimal stateVersion)
        {
            // Passes an empty array, so only ids already on the order are considered.
            return CalculateNextUniqueId(new OrderItemBase[0], stateVersion);
        }

        public int CalculateNextUniqueId(OrderItemBase[] additionalItems, decimal stateVersion)
        {
            // Seeding with NextUniqueId - 1 keeps the list non-empty for Max and stops ids from
            // going backwards after members are removed. For example, NextUniqueId 10 with a
            // highest entry id of 7 gives 10, while a payment id of 12 gives 13.
            var ids = new List<int> { NextUniqueId - 1 };
            ids.AddRange(Entries.Select(e => e.Id));
            // Adds the first-level modifiers of items here, on top of the ids taken from Entries.
            ids.AddRange(Entries.Items.SelectMany(i => i.Modifiers).Select(m => m.Id));
            // Lets a caller reserve ids for items not yet placed in Entries, so several new items
            // can get distinct ids before being added.
            ids.AddRange(additionalItems.Select(i => i.Id));
            // Deleted discounts, donations, promotions, surcharges, deposits and payments are
            // included, so their ids are never handed out again.
            ids.AddRange(Discounts.Select(d => d.Id));
            ids.AddRange(Donations.Select(d => d.Id));
            ids.AddRange(Promotions.Select(p => p.Id));
            ids.AddRange(Surcharges.Select(s => s.Id));
            ids.AddRange(Deposits.Select(d => d.Id));
            ids.AddRange(Payments.Select(p => p.Id));
            return ids.Max() + 1;
        }

        #endregion

        #region Totals

        /// <summary>Items total after their discounts and promotions, for items that carry any.</summary>
        public decimal CalculateDiscountedItemsTotal(decimal currentStateVersion)
        {
            // An item qualifies when either its discounts or its promotions are positive. Its
            // Price is what gets summed.
            var total = GetActiveItems().Where(i => i.GetValueOfDiscounts() > 0m || i.GetValueOfPromotions() > 0m)
                .Sum(i => i.Price);
            // Rounds to cents, with halves going away from zero: 2.345 becomes 2.35 and -2.345
            // becomes -2.35.
            return Math.Round(total, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Active items with their modifiers, less their discounts and promotions, plus gift cards
        /// net of their promotions; surcharges only when asked.
        /// </summary>
        public decimal CalculateSubTotal(bool includeSurcharges = true, decimal stateVersion = CurrentStateVersion)
        {
            // For example, active items worth 38.00 after their discounts, plus a 5.00 gift card
            // less a 1.00 promotion, give 42.00 before surcharges.
            var subTotal = GetActiveItems().Sum(i => i.DiscountedPriceWithModifiers) + GiftCardTotal;
            if (includeSurcharges)
            {
                // UpdateSubTotal passes false, because UpdateTotalWithSubTotalAlreadyCalculated
                // adds SurchargeTotal itself; including it here too would count surcharges twice
                // in Total.
                subTotal += SurchargeTotal;
            }

            return subTotal;
        }

        /// <summary>Taxes of the active items, their modifiers and the surcharges; inclusive taxes only when asked.</summary>
        public decimal CalculateTax(bool includeInclusiveTaxes)
        {
            var tax = 0m;
            foreach (var item in GetActiveItems())
            {
                // When includeInclusiveTaxes is false, item taxes flagged Inclusive are skipped.
                // Modifiers apply the same rule through their own CalculateTax.
                tax += item.Taxes.Where(t => includeInclusiveTaxes || !t.Inclusive).Sum(t => t.Amount);
                tax += item.Modifiers.Sum(m => m.CalculateTax(includeInclusiveTaxes));
            }

            // Every tax on a non-deleted surcharge is added whatever its Inclusive flag, unlike
            // the item taxes above.
            tax += Surcharges.Where(s => !s.Deleted).Sum(s => s.Taxes.Sum(t => t.Amount));
            return tax;
        }

        public void UpdateSubTotal(decimal stateVersion)
        {
            // Must run before UpdateTotalWithSubTotalAlreadyCalculated, which reads SubTotal as it
            // stands.
            SubTotal = CalculateSubTotal(false, stateVersion);
        }

        public void UpdateTotals(decimal stateVersion, ILocationSettings settings)
        {
            // Subtotal first, then tax and total. Balance is left for a separate UpdateBalance
            // call.
            UpdateSubTotal(stateVersion);
            UpdateTotalWithSubTotalAlreadyCalculated(settings);
        }

        public void UpdateTotals(IState state, ILocationSettings settings)
        {
            UpdateTotals(state.CurrentStateVersion, settings);
        }

        /// <summary>Tax, gross sales and total from the subtotal already worked out.</summary>
        public void UpdateTotalWithSubTotalAlreadyCalculated(ILocationSettings settings)
        {
            // For example, SubTotal 40.00, surcharges 2.00 and tax 3.36 give GrossSales 45.36.
            // Adding a 1.00 donation and -0.01 rounding gives Total 46.35.
            Tax = TaxExempt ? 0m : CalculateTax(false);
            GrossSales = SubTotal + SurchargeTotal + Tax;
            Total = GrossSales + DonationTotal + Rounding;
            // Balance is not recomputed here, so callers follow with UpdateBalance to keep the two
            // in step.
            OnPropertyChanged(nameof(Total));
        }

        /// <summary>
        /// Total less what was paid: sale payments (deposits included) less refunds. Open change
        /// is not taken off (a payment's amount counts change only once it is finalized), so an
        /// overpaid order's balance is minus its open change until the change is given.
        /// </summary>
        public void UpdateBalance(ILocationSettings settings)
        {
            // Sums each active payment's Amount as stored, so refunds reduce the paid figure
            // through their own sign.
            var paid = GetActivePayments().Sum(p => p.Amount);
            // Rounds to cents away from zero. For example, Total 46.35 with 50.00 paid gives
            // Balance -3.65, which Overpayment reports as 3.65.
            Balance = Math.Round(Total - paid, 2, MidpointRounding.AwayFromZero);
            OnPropertyChanged(nameof(Balance));
        }

        #endregion

        #region Payments and deposits

        /// <summary>A deposit counts toward the balance only once it is applied as a payment.</summary>
        public void AddDeposit(OrderDeposit deposit, IState state, ILocationSettings settings)
        {
            // No payment is added, so the balance worked out by UpdateBalance stays the same as
            // before the deposit.
            Deposits.Add(deposit);
            UpdateBalance(settings);
        }

        /// <summary>Marks the deposit deleted; the caller records the offsetting deposit.</summary>
        public void RemoveDeposit(OrderDeposit deposit, int employeeId, int tillNumber, DateTime time, IState state,
                                  ILocationSettings settings)
        {
            // The deposit is flagged rather than removed, so it stays in the saved order and keeps
            // its id reserved.
            deposit.Deleted = true;
            UpdateBalance(settings);
        }

        public void AddPayment(IPayment payment, IState state, ILocationSettings settings)
        {
            Payments.Add(payment);
            // Only the first payment ever added sets the time. It uses the payment's first detail
            // time, or the current local time when the payment has no details.
            if (!FirstPaidTime.HasValue)
            {
                FirstPaidTime = payment.Details.Select(d => d.PaymentTime).DefaultIfEmpty(DateTime.Now).First();
            }

            UpdateBalance(settings);
        }

        /// <summary>
        /// Takes the payment off the order: only marked deleted when <paramref name="markOnly"/>,
        /// else removed from the list.
        /// </summary>
        public void RemovePayment(IPayment payment, int employeeId, int tillNumber, DateTime paymentTime, IState state,
                                  ILocationSettings settings, bool markOnly = true)
        {
            if (markOnly)
            {
                // Flagged payments stay in the list, keep their id reserved for
                // CalculateNextUniqueId and are still saved.
                payment.Deleted = true;
            }
            else
            {
                // Removes the payment from the list entirely; its id then stays reserved only
                // through NextUniqueId.
                Payments.Remove(payment);
            }

            UpdateBalance(settings);
        }

        #endregion

        #region Copy, compare and notify

        public Order Clone()
        {
            return BinarySerializer.Clone(this);
        }

        public bool Equals(Order other)
        {
            // Only Id and Guid are compared, so two orders with different contents but the same
            // pair are equal.
            return other != null && other.Id == Id && other.Guid == Guid;
        }

        public void OnPropertyChanged(string propertyName)
        {
            // Public, so callers can also raise the event for properties other than Total and
            // Balance.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // The order of the lines below is the binary format; Write follows it exactly.
            AdditionalData = reader.ReadNameValuePairsNull();
            // Fields mostly follow alphabetical order, but ChitPrintCount,
            // CustomerIdentificationMethod and PreviousLaneId come last. A field inserted anywhere
            // but the end, in both Read and Write, would shift every later read of data already
            // written.
            Balance = reader.ReadDecimal();
            Closed = reader.ReadBoolean();
            ClosedByEmployeeId = reader.ReadInt32();
            CloseTime = reader.ReadDateTime();
            CoverCount = reader.ReadDecimal();
            CustomerAccountNumber = reader.ReadStringNull();
            CustomerAssigned = reader.ReadBoolean();
            CustomerAssignedTime = reader.ReadDateTime();
            CustomerId = reader.ReadGuid();
            CustomerMaskedAccountNumber = reader.ReadStringNull();
            // The Null variants are for fields that may be absent; collections are read with plain
            // ReadObject, matching the plain WriteObject calls in Write.
            Delivery = reader.ReadObjectNull<DeliveryData>();
            Deposits = reader.ReadObject<OrderDeposits>();
            DestinationId = reader.ReadInt32();
            Discounts = reader.ReadObject<OrderDiscounts>();
            Donations = reader.ReadObject<OrderDonations>();
            EditCount = reader.ReadInt32();
            EmailAddress = reader.ReadStringNull();
            Entries = reader.ReadObject<OrderEntries>();
            ExternalLoyaltyAccount = reader.ReadStringNull();
            FirstCloseTime = reader.ReadDateTime();
            FirstPaidTime = reader.ReadDateTimeNull();
            FirstSendTime = reader.ReadDateTime();
            FutureOrder = reader.ReadObjectNull<FutureOrderData>();
            GrossSales = reader.ReadDecimal();
            Guid = reader.ReadGuid();
            Id = reader.ReadInt64();
            IsFired = reader.ReadBoolean();
            IsNewOrder = reader.ReadBoolean();
            LaneId = reader.ReadInt32();
            LastSendTime = reader.ReadDateTime();
            ManualSortPriority = reader.ReadInt32();
            MarketingCampaignIds = reader.ReadObject<IdList>();
            ModifiedTime = reader.ReadDateTime();
            Name = reader.ReadStringNull();
            NextUniqueId = reader.ReadInt32();
            Number = reader.ReadInt32();
            OpenTime = reader.ReadDateTime();
            OriginalOpenTime = reader.ReadDateTimeNull();
            OrderRushed = reader.ReadBoolean();
            OrderRushedTime = reader.ReadDateTimeNull();
            OwnerDisplayName = reader.ReadStringNull();
            OwnerId = reader.ReadInt32();
            PartyId = reader.ReadInt64();
            Payments = reader.ReadIPaymentCollection<Collection<IPayment>>();
            PrintCount = reader.ReadInt32();
            PrintedMessageIds = reader.ReadObjectNull<IdList>();
            Promotions = reader.ReadObject<OrderPromotions>();
            ReceiptPrintCount = reader.ReadInt32();
            Refund = reader.ReadBoolean();
            RefundReasonId = reader.ReadInt32();
            RemovedPromotionsIDs = reader.ReadObject<IdList>();
            Reopened = reader.ReadBoolean();
            Rounding = reader.ReadDecimal();
            SectionId = reader.ReadInt32();
            SendCount = reader.ReadInt16();
            ShiftId = reader.ReadGuid();
            // Stored as a single byte, so the enum must keep values that fit in a byte.
            Source = (OrderSource)reader.ReadByte();
            SubTotal = reader.ReadDecimal();
            Surcharges = reader.ReadObject<OrderSurcharges>();
            Tax = reader.ReadDecimal();
            TaxExempt = reader.ReadBoolean();
            TaxExemptId = reader.ReadStringNull();
            TerminalId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            Total = reader.ReadDecimal();
            Training = reader.ReadBoolean();
            Version = reader.ReadDecimal();
            ChitPrintCount = reader.ReadInt32();
            CustomerIdentificationMethod = (CustomerIdentificationMethod)reader.ReadByte();
            // Nullable, so a missing previous lane stays null rather than becoming zero.
            PreviousLaneId = reader.ReadInt32Null();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Mirrors Read call for call; the Null variants pair with the Null reads, so nullable
            // fields round-trip.
            writer.WriteNameValuePairsNull(AdditionalData);
            writer.WriteDecimal(Balance);
            writer.WriteBoolean(Closed);
            writer.WriteInt32(ClosedByEmployeeId);
            writer.WriteDateTime(CloseTime);
            writer.WriteDecimal(CoverCount);
            writer.WriteStringNull(CustomerAccountNumber);
            writer.WriteBoolean(CustomerAssigned);
            writer.WriteDateTime(CustomerAssignedTime);
            writer.WriteGuid(CustomerId);
            writer.WriteStringNull(CustomerMaskedAccountNumber);
            writer.WriteObjectNull(Delivery);
            writer.WriteObject(Deposits);
            writer.WriteInt32(DestinationId);
            writer.WriteObject(Discounts);
            writer.WriteObject(Donations);
            writer.WriteInt32(EditCount);
            writer.WriteStringNull(EmailAddress);
            writer.WriteObject(Entries);
            writer.WriteStringNull(ExternalLoyaltyAccount);
            writer.WriteDateTime(FirstCloseTime);
            writer.WriteDateTimeNull(FirstPaidTime);
            writer.WriteDateTime(FirstSendTime);
            writer.WriteObjectNull(FutureOrder);
            writer.WriteDecimal(GrossSales);
            writer.WriteGuid(Guid);
            writer.WriteInt64(Id);
            writer.WriteBoolean(IsFired);
            writer.WriteBoolean(IsNewOrder);
            writer.WriteInt32(LaneId);
            writer.WriteDateTime(LastSendTime);
            writer.WriteInt32(ManualSortPriority);
            writer.WriteObject(MarketingCampaignIds);
            writer.WriteDateTime(ModifiedTime);
            writer.WriteStringNull(Name);
            writer.WriteInt32(NextUniqueId);
            writer.WriteInt32(Number);
            writer.WriteDateTime(OpenTime);
            writer.WriteDateTimeNull(OriginalOpenTime);
            writer.WriteBoolean(OrderRushed);
            writer.WriteDateTimeNull(OrderRushedTime);
            writer.WriteStringNull(OwnerDisplayName);
            writer.WriteInt32(OwnerId);
            writer.WriteInt64(PartyId);
            writer.WriteIPaymentCollection(Payments);
            writer.WriteInt32(PrintCount);
            writer.WriteObjectNull(PrintedMessageIds);
            writer.WriteObject(Promotions);
            writer.WriteInt32(ReceiptPrintCount);
            writer.WriteBoolean(Refund);
            writer.WriteInt32(RefundReasonId);
            writer.WriteObject(RemovedPromotionsIDs);
            writer.WriteBoolean(Reopened);
            writer.WriteDecimal(Rounding);
            writer.WriteInt32(SectionId);
            writer.WriteInt16(SendCount);
            writer.WriteGuid(ShiftId);
            // Written as one byte to match the ReadByte cast in Read.
            writer.WriteByte((byte)Source);
            writer.WriteDecimal(SubTotal);
            writer.WriteObject(Surcharges);
            writer.WriteDecimal(Tax);
            writer.WriteBoolean(TaxExempt);
            writer.WriteStringNull(TaxExemptId);
            writer.WriteInt32(TerminalId);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(Total);
            writer.WriteBoolean(Training);
            writer.WriteDecimal(Version);
            writer.WriteInt32(ChitPrintCount);
            writer.WriteByte((byte)CustomerIdentificationMethod);
            writer.WriteInt32Null(PreviousLaneId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A missing element keeps the current value, so older orders read with defaults.
            AdditionalData = reader.ReadNameValuePairs("AdditionalData", AdditionalData);
            Balance = reader.ReadDecimal("Balance", Balance);
            Closed = reader.ReadBoolean("Closed", Closed);
            ClosedByEmployeeId = reader.ReadInt32("ClosedByEmployeeId", ClosedByEmployeeId);
            CloseTime = reader.ReadDateTime("CloseTime", CloseTime);
            CoverCount = reader.ReadDecimal("CoverCount", CoverCount);
            CustomerAccountNumber = reader.ReadString("CustomerAccountNumber", CustomerAccountNumber);
            CustomerAssigned = reader.ReadBoolean("CustomerAssigned", CustomerAssigned);
            CustomerAssignedTime = reader.ReadDateTime("CustomerAssignedTime", CustomerAssignedTime);
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            CustomerMaskedAccountNumber = reader.ReadString("CustomerMaskedAccountNumber", CustomerMaskedAccountNumber);
            Delivery = reader.ReadObject("Delivery", Delivery);
            Deposits = reader.ReadObject("Deposits", Deposits);
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
            Discounts = reader.ReadObject("Discounts", Discounts);
            Donations = reader.ReadObject("Donations", Donations);
            EditCount = reader.ReadInt32("EditCount", EditCount);
            EmailAddress = reader.ReadString("EmailAddress", EmailAddress);
            Entries = reader.ReadObject("Entries", Entries);
            ExternalLoyaltyAccount = reader.ReadString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
            FirstCloseTime = reader.ReadDateTime("FirstCloseTime", FirstCloseTime);
            FirstPaidTime = reader.ReadDateTimeNull("FirstPaidTime", FirstPaidTime);
            FirstSendTime = reader.ReadDateTime("FirstSendTime", FirstSendTime);
            FutureOrder = reader.ReadObject("FutureOrder", FutureOrder);
            GrossSales = reader.ReadDecimal("GrossSales", GrossSales);
            Guid = reader.ReadGuid("Guid", Guid);
            Id = reader.ReadInt64("Id", Id);
            IsFired = reader.ReadBoolean("IsFired", IsFired);
            IsNewOrder = reader.ReadBoolean("IsNewOrder", IsNewOrder);
            LaneId = reader.ReadInt32("LaneId", LaneId);
            LastSendTime = reader.ReadDateTime("LastSendTime", LastSendTime);
            ManualSortPriority = reader.ReadInt32("ManualSortPriority", ManualSortPriority);
            // Id lists are read as repeated "Id" elements under the named parent, the same shape
            // WriteInt32List produces.
            MarketingCampaignIds = reader.ReadInt32List("MarketingCampaignIds", "Id", MarketingCampaignIds);
            ModifiedTime = reader.ReadDateTime("ModifiedTime", ModifiedTime);
            Name = reader.ReadString("Name", Name);
            NextUniqueId = reader.ReadInt32("NextUniqueId", NextUniqueId);
            Number = reader.ReadInt32("Number", Number);
            OpenTime = reader.ReadDateTime("OpenTime", OpenTime);
            OriginalOpenTime = reader.ReadDateTimeNull("OriginalOpenTime", OriginalOpenTime);
            OrderRushed = reader.ReadBoolean("OrderRushed", OrderRushed);
            OrderRushedTime = reader.ReadDateTimeNull("OrderRushedTime", OrderRushedTime);
            OwnerDisplayName = reader.ReadString("OwnerDisplayName", OwnerDisplayName);
            OwnerId = reader.ReadInt32("OwnerId", OwnerId);
            PartyId = reader.ReadInt64("PartyId", PartyId);
            // Payments is the one field read without the current value passed as a fallback.
            Payments = reader.ReadIPaymentCollection<Collection<IPayment>>("Payments");
            PrintCount = reader.ReadInt32("PrintCount", PrintCount);
            PrintedMessageIds = reader.ReadInt32List("PrintedMessageIds", "Id", PrintedMessageIds);
            Promotions = reader.ReadObject("Promotions", Promotions);
            ReceiptPrintCount = reader.ReadInt32("ReceiptPrintCount", ReceiptPrintCount);
            Refund = reader.ReadBoolean("Refund", Refund);
            RefundReasonId = reader.ReadInt32("RefundReasonId", RefundReasonId);
            RemovedPromotionsIDs = reader.ReadInt32List("RemovedPromotionsIDs", "Id", RemovedPromotionsIDs);
            Reopened = reader.ReadBoolean("Reopened", Reopened);
            Rounding = reader.ReadDecimal("Rounding", Rounding);
            SectionId = reader.ReadInt32("SectionId", SectionId);
            SendCount = reader.ReadInt16("SendCount", SendCount);
            ShiftId = reader.ReadGuid("ShiftId", ShiftId);
            Source = reader.ReadEnum("Source", Source);
            SubTotal = reader.ReadDecimal("SubTotal", SubTotal);
            Surcharges = reader.ReadObject("Surcharges", Surcharges);
            Tax = reader.ReadDecimal("Tax", Tax);
            TaxExempt = reader.ReadBoolean("TaxExempt", TaxExempt);
            TaxExemptId = reader.ReadString("TaxExemptId", TaxExemptId);
            TerminalId = reader.ReadInt32("TerminalId", TerminalId);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
            Total = reader.ReadDecimal("Total", Total);
            Training = reader.ReadBoolean("Training", Training);
            Version = reader.ReadDecimal("Version", Version);
            ChitPrintCount = reader.ReadInt32("ChitPrintCount", ChitPrintCount);
            CustomerIdentificationMethod = reader.ReadEnum("CustomerIdentificationMethod", CustomerIdentificationMethod);
            PreviousLaneId = reader.ReadInt32Null("PreviousLaneId", PreviousLaneId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteNameValuePairs("AdditionalData", AdditionalData);
            writer.WriteDecimal("Balance", Balance);
            writer.WriteBoolean("Closed", Closed);
            writer.WriteInt32("ClosedByEmployeeId", ClosedByEmployeeId);
            writer.WriteDateTime("CloseTime", CloseTime);
            writer.WriteDecimal("CoverCount", CoverCount);
            writer.WriteString("CustomerAccountNumber", CustomerAccountNumber);
            writer.WriteBoolean("CustomerAssigned", CustomerAssigned);
            writer.WriteDateTime("CustomerAssignedTime", CustomerAssignedTime);
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteString("CustomerMaskedAccountNumber", CustomerMaskedAccountNumber);
            // Delivery is omitted when null. Reading then keeps the reader's current value, which
            // is null on a freshly built Order.
            if (Delivery != null)
            {
                writer.WriteObject("Delivery", Delivery);
            }

            writer.WriteObject("Deposits", Deposits);
            writer.WriteInt32("DestinationId", DestinationId);
            writer.WriteObject("Discounts", Discounts);
            writer.WriteObject("Donations", Donations);
            writer.WriteInt32("EditCount", EditCount);
            writer.WriteString("EmailAddress", EmailAddress);
            writer.WriteObject("Entries", Entries);
            writer.WriteString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
            writer.WriteDateTime("FirstCloseTime", FirstCloseTime);
            writer.WriteDateTimeNull("FirstPaidTime", FirstPaidTime);
            writer.WriteDateTime("FirstSendTime", FirstSendTime);
            // Same rule for FutureOrder: no element is written when null, so IsFutureOrder stays
            // false after a round trip.
            if (FutureOrder != null)
            {
                writer.WriteObject("FutureOrder", FutureOrder);
            }

            writer.WriteDecimal("GrossSales", GrossSales);
            writer.WriteGuid("Guid", Guid);
            writer.WriteInt64("Id", Id);
            writer.WriteBoolean("IsFired", IsFired);
            writer.WriteBoolean("IsNewOrder", IsNewOrder);
            writer.WriteInt32("LaneId", LaneId);
            writer.WriteDateTime("LastSendTime", LastSendTime);
            writer.WriteInt32("ManualSortPriority", ManualSortPriority);
            // Id lists are written as repeated "Id" child elements, matching the ReadInt32List
            // calls in XML Read.
            writer.WriteInt32List("MarketingCampaignIds", "Id", MarketingCampaignIds);
            writer.WriteDateTime("ModifiedTime", ModifiedTime);
            writer.WriteString("Name", Name);
            writer.WriteInt32("NextUniqueId", NextUniqueId);
            writer.WriteInt32("Number", Number);
            writer.WriteDateTime("OpenTime", OpenTime);
            writer.WriteDateTimeNull("OriginalOpenTime", OriginalOpenTime);
            writer.WriteBoolean("OrderRushed", OrderRushed);
            writer.WriteDateTimeNull("OrderRushedTime", OrderRushedTime);
            writer.WriteString("OwnerDisplayName", OwnerDisplayName);
            writer.WriteInt32("OwnerId", OwnerId);
            writer.WriteInt64("PartyId", PartyId);
            writer.WriteIPaymentCollection("Payments", Payments);
            writer.WriteInt32("PrintCount", PrintCount);
            writer.WriteInt32List("PrintedMessageIds", "Id", PrintedMessageIds);
            writer.WriteObject("Promotions", Promotions);
            writer.WriteInt32("ReceiptPrintCount", ReceiptPrintCount);
            writer.WriteBoolean("Refund", Refund);
            writer.WriteInt32("RefundReasonId", RefundReasonId);
            writer.WriteInt32List("RemovedPromotionsIDs", "Id", RemovedPromotionsIDs);
            writer.WriteBoolean("Reopened", Reopened);
            writer.WriteDecimal("Rounding", Rounding);
            writer.WriteInt32("SectionId", SectionId);
            writer.WriteInt16("SendCount", SendCount);
            writer.WriteGuid("ShiftId", ShiftId);
            writer.WriteEnum("Source", Source);
            writer.WriteDecimal("SubTotal", SubTotal);
            writer.WriteObject("Surcharges", Surcharges);
            writer.WriteDecimal("Tax", Tax);
            writer.WriteBoolean("TaxExempt", TaxExempt);
            writer.WriteString("TaxExemptId", TaxExemptId);
            writer.WriteInt32("TerminalId", TerminalId);
            writer.WriteInt32("TillNumber", TillNumber);
            writer.WriteDecimal("Total", Total);
            writer.WriteBoolean("Training", Training);
            writer.WriteDecimal("Version", Version);
            writer.WriteInt32("ChitPrintCount", ChitPrintCount);
            writer.WriteEnum("CustomerIdentificationMethod", CustomerIdentificationMethod);
            // Last field written, matching its place at the end of XML Read.
            writer.WriteInt32Null("PreviousLaneId", PreviousLaneId);
        }

        #endregion
    }
}
