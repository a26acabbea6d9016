namespace Pos
{
    /// <summary>
    /// The type of combo item selection to make when initializing the combo.
    /// </summary>
    public enum AutoSelectComboItemIndexChoiceType : short
    {
        /// <summary>
        /// The first item in the group.
        /// </summary>
        First,

        /// <summary>
        /// The last item in the group.
        /// </summary>
        Last,
        ComboItemByIndex,
        FirstComboItem,
        Choice1,
        None,
    }
}
