using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Printer
	/// </summary>
	[DataContract]
	public class Printer : NamedSettingsObject
	{
	}
}
