/*
 * Gift card operations for a loyalty provider: a balance check using the passed-in ordering and
 * payment services, and card replacement on an order.
 */
using Syrator.Credit;
using Payment.Common;
using Pos.State;
using Pos.Windows.Common;

namespace Pos.Loyalty.Core
{
	public interface IGiftCardLoyalty
	{
		bool CheckGiftCardBalance(Order order, IGiftCardService giftCardService,
			IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper,
			IPaymentDeviceService paymentDeviceService);

		void ReplaceCard(IGiftCard oldCard, IGiftCard newCard, Order order);
	}
}
