using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// CustomerAttribute
	/// </summary>
	[DataContract]
	public class CustomerAttribute : NamedSettingsObject
	{
	}
}
