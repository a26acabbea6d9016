using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// CashDrawer
	/// </summary>
	[DataContract]
	public class CashDrawer : NamedSettingsObject
	{
	}
}
