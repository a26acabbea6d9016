using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ModifierCode
	/// </summary>
	[DataContract]
	public class ModifierCode : NamedSettingsObject
	{
	}
}
