/*
 * Describes one order confirmation display: its model, its interface type, and both network and
 * serial connection fields.
 */
using Pos;

namespace Syrator.Integration.Settings
{
	public interface IOrderConfirmationDisplaySettings
	{
		int TerminalId { get; set; }
		string Model { get; set; }
		OrderConfirmationDisplayInterfaceType InterfaceType { get; set; }
		string IpAddress { get; set; }
		int IpPort { get; set; }
		int ComPort { get; set; }
		int BaudRate { get; set; }
	}
}
