using System.Collections.Generic;
using Pos.Loyalty.Generic.Contract;

namespace Pos.Loyalty.Generic
{
    /// <summary>
    /// Maps rewards to and from order discounts and assigns customers.
    /// </summary>
    public interface IOrderHelper
    {
        List<Reward> GetAllRewardsInOrder(State.Order order);

        List<Reward> GetRewardsInOrderByDiscountIds(State.Order order, IEnumerable<int> orderDiscountIds);

        bool AssignCustomerToOrder(State.Order order, LookupResponse user);

        void UpdateDiscounts(State.Order order, Reward[] rewardsToRemove, Reward[] rewardsToApply);

        void ShowMessageBox(string message);
    }
}
