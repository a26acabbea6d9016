/*
 * Wraps the configured Heartland loyalty discounts and reads and writes Heartland values kept as
 * named entries in an order's additional data. The constructor builds a read-only list and a
 * dictionary keyed by discount id from the settings. GetRelevantOrderDiscounts filters an order's
 * discounts against that dictionary, and GetPointRedemptionTotalsOnOrder groups the result by
 * loyalty account to sum the points owed. The static helpers build field keys with GetFieldName
 * and pass them to the order's additional-data get and set methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.Loyalty.Heartland
{
  public class HeartlandHelper
  {
    private readonly IDictionary<int, IHeartlandLoyaltyDiscount> _loyaltyDiscountsByDiscountId;
    private readonly HeartlandSettings _heartlandSettings;
    private readonly ReadOnlyCollection<IHeartlandLoyaltyDiscount> _readonlyLoyaltyDiscounts;

    public ReadOnlyCollection<IHeartlandLoyaltyDiscount> LoyaltyDiscounts => _readonlyLoyaltyDiscounts;

    /// <summary>
    /// Private adapter that presents a settings discount through IHeartlandLoyaltyDiscount by
    /// forwarding its id and point value.
    /// </summary>
    private class HeartlandLoyaltyDiscount : IHeartlandLoyaltyDiscount
    {
      private readonly Pos.HeartlandLoyaltyDiscount _innerDiscount;

      int IHeartlandLoyaltyDiscount.DiscountId => _innerDiscount.DiscountId;

      decimal IHeartlandLoyaltyDiscount.PointValue => _innerDiscount.PointValue;

      internal HeartlandLoyaltyDiscount(Pos.HeartlandLoyaltyDiscount innerDiscount)
      {
        _innerDiscount = innerDiscount;
      }
    }

    public HeartlandHelper(HeartlandSettings heartlandSettings)
    {
      _heartlandSettings = Guard.ArgumentNotNull(heartlandSettings, "heartlandSettings");
      var discounts = new List<IHeartlandLoyaltyDiscount>(_heartlandSettings.LoyaltyDiscounts.Select(i => new HeartlandLoyaltyDiscount(i)));
      _readonlyLoyaltyDiscounts = discounts.AsReadOnly();
      // ToDictionary throws if two configured discounts share a DiscountId, so duplicate ids make
      // construction fail.
      _loyaltyDiscountsByDiscountId = discounts.ToDictionary(i => i.DiscountId);
    }

    public static string GetFieldName(HeartlandField field, int? orderItemId = null)
    {
      // The enum value is appended by name, and an item id adds a colon suffix. For example, a
      // field X with orderItemId 7 gives "Heartland_X:7", while a null id gives just
      // "Heartland_X".
      string name = "Heartland_" + field;
      if (orderItemId != null)
      {
        name += ":" + orderItemId.Value;
      }
      return name;
    }

    public IHeartlandLoyaltyDiscount GetLoyaltyDiscountByDiscountId(int discountId)
    {
      // The indexer throws KeyNotFoundException for an id that is not configured, so callers must
      // pass a known id.
      return _loyaltyDiscountsByDiscountId[discountId];
    }

    public static string GetNameValuePairValue(Pos.State.Order order, HeartlandField field, int? id = null)
    {
      return order.GetAdditionalDataValue(GetFieldName(field, id));
    }

    public static T GetNameValuePairValue<T>(Pos.State.Order order, HeartlandField field, int? id, T defaultValue = default(T)) where T : IConvertible
    {
      return order.GetAdditionalDataValue(GetFieldName(field, id), defaultValue);
    }

    public List<HeartlandPointRedemptionTotal> GetPointRedemptionTotalsOnOrder(Pos.State.Order order)
    {
      // Each group keeps the created-time order from GetRelevantOrderDiscounts, and its key is the
      // external loyalty account the points are charged to.
      var relevantDiscountsGroupedByAccountNumber = GetRelevantOrderDiscounts(order).GroupBy(i => i.ExternalLoyaltyAccount);
      var totals = new List<HeartlandPointRedemptionTotal>();
      foreach (var discountGroup in relevantDiscountsGroupedByAccountNumber)
      {
        decimal owedPoints = 0;
        foreach (var orderDiscount in discountGroup)
        {
          IHeartlandLoyaltyDiscount relevantLoyaltyDiscount;
          // The discounts were already filtered to configured ids, so this lookup succeeds for
          // each one.
          if (_loyaltyDiscountsByDiscountId.TryGetValue(orderDiscount.DiscountId, out relevantLoyaltyDiscount))
          {
            owedPoints += relevantLoyaltyDiscount.PointValue;
          }
        }
        // Only positive sums produce a total. For example, discounts worth 50 and 25 on account A
        // give one entry of 75, while an account whose discounts are all worth 0 is left out.
        if (owedPoints > 0)
        {
          totals.Add(new HeartlandPointRedemptionTotal(discountGroup.Key, owedPoints));
        }
      }
      return totals;
    }

    public IEnumerable<OrderDiscount> GetRelevantOrderDiscounts(Pos.State.Order order)
    {
      // Keeps discounts that are not deleted, came from a loyalty award and have a configured id,
      // sorted oldest first.
      return order.Discounts.Where(i => !i.Deleted && i.Source == DiscountSource.LoyaltyAward && _loyaltyDiscountsByDiscountId.ContainsKey(i.DiscountId)).OrderBy(i => i.CreatedTime);
    }

    public static void SetNameValuePairValue(Pos.State.Order order, HeartlandField field, string value, int? id = null)
    {
      order.SetAdditionalDataValue(GetFieldName(field, id), value);
    }
  }
}
