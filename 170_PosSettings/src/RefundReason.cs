using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// RefundReason
	/// </summary>
	[DataContract]
	public class RefundReason : NamedSettingsObject
	{
	}
}
