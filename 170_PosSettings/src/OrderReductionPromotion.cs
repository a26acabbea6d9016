using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// OrderReductionPromotion
	/// </summary>
	[DataContract]
	public class OrderReductionPromotion : Promotion
	{
	}
}
