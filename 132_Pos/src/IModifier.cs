namespace Pos
{
    using System.Collections.Generic;

    /// <summary>
    ///  A modifier applied to an item.
    /// </summary>
    public interface IModifier
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        int ItemId { get; set; }

        /// <summary>
        /// Gets or sets the modifier code id.
        /// </summary>
        int ModifierCodeId { get; set; }

        /// <summary>
        /// Gets the modifiers.
        /// </summary>
        IEnumerable<IModifier> Modifiers { get; }
    }
}
