using System.Collections.Generic;

namespace Pos.Settings.Changes.Publish
{
    /// <summary>
    /// The publish-side copy of a changeset item tree, with its properties and children.
    /// </summary>
    public class ChangesetApplyErrorItem
    {
        public ChangesetApplyErrorItem()
        {
            Properties = new List<ChangesetApplyErrorItemProperty>();
            Items = new List<ChangesetApplyErrorItem>();
        }

        public ItemType Type { get; set; }

        public string Name { get; set; }

        public string NewItemType { get; set; }

        public List<ChangesetApplyErrorItemProperty> Properties { get; private set; }

        public List<ChangesetApplyErrorItem> Items { get; private set; }
    }
}
