using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Permission
	/// </summary>
	[DataContract]
	public class Permission : NamedSettingsObject
	{
	}
}
