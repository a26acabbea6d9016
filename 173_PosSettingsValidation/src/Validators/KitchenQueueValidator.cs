/*
 * Validates a kitchen queue through four checks that always run in the same order: the master bump
 * setting, the child queue references, the views used by load-balance overrides, and the on-bump
 * printer. Each check only adds error messages, so a failure never stops the later checks. Lookups
 * of views, printers and keyed objects all go through the shared ValidationContext.
 */
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class KitchenQueueValidator : NodeSettingsValidator
    {
        private KitchenQueue KitchenQueue { get { return Target as KitchenQueue; } }

        public KitchenQueueValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            ValidateMasterBumpLocationSettings();

            ValidateChildCollection(KitchenQueue.KitchenQueues, i => i.KitchenQueueId, i => i.KitchenQueues, "KitchenQueueId", DataType.KitchenQueue);
            ValidateKitchenDisplaysConfiguredForOverrides();
            ValidateOnBumpPrinter();
        }

        private void ValidateMasterBumpLocationSettings()
        {
            // When LimitByKitchenQueues is set, at least one non-deleted child queue is required.
            // All returns true on an empty list, so a queue with no children also fails.
            if (KitchenQueue.LimitByKitchenQueues)
            {
                if (KitchenQueue.KitchenQueues.All(x=>x.IsDeleted))
                {
                    var error = string.Format(ValidationMessages.ValidateMasterBumpLocationError, KitchenQueue.Name);
                    AddSimpleValidationMessage(KitchenQueue, error, ValidationMessageSeverity.Error);
                }
            }
        }

        private void ValidateKitchenDisplaysConfiguredForOverrides()
        {
            // There is nothing to check when the queue has no overrides or every override is
            // deleted.
            if (!KitchenQueue.LoadBalanceOverrides.Any() || KitchenQueue.LoadBalanceOverrides.All(x => x.IsDeleted))
                return;

            // The views that belong to this queue are the non-deleted ones whose QueueId equals
            // the queue's Id. The query is deferred, so it runs again for every Count call below.
            var queueViews = ValidationContext.NodeSettings.KitchenViews.Where(x => !x.IsDeleted && x?.QueueId == KitchenQueue.Id);
            foreach (var queueOverride in KitchenQueue.LoadBalanceOverrides.Where(x => !x.IsDeleted))
            {
                foreach (var overrideView in queueOverride.KitchenViews.Where(x => !x.IsDeleted))
                {
                    // Every non-deleted view of every active override must be one of this queue's
                    // views. Each view that is not adds its own error, naming the view (or an
                    // empty string if it cannot be found) and the override.
                    if (queueViews.Count(x => x.Id == overrideView.Id) == 0)
                    {
                        var kitchenView = ValidationContext.GetKeyedSettingsObject<KitchenView>(i => i.KitchenViews, overrideView.Id);
                        var error = string.Format(ValidationMessages.KitchenViewForOverrideIsNotInQueue, kitchenView?.Name ?? string.Empty, queueOverride.Name);
                        AddSimpleValidationMessage(KitchenQueue, error, ValidationMessageSeverity.Error);
                    }
                }
            }
        }

        private void ValidateOnBumpPrinter()
        {
            if (ValidationContext == null)
                return;

            // A null printer id means nothing prints on bump. A set id must resolve to a printer
            // that is not deleted, and a deleted printer is reported the same way as a missing
            // one.
            if (KitchenQueue.OnBumpPrintToPrinterId.HasValue)
            {
                var printer = ValidationContext.GetKeyedSettingsObject<Printer>(i => i.Printers, KitchenQueue.OnBumpPrintToPrinterId.Value);
                if (printer == null || printer.IsDeleted)
                {
                    AddIdNotFoundError(KitchenQueue.OnBumpPrintToPrinterId.Value, "OnBumpPrintToPrinterId", DataType.Printer);
                }
            }
        }
    }
}
