/*
 * Validates an item group in node settings. Its member item references must resolve, and if none
 * of its members is an active, non-deleted item, each combo component pointing at this group must
 * list at least one active item. Components are gathered from all active, non-deleted node items
 * whose non-deleted components carry this group's id.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators
{
    public class ItemGroupValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Hides the inherited ItemGroup member with a cast of Target; this is null if Target is
        /// not an ItemGroup.
        /// </summary>
        new private ItemGroup ItemGroup
        {
            get { return Target as ItemGroup; }
        }

        public ItemGroupValidator(IValidationContext validationContext) : 
            base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            ValidateChildCollection(ItemGroup.Items, 
                i => i.ItemId, 
                i => i.Items, 
                "ItemId", DataType.Item);

            List<Item> itemGroupItems = ValidationContext.NodeSettings.Items
                .Where(i =>
                    i.IsActive &&
                    !i.IsDeleted &&
                    ItemGroup.Items.Exists(j => !j.IsDeleted && j.ItemId == i.Id))
                .ToList();

            // Components are inspected only when the group has no usable members, for example a
            // group whose two items are both inactive.
            if (itemGroupItems.IsNullOrEmpty())
            {
                List<ItemCompositeComponent> components = ValidationContext.NodeSettings.Items
                    .Where(i =>
                        i.IsActive &&
                        !i.IsDeleted)
                    .SelectMany(i => i.Components.Where(j =>
                        !j.IsDeleted &&
                        j.ItemGroupId == ItemGroup.Id))
                    .ToList();

                foreach (var component in components)
                {
                    var componentItems = component.Items
                        .Where(i => !i.IsDeleted)
                        .ToList();

                    // Component item ids are matched against node items, so inactive or deleted
                    // items do not count as usable.
                    List<Item> compositeComponentItems = ValidationContext.NodeSettings.Items
                        .Where(i =>
                            i.IsActive &&
                            !i.IsDeleted &&
                            componentItems.Exists(j => j.ItemId == i.Id))
                        .ToList();

                    if (compositeComponentItems.IsNullOrEmpty())
                    {
                        AddSimpleValidationMessage(string.Format(
                            ValidationMessages.ComboComponentDoesNotHaveAnyActiveItems,
                            component.Name), ValidationMessageSeverity.Error);
                    }
                }
            }
        }
    }
}
