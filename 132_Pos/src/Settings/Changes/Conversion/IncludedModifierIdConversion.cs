namespace Pos.Settings.Changes.Conversion
{
    /// <summary>
    /// Gives an included modifier saved without an id one derived from its item and modifier group
    /// ids, so the same pair always gets the same id.
    /// </summary>
    internal static class IncludedModifierIdConversion
    {
        /// <summary>
        /// The item id fills the high 16 bits and the modifier group id the low 16 bits, so pairs of
        /// ids below 65536 never share an id.
        /// </summary>
        internal static int GetId(int itemId, int modifierGroupId)
        {
            return unchecked((itemId << 16) | (modifierGroupId & 0xffff));
        }
    }
}
