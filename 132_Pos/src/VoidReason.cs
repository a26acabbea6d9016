/*
 * A settings object type that adds only a public parameterless constructor.
 */
#region Using directives

using System;

#endregion

namespace Pos
{
	[Serializable]
	public class VoidReason : SettingsObjectBase
	{
		#region Constructors (Public)

		public VoidReason() { }

		#endregion
	}
}
