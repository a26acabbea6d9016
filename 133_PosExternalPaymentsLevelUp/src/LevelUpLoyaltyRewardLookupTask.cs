/*
 * Runs one LevelUp inquiry for an order. It resolves the cashier's name from the location settings
 * and asks the provider for the customer's rewards. When an answer comes back, it links the
 * customer to the order through the client interface, then logs the discount.
 */
using Microsoft.Extensions.Logging;
using Pos.ExternalPayments.LevelUp.Messages;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.ExternalPayments.LevelUp
{
    /// <summary>
    /// Proposes the order to LevelUp for the customer's code and, when LevelUp answers, assigns the
    /// customer to the order (unless it already holds that code). The answer carries the reward
    /// discount and the proposal's uuid.
    /// </summary>
    public class LevelUpLoyaltyRewardLookupTask
    {
        private readonly string _customerId;
        private readonly LevelUpExternalPaymentProviderBase _provider;
        private readonly Order _order;
        private readonly IClientInterface _clientInterface;
        private readonly ILocationSettings _locationSettings;
        private readonly int _employeeId;
        private readonly CustomerIdentificationMethod _identificationMethod;
        private readonly ILogger _logger;

        public LevelUpLoyaltyRewardLookupTask(string customerId, LevelUpExternalPaymentProviderBase provider, Order order,
            IClientInterface clientInterface, ILocationSettings locationSettings, int employeeId,
            CustomerIdentificationMethod identificationMethod, ILoggerFactory loggerFactory)
        {
            _customerId = customerId;
            _provider = provider;
            _order = order;
            _clientInterface = clientInterface;
            _locationSettings = locationSettings;
            _employeeId = employeeId;
            _identificationMethod = identificationMethod;
            _logger = loggerFactory.CreateLogger<LevelUpLoyaltyRewardLookupTask>();
        }

        /// <summary>
        /// Returns whatever Inquiry returned, null included; a null result assigns no customer and
        /// logs an empty discount.
        /// </summary>
        public LevelUpInquiryResult Execute()
        {
            var transactionInfo = new ExternalPaymentTransactionInfo();
            Employee employee = null;
            // If Employees is null or has no entry for the id, employee stays null and the cashier
            // name is set to null.
            _locationSettings.Employees?.TryGetValue(_employeeId, out employee);
            transactionInfo.SetCashierName(employee?.FullName);

            var result = _provider.Inquiry(transactionInfo, _order, _customerId);
            // The account-number check skips the assignment when the order already carries this
            // code, so a repeated lookup does not assign the customer twice.
            if (result != null && _order.CustomerAccountNumber != _customerId)
            {
                _clientInterface.AssignCustomer(_order.Id, _customerId, _identificationMethod);
            }

            _logger.LogInformation("LevelUp lookup for order {0}: discount {1}", _order.Id, result?.DiscountAmount);
            return result;
        }
    }
}
