using Pos.Settings;
using Pos.State.Ordering;
using System.Linq;

namespace Pos.Windows.Ordering.Helper
{
    public static class ItemModifierGroupLookup
    {
        /// <summary>
        /// Determine which forced modifier group an item modifier belongs to.
        /// </summary>
        /// <param name="modifierItem">is the item that is being ordered as a modifier to the parent</param>
        /// <param name="settings">is the general <see cref="ILocationSettings" /> object</param>
        /// <param name="parent">is the parent item that is being ordered</param>
        /// <param name="isConversational">whether original item was ordered via a conversational procedure</param>
        /// <returns>The id of modifier group to be used.</returns>
        public static int FindModifierGroupId(Item modifierItem, ILocationSettings settings, OrderItem parent, bool isConversational = false)
        {
            // A conversational order records its group choice on the parent's modifier, which
            // takes priority over the min/max search below.
            if (isConversational)
            {
                // Use the group id that was stored by the conversational procedure.
                var orderItemModifier = parent.Modifiers.FirstOrDefault(m => m.ItemId == modifierItem.Id);
                if (orderItemModifier != null)
                {
                    return orderItemModifier.ModifierGroupId;
                }
            }

            // Order description in item modifier groups to resolve ambiguity.
            var underMinModifierGroupList = new System.Collections.Generic.List<int>();
            var inRangeModifierGroupList = new System.Collections.Generic.List<int>();
            var overMaxModifierGroupList = new System.Collections.Generic.List<int>();
            var parentItem = settings.Items.GetById(parent.ItemId);

            foreach (var group in parentItem.ModifierGroups)
            {
                var mg = settings.ModifierGroups.GetById(group.ModifierGroupId);
                // Modifiers carrying the active "No" modifier code do not count toward a group's
                // minimum or maximum.
                var noModifierCode = settings.ModifierCodes.Values.FirstOrDefault(i => !i.IsDeleted && i.Type == ModCodeType.No);

                var cnt = parent.Modifiers.Count(x => x.ModifierGroupId == group.ModifierGroupId &&
                                                     (noModifierCode != null ? x.ModifierCodeId != noModifierCode.Id : true));

                // Groups are bucketed by fill level; missing groups are skipped. A Maximum of 0
                // means unlimited, so such a group stays in range whatever the count. Example:
                // Minimum 1, Maximum 3 with 1 counted modifier puts the group in range.
                if (mg != null && cnt < mg.Minimum)
                {
                    underMinModifierGroupList.Add(group.ModifierGroupId);
                }
                else if (mg != null && (cnt < mg.Maximum || mg.Maximum == 0))
                {
                    inRangeModifierGroupList.Add(group.ModifierGroupId);
                }
                else if (mg != null)
                {
                    overMaxModifierGroupList.Add(group.ModifierGroupId);
                }
            }
            // Groups still under their minimum are preferred, then in-range groups, each in the
            // parent's group order.
            int modifierGroupId = IsGroupMatch(underMinModifierGroupList, settings, modifierItem);
            if (modifierGroupId != 0)
            {
                return modifierGroupId;
            }
            modifierGroupId = IsGroupMatch(inRangeModifierGroupList, settings, modifierItem);
            if (modifierGroupId != 0)
            {
                return modifierGroupId;
            }
            // -1 is returned only for conversational orders whose item fits just an already full
            // group; otherwise 0 means no group was found.
            if (IsGroupMatch(overMaxModifierGroupList, settings, modifierItem) != 0 & isConversational)
                return -1;  // indicate item is already in an over max modifier group

            return 0;
        }

        /// <summary>
        /// Return the id of the first modifier group for this modifier item based on the sorted order of modifierGroupIDs.
        /// </summary>
        /// <param name="orderedGroupIDs">Sorted order of the modifierGroup to check</param>
        private static int IsGroupMatch(System.Collections.Generic.List<int> orderedGroupIDs, ILocationSettings settings, Item modifierItem)
        {
            foreach (int modifierGroupId in orderedGroupIDs)
            {
                ModifierGroup modifierGroup;

                if (settings.ModifierGroups.TryGetValue(modifierGroupId, out modifierGroup))
                {
                    // Matches when any item in the group has the modifier's id.
                    if (!modifierGroup.Items.All(i => i.ItemId != modifierItem.Id))
                    {
                        return modifierGroup.Id;
                    }
                }
            }
            return 0;
        }
    }
}
