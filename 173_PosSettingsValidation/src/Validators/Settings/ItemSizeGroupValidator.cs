/*
 * Validates an item size group. Each size's item id must reference an existing item, and item ids
 * and sizes must each be unique within the group. Referenced items that are inactive raise
 * warnings, and an item may not appear in any other non-deleted size group. The resolved item ids
 * of this group are gathered first and then compared against the non-deleted sizes of every other
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    public class ItemSizeGroupValidator : NodeSettingsValidator
    {
        private ItemSizeGroup ItemSizeGroup
        {
            get { return (ItemSizeGroup)Target; }
        }

        public ItemSizeGroupValidator(ValidationContext validationContext) : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            ValidateChildCollection(ItemSizeGroup.ItemSizes, i => i.ItemId, i => i.Items, "ItemId", DataType.Item);

            // Item ids and sizes use separate validators, so a repeated item and a repeated size
            // are reported independently.
            var sizeValidator = UniqueWithinCollectionValidator.Create((ItemSize i) => i.ItemId);
            if (!sizeValidator.Validate(ItemSizeGroup.ItemSizes))
            {
                AddMessages(sizeValidator.Messages);
            }

            var sizesValidator = UniqueWithinCollectionValidator.Create((ItemSize i) => i.Size);
            if (!sizesValidator.Validate(ItemSizeGroup.ItemSizes))
            {
                AddMessages(sizesValidator.Messages);
            }

            // Only ids that resolve to an existing item are collected, so an unknown id never
            // leads to the cross-group error below.
            var itemIdsInGroup = new HashSet<int>();
            foreach (var itemSize in ItemSizeGroup.ItemSizes.WhereNotDeleted())
            {
                var item = ValidationContext.GetKeyedSettingsObject(i => i.Items, itemSize.ItemId, false);
                if (item != null)
                {
                    itemIdsInGroup.Add(itemSize.ItemId);

                    if (!item.IsActive)
                    {
                        var message = string.Format(ValidationMessages.ItemIsInactive, item.Name);
                        AddSimpleValidationMessage(ItemSizeGroup, message, ValidationMessageSeverity.Warning);
                    }
                }
            }

            // The current group is excluded by Id so it is not compared with itself. Deleted
            // groups are skipped.
            var otherItemSizeGroups = ValidationContext.NodeSettings.ItemSizeGroups.Where(i => !i.IsDeleted && i.Id != this.ItemSizeGroup.Id);
            foreach (var otherItemSizeGroup in otherItemSizeGroups)
            {
                foreach (var otherItemSize in otherItemSizeGroup.ItemSizes.WhereNotDeleted())
                {
                    // One error is raised per matching size in each other group. For example, an
                    // item also found in groups B and C gives two errors.
                    if (itemIdsInGroup.Contains(otherItemSize.ItemId))
                    {
                        // Falls back to the Unknown text when the item lookup returns null.
                        var itemName = ValidationContext.GetKeyedSettingsObject(i => i.Items, otherItemSize.ItemId, false)?.Name ?? ValidationMessages.Unknown;
                        var message = string.Format(ValidationMessages.ItemUsedInOtherItemSizeGroup, itemName, otherItemSizeGroup.Name);
                        AddSimpleValidationMessage(ItemSizeGroup, message, ValidationMessageSeverity.Error);
                    }
                }
            }
        }
    }
}
