/*
 * Reads the rewards already on the order, and makes no call when there are none. Otherwise it
 * posts them with the order's customer account number as the member id and the order in generic
 * form. A missing reply throws LoyaltyException, so the caller cannot mistake a failed call for a
 * passed check.
 */
using System.Linq;
using System.Net.Http;
using Pos.Loyalty.Core;
using Pos.Loyalty.Generic.Contract;
using Pos.Loyalty.Generic.Handlers.DialogBox;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Generic.Handlers
{
    /// <summary>
    /// Sends the order's rewards to Orders/{id}/Validate; the rewards the service names as no
    /// longer held come off the order, with its message shown.
    /// </summary>
    public class ValidateHandler : IValidateHandler
    {
        private readonly POSConfigurationsResponse _configuration;
        private readonly ClientInterface _clientInterface;
        private readonly IOrderHelper _orderHelper;
        private readonly INetworkClientWrapper _networkClientWrapper;
        private readonly IWindowControllerWrapper _windowControllerWrapper;
        private readonly IDialogBoxHandler _dialogBoxHandler;
        private readonly RewardsHandler _rewardsHandler;

        public ValidateHandler(POSConfigurationsResponse configuration, ClientInterface clientInterface, IOrderHelper orderHelper, INetworkClientWrapper networkClientWrapper,
            IWindowControllerWrapper windowControllerWrapper, IDialogBoxHandler dialogBoxHandler, RewardsHandler rewardsHandler)
        {
            _configuration = configuration;
            _clientInterface = clientInterface;
            _orderHelper = orderHelper;
            _networkClientWrapper = networkClientWrapper;
            _windowControllerWrapper = windowControllerWrapper;
            _dialogBoxHandler = dialogBoxHandler;
            _rewardsHandler = rewardsHandler;
        }

        public void Validate(State.Order order)
        {
            var rewards = _orderHelper.GetAllRewardsInOrder(order);
            if (!rewards.Any())
            {
                // An order with no rewards needs no network call.
                return;
            }

            var request = new RewardsRequest
            {
                MemberId = order.CustomerAccountNumber,
                Order = OrderMapper.TransformToGenericOrder(order, _clientInterface.Settings, _clientInterface.GroupSettings),
                Rewards = rewards.ToArray()
            };
            // Unlike the lookup, this call has no wait message, and a null reply throws.
            var response = _networkClientWrapper.GetResponse<RewardsRequest, RewardsResponse>(HttpMethod.Post, $"Orders/{order.Id}/{EndpointNames.Validate}", request)
                ?? throw new LoyaltyException($"{EndpointNames.Validate} call failed");

            // Comparing with true makes a null Removed list count as empty, so the order stays as
            // it is and no message shows.
            if (response.Removed?.Any() == true)
            {
                // Only the removed rewards are passed in, with null as the third argument.
                _orderHelper.UpdateDiscounts(order, response.Removed, null);
                _dialogBoxHandler.Show(response.Message);
            }
        }
    }
}
