/*
 * Validates the references a kitchen video group holds to other settings. It first gathers the
 * non-deleted queue links held directly by the group and those inside each non-deleted routing
 * override, and reports any KitchenQueueId that does not resolve. It then checks each non-deleted
 * routing override by its Type: destination overrides need an existing destination, item overrides
 * need existing items, and item-group overrides need an existing group. Prepaid items, whether
 * listed directly or found through an item group, are rejected. Errors attach to the specific
 * link, item or override that failed rather than to the group.
 */
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class KitchenVideoGroupValidator : NodeSettingsValidator
    {
        private KitchenVideoGroup KitchenVideoGroup { get { return Target as KitchenVideoGroup; } }

        public KitchenVideoGroupValidator(ValidationContext validationContext) 
            : base(validationContext)
        {}

        protected override void ValidateCore()
        {
            // The group's own queue links come first, followed by those of each override. A queue
            // id that appears in both places is looked up, and can be reported, more than once.
            var queues = KitchenVideoGroup.KitchenQueues.WhereNotDeleted()
                .Concat(KitchenVideoGroup.RoutingOverrides.WhereNotDeleted().SelectMany(i => i.KitchenQueues.WhereNotDeleted()));

            foreach (var q in queues)
            {
                var kitchenQueue = ValidationContext.GetKeyedSettingsObject<KitchenQueue>(i => i.KitchenQueues, q.KitchenQueueId);
                if (kitchenQueue == null)
                    AddIdNotFoundError(q, q.KitchenQueueId, "KitchenQueueId", DataType.KitchenQueue);
            }

            ValidateRoutingOverrides();
        }

        private void ValidateRoutingOverrides()
        {
            var routingOverrides = KitchenVideoGroup.RoutingOverrides.WhereNotDeleted();

            foreach (var routingOverride in routingOverrides)
            {
                // Type decides which concrete class the override is cast to, so a Type that does
                // not match the runtime class throws InvalidCastException. A Type not listed here
                // falls through with no checks.
                switch (routingOverride.Type)
                {
                    case KitchenVideoGroupRoutingOverrideType.KitchenVideoGroupDestinationRoutingOverride:
                        var destRoutingOverride = (KitchenVideoGroupDestinationRoutingOverride) routingOverride;
                        var destination = ValidationContext.GetKeyedSettingsObject<Destination>(i => i.Destinations, destRoutingOverride.DestinationId);
                        if (destination == null)
                        {
                            AddIdNotFoundError(destRoutingOverride, destRoutingOverride.DestinationId, "DestinationId", DataType.Destination);
                        }
                        break;
                    case KitchenVideoGroupRoutingOverrideType.KitchenVideoGroupItemRoutingOverride:
                        var itemRoutingOverride = (KitchenVideoGroupItemRoutingOverride)routingOverride;
                        // This flag limits the prepaid error to the first prepaid item in each
                        // override. For example, three prepaid items give one error, attached to
                        // the first of them, while every missing item id still gets its own error.
                        bool prepaidErrorDisplayed = false;
                        foreach (var item in itemRoutingOverride.Items.WhereNotDeleted())
                        {
                            var itemSetting = ValidationContext.GetKeyedSettingsObject<Item>(i => i.Items, item.ItemId);
                            if (itemSetting == null)
                            {
                                AddIdNotFoundError(item, item.ItemId, "ItemId", DataType.Item);
                            }
                            else if (itemSetting.Type == ItemType.Prepaid && !prepaidErrorDisplayed)
                            {
                                prepaidErrorDisplayed = true;
                                AddSimpleValidationMessage(item, ValidationMessages.PrepaidItemsCannotBeUsedWithKitchenVideoGroups, ValidationMessageSeverity.Error);
                            }
                        }
                        break;
                    case KitchenVideoGroupRoutingOverrideType.KitchenVideoGroupItemGroupRoutingOverride:
                        var itemGroupRoutingOverride = (KitchenVideoGroupItemGroupRoutingOverride) routingOverride;
                        var itemGroup = ValidationContext.GetKeyedSettingsObject<ItemGroup>(i => i.ItemGroups, itemGroupRoutingOverride.ItemGroupId);
                        if (itemGroup == null)
                        {
                            AddIdNotFoundError(itemGroupRoutingOverride, itemGroupRoutingOverride.ItemGroupId, "ItemGroupId", DataType.ItemGroup);
                        }
                        else if (itemGroup.ContainsPrepaidItem(ValidationContext))
                        {
                            AddSimpleValidationMessage(itemGroupRoutingOverride, ValidationMessages.PrepaidItemsCannotBeUsedWithKitchenVideoGroups, ValidationMessageSeverity.Error);
                        }
                        break;
                }
            }
        }
    }
}
