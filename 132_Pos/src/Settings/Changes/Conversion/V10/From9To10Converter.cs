using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V10;

namespace Pos.Settings.Changes.Conversion.V10
{
    using Options = Pos.Options;

    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 9 to 10.
    /// </summary>
    internal class From9To10Converter : IChangesetConverter
    {
        /// <summary>
        /// Thread-static so that each thread running a conversion sees the settings it passed in;
        /// the lambdas in the shared conversion list read this field when they run.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new LocationTimeZoneIdConversion("$/Options/Location", () => _settings),
            new PromotionCodeButtonBehaviorConversion("$/Panels/Controls", () => _settings),
            new PromotionCanSpanMultipleSeatsConversion("$/Promotions"),
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                // Set before the converter runs, because the conversions read the settings through
                // the lambdas during Execute.
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Cleared in finally so a later run on this thread never sees stale settings, even
                // when a conversion throws.
                _settings = null;
            }
        }
    }
}
