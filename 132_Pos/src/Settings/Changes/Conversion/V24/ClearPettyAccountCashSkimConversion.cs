/*
 * Removes the SkimExcessCash property from petty account items in a changeset. Execute fetches the
 * settings and the changeset through getters supplied by the converter, then hands the item to the
 * helper. The helper edits the item's property list in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V24;

namespace Pos.Settings.Changes.Conversion.V24
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="ClearPettyAccountCashSkimConversion"/>.
    /// </summary>
    internal class ClearPettyAccountCashSkimConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;
        private bool _isNewTargetItem;

        public ClearPettyAccountCashSkimConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();

            // Only a null changeset stops the removal; the settings are stored but a null value
            // does not skip the item here.
            if (_changeset == null)
            {
                return;
            }

            ClearPettyAccountCashSkim(item);
        }

        #endregion ChangesetConversion Overrides

        #region From24 Conversions

        private void ClearPettyAccountCashSkim(Item item)
        {
            // Any PropertiedItem that is not a Delete qualifies, not only Edit and New. The type
            // test comes first, so the later as-cast always yields a value.
            if (item is PropertiedItem && item.Type != ItemType.Delete)
            {
                var parent = item as PropertiedItem;
                // Null-conditional access makes a null property list compare as false, so such
                // items are skipped along with empty ones.
                if (parent?.Properties?.Count > 0)
                {                   
                    // Only the first SkimExcessCash match is removed.
                    var skimExcessCashProperty = parent.Properties.FirstOrDefault(property => property.Name == "SkimExcessCash");
                    if (skimExcessCashProperty != null)
                    {
                        parent.Properties.Remove(skimExcessCashProperty);
                    }
                }
            }
        }

        #endregion From24 Conversions
    }
}
