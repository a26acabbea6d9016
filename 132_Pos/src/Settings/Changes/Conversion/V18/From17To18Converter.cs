/*
 * Converts a version 17 changeset to version 18 the same way as the earlier step. The settings
 * passed to Execute sit in a thread-static field, cleared in finally, while the static list's
 * conversions read them through lambdas during converter.Execute. Two of the four entries target
 * the LoyaltyRewards path.
 */
using System;
using System.Collections.Generic;
using Pos.Settings.Changes.Conversion.V16;

namespace Pos.Settings.Changes.Conversion.V18
{
    public class From17To18Converter : IChangesetConverter
    {
        public void Execute(Changeset changeset,
            ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }

        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions =
            new List<ChangesetConversion>
            {
                new LoyaltyRewardConversion("$/LoyaltyRewards", () => _settings),
                new IgnoredPropertyConversion("$/LoyaltyRewards", "PrintOnMemberSummary"),
                new RegisterTerminalExcludeFromTopologyConversion("$/Terminals", () => _settings),
                new SetDefaultPanelNameLayoutConversion("$/Panels", () => _settings)
            };
    }
}
