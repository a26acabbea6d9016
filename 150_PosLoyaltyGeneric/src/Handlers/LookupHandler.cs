/*
 * A lookup maps the order into its generic form and posts it with the identifier and any offer
 * code, all while a wait message shows. The reply decides what follows: a message and false when
 * nothing came back, otherwise the member is assigned to the order when it has no customer yet.
 * Without an offer code the member's rewards go through the offer list prompt, and whatever
 * remains is redeemed.
 */
using System.Linq;
using System.Net.Http;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Generic.Contract;
using Pos.Loyalty.Generic.Handlers.DialogBox;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Generic.Handlers
{
    /// <summary>
    /// Looks the member up with the service (Orders/{id}/Lookup), assigns them to the order with
    /// their points balance, and redeems the rewards picked from their offer list (an offer code's
    /// rewards are redeemed as found).
    /// </summary>
    public class LookupHandler : ILookupHandler
    {
        private readonly POSConfigurationsResponse _configuration;
        private readonly ClientInterface _clientInterface;
        private readonly RewardsHandler _rewardsHandler;
        private readonly IOrderHelper _orderHelper;
        private readonly IDialogBoxHandler _dialogBoxHandler;
        private readonly INetworkClientWrapper _networkClientWrapper;
        private readonly IWindowControllerWrapper _windowControllerWrapper;
        private readonly ILogger<LookupHandler> _logger;

        public LookupHandler(POSConfigurationsResponse configuration, ClientInterface clientInterface, RewardsHandler rewardsHandler, IOrderHelper orderHelper,
            IDialogBoxHandler dialogBoxHandler, INetworkClientWrapper networkClientWrapper, IWindowControllerWrapper windowControllerWrapper, ILogger<LookupHandler> logger)
        {
            _configuration = configuration;
            _clientInterface = clientInterface;
            _rewardsHandler = rewardsHandler;
            _orderHelper = orderHelper;
            _dialogBoxHandler = dialogBoxHandler;
            _networkClientWrapper = networkClientWrapper;
            _windowControllerWrapper = windowControllerWrapper;
            _logger = logger;
        }

        public bool Lookup(State.Order order, GenericLoyaltyAccountInfo accountInfo, bool showMessage, string offerCode)
        {
            // Null is what the lookup prompt returns when it is canceled or left empty.
            if (accountInfo == null)
            {
                return false;
            }

            var request = new LookupRequest
            {
                IdentifierType = accountInfo.IdentifierType.ToString(),
                Value = accountInfo.ApplicableAccountInfo,
                OfferCode = offerCode,
                Order = OrderMapper.TransformToGenericOrder(order, _clientInterface.Settings, _clientInterface.GroupSettings)
            };
            var member = _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProvider,
                () => _networkClientWrapper.GetResponse<LookupRequest, LookupResponse>(HttpMethod.Post, $"Orders/{order.Id}/{EndpointNames.Lookup}", request));

            // A reply counts as found when it has a member id or at least one reward; for example,
            // an offer code reply with no id but two rewards still goes on to redeem them.
            if (member == null || (string.IsNullOrEmpty(member.Id) && !(member.Rewards?.Any() ?? false)))
            {
                _logger?.LogInformation($"Generic loyalty - nothing found for {accountInfo.IdentifierType} on order {order.Id}");
                if (showMessage)
                {
                    _dialogBoxHandler.Show(Properties.Resources.NoMemberFound);
                }
                return false;
            }

            // A customer already on the order is kept, and the points balance is only stored when
            // a member is assigned here. If assigning fails, nothing is redeemed.
            if (!string.IsNullOrEmpty(member.Id) && string.IsNullOrEmpty(order.CustomerAccountNumber))
            {
                if (!_orderHelper.AssignCustomerToOrder(order, member))
                {
                    return false;
                }
                order.SetAdditionalDataValue(Constants.PointsBalance, member.PointsBalance.ToString());
            }

            // A null reward list becomes empty so the checks below need no null handling.
            var rewards = member.Rewards ?? new Reward[0];
            // With an offer code the prompt is skipped and every returned reward is redeemed.
            if (string.IsNullOrEmpty(offerCode) && rewards.Any())
            {
                var account = new GenericLoyaltyAccountViewModel
                {
                    CustomerName = member.Name,
                    PointBalance = member.PointsBalance,
                    Offers = rewards.Select(x => new GenericRewardViewModel { OfferReferenceId = x.Id, Name = x.Name, Description = x.Description }).ToList(),
                    SupportsEnterRewardCode = _configuration.SupportsEnteringRewardCode,
                    SupportsRedeemingMultipleRewards = _configuration.SupportsRedeemingMultipleRewards
                };
                var chosenIds = _dialogBoxHandler.PromptForRewards(account)?.Select(x => x.OfferReferenceId).ToList();
                // Cancel gives null and so no rewards; otherwise the rewards are filtered by the
                // chosen ids. For example, with offers 1, 2 and 3 on the list and 1 and 3 picked,
                // only those two Reward objects remain.
                rewards = chosenIds == null ? new Reward[0] : rewards.Where(x => chosenIds.Contains(x.Id)).ToArray();
            }

            if (rewards.Any())
            {
                // member.Id can be empty here when the reply held only rewards.
                _rewardsHandler.Redeem(order, member.Id, rewards);
            }

            // True even when nothing was redeemed, as long as a member or rewards were found.
            return true;
        }
    }
}
