/*
 * Changesets kept in ascending order of integer key; adding a duplicate key throws.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetCollection : SortedList<int, Changeset>
	{
	}
}
