using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Surcharge
	/// </summary>
	[DataContract]
	public class Surcharge : NamedSettingsObject
	{
	}
}
