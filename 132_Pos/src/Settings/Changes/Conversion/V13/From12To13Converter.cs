/*
 * Runs the version 12 to 13 conversions over one changeset. Clock-in buttons become unassigned,
 * new kiosk terminals are dropped, and Kiosk is removed from the valid terminal types of
 * promotions, loyalty rewards, surcharges, receipt messages and loyalty bonus events. Settings
 * reach the kiosk conversions through lambdas that read a thread-static field.
 */
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V13
{
    internal class From12To13Converter : IChangesetConverter
    {
        [System.ThreadStatic]
        private static ILocationSettings _settings;

        /// <summary>
        /// The list is static and built once, so the same conversion instances serve every call;
        /// per-call settings flow only through _settings.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new ClockInConversion(),
            new KioskTerminalRemovalConversion("$/Terminals", () => _settings),
            new KioskValidTerminalTypeConversion("$/Promotions", () => _settings),
            new KioskValidTerminalTypeConversion("$/LoyaltyRewards", () => _settings),
            new KioskValidTerminalTypeConversion("$/Surcharges", () => _settings),
            new KioskValidTerminalTypeConversion("$/ReceiptMessages", () => _settings),
            new KioskValidTerminalTypeConversion("$/LoyaltyPlans/BonusEvents", () => _settings)
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Reset in finally so the lambdas yield null after the call, even when conversion
                // throws.
                _settings = null;
            }
        }
    }
}
