/*
 * Fills in OrderTotalType on tax items where it is missing or empty. It chooses OrderTotal when
 * ExemptionEnabled parses as true and None otherwise. Execute reloads the per-thread changeset
 * from the delegate and skips the item when it is null; the changeset is not used beyond that
 * check. SetDefaultTaxesOrderTotalType handles only non-deleted propertied items.
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using OrderTotalType = Pos.OrderTotalType;

    using System;
    using Syrator.Foundation;
    using System.Linq;

    /// <summary>
    /// Updates Taxes in settings to include a field called OrderTotalType with the enumerated value OrderTotal if ExemptionEnabled is true, or to OrderTotalType.None if ExemptionEnabled is false.
    /// </summary>
    public class TaxesOrderTotalTypeConversion : ChangesetConversion
    {
        private readonly Func<Changeset> _getChangeset;
        [System.ThreadStatic]
        private static Changeset _changeset;

        public TaxesOrderTotalTypeConversion(string path, Func<Changeset> getChangeset)
            : base(path)
        {
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _changeset = _getChangeset();
            if (_changeset == null)
            {
                return;
            }

            SetDefaultTaxesOrderTotalType(item);
        }

        private void SetDefaultTaxesOrderTotalType(Item item)
        {
            if (item.Type == ItemType.Delete )
            {
                return;
            }

            PropertiedItem taxItem = item as PropertiedItem;
            if (taxItem == null) return;

            var taxOrderTotalTypeProperty = taxItem.Properties.FirstOrDefault(x => x.Name == "OrderTotalType");
            // An OrderTotalType property that exists with an empty value stays in the list, and a
            // second one is added after it.
            if (string.IsNullOrEmpty(taxOrderTotalTypeProperty?.Value))
            {
                var exemptionEnabled = taxItem.Properties.FirstOrDefault(x => x.Name == "ExemptionEnabled")?.Value;

                // The TryParse result is ignored, so a missing, null or unparsable
                // ExemptionEnabled leaves isExemptionEnabled false. Parsing ignores case, so
                // "True" and "true" both select OrderTotal.
                bool.TryParse(exemptionEnabled, out bool isExemptionEnabled);

                if (isExemptionEnabled)
                {
                    // The enum is stored as its member name through ToString.
                    taxItem.Properties.Add(new Property("OrderTotalType", OrderTotalType.OrderTotal.ToString()));
                }
                else
                {
                    taxItem.Properties.Add(new Property("OrderTotalType", OrderTotalType.None.ToString()));
                }

            }
        }
    }
}
