/*
 * Upgrades a changeset from version 14 to 15 by passing it with a static list of seven conversions
 * to a ChangesetConverter. The settings for the run are stored in a thread-static field that the
 * lambdas in the list read. The field is reset to null once the converter returns or throws.
 */
using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 14 to 15. This is performed
    /// by analyzing the xml elements and making the appropriate changes.
    /// </summary>
    internal class From14To15Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// Two entries target the same KeyIngredientSummaries path; the PropertyNameConversion
        /// entry is built from fixed names and takes no settings getter.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new PropertyNameConversion("$/KitchenQueues/KeyIngredientSummaries", "Location", "Column"),
            new KitchenQueueKeyIngredientConverter("$/KitchenQueues/KeyIngredientSummaries", () => _settings),
            new IncludedModifierPositionConversion("$/Items", () => _settings),
            new LaneConversion("$/Lanes", () => _settings),  
            new MenuConversion("$/Menus", () => _settings),
            new TenderConversion("$/Tenders", () => _settings),
            new ModifierGroupItemConversion("$/ModifierGroups", () => _settings),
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
                _settings = null;
            }
        }
    }
}
