using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pos.Loyalty.Generic.Contract;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.Windows;
using Pos.Windows.Exceptions;
using State = Pos.State;

namespace Pos.Loyalty.Generic
{
    /// <summary>
    /// Maps rewards to and from order discounts and assigns customers.
    /// </summary>
    public class OrderHelper : IOrderHelper
    {
        private readonly GenericLoyaltySettings _genericLoyaltySettings;
        private ILogger _logger;
        private IClientInterface _clientInterface;
        private readonly JsonSerializerSettings _serializerSettings;

        public OrderHelper(GenericLoyaltySettings genericLoyaltySettings, ILogger logger, IClientInterface clientInterface)
        {
            this._genericLoyaltySettings = genericLoyaltySettings;
            this._logger = logger;
            this._clientInterface = clientInterface;

            // Rewards are stored as camel-case JSON in the discount's external account field.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
        }

        /// <summary>
        /// This function finds all the rewards in a POS order.
        /// </summary>
        /// <param name="order">POS order on which rewards are to be searched</param>
        /// <returns>All rewards in a POS order</returns>
        public List<Reward> GetAllRewardsInOrder(State.Order order)
        {
            var rewardsInOrder = new List<Reward>();
            // Only loyalty discounts with reward JSON that parses are returned; others are skipped
            // without notice.
            foreach (var orderDiscount in order.GetActiveDiscounts().Where(x => x.Source == DiscountSource.LoyaltyAward && !string.IsNullOrEmpty(x.ExternalLoyaltyAccount)))
            {
                if (Reward.FromString(orderDiscount.ExternalLoyaltyAccount, out Reward reward))
                {
                    rewardsInOrder.Add(reward);
                }
            }

            return rewardsInOrder;
        }

        /// <summary>
        /// This function filters all the discounts in a POS order with the given discount ids.
        /// </summary>
        /// <param name="order">POS order on which discounts are to be searched</param>
        /// <param name="orderDiscountIds">Discount ids for accessing Gift order discounts</param>
        /// <returns>All rewards in a POS order as per the given ids</returns>
        public List<Reward> GetRewardsInOrderByDiscountIds(State.Order order, IEnumerable<int> orderDiscountIds)
        {
            var rewardsInOrder = new List<Reward>();
            // Same filter as GetAllRewardsInOrder, limited to the given discount ids; ids not
            // found are ignored.
            foreach (var orderDiscount in order.GetActiveDiscounts().Where(x => orderDiscountIds.Contains(x.Id) && x.Source == DiscountSource.LoyaltyAward && !string.IsNullOrEmpty(x.ExternalLoyaltyAccount)))
            {
                if (Reward.FromString(orderDiscount.ExternalLoyaltyAccount, out Reward reward))
                {
                    rewardsInOrder.Add(reward);
                }
            }

            return rewardsInOrder;
        }

        /// <summary>
        /// This function will assigns a new customer to the order from lookup info.
        /// </summary>
        /// <param name="order"> POS order where a customer is to be assigned</param>
        /// <param name="user">User Account Info to get customer's account info</param>
        /// <returns>true if customer could be assigned, false if not</returns>
        public bool AssignCustomerToOrder(State.Order order, LookupResponse user)
        {
            try
            {
                ((_clientInterface as ClientInterface)).AssignCustomer(order.Id, user.Id, user.MemberDetail, CustomerIdentificationMethod.Query);
                order.SetAdditionalDataValue(Constants.CustomerName, user.Name);

                return true;
            }
            catch (ClientException exception)
            {
                ShowMessageBox(exception.Message);
            }
            return false;
        }

        /// <summary>
        /// This function updates the customer's rewards to the order.
        /// </summary>
        /// <param name="order"> POS order where updates are to be made</param>
        /// <param name="rewardsToRemove">Rewards to remove from order</param>
        /// <param name="rewardsToApply">Rewards to add to order</param>
        public void UpdateDiscounts(State.Order order, Reward[] rewardsToRemove, Reward[] rewardsToApply)
        {
            if (rewardsToRemove != null)
            {
                foreach (var offer in rewardsToRemove)
                {
                    var discount = GetOrderDiscountIdFromOrder(order, offer);
                    // A reward not found on the order gives -1 and is skipped.
                    if (discount > 0)
                    {
                        IdList discountList = new IdList{ discount };
                        _clientInterface.RemoveDiscounts(order.Id, discountList);
                        // The total is recalculated after each change so the next discount is
                        // based on the new amount.
                        ReCalculateOrderTotal(order);
                    }
                }
            }

            if (rewardsToApply != null)
            {
                foreach (var offer in rewardsToApply)
                {
                    // A default id of zero or less means the reward is not applied.
                    var syratorDiscountId = GetSyratorDiscountIdForLoyaltyOffer(offer);

                    if (syratorDiscountId > 0)
                    {
                        try
                        {
                            _clientInterface.ApplyDiscount(
                                order.Id,
                                syratorDiscountId,
                                offer.Amount,
                                decimal.Zero,
                                new IdList(),
                                offer.Name,
                                Guid.Empty,
                                -1, 0, 0,
                                DiscountSource.LoyaltyAward,
                                JsonConvert.SerializeObject(offer, _serializerSettings));

                            ReCalculateOrderTotal(order);
                        }
                        catch (ClientException exception)
                        {
                            ShowMessageBox(exception.Message);
                            // On the first failure the message is shown and the rewards after it
                            // are not applied; those applied earlier stay.
                            break;
                        }
                    }
                }
            }
        }

        public virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message);
        }

        private int GetSyratorDiscountIdForLoyaltyOffer(Reward offer)
        {
            // Matches by discount id among the store's configured discounts.
            if (_clientInterface.Settings.Discounts.Any(disc => disc.Value.Id == offer.SyratorDiscountId))
            {
                return offer.SyratorDiscountId;
            }
            else
            {
                return _genericLoyaltySettings.DefaultDiscountId;
            }
        }

        private void ReCalculateOrderTotal(State.Order order)
        {
            if (_clientInterface != null)
            {
                var calculator = new OrderCalculator(order,
                    false,
                    _clientInterface.Settings,
                    _clientInterface.State,
                    50.0160m,
                    DateTime.Now);
                calculator.Execute();
            }
        }

        /// <summary>
        /// Returns the discount id of the first active loyalty discount whose stored reward has the
        /// same Id, or -1 when none matches.
        /// </summary>
        private int GetOrderDiscountIdFromOrder(State.Order order, Reward offer)
        {
            var ordDiscounts = order.GetActiveDiscounts().Where(x => x.Source == DiscountSource.LoyaltyAward && !string.IsNullOrEmpty(x.ExternalLoyaltyAccount));
            foreach (var orderDiscount in ordDiscounts)
            {
                if (Reward.FromString(orderDiscount.ExternalLoyaltyAccount, out Reward reward))
                {
                    if (reward.Id == offer.Id)
                    {
                        return orderDiscount.Id;
                    }
                }
            }

            return -1;
        }
    }
}
