using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Pos.Loyalty.Generic.Contract;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Generic.Handlers
{
    /// <summary>
    /// Redeems and voids the member's rewards with the service and puts the outcome on the order
    /// as loyalty discounts.
    /// </summary>
    public class RewardsHandler
    {
        private readonly ClientInterface _clientInterface;
        private readonly IOrderHelper _orderHelper;
        private readonly INetworkClientWrapper _networkClientWrapper;
        private readonly IWindowControllerWrapper _windowControllerWrapper;

        public RewardsHandler(ClientInterface clientInterface, IOrderHelper orderHelper, INetworkClientWrapper networkClientWrapper, IWindowControllerWrapper windowControllerWrapper)
        {
            _clientInterface = clientInterface;
            _orderHelper = orderHelper;
            _networkClientWrapper = networkClientWrapper;
            _windowControllerWrapper = windowControllerWrapper;
        }

        /// <summary>
        /// Redeems the rewards on the order; the ones the service accepts become discounts. False
        /// (with the service's message shown) when it accepts none.
        /// </summary>
        public bool Redeem(State.Order order, string memberId, IEnumerable<Reward> rewards)
        {
            var response = Send(order, EndpointNames.Rewards, memberId, rewards);
            if (response?.Success != true)
            {
                _orderHelper.ShowMessageBox(response?.Message ?? Properties.Resources.NoMemberFound);
                return false;
            }

            _orderHelper.UpdateDiscounts(order, null, response.Rewards);
            return true;
        }

        /// <summary>
        /// Gives the rewards back to the member and takes their discounts off the order.
        /// </summary>
        public void Void(State.Order order, List<Reward> rewards)
        {
            var response = Send(order, EndpointNames.Void, order.CustomerAccountNumber, rewards);
            if (response?.Success == true)
            {
                _orderHelper.UpdateDiscounts(order, rewards.ToArray(), null);
            }
        }

        private RewardsResponse Send(State.Order order, EndpointNames endpoint, string memberId, IEnumerable<Reward> rewards)
        {
            var request = new RewardsRequest
            {
                MemberId = memberId,
                Order = OrderMapper.TransformToGenericOrder(order, _clientInterface.Settings, _clientInterface.GroupSettings),
                Rewards = rewards.ToArray()
            };

            return _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider,
                () => _networkClientWrapper.GetResponse<RewardsRequest, RewardsResponse>(HttpMethod.Post, $"Orders/{order.Id}/{endpoint}", request));
        }
    }
}
