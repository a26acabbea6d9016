/*
 * Seeds fifteen default modifier codes, keyed 0 to 14, into the location's modifier code
 * collection. The defaults are built fresh on each call and copied in key by key. Any key the
 * location already has is skipped, so its existing codes survive unchanged.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Conversion
{
    /// <summary>
    /// Converts a settings object from version 4 to 5.
    /// </summary>
    internal class From4To5Converter : ISettingsConverter
    {
        /// <summary>
        /// Converts <see cref="ILocationSettings"/> from version 4 to 5
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // Convert from version 4 to 5, setup default modifiers
            AddDefaultModifiers(settings);
            // Returns true even when every key already existed and nothing was added, so callers
            // always treat this step as a change.
            return true;
        }

        /// <summary>
        /// There is no version check here, so the defaults are offered whenever the converter runs.
        /// </summary>
        private void AddDefaultModifiers(ILocationSettings settings)
        {
            // The location's own collection is modified in place; the defaults below serve only as
            // a source.
            ModifierCodes modifierSettings = settings.ModifierCodes;
            // Each entry's key equals its first constructor argument. Most entries are Normal
            // codes, while keys 2, 5 and 6 use the No, Sub and For types. Key 2 is the only one
            // charged Never, and key 9 the only one using ChargeForNonIngredients. Keys 2, 3 and 6
            // apply to Ingredients, keys 5 and 14 to NonIngredients, and the rest to Both.
            ModifierCodes defaultModifierCodes = new ModifierCodes()
            {
                { 0, new ModifierCode(
                        0, 
                        ModCodeType.Normal,
                        "None",
                        true,
                        "",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always)},

                { 1, new ModifierCode(
                        1,
                        ModCodeType.Normal,
                        "With",
                        true,
                        "",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 2, new ModifierCode(
                    2,
                    ModCodeType.No,
                    "No",
                    true,
                    "NO",
                    ModCodeIngredientType.Ingredients,
                    ModCodeChargeType.Never) },

                { 3, new ModifierCode(
                        3,
                        ModCodeType.Normal,
                        "Extra",
                        true,
                        "XT",
                        ModCodeIngredientType.Ingredients,
                        ModCodeChargeType.Always) },

                { 4, new ModifierCode(
                        4,
                        ModCodeType.Normal,
                        "Side",
                        true,
                        "SD",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 5, new ModifierCode(
                        5,
                        ModCodeType.Sub,
                        "Substitute",
                        true,
                        "SB",
                        ModCodeIngredientType.NonIngredients,
                        ModCodeChargeType.Always) },

                { 6, new ModifierCode(
                        6,
                        ModCodeType.For,
                        "For",
                        true,
                        "FOR",
                        ModCodeIngredientType.Ingredients,
                        ModCodeChargeType.Always) },

                { 7, new ModifierCode(
                        7,
                        ModCodeType.Normal,
                        "Substitute Extra",
                        true,
                        "SBXT",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 8, new ModifierCode(
                        8, 
                        ModCodeType.Normal,
                        "Substitute Side",
                        true,
                        "SBSD",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 9, new ModifierCode(
                        9,
                        ModCodeType.Normal,
                        "Light",
                        true,
                        "LT",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.ChargeForNonIngredients) },

                { 10, new ModifierCode(
                        10,
                        ModCodeType.Normal,
                        "Heavy",
                        true,
                        "HV",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 11, new ModifierCode(
                        11,
                        ModCodeType.Normal,
                        "Only",
                        true,
                        "ONLY",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 12, new ModifierCode(
                        12,
                        ModCodeType.Normal,
                        "Half",
                        true,
                        "1/2",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 13, new ModifierCode(
                        13,
                        ModCodeType.Normal,
                        "Quarter",
                        true,
                        "1/4",
                        ModCodeIngredientType.Both,
                        ModCodeChargeType.Always) },

                { 14, new ModifierCode(
                        14,
                        ModCodeType.Normal,
                        "Add",
                        true,
                        "ADD",
                        ModCodeIngredientType.NonIngredients,
                        ModCodeChargeType.Always) },
            };

            // Enumeration yields key and code pairs, so each default is offered under its own key.
            foreach (KeyValuePair<int, ModifierCode> kvp in defaultModifierCodes)
            {
                // Only missing keys are added. E.g. a location holding keys 0 and 3 receives the
                // other 13 defaults, and its own codes under 0 and 3 stay as they were, even if
                // they differ from the defaults.
                if (!modifierSettings.ContainsKey(kvp.Key))
                {
                    modifierSettings.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }
}
