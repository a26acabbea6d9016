using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// MenuCategory
	/// </summary>
	[DataContract]
	public class MenuCategory : NamedSettingsObject
	{
	}
}
