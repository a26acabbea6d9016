using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// Text of order entries as the screens, receipts and loyalty providers show it.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// The modifier's description after the name of its modifier code ("No Onions"), or after
        /// the code's abbreviation when asked and the code has one. A modifier with no code, or a
        /// code the settings do not hold, shows its description alone.
        /// </summary>
        public static string GetFullDescription(OrderItemModifier modifier, bool useAbbreviation = false)
        {
            var modifierCode = modifier.ModifierCodeId == 0 ? null : PosWindowsClient.ClientInterface?.Settings?.ModifierCodes.GetById(modifier.ModifierCodeId);
            if (modifierCode == null)
            {
                return modifier.Description;
            }

            string code = useAbbreviation && !string.IsNullOrEmpty(modifierCode.Abbreviation) ? modifierCode.Abbreviation : modifierCode.Name;
            return string.IsNullOrEmpty(code) ? modifier.Description : code + " " + modifier.Description;
        }
    }
}
