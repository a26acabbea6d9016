using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State;

namespace Pos.Windows.Ordering.Helper
{
    internal class OrderItemModifiersHelper
    {
        private readonly ILocationSettings _settings;
        private readonly Order _order;

        public OrderItemModifiersHelper(ILocationSettings settings, Order order)
        {
            _settings = settings;
            _order = order;
        }

        /// <summary>
        /// Gets list of modifier pair code subs and for pairs
        /// </summary>
        /// <param name="modifiers">a list of order item modifiers to iterate through</param>
        /// <param name="modifierCodes">dictionary of all modifier codes from settings</param>
        /// <returns></returns>
        public OrderItemModifiers GetModifierSubAndForPairs(OrderItemModifiers modifiers, ModifierCodes modifierCodes)
        {
            var codePairs = new OrderItemModifiers();
            // Stops one short of the end because each For code needs a following modifier. For
            // example, with [For, Sub, For] only indexes 0 and 1 are checked, and the result is
            // the pair (0,1).
            for (int index = 0; index < modifiers.Count-1; index++)
            {
                OrderItemModifier firstModifier = modifiers[index];
                var firstModifierCode = modifierCodes.GetById(firstModifier.ModifierCodeId);
                
                // A For followed by anything other than a Sub adds nothing, and that next modifier
                // is still checked on the following pass.
                if (firstModifierCode?.Type == ModCodeType.For)
                {
                    OrderItemModifier secondModifier = modifiers[index+1];
                    var secondModifierCode = modifierCodes.GetById(secondModifier.ModifierCodeId);;

                    if (secondModifierCode?.Type == ModCodeType.Sub)
                    {
                        codePairs.Add(firstModifier);
                        codePairs.Add(secondModifier);
                        index++; //after a you have used a modifier pair move your counter past the sub (previously added on the above line of code)
                    }
                }
            }
                
            return codePairs;
        }

        /// <summary>
        /// Gets list of modifier pair of pair code in which only one modifier is plain.
        /// </summary>
        /// <param name="modifiers">List of OrderItemModifiers that contains pairs</param>
        /// <returns>An OrderItemModifiers containing only the pairs of plain and non-plain</returns>
        public OrderItemModifiers GetModifierPairsWithOnePlainModifier(OrderItemModifiers modifiers)
        {
            var modifierList = new OrderItemModifiers();

            // The input must hold adjacent pairs, as returned by GetModifierSubAndForPairs; an odd
            // count throws.
            if (modifiers.Count % 2 != 0)
            {
                throw new ArgumentException("The OrderItemModifiers list should contain an even number of elements.");
            }

            for (int index = 0; index < modifiers.Count; index+=2)
            {
                var isFirstModifierPlain = IsModifierPlain(modifiers[index]);
                var isSecondModifierPlain = IsModifierPlain(modifiers[index + 1]);

                // Keeps a pair only when exactly one side is plain; pairs where both or neither
                // are plain are dropped.
                if (isFirstModifierPlain != isSecondModifierPlain)
                {
                    modifierList.Add(modifiers[index]);
                    modifierList.Add(modifiers[index + 1]);
                }

            }

            return modifierList;
        }

        public bool IsModifierPlain(OrderItemModifier modifier)
        {
            // Plain is read from the parent item's included-modifier entry; if the parent item or
            // entry is missing, the modifier counts as not plain.
            var item = _settings.Items.GetById(_order.GetParentOrderItem(modifier).ItemId);

            if (item is null)
                return false;
            
            // SingleOrDefault throws if the parent item lists the same included modifier more than
            // once.
            var itemIncludedModifier = item.IncludedModifiers.Where(i => i.ItemId == modifier.ItemId).SingleOrDefault();

            if (itemIncludedModifier is null)
                return false;

            return itemIncludedModifier.Plain;
        }

        /// <summary>
        /// True for an empty list.
        /// </summary>
        public bool AreModifiersPlain(OrderItemModifiers modifiers)
        {
            foreach (var modifier in modifiers)
                if (!IsModifierPlain(modifier))
                    return false;

            return true;
        }
    }
}
