/*
 * Numbers the Position property of the children of an IncludedModifiers target so that each child
 * carries its index. Execute skips the item when the settings are null. Otherwise the helper
 * either renumbers every zeroed position or fills in missing ones, editing the children in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversion of included modifiers in Changesets.
    /// </summary>
    public class IncludedModifierPositionConversion : ChangesetConversion
    {
        private const string PositionPropertyName = "Position";
        private const string IncludedModifierElementName = "IncludedModifiers";
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public IncludedModifierPositionConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        private void CreateIncludedModifierPosition(Item item)
        {
            // Only a TargetItem named IncludedModifiers is processed; everything else returns
            // immediately.
            if (item.Type != ItemType.Target)
            {
                return;
            }

            var includedModifiersTargetItem = (TargetItem)item;

            if (!Equals(includedModifiersTargetItem.Name, IncludedModifierElementName))
            {
                return;
            }

            // Delete children are excluded, so indexes count only the surviving children; with
            // none left there is nothing to number.
            var includedModifierNewItems = includedModifiersTargetItem.Children.Where(x => x.Type != ItemType.Delete).ToList();

            if (!includedModifierNewItems.Any())
            {
                return;
            }

            // True only if every surviving child has a Position of "0"; one child without a
            // Position, or with another value, turns this off. The cast assumes every non-Delete
            // child is a ParentItem.
            var hasZeroedOutPositionValue = includedModifierNewItems.All(x => ((ParentItem)x).Properties.Any(y => Equals(y.Name, PositionPropertyName) && y.Value == "0"));

            for (var i = 0; i < includedModifierNewItems.Count; i++)
            {
                var includedModifierNewItem = (ParentItem)includedModifierNewItems[i];

                if (hasZeroedOutPositionValue)
                {
                    var positionProperty = includedModifierNewItem.Properties.Find(x => Equals(x.Name, PositionPropertyName));
                    if (positionProperty is not null)
                    {
                        // Example: three children all at "0" become "0", "1" and "2" in list
                        // order.
                        positionProperty.Value = i.ToString();
                    }
                }
                // Otherwise a Position is added to every child that has at least one property
                // other than Position. A child that already has a Position keeps it.
                if (!hasZeroedOutPositionValue)
                {
                    if (includedModifierNewItem.Properties.Any(x => !Equals(x.Name, PositionPropertyName))
                        && !includedModifierNewItem.Properties.Any(x => Equals(x.Name, PositionPropertyName)))
                    {
                        // The added value is the child's index among the non-Delete children, so
                        // the child at index 2 gets "2" even if earlier children kept other
                        // positions.
                        includedModifierNewItem.Properties.Add(new Property(PositionPropertyName, i.ToString()));
                    }
                }
            }
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings.Invoke();

            if (_settings is null)
            {
                return;
            }

            CreateIncludedModifierPosition(item);
        }
    }
}
