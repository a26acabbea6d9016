using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// SmartGroup
	/// </summary>
	[DataContract]
	public class SmartGroup : NamedSettingsObject
	{
	}
}
