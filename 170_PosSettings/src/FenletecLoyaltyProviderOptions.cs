using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// FenletecLoyaltyProviderOptions
	/// </summary>
	[DataContract]
	public class FenletecLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		public FenletecLoyaltyProviderOptions()
			: base(LoyaltyProvider.Fenletec)
		{
		}
	}
}
