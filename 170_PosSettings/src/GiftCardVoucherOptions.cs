using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// GiftCardVoucherOptions
	/// </summary>
	[DataContract]
	public class GiftCardVoucherOptions : OwnedSettingsObject
	{
	}
}
