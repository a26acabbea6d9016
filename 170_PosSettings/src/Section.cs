using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Section
	/// </summary>
	[DataContract]
	public class Section : NamedSettingsObject
	{
	}
}
