using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// ChitModifierGroup
	/// </summary>
	[DataContract]
	public class ChitModifierGroup : KeyedSettingsObject
	{
	}
}
