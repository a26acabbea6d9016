/*
 * Totals key-ingredient usage across counted order items. For each active, undeleted key
 * ingredient and each item id it covers, an order item adds the ingredient's quantity times its
 * order count when its own id matches. The same amount is added again for each matching modifier
 * at any depth. Totals are kept by display text, so two ingredients with the same text are summed
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.Windows.Tasks
{
    public class GetKeyIngredientCountsTask
    {
        private readonly Dictionary<string, int> _counts = new Dictionary<string, int>();
        private readonly OrderItemCount[] _orderItemCounts;
        private readonly ILocationSettings _state;

        public GetKeyIngredientCountsTask(IEnumerable<OrderItemCount> orderItemCounts, ILocationSettings state)
        {
            _orderItemCounts = orderItemCounts.ArgumentNotNull("orderItemCounts").ToArray();
            _state = state.ArgumentNotNull("state");
        }

        /// <summary>
        /// Recurses through modifiers of modifiers. Example: with an ingredient quantity of 2 and
        /// an order count of 3, each matching modifier adds 6, however deeply it is nested.
        /// </summary>
        private void AddModifierIngredientCounts(KeyIngredient keyIngredient, int itemId, OrderItemModifiers modifiers,
            int quantity)
        {
            foreach (var modifier in modifiers)
            {
                if (itemId == modifier.ItemId)
                {
                    IncrementCount(keyIngredient.DisplayText, keyIngredient.Quantity*quantity);
                }
                AddModifierIngredientCounts(keyIngredient, itemId, modifier.Modifiers, quantity);
            }
        }

        public KeyIngredientCount[] Execute()
        {
            return GetKeyIngredientCounts();
        }

        private KeyIngredientCount[] GetKeyIngredientCounts()
        {
            // With no order items, an empty array is returned and the location settings are never
            // read.
            if (_orderItemCounts.Length == 0)
            {
                return new KeyIngredientCount[0];
            }
            foreach (var keyIngredient in _state.KeyIngredients.Values.Where(i => !i.IsDeleted && i.IsActive))
            {
                foreach (var itemId in keyIngredient.ItemIds)
                {
                    foreach (var orderItemCount in _orderItemCounts)
                    {
                        if (itemId == orderItemCount.OrderItem.ItemId)
                        {
                            IncrementCount(keyIngredient.DisplayText, keyIngredient.Quantity*orderItemCount.Count);
                        }
                        AddModifierIngredientCounts(keyIngredient, itemId, orderItemCount.OrderItem.Modifiers, orderItemCount.Count);
                    }
                }
            }
            // The totals are kept in a field, so each further Execute on the same instance adds
            // onto the totals it already holds.
            return _counts.Select(i => new KeyIngredientCount(i.Key, i.Value)).ToArray();
        }

        private void IncrementCount(string displayText, int amount)
        {
            if (!_counts.ContainsKey(displayText))
            {
                _counts.Add(displayText, 0);
            }
            _counts[displayText] += amount;
        }
    }
}
