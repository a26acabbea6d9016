/*
 * Pairs an item count already sent with the count not yet sent.
 */
namespace Pos.State.Ordering
{
    public class ItemQuantities
    {
        public int Sent { get; set; }
        public int Unsent { get; set; }
    }
}
