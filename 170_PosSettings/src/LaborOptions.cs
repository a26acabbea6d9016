using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// LaborOptions
	/// </summary>
	[DataContract]
	public class LaborOptions : OwnedSettingsObject
	{
	}
}
