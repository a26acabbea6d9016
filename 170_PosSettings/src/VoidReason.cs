using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A reason an employee gives for voiding an item or order.
	/// </summary>
	[DataContract]
	public class VoidReason : NamedSettingsObject
	{
	}
}
