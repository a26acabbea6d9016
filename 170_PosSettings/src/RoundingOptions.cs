using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// RoundingOptions
	/// </summary>
	[DataContract]
	public class RoundingOptions : OwnedSettingsObject
	{
	}
}
