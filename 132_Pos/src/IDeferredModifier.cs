namespace Pos
{
    /// <summary>
    /// A modifier that has not been instantiated and has limited information.
    /// </summary>
    public interface IDeferredModifier
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the modifier group id.
        /// </summary>
        int ModifierGroupId { get; set; }
    }
}
