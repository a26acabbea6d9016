using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PrinterGroup
	/// </summary>
	[DataContract]
	public class PrinterGroup : NamedSettingsObject
	{
	}
}
