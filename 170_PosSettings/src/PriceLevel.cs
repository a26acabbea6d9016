using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PriceLevel
	/// </summary>
	[DataContract]
	public class PriceLevel : NamedSettingsObject
	{
	}
}
