/*
 * Exposes three OrderingFunctionHelper validation checks, for payment amount, tender and tip
 * amount, as instance members of IOrderingValidationHelper so they can be injected. One instance
 * is created by the static constructor and shared through Instance. Each method returns the
 * helper's result unchanged.
 */
using Pos.State.Ordering;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Proxy class for exposing variants of <see cref="OrderingFunctionHelper" /> static methods as instance members for injection
    /// </summary>
    public class OrderingValidationHelper : IOrderingValidationHelper
    {
        #region Statics

        private static readonly IOrderingValidationHelper _instance;
        public static IOrderingValidationHelper Instance => _instance;
        static OrderingValidationHelper() => _instance = new OrderingValidationHelper();

        #endregion

        #region Methods

        public bool ValidatePaymentAmount(decimal amount)
        {
            return OrderingFunctionHelper.ValidatePaymentAmount(amount);
        }

        public bool ValidateTender(Tender tender)
        {
            return OrderingFunctionHelper.ValidateTender(tender);
        }

        public bool ValidateTipAmount(decimal tipAmount)
        {
            return OrderingFunctionHelper.ValidateTipAmount(tipAmount);
        }

        #endregion
    }
}
