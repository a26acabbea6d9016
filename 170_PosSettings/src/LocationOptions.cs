using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// LocationOptions
	/// </summary>
	[DataContract]
	public class LocationOptions : OwnedSettingsObject
	{
	}
}
