using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Base of an external payment processor's options.
	/// </summary>
	[DataContract]
	public abstract class ExternalPaymentProcessorOptions : OwnedSettingsObject
	{
	}
}
