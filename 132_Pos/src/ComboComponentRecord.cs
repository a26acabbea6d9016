using System;

namespace Pos
{
    /// <summary>
    /// A component of a combo selected by a cashier.
    /// </summary>
    [Serializable]
    public class ComboComponentRecord
    {
        /// <summary>
        /// Gets or sets the ItemId of the component.
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Gets or sets the ComponentId of the combo that the user has selected an item for.
        /// </summary>
        public int ComponentId { get; set; }
    }
}
