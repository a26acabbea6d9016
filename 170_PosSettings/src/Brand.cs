using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Brand
	/// </summary>
	[DataContract]
	public class Brand : NamedSettingsObject
	{
	}
}
