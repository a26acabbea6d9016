/*
 * Carries one amount line for rendering (id, description, amount, deleted flag), settable only
 * within this assembly.
 */
namespace Pos.State.Ordering.Rendering
{
    public class RenderableOrderAmountLineItem
    {
        public decimal Amount { get; internal set; }
        public bool Deleted { get; internal set; }
        public string Description { get; internal set; }
        public int Id { get; internal set; }
    }
}
