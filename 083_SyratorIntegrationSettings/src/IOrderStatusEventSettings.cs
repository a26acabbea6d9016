using System;

namespace Syrator.Integration.Settings
{
	public interface IOrderStatusEventSettings
	{
		string Type { get; set; }
		OrderStatusEventSupportedEvents SupportedEvents { get; set; }
	}

	/// <summary>
	/// Flags enum stored in a byte. Its only defined bit is OrderClosed, so byte value 1 means
	/// closed orders are supported.
	/// </summary>
	[Flags]
	public enum OrderStatusEventSupportedEvents : byte
	{
		None = 0,
		OrderClosed = 1 << 0,
	}
}
