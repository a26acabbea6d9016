using System;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// ChangesetLocation with the specified identifier could not be found.
	/// </summary>
	public class ChangesetLocationNotFoundException : Exception
	{
		/// <summary>
		/// Carries no message or identifier.
		/// </summary>
		public ChangesetLocationNotFoundException()
		{
		}
	}
}
