using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Menu
	/// </summary>
	[DataContract]
	public class Menu : NamedSettingsObject
	{
	}
}
