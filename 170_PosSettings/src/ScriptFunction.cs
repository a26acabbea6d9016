using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ScriptFunction
	/// </summary>
	[DataContract]
	public class ScriptFunction : NamedSettingsObject
	{
	}
}
