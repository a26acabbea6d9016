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
            // Always reports a change, even when every default code already exists.
            return true;
        }

        private void AddDefaultModifiers(ILocationSettings settings)
        {
            ModifierCodes modifierSettings = settings.ModifierCodes;
            // Fifteen default codes keyed 0 to 14; each key matches the code's own id.
            ModifierCodes defaultModifierCodes = new ModifierCodes()
            {
                { 0, new ModifierCode(
                        0, 
                        ModCodeType.Standard,
                        "None",
                        true,
                        "",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default)},

                { 1, new ModifierCode(
                        1,
                        ModCodeType.Standard,
                        "With",
                        true,
                        "",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 2, new ModifierCode(
                    2,
                    ModCodeType.IngredientOnly,
                    "No",
                    true,
                    "NO",
                    ModCodeIngredientType.Required,
                    ModCodeChargeType.Credit) },

                { 3, new ModifierCode(
                        3,
                        ModCodeType.Standard,
                        "Extra",
                        true,
                        "XT",
                        ModCodeIngredientType.Required,
                        ModCodeChargeType.Default) },

                { 4, new ModifierCode(
                        4,
                        ModCodeType.Standard,
                        "Side",
                        true,
                        "SD",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 5, new ModifierCode(
                        5,
                        ModCodeType.Combo,
                        "Substitute",
                        true,
                        "SB",
                        ModCodeIngredientType.Forbidden,
                        ModCodeChargeType.Default) },

                { 6, new ModifierCode(
                        6,
                        ModCodeType.For,
                        "For",
                        true,
                        "FOR",
                        ModCodeIngredientType.Required,
                        ModCodeChargeType.Default) },

                { 7, new ModifierCode(
                        7,
                        ModCodeType.Standard,
                        "Substitute Extra",
                        true,
                        "SBXT",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 8, new ModifierCode(
                        8, 
                        ModCodeType.Standard,
                        "Substitute Side",
                        true,
                        "SBSD",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 9, new ModifierCode(
                        9,
                        ModCodeType.Standard,
                        "Light",
                        true,
                        "LT",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Reduced) },

                { 10, new ModifierCode(
                        10,
                        ModCodeType.Standard,
                        "Heavy",
                        true,
                        "HV",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 11, new ModifierCode(
                        11,
                        ModCodeType.Standard,
                        "Only",
                        true,
                        "ONLY",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 12, new ModifierCode(
                        12,
                        ModCodeType.Standard,
                        "Half",
                        true,
                        "1/2",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 13, new ModifierCode(
                        13,
                        ModCodeType.Standard,
                        "Quarter",
                        true,
                        "1/4",
                        ModCodeIngredientType.Any,
                        ModCodeChargeType.Default) },

                { 14, new ModifierCode(
                        14,
                        ModCodeType.Standard,
                        "Add",
                        true,
                        "ADD",
                        ModCodeIngredientType.Forbidden,
                        ModCodeChargeType.Default) },
            };

            // Only missing keys are added, so existing codes with the same key keep their
            // settings.
            foreach (KeyValuePair<int, ModifierCode> kvp in defaultModifierCodes)
            {
                if (!modifierSettings.ContainsKey(kvp.Key))
                {
                    modifierSettings.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }
}
