namespace Pos
{
    /// <summary>
    /// The types of keyboard shortcuts.
    /// </summary>
    public enum KeyboardShortcutType : byte
    {
        /// <summary>
        /// Email address shortcuts.
        /// </summary>
        EmailAddress = 0,
        RegularItem = 1,
        ItemNoPricePrompt = 2,
    }
}
