using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ExternalPaymentOptions
	/// </summary>
	[DataContract]
	public class ExternalPaymentOptions : OwnedSettingsObject
	{
	}
}
