using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PrinterMessage
	/// </summary>
	[DataContract]
	public class PrinterMessage : NamedSettingsObject
	{
	}
}
