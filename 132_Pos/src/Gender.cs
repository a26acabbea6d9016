namespace Pos
{
    /// <summary>
    /// Different Genders for a store
    /// </summary>
    public enum Gender : sbyte
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The Female.
        /// </summary>
        Female = 2,

        /// <summary>
        /// The Max number of genders in this enum. USED FOR LOGIC. It does not appear anywhere else.
        /// </summary>
        Max = 3,
    }
}
