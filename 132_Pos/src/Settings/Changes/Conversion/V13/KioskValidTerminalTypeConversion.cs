/*
 * Removes Kiosk from the comma-separated ValidTerminalTypes property of new or edited records,
 * once the supplied accessor returns non-null settings.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V13
{
    public class KioskValidTerminalTypeConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;

        [ThreadStatic]
        private static ILocationSettings _settings;

        public KioskValidTerminalTypeConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        private static void RemoveKioskTerminalType(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            var parentItem = (ParentItem)item;
            var validTerminalTypeProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "ValidTerminalTypes");
            // The substring test is only a prefilter: a value such as "KioskLite" passes it,
            // survives the exact match below, and still gets re-joined.
            if (validTerminalTypeProperty == null || !validTerminalTypeProperty.Value.Contains("Kiosk"))
            {
                return;
            }

            // Entries are trimmed and re-joined with comma-space; for example, "Counter,Kiosk,
            // Drive" becomes "Counter, Drive".
            validTerminalTypeProperty.Value = String.Join(", ", validTerminalTypeProperty.Value.Split(',').Select(i => i.Trim()).Where(i => i != "Kiosk"));
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null)
            {
                return;
            }

            RemoveKioskTerminalType(item);
        }
    }
}
