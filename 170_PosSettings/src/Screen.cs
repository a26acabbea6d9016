using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Screen
	/// </summary>
	[DataContract]
	public class Screen : NamedSettingsObject
	{
	}
}
