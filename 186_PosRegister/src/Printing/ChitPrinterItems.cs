/*
 * Sorts one printer's order items into chit buckets and, when the location setting is on, folds
 * like items into a single line. AddItem picks a bucket with SelectTargetChitItemsBucket, then
 * scans that bucket for an equal line using AreKitchenChitItemsEqual. That check compares the
 * lines themselves and, for combo components, their parent lines and children, all found in the
 * caller's allChitItems list. The comparison options are set once in the constructor from the
 * auto-numbering settings. TotalChits is a settable count that this class does not use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Kitchen;
using Pos.State.Ordering;

namespace Pos.Register.Printing
{
  internal class ChitPrinterItems
  {
    #region Private Fields

    private readonly bool _consolidateLikeItems;
    private readonly ILocationSettings _settings;
    private readonly OrderItemComparisonOptions _orderItemComparisonOptions;

    #endregion
    #region Properties

    internal ChitItems AllItems { get; } = new ChitItems();
    internal ChitItems BagChitItems { get; } = new ChitItems();
    internal bool HasNormalItems => NormalItems.Count > 0;
    internal ChitItems NormalItems { get; } = new ChitItems();
    internal ChitItems PreviousItems { get; } = new ChitItems();
    internal Printer Printer { get; }
    internal int TotalChits { get; set; }

    #endregion
    #region Construction

    internal ChitPrinterItems(ILocationSettings settings, Printer printer)
    {
      _settings = settings;
      Printer = printer;
      _consolidateLikeItems = settings.Options.Printing.Chit.ConsolidateLikeItems;
      // Quantity is always ignored, so lines with different counts can merge; auto numbers are
      // also ignored when they are not shown on chits.
      _orderItemComparisonOptions = OrderItemComparisonOptions.IgnoreQuantity;
      if (!settings.Options.Ordering.AutoNumbering.ShowOnChits)
        _orderItemComparisonOptions |= OrderItemComparisonOptions.IgnoreAutoNumber;
    }

    #endregion
    #region Methods

    internal void AddItem(
      OrderItem item,
      List<ChitItem> allChitItems,
      bool isAllItem,
      bool isItemComesFromBumpedKitchenOrder,
      bool isItemComesFromPredefinedList)
    {
      ChitItems chit = SelectTargetChitItemsBucket(item, isAllItem, isItemComesFromBumpedKitchenOrder, isItemComesFromPredefinedList);
      bool isNew = true;
      ChitItem chitItemToDelete = null;
      // Used only for matching; when isNew stays true, the line that is stored is built afresh
      // from item further down.
      var chitItem = new ChitItem(item);

      if (_consolidateLikeItems)
      {
        // Merging happens only when consolidation is on and auto numbers are either unused or not
        // shown on chits.
        if (!_settings.Options.Ordering.AutoNumbering.UseAutoNumbering || !_settings.Options.Ordering.AutoNumbering.ShowOnChits)
        {
          if (String.IsNullOrEmpty(chitItem.Description))
          {
            // Writing the name back to item matters, because the new ChitItem built further down
            // copies item.Description and so gets the calculated name too.
            chitItem.Description = GetCalculatedDescription(item.ItemId);
            item.Description = chitItem.Description;
          }
          foreach (ChitItem chitItemInList in chit)
          {
            if (AreKitchenChitItemsEqual(chitItemInList, chitItem, allChitItems))
            {
              // The matching line absorbs the added item's quantity.
              chitItemInList.Quantity += chitItem.Quantity;
              // Only discounts the existing line already has, matched by OrderDiscountId, take on
              // the new amounts; a discount present only on the new item is not carried over.
              if (item.Discounts != null) // Merge
              {
                foreach (OrderItemDiscount discountInNewItem in chitItem.Discounts)
                {
                  var existingItemDiscount = chitItemInList.Discounts.FirstOrDefault(x => x.OrderDiscountId == discountInNewItem.OrderDiscountId);
                  if (existingItemDiscount != null)
                    existingItemDiscount.Amount += discountInNewItem.Amount;
                }
              }
              // Example: an existing line with quantity 2 and CompositeOrderItemId 9 meets a new
              // item with quantity 1 and CompositeOrderItemId 5. The existing line grows to 3,
              // then it is removed and replaced by a line built from the new item that carries
              // quantity 3, so the lower composite id is kept.
              if (chitItem.CompositeOrderItemId != 0 && chitItemInList.CompositeOrderItemId != 0 &&
                chitItem.CompositeOrderItemId < chitItemInList.CompositeOrderItemId)
              {
                chitItemToDelete = chitItemInList;
                break;
              }
              isNew = false;
              break;
            }
          }
        }
      }

      if (isNew)
      {
        ChitItem newChitItem = new ChitItem(item);
        if (chitItemToDelete != null)
        {
          newChitItem.Quantity = chitItemToDelete.Quantity;
          // The removal happens after the loop has been left by break, so it does not disturb the
          // foreach over chit.
          chit.Remove(chitItemToDelete);
          chitItemToDelete = null;
        }
        chit.Add(newChitItem);
      }
    }

    /// <summary>
    /// Bag chit lines are never consolidated; each call appends one line.
    /// </summary>
    internal void AddItemBagChit(OrderItem item)
    {
      var chitItem = new ChitItem(item);
      BagChitItems.Add(chitItem);
    }

    internal void AddItemFromBumpedKitchenOrder(OrderItem item, List<ChitItem> allChitItems) =>
      AddItem(item, allChitItems, false, true, false);

    /// <summary>
    /// Items from bumped kitchen orders and predefined lists always go to NormalItems. Items that
    /// are unsent, voided or being edited go to AllItems when isAllItem is set, and to NormalItems
    /// otherwise. Any other item, meaning one that is sent, not voided and not being edited, goes
    /// to PreviousItems.
    /// </summary>
    internal ChitItems SelectTargetChitItemsBucket(
      OrderItem item,
      bool isAllItem,
      bool isItemComesFromBumpedKitchenOrder,
      bool isItemComesFromPredefinedList)
    {
      ChitItems chitItems;
      if (isItemComesFromBumpedKitchenOrder)
        chitItems = NormalItems;
      else if (isItemComesFromPredefinedList)
        chitItems = NormalItems;
      else if (!item.Sent || item.Voided || item.IsEditing)
        chitItems = isAllItem ? AllItems : NormalItems;
      else
        chitItems = PreviousItems;
      return chitItems;
    }

    private bool AreComboItemsEqual(ChitItem first, ChitItem second, List<ChitItem> allChitItems)
    {
      // Both lists are ordered by CompositeOrderItemId for the pairwise check at the end.
      var firstCompositeItems = GetKitchenComboItems(first, allChitItems).OrderBy(i => i.CompositeOrderItemId).ToArray();
      var secondCompositeItems = GetKitchenComboItems(second, allChitItems).OrderBy(i => i.CompositeOrderItemId).ToArray();
      if (firstCompositeItems.Length != secondCompositeItems.Length)
        return false;

      // After the count check, the lists reordered by ItemId must match under
      // AlternateKitchenNameComparer, and then each pair in composite-id order must be
      // kitchen-equal ignoring quantity.
      if (!firstCompositeItems.OrderBy(i => i.ItemId).SequenceEqual(secondCompositeItems.OrderBy(i => i.ItemId), new AlternateKitchenNameComparer()))
        return false;

      OrderItemComparer orderItemComparer = new OrderItemComparer(_settings, 47.0100m);

      // Only IgnoreQuantity is set here, not the constructor's options, so IgnoreAutoNumber is not
      // applied to combo children.
      OrderItemComparisonOptions orderItemComparisonOptions = OrderItemComparisonOptions.IgnoreQuantity;
      for (int i = 0; i < firstCompositeItems.Length; i++)
      {
        if (!orderItemComparer.AreKitchenItemsEqual(firstCompositeItems[i], secondCompositeItems[i], orderItemComparisonOptions))
          return false;
      }
      return true;
    }

    internal bool AreKitchenChitItemsEqual(ChitItem first, ChitItem second, List<ChitItem> allChitItems)
    {
      // A null on either side yields false, so a null entry never matches.
      if (first == null || second == null)
        return false;

      OrderItemComparer orderItemComparer = new OrderItemComparer(_settings, 47.0100m);

      // A combo component (a nonzero CompositeOrderItemId on either side) matches only if the two
      // lines match ignoring quantity and their parent lines, found in allChitItems by Item.Id,
      // match in both their children and their own fields.
      if (first.CompositeOrderItemId != 0 || second.CompositeOrderItemId != 0)
      {
        var options = _orderItemComparisonOptions | OrderItemComparisonOptions.IgnoreQuantity;
        if (orderItemComparer.AreKitchenItemsEqual(first, second, options))
        {
          var firstCompositeItem = allChitItems.FirstOrDefault(i => i.Item.Id == first.CompositeOrderItemId);
          var secondCompositeItem = allChitItems.FirstOrDefault(i => i.Item.Id == second.CompositeOrderItemId);
          // When neither parent is found, the components are judged on their own fields alone.
          if (firstCompositeItem == null && secondCompositeItem == null)
            return true;
          if (firstCompositeItem == null || secondCompositeItem == null)
            return false;
          if (!AreComboItemsEqual(firstCompositeItem, secondCompositeItem, allChitItems))
            return false;
          // Passing 0 sets none of the ignore flags used elsewhere in this class for the parent
          // comparison.
          if (!orderItemComparer.AreKitchenItemsEqual(firstCompositeItem, secondCompositeItem, 0))
            return false;
        }
        else
          return false;
      }
      else
      {
        // Top-level lines must match under the constructor's options and must also have equal
        // combo children.
        if (!orderItemComparer.AreKitchenItemsEqual(first, second, _orderItemComparisonOptions))
          return false;
        if (!AreComboItemsEqual(first, second, allChitItems))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Falls back to the catalogue Description only when AlternateKitchenName is null; an empty
    /// alternate name is returned as it is.
    /// </summary>
    internal string GetCalculatedDescription(int itemId)
    {
      var itemData = _settings.Items.GetById(itemId);
      return itemData.AlternateKitchenName ?? itemData.Description;
    }

    /// <summary>
    /// Returns the line's children and grandchildren but never the line itself. Children, meaning
    /// lines whose CompositeOrderItemId equals chitItem.Item.Id, come in Item.Id order, each
    /// followed by its own children. Example: parent 10 with children 11 and 12, where 12 has child
    /// 13, gives 11, 12, 13.
    /// </summary>
    private List<ChitItem> GetKitchenComboItems(ChitItem chitItem, List<ChitItem> allChitItems)
    {
      var compositeItems =
      new List<ChitItem>(allChitItems.Where(i => i.CompositeOrderItemId == chitItem.Item.Id));
      compositeItems.Add(chitItem);
      var items = new List<ChitItem>();
      foreach (var compositeItem in compositeItems.OrderBy(i => i.Item.Id))
      {
        // The comparison is by reference; the parent itself and its children found through it are
        // skipped because those children are already in compositeItems.
        if (chitItem != compositeItem)
          items.Add(compositeItem);
        foreach (
          var childCompositeItem in allChitItems.Where(i => i.CompositeOrderItemId == compositeItem.Item.Id))
          if (chitItem != compositeItem)
            items.Add(childCompositeItem);
      }
      return items;
    }

    #endregion
  }

  internal class ChitPrinterItemsList : List<ChitPrinterItems>
  {
    #region Construction

    internal ChitPrinterItemsList(IEnumerable<ChitPrinterItems> collection)
      : base(collection) { }

    #endregion
  }
}
