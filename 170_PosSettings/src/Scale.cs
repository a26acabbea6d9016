using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Scale
	/// </summary>
	[DataContract]
	public class Scale : NamedSettingsObject
	{
	}
}
