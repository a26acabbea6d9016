using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Changes.Conversion.V4
{
    using Options = Pos.Options;

    /// <summary>
    /// Upgrades changesets from schema 3 to 4.
    /// </summary>
    internal class From3To4Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new CustomConversion("$/Options/Accounting/GuestCount", ConvertGuestCount),
            new EnrollFingerprintConversion()
        };

        #region Conversion methods

        /// <summary>
        /// Moves the single ItemGroupId property into an ItemGroupAllocations child with Factor 1.
        /// </summary>
        static void ConvertGuestCount(Item item)
        {
            if (item.Type != ItemType.Edit)
                return;

            // Convert old property to subitem
            var parentItem = (ParentItem)item;
            var property = parentItem.Properties.FirstOrDefault(
                i => i.Name == "ItemGroupId");
            if (property == null)
                return;
            parentItem.Properties.Remove(property);             // Remove old property
            ParentItem subItem = null;
            var properties = new Properties
            {
                new Property("Factor", "1"),
                new Property(property.Name, property.Value),
            };
            // Without settings, or with no existing allocations, a new allocation with Id 1 is
            // created; otherwise the first existing allocation is edited.
            if (_settings == null || _settings.Options.Accounting.GuestCount.ItemGroupAllocations.Count == 0)
            {
                properties.Add(new Property("Id", "1"));
                subItem = new NewItem(properties);
            }
            else
            {
                int id = _settings.Options.Accounting.GuestCount.ItemGroupAllocations[0].Id;
                properties.Add(new Property("Id", id.ToString()));
                subItem = new EditItem(properties);
            }
            var factorParentItem = new TargetItem("ItemGroupAllocations");
            factorParentItem.Children.Add(subItem);
            parentItem.Children.Add(factorParentItem);
        }
        #endregion Conversion methods

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }
    }
}
