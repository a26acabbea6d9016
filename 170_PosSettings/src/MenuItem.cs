using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// MenuItem
	/// </summary>
	[DataContract]
	public class MenuItem : NamedSettingsObject
	{
	}
}
