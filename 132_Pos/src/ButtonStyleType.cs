namespace Pos
{
    /// <summary>
    /// Button Style Types
    /// </summary>
    public enum ButtonStyleType : short
    {
        /// <summary>
        /// Flat
        /// </summary>
        Flat = 0,

        /// <summary>
        /// Standard Vista View
        /// </summary>
        Gradient = 1,

        /// <summary>
        /// XP Luna-like view
        /// </summary>
        Shaded = 2,

        /// <summary>
        /// Flat and plain but transparent
        /// </summary>
        Glass = 3,

        /// <summary>
        /// Classic
        /// </summary>
        Classic = 4,

        /// <summary>
        /// Two tone
        /// </summary>
        Sharp = 5,

        /// <summary>
        /// Hand drawn
        /// </summary>
        HandDrawn = 6,

        /// <summary>
        /// A button that has contains and image
        /// </summary>
        Image = 7,
        Column = 8,
        Normal = 9,
        Tab = 10,
        Multitext = 11,
        FullText = 12,
        SimpleColumn = 13,
        Sticker = 14,
        ComboCoupon = 15,
        SoftFlat = 16,
        SoftRaised = 17,
        SoftSunken = 18,
        Transparent = 19,
        Transparent2 = 20,
        GlassReflective = 21,
    }
}
