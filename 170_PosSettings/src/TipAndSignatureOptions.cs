using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// TipAndSignatureOptions
	/// </summary>
	[DataContract]
	public class TipAndSignatureOptions : OwnedSettingsObject
	{
	}
}
