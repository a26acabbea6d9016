using System.Collections.Generic;

namespace Pos.State.Ordering.Rendering
{
    /// <summary>
    /// An order as a display shows it: its items with their modifiers, its amount lines and totals.
    /// </summary>
    public class RenderableOrder
    {
        public decimal BalanceDue { get; internal set; }
        public List<RenderableOrderAmountLineItem> Deposits { get; internal set; }
        public List<RenderableOrderAmountLineItem> Discounts { get; internal set; }
        public List<RenderableOrderAmountLineItem> Donations { get; internal set; }
        public long Id { get; internal set; }
        public List<RenderableOrderItem> Items { get; internal set; }
        public List<RenderableOrderAmountLineItem> Payments { get; internal set; }
        public List<RenderableOrderAmountLineItem> Promotions { get; internal set; }
        public decimal Subtotal { get; internal set; }
        public List<RenderableOrderAmountLineItem> Surcharges { get; internal set; }
        public decimal Tax { get; internal set; }
    }
}
