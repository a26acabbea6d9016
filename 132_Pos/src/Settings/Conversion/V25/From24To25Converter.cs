/*
 * Converts version 24 location settings to version 25 and ignores the XML text. Execute first
 * raises a zero minimum bill amount on active register terminals to one. It then deletes every
 * non-EndOfDay scheduled event not already marked deleted, and returns whether either step changed
 * something. A separate routine widens order reduction promotion item groups with item Ids pulled
 * in by rolled-up combo components.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Clients;

namespace Pos.Settings.Conversion.V25
{
    using Item = Pos.Item;
    using ItemGroup = Pos.ItemGroup;
    using ItemType = Pos.ItemType;
    using PromotionType = Pos.PromotionType;
    using ScheduledEvent = Pos.ScheduledEvent;
    using ScheduledEventType = Pos.ScheduledEventType;

    internal class From24To25Converter : ISettingsConverter
    {
        private bool _changed;

        public bool Execute(ILocationSettings settings, string xml)
        {
            UpdateCoinDispenserMinBillAmount(settings);
            UpdateScheduledEventType(settings);

            return _changed;
        }

        /// <summary>
        /// For each non-deleted order reduction promotion tied to an item group, looks at the
        /// composite items in that group. It collects Ids included by their RollupPrice components
        /// that are not already in the group, then adds them to the group's ItemIds.
        /// </summary>
        private void UpdatePromotionsRolledUpComboComponents(ILocationSettings settings)
        {
            IEnumerable<Promotion> orderReductions = settings
                .Promotions.Values
                .Where(p => p.Type.Equals(PromotionType.OrderReduction) && !p.IsDeleted);

            Dictionary<int, HashSet<int>> itemsAssociateWithUpdatedIds = new Dictionary<int, HashSet<int>>(); 
            
            foreach (OrderReductionPromotion promo in orderReductions)
            {
                if (promo.DiscountedItemGroupId == 0)
                {
                    //the entire location
                    continue;
                }

                ItemGroup promoItemGroup = settings.ItemGroups.GetById(promo.DiscountedItemGroupId);
                // Ids are merged per item group, so two promotions sharing a group add to one set.
                // Groups are extended only after all promotions are scanned, which keeps
                // validItemIds unchanged while it is enumerated.
                HashSet<int> rolledUpComboComponentsItemIds = new HashSet<int>();

                if (promoItemGroup != null)
                {
                    IdList validItemIds = settings.ItemGroups.GetById(promo.DiscountedItemGroupId).ItemIds;

                    foreach (int comboItemId in validItemIds.Where(v => settings.Items.GetById(v).ItemType.Equals(ItemType.Composite)))
                    {
                        Item comboItem = settings.Items.GetById(comboItemId);
                        // A combo item with no rolled-up component contributes nothing.
                        if(comboItem.Components.TrueForAll(c => !c.RollupPrice))
                        {
                            continue;
                        }

                        foreach (CompositeComponent component in comboItem.Components.Where(c => c.RollupPrice == true))
                        {
                            rolledUpComboComponentsItemIds.AddRange(component.GetIncludedItemIds(settings.ItemGroups).Where(i => !validItemIds.Contains(i)));
                        }
                    }

                    if (!itemsAssociateWithUpdatedIds.ContainsKey(promoItemGroup.Id))
                    {
                        itemsAssociateWithUpdatedIds.Add(promoItemGroup.Id, rolledUpComboComponentsItemIds);
                    }
                    else
                    {
                        itemsAssociateWithUpdatedIds[promoItemGroup.Id].AddRange(rolledUpComboComponentsItemIds);
                    }
                }
            }

            foreach (int promotionGroupKey in itemsAssociateWithUpdatedIds.Keys)
            {
                settings.ItemGroups.GetById(promotionGroupKey).ItemIds.AddRange(itemsAssociateWithUpdatedIds[promotionGroupKey]);
            }
        }

        private void UpdateCoinDispenserMinBillAmount(ILocationSettings settings)
        {
            // Only non-deleted register terminals are visited, each cast to RegisterTerminal. A
            // MinBillAmount of 0 becomes 1; any other value is kept.
            foreach (RegisterTerminal terminal in settings.Terminals.Values.Where(t => t.TerminalType == Pos.Clients.TerminalType.Register && !t.IsDeleted))
            {
                //if the min bill amount is zero, then set it to one, otherwise leave it as is
                if (terminal.MinBillAmount == decimal.Zero)
                {
                    terminal.MinBillAmount = decimal.One;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Removes every non-deleted scheduled event whose type is not EndOfDay. Deleted
        /// events are kept whatever their type.
        /// </summary>
        private void UpdateScheduledEventType(ILocationSettings settings)
        {
            // Ids are collected first and removed after the scan. For example, two active events,
            // one EndOfDay and one of another type, leave only the EndOfDay event, while a deleted
            // event of any type stays.
            List<ScheduledEvent> scheduledEvents = settings.ScheduledEvents.Values.Where(s => !s.IsDeleted).ToList();
            List<int> removedEvents = new List<int>();
            foreach (ScheduledEvent scheduledEvent in scheduledEvents)
            {
                if (!scheduledEvent.Type.Equals(ScheduledEventType.EndOfDay))
                {
                    removedEvents.Add(scheduledEvent.Id);
                }
            }

            foreach (int eventId in removedEvents)
            {
                settings.ScheduledEvents.Remove(eventId);
            }

            // The flag is raised only when at least one event was removed.
            _changed |= removedEvents.Count > 0;
        }
    }
}
