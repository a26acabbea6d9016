/*
 * Makes sure every non-deleted propertied item under the conversion's path carries
 * CanApplyPaymentsOnBehalfOfSelfBankingEmployee, defaulting it to "False" when it is absent.
 * Execute reloads the per-thread settings from the delegate and skips the item when they are null,
 * although the added value does not depend on them.
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using System;
    using Syrator.Foundation;

    public class CanApplyPaymentsForSelfBankingConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        private string _propNameForCanApplyPayments = "CanApplyPaymentsOnBehalfOfSelfBankingEmployee";

        public CanApplyPaymentsForSelfBankingConversion(string path, Func<ILocationSettings> getSettings)
            : base(path)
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

            UpdateCanApplyPayments(item);
        }

        private void UpdateCanApplyPayments(Item item)
        {
            if (item.Type == ItemType.Delete)
            {
                return;
            }

            if (!(item is PropertiedItem propertiedItem))
            {
                return;
            }

            // An item that already has the property keeps it, whatever its value, so repeated runs
            // add nothing.
            var hasProperty = propertiedItem.Properties.Exists(p => p.Name == _propNameForCanApplyPayments);
            if (hasProperty)
            {
                return;
            }

            // The value is stored as text; bool.TryParse reads "False" as false.
            var canApplyPaymentsProp = new Property(_propNameForCanApplyPayments, "False");
            propertiedItem.Properties.Add(canApplyPaymentsProp);
        }


    }
}
