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
    }
}
