using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// AutoNumberingOptions
	/// </summary>
	[DataContract]
	public class AutoNumberingOptions : OwnedSettingsObject
	{
	}
}
