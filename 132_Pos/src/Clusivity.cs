namespace Pos
{
    /// <summary>
    /// The types of clusivity for allergens and other situations (inclusive/exclusive)
    /// </summary>
    public enum Clusivity : byte
    {
        /// <summary>
        /// Inclusive clusivity type.
        /// </summary>
        Inclusive = 0,

        /// <summary>
        /// Exclusive clusivity type.
        /// </summary>
        Exclusive = 1
    }
}
