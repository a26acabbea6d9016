using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Station
	/// </summary>
	[DataContract]
	public class Station : NamedSettingsObject
	{
	}
}
