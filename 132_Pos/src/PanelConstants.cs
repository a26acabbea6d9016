namespace Pos
{
    /// <summary>
    /// Values the built-in panels give their controls.
    /// </summary>
    public static class PanelConstants
    {
        /// <summary>
        /// The group a new PanelButton starts in (its XML default).
        /// </summary>
        public const int DEFAULT_GROUP_ID = -1;

        public const double BORDER_THICKNESS_NONE = 0;
    }
}
