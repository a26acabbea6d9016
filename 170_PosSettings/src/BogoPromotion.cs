using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// BogoPromotion
	/// </summary>
	[DataContract]
	public class BogoPromotion : Promotion
	{
	}
}
