using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// PettyAccount
	/// </summary>
	[DataContract]
	public class PettyAccount : NamedSettingsObject
	{
	}
}
