using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// AccountingOptions
	/// </summary>
	[DataContract]
	public class AccountingOptions : OwnedSettingsObject
	{
	}
}
