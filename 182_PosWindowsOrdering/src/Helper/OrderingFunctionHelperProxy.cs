/*
 * Wraps static ordering helpers behind the IOrderingFunctionHelper interface so callers can take
 * them as an injected dependency. One shared instance is built by the static constructor and
 * exposed through Instance. Most members pass their arguments unchanged to OrderingFunctionHelper.
 * Card lookup goes to OrderingUIHelper instead, and loyalty item ordering adds its own checks and
 * error handling.
 */
using Pos.Loyalty.Core;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.Ordering;
using System;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Proxy class for exposing variants of <see cref="OrderingFunctionHelper"/> static methods as instance members for injection
    /// </summary>
    public class OrderingFunctionHelperProxy : IOrderingFunctionHelper
    {
        #region Statics

        private static readonly IOrderingFunctionHelper _instance;
        public static IOrderingFunctionHelper Instance { get => _instance; }

        /// <summary>
        /// The static constructor runs before Instance is first read, so Instance never returns
        /// null.
        /// </summary>
        static OrderingFunctionHelperProxy()
        {
            _instance = new OrderingFunctionHelperProxy();
        }

        #endregion

        #region Methods

        public OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, IdList orderItemIds, int forEmployeeId, DiscountSource source)
        {
            return OrderingFunctionHelper.ApplyDiscount(order, discount, amount, orderItemIds, forEmployeeId, source);
        }

        public OrderDiscount ApplyDiscount(Order order, string discountTitle, Discount discount, decimal amount, decimal? maxAmount, IdList orderItemIds, int forEmployeeId, DiscountSource source, string loyaltyAccountNumber)
        {
            return OrderingFunctionHelper.ApplyDiscount(order, discountTitle, discount, amount, maxAmount, orderItemIds, forEmployeeId, source, loyaltyAccountNumber);
        }

        public bool CheckForOverrideMaxTipPercent(string message)
        {
            return OrderingFunctionHelper.CheckForOverrideMaxTipPercent(message);
        }

        public CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, out int approverEmployeeId)
        {
            // Supplies null for the helper's third parameter, which this interface does not
            // expose.
            return OrderingFunctionHelper.CheckForPermission(requestedType, out approverEmployeeId, null);
        }

        public CustomerPayments GetCardsOnFile(Guid customerId, TenderType tenderType, Syrator.Credit.CardType cardType = Syrator.Credit.CardType.Undefined)
        {
            // Card lookup is served by OrderingUIHelper rather than OrderingFunctionHelper.
            return OrderingUIHelper.GetCardsOnFile(customerId, tenderType, cardType);
        }

        public decimal? GetItemPrice(Item item, int destinationId, int modifierGroupId = 0, decimal? previousAskPrice = null)
        {
            return OrderingFunctionHelper.GetItemPrice(item, destinationId, modifierGroupId, previousAskPrice);
        }

        public string GetItemDescription(Item item)
        {
            return OrderingFunctionHelper.GetItemDescription(item);
        }

        public bool GetKeyboardText(string title, int maxLength, out string value)
        {
            return OrderingFunctionHelper.GetKeyboardText(title, maxLength, out value);
        }

        public bool GetKeyboardText(string title, string defaultValue, int maxLength, out string value)
        {
            // This shorter overload fills in the remaining options: text not required, an empty
            // required-text message and keyboard shortcuts hidden.
            return OrderingFunctionHelper.GetKeyboardText(title, defaultValue, maxLength, false, string.Empty, false, out value);
        }

        public bool GetKeyboardText(string title, string defaultValue, int maxLength, bool textRequired, string textRequiredMessage, bool showKeyboardShortcuts, out string value)
        {
            return OrderingFunctionHelper.GetKeyboardText(title, defaultValue, maxLength, textRequired, textRequiredMessage, showKeyboardShortcuts, out value);
        }

        public bool OrderLoyaltyItem(Order order, int? itemId, string cardNumber)
        {
            // A missing id or an id of zero means there is no loyalty item to order, so false is
            // returned without touching the order.
            if (!itemId.HasValue || itemId.Value == 0)
            {
                return false;
            }

            var clientInterface = PosWindowsClient.ClientInterface;
            try
            {
                var item = clientInterface.Settings.Items.GetById(itemId.Value);
                // Adds the item looked up by id to the order through
                // OrderingFunctionHelper.OrderItems, passing the loyalty card number along.
                OrderingFunctionHelper.OrderItems(order, item, null, 1, (sbyte)1, 0, 0, null, cardNumber, null);
            }
            catch (LoyaltyException ex)
            {
                // A LoyaltyException is shown to the user and reported as false. Any other
                // exception is not caught here and reaches the caller.
                PosClientMessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        #endregion
    }
}
