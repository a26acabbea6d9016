/*
 * Builds order discount validators through one lazily created shared factory. Create resolves the
 * discount definition from the location settings by the order discount's id, gets a matching
 * discount validator for that discount and order from DiscountValidatorFactory, then combines
 * these inputs into an OrderDiscountValidator.
 */
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Validation
{
    /// <summary>
    /// Factory class for <see cref="OrderDiscountValidator"/>.
    /// </summary>
    public class OrderDiscountValidatorFactory
    {
        /// <summary>
        /// Lazy defers construction until Instance is first read; its default thread-safe mode
        /// means concurrent first reads still share one factory.
        /// </summary>
        private static readonly System.Lazy<OrderDiscountValidatorFactory> _singleton
            = new System.Lazy<OrderDiscountValidatorFactory>(() => { return new OrderDiscountValidatorFactory(); });

        /// <summary>
        /// The singleton instance of this factory that should be used everywhere.
        /// </summary>
        public static OrderDiscountValidatorFactory Instance
        {
            get
            {
                return _singleton.Value;
            }
        }

        public IOrderDiscountValidator Create(OrderDiscount orderDiscount, Order order, ILocationSettings settings)
        {
            Guard.ArgumentNotNull(orderDiscount, nameof(orderDiscount));
            Guard.ArgumentNotNull(settings, nameof(settings));
            
            var discount = settings.Discounts.GetById(orderDiscount.DiscountId);
            var discountValidator = DiscountValidatorFactory.Instance.Create(discount, order);

            return new OrderDiscountValidator(orderDiscount, order, discount, discountValidator, settings);
        }
    }
}
