/*
 * Recomputes the automatic promotions on a point-of-sale order. It strips every system-applied
 * promotion, then evaluates each active automatic promotion that is valid at the process time,
 * attaching new order promotions and per-item promotion links to the order's entries. Execute
 * groups entries for the whole order or per person and hands each group to a BOGO, combo, gift
 * card or order-reduction evaluator by promotion type. Each evaluator repeats a select-and-apply
 * pass until nothing more matches, the per-order maximum is reached, or a cap set in the
 * constructor is exceeded. A decimal state version fixed at construction picks between older and
 * newer rules at many steps, and selection state is shared through flags on PromotionItem objects
 * and per-person id sets kept on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Reductions;
using Pos.Resources;
using Pos.Settings;
using Pos.State.Ordering.Reductions;
using Pos.Utilities;

namespace Pos.State.Ordering.Calculation
{
  /// <summary>
  /// The constructor only captures inputs and sizes the loop guard; the order is changed only by
  /// Execute.
  /// </summary>
  public class AutoApplyPromotionsTask
  {
    /// <summary>
    /// Built with the state version and used to sort BOGO and gift card candidates only below
    /// version 30.6, where the plain price ordering is not used.
    /// </summary>
    private readonly PromotionItemComparer _promotionItemComparer;

    /// <summary>
    /// Keyed by person, with per-person sets of order item ids; Execute hands each person's sets
    /// to the combo evaluation as parameters.
    /// </summary>
    private readonly Dictionary<int, HashSet<int>> _alreadyComboedItems = new Dictionary<int, HashSet<int>>();

	  /// <summary>
	  /// Same per-person layout as the combo set, holding ids of items the combo evaluation has
	  /// used as qualifiers, so an item counted as a qualifier is not offered as a qualifier again
	  /// to that person's later combos. Neither set is cleared, so both keep growing for the life
	  /// of the instance.
	  /// </summary>
	  private readonly Dictionary<int, HashSet<int>> _alreadyQualifiedItems = new Dictionary<int, HashSet<int>>();

	  /// <summary>
	  /// Filled by Execute with the active item and gift card entries after earlier promotions are
	  /// stripped; CreatePersonalOrderEntryList reads it to build the person groupings.
	  /// </summary>
	  private readonly OrderEntries _orderEntries = new OrderEntries();

    /// <summary>
    /// Upper bound on select-and-apply passes in one promotion evaluation; going past it throws
    /// rather than looping forever.
    /// </summary>
    private readonly int _maximumIterationCount;

    private readonly Order _order;

    /// <summary>
    /// The moment that promotion dates, days and times are checked against, and the CreatedTime
    /// stamped on every order promotion created here.
    /// </summary>
    private readonly DateTime _processTime;

    private readonly ILocationSettings _settings;

    /// <summary>
    /// When set, item validity and item separation are delegated to it; when null,
    /// _orderSettingsHelper does that work instead, which is why the constructor only demands the
    /// helper in that case.
    /// </summary>
    private readonly IState _state;

    private readonly IOrderSettingsHelper _orderSettingsHelper;

    /// <summary>
    /// Compared against fixed thresholds throughout to select which rule set runs; it is never
    /// changed after construction.
    /// </summary>
    private readonly decimal _stateVersion;

    public AutoApplyPromotionsTask(Order order, ILocationSettings settings, IState state, decimal stateVersion,
      DateTime processTime, IOrderSettingsHelper orderSettingsHelper)
    {
      _order = order.ArgumentNotNull(nameof(order));
      _state = state;
      // A null state makes the helper the only path for IsPromotionValidForItem and SeparateItems,
      // so it must be present; with a state, a null helper is accepted.
      if (_state == null)
      {
        _orderSettingsHelper = orderSettingsHelper.ArgumentNotNull(nameof(orderSettingsHelper));
      }
      _settings = settings.ArgumentNotNull(nameof(settings));
      _stateVersion = stateVersion;
      _processTime = processTime;

      _promotionItemComparer = new PromotionItemComparer(_stateVersion);
      // && binds tighter than ||, so the newer count applies in [31.9910, 32.00) and from 32.04
      // on: active entries plus their active modifiers. Outside those ranges every entry in the
      // order counts, active or not. Example: 3 active entries carrying 2 active modifiers give (3
      // + 2) * 2 + 1 = 11 passes.
      if (_stateVersion >= 31.9910M && _stateVersion < 32.00M || _stateVersion >= 32.04M)
      {
        var itemsArray = order.GetActiveOrderEntries().ToArray();
        var modifierCount = itemsArray
          .Sum(i => i.GetActiveOrderItemModifierCount());

        _maximumIterationCount = (itemsArray.Length + modifierCount) * 2 + 1;
      }
      else
      {
        _maximumIterationCount = order.Entries.Count * 2 + 1;
      }
    }

    /// <summary>
    /// Removes the promotions an earlier run applied, then applies each active automatic promotion
    /// valid at the process time, to the whole order or person by person (see
    /// GetPeopleOrderEntries). From 49.0005 they go by priority: a lower number comes first, and 0
    /// (no priority set) after the numbered ones.
    /// </summary>
    public void Execute()
    {
      // Runs first so the candidates gathered below are judged against an order without the
      // earlier links, and so the removed setting ids are recorded before the 43.001x
      // qualification rules read them.
      RemoveSystemAppliedPromotions();

      // Only item and gift card entries are collected; other entry types reach an evaluator only
      // as modifiers hanging under items.
      foreach (OrderEntry entry in _order.GetActiveOrderEntries()
        .Where(e => e.Type == OrderEntryType.Item || e.Type == OrderEntryType.GiftCardItem))
      {
        _orderEntries.Add(entry);
      }

      IEnumerable<Promotion> promotions = _settings.Promotions.Values
        .Where(p => p.Active && PromotionHelper.IsAutomaticallyApplied(p)
                    && PromotionHelper.IsDateValid(p, _processTime, _stateVersion)
                    && PromotionHelper.IsDayValid(p, _processTime, _stateVersion)
                    && PromotionHelper.IsTimeValid(p, _processTime, _stateVersion));
      if (_stateVersion >= 49.0005M)
      {
        // OrderBy on the boolean puts false before true, so priorities 3, 0 and 1 come out as 1,
        // 3, 0; ThenBy sorts within each group and leaves 0 last.
        promotions = promotions.OrderBy(p => p.Priority == 0).ThenBy(p => p.Priority);
      }

      // Caches the two possible groupings, whole order or per person, keyed by the grouping flag.
      // Each is built at most once per Execute, and every later promotion shares the same entry
      // lists.
      var qualifiedPeople = new QualifiedPeopleInformation
      {
        personalOrderEntriesLookup = new Dictionary<bool, List<PersonalOrderEntries>>(),
        parentTask = this
      };

      // ToList fixes the filtered, ordered sequence once, so the filters and sort run a single
      // time.
      foreach (Promotion promotion in promotions.ToList())
      {
        // A promotion that is not a seat promotion yields null here and is evaluated once against
        // the whole order as person 0.
        foreach (PersonalOrderEntries person in GetPeopleOrderEntries(promotion as ISeatPromotion, ref qualifiedPeople))
        {
          // Qualification is checked against the person's full set of entries before the evaluator
          // runs; promotions with Qualify false skip this check.
          if (promotion.Qualify && !IsPersonQualifiedForPromotion(person, promotion))
          {
            continue;
          }

          // Types not listed fall through the switch, so such promotions are not applied.
          switch (promotion.Type)
          {
            case PromotionType.Bogo:
              EvaluateBogoPromotion((BogoPromotion) promotion, person.Items);
              break;
            case PromotionType.Combo:
              // The per-person sets are created on demand and reused, so items already taken by
              // one combo promotion for this person are kept out of later combo promotions in the
              // same run.
              EvaluateComboPromotion((ComboPromotion) promotion, person.Items,
                GetPersonSet(_alreadyComboedItems, person.Person), GetPersonSet(_alreadyQualifiedItems, person.Person));
              break;
            case PromotionType.GiftCard:
              EvaluateGiftCardPromotion((GiftCardPromotion) promotion, person.GiftCards);
              break;
            case PromotionType.OrderReduction:
              EvaluateOrderReductionPromotion((OrderReductionPromotion) promotion, person.Items);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Returns the set stored for the person, adding a new empty one on first request so that later
    /// calls see what callers add to it.
    /// </summary>
    private static HashSet<int> GetPersonSet(Dictionary<int, HashSet<int>> sets, int person)
    {
      if (!sets.TryGetValue(person, out HashSet<int> set))
      {
        set = new HashSet<int>();
        sets.Add(person, set);
      }
      return set;
    }

    /// <summary>
    /// Greedily walks the candidates in the given order, stops once the running total reaches the
    /// required amount, and marks each one it counts as UsedAsQualifier. Example with ItemAmount 10
    /// and prices 4, 5, 3: totals go 4, 9, 12, all three are marked and 12 is returned. With
    /// ItemQuantity 2 only the first two are marked. Other qualification types add nothing, and an
    /// empty input returns 0.
    /// </summary>
    private static decimal CalculateQualifiedAmount(IEnumerable<PromotionItem> qualifiedItems, Qualification qualification)
    {
      decimal amount;

      // setting initial amount to 0
      amount = 0m;

      foreach (PromotionItem item in qualifiedItems)
      {
        // how much do we need?
        if (amount >= qualification.Amount)
        {
          break;
        }

        // we need more...
        switch (qualification.Type)
        {
          case QualificationType.ItemQuantity:
          {
            amount += 1;
            item.UsedAsQualifier = true;
            break;
          }
          case QualificationType.ItemAmount:
          {
            amount += item.Price;
            // track that it's used already
            item.UsedAsQualifier = true;
            break;
          }
        }
      }

      return amount;
    }

    /// <summary>
    /// The message reports the cap, and the Data entries carry the location, order and promotion
    /// ids so the failing promotion can be identified from the exception alone.
    /// </summary>
    private InvalidOperationException CreateMaximumIterationCountExceededException(int promotionId)
    {
      return new InvalidOperationException(
        string.Format(UserMessages.MaximumIterationCountExceeded, _maximumIterationCount))
      {
        Data =
        {
          {"Location ID", _settings.LocationId},
          {"Order ID", _order.Id},
          {"Promotion ID", promotionId},
        }
      };
    }

    /// <summary>
    /// With grouping, there is one entry per distinct person found on items or gift cards, each
    /// holding only that person's entries; a person with only gift cards gets an empty item list.
    /// Without grouping, a single entry under person 0 holds everything.
    /// </summary>
    private List<PersonalOrderEntries> CreatePersonalOrderEntryList(bool groupByPerson)
    {
      List<PersonalOrderEntries> peopleOrderEntryList = new List<PersonalOrderEntries>();
      if (groupByPerson)
      {
        var people = _orderEntries.Items
          .Select(i => i.Person)
          .Union(_orderEntries.GiftCardItems.Select(i => i.Person))
          .Distinct();

        peopleOrderEntryList.AddRange(people.Select(person => new PersonalOrderEntries
                {
                  GiftCards = _orderEntries.GiftCardItems.Where(i => i.Person == person).ToList(),
                  Items = _orderEntries.Items.Where(i => i.Person == person).ToList(),
                  Person = person
                })
          );
      }
      else
      {
        peopleOrderEntryList.Add(new PersonalOrderEntries
        {
          GiftCards = _orderEntries.GiftCardItems.ToList(),
          Items = _orderEntries.Items.ToList(),
          Person = 0
        });
      }

      return peopleOrderEntryList;
    }

    private bool IsPromotionValidForItem(Promotion promotion, OrderEntry item, bool checkCount)
    {
      // The null-conditional makes _state win whenever it is set; only a null state reaches the
      // helper, which also receives the version and the location options.
      return _state?.IsPromotionValidForItem(promotion, item, _order, checkCount) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, item, _order, checkCount, _stateVersion, _settings.Options);
    }

    /// <summary>
    /// Builds one PromotionItem per valid, live order item, flagging whether its item id is in the
    /// promotion's included ids (eligible) and whether it can act as a qualifier. From 33.18 each
    /// non-deleted modifier at any nesting depth is tested and added on its own, whether or not its
    /// parent item passed.
    /// </summary>
    private List<PromotionItem> GetPotentialBogoItems(ItemRestrictedPromotion promotion, IEnumerable<OrderItem> items)
    {
      List<PromotionItem> promotionItems = new List<PromotionItem>();
      List<int> promotionItemGroups = promotion.GetIncludedItemIds(_settings.ItemGroups).ToList();
      foreach (OrderItem item in items.Where(i => !i.Deleted && !i.Cleared && !i.Voided))
      {
        // && binds before ||. In [26.0, 30.0) and from 30.6 on, items that already carry
        // promotions remain candidates; in other versions only items with no promotion links are
        // considered.
        if (_stateVersion >= 26.0M && (_stateVersion < 30.0M || _stateVersion >= 30.6M) || item.Promotions.Count <= 0)
        {
          if (IsPromotionValidForItem(promotion, item, true))
          {

            // The item price comes from the shared helper, which is also given the version, while
            // the modifiers below use their own Price directly.
            decimal price = ApplyPromotionHelper.GetPromotionItemPrice(item, _stateVersion);
            bool isEligible = promotionItemGroups.Contains(item.ItemId);
            bool isQualifier = PromotionHelper.IsItemQualifier(promotion, item.ItemId, _settings);

            promotionItems.Add(new PromotionItem(item.Id, item.ItemId, price, isEligible, isQualifier));

          }

          if (_stateVersion >= 33.18M)
          {
            foreach (OrderItemModifier modifier in item.Modifiers.Traverse(m => m.Modifiers).Where(m => !m.Deleted))
            {
              if (IsPromotionValidForItem(promotion, modifier, true))
              {
                bool isEligible = promotionItemGroups.Contains(modifier.ItemId);
                bool isQualifier = PromotionHelper.IsItemQualifier(promotion, modifier.ItemId, _settings);

                promotionItems.Add(new PromotionItem(modifier.Id, modifier.ItemId, modifier.Price, isEligible, isQualifier));
              }
            }
          }
        }
      }
      return promotionItems;
    }

    /// <summary>
    /// Repeats passes in which SeparateItems chooses required and eligible ids from the sorted
    /// candidates, and each successful pass adds order promotions and item links. The loop ends
    /// when SeparateItems reports no match, when the per-order maximum is reached, or by exception
    /// when the pass count exceeds the cap.
    /// </summary>
    private void EvaluateBogoPromotion(BogoPromotion promotion, List<OrderItem> items)
    {
      if (!promotion.AutomaticallyApply)
      {
        // caller should be filtering this out
        return;
      }

      // A BOGO needs at least one qualification; without one nothing is applied.
      if (promotion.Qualify == false || promotion.Qualifications.Count == 0)
      {
        return;
      }

      List<PromotionItem> promotionItems = GetPotentialBogoItems(promotion, items);
      int iterationCount = 0;
      bool canApplyPromotion = true;

      // order items by price
      if (30.6M <= _stateVersion)
      {
        // OrderBy is a stable sort, so equal prices keep the order built above, with each valid
        // item ahead of its modifiers.
        promotionItems = promotionItems.OrderBy(i => i.Price).ToList();
      }
      else
      {
        promotionItems.Sort(_promotionItemComparer);
      }

      do
      {
        iterationCount++;
        if (iterationCount > _maximumIterationCount)
        {
          throw CreateMaximumIterationCountExceededException(promotion.Id);
        }

        IdList requiredItemIds = new IdList();
        IdList eligibleItemIds = new IdList();

        // separate the required items from the eligible ones
        if (_state != null)
        {
          // Both branches return whether a match was found and fill the two id lists; only the
          // helper is given the version and item groups.
          canApplyPromotion = _state.SeparateItems(promotionItems, promotion, out requiredItemIds, out eligibleItemIds);
        }
        else
        {
          canApplyPromotion = _orderSettingsHelper.SeparateItems(promotionItems, promotion, out requiredItemIds, out eligibleItemIds,
            _stateVersion, _settings.ItemGroups);
        }

        if (canApplyPromotion)
        {
          // Below 31.9 each eligible item is paired one-to-one with a required item and gets its
          // own order promotion, and the surplus of the longer list is left out. The stack makes
          // the pairs form in reverse: required [a, b] with eligible [x, y] give x with b and y
          // with a.
          if (_stateVersion < 31.9M)
          {
            // pair each eligible item with a required item
            Stack<int> requiredIds = new Stack<int>();
            foreach (int item in requiredItemIds)
            {
              requiredIds.Push(item);
            }

            // mark the items with the promotion
            int maxCount = Math.Min(requiredItemIds.Count, eligibleItemIds.Count);

            for (int i = 0; i < maxCount; i++)
            {
              int id = eligibleItemIds[i];
              // Amount starts at 0; no discount value is computed anywhere in this class.
              OrderPromotion orderPromotion = new OrderPromotion
              {
                Amount = 0M,
                ApproverEmployeeId = 0,
                CreatedTime = _processTime,
                Deleted = false,
                EmployeeId = 0,
                Id = GetNextPromotionOrderId(_order),
                IsSystemApplied = true,
                Name = promotion.Name,
                OrderId = _order.Id,
                OrderItemIds = new IdList {id},
                PromotionId = promotion.Id,
                RequiredOrderItemIds = new IdList {requiredIds.Pop()}
              };
              _order.Promotions.Add(orderPromotion);

              if (_order.RemovedPromotionsIDs.Contains(orderPromotion.Id))
              {
                _order.RemovedPromotionsIDs.Remove(orderPromotion.Id);
              }

              foreach (OrderItem item in _order.Entries.Items)
              {
                if (eligibleItemIds.Contains(item.Id) || requiredItemIds.Contains(item.Id))
                {
                  item.Promotions.Add(new OrderItemPromotion(1, _order.Id, orderPromotion.Id,
                    promotion.Id, item.Id, 0M, true,
                    _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0));
                }
              }
            }
          }
          else
          {
            // From 31.9 one order promotion covers the whole pass: a single free item taken from
            // the eligible ids, with every required id attached to it.
            var eligibleItems = promotionItems.Where(i => eligibleItemIds.Contains(i.OrderItemId)).ToList();
            if (eligibleItems.Count > 0)
            {
              // get the "free" item (whichever is more favourable for the promotion)
              PromotionItem freeItem = promotion.FreeItemType == FreeItemType.GreatestPrice
                ? eligibleItems.OrderByDescending(i => i.Price).First()
                : eligibleItems.OrderBy(i => i.Price).First();

              // With GreatestPrice the most expensive eligible item is free, otherwise the
              // cheapest; eligible prices 5 and 8 give 8 and 5 respectively. The flag stays on the
              // shared PromotionItem for later passes of this loop.
              freeItem.WasDiscounted = true;

              // mark the items with the promotion
              OrderPromotion orderPromotion = new OrderPromotion
              {
                Amount = 0M,
                ApproverEmployeeId = 0,
                CreatedTime = _processTime,
                Deleted = false,
                EmployeeId = 0,
                Id = GetNextPromotionOrderId(_order),
                IsSystemApplied = true,
                Name = promotion.Name,
                OrderId = _order.Id,
                OrderItemIds = new IdList {freeItem.OrderItemId},
                PromotionId = promotion.Id,
                Priority = _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0,
                RequiredOrderItemIds = requiredItemIds
              };

              _order.Promotions.Add(orderPromotion);

              if (_order.RemovedPromotionsIDs.Contains(orderPromotion.Id))
              {
                _order.RemovedPromotionsIDs.Remove(orderPromotion.Id);
              }

              // Among the items, links go only on the free item and on each required item; other
              // eligible items of the pass get none.
              foreach (OrderItem item in _order.Entries.Items)
              {
                // free
                if (freeItem.OrderItemId == item.Id ||
                    requiredItemIds.Contains(item.Id))
                {
                  item.Promotions.Add(new OrderItemPromotion(1, _order.Id, orderPromotion.Id,
                    promotion.Id, item.Id, 0M, true,
                    _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0));
                }

                // Modifiers are matched by their own ids against the eligible and required lists,
                // so a modifier chosen as a candidate gets a link of its own.
                if (_stateVersion >= 33.18M)
                {
                  // Duplicate to modifiers
                  foreach (OrderItemModifier modifier in item.Modifiers.Traverse(m => m.Modifiers)
                      .Where(m => !m.Deleted))
                  {
                    if (eligibleItemIds.Contains(modifier.Id) ||
                        requiredItemIds.Contains(modifier.Id))
                    {
                      // free
                      modifier.Promotions.Add(new OrderItemPromotion(1, _order.Id, orderPromotion.Id,
                        promotion.Id, modifier.Id, 0M, true,
                        _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0));
                    }
                  }
                }
              }
            }
          }
        }

        // Checked after every pass, whether or not it succeeded. Example: with MaximumPerOrder 2,
        // once the order holds two order promotions for this promotion id, the loop stops even if
        // SeparateItems would find more.
        if (promotion.EnforceMaximumPerOrder && _order.Promotions.GetCountOfPromotion(promotion.Id) >= promotion.MaximumPerOrder)
        {
          break;
        }
      } while (canApplyPromotion);
    }

    /// <summary>
    /// Matches combo components against the person's valid items pass by pass, so one promotion can
    /// form several combos from separate sets of items. Each successful pass creates one order
    /// promotion whose OrderItemIds are the combo items and whose RequiredOrderItemIds are the
    /// qualifiers used.
    /// </summary>
    private void EvaluateComboPromotion(ComboPromotion promotion, List<OrderItem> items,
      HashSet<int> alreadyComboedItems, HashSet<int> alreadyQualifiedItems)
    {
      if (!promotion.AutomaticallyApply)
      {
        // caller should be filtering this out
        return;
      }

      PromotionItems eligibleItems = new PromotionItems();

      foreach (OrderItem item in items)
      {
        if (IsPromotionValidForItem(promotion, item, true))
        {
          decimal price = ApplyPromotionHelper.GetPromotionItemPrice(item, _stateVersion);

          // Below 21.0 every valid item is treated as a qualifier.
          bool isQualifier = _stateVersion >= 21.0m ? PromotionHelper.IsItemQualifier(promotion, item.ItemId, _settings) : true;

          PromotionItem newItem = new PromotionItem
          {
            OrderItemId = item.Id,
            ItemId = item.ItemId,
            Price = price,
            IsEligible = true,
            IsQualifier = isQualifier,
            UsedAsQualifier = false,
            WasDiscounted = false
          };

          eligibleItems.Add(newItem);
        }
      }

      // exit if there aren't enough items in the order to make the combo
      if (eligibleItems.Count < promotion.Components.Count)
      {
        // Each component consumes a distinct item, so fewer valid items than components cannot
        // form a combo. Example: a three-component combo with two valid items returns here.
        return;
      }

      int iterationCount = 0;
      bool canApplyPromotion = true;
      do
      {
        IdList comboItems, qualifiedOrderItemIds;

        iterationCount++;
        if (iterationCount > _maximumIterationCount)
        {
          throw CreateMaximumIterationCountExceededException(promotion.Id);
        }
        if (_stateVersion >= 21.0m)
        {
          // From 21.0 the per-person sets are updated after every pass, so qualifiers taken here
          // are kept out of later passes and later combo promotions. Combo items join their set
          // only from 23.0; within one promotion the WasDiscounted flags already keep them out of
          // later passes.
          canApplyPromotion = ProcessComboItems(promotion, eligibleItems, alreadyQualifiedItems, alreadyComboedItems, out comboItems, out qualifiedOrderItemIds);
          alreadyQualifiedItems.AddRange(qualifiedOrderItemIds);
          if (_stateVersion >= 23.0m)
          {
            alreadyComboedItems.AddRange(comboItems);
          }
        }
        else
        {
          // The older matcher ignores qualifiers and the per-person sets; only the WasDiscounted
          // flags keep its passes from reusing items.
          canApplyPromotion = ProcessComboItemsOld(promotion, eligibleItems, out comboItems);
          qualifiedOrderItemIds = new IdList();
        }

        if (canApplyPromotion)
        {
          OrderPromotion orderPromotion = new OrderPromotion
          {
            Amount = 0M,
            ApproverEmployeeId = 0,
            CreatedTime = _processTime,
            Deleted = false,
            EmployeeId = 0,
            Id = GetNextPromotionOrderId(_order),
            IsSystemApplied = true,
            Name = promotion.Name,
            OrderId = _order.Id,
            OrderItemIds = comboItems,
            PromotionId = promotion.Id,
            RequiredOrderItemIds = qualifiedOrderItemIds
          };

          _order.Promotions.Add(orderPromotion);
          if (_order.RemovedPromotionsIDs.Contains(orderPromotion.Id))
          {
            _order.RemovedPromotionsIDs.Remove(orderPromotion.Id);
          }

          // Only the combo items get item links; qualifier ids are recorded on the order promotion
          // alone.
          foreach (OrderItem item in _order.Entries.Items)
          {
            if (comboItems.Contains(item.Id))
            {
              item.Promotions.Add(new OrderItemPromotion(1, _order.Id, orderPromotion.Id,
                promotion.Id, item.Id, 0M, true,
                _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0));
            }
          }
        }

        if (promotion.EnforceMaximumPerOrder && _order.Promotions.GetCountOfPromotion(promotion.Id) >= promotion.MaximumPerOrder)
        {
          break;
        }

      } while (canApplyPromotion);
    }

    /// <summary>
    /// For each valid gift card, the card is added to the candidate list and the whole
    /// select-and-apply loop runs over everything collected so far. The list grows by one card per
    /// outer iteration, and earlier cards are offered again. Invalid cards are skipped and never
    /// become candidates.
    /// </summary>
    private void EvaluateGiftCardPromotion(GiftCardPromotion promotion, List<OrderGiftCard> giftCards)
    {
      if (!promotion.AutomaticallyApply)
      {
        // caller should be filtering this out
        return;
      }

      List<int> promotionItemGroups = promotion.GetIncludedItemIds(_settings.ItemGroups).ToList();
      List<PromotionItem> promotionItems = new List<PromotionItem>();
      foreach (OrderGiftCard item in giftCards)
      {
        if (IsPromotionValidForItem(promotion, item, true))
        {
          // Below 33.13 a promotion with no discounted item group treats every card as eligible;
          // otherwise the card's item id must be in the promotion's included ids.
          PromotionItem newItem = new PromotionItem
          {
            OrderItemId = item.Id,
            ItemId = item.ItemId,
            Price = item.Price,
            IsEligible = (promotion.DiscountedItemGroupId == 0 && _stateVersion < 33.13M) || promotionItemGroups.Contains(item.ItemId),
            IsQualifier = PromotionHelper.IsItemQualifier(promotion, item.ItemId, _settings),
            UsedAsQualifier = false,
            WasDiscounted = false
          };

          promotionItems.Add(newItem);

          int counter = 0;
          bool canApplyPromotion = true;

          // order items by price
          if (30.6M <= _stateVersion)
          {
            promotionItems = promotionItems.OrderBy(i => i.Price).ToList();
          }
          else
          {
            promotionItems.Sort(_promotionItemComparer);
          }

          do
          {
            counter++;
            if (counter > _maximumIterationCount)
            {
              throw CreateMaximumIterationCountExceededException(promotion.Id);
            }

            IdList eligibleItemIds = new IdList();
            IdList requiredItems;
            if (_state != null)
            {
              canApplyPromotion = _state.SeparateItems(promotionItems, promotion, out requiredItems, out eligibleItemIds);
            }
            else
            {
              canApplyPromotion = _orderSettingsHelper.SeparateItems(promotionItems, promotion, out requiredItems, out eligibleItemIds, _stateVersion, _settings.ItemGroups);
            }

            if (canApplyPromotion)
            {
              // From 31.95 the cards picked as eligible are flagged as discounted on the candidate
              // objects, which persist across passes and across the outer card loop.
              if (_stateVersion >= 31.95M)
              {
                promotionItems
                  .Where(i => eligibleItemIds.Contains(i.OrderItemId))
                  .ForEach(i => i.WasDiscounted = true);
              }

              // Priority is set on the order promotion from 49.0090, while the item links below
              // carry it from 49.0005.
              OrderPromotion orderPromotion = new OrderPromotion
              {
                Amount = 0M,
                ApproverEmployeeId = 0,
                CreatedTime = _processTime,
                Deleted = false,
                EmployeeId = 0,
                Id = GetNextPromotionOrderId(_order),
                IsSystemApplied = true,
                Name = promotion.Name,
                OrderId = _order.Id,
                OrderItemIds = eligibleItemIds,
                PromotionId = promotion.Id,
                RequiredOrderItemIds = requiredItems,
                Priority = _stateVersion >= 49.0090M ? promotion.Priority : (ushort)0
              };

              _order.Promotions.Add(orderPromotion);

              if (_order.RemovedPromotionsIDs.Contains(orderPromotion.Id))
              {
                _order.RemovedPromotionsIDs.Remove(orderPromotion.Id);
              }

              // Each gift card entry in the order whose id was picked as eligible or required
              // receives a link to the new order promotion.
              foreach (OrderGiftCard giftCardItem in _order.Entries.GiftCardItems)
              {
                if (eligibleItemIds.Contains(giftCardItem.Id) || requiredItems.Contains(giftCardItem.Id))
                {
                  giftCardItem.Promotions.Add(new OrderItemPromotion(1, _order.Id, orderPromotion.Id,
                    promotion.Id, giftCardItem.Id, 0M, true,
                    _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0));
                }

              }
            }

            if (promotion.EnforceMaximumPerOrder &&
                _order.Promotions.GetCountOfPromotion(promotion.Id) >= promotion.MaximumPerOrder)
            {
              break;
            }
          } while (canApplyPromotion);

        }
      }
    }

    /// <summary>
    /// Applies an order-wide reduction once the subtotal meets the promotion's minimum, using
    /// candidates gathered by ApplyPromotionHelper. Depending on version and reduction type, passes
    /// go through the helper's processor or through the legacy ProcessOrderReductionItems.
    /// </summary>
    private void EvaluateOrderReductionPromotion(OrderReductionPromotion promotion, List<OrderItem> items)
    {
      decimal orderSubTotal = _order.SubTotal;
      // protection against customer credit
      if (orderSubTotal < 0 && _stateVersion >= 30.0M)
      {
        // From 30.0 a negative subtotal is compared by its magnitude: with subtotal -25 and
        // minimum 20, 25 passes. Below 30.0, -25 fails the minimum and nothing is applied.
        orderSubTotal = Math.Abs(orderSubTotal);
      }

      if (!promotion.AutomaticallyApply || orderSubTotal < promotion.OrderMinimum)
      {
        // caller should be filtering this out
        return;
      }

      List<PromotionItem> promotionItems = ApplyPromotionHelper.GetOrderReductionPromotionItems(_stateVersion, _settings, _state, _order, items, promotion, _orderSettingsHelper);
      int counter = 0;
      bool canApplyPromotion = true;
      do
      {
        counter++;
        if (counter > _maximumIterationCount)
        {
          throw CreateMaximumIterationCountExceededException(promotion.Id);
        }

        // The helper path runs from 22.0 for percentage reductions, from 31.5 for new individual
        // prices and from 31.8 for every reduction type; everything else uses the legacy matcher.
        if ((_stateVersion >= 22.0M && promotion.ReductionType == OrderReductionType.Percentage) ||
            (_stateVersion >= 31.5M && promotion.ReductionType == OrderReductionType.NewIndividualPrice) ||
            _stateVersion >= 31.8M)
        {
          OrderReductionPromotionResult orderReductionPromotionResult =
            ApplyPromotionHelper.ProcessOrderReductionPromotionItems(_stateVersion, _settings, _order, promotion,
              promotionItems);
          canApplyPromotion = orderReductionPromotionResult.CanApplyPromotion;

          if (canApplyPromotion)
          {
            OrderPromotion existingPromotion;
            // In [31.95, 32.00) and from 32.01 each pass creates a new order promotion. In other
            // versions a pass merges into the order promotion already holding this setting id, and
            // SingleOrDefault throws InvalidOperationException if the order holds more than one.
            if (_stateVersion >= 32.01M
                || (_stateVersion >= 31.95M && _stateVersion < 32.00M))
            {
              existingPromotion = null;
            }
            else
            {
              // actually just get the exising OrderPromotion that contains the setting Id exactly
              existingPromotion = _order.Promotions.SingleOrDefault(i => i.PromotionId == promotion.Id);
            }

            if (existingPromotion != null)
            {
              // Below 24.0 the eligible ids are never recorded on the order promotion; only the
              // qualifiers are.
              if (_stateVersion >= 24.0M)
              {
                existingPromotion.OrderItemIds.AddRange(orderReductionPromotionResult.EligibleOrderItemIds);
              }
              existingPromotion.RequiredOrderItemIds.AddRange(orderReductionPromotionResult.QualifiedOrderItemIds);
            }
            else
            {
              // create a new OrderPromotion
              existingPromotion = new OrderPromotion()
              {
                Amount = 0.0m,
                ApproverEmployeeId = 0,
                CreatedTime = _processTime,
                Deleted = false,
                EmployeeId = 0,
                Id = GetNextPromotionOrderId(_order),
                IsSystemApplied = true,
                Name = promotion.Name,
                OrderId = _order.Id,
                OrderItemIds = _stateVersion >= 24.0M ? orderReductionPromotionResult.EligibleOrderItemIds.ToIdList() : new IdList(),
                PromotionId = promotion.Id,
                RequiredOrderItemIds = orderReductionPromotionResult.QualifiedOrderItemIds.ToIdList(),
                Priority = _stateVersion >= 49.0170M ? promotion.Priority : (ushort)0
              };
              _order.Promotions.Add(existingPromotion);
              // RemoveSystemAppliedPromotions records setting ids in RemovedPromotionsIDs;
              // re-applying this promotion takes its record back out.
              if (_order.RemovedPromotionsIDs.Contains(existingPromotion.PromotionId))
              {
                _order.RemovedPromotionsIDs.Remove(existingPromotion.PromotionId);
              }
            }

            foreach (OrderItem orderItem in _order.Entries.Items)
            {
              // Item links follow the same rule: eligible ids count only from 24.0, and qualified
              // ids always count.
              if ((_stateVersion >= 24.0m && orderReductionPromotionResult.EligibleOrderItemIds.Contains(orderItem.Id))
                  || orderReductionPromotionResult.QualifiedOrderItemIds.Contains(orderItem.Id))
              {
                orderItem.Promotions.Add(new OrderItemPromotion(1, _order.Id, existingPromotion.Id,
                  promotion.Id, orderItem.Id, 0M, true, _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0));
              }
              if (_stateVersion >= 33.18M)
              {
                // Duplicate to modifiers
                foreach (OrderItemModifier modifier in orderItem.Modifiers.Traverse(m => m.Modifiers)
                    .Where(m => !m.Deleted))
                {
                  // Unlike the BOGO path, each modifier is checked for validity again before its
                  // id is compared.
                  if (IsPromotionValidForItem(promotion, modifier, true))
                  {
                    if (orderReductionPromotionResult.EligibleOrderItemIds.Contains(modifier.Id) ||
                        orderReductionPromotionResult.QualifiedOrderItemIds.Contains(modifier.Id))
                    {
                      modifier.Promotions.Add(new OrderItemPromotion(1, _order.Id, existingPromotion.Id,
                        promotion.Id, modifier.Id, 0M, true,
                        _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0));
                    }
                  }
                }
              }
            }
          }
        }
        else
        {
          IdList qualifiedOrderItems, eligibleOrderItems;
          // Each legacy pass takes at most one qualifier and every remaining eligible candidate.
          // The flags it sets leave no unflagged eligible item, so the next pass returns false and
          // the loop ends.
          canApplyPromotion = ProcessOrderReductionItems(promotion, promotionItems, out qualifiedOrderItems,
            out eligibleOrderItems);

          if (canApplyPromotion)
          {
            OrderPromotion promo = new OrderPromotion
            {
              Amount = 0,
              ApproverEmployeeId = 0,
              CreatedTime = _processTime,
              Deleted = false,
              EmployeeId = 0,
              Id = GetNextPromotionOrderId(_order),
              IsSystemApplied = true,
              Name = promotion.Name,
              OrderId = _order.Id,
              OrderItemIds = eligibleOrderItems,
              PromotionId = promotion.Id,
              RequiredOrderItemIds = qualifiedOrderItems
            };
            _order.Promotions.Add(promo);

            foreach (OrderItem item in _order.Entries.Items)
            {
              if (eligibleOrderItems.Contains(item.Id) ||
                  qualifiedOrderItems.Contains(item.Id))
              {
                item.Promotions.Add(new OrderItemPromotion(1, _order.Id, promo.Id,
                  promotion.Id, item.Id, 0M, true, _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0));
              }
            }
          }
        }

        if (promotion.EnforceMaximumPerOrder && _order.Promotions.GetCountOfPromotion(promotion.Id) >= promotion.MaximumPerOrder)
        {
          break;
        }

      } while (canApplyPromotion);
    }

    /// <summary>
    /// Three id schemes depend on version. In [35.027, 36.001) and from 36.003, the order's
    /// NextUniqueId counter is returned and then advanced. From 21.0 the id is one above the
    /// largest existing id, or 1 for an empty list; ids 3 and 7 give 8. Earlier versions use the
    /// current count, so two promotions give 2. Callers add each new promotion before asking again,
    /// which keeps the last two schemes moving forward.
    /// </summary>
    private int GetNextPromotionOrderId(Order order)
    {
      if (_stateVersion >= 35.027M && _stateVersion < 36.001M || 
          _stateVersion >= 36.003M)
      {
        return order.NextUniqueId++;
      }

      if (_stateVersion >= 21.0m)
      {
        return (order.Promotions.Any() ? order.Promotions.Max(p => p.Id) : 0) + 1;
      }

      return order.Promotions.Count;
    }

    /// <summary>
    /// Every qualification must hold: the first failure returns false, and an empty list returns
    /// true. It sums over the person's live items, from 33.18 their non-deleted modifiers at any
    /// depth, and non-deleted gift cards, matching item ids against the qualification's included
    /// ids.
    /// </summary>
    private bool IsPersonQualifiedForPromotion_Before50H(PersonalOrderEntries person, Promotion promotion)
    {
      foreach (Qualification qualification in promotion.Qualifications)
      {
        List<int> qualifiedItemIds = qualification.GetIncludedItemIds(_settings.ItemGroups).ToList();
        switch (qualification.Type)
        {
          case QualificationType.ItemAmount:

            decimal amount = 0;
            foreach (OrderItem item in person.Items)
            {
              if (!item.Cleared && !item.Deleted && !item.Voided)
              {
                if (qualifiedItemIds.Contains(item.ItemId))
                {
                  amount += item.Price;
                }

                if (_stateVersion >= 33.18M)
                {
                  // Duplicate to modifiers
                  foreach (OrderItemModifier modifier in item.Modifiers.Traverse(m => m.Modifiers)
                      .Where(m => !m.Deleted))
                  {
                    if (qualifiedItemIds.Contains(modifier.ItemId))
                    {
                      amount += modifier.Price;
                    }
                  }

                }
              }
            }

            // gift cards
            foreach (OrderGiftCard item in person.GiftCards)
            {
              if (!item.Deleted && qualifiedItemIds.Contains(item.ItemId))
              {
                amount += item.Price;
              }
            }

            if (amount >= qualification.Amount)
            {
              continue;
            }

            return false;

          case QualificationType.ItemQuantity:
            int quantity = 0;

            // regular items
            foreach (OrderItem item in person.Items)
            {
              if (!item.Cleared && !item.Deleted && !item.Voided)
              {
                if (qualifiedItemIds.Contains(item.ItemId))
                {
                  quantity++;
                }

                if (_stateVersion >= 33.18M)
                {
                  // Duplicate to modifiers
                  foreach (OrderItemModifier modifier in item.Modifiers.Traverse(m => m.Modifiers)
                      .Where(m => !m.Deleted))
                  {
                    if (qualifiedItemIds.Contains(modifier.ItemId))
                    {
                      quantity++;
                    }
                  }
                }
              }
            }

            // gift cards
            foreach (OrderGiftCard item in person.GiftCards)
            {
              if (!item.Deleted && qualifiedItemIds.Contains(item.ItemId))
              {
                quantity++;
              }
            }

            // In [43.0010, 43.0020) a promotion whose setting id is in RemovedPromotionsIDs fails
            // even with enough quantity, and any failure here also deletes that record. Execute
            // records every previously applied promotion first, so such a promotion fails once and
            // a later check in the same run no longer sees the record.
            if (_stateVersion >= 43.0010M && _stateVersion < 43.0020M)
            {
              if (quantity >= qualification.Amount && !_order.RemovedPromotionsIDs.Contains(promotion.Id))
              {
                continue;
              }
              else
              {
                _order.RemovedPromotionsIDs.Remove(promotion.Id);
                return false;
              }
            }
            else
            {
              if (quantity >= qualification.Amount)
              {
                continue;
              }

              return false;
            }

          default:

            throw new NotSupportedException($"QualificationType {qualification.Type} is not supported");
        }
      }
      return true;
    }

    /// <summary>
    /// Grouping key for the qualification lookups: the ItemId for items and modifiers, and -1 for
    /// other entry types or when the entry is not of the expected class.
    /// </summary>
    private int DetermineItemId(OrderEntry orderEntry)
    {
      switch (orderEntry.Type)
      {
        case OrderEntryType.Item:
          return (orderEntry as OrderItem)?.ItemId ?? -1;

        case OrderEntryType.ModifierItem:
          return (orderEntry as OrderItemModifier)?.ItemId ?? -1;

        default:
          return -1;
      }
    }

    /// <summary>
    /// Versions up to 44.0180, and those strictly between 45.0000 and 45.0120, use the older
    /// per-item scan. Otherwise live items and their non-deleted modifiers are grouped by item id
    /// once, then each qualification is checked against the groups. A null person or null item list
    /// returns true without checking anything.
    /// </summary>
    public bool IsPersonQualifiedForPromotion(PersonalOrderEntries person, Promotion promotion)
    {
      if (
        (
          _stateVersion <= 44.0180M ||
          (_stateVersion > 45.0000M && _stateVersion < 45.0120M)
        )
      )
      {
        return IsPersonQualifiedForPromotion_Before50H(person, promotion);
      }

      if (person != null && person.Items != null)
      {
        var items = person.Items.Where(item => !item.Cleared && !item.Deleted && !item.Voided).ToList();

        // Only the items' direct modifiers are added here, not nested ones, and this happens
        // regardless of the 33.18 threshold the older path uses.
        var orderEntriesByItemId = items
          .Cast<OrderEntry>()
          .Concat(items.SelectMany(i => i.Modifiers).Where(m => !m.Deleted))
          .GroupBy(DetermineItemId)
          .ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

        foreach (var qualification in promotion.Qualifications)
        {
          var qualifiedItemIds = qualification.GetIncludedItemIds(_settings.ItemGroups).ToList();

          switch (qualification.Type)
          {
            case QualificationType.ItemAmount:
              if (!ValidateItemAmountPromotion(qualification, person.GiftCards, qualifiedItemIds, orderEntriesByItemId))
              {
                return false;
              }
              break;

            case QualificationType.ItemQuantity:
              if (!ValidateItemQuantityPromotion(qualification, person.GiftCards, qualifiedItemIds, orderEntriesByItemId, promotion))
              {
                return false;
              }
              break;

            default:
              throw new NotSupportedException($"QualificationType {qualification.Type} is not supported");
          }
        }
      }
      
      return true;
    }

    /// <summary>
    /// Walks the qualification's item ids in order, summing the prices of matching entries, and
    /// returns true the moment the total reaches the amount; non-deleted matching gift cards are
    /// added only if the entries fall short. Example with amount 20: entries priced 12 and 9 return
    /// true at 21, and entries totalling 15 plus a 10 gift card give 25 and also pass.
    /// </summary>
    private bool ValidateItemAmountPromotion(Qualification qualification, IList<OrderGiftCard> giftcards, IList<int> qualifiedItemIds, IDictionary<int, List<OrderEntry>> itemsByItemId)
    {
      decimal totalPrice = 0m;

      foreach (var itemId in qualifiedItemIds)
      {
        List<OrderEntry> orderEntries;
        if (itemsByItemId.TryGetValue(itemId, out orderEntries))
        {
          foreach (var orderEntry in orderEntries)
          {
            totalPrice += orderEntry.Price;
            if (totalPrice >= qualification.Amount)
            {
              return true;
            }
          }
        }
      }

      // gift cards
      foreach (OrderGiftCard item in giftcards)
      {
        if (!item.Deleted && qualifiedItemIds.Contains(item.ItemId))
        {
          totalPrice += item.Price;
        }
      }

      if (totalPrice < qualification.Amount)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Uses the same early-exit scan but counts entries instead of summing prices. Example with
    /// amount 3: two matching entries and one matching gift card reach 3 and pass. In [43.0010,
    /// 43.0020) a removed promotion fails at once and its removal record is dropped; a shortfall
    /// drops it as well.
    /// </summary>
    private bool ValidateItemQuantityPromotion(Qualification qualification, IList<OrderGiftCard> giftcards, IList<int> qualifiedItemIds, IDictionary<int, List<OrderEntry>> itemsByItemId, Promotion promotion)
    {
      var quantity = 0;

      if (_stateVersion >= 43.0010M && _stateVersion < 43.0020M && _order.RemovedPromotionsIDs.Contains(promotion.Id))
      {
        _order.RemovedPromotionsIDs.Remove(promotion.Id);
        return false;
      }

      foreach (var itemId in qualifiedItemIds)
      {
        List<OrderEntry> orderEntries;
        if (itemsByItemId.TryGetValue(itemId, out orderEntries))
        {
          foreach (var orderEntry in orderEntries)
          {
            quantity++;
            if (quantity >= qualification.Amount)
            {
              return true;
            }
          }
        }
      }

      // gift cards
      foreach (OrderGiftCard item in giftcards)
      {
        if (!item.Deleted && qualifiedItemIds.Contains(item.ItemId))
        {
          quantity++;
        }
      }

      if (quantity < qualification.Amount)
      {
        if (_stateVersion >= 43.0010M && _stateVersion < 43.0020M)
        {
          _order.RemovedPromotionsIDs.Remove(promotion.Id);
          return false;
        }
        else
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// For each component, its combo items are tried in order, and the first free candidate with
    /// the same item id is claimed by setting WasDiscounted; a component with no match ends the
    /// search. Candidates already used as qualifiers or present in the person's combo set are
    /// skipped. The qualifier candidates are fixed before matching: items flagged as qualifiers,
    /// not yet used, and not in the person's qualified set.
    /// </summary>
    private bool ProcessComboItems(ComboPromotion promotion, PromotionItems items, HashSet<int> alreadyQualifiedItems, HashSet<int> alreadyComboedItems, out IdList comboItems, out IdList qualifiedOrderItemIds)
    {
      bool found = true;

      PromotionItems foundItems = new PromotionItems();
      comboItems = new IdList();
      qualifiedOrderItemIds = new IdList();

      bool doQualifications = promotion.Qualify && promotion.Qualifications.Count > 0;

      List<PromotionItem> itemsAvailableForQualification = doQualifications
        ? items.Where(i => i.IsQualifier && !i.UsedAsQualifier && !alreadyQualifiedItems.Contains(i.OrderItemId)).ToList()
        : new PromotionItems();

      foreach (ComboComponent component in promotion.Components)
      {
        bool componentFound = false;

        foreach (ComboItem comboItem in component.Items)
        {
          foreach (PromotionItem item in items.Where(i => !i.WasDiscounted && !i.UsedAsQualifier && !alreadyComboedItems.Contains(i.OrderItemId)))
          {
            if (item.ItemId == comboItem.ItemId)
            {
              item.WasDiscounted = true;

              foundItems.Add(item);
              componentFound = true;
              break;
            }
          }

          // already found this component
          if (componentFound == true)
          {
            break;
          }
        }

        // didn't find one of the components, so no combo
        if (componentFound == false)
        {
          found = false;
          break;
        }
      }

      // A promotion with no components passes the component loop with nothing found; the count
      // check turns that into false instead of an empty combo.
      if (found && foundItems.Count > 0)
      {
        if (doQualifications)
        {
          // prepare the description of the qualifications
          Requirements requirements = new Requirements();
          foreach (Qualification qualification in promotion.Qualifications)
          {
            IdList qualifiedItemIds = qualification.GetIncludedItemIds(_settings.ItemGroups).ToIdList();

            // QualifiedAmount comes from CalculateQualifiedAmount, which also marks the counted
            // candidates as used; the collection step below reads those marks.
            Requirement requirement = new Requirement
            {
              ItemIds = qualifiedItemIds,
              Type = qualification.Type,
              RequiredAmount = qualification.Amount,
              QualifiedAmount = CalculateQualifiedAmount(
                itemsAvailableForQualification.Where(i => qualifiedItemIds.Contains(i.ItemId)),
                qualification)
            };
            requirements.Add(requirement);
          }

          // On failure every mark from this pass is undone. The qualifier list held only unmarked
          // items at the start, so clearing UsedAsQualifier there cannot touch marks from earlier
          // passes. The claimed combo items are released too, and false ends the caller's loop.
          if (OrderSettingsHelper.AreAllRequirementsSatisfied(requirements) == false)
          {
            foreach (var item in itemsAvailableForQualification.Where(i => i.UsedAsQualifier))
            {
              item.UsedAsQualifier = false;
            }

            foreach (var item in foundItems.Where(i => i.WasDiscounted))
            {
              item.WasDiscounted = false;
            }

            return false;
          }

          // this order is valid, get the qualifiers
          foreach (PromotionItem item in itemsAvailableForQualification.Where(i => i.UsedAsQualifier && !alreadyQualifiedItems.Contains(i.OrderItemId)))
          {
            qualifiedOrderItemIds.Add(item.OrderItemId);
          }
        }

        // add the discounted items
        foreach (PromotionItem item in foundItems)
        {
          comboItems.Add(item.OrderItemId);
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// Matcher used below 21.0: for each component it claims the first undiscounted candidate with
    /// a matching item id and records its id immediately. It returns false when any component is
    /// unmatched or the promotion has no components.
    /// </summary>
    private static bool ProcessComboItemsOld(ComboPromotion promotion, PromotionItems items, out IdList comboItems)
    {
      comboItems = new IdList();

      bool found = true;

      foreach (ComboComponent component in promotion.Components)
      {
        bool foundComponent = false;

        foreach (ComboItem comboItem in component.Items)
        {
          foreach (PromotionItem item in items)
          {
            // already discounted
            if (item.WasDiscounted)
            {
              continue;
            }

            if (item.ItemId == comboItem.ItemId)
            {
              comboItems.Add(item.OrderItemId);
              item.WasDiscounted = true;
              foundComponent = true;
              break;
            }
          }

          if (foundComponent)
          {
            break;
          }
        }

        // didn't find one of the components, so no combo
        if (foundComponent == false)
        {
          found = false;
          break;
        }
      }

      return found && comboItems.Count > 0;
    }

    /// <summary>
    /// Makes one pass over untouched candidates. When Qualify is set, the first qualifier becomes
    /// the only qualifier and every other eligible candidate is discounted; the else-if keeps the
    /// chosen qualifier out of the eligible list. Example with Qualify on and items A (qualifier
    /// and eligible), B and C (eligible): A qualifies, and B and C are discounted. With no eligible
    /// candidate, or with Qualify on and no qualifier, nothing is marked and false is returned.
    /// </summary>
    private static bool ProcessOrderReductionItems(OrderReductionPromotion promotion, List<PromotionItem> items,
      out IdList qualifiedOrderItems, out IdList eligibleOrderItems)
    {
      PromotionItems qualifiers = new PromotionItems();
      PromotionItems eligibles = new PromotionItems();

      qualifiedOrderItems = new IdList();
      eligibleOrderItems = new IdList();

      foreach (PromotionItem item in items)
      {
        // we're only talking about those that aren't already qualified or discounted
        if (item.UsedAsQualifier || item.WasDiscounted)
        {
          continue;
        }

        // we need a qualifier
        if (item.IsQualifier && promotion.Qualify && qualifiers.Count < 1)
        {
          qualifiers.Add(item);
        }
        else if (item.IsEligible)
        {
          eligibles.Add(item);
        }
      }

      // can apply promotion if not qualifying item or qualifier found
      if ((promotion.Qualify == false || qualifiers.Count == 1) && eligibles.Count >= 1)
      {
        foreach (PromotionItem item in qualifiers)
        {
          item.UsedAsQualifier = true;
          qualifiedOrderItems.Add(item.OrderItemId);
        }

        foreach (PromotionItem item in eligibles)
        {
          item.WasDiscounted = true;
          eligibleOrderItems.Add(item.OrderItemId);
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// ToList snapshots the matching links first, because removing from Promotions while
    /// enumerating it would break the enumeration; each link's Amount is zeroed before it is
    /// removed.
    /// </summary>
    private void RemovePromotion(IPromotionRelatedItem promtionRelatedItem, int orderPromotionId)
    {
      promtionRelatedItem.Promotions.Where(x => x.OrderPromotionId == orderPromotionId).ToList().ForEach(x =>
        {
          x.Amount = 0;
          promtionRelatedItem.Promotions.Remove(x);
        }
      );
    }

    /// <summary>
    /// Ids are collected before anything is removed, so _order.Promotions is not changed during its
    /// own enumeration. The recorded setting ids are what the 43.001x qualification rules and the
    /// order-reduction path later read and take back out.
    /// </summary>
    private void RemoveSystemAppliedPromotions()
    {
      // remove all the promotions that have already been applied, so everything can be recalculated
      IdList removeOrderPromotionList = new IdList();
      foreach (OrderPromotion orderPromotion in _order.Promotions)
      {
        if (orderPromotion.IsSystemApplied)
        {
          removeOrderPromotionList.Add(orderPromotion.Id);
          _order.RemovedPromotionsIDs.Add(orderPromotion.PromotionId);
        }
      }

      foreach (int orderPromotionId in removeOrderPromotionList)
      {
        foreach (OrderEntry item in _order.Entries)
        {
          switch (item.Type)
          {

            case OrderEntryType.Item:
              OrderItem itm = (OrderItem) item;
              // From 21.0 only links to this order promotion are removed: from the item and, from
              // 33.18, from nested non-deleted modifiers that still have active links. Before 21.0
              // the matching links are zeroed and then every link on the item is cleared.
              if (_stateVersion >= 21.0m)
              {
                RemovePromotion(itm, orderPromotionId);
                if (_stateVersion >= 33.18M)
                {
                  // Duplicate to modifiers
                  foreach (OrderItemModifier modifier in itm.Modifiers.Traverse(m => m.Modifiers)
                      .Where(m => !m.Deleted && m.Promotions.GetActivePromotions().Any()))
                  {
                    RemovePromotion(modifier, orderPromotionId);
                  }
                }
                }
              else
              {
                foreach (OrderItemPromotion promotion in itm.Promotions)
                {
                  if (promotion.OrderPromotionId == orderPromotionId)
                  {
                    promotion.Amount = 0;
                  }
                }
                itm.Promotions.Clear();
              }
              break;

            case OrderEntryType.GiftCardItem:
              OrderGiftCard gc = (OrderGiftCard) item;

              if (_stateVersion >= 21.0m)
              {
                // loop through promotions so we can delete promotions for this item
                for (int i = 0; i < gc.Promotions.Count;)
                {
                  // The index advances only when nothing is removed, because RemoveAt shifts the
                  // next link into slot i. Adding the link's amount back restores the card's
                  // price: 40 with a 10 link becomes 50.
                  OrderItemPromotion promotion = gc.Promotions[i];
                  if (promotion.OrderPromotionId == orderPromotionId)
                  {
                    // discounted price needs to be recalculated
                    gc.DiscountedPrice += promotion.Amount;
                    promotion.Amount = 0;
                    gc.Promotions.RemoveAt(i);
                  }
                  else
                  {
                    i++;
                  }
                }
              }
              else
              {
                foreach (OrderItemPromotion promotion in gc.Promotions)
                {
                  if (promotion.OrderPromotionId == orderPromotionId)
                  {
                    // discounted price needs to be recalculated
                    gc.DiscountedPrice += promotion.Amount;
                    promotion.Amount = 0;
                  }
                }
                gc.Promotions.Clear();
              }
              break;
          }
        }

        // The order promotion itself is dropped only after every entry has lost its links to it.
        _order.Promotions.Remove(orderPromotionId);
      }
    }

    /// <summary>
    /// From 31.91 seat promotions are grouped per person when they cannot span several seats; below
    /// 31.91 the flag is used as is, so grouping happens when they can. Each grouping is built on
    /// first use and then served from the cache.
    /// </summary>
    private List<PersonalOrderEntries> GetPeopleOrderEntries(ISeatPromotion seatPromotion, ref QualifiedPeopleInformation qualifiedPeople)
    {
      //seatPromotion could be null
      var groupByPerson = false;
      if (seatPromotion != null)
      {
        groupByPerson = _stateVersion >= 31.91M ? !seatPromotion.CanSpanMultipleSeats : seatPromotion.CanSpanMultipleSeats;
      }

      if (!qualifiedPeople.personalOrderEntriesLookup.TryGetValue(groupByPerson, out List<PersonalOrderEntries> peopleEntries))
      {
        peopleEntries = CreatePersonalOrderEntryList(groupByPerson);
        qualifiedPeople.personalOrderEntriesLookup.Add(groupByPerson, peopleEntries);
      }

      return peopleEntries;
    }

    /// <summary>
    /// One person's share of the order's item and gift card entries; Person is 0 when the whole
    /// order is grouped together.
    /// </summary>
    public class PersonalOrderEntries
    {
      public List<OrderGiftCard> GiftCards { get; set; }
      public List<OrderItem> Items { get; set; }
      public int Person { get; set; }
    }

    /// <summary>
    /// Passed by ref from Execute; its dictionary is a reference shared by every copy, so all
    /// callers see the cached groupings.
    /// </summary>
    private struct QualifiedPeopleInformation
    {
      public Dictionary<bool, List<PersonalOrderEntries>> personalOrderEntriesLookup;
      public AutoApplyPromotionsTask parentTask;
    }
  }
}
