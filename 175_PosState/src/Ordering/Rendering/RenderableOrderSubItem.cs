using System.Collections.Generic;

namespace Pos.State.Ordering.Rendering
{
    /// <summary>
    /// An item or modifier of an order, held for display, with its own modifiers beneath it.
    /// </summary>
    public class RenderableOrderSubItem
    {
        public string Description { get; internal set; }
        public List<RenderableOrderSubItem> SubItems { get; internal set; }
        public OrderItemBase UnderlyingItem { get; internal set; }
    }
}
