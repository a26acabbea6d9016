namespace Pos
{
    /// <summary>
    /// The supported languages.
    /// </summary>
    public enum Language : byte
    {
        /// <summary>
        /// English.
        /// </summary>
        English = 0,

        /// <summary>
        /// French.
        /// </summary>
        French = 1,
        En_US = 2,
        Fr_CA = 3,
        Primary = 4,
        Secondary = 5,
    }
}
