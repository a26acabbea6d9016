/*
 * Checks a printer group against the rest of the node settings. Every non-deleted printer entry
 * must point to an existing printer that is a kitchen printer. This covers entries listed directly
 * on the group and entries inside non-deleted routing overrides. After that, each routing override
 * is checked by its type: a destination target must exist, override items must exist and must not
 * be prepaid, and an item group must exist and contain no prepaid item. All lookups go through
 * ValidationContext.GetKeyedSettingsObject, and every failure only adds a message.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using System.Linq;

    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    #endregion

    internal class PrinterGroupValidator : NodeSettingsValidator
    {
        #region Properties

        private PrinterGroup PrinterGroup => Target as PrinterGroup;

        #endregion

        #region Constructors

        public PrinterGroupValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        #endregion

        #region Methods

        protected override void ValidateCore()
        {
            // Direct printers and override printers go through one loop. Printers under a deleted
            // override are skipped even when the printers themselves are not deleted.
            foreach (var printer in
                PrinterGroup.Printers.WhereNotDeleted().Concat(
                    PrinterGroup.RoutingOverrides.WhereNotDeleted().SelectMany(i => i.Printers.WhereNotDeleted())))
            {
                Printer printerLookup =
                    ValidationContext.GetKeyedSettingsObject<Printer>(i => i.Printers, printer.PrinterId);

                // A missing printer gets an ID-not-found error. A printer that exists but is not a
                // kitchen printer gets a separate invalid-printer error.
                if (printerLookup == null)
                {
                    AddIdNotFoundError(printer, printer.PrinterId, nameof(PrinterGroupPrinter.PrinterId), DataType.PrinterId);
                }
                else if (!printerLookup.IsKitchen)
                {
                    ValidationMessage message = new SimpleValidationMessage(printer, 0, ValidationMessages.InvalidPrinterGroupPrinterPrinterId, ValidationMessageSeverity.Error);
                    AddMessage(message);
                }
            }

            ValidateRoutingOverrides();
        }


        private void ValidateRoutingOverrides()
        {
            foreach (PrinterGroupRoutingOverride routingOverride in PrinterGroup.RoutingOverrides.WhereNotDeleted())
            {
                // A routing override type without a case here gets no target check.
                switch (routingOverride.Type)
                {
                    case PrinterGroupRoutingOverrideType.Destination:
                        // The cast relies on Type matching the runtime class. Otherwise it throws
                        // InvalidCastException.
                        PrinterGroupDestinationRoutingOverride destinationOverride = (PrinterGroupDestinationRoutingOverride)routingOverride;
                        Destination destination = ValidationContext.GetKeyedSettingsObject<Destination>(i => i.Destinations, destinationOverride.DestinationId);
                        if (destination == null)
                        {
                            AddIdNotFoundError(destinationOverride, destinationOverride.DestinationId, nameof(PrinterGroupDestinationRoutingOverride.DestinationId), DataType.DestinationId);
                        }

                        break;
                    case PrinterGroupRoutingOverrideType.Item:
                        PrinterGroupItemRoutingOverride itemOverride = (PrinterGroupItemRoutingOverride)routingOverride;
                        // The flag is reset for each override, so an item override reports at most
                        // one prepaid error, attached to the first prepaid item. Example: three
                        // prepaid items produce one message, while each missing item still reports
                        // its own error.
                        bool prepaidMessageAdded = false;

                        foreach (PrinterGroupItemRoutingOverrideItem item in itemOverride.Items.WhereNotDeleted())
                        {
                            Item itemLookup = ValidationContext.GetKeyedSettingsObject<Item>(i => i.Items, item.ItemId);

                            if (itemLookup == null)
                            {
                                AddIdNotFoundError(item, item.ItemId, nameof(PrinterGroupItemRoutingOverrideItem.ItemId), DataType.ItemId);
                                continue;
                            }

                            if (itemLookup.Type == ItemType.Prepaid && !prepaidMessageAdded)
                            {
                                prepaidMessageAdded = true;

                                AddSimpleValidationMessage(
                                    item,
                                    ValidationMessages.PrepaidItemsCannotBeUsedWithPrinterGroups,
                                    ValidationMessageSeverity.Error);
                            }
                        }

                        break;
                    case PrinterGroupRoutingOverrideType.ItemGroup:
                        PrinterGroupItemGroupRoutingOverride itemGroupOverride = (PrinterGroupItemGroupRoutingOverride)routingOverride;
                        ItemGroup itemGroup = ValidationContext.GetKeyedSettingsObject<ItemGroup>(i => i.ItemGroups, itemGroupOverride.ItemGroupId);
                        if (itemGroup == null)
                        {
                            AddIdNotFoundError(itemGroupOverride, itemGroupOverride.ItemGroupId, nameof(PrinterGroupItemGroupRoutingOverride.ItemGroupId), DataType.ItemGroupId);
                        }
                        else
                        {
                            // An existing item group that contains a prepaid item gets one error,
                            // attached to the override itself rather than to an item.
                            if (itemGroup.ContainsPrepaidItem(ValidationContext))
                            {
                                AddSimpleValidationMessage(
                                    itemGroupOverride,
                                    ValidationMessages.PrepaidItemsCannotBeUsedWithPrinterGroups,
                                    ValidationMessageSeverity.Error);
                            }
                        }

                        break;
                }
            }
        }

        #endregion
    }
}
