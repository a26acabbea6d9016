/*
 * Holds one ordered line of a point-of-sale order: its ids, quantities, times, and attached
 * discounts, donations and promotions. It also holds a set of status flags packed into the single
 * State value. Every boolean status property reads and writes one bit of State, so the flags and
 * State are one piece of shared data, and assigning State replaces all of them at once. Pricing
 * helpers subtract discount and promotion amounts from a base price, and tax helpers sum per-tax
 * amounts over the item and its whole modifier tree. The binary and XML Read/Write overrides call
 * the base first and then handle this class's own fields, and the binary reader must consume
 * fields in exactly the order its writer produced them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.Interfaces;

namespace Pos.State.Ordering
{
  /// <summary>
  /// Shown in the debugger as the entry Id in brackets followed by the Description; neither member
  /// is declared in this class.
  /// </summary>
  [DebuggerDisplay("[{Id}] {Description}")]
  public class OrderItem : OrderItemBase, IPromotionRelatedItem, IOrderItem, IEquatable<OrderItem>
  {
    /// <summary>
    /// Backing store for OrderTime. The property setter trims milliseconds, but both readers assign
    /// this field directly, so a value read back keeps whatever precision was written.
    /// </summary>
    private DateTime _orderTime;

    /// <summary>
    /// Free-form name/value data that may be null. The binary form uses the null-aware
    /// SerializeHelper pair, and the IEquatable comparison treats null as an empty set.
    /// </summary>
    [SerializeNativeAttribute]
    [SerializeNullAttribute]
    [XmlSerializeNativeAttribute]
    public NameValuePairs AdditionalData { get; set; }

    /// <summary>
    /// Used to identify the order number for Auto Firing Eligible/Remotely Controlled items at dispatch
    /// </summary>
    public byte AutoNumber { get; set; }

    /// <summary>
    /// Used to identify the order number prefix for Auto Fired items at dispatch to delineate AutoNumber between groups
    /// <see cref="AutoNumber"/>
    /// </summary>
    public string AutoNumberPrefix { get; set; }

    /// <summary>
    /// Used to identify the order number group to prevent AutoNumbers also being collated with non-Auto Fired items at dispatch
    /// <see cref="AutoNumber"/>
    /// </summary>
    public int AutoNumberItemGroupId { get; set; }

    /// <summary>
    /// Used to support the cardnumber set when card number collected at POS
    /// </summary>
    [SerializeNull]
    public string CardNumber { get; set; }

    /// <summary>
    /// Whether or not an item line has been cleared.
    /// Clearing and Cancelling items are the same action; used for non-Sent items.
    /// Cleared items will not go through Dispatch at all (on the logical level).
    /// </summary>
    public bool Cleared
    {
      // Tests only the Cleared bit of State; the other flags in State do not affect the result.
      get { return (State & OrderItemState.Cleared) == OrderItemState.Cleared; }
      set
      {
        // Assigning the current value is a no-op. Otherwise only the Cleared bit is set or
        // removed, and every other State flag is left unchanged. Each flag property below follows
        // this pattern except IsEdited.
        if (Cleared == value) return;
        if (value)
        {
          State |= OrderItemState.Cleared;
        }
        else
        {
          State &= ~OrderItemState.Cleared;
        }
      }
    }

    /// <summary>
    /// Used for split combo functionality and is only populated for Composite Components. It is the OrderItemId of the parent composite.
    /// </summary>
    public int CompositeComponentId { get; set; }

    /// <summary>
    /// Used for split combo functionality and is only populated for Composite Components. It is the OrderItemId of the child component.
    /// </summary>
    public int CompositeOrderItemId { get; set; }

    public int DayPartId { get; set; }

    /// <summary>
    /// Used to identify the transmitted minutes delay at Dispatch to prevent unnecessary delays being shown on the kitchen devices
    /// </summary>
    public byte DelayMinutes { get; set; }

    /// <summary>
    /// Indicates that an order item has been deleted from an order.
    /// Deleted is used for Sent items.
    /// Deleted items WILL go through Dispatch (on the logical level).
    /// </summary>
    public bool Deleted
    {
      // Same single-bit pattern for the Deleted flag. IsActive and IsActiveOrVoid both treat a
      // deleted item as inactive, and CanSend refuses it except in the two version bands noted
      // there.
      get { return (State & OrderItemState.Deleted) == OrderItemState.Deleted; }
      set
      {
        if (Deleted == value) return;
        if (value)
        {
          State |= OrderItemState.Deleted;
        }
        else
        {
          State &= ~OrderItemState.Deleted;
        }
      }
    }

    /// <summary>
    /// A multiple that is applied against the Quantity and Price of the item for calculation of Totals
    /// A "drink with a Price of $0.75 and Denominator of 2" would have a Total of $1.50
    /// </summary>
    [XmlSerializeDefault("1")]
    public byte Denominator { get; set; }

    public int DestinationId { get; set; }

    /// <summary>
    /// Adds each direct modifier's PriceWithModifiers to Price, then subtracts discount and
    /// promotion amounts; Quantity and Denominator are not applied. Example: Price 4.00 with
    /// modifiers worth 0.50 and 0.25, a 1.00 discount and a 0.25 promotion gives 4.75 − 1.25 =
    /// 3.50.
    /// </summary>
    public decimal DiscountedPriceWithModifiers
    {
      get { return Price + Modifiers.Sum(i => i.PriceWithModifiers) - (GetValueOfDiscounts() + GetValueOfPromotions()); }
    }

    public OrderItemDiscounts Discounts { get; set; }

    public OrderItemDonations Donations { get; set; }

    /// <summary>
    /// The time that the order item's composite order was fired.
    /// Only valid if CompostieOrederItemId > 0
    /// </summary>
    public DateTime FireTime { get; set; }

    public bool HasMoved { get; set; }

    /// <summary>
    /// True if the item itself carries deferred modifiers, or if any modifier reached by traversing
    /// the tree through each modifier's own Modifiers has any. The first check short-circuits the
    /// traversal.
    /// </summary>
    public bool HasDeferredModifiers()
    {
      return this.DeferredModifiers.Any() ||
        this.Modifiers.Traverse(i => i.Modifiers).Any(x => x.DeferredModifiers.Any());
    }

    /// <summary>
    /// Whether or not an item line has been placed on hold.
    /// </summary>
    public bool Held
    {
      // Same single-bit pattern, applied to the Held flag; HoldTime is a separate field and is not
      // changed here.
      get { return (State & OrderItemState.Held) == OrderItemState.Held; }
      set
      {
        if (Held == value) return;
        if (value)
        {
          State |= OrderItemState.Held;
        }
        else
        {
          State &= ~OrderItemState.Held;
        }
      }
    }

    /// <summary>
    /// Time stamp that the order item was placed on hold.
    /// </summary>
    public DateTime HoldTime { get; set; }

    /// <summary>
    /// May be null. The binary form writes it null-aware, and the XML reader passes the current
    /// value as the fallback when the element is absent.
    /// </summary>
    public OrderItemModifiers ModifiersBeforeEditing { get; set; }

    /// <summary>
    /// Indicates whether or not a SENT order item is currently being editing, if available.
    /// On client devices, this is to prevent the modified Quantity and Price from being transmitted prior to the edit being finalized or cancelled.
    /// </summary>
    public bool IsEditing
    {
      // Stored as a bit of State, but also serialized as its own boolean. Both readers assign
      // State after IsEditing, so on read the State value decides the flag.
      get { return (State & OrderItemState.Editing) == OrderItemState.Editing; }
      set
      {
        if (IsEditing == value) return;
        if (value)
        {
          State |= OrderItemState.Editing;
        }
        else
        {
          State &= ~OrderItemState.Editing;
        }
      }
    }

    /// <summary>
    /// Indicates whether or not a SENT order item has been modified after being sent.
    /// This is used for transmitted logic and also for printing purposes.
    /// </summary>
    public bool IsEdited
    {
      get { return (State & OrderItemState.Edited) == OrderItemState.Edited; }
      set
      {
        // Unlike the other flags, this setter can only add the Edited bit. Assigning false leaves
        // State untouched, so the bit is removed only by assigning State itself.
        if (value)
        {
          State |= OrderItemState.Edited;
        }
      }
    }

    public int MenuItemId { get; set; }

    [SerializeNull]
    public string Note { get; set; }

    public DateTime OrderTime
    {
      get { return _orderTime; }
      // Every assignment through this property, including from both constructors, passes through
      // TrimMilliseconds.
      set { _orderTime = value.TrimMilliseconds(); }
    }

    public sbyte Person { get; set; }

    public int PrinterGroupId { get; set; }

    public OrderItemPromotions Promotions { get; set; }

    public int Quantity { get; set; }

    public bool Refunded
    {
      // Same single-bit pattern, applied to the Refunded flag.
      get { return (State & OrderItemState.Refunded) == OrderItemState.Refunded; }
      set
      {
        if (Refunded == value) return;
        if (value)
        {
          State |= OrderItemState.Refunded;
        }
        else
        {
          State &= ~OrderItemState.Refunded;
        }
      }
    }

    public bool Released
    {
      // Same single-bit pattern, applied to the Released flag.
      get { return (State & OrderItemState.Released) == OrderItemState.Released; }
      set
      {
        if (Released == value) return;
        if (value)
        {
          State |= OrderItemState.Released;
        }
        else
        {
          State &= ~OrderItemState.Released;
        }
      }
    }

    public int RevenueCenterId { get; set; }

    /// <summary>
    /// Used for Combo functionality. Indicates whether or not an item has been "selected" to be used in a combo.
    /// </summary>
    public bool Selected
    {
      // Same single-bit pattern, applied to the Selected flag used when choosing items for a
      // combo.
      get { return (State & OrderItemState.Selected) == OrderItemState.Selected; }
      set
      {
        if (Selected == value) return;
        if (value)
        {
          State |= OrderItemState.Selected;
        }
        else
        {
          State &= ~OrderItemState.Selected;
        }
      }
    }

    public bool Sent
    {
      // CanSend starts from the negation of this flag before applying its version-specific rules.
      get { return (State & OrderItemState.Sent) == OrderItemState.Sent; }
      set
      {
        if (Sent == value) return;
        if (value)
        {
          State |= OrderItemState.Sent;
        }
        else
        {
          State &= ~OrderItemState.Sent;
        }
      }
    }

    /// <summary>
    /// The time that the order item was sent to the KDS.
    /// </summary>
    public DateTime SentTime { get; set; }

    /// <summary>
    /// Optional property to define or reserve an OrderItemId for a Split Combo logical structure
    /// </summary>
    [XmlSerializeDefault("0")]
    public short SplitItemId { get; set; }

    /// <summary>
    /// Packed flags behind Cleared, Deleted, Held, IsEditing, IsEdited, Refunded, Released,
    /// Selected, Sent, Voided and VoidPrinted. The binary writer stores State as a 16-bit value, so
    /// every flag value must fit in a short.
    /// </summary>
    public OrderItemState State { get; set; }

    public decimal Units { get; set; }

    /// <summary>
    /// Carried only by the binary form, null-aware; the XML reader and writer skip it. Assigning
    /// this does not change the Voided flag.
    /// </summary>
    [SerializeNull]
    [XmlSerializeIgnore]
    public OrderItemVoid Void { get; set; }

    public bool Voided
    {
      // Voided is compared in the IEquatable check. It excludes an item from IsActive but not from
      // IsActiveOrVoid.
      get { return (State & OrderItemState.Voided) == OrderItemState.Voided; }
      set
      {
        if (Voided == value) return;
        if (value)
        {
          State |= OrderItemState.Voided;
        }
        else
        {
          State &= ~OrderItemState.Voided;
        }
      }
    }

    public bool VoidPrinted
    {
      // Same single-bit pattern, applied to the VoidPrinted flag.
      get { return (State & OrderItemState.VoidPrinted) == OrderItemState.VoidPrinted; }
      set
      {
        if (VoidPrinted == value) return;
        if (value)
        {
          State |= OrderItemState.VoidPrinted;
        }
        else
        {
          State &= ~OrderItemState.VoidPrinted;
        }
      }
    }

    /// <summary>
    /// Sets Denominator to 1 and creates empty discount, donation and promotion lists. It leaves
    /// State at its zero value, for callers that fill fields afterwards.
    /// </summary>
    public OrderItem() : base(OrderEntryType.Item)
    {
      Denominator = 1;
      Discounts = new OrderItemDiscounts();
      Donations = new OrderItemDonations();
      Promotions = new OrderItemPromotions();
    }

    /// <summary>
    /// Builds an item from menu data. It hands the base a fresh OrderItemTaxes and starts the
    /// discount, donation and promotion lists empty. It sets State to OrderItemState.Default, so no
    /// flag value is taken from the arguments.
    /// </summary>
    public OrderItem(
      int entryId,
      long orderId,
      int itemId,
      int quantity,
      decimal price,
      int printerGroupId,
      string description,
      string note,
      sbyte person,
      DateTime orderTime,
      int dayPartId,
      int revenueCenterId,
      int destinationId,
      byte sortPriority,
      string cardNumber,
      OrderItemModifiers modifiers,
      DeferredModifiers deferredModifiers,
      bool nonRevenueItem,
      byte denominator = 1,
      short splitItemId = 0,
      int menuItemId = 0) : base(OrderEntryType.Item, entryId, orderId, itemId, description, price, nonRevenueItem, modifiers, deferredModifiers, new OrderItemTaxes())
    {
      CardNumber = cardNumber;
      DayPartId = dayPartId;
      Denominator = denominator;
      DestinationId = destinationId;
      Discounts = new OrderItemDiscounts();
      Donations = new OrderItemDonations();
      ItemId = itemId;
      MenuItemId = menuItemId;
      Note = note;
      // Goes through the OrderTime setter, so milliseconds are trimmed.
      OrderTime = orderTime;
      Person = person;
      PrinterGroupId = printerGroupId;
      Promotions = new OrderItemPromotions();
      Quantity = quantity;
      RevenueCenterId = revenueCenterId;
      SortPriority = sortPriority;
      SplitItemId = splitItemId;
      State = OrderItemState.Default;
    }

    /// <summary>
    /// Used by Json.NET, which binds JSON properties to these parameters by name. The flag booleans
    /// are applied one by one, and then State is assigned last.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public OrderItem(
      NameValuePairs additionalData,
      byte autoNumber,
      string autoNumberPrefix,
      int autoNumberItemGroupId,
      string cardNumber,
      bool cleared,
      int compositeComponentId,
      int compositeOrderItemId,
      int dayPartId,
      byte delayMinutes,
      bool deleted,
      byte denominator,
      int destinationId,
      OrderItemDiscounts discounts,
      OrderItemDonations donations,
      DateTime fireTime,
      bool hasMoved,
      bool held,
      DateTime holdTime,
      OrderItemModifiers modifiersBeforeEditing,
      bool isEditing,
      bool isEdited,
      int menuItemId,
      string note,
      DateTime orderTime,
      sbyte person,
      int printerGroupId,
      OrderItemPromotions promotions,
      int quantity,
      bool refunded,
      bool released,
      int revenueCenterId,
      bool selected,
      bool sent,
      DateTime sentTime,
      short splitItemId,
      OrderItemState state,
      decimal units,
      OrderItemVoid @void,
      bool voided,
      bool voidPrinted,
      int entryId,
      long orderId,
      int itemId,
      string description,
      decimal price,
      bool nonRevenueItem,
      OrderItemModifiers modifiers,
      DeferredModifiers deferedModifiers,
      OrderItemTaxes taxes
    ) : base(OrderEntryType.Item, entryId, orderId, itemId, description, price, nonRevenueItem, modifiers, deferedModifiers, taxes)
    {
      this.AdditionalData = additionalData;
      this.AutoNumber = autoNumber;
      this.AutoNumberPrefix = autoNumberPrefix;
      this.AutoNumberItemGroupId = autoNumberItemGroupId;
      this.CardNumber = cardNumber;
      this.Cleared = cleared;
      this.CompositeComponentId = compositeComponentId;
      this.CompositeOrderItemId = compositeOrderItemId;
      this.DayPartId = dayPartId;
      this.DelayMinutes = delayMinutes;
      this.Deleted = deleted;
      this.Denominator = denominator;
      this.DestinationId = destinationId;
      this.Discounts = discounts;
      this.Donations = donations;
      this.FireTime = fireTime;
      this.HasMoved = hasMoved;
      this.Held = held;
      this.HoldTime = holdTime;
      this.ModifiersBeforeEditing = modifiersBeforeEditing;
      this.IsEditing = isEditing;
      this.IsEdited = isEdited;
      this.MenuItemId = menuItemId;
      this.Note = note;
      this.OrderTime = orderTime;
      this.Person = person;
      this.PrinterGroupId = printerGroupId;
      this.Promotions = promotions;
      this.Quantity = quantity;
      this.Refunded = refunded;
      this.Released = released;
      this.RevenueCenterId = revenueCenterId;
      this.Selected = selected;
      this.Sent = sent;
      this.SentTime = sentTime;
      this.SplitItemId = splitItemId;
      // Overwrites every flag set above, so the serialized State value decides them all. Moving
      // this line earlier would let the individual booleans change the result instead.
      this.State = state;
      this.Units = units;
      this.Void = @void;
      this.Voided = voided;
      this.VoidPrinted = voidPrinted;
    }

    /// <summary>
    /// Decides whether the item should be transmitted, using rules chosen by stateVersion; the
    /// default is the newest rule set. From 38.1130 up to 39.0000, and from 39.0050 up, an item is
    /// sendable when it is unsent or being edited and is not cleared, deleted or voided. Example at
    /// the default 50.0160: a sent item with IsEditing set and no other flag gives (false || true)
    /// &amp;&amp; true, so true.
    /// </summary>
    public bool CanSend(decimal stateVersion = 50.0160m)
    {
      var result = !this.Sent;
      // Versions from 39.0000 up to 39.0050 skip this block. Being above 38.1020, they return
      // plain !Sent, so a cleared unsent item still counts as sendable there.
      if ((stateVersion >= 38.1010m && stateVersion < 39.0000m) || stateVersion >= 39.0050m)
      {
        if (stateVersion >= 38.1020m)
        {
          if (stateVersion >= 38.1130m)
          {
            result = (!this.Sent || this.IsEditing) && !this.Cleared && !this.Deleted && !this.Voided;
          }
          else
          {
            // Between 38.1020 and 38.1130, an unsent item stays sendable even if cleared, deleted
            // or voided; only the editing path checks those flags.
            result |= this.IsEditing && !this.Cleared && !this.Deleted && !this.Voided;
          }
        }
        else
        {
          // Between 38.1010 and 38.1020, editing alone makes a sent item sendable. The final check
          // below still removes cleared, deleted and voided items.
          result |= this.IsEditing;
        }
      }

      // Below 38.1020 the active-item test is applied here instead. Below 38.1010 this gives !Sent
      // && !Cleared && !Deleted && !Voided.
      if (stateVersion >= 38.1020m) return result;
      return result && !this.Cleared && !this.Deleted && !this.Voided;
    }

    public OrderItem Clone()
    {
      // Copies the item with BinarySerializer, then points each top-level modifier's ParentEntryId
      // at the clone's Id. Nested modifiers keep their values as copied.
      var clone = BinarySerializer.Clone(this);

      if (clone.Modifiers != null)
      {
        foreach (var modifier in clone.Modifiers)
        {
          modifier.ParentEntryId = clone.Id;
        }
      }

      return clone;
    }

    /// <summary>
    /// Lets base-class cloning produce an OrderItem through the same path, including the
    /// ParentEntryId fix-up.
    /// </summary>
    protected override OrderItemBase CloneCore()
    {
      return Clone();
    }

    /// <summary>
    /// Runs the single-argument Equals check first, then compares field by field. The flags choose
    /// whether State, composite ids, discounts, promotions and additional data take part. Note,
    /// AutoNumber, ItemId, MenuItemId, RevenueCenterId, Person, Voided, Denominator, SplitItemId
    /// and tax ids are compared in every mode.
    /// </summary>
    private bool Equals(OrderItem other, bool comparePromotions, bool compareDiscounts, bool checkState = false, bool compareAdditionalData = false, bool compareComposite = false)
    {
      if (!Equals(other))
        return false;

      if (checkState)
      {
        if (State != other.State)
          return false;
      }

      // Null and empty notes compare equal, because both are mapped to the empty string first.
      var otherNote = string.IsNullOrEmpty(Note) ? string.Empty : Note;
      var thisNote = string.IsNullOrEmpty(other.Note) ? string.Empty : other.Note;

      if (otherNote != thisNote)
        return false;

      if (AutoNumber != other.AutoNumber)
        return false;

      if (ItemId != other.ItemId)
        return false;

      if (MenuItemId != other.MenuItemId)
        return false;

      if (RevenueCenterId != other.RevenueCenterId)
        return false;

      if (Person != other.Person)
        return false;

      // Voided is compared even when checkState is false, so a voided copy and an unvoided copy
      // differ in every mode.
      if (Voided != other.Voided)
        return false;

      if (Denominator != other.Denominator)
        return false;

      if (SplitItemId != other.SplitItemId)
        return false;

      if (compareComposite)
      {
        if (CompositeComponentId != other.CompositeComponentId ||
            CompositeOrderItemId != other.CompositeOrderItemId)
        {
          return false;
        }
      }

      if (compareDiscounts)
      {
        // Discounts match when the counts agree and each OrderDiscountId of this item appears
        // somewhere in the other; amounts are not compared. Because matching runs one way,
        // duplicate ids can pass: {A, A} against {A, B} compare equal.
        if (this.Discounts.Count != other.Discounts.Count)
          return false;

        foreach (var discount in this.Discounts)
        {
          bool found = false;
          foreach (var otherDiscount in other.Discounts)
          {
            if (otherDiscount.OrderDiscountId == discount.OrderDiscountId)
            {
              found = true;
              break;
            }
          }
          if (!found)
          {
            return false;
          }
        }
      }

      if (comparePromotions)
      {
        if (this.Promotions.Count != other.Promotions.Count)
          return false;

        foreach (var promotion in this.Promotions)
        {
          bool found = false;
          foreach (var otherPromotion in other.Promotions)
          {
            if (otherPromotion.OrderPromotionId == promotion.OrderPromotionId)
            {
              found = true;
              break;
            }
          }

          // Promotions are not allowed to be toggled, so if a default promotion is missing, the promotion
          // either hasn't been generated yet or is no longer valid
          if (!found)
          {
            return false;
          }
        }
      }

      // Taxes are matched by TaxId in the same one-way manner. No flag turns this check off, and
      // amounts are not compared.
      if (this.Taxes.Count != other.Taxes.Count)
        return false;

      foreach (var tax in this.Taxes)
      {
        bool found = false;
        foreach (var otherTax in other.Taxes)
        {
          if (otherTax.TaxId == tax.TaxId)
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          return false;
        }
      }

      if (compareAdditionalData)
      {
        // The check is skipped only when both sides are null; otherwise a null side counts as
        // empty. Pairs are sorted by Name and joined as Name:Value, so insertion order does not
        // matter: {b:2, a:1} and {a:1, b:2} both become [a:1, b:2].
        if (AdditionalData != null || other.AdditionalData != null)
        {
          string[] source = (AdditionalData ?? new NameValuePairs()).OrderBy(i => i.Name).Select(i => i.Name + ":" + i.Value).ToArray();
          string[] target = (other.AdditionalData ?? new NameValuePairs()).OrderBy(i => i.Name).Select(i => i.Name + ":" + i.Value).ToArray();
          if (!source.SequenceEqual(target))
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Explicit IEquatable implementation, reachable only through an IEquatable&lt;OrderItem&gt;
    /// reference. It compares promotions, discounts and additional data, but not State or composite
    /// ids.
    /// </summary>
    bool IEquatable<OrderItem>.Equals(OrderItem other)
    {
      return Equals(other, true, true, false, true, false);
    }

    /// <summary>
    /// Subtracts discount and promotion amounts from either PriceWithModifiers or Price. For state
    /// versions from 48.0030 up to 48.0090, Price is used regardless of includeModifiers. Example:
    /// Price 5.00, PriceWithModifiers 6.00, discounts 1.00 and promotions 0.50 give 4.50 by default
    /// and 3.50 at version 48.0050.
    /// </summary>
    public decimal GetDiscountableValue(bool includeModifiers = true, decimal currentStateVersion = 50.0160m)
    {
      decimal priceToUse;
      if (currentStateVersion >= 48.0030m && currentStateVersion < 48.0090m)
      {
        priceToUse = Price;
      }
      else
      {
        priceToUse = includeModifiers ? PriceWithModifiers : Price;
      }

      return priceToUse - (GetValueOfDiscounts() + GetValueOfPromotions());
    }

    /// <summary>
    /// Adds this modifier's tax amounts into totals keyed by TaxId, creating a key on first sight.
    /// It then recurses into sub-modifiers depth first, so every level of the tree feeds the same
    /// dictionary.
    /// </summary>
    private void GetModifierTaxTotalsByType(OrderItemModifier modifier, Dictionary<int, decimal> totals)
    {
      foreach (OrderItemTax tax in modifier.Taxes)
      {
        if (totals.ContainsKey(tax.TaxId))
        {
          totals[tax.TaxId] += tax.Amount;
        }
        else
        {
          totals[tax.TaxId] = tax.Amount;
        }
      }

      foreach (OrderItemModifier subModifier in modifier.Modifiers)
      {
        GetModifierTaxTotalsByType(subModifier, totals);
      }
    }

    /// <summary>
    /// Ignores stateVersion and modifiers: the result is Price less discount and promotion amounts,
    /// e.g. 5.00 − 1.00 − 0.50 = 3.50.
    /// </summary>
    public override decimal GetTaxablePrice(decimal stateVersion)
    {
      return Price - GetValueOfDiscounts() - GetValueOfPromotions();
    }

    /// <summary>
    /// Returns a new dictionary of tax amount per TaxId, summed over the item's own taxes and every
    /// modifier level. Example: item tax 1 of 0.40, a modifier with tax 1 of 0.05 and a nested
    /// modifier with tax 2 of 0.02 give {1: 0.45, 2: 0.02}. With no taxes anywhere, the dictionary
    /// is empty.
    /// </summary>
    public Dictionary<int, decimal> GetTaxTotalsByType()
    {
      var totals = new Dictionary<int, decimal>();

      foreach (OrderItemTax tax in Taxes)
      {
        if (totals.ContainsKey(tax.TaxId))
        {
          totals[tax.TaxId] += tax.Amount;
        }
        else
        {
          totals[tax.TaxId] = tax.Amount;
        }
      }

      foreach (OrderItemModifier modifier in Modifiers)
      {
        GetModifierTaxTotalsByType(modifier, totals);
      }

      return totals;
    }

    /// <summary>
    /// An empty discount list gives 0, since LINQ Sum over no elements returns zero; the same holds
    /// for promotions below.
    /// </summary>
    public decimal GetValueOfDiscounts()
    {
      return this.Discounts.Sum(i => i.Amount);
    }

    public decimal GetValueOfPromotions()
    {
      return Promotions.Sum(i => i.Amount);
    }

    /// <summary>
    /// An item counts as active unless it is cleared, deleted or voided. IsActiveOrVoid drops only
    /// the voided test.
    /// </summary>
    public bool IsActive()
    {
      return !Cleared && !Deleted && !Voided;
    }

    public bool IsActiveOrVoid()
    {
      return !Cleared && !Deleted;
    }

    /// <summary>
    /// Only a positive CompositeOrderItemId marks a combo component; zero or a negative value
    /// returns false.
    /// </summary>
    public bool IsComboComponent()
    {
      if (CompositeOrderItemId > 0)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Reads fields in exactly the order Write emits them, after the base. Changing a field on one
    /// side without the other would shift every later value. OrderTime goes straight into the
    /// backing field, skipping the millisecond trim.
    /// </summary>
    protected override void Read(IReader reader)
    {
      base.Read(reader);

      _orderTime = reader.ReadDateTime();
      AdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);
      AutoNumber = reader.ReadByte();
      AutoNumberPrefix = reader.ReadStringNull();
      AutoNumberItemGroupId = reader.ReadInt32();
      CardNumber = reader.ReadStringNull();
      CompositeComponentId = reader.ReadInt32();
      CompositeOrderItemId = reader.ReadInt32();
      DayPartId = reader.ReadInt32();
      DelayMinutes = reader.ReadByte();
      Denominator = reader.ReadByte();
      DestinationId = reader.ReadInt32();
      Discounts = reader.ReadObject<OrderItemDiscounts>();
      Donations = reader.ReadObject<OrderItemDonations>();
      FireTime = reader.ReadDateTime();
      HasMoved = reader.ReadBoolean();
      HoldTime = reader.ReadDateTime();
      IsEditing = reader.ReadBoolean();
      MenuItemId = reader.ReadInt32();
      ModifiersBeforeEditing = reader.ReadObjectNull<OrderItemModifiers>();
      Note = reader.ReadStringNull();
      Person = reader.ReadSByte();
      PrinterGroupId = reader.ReadInt32();
      Promotions = reader.ReadObject<OrderItemPromotions>();
      Quantity = reader.ReadInt32();
      RevenueCenterId = reader.ReadInt32();
      SentTime = reader.ReadDateTime();
      // State is read after IsEditing and overwrites it. It is cast back from the 16-bit value the
      // writer stored.
      State = (OrderItemState)reader.ReadInt16();
      SplitItemId = reader.ReadInt16();
      Units = reader.ReadDecimal();
      Void = reader.ReadObjectNull<OrderItemVoid>();
    }

    /// <summary>
    /// Each element is read by name with the current value as fallback, so a missing element leaves
    /// that field unchanged. Denominator and SplitItemId instead fall back to 1 and 0.
    /// AutoNumberPrefix, AutoNumberItemGroupId and Void are not read from XML.
    /// </summary>
    protected override void Read(IXmlReader reader)
    {
      base.Read(reader);

      _orderTime = reader.ReadDateTime("OrderTime", _orderTime);
      AdditionalData = reader.ReadNameValuePairs("AdditionalData", AdditionalData);
      AutoNumber = reader.ReadByte("AutoNumber", AutoNumber);
      CardNumber = reader.ReadString("CardNumber", CardNumber);
      CompositeComponentId = reader.ReadInt32("CompositeComponentId", CompositeComponentId);
      CompositeOrderItemId = reader.ReadInt32("CompositeOrderItemId", CompositeOrderItemId);
      DayPartId = reader.ReadInt32("DayPartId", DayPartId);
      DelayMinutes = reader.ReadByte("DelayMinutes", DelayMinutes);
      Denominator = reader.ReadByte("Denominator", 1);
      DestinationId = reader.ReadInt32("DestinationId", DestinationId);
      Discounts = reader.ReadObjectList<OrderItemDiscounts, OrderItemDiscount>("Discounts", "Discount", Discounts);
      Donations = reader.ReadObjectList<OrderItemDonations, OrderItemDonation>("Donations", "Donation", Donations);
      FireTime = reader.ReadDateTime("FireTime", FireTime);
      HasMoved = reader.ReadBoolean("HasMoved", HasMoved);
      HoldTime = reader.ReadDateTime("HoldTime", HoldTime);
      IsEditing = reader.ReadBoolean("IsEditing", IsEditing);
      MenuItemId = reader.ReadInt32("MenuItemId", MenuItemId);
      ModifiersBeforeEditing = reader.ReadObjectList<OrderItemModifiers, OrderItemModifier>("ModifiersBeforeEditing", "Modifier", ModifiersBeforeEditing);
      Note = reader.ReadString("Note", Note);
      Person = reader.ReadSByte("Person", Person);
      PrinterGroupId = reader.ReadInt32("PrinterGroupId", PrinterGroupId);
      Promotions = reader.ReadObjectList<OrderItemPromotions, OrderItemPromotion>("Promotions", "Promotion", Promotions);
      Quantity = reader.ReadInt32("Quantity", Quantity);
      RevenueCenterId = reader.ReadInt32("RevenueCenterId", RevenueCenterId);
      SentTime = reader.ReadDateTime("SentTime", SentTime);
      State = reader.ReadEnum("State", State);
      SplitItemId = reader.ReadInt16("SplitItemId", 0);
      Units = reader.ReadDecimal("Units", Units);
    }

    /// <summary>
    /// Emits the base fields, then this class's fields in the fixed order the binary Read expects.
    /// Members that may be null use the Null variants so that null round-trips.
    /// </summary>
    protected override void Write(IWriter writer)
    {
      base.Write(writer);

      writer.WriteDateTime(_orderTime);
      SerializeHelper.WriteNameValuePairsNull(writer, AdditionalData);
      writer.WriteByte(AutoNumber);
      writer.WriteStringNull(AutoNumberPrefix);
      writer.WriteInt32(AutoNumberItemGroupId);
      writer.WriteStringNull(CardNumber);
      writer.WriteInt32(CompositeComponentId);
      writer.WriteInt32(CompositeOrderItemId);
      writer.WriteInt32(DayPartId);
      writer.WriteByte(DelayMinutes);
      writer.WriteByte(Denominator);
      writer.WriteInt32(DestinationId);
      writer.WriteObject(Discounts);
      writer.WriteObject(Donations);
      writer.WriteDateTime(FireTime);
      writer.WriteBoolean(HasMoved);
      writer.WriteDateTime(HoldTime);
      writer.WriteBoolean(IsEditing);
      writer.WriteInt32(MenuItemId);
      writer.WriteObjectNull(ModifiersBeforeEditing);
      writer.WriteStringNull(Note);
      writer.WriteSByte(Person);
      writer.WriteInt32(PrinterGroupId);
      writer.WriteObject(Promotions);
      writer.WriteInt32(Quantity);
      writer.WriteInt32(RevenueCenterId);
      writer.WriteDateTime(SentTime);
      // State is narrowed to a short here, which the reader casts back to OrderItemState.
      writer.WriteInt16((short)State);
      writer.WriteInt16(SplitItemId);
      writer.WriteDecimal(Units);
      writer.WriteObjectNull(Void);
    }

    /// <summary>
    /// Writes named elements. Denominator and SplitItemId pass 1 and 0 as defaults, matching the
    /// reader's fallbacks. AutoNumberPrefix, AutoNumberItemGroupId and Void are not written, so
    /// they do not survive an XML round trip.
    /// </summary>
    protected override void Write(IXmlWriter writer)
    {
      base.Write(writer);

      writer.WriteDateTime("OrderTime", _orderTime);
      writer.WriteNameValuePairs("AdditionalData", AdditionalData);
      writer.WriteByte("AutoNumber", AutoNumber);
      writer.WriteString("CardNumber", CardNumber);
      writer.WriteInt32("CompositeComponentId", CompositeComponentId);
      writer.WriteInt32("CompositeOrderItemId", CompositeOrderItemId);
      writer.WriteInt32("DayPartId", DayPartId);
      writer.WriteByte("DelayMinutes", DelayMinutes);
      writer.WriteByte("Denominator", Denominator, 1);
      writer.WriteInt32("DestinationId", DestinationId);
      writer.WriteObjectList<OrderItemDiscount>("Discounts", "Discount", Discounts);
      writer.WriteObjectList<OrderItemDonation>("Donations", "Donation", Donations);
      writer.WriteDateTime("FireTime", FireTime);
      writer.WriteBoolean("HasMoved", HasMoved);
      writer.WriteDateTime("HoldTime", HoldTime);
      writer.WriteBoolean("IsEditing", IsEditing);
      writer.WriteInt32("MenuItemId", MenuItemId);
      writer.WriteObjectList<OrderItemModifier>("ModifiersBeforeEditing", "Modifier", ModifiersBeforeEditing);
      writer.WriteString("Note", Note);
      writer.WriteSByte("Person", Person);
      writer.WriteInt32("PrinterGroupId", PrinterGroupId);
      writer.WriteObjectList<OrderItemPromotion>("Promotions", "Promotion", Promotions);
      writer.WriteInt32("Quantity", Quantity);
      writer.WriteInt32("RevenueCenterId", RevenueCenterId);
      writer.WriteDateTime("SentTime", SentTime);
      writer.WriteEnum("State", State);
      writer.WriteInt16("SplitItemId", SplitItemId, 0);
      writer.WriteDecimal("Units", Units);
    }
  }
}
