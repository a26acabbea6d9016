using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Table
	/// </summary>
	[DataContract]
	public class Table : NamedSettingsObject
	{
	}
}
