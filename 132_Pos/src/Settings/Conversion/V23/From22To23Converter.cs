/*
 * Converts version 22 location settings to version 23 by patching the loaded settings object,
 * partly with values read again from the raw settings XML. Execute loads the XML once into an
 * XmlReader. It then runs the modifier routing, prepaid item, modifier code and receipt message
 * steps in that order. Steps record any change through the shared _changed flag, which Execute
 * returns.
 */
using System.Linq;
using Syrator.Foundation;
using Pos.Clients;
using Syrator.Collections.Generic;
using System.Collections.Generic;

namespace Pos.Settings.Conversion.V23
{
    using Item = Pos.Item;
    using ModifierRoutingOptions = Pos.ModifierRoutingOptions;
    using PrepaidItemProcessor = Pos.PrepaidItemProcessor;

    internal class From22To23Converter : ISettingsConverter
    {
        private bool _changed;

        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateModifierRouting(settings, xmlReader);
            UpdatePrePaidItemOptions(settings);
            UpdateModifierCodes(settings);
            UpdateReceiptMessagesToPrinterMessages(settings, xmlReader);

            return _changed;
        }

        private void UpdateModifierCodes(ILocationSettings settings)
        {
            foreach (ModifierCode modifierCode in settings.ModifierCodes.Values)
            {
                // Only the entry whose Id matches ModifierCode.Default and is not yet deleted is
                // marked. It stays in the collection as a deleted entry rather than being removed.
                if (modifierCode.Id == ModifierCode.Default.Id && !modifierCode.IsDeleted)
                {
                    // When the Default key is deleted in the settings file, it is still downloaded 
                    // from the registers until and unless Enterprise intentionally downloads settings.
                    // So for stations that wasn't uninstalled or didn't receive the conversion, they
                    // stick with Default and retain Default key after downloads happen. The fix is to
                    // delete it.
                    modifierCode.IsDeleted = true;
                }
            }
            // The flag is set after the loop whatever it found, so Execute of this converter
            // returns true on every run.
            _changed = true;
        }
        private void UpdateModifierRouting(ILocationSettings settings, XmlReader xmlReader)
        {
            XmlReader itemsReader = xmlReader.GetObjectReader("Items");

            // Nothing is done when the XML has no Items element or the settings hold no items.
            if (itemsReader == null || !settings.Items.Any())
            { 
                return;
            }
            itemsReader.ReadChildren(i =>
            {
                // Each Items child is read for its Id and RouteSeparately flag. A missing Id reads
                // as 0 and a missing flag as false. An unflagged entry, or an Id with no matching
                // settings item, is skipped.
                int id = itemsReader.ReadInt32("Id", 0);
                bool routeSeparately = itemsReader.ReadBoolean("RouteSeparately", false);

                if (!routeSeparately)
                {
                    return;
                }

                Item item;
                if (!settings.Items.TryGetValue(id, out item))
                {
                    return;
                }

                item.ModifierRouting = ModifierRoutingOptions.RouteSeparately;

                _changed = true;
            });
        }

        private void UpdatePrePaidItemOptions(ILocationSettings settings)
        {
            PrepaidItemOptions prepaidItem = settings.Options.PrepaidItem;

            // Only the InComm processor has its options cast to InCommPrepaidItemOptions; any
            // other processor leaves this step without change.
            if (prepaidItem.Processor != PrepaidItemProcessor.InComm)
            {
                return;
            }

            InCommPrepaidItemOptions inCommOptions = (InCommPrepaidItemOptions)prepaidItem.ProcessorOptions;

            if (!string.IsNullOrEmpty(inCommOptions.StoreId) && inCommOptions.StoreId != "0000000")
            {
                return;
            }

            // An empty StoreId, or one equal to the seven-zero string, is replaced with the first
            // seven characters of LocationId formatted with the "N" specifier. Any other StoreId
            // is kept.
            inCommOptions.StoreId = settings.LocationId.ToString("N").Substring(0, 7);
            _changed = true;
        }
        private void UpdateReceiptMessagesToPrinterMessages(ILocationSettings settings, XmlReader xmlReader)
        {
            //we need to add ReceiptMessages to the PrinterMessages as this is where that can now be found.
            List<PrinterMessage> receiptMessages = xmlReader.ReadObjectList<List<PrinterMessage>, PrinterMessage>("ReceiptMessages", "ReceiptMessage");
            // When the XML has no ReceiptMessages element, the list is null and PrinterMessages is
            // left as it is.
            if (receiptMessages == null)
            {
                return;
            }
            // Each moved message is added under its own Id as the key.
            settings.PrinterMessages.AddRange(receiptMessages.Select(x => new KeyValuePair<int, PrinterMessage>(x.Id, x)));
        }
    }
}
