namespace Pos.Settings
{
    /// <summary>
    /// Specifies how the trigger prompt should behave when appropriate.
    /// </summary>
    public enum TriggerPromptType : byte
    {
        /// <summary>
        /// When a triggering event occurs, the prompt will be shown.
        /// </summary>
        Always = 0,

        /// <summary>
        /// When a triggering event occurs, if the slotted <see cref="MenuItemDefinition"/> does not have an <see cref="Modifier"/>'s chosen, show the prompt.  Otherwise, do not show the prompt.
        /// </summary>
        EmptyDisplaysOnly = 1,
        HasOrdered = 2,
        Spend = 3,
        OnKey = 4,
        BeginningOfTeaching = 5,
    }
}
