using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Tare
	/// </summary>
	[DataContract]
	public class Tare : NamedSettingsObject
	{
	}
}
