/*
 * Describes a numbered, versioned set of item changes. The constructor starts Items as an empty
 * list.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class Changeset
	{
		public Changeset()
		{
			Items = new List<ChangesetItem>();
		}
		public int Id { get; set; }
		public string Name { get; set; }
		public List<ChangesetItem> Items { get; set; }
		public int Version { get; set; }
	}
}
