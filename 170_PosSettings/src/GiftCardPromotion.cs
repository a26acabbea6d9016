using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// GiftCardPromotion
	/// </summary>
	[DataContract]
	public class GiftCardPromotion : Promotion
	{
	}
}
