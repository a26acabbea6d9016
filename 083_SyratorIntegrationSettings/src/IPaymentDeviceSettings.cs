/*
 * Common payment-device contract covering model, accepted payment methods, gift card mode and
 * on-screen prompts. Null in the nullable members means "not configured", which differs from
 * false. Connection details are not part of this contract.
 */
using Pos;

namespace Syrator.Integration.Settings
{
	public interface IPaymentDeviceSettings
	{
		int Id { get; set; }
		string Model { get; set; }
		GiftCardProcessingMode GiftCardProcessingMode { get; set; }
		PaymentMethod PaymentMethods { get; set; }
		bool OpenCashDrawer { get; set; }
		bool ShowTipAmount { get; set; }
		bool? IsSwipeAheadEnabled { get; set; }
		bool? PromptForTip { get; set; }
		bool? PromptForTotal { get; set; }
		bool? ShowLineItems { get; set; }
		GetCustomerInformationType? GetCustomerInformationType { get; set; }
	}
}
