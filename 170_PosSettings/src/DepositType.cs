using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// DepositType
	/// </summary>
	[DataContract]
	public class DepositType : NamedSettingsObject
	{
	}
}
