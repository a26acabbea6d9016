namespace Pos
{
    /// <summary>
    /// The methods for choosing the modifiers of a menu.
    /// </summary>
    public enum MenuModifierMethod : sbyte
    {
        /// <summary>
        /// Menu modifiers.
        /// </summary>
        MenuModifiers = 0,

        /// <summary>
        /// Item modifiers.
        /// </summary>
        ItemModifiers = 1,
        RunChoiceEngine = 2,
        RunQuickComboEngine = 3,
        ButtonPreference = 4,
        ScreenModifier = 5,
        MenuLevel = 6,
        ItemLevel = 7,
    }
}
