using System.Collections.Generic;
using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// One row of the order list: the entry it shows and the texts of its columns.
    /// </summary>
    public class RenderItem : List<string>
    {
        public RenderItem(ObjectBaseInt32 item)
        {
            Item = item;
        }

        public ObjectBaseInt32 Item { get; }
    }
}
