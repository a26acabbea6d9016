using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Charity
	/// </summary>
	[DataContract]
	public class Charity : NamedSettingsObject
	{
	}
}
