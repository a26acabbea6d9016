/*
 * One node of a tree of changeset apply errors, holding its type, name and new item type, its
 * name/value Properties and its child Items; both lists start empty, so a new node never has null
 * lists.
 */
using System.Collections.Generic;

namespace Pos.InStore.Messages
{
    public class ChangesetApplyErrorItem
    {
        public List<ChangesetApplyErrorItem> Items { get; set; } = new List<ChangesetApplyErrorItem>();
        public string Name { get; set; }
        public string NewItemType { get; set; }
        public List<ChangesetApplyErrorItemProperty> Properties { get; set; } = new List<ChangesetApplyErrorItemProperty>();
        public string Type { get; set; }
    }
}
