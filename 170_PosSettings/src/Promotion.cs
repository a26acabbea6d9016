using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Promotion
	/// </summary>
	[DataContract]
	public abstract class Promotion : NamedSettingsObject
	{
	}
}
