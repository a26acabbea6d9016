using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// RevenueCenter
	/// </summary>
	[DataContract]
	public class RevenueCenter : NamedSettingsObject
	{
	}
}
