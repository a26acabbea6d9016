using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// BeanstalkLoyaltyProviderOptions
	/// </summary>
	[DataContract]
	public class BeanstalkLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		public BeanstalkLoyaltyProviderOptions()
			: base(LoyaltyProvider.Beanstalk)
		{
		}
	}
}
