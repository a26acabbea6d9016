using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PriceChange
	/// </summary>
	[DataContract]
	public class PriceChange : NamedSettingsObject
	{
	}
}
