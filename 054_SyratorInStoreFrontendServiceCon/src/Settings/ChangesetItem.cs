/*
 * Describes one node in a tree of changes. Each item can hold child items and name/value
 * properties, and the constructor starts both as empty lists.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetItem
	{
		public ChangesetItem()
		{
			Items = new List<ChangesetItem>();
			Properties = new List<ChangesetItemProperty>();
		}
		public List<ChangesetItem> Items { get; set; }
		public string Name { get; set; }
		public string NewItemType { get; set; }
		public int ParentChangesetId { get; set; }
		public List<ChangesetItemProperty> Properties { get; set; }
		public ChangesetItemType Type { get; set; }
	}
}
