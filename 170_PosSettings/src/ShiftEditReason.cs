using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ShiftEditReason
	/// </summary>
	[DataContract]
	public class ShiftEditReason : NamedSettingsObject
	{
	}
}
