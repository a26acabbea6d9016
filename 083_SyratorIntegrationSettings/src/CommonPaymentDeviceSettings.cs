/*
 * Mutable settings for one payment device, implementing IPaymentDeviceSettings and adding host,
 * merchant, terminal and serial-port fields that the interface does not expose.
 */
using Pos;

namespace Syrator.Integration.Settings
{
	public class CommonPaymentDeviceSettings : IPaymentDeviceSettings
	{
		public int Id { get; set; }
		public string Model { get; set; }
		public GiftCardProcessingMode GiftCardProcessingMode { get; set; }
		public PaymentMethod PaymentMethods { get; set; }
		public bool OpenCashDrawer { get; set; }
		public bool ShowTipAmount { get; set; }
		/// <summary>
		/// The type gives no format for the host list; consumers must agree on how entries are
		/// separated.
		/// </summary>
		public string HostList { get; set; }
		public string MerchantId { get; set; }
		public string TerminalId { get; set; }
		/// <summary>
		/// A byte keeps the port number within 0 to 255, and null leaves it unset.
		/// </summary>
		public byte? ComPort { get; set; }
		/// <summary>
		/// Nullable flags let "not configured" stay distinct from an explicit false.
		/// </summary>
		public bool? IsSwipeAheadEnabled { get; set; }
		public bool? PromptForTotal { get; set; }
		public bool? PromptForTip { get; set; }
		public bool? ShowLineItems { get; set; }
		public GetCustomerInformationType? GetCustomerInformationType { get; set; }
	}
}
