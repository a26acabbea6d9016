using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Extension methods for <see cref="Changeset"/> objects.
	/// </summary>
	public static class ChangesetExtensions
	{
		/// <summary>
		/// Remove the TargetItem type from the provided <see cref="Changeset"/> changeset that belong to the types specified.
		/// </summary>
		/// <param name="changeset">The changeset to scrub.</param>
		/// <param name="itemsToExclude">The names of the items to filter on.</param>
		public static void Scrub(this Changeset changeset, params string[] itemsToExclude)
		{
			// Both arguments must be non-null; an empty exclude list removes nothing.
			if (changeset == null)
			{
				throw new ArgumentNullException("changeset");
			}

			if (itemsToExclude == null)
			{
				throw new ArgumentNullException("itemsToExclude");
			}

			var excludeList = new List<string>(itemsToExclude);

			// Items that are not TargetItems yield a null name, so they are removed only if the
			// exclude list contains null.
			changeset.Items.RemoveAll(i => excludeList.Contains((i as TargetItem)?.Name));
		}
	}
}
