using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Tax
	/// </summary>
	[DataContract]
	public class Tax : NamedSettingsObject
	{
	}
}
