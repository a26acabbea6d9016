/*
 * Item and modifier helper for ordering: it looks up prices, modifier groups, item lists and
 * availability, and recalculates modifier prices and included substitutions. Many overloads offer
 * the same lookup by id, by menu item or by item object, and most pricing methods also take a
 * destination and a date. Several take a state version; where it is optional it defaults to
 * 50.0160m.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Ordering
{
    public interface IItemHelper
    {
        bool AnyAutoAddedModifiersRemoved(OrderItem orderItem);

        /// <summary>
        /// The callback receives a modifier and an int when the free substitution limit is reached;
        /// the overload below restricts the work to a given modifier list.
        /// </summary>
        void CalculateIncludedModifierSubstitutions(OrderItemBase orderItem, Action<OrderItemModifier, int> freeSubstitutionLimitReachedCallback, decimal currentStateVersion);

        void CalculateIncludedModifierSubstitutions(OrderItemBase orderItem, IList<OrderItemModifier> modifiers, Action<OrderItemModifier, int> freeSubstitutionLimitReachedCallback, decimal currentStateVersion);

        /// <summary>
        /// Returns a string here, while the overload below returns a decimal and requires the state
        /// version.
        /// </summary>
        string GetItemDisplayPrice(Order order, MenuItem menuItem, DateTime date, decimal currentStateVersion = 50.0160m);

        decimal GetItemDisplayPrice(Order order, int itemId, DateTime date, decimal currentStateVersion);

        List<ModifierGroup> GetItemModifierGroups(int itemId);

        decimal GetItemPrice(int itemId, int destinationId, DateTime date);

        decimal GetItemPrice(Item item, int destinationId, DateTime date, decimal currentStateVersion, int modifierGroupId = 0, OrderItemBase parentOrderItem = null, bool isNewModifier = false, int modifierIndex = 0);

        decimal GetItemPrice(MenuItem menuItem, int itemId, int destinationId, DateTime date);

        Items GetItems(Order order, IState state, int groupId);

        Items GetItems(Order order, int groupId);

        Items GetItems(Order order, ModifierGroup modifierGroup, Items items, Options options, Dictionary<int, int> itemQuantities);

        List<ModifierGroup> GetMenuItemModifierGroups(int menuItemId);

        int GetModCodeId(ModCodeType type);

        decimal GetModifierPrice(int modifierItemId, int rootItemId, int modifierCodeId, ModifierGroupItem modGroupItem, int destinationId, DateTime date, decimal currentStateVersion = 50.0160m);

        bool IsItemAvailable(Order order, IState state, OrderItem item);

        bool IsItemAvailable(Order order, IState state, int itemId);

        bool IsItemCustomized(OrderItem orderItem);

        OrderItemModifiers RecalculateModifierPrices(OrderItemModifiers orderItemModifiers, int rootItemId, int destinationId, DateTime date, decimal currentStateVersion = 50.0160m);

        void UpdateOrderItemPrice(Order order, DateTime date, decimal currentStateVersion = 50.0160m);
    }
}
