using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// CouponPromotion
	/// </summary>
	[DataContract]
	public class CouponPromotion : Promotion
	{
	}
}
