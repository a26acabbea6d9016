using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ChildPrice
	/// </summary>
	[DataContract]
	public class ChildPrice : NamedSettingsObject
	{
	}
}
