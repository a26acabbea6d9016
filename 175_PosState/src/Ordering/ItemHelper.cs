/*
 * Computes prices, availability and display text for order items and their modifiers, reading
 * everything from one ILocationSettings instance shared with an ItemPriceCalculator built from it.
 * Price lookups fall through a fixed order: a modifier group's set price, tiered group pricing, a
 * price level in some state versions, the calculator, and the item's base price, with decimal
 * currentStateVersion thresholds switching individual rules on or off. Modifier handling is
 * recursive, so nested modifier totals, minimum required group prices and modifier repricing each
 * call themselves for deeper levels. Availability checks combine active and deleted flags, day and
 * date rules at the order's pickup local time, and remaining stock quantities where they are
 * supplied.
 */
using Pos.Settings;
using Pos.State.Exceptions;
using Pos.State.Ordering.Calculation;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pos.State.Ordering
{
    public class ItemHelper : IItemHelper
    {
        private readonly ItemPriceCalculator _itemPriceCalculator;
        private readonly ILocationSettings _settings;

        /// <summary>
        /// Settings pass through Guard before use, and the calculator receives the same instance,
        /// so every price path in this class reads one shared set of settings.
        /// </summary>
        public ItemHelper(ILocationSettings settings)
        {
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _itemPriceCalculator = new ItemPriceCalculator(_settings);
        }

        /// <summary>
        /// Returns true when at least one configured included modifier marked AutomaticallyAdd has
        /// no matching ItemId among the order item's modifiers. Deleted modifiers are not filtered
        /// out here, so a deleted one still counts as present. With no auto-add modifiers
        /// configured, All over an empty list is true and the method returns false.
        /// </summary>
        public bool AnyAutoAddedModifiersRemoved(OrderItem orderItem)
        {
            // Get the auto add modifiers for this item
            var autoAddModifierIds = _settings.Items.GetById(orderItem.ItemId)
                                                   .IncludedModifiers
                                                   .Where(m => m.AutomaticallyAdd)
                                                   .Select(m => m.ItemId)
                                                   .ToList();

            var orderItemModifierIds = orderItem.Modifiers.Select(m => m.ItemId).ToList();

            if (!autoAddModifierIds.All(id => orderItemModifierIds.Contains(id)))
                return true;

            return false;
        }

        /// <summary>
        /// Gathers the non-deleted modifiers and runs the substitution walk only when the item has
        /// a FreeModifierSubstitutionLimit value, has included modifiers and has at least one live
        /// modifier; otherwise it returns without invoking the callback.
        /// </summary>
        public void CalculateIncludedModifierSubstitutions(OrderItemBase orderItem
                                                         , Action<OrderItemModifier, int> freeSubstitutionLimitReachedCallback
                                                         , decimal currentStateVersion)
        {
            var freeSubstitutionLimit = _settings.Items.GetById(orderItem.ItemId)?.FreeModifierSubstitutionLimit;
            var item = _settings.Items.GetById(orderItem.ItemId);
            var orderItemModifiers = orderItem.Modifiers.Where(x => !x.Deleted).ToList();

            if (!freeSubstitutionLimit.HasValue || !item.IncludedModifiers.Any() || !orderItemModifiers.Any())
                return;

            CalculateIncludedModifierSubstitutions(orderItem, orderItemModifiers, freeSubstitutionLimitReachedCallback, currentStateVersion);
        }

        /// <summary>
        /// Walks the modifiers in list order, comparing each one with the one before it: a pair
        /// counts as a free substitution when the previous modifier's code is Normal with
        /// ChargeType Always and the current code is Sub for an item in the filtered included list.
        /// Every counted pair invokes the callback with the previous modifier and the running
        /// count.
        /// </summary>
        public void CalculateIncludedModifierSubstitutions(OrderItemBase orderItem
                                                         , IList<OrderItemModifier> modifiers
                                                         , Action<OrderItemModifier, int> freeSubstitutionLimitReachedCallback
                                                         , decimal currentStateVersion)
        {
            // Never reset during the walk, so successive qualifying pairs report 1, 2, 3 and so on
            // in list order.
            var freeSubsitutionCounter = 0;

            OrderItemModifier previousModifier = null;
            ModifierCode previousModifierCode = null;

            var item = _settings.Items.GetById(orderItem.ItemId);

            // Both trackers are always set together, so the null check below is true only on the
            // first iteration.
            Action<OrderItemModifier, ModifierCode> setPreviousModifier = (m, c) =>
            {
                previousModifier = m;
                previousModifierCode = c;
            };

            foreach (var orderItemModifier in modifiers)
            {
                // The Default id resolves to the built-in ModifierCode.Default instead of a
                // settings lookup.
                var modifierCode = orderItemModifier.ModifierCodeId == ModifierCode.Default.Id
                                 ? ModifierCode.Default
                                 : _settings.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);
                if (previousModifier == null
                    && previousModifierCode == null)
                {
                    // Nothing to do for the first modifier
                    setPreviousModifier(orderItemModifier, modifierCode);
                    continue;
                }

                if (previousModifierCode.Type != ModCodeType.Normal)
                {
                    // Nothing to do for mod codes other than Add
                    setPreviousModifier(orderItemModifier, modifierCode);
                    continue;
                }

                if (previousModifierCode.ChargeType != ModCodeChargeType.Always) // Not "Priced"
                {
                    // Nothing to do if the mod code for this modifier is priced
                    setPreviousModifier(orderItemModifier, modifierCode);
                    continue;
                }

                // The previous modifier is what a qualifying substitution makes free, so it, not
                // the substituting modifier, is what the callback receives.
                var availableFreeSubstitution = previousModifier;

                if (modifierCode.Type != ModCodeType.Sub)
                {
                    setPreviousModifier(orderItemModifier, modifierCode);
                    continue;
                }

                var forModifier = orderItemModifier;
                // The candidate set narrows by version: from 33.24 only included modifiers that
                // are not auto-added and have IsIncluded set; from 33.23 up to 33.24 those that
                // are not auto-added; below 33.23 every included modifier.
                var includedFreeSubstitutions = currentStateVersion >= 33.24m
                            ? item.IncludedModifiers.Where(x => !x.AutomaticallyAdd && x.IsIncluded)
                            : currentStateVersion >= 33.23m && currentStateVersion < 33.24m
                            ? item.IncludedModifiers.Where(x => !x.AutomaticallyAdd)
                            : item.IncludedModifiers;

                // A Sub modifier for an item outside that set does not count and simply becomes
                // the new previous entry.
                if (includedFreeSubstitutions.All(x => x.ItemId != forModifier.ItemId))
                {
                    setPreviousModifier(orderItemModifier, modifierCode);
                    continue;
                }

                freeSubsitutionCounter++;

                // Example: [A (Normal, Always), B (Sub, included)] calls back with (A, 1); a later
                // pair C then D of the same kinds calls back with (C, 2).
                freeSubstitutionLimitReachedCallback(availableFreeSubstitution, freeSubsitutionCounter);

                setPreviousModifier(orderItemModifier, modifierCode);
            }
        }

        /// <summary>
        /// Zero yields an empty string; any other value, negative ones included, uses the standard
        /// currency format of the current culture.
        /// </summary>
        public static string FormatPrice(decimal price)
        {
            return price == 0 ? string.Empty : price.ToString("C");
        }

        /// <summary>
        /// Converts scale readings between pounds and ounces when the scale's unit differs from the
        /// item's unit. Example: an item priced per ounce weighed on a per-pound scale reading 1.5
        /// returns 24; a per-pound item on a per-ounce scale reading 8 returns 0.5. With no
        /// matching scale, or matching units, the reading is returned unchanged.
        /// </summary>
        public static decimal GetAdjustedWeight(ILocationSettings locationSettings
                                              , PricePer itemPricePer
                                              , int terminalId
                                              , decimal unitsFromScale)
        {
            // SingleOrDefault throws InvalidOperationException if more than one non-deleted scale
            // is assigned to the terminal.
            var scaleForTerminal = locationSettings.Scales.Values.SingleOrDefault(i => !i.IsDeleted && i.TerminalId == terminalId);

            if (itemPricePer == PricePer.Ounce && scaleForTerminal != null && scaleForTerminal.PricePer == ScalePricePer.Pound)
            {
                return unitsFromScale * 16m;
            }

            if (itemPricePer == PricePer.Pound && scaleForTerminal != null && scaleForTerminal.PricePer == ScalePricePer.Ounce)
            {
                return unitsFromScale / 16m;
            }

            return unitsFromScale;
        }

        /// <summary>
        /// Retrieves the quantity of items not cleared or deleted.
        /// </summary>
        public static short GetCount(IEnumerable<OrderItem> items)
        {
            // Voided items are skipped as well; the int sum is cast to short, and an empty
            // sequence gives 0.
            return (short)items
                .Where(i => !i.Cleared && !i.Deleted && !i.Voided)
                .Sum(i => i.Quantity);
        }

        /// <summary>
        /// Adds the modifier's own price to the totals of all nested modifiers, recursively.
        /// Example: 1.00 with a nested 0.50 that itself holds a nested 0.25 gives 1.75.
        /// </summary>
        public static decimal GetModifierTotalPrice(OrderItemModifier modifier)
        {
            var totalPrice = modifier.Price;

            foreach (var nestedLevelModifier in modifier.Modifiers)
            {
                totalPrice += GetModifierTotalPrice(nestedLevelModifier);
            }

            return totalPrice;
        }

        /// <summary>
        /// Builds the selection prompt from the group's Minimum, Maximum and Free counts, taking
        /// the first matching range branch. Examples: 0/3 gives "Select up to 3:", 1/0 gives
        /// "Select at least 1 item:", 3/0 gives "Select at least 3", 2/2 gives "Select 2:", 2/5
        /// with Free 1 gives "Select 2 to 5 - First 1 is Free:". A 1/1 group matches no range
        /// branch.
        /// </summary>
        public static string GetPrompt(ModifierGroup group)
        {
            var prompt = new StringBuilder();

            if (group.Minimum == 0 && group.Maximum > 0)
            {
                prompt.AppendFormat("Select up to {0}", group.Maximum);
            }
            else if (group.Minimum == 1 && group.Maximum == 0)
            {
                prompt.Append("Select at least 1 item");
            }
            else if (group.Minimum > 0 && group.Maximum == 0)
            {
                prompt.AppendFormat("Select at least {0}", group.Minimum);
            }
            else if (group.Minimum > 1 && group.Minimum == group.Maximum)
            {
                prompt.AppendFormat("Select {0}", group.Maximum);
            }
            else if (group.Minimum != group.Maximum)
            {
                prompt.AppendFormat("Select {0} to {1}", group.Minimum, group.Maximum);
            }

            if (group.Free > 0 && !(group.Minimum == group.Maximum && group.Minimum == group.Free)) // Don't show free if the count is the same as the quantity required
            {
                // The separator is only needed when a range phrase was written; otherwise the free
                // text stands alone, e.g. Minimum 0, Maximum 0, Free 1 gives "First 1 is Free:".
                if (prompt.Length > 0)
                {
                    prompt.Append(" - ");
                }

                if (group.Free == 1)
                {
                    prompt.Append("First 1 is Free");
                }
                else
                {
                    prompt.AppendFormat("First {0} are Free", group.Free);
                }
            }

            // The colon is appended only when some text exists, so a group such as 1/1 with no
            // free count returns an empty string.
            if (prompt.Length > 0)
            {
                prompt.Append(":");
            }

            return prompt.ToString();
        }

        /// <summary>
        /// Gets the price for an item and all the min REQUIRED modifiers.
        /// </summary>
        public string GetItemDisplayPrice(Order order, MenuItem menuItem
                                        , DateTime date, decimal currentStateVersion = 50.0160m)
        {
            // Without item options, a MenuPrice menu item shows its own price and any other uses
            // the computed display price; a price of zero or less shows nothing.
            var price = new StringBuilder("");

            if (menuItem.ItemOptions.Count == 0)
            {
                var itemPrice = menuItem.PriceMethod == MenuPriceMethod.MenuPrice
                              ? menuItem.Price
                              : GetItemDisplayPrice(order, menuItem.ItemId, date, currentStateVersion);
                if (itemPrice > 0)
                {
                    price.Append(itemPrice.ToString(_settings.Options.OnlineOrdering.ItemPriceStringFormat));
                }
            }
            else
            {
                var prices = new List<decimal>();
                // Options are visited by Position, and each distinct positive price is appended
                // once, separated by slashes. Example: option prices 5, 7, 5 and 0 give the
                // formatted 5 and 7 joined as "5/7" in the configured format.
                foreach (var itemOption in menuItem.ItemOptions.OrderBy(i => i.Position))
                {
                    var itemOptionPrice = GetItemDisplayPrice(order, itemOption.ItemId, date, currentStateVersion);
                    if (itemOptionPrice > 0 && !prices.Contains(itemOptionPrice))
                    {
                        price.Append(price.Length == 0 ? "" : "/");
                        price.Append(itemOptionPrice.ToString(_settings.Options.OnlineOrdering.ItemPriceStringFormat));
                        prices.Add(itemOptionPrice);
                    }
                }
            }
            return price.ToString();
        }

        /// <summary>
        /// Starts from the calculator price, may replace it with a price level in the legacy
        /// version windows, then adds the cheapest required selection of each modifier group.
        /// Example: base 8.00 plus a group needing one modifier whose cheapest option is 1.50 gives
        /// 9.50.
        /// </summary>
        public decimal GetItemDisplayPrice(Order order, int itemId, DateTime date, decimal currentStateVersion)
        {
            var item = _settings.Items.GetById(itemId);
            // The calculator is always asked with version 50.0160 here; currentStateVersion only
            // decides the price-level override below.
            decimal price = _itemPriceCalculator.GetPrice(item.Id, date, order.DestinationId, 50.0160m);

            // Below 34.15, or from 35.0010 up to 35.0050, an item with a found price level takes
            // that level's price instead of the calculator's.
            if (currentStateVersion < 34.15m
                || (currentStateVersion >= 35.0010m && currentStateVersion < 35.0050m))
            {
                if (item.PriceLevelId != 0)
                {
                    var priceLevel = _settings.PriceLevels.GetById(item.PriceLevelId);
                    if (priceLevel != null)
                        price = priceLevel.Price;
                }
            }

            foreach (var modifierGroup in GetItemModifierGroups(itemId))
            {
                price += GetModGroupMinimumPrice(order, modifierGroup);
            }

            return price;
        }

        /// <summary>
        /// Resolves the item's modifier group links to group settings in Position order.
        /// </summary>
        public List<ModifierGroup> GetItemModifierGroups(int itemId)
        {
            var item = _settings.Items.GetById(itemId);

            var modifierGroups = new List<ModifierGroup>();

            foreach (var itemModGroup in item.ModifierGroups.OrderBy(i => i.Position))
            {
                modifierGroups.Add(_settings.ModifierGroups.GetById(itemModGroup.ModifierGroupId));
            }

            return modifierGroups;
        }

        /// <summary>
        /// Looks the item up and prices it as a plain item with no modifier group, at version
        /// 50.0160.
        /// </summary>
        public decimal GetItemPrice(int itemId, int destinationId, DateTime date)
        {
            var item = _settings.Items.GetById(itemId);

            return GetItemPrice(item, destinationId, date);
        }

        private decimal GetItemPrice(Item item, int destinationId, DateTime date)
        {
            return GetItemPrice(item, destinationId, date, 50.0160m);
        }

        /// <summary>
        /// Precedence, first match wins: the group's fixed modifier price; a tiered price when the
        /// version, parent item and group allow it; a price level in the legacy version windows;
        /// the calculator from version 31; otherwise the item's stored Price.
        /// </summary>
        public decimal GetItemPrice(Item item
                                  , int destinationId
                                  , DateTime date
                                  , decimal currentStateVersion
                                  , int modifierGroupId = 0
                                  , OrderItemBase parentOrderItem = null
                                  , bool isNewModifier = false
                                  , int modifierIndex = 0)
        {
            Guard.ArgumentNotNull(item, nameof(item));

            if (modifierGroupId != 0) // Has a modifier group
            {
                var modifierGroup = _settings.ModifierGroups.GetById(modifierGroupId);
                if (modifierGroup != null) // Found modifier group
                {
                    var modifierGroupItem = modifierGroup.Items.FirstOrDefault(i => i.ItemId == item.Id); // Get the group item
                    // A group item set to ModifierPrice returns its fixed price before any tier,
                    // level or calculator rule is considered.
                    if (modifierGroupItem != null && modifierGroupItem.PriceMethod == ModifierPriceMethod.ModifierPrice) // Modifier has set price
                    {
                        return modifierGroupItem.Price;
                    }

                    // Tiered pricing happens after the modifier that qualifies for the price tiering is returned as-is, since it belongs to the group, 
                    // this would happen in the first conditional above. So the code in here would only execute at the end if all of the tiered qualifying
                    // modifiers delegate down. For example:
                    //
                    //  Mod Group
                    //      Item A
                    //      Item B
                    //
                    // Add Item A (qualifies for tiered pricing), add Item B
                    //
                    //
                    // Tiered pricing!
                    // 
                    // This happens when we take our in-hand mod group, count up the number of tiered-qualifying modifiers and get the price of Item B,
                    // Item B does not qualify, and it is not Item A, or the same group as Item A. Therefore, if we use tiered pricing in a group, we won't use
                    // the specified price for non-qualifying tiered items that do not belong to the same group.

                    if (currentStateVersion >= 42.006m && parentOrderItem != null && modifierGroup.UseTieredPricing)
                    {
                        // Before 46.002 the tier is chosen by how many of the parent's modifiers
                        // are in this group, counting the one being added. Example: tiers with
                        // counts 1, 2 and 3 priced 2.00, 1.50 and 1.00; one existing modifier plus
                        // a new one gives count 2 and 1.50, while five existing ones match no tier
                        // and fall back to count 3 at 1.00.
                        var tier = new PriceTier();
                        if (currentStateVersion < 46.002m)
                        {
                            var count = parentOrderItem.Modifiers.Count(i => i.ModifierGroupId == modifierGroup.Id) + (isNewModifier ? 1 : 0);
                            tier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == count); // Get the tier

                            if (tier == null)
                            {
                                // Max throws InvalidOperationException when the group has no price
                                // tiers, and SingleOrDefault throws if two tiers share a count.
                                var maxCount = modifierGroup.PriceTiers.Max(i => i.Count);
                                tier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == maxCount); // Default to the last tier
                            }
                        }
                        else
                        {
                            // From 46.002 the tier is picked by the modifier's position: an index
                            // below the highest tier count reads PriceTiers at that list index,
                            // otherwise the tier with the highest count is used.
                            var maxTierCount = modifierGroup.PriceTiers.Max(i => i.Count);
                            tier = new PriceTier();
                            if (modifierIndex < maxTierCount)
                            {
                                tier = modifierGroup.PriceTiers[modifierIndex];
                            }
                            else
                            {
                                tier = modifierGroup.PriceTiers.SingleOrDefault(i => i.Count == maxTierCount); // Default to the last tier
                            }
                        }
                        
                        // A null tier lets pricing fall through to the price-level and calculator
                        // rules below.
                        if (tier != null) // Have a tier for this group at the specified tier count
                        {
                            return tier.Price;
                        }
                    }                    
                }
            }

            // Uses the same legacy version windows as the display price: a found price level
            // overrides all later rules.
            if (currentStateVersion < 34.15m
                || (currentStateVersion >= 35.0010m && currentStateVersion < 35.0050m))
            {
                if (item.PriceLevelId != 0)
                {
                    var priceLevel = _settings.PriceLevels.GetById(item.PriceLevelId);
                    if (priceLevel != null)
                        return priceLevel.Price;
                }
            }

            if (currentStateVersion >= 31.0m)
            {
                return _itemPriceCalculator.GetPrice(item.Id, date, destinationId, currentStateVersion);
            }

            // Reached only below version 31, where the item's stored price is used directly.
            return item.Price;
        }

        /// <summary>
        /// Returns 0 when menuItem is null or the item id is unknown. A MenuPrice menu item uses
        /// its own price only when it points at this same item; otherwise the item's regular price
        /// is used.
        /// </summary>
        public decimal GetItemPrice(MenuItem menuItem, int itemId, int destinationId, DateTime date)
        {
            decimal itemPrice = default(decimal);
            if (menuItem != null)
            {
                if (menuItem.PriceMethod == MenuPriceMethod.MenuPrice && menuItem.ItemId == itemId) // Menu item specified price
                {
                    itemPrice = menuItem.Price;
                }
                else
                {
                    var item = _settings.Items.GetById(itemId);
                    if (item != null)
                    {
                        return GetItemPrice(item, destinationId, date);
                    }
                }
            }

            return itemPrice;
        }

        /// <summary>
        /// Get the selectable items for a modifier group for a future order.
        /// </summary>
        public Items GetItems(Order order, IState state, int groupId)
        {

            // An unknown group id yields an empty collection. Items keep group Position order, and
            // duplicates are skipped by id, so an item listed twice appears once.
            var group = _settings.ModifierGroups.GetById(groupId);
            var items = new Items();

            if (group != null)
            {
                foreach (var groupItem in group.Items.OrderBy(i => i.Position))
                {
                    var item = _settings.Items.GetById(groupItem.ItemId);
                    if (IsItemAvailable(order, state, item.Id) && !items.ContainsKey(item.Id))
                        items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Get the selectable items for a modifier group for a future order.
        /// </summary>
        public Items GetItems(Order order, int groupId)
        {

            // Same as the state-aware overload, but availability checks only the day and date at
            // pickup, never stock levels.
            var group = _settings.ModifierGroups.GetById(groupId);
            var items = new Items();

            if (group != null)
            {
                foreach (var groupItem in group.Items.OrderBy(i => i.Position))
                {
                    var item = _settings.Items.GetById(groupItem.ItemId);
                    if (IsItemAvailableOnPickupDateTime(order, item.Id) && !items.ContainsKey(item.Id))
                        items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// a list of modifier group's items
        /// </summary>
        public Items GetItems(Order order, ModifierGroup modifierGroup, Items items, Options options, Dictionary<int, int> itemQuantities)
        {
            // Reads items from the supplied collection instead of settings, so group items missing
            // from it are skipped rather than looked up.
            var modifierGroupModifiers = new Items();

            try
            {
                foreach (var groupItem in modifierGroup.Items.OrderBy(i => i.Position))
                {
                    if (items.TryGetValue(groupItem.ItemId, out var modifierItem)
                     && IsItemAvailableOnPickupDateTime(order, modifierItem, options, itemQuantities)
                     && !modifierGroupModifiers.ContainsKey(modifierItem.Id))
                    {
                        modifierGroupModifiers.Add(modifierItem);
                    }
                }

                return modifierGroupModifiers;
            }
            catch (Exception e)
            {
                // Any failure, including from the availability check, surfaces as
                // GetItemsException whose message carries the original exception message.
                throw new GetItemsException($"Unable to get items. Message={e.Message}");
            }
        }

        /// <summary>
        /// Returns false when options or its Location is null, or the item is missing, inactive or
        /// deleted.
        /// </summary>
        private bool IsItemAvailableOnPickupDateTime(Order order, Item item, Options options, Dictionary<int, int> itemQuantities)
        {
            try
            {
                // Pickup time is converted to the location's local time so the day and date rules
                // are tested in store time.
                var locationTime = options?.Location?.GetLocalTime(order.FutureOrder.PickupTime);

                if (!locationTime.HasValue)
                    return false;

                bool available = false;

                if (item != null
                && locationTime.HasValue
                && item.Active
                && !item.IsDeleted)
                {
                    available =
                        item.IsAvailableThisDay(locationTime.Value)
                        && item.IsAvailableThisDate(locationTime.Value);

                    // After the day and date checks pass, a quantity entry of -1 means unlimited
                    // and any positive value means in stock; 0 or another negative value makes the
                    // item unavailable. Items absent from itemQuantities stay available.
                    if (!available)
                        return false;

                    // Check remaining quantity
                    // If the item currently has "Unlimited" selected, force available to be true
                    if (itemQuantities.TryGetValue(item.Id, out var quantityRemaining))
                        available = quantityRemaining == -1
                            || quantityRemaining > 0;
                }

                return available;
            }
            catch (Exception e)
            {
                throw new GetItemsException($"Unable to check item availability. Message={e.Message}");
            }
        }

        /// <summary>
        /// A missing menu item gives an empty list. ItemModifiers reuses the underlying item's
        /// groups; any other method uses the menu item's own group links in Position order.
        /// </summary>
        public List<ModifierGroup> GetMenuItemModifierGroups(int menuItemId)
        {
            var menuItem = _settings.MenuItems.GetById(menuItemId);
            var modifierGroups = new List<ModifierGroup>();

            if (menuItem != null)
            {
                if (menuItem.ModifierMethod == MenuModifierMethod.ItemModifiers)
                {
                    modifierGroups = GetItemModifierGroups(menuItem.ItemId);
                }
                else
                {
                    foreach (var modifierGroup in menuItem.ModifierGroups.OrderBy(i => i.Position))
                    {
                        modifierGroups.Add(_settings.ModifierGroups.GetById(modifierGroup.ModifierGroupId));
                    }
                }
            }

            return modifierGroups;
        }

        /// <summary>
        /// Prefers the first online ordering modifier code, in configured order, whose type
        /// matches, then falls back to the first matching code among all modifier codes, and
        /// returns 0 when none matches.
        /// </summary>
        public int GetModCodeId(ModCodeType type)
        {
            foreach (var group in _settings.Options.OnlineOrdering.ModifierCodes)
            {
                var modifierCode = group.ModifierCodeId == ModifierCode.Default.Id
                                 ? ModifierCode.Default
                                 : _settings.ModifierCodes.GetById(group.ModifierCodeId);
                if (modifierCode.Type == type)
                    return group.ModifierCodeId;
            }

            foreach (var modifierCode in _settings.ModifierCodes.Values)
            {
                if (modifierCode.Type == type)
                    return modifierCode.Id;
            }

            return 0;
        }

        /// <summary>
        /// Returns the least a customer must pay in this group: the cheapest Minimum modifiers,
        /// skipping the first Free of them, each including its own required nested selections. Only
        /// items available on the pickup local date and day are candidates.
        /// </summary>
        private decimal GetModGroupMinimumPrice(Order order, ModifierGroup group, int level = 0)
        {
            var pickupLocalTime = _settings.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);

            var price = default(decimal);
            // Stops below depth 20 by returning 0, which bounds the recursion through nested
            // modifier groups.
            if (level > 20)
            {
                return price;
            }
            if (group.Minimum > 0)
            {
                var modPrices = new System.Collections.ArrayList();
                foreach (var modGroupItem in group.Items.OrderBy(i => i.Position))
                {
                    var item = _settings.Items.GetById(modGroupItem.ItemId);
                    if (item.IsAvailableThisDay(pickupLocalTime) && item.IsAvailableThisDate(pickupLocalTime))
                    {
                        // ItemPrice uses the item's stored Price; any other method uses the group
                        // item's own Price.
                        decimal modPrice = modGroupItem.PriceMethod == ModifierPriceMethod.ItemPrice
                                         ? item.Price
                                         : modGroupItem.Price;
                        foreach (var itemModGroup in GetItemModifierGroups(item.Id))
                        {
                            modPrice += GetModGroupMinimumPrice(order, itemModGroup, level + 1);
                        }

                        modPrices.Add(modPrice);
                    }
                }

                // Ascending sort makes the free slots cover the cheapest options. Example: Minimum
                // 2, Free 1, prices 3, 1, 2 sort to 1, 2, 3; index 0 is free and index 1 adds 2,
                // giving 2. Fewer candidates than Minimum only sums those present.
                modPrices.Sort();
                for (var i = 0; i < group.Minimum && i < modPrices.Count; i++)
                {
                    if (group.Free == 0 || i >= group.Free)
                    {
                        price += (decimal)modPrices[i];
                    }
                }
            }

            return price;
        }

        /// <summary>
        /// Resolves a modifier's price from its group item, its modifier code and the root item's
        /// ingredients, and falls back to the modifier item's regular price when none of these sets
        /// one.
        /// </summary>
        public decimal GetModifierPrice(int modifierItemId
                                      , int rootItemId
                                      , int modifierCodeId
                                      , ModifierGroupItem modGroupItem
                                      , int destinationId
                                      , DateTime date, decimal currentStateVersion = 50.0160m)
        {
            var rootItem = _settings.Items.GetById(rootItemId);
            var modifierItem = _settings.Items.GetById(modifierItemId);

            var modifierCode = modifierCodeId == ModifierCode.Default.Id
                             ? ModifierCode.Default
                             : _settings.ModifierCodes.GetById(modifierCodeId);

            decimal? modifierPrice = null;
            // Before 45.014 a fixed group price returns at once; from 45.014 it is only
            // provisional, so a modifier code below can still zero it. Example: group price 1.00
            // with code No gives 0 from 45.014 but 1.00 below it.
            if (modGroupItem != null && modGroupItem.PriceMethod == ModifierPriceMethod.ModifierPrice)
            {
                if (currentStateVersion >= 45.014m)
                {
                    modifierPrice = modGroupItem.Price;
                }
                else
                {
                    return modGroupItem.Price;
                }
            }

            if (modifierCode != null)
            {
                // No and Sub modifiers are free; OnSide is free only when the root item already
                // has the modifier as an ingredient.
                if (modifierCode.Type == ModCodeType.No || modifierCode.Type == ModCodeType.Sub)
                {
                    modifierPrice = 0.00m;
                }
                else if (modifierCode.Type == ModCodeType.OnSide && rootItem.HasIngredient(modifierItem.Id))
                {
                    modifierPrice = default(decimal);
                }
                else if (modifierCode.Type == ModCodeType.Normal)
                {
                    bool itemHasIngredient = rootItem.HasIngredient(modifierItem.Id);

                    // For Normal codes, ChargeForNonIngredients zeroes the price whether or not
                    // the root item has the ingredient.
                    if (modifierCode.ChargeType == ModCodeChargeType.ChargeForNonIngredients ||
                        modifierCode.ChargeType == ModCodeChargeType.ChargeForNonIngredients && itemHasIngredient)
                    {
                        modifierPrice = 0.00m;
                    }
                }
                else if (currentStateVersion >= 45.013m && modifierCode.Type == ModCodeType.No)
                {
                    bool itemHasIngredient = rootItem.HasIngredient(modifierItem.Id);

                    if (modifierCode.ChargeType == ModCodeChargeType.ChargeForNonIngredients ||
                        modifierCode.ChargeType == ModCodeChargeType.ChargeForNonIngredients && itemHasIngredient)
                    {
                        modifierPrice = 0.00m;
                    }
                }
            }

            // No rule set a price, so the modifier is priced like a standalone item at version
            // 50.0160.
            if (!modifierPrice.HasValue)
            {
                return GetItemPrice(modifierItem, destinationId, date);
            }

            return modifierPrice.Value;
        }

        /// <summary>
        /// The item is available only if it and every direct modifier are available; nested
        /// modifiers and the deleted flag of modifiers are not considered.
        /// </summary>
        public bool IsItemAvailable(Order order, IState state, OrderItem item)
        {
            var itemAvailable = IsItemAvailable(order, state, item.ItemId);
            if (itemAvailable)
            {
                foreach (var orderItemModifier in item.Modifiers)
                {
                    if (!IsItemAvailable(order, state, orderItemModifier.ItemId))
                    {
                        return false;
                    }
                }
            }

            return itemAvailable;

        }

        /// <summary>
        /// Requires the item to exist, be active, not deleted and allowed on the pickup local day
        /// and date.
        /// </summary>
        public bool IsItemAvailable(Order order, IState state, int itemId)
        {
            var pickupLocalTime = _settings.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);

            var result = false;
            var item = _settings.Items.GetById(itemId);
            if (item != null
             && item.Active
             && !item.IsDeleted)
            {
                result = item.IsAvailableThisDay(pickupLocalTime) && item.IsAvailableThisDate(pickupLocalTime);

                // Stock is consulted only when the order is not for a future date:
                // QuantityAvailable of -1 means unlimited, otherwise QuantityRemaining must be
                // above 0.
                if (result && !state.IsOrderForFutureDate(order))
                {
                    var itemState = state.GetItemState(item.Id);

                    result = itemState.QuantityAvailable == -1 || itemState.QuantityRemaining > 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Same checks as IsItemAvailable without the stock lookup.
        /// </summary>
        private bool IsItemAvailableOnPickupDateTime(Order order, int itemId)
        {
            var pickupLocalTime = _settings.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);

            var result = false;
            var item = _settings.Items.GetById(itemId);
            if (item != null
             && item.Active
             && !item.IsDeleted)
            {
                result = item.IsAvailableThisDay(pickupLocalTime) && item.IsAvailableThisDate(pickupLocalTime);
            }

            return result;
        }

        /// <summary>
        /// An item counts as customized when it has a note, or, if it has included modifiers, when
        /// any live modifier carries a mod code, any live modifier is not an included one, or an
        /// auto-added modifier is missing.
        /// </summary>
        public bool IsItemCustomized(OrderItem orderItem)
        {
            if (!string.IsNullOrEmpty(orderItem.Note))
            {
                return true;
            }

            var item = _settings.Items.GetById(orderItem.ItemId);
            // Without included modifiers the item is treated as uncustomized, even if it has added
            // modifiers.
            if (item == null || item.IncludedModifiers.Count <= 0)
                return false;

            var modifiers = orderItem.Modifiers.Where(i => !i.Deleted).ToList();
            // Any positive mod code id on a non-deleted modifier marks the item customized.
            if (modifiers.Any(i => i.ModifierCodeId > 0))
            {
                return true;
            }

            foreach (var orderModifier in modifiers)
            {
                if (!IsModifierIncluded(item.IncludedModifiers, orderModifier))
                {
                    return true;
                }
            }

            if (AnyAutoAddedModifiersRemoved(orderItem))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A match needs both the same ItemId and the same ModifierGroupId; included entries that
        /// are Plain with neither IsIncluded nor AutomaticallyAdd set never match.
        /// </summary>
        public bool IsModifierIncluded(ItemIncludedModifiers itemModifiers, OrderItemModifier orderModifier)
        {
            if (itemModifiers.Where(im => !im.Plain || im.IsIncluded || im.AutomaticallyAdd)
                .Any(im => im.ItemId == orderModifier.ItemId && im.ModifierGroupId == orderModifier.ModifierGroupId))
            {
                // The included modifier can only be free if it actually was included as the root level modifier, or if it was
                // automatically added in the item object in V5 builds. In 4.20 and lower, item.includedModifiers would never
                // have been auto added so we don't have to check it's configuration for those.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reprices every modifier, recursing into nested modifiers with the same root item, and
        /// then adjusts prices per group for tiered pricing or free allowances. The collection
        /// passed in is modified in place and returned.
        /// </summary>
        public OrderItemModifiers RecalculateModifierPrices(OrderItemModifiers orderItemModifiers
                                                          , int rootItemId
                                                          , int destinationId
                                                          , DateTime date, decimal currentStateVersion = 50.0160m)
        {
            // Tiered pricing
            var groupsToRecalculate = new HashSet<ModifierGroup>();
            // Holds the ids of modifiers whose code is No; only these take part in the group
            // adjustments below.
            var orderItemModifierIds = new HashSet<int>();
            foreach (var modifier in orderItemModifiers)
            {
                ModifierGroupItem modGroupItem = null;
                var modifierCode = modifier.ModifierCodeId == ModifierCode.Default.Id
                                 ? ModifierCode.Default
                                 : _settings.ModifierCodes.GetById(modifier.ModifierCodeId);
                // Group item lookup happens only for No-coded modifiers, so other modifiers reach
                // GetModifierPrice with no group item and are priced by code or item price.
                if (modifierCode != null && modifierCode.Type == ModCodeType.No)
                {
                    // Add this order modifier to the list to filter upon (i.e., order modifiers without a mod code)
                    orderItemModifierIds.Add(modifier.Id);

                    var group = _settings.ModifierGroups.GetById(modifier.ModifierGroupId);
                    if (group != null)
                    {
                        groupsToRecalculate.Add(group);
                        modGroupItem = group.Items.FirstOrDefault(i => i.ItemId == modifier.ItemId);
                    }
                }

                modifier.Price = GetModifierPrice(modifier.ItemId, rootItemId, modifier.ModifierCodeId, modGroupItem, destinationId, date, currentStateVersion);
                // Nested modifiers are priced against the same root item, so ingredient checks at
                // every depth use the top-level item.
                modifier.Modifiers = RecalculateModifierPrices(modifier.Modifiers, rootItemId, destinationId, date, currentStateVersion);
            }

            // Each group seen on a No-coded modifier is adjusted once after all prices are set.
            foreach (var group in groupsToRecalculate)
            {
                if (currentStateVersion >= 43.010m && group.UseTieredPricing)
                {
                    var tieredCount = 0;
                    // From 43.010 tiered groups assign tiers by enumeration order: the first
                    // tracked modifier gets the tier with count 1, the next count 2, and later
                    // ones the highest-count tier. Example: tiers 1 at 2.00 and 2 at 1.00 with
                    // three modifiers gives 2.00, 1.00, 1.00.
                    foreach (var groupModifier in orderItemModifiers.Where(i => i.ModifierGroupId == group.Id && orderItemModifierIds.Contains(i.Id)))
                    {
                        var tier = group.PriceTiers.SingleOrDefault(i => i.Count == tieredCount + 1);

                        if (tier == null)
                        {
                            var maxCount = group.PriceTiers.Max(i => i.Count);
                            tier = group.PriceTiers.SingleOrDefault(i => i.Count == maxCount); // Default to the last tier
                        }

                        if (tier != null)
                        {
                            groupModifier.Price = tier.Price;
                        }

                        tieredCount++;
                    }

                    // Nothing else to do for the group since we're done with tiered pricing.
                    continue;
                }

                // Starting offset for the free allowance; at 0 the first Free weight units are
                // free.
                var forItemUnassignedLimit = 0;
                // Count modifiers with codes added by default on a remove for include as priced
                if (currentStateVersion < 50.015m
                 && currentStateVersion >= 50.013m)
                {
                    // From 50.013 up to 50.015 the offset is the number of the root item's
                    // included, not auto-added entries whose item is not No-coded in the order;
                    // when any modifier clears all others, only Plain entries count.
                    var item = _settings.Items.GetById(rootItemId);
                    var modifierIdsWithNoCode = orderItemModifiers.Where(modifier =>
                    {
                        var modCode = _settings.ModifierCodes.GetById(modifier.ModifierCodeId);
                        if (modCode == null)
                        {
                            return false;
                        }

                        return modCode.Type == ModCodeType.No;
                    }).Select(modifier => modifier.ItemId).ToList();


                    var hasClearAllOtherModifiers = orderItemModifiers.Any(modifier =>
                    {
                        var modifierItem = _settings.Items.GetById(modifier.ItemId);

                        return modifierItem?.ClearsAllOtherModifiers ?? false;
                    });

                    forItemUnassignedLimit = item.IncludedModifiers.Where(i => 
                    !modifierIdsWithNoCode.Contains(i.ItemId) && 
                    i.IsIncluded && 
                    !i.AutomaticallyAdd).Count(i => !hasClearAllOtherModifiers || i.Plain);
                }
                // Find the difference between free (what monkey entered) and how many
                // of the default modifiers are available (item default unassigned)
                else if (currentStateVersion < 47.007m
                 && currentStateVersion >= 47.004m)
                {
                    // From 47.004 up to 47.007 the offset is the included modifier count minus the
                    // number of modifiers not tracked above, so it can start negative and free
                    // more weight.
                    var item = _settings.Items.GetById(rootItemId);
                            
                    var orderModifierIds = orderItemModifiers.Where(modifier =>
                    {
                        return !orderItemModifierIds.Contains(modifier.Id);
                    }).ToList().Count;
                    forItemUnassignedLimit = item.IncludedModifiers.Count - orderModifierIds;
                }

                var groupModifiers = orderItemModifiers.Where(i => i.ModifierGroupId == group.Id && orderItemModifierIds.Contains(i.Id));
                // Highest prices are visited first, each adding its ModifierWeight to the running
                // total, and any whose total stays within Free becomes 0. Example: Free 2, offset
                // 0, prices 3, 2, 1 each weighing 1 gives totals 1, 2, 3, so 3 and 2 become free
                // and 1 is kept.
                foreach (var groupModifier in groupModifiers.OrderByDescending(i => i.Price))
                {
                    var item = _settings.Items.GetById(groupModifier.ItemId);
                    forItemUnassignedLimit += item.ModifierWeight;
                    if (forItemUnassignedLimit <= group.Free)
                    {
                        groupModifier.Price = 0.00m;
                    }
                }
            }

            return orderItemModifiers;
        }

        /// <summary>
        /// Refreshes the base price of each order entry, skipping entries that must keep a menu-set
        /// price or a price-level price; modifier prices are not touched.
        /// </summary>
        public void UpdateOrderItemPrice(Order order, DateTime date, decimal currentStateVersion = 50.0160m)
        {
            foreach (var orderItem in order.Entries.Items)
            {
                // If the menu item has a specified price then we cannot adjust that
                if (!_settings.MenuItems.TryGetValue(orderItem.MenuItemId, out var menuItem) || menuItem.PriceMethod != MenuPriceMethod.MenuPrice || menuItem.ItemId != orderItem.ItemId)
                {
                    var item = _settings.Items.GetById(orderItem.ItemId);

                    // Only items without a price level, or whose level is not found, are repriced
                    // here.
                    if (item.PriceLevelId == 0 || _settings.PriceLevels.GetById(item.PriceLevelId) == null)
                    {
                        if (orderItem.CompositeOrderItemId != 0)
                        {
                            // Combo components are priced through ItemComboHelper using their
                            // parent composite entry, looked up by CompositeOrderItemId.
                            ItemComboHelper.SetOrderItemPrices((OrderItem)order.Entries.GetById(orderItem.CompositeOrderItemId, currentStateVersion, false), orderItem, date, _settings, currentStateVersion);
                        }
                        else
                        {
                            // Standalone entries take the calculator price for the order's
                            // destination at the given date and version.
                            orderItem.Price = _itemPriceCalculator.GetPrice(orderItem.ItemId, date, order.DestinationId, currentStateVersion);
                        }
                    }
                }
            }
        }
    }
}
