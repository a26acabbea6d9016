using System.Collections.Generic;
using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// Where one entry of the order list is drawn: its rows on each page (PageMap), the text of
    /// each of its rows (RenderMap) and, for an entry with sub-items, the rows of each sub-item.
    /// </summary>
    public class PageMapping
    {
        public ObjectBaseInt32 Item { get; set; }

        public Dictionary<int, List<int>> PageMap { get; } = new Dictionary<int, List<int>>();

        public Dictionary<int, RenderItem> RenderMap { get; } = new Dictionary<int, RenderItem>();

        public Dictionary<ObjectBaseInt32, List<int>> SubItemRowMappings { get; } = new Dictionary<ObjectBaseInt32, List<int>>();

        /// <summary>
        /// Whether the entry's rows include sub-items of its own.
        /// </summary>
        public bool IsSpecial => SubItemRowMappings.Count > 0;
    }
}
