using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// KeyIngredient
	/// </summary>
	[DataContract]
	public class KeyIngredient : NamedSettingsObject
	{
	}
}
