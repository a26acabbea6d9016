using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// SecurityLevel
	/// </summary>
	[DataContract]
	public class SecurityLevel : NamedSettingsObject
	{
	}
}
