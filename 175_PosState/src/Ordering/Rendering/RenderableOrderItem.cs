namespace Pos.State.Ordering.Rendering
{
    /// <summary>
    /// A top-level item of an order, held for display.
    /// </summary>
    public class RenderableOrderItem : RenderableOrderSubItem
    {
        public int Quantity { get; internal set; }
    }
}
