using System;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Windows.Common
{
    /// <summary>
    /// The ordering functions a loyalty or payment provider calls on the register (apply a
    /// discount, ask for a permission or keyboard text, price an item); the register hands in
    /// OrderingFunctionHelperProxy.
    /// </summary>
    public interface IOrderingFunctionHelper
    {
        OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, IdList orderItemIds, int forEmployeeId, DiscountSource source);

        OrderDiscount ApplyDiscount(Order order, string discountTitle, Discount discount, decimal amount, decimal? maxAmount, IdList orderItemIds, int forEmployeeId, DiscountSource source, string loyaltyAccountNumber);

        bool CheckForOverrideMaxTipPercent(string message);

        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, out int approverEmployeeId);

        CustomerPayments GetCardsOnFile(Guid customerId, TenderType tenderType, Syrator.Credit.CardType cardType = Syrator.Credit.CardType.Undefined);

        decimal? GetItemPrice(Item item, int destinationId, int modifierGroupId = 0, decimal? previousAskPrice = null);

        string GetItemDescription(Item item);

        bool GetKeyboardText(string title, int maxLength, out string value);

        bool GetKeyboardText(string title, string defaultValue, int maxLength, out string value);

        bool GetKeyboardText(string title, string defaultValue, int maxLength, bool textRequired, string textRequiredMessage, bool showKeyboardShortcuts, out string value);

        bool OrderLoyaltyItem(Order order, int? itemId, string cardNumber);
    }
}
