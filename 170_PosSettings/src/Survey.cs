using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Survey
	/// </summary>
	[DataContract]
	public class Survey : NamedSettingsObject
	{
	}
}
