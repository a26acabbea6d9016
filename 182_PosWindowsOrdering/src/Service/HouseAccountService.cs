/*
 * Static helpers for house account lookup, charging and sale removal, each resolving the client
 * interface from the service provider at call time. A ClientException is caught, shown in a
 * message box and reported as null or false; other exceptions pass through to the caller.
 */
using Syrator.Services;

using Pos.State;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering.Service
{
    public static class HouseAccountService
    {
        #region Public Methods

        /// <summary>
        /// Returns null in two cases: there is no account with that number, after AccountNotFound
        /// is shown, or a ClientException occurs, after its message is shown.
        /// </summary>
        public static HouseAccount GetByNumber(string accountNumber)
        {
            var client = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>();
            try
            {
                var account = client.GetHouseAccountByNumber(accountNumber);
                if (account == null)
                {
                    PosClientMessageBox.Show(UserMessages.AccountNotFound);
                }
                return account;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The payment id is the order's NextUniqueId as read at this moment; nothing in this
        /// method advances it.
        /// </summary>
        public static int GetPotentialPaymentId(Order order)
        {
            return order.NextUniqueId;
        }

        /// <summary>
        /// True means the client call returned without a ClientException; false follows a shown
        /// error message.
        /// </summary>
        public static bool RemoveSale(long orderId, int paymentId)
        {
            var client = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>();
            try
            {
                client.RemoveHouseAccountSale(orderId, paymentId);
                return true;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Charges the amount to the account under this order's id and a payment id taken from
        /// NextUniqueId. True means the charge call returned without a ClientException.
        /// </summary>
        public static bool Tender(HouseAccount account, Order order, decimal amount)
        {
            int paymentId = GetPotentialPaymentId(order);
            var client = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>();

            try
            {
                client.ChargeHouseAccount(account.AccountNumber, amount, order.Id, paymentId);
                return true;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion Public Members
    }
}
