/*
 * Takes a snapshot of an order item for a kitchen chit line. The constructor copies the item's
 * fields and keeps the source item in Item. It also gives the line its own discount list. Quantity
 * and Description stay writable, so chit consolidation can merge lines and fill in a missing name.
 * ChitItems is a plain list of these lines.
 */
using Syrator.Foundation.Serialization;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.Printing
{
  internal class ChitItem : IAlternateKitchenNameComparisonItem
  {
    #region Properties

    internal byte AutoNumber { get; }
    internal string AutoNumberPrefix { get; }
    internal int AutoNumberItemGroupId { get; }
    public int CompositeOrderItemId { get; }
    public string Description { get; set; }
    internal int DestinationId { get; }
    internal OrderItemDiscounts Discounts { get; }
    internal OrderItem Item { get; }
    public int ItemId { get; }
    public OrderItemModifiers Modifiers { get; }
    public string Note { get; }
    internal DateTime OrderTime { get; }
    public sbyte Person { get; }
    internal decimal PriceWithModifiers { get; }
    /// <summary>
    /// Settable so a matching line can absorb another item's quantity, or so a replacement line can
    /// take over the total of the line it replaces.
    /// </summary>
    internal int Quantity { get; set; }
    internal byte SortPriority { get; }
    internal decimal Units { get; }

    IEnumerable<IModifier> IAlternateKitchenNameComparisonItem.Modifiers => Modifiers;

    #endregion
    #region Construction

    /// <summary>
    /// Passing modifiers puts them on the chit line instead of the item's own modifiers; null keeps
    /// item.Modifiers.
    /// </summary>
    internal ChitItem(OrderItem item, OrderItemModifiers modifiers = null)
    {
      AutoNumber = item.AutoNumber;
      AutoNumberPrefix = item.AutoNumberPrefix;
      AutoNumberItemGroupId = item.AutoNumberItemGroupId;
      CompositeOrderItemId = item.CompositeOrderItemId;
      Description = item.Description;
      DestinationId = item.DestinationId;
      // A fresh list, so adding or removing discounts on the chit line leaves item.Discounts
      // unchanged; each entry is passed through BinarySerializer.Clone before it is added.
      this.Discounts = new OrderItemDiscounts();
      foreach (OrderItemDiscount orderItemDiscount in item.Discounts.ToList())
        this.Discounts.Add(BinarySerializer.Clone(orderItemDiscount));
      this.Item = item;
      ItemId = item.ItemId;
      Modifiers = modifiers ?? item.Modifiers;
      Note = item.Note;
      OrderTime = item.OrderTime;
      Person = item.Person;
      PriceWithModifiers = item.PriceWithModifiers;
      SortPriority = item.SortPriority;
      Units = item.Units;
      Quantity = item.Quantity;
    }

    #endregion
  }

  internal class ChitItems : List<ChitItem> { }
}
