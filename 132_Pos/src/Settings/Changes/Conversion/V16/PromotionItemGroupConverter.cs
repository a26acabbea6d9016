/*
 * Removes item additions from edited item groups when the group in the current location settings
 * already holds that item id. It reads the group's Id property, looks the group up through the
 * settings, and drops New children under target items whose Value is already in the group. It does
 * nothing for items other than edits, or when the settings supplier returns null.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V16
{
    public class PromotionItemGroupConverter : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public PromotionItemGroupConverter(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings == null)
            {
                return;
            }

            ProtectFromPotentialDuplicateFromSystemAddedIds(item);
        }
    
        private void ProtectFromPotentialDuplicateFromSystemAddedIds(Item item)
        {
            if (item.Type != ItemType.Edit)
            {
                return;
            }

            var parentItem = (ParentItem)item;
            // A missing Id property counts as 0, and a non-numeric value makes int.Parse throw.
            var promotionId = int.Parse(parentItem.Properties.FirstOrDefault(i => i.Name == "Id")?.Value ?? "0");
            
            // Loops over a copy, so children can be removed from the live list during the loop;
            // the scan stops at the first child that is not a Target.
            foreach (var child in parentItem.Children.ToArray())
            {
                if (child.Type != ItemType.Target)
                {
                    break;
                }
                var targetItem = (TargetItem)child;
            
                foreach (var value in targetItem.Children.ToArray())
                {
                    // The first value that is not New ends the whole method, so later targets are
                    // not checked.
                    if (value.Type != ItemType.New)
                    {
                        return;
                    }

                    var itemId = int.Parse(((ParentItem)value).Properties.FirstOrDefault(p => p.Name == "Value")?.Value ?? "0");
                    // With Id 12 and Value 40, the addition is dropped if ItemIds of group 12
                    // already contains 40.
                    var promotion = _settings.ItemGroups.GetById(promotionId);
                
                    if (promotion.ItemIds.Contains(itemId))
                    {
                        // Remove this add
                        targetItem.Children.Remove(value);
                    }
                }
            }
        }
    }
}
