/*
 * Upgrades settings from version 17 to version 18 by making auto-numbering show on chits, kitchen
 * and the order list whenever auto-numbering is on. Execute ignores the xml.
 */
using Syrator.Foundation;
using Pos.Globalization;
using Pos.Settings.Layout.Buttons;

namespace Pos.Settings.Conversion.V18
{
    internal class From17To18Converter : ISettingsConverter
    {
        private bool _changed;

        #region Implementation of ISettingsConverter

        public bool Execute(ILocationSettings settings, string xml)
        {
            UpdateAutoNumberingShowSettings(settings);
            return _changed;
        }

        #endregion

        private void UpdateAutoNumberingShowSettings(ILocationSettings settings)
        {
            if (settings.Options.Ordering.AutoNumbering.UseAutoNumbering) {
                // All three flags are set together only when at least one is off. If all are
                // already on, _changed stays false.
                if (!settings.Options.Ordering.AutoNumbering.ShowOnChits ||
                    !settings.Options.Ordering.AutoNumbering.ShowOnKitchen ||
                    !settings.Options.Ordering.AutoNumbering.ShowOnOrderList) {
                    settings.Options.Ordering.AutoNumbering.ShowOnChits = settings.Options.Ordering.AutoNumbering.ShowOnKitchen = settings.Options.Ordering.AutoNumbering.ShowOnOrderList = true;
                    _changed = true;
                }
            }
        }
    }
}
