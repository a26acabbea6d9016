/*
 * Declares a settings object that adds nothing to what it inherits from SettingsObjectBase.
 */
using System;

namespace Pos
{
	[Serializable]
	public class Brand : SettingsObjectBase
	{
	}
}
