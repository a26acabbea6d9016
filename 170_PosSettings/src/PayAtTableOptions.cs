using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PayAtTableOptions
	/// </summary>
	[DataContract]
	public class PayAtTableOptions : OwnedSettingsObject
	{
	}
}
