using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// RelevantLoyaltyProviderOptions
	/// </summary>
	[DataContract]
	public class RelevantLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		public RelevantLoyaltyProviderOptions()
			: base(LoyaltyProvider.Relevant)
		{
		}
	}
}
