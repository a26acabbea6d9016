using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// DayPart
	/// </summary>
	[DataContract]
	public class DayPart : NamedSettingsObject
	{
	}
}
