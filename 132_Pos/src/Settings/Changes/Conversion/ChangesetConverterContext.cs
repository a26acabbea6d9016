using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion
{
    /// <summary>
    /// What a conversion sees of the changeset walk: the item being converted and its ancestors,
    /// outermost first.
    /// </summary>
    public class ChangesetConverterContext
    {
        public ChangesetConverterContext()
        {
            Items = new List<Item>();
        }

        public List<Item> Items { get; private set; }
    }
}
