using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.Validation
{
    /// <summary>
    /// Validates one discount on an order: the discount's own rules (active, open order, items) at
    /// the time the discount was applied, over the items it was applied to.
    /// </summary>
    public class OrderDiscountValidator : IOrderDiscountValidator
    {
        private readonly OrderDiscount _orderDiscount;
        private readonly Order _order;
        private readonly Discount _discount;
        private readonly IDiscountValidator _discountValidator;
        private readonly ILocationSettings _settings;

        public OrderDiscountValidator(OrderDiscount orderDiscount, Order order, Discount discount, IDiscountValidator discountValidator, ILocationSettings settings)
        {
            _orderDiscount = orderDiscount;
            _order = order;
            _discount = discount;
            _discountValidator = discountValidator;
            _settings = settings;
        }

        public void Validate(int terminalId, bool isSystem, bool isPreValidation, decimal stateVersion, ILocationState state = null)
        {
            _discountValidator.Validate(_orderDiscount.CreatedTime, _orderDiscount.OrderItemIds);
        }
    }
}
