/*
 * A plain list of promotion items with no added behavior.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering
{
    public sealed class PromotionItems : List<PromotionItem>
    {
        public PromotionItems()
        {
        }
    }
}
