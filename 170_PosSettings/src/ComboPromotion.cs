using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ComboPromotion
	/// </summary>
	[DataContract]
	public class ComboPromotion : Promotion
	{
	}
}
