using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// MarketingCampaign
	/// </summary>
	[DataContract]
	public class MarketingCampaign : NamedSettingsObject
	{
	}
}
