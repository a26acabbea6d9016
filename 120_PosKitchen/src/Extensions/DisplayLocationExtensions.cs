/*
 * Translates the stored key-ingredient summary display location into the kitchen's own location
 * enum, mapping each value to the member of the same name.
 */
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class DisplayLocationExtensions
    {
        #region Conversions

        public static KeyIngredientLocations ToKitchenKeyIngredientLocation(
            this KeyIngredientSummaryDisplayLocation summaryDisplayLocation)
        {
            // Each of the nine named locations maps to its namesake. Any other value, such as an
            // integer cast to the enum that matches no member, falls through to All rather than
            // None.
            switch (summaryDisplayLocation)
            {
                case KeyIngredientSummaryDisplayLocation.None:
                    return KeyIngredientLocations.None;
                case KeyIngredientSummaryDisplayLocation.Top:
                    return KeyIngredientLocations.Top;
                case KeyIngredientSummaryDisplayLocation.Bottom:
                    return KeyIngredientLocations.Bottom;
                case KeyIngredientSummaryDisplayLocation.Left:
                    return KeyIngredientLocations.Left;
                case KeyIngredientSummaryDisplayLocation.Right:
                    return KeyIngredientLocations.Right;
                case KeyIngredientSummaryDisplayLocation.Modifiers:
                    return KeyIngredientLocations.Modifiers;
                case KeyIngredientSummaryDisplayLocation.Exclusions:
                    return KeyIngredientLocations.Exclusions;
                case KeyIngredientSummaryDisplayLocation.Instructions:
                    return KeyIngredientLocations.Instructions;
                case KeyIngredientSummaryDisplayLocation.Brands:
                    return KeyIngredientLocations.Brands;
                default:
                    return KeyIngredientLocations.All;
            }
        }

        #endregion Conversions
    }
}
