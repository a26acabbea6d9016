using System;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Changeset with the specified identifier could not be found.
	/// </summary>
	public class ChangesetNotFoundException : Exception
	{
		/// <summary>
		/// Carries no message or identifier, so callers must add that context themselves.
		/// </summary>
		public ChangesetNotFoundException()
		{
		}
	}
}
