using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ModifierGroup
	/// </summary>
	[DataContract]
	public class ModifierGroup : NamedSettingsObject
	{
	}
}
