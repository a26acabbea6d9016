/*
 * Defines no members of its own; everything comes from SettingsObjectBase.
 */
using System;

namespace Pos
{
	[Serializable]
	public class DepositType : SettingsObjectBase
	{
	}
}
