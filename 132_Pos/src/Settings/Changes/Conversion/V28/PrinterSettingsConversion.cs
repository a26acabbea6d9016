/*
 * Copies the chit ConsolidateLikeItems setting onto the kitchen printers in the same changeset.
 * Execute needs non-null settings and a non-null changeset, finds the changeset's Printers target
 * and reads the chit item's flag. For each printer it judges to be a kitchen printer outside the
 * one excluded model, it then adds the flag unless the printer already has one.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V28;

namespace Pos.Settings.Changes.Conversion.V28
{
    public class PrinterSettingsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;

        public PrinterSettingsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            var settings = _getSettings();
            var changeset = _getChangeset();

            if (settings is null || changeset is null)
            {
                return;
            }

            // Takes the first top-level item that is a TargetItem named Printers; non-target items
            // become null through the as-cast and are passed over.
            var printerItem = changeset.Items.Select(x => x as TargetItem).FirstOrDefault(i => i?.Name == "Printers");

            if (printerItem is null)
            {
                return;
            }

            var propertiedItem = (PropertiedItem)item;
            var isConsolidateLike = propertiedItem.Properties.FirstOrDefault(x => x.Name == "ConsolidateLikeItems")?.Value;
            // Without a ConsolidateLikeItems value that parses as a boolean there is nothing to
            // copy, so no printer is touched.
            if (isConsolidateLike is null || !bool.TryParse(isConsolidateLike, out var isConsolidate))
            {
                return;
            }

            foreach (var printer in printerItem.Children)
            {
                var prop = (PropertiedItem)printer;
                // The kitchen flag may be stored as Kitchen or IsKitchen; whichever comes first is
                // used.
                var isKitchen = prop.Properties.FirstOrDefault(p => (p.Name == "Kitchen" || p.Name == "IsKitchen"))?.Value;
                var model = prop.Properties.FirstOrDefault(p => p.Name == "Model")?.Value;
                if (printer.Type == ItemType.Edit)
                {
                    var printerIdProperty = prop.Properties.FirstOrDefault(p => p.Name == "Id")?.Value;
                    if (printerIdProperty is not null && int.TryParse(printerIdProperty, out int printerId))
                    {
                        // Edit entries with a numeric Id are looked up by Id in the saved
                        // printers. A null Printers collection gives null, and no match gives a
                        // pair with a null value, which the next check rejects.
                        var foundPrinter = settings.Printers?.FirstOrDefault(p => p.Value.Id == printerId);
                        if (foundPrinter.HasValue && foundPrinter.Value.Value is not null)
                        {
                            //If we couldn't find the propert, use what is in settings as many changesets are incomplete
                            if (isKitchen is null)
                            {
                                isKitchen = foundPrinter.Value.Value.IsKitchen.ToString();
                            }
                            if (model is null)
                            {
                                // A missing model is set to the text "Model", which differs from
                                // the excluded model name, so only the kitchen flag then decides.
                                model = "Model";
                            }
                        }
                    }
                }
                // The comparison is case-sensitive against "True", which matches bool.ToString
                // output. Example: a printer with Kitchen="True" and no Model, with a chit value
                // of "false", gets ConsolidateLikeItems="False".
                if (isKitchen == "True" && model != "Epson_TM_L90")
                {
                    // A ConsolidateLikeItems already on the printer is kept, whatever its value.
                    if (prop.Properties.All(x => x.Name != "ConsolidateLikeItems"))
                    {
                        prop.Properties.Add(new Property() { Name = "ConsolidateLikeItems", Value = isConsolidate.ToString() });
                    }
                }
            }
        }
    }
}
