/*
 * Attaches a loyalty account to a POS order by passing the order id, account number and masked
 * card number to the concrete client interface, always with an unknown identification method.
 */
using Payment.Common;
using Pos.Ordering;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Exceptions;

namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public class AssignCustomerHandler : IAssignCustomerHandler
    {
        private ClientInterface _clientInterface;

        public AssignCustomerHandler(IClientInterface clientInterface)
        {
            // The as cast stores null for any IClientInterface that is not a ClientInterface
            // instance.
            _clientInterface = clientInterface as ClientInterface;
        }

        /// <summary>
        ///  Assigns a customer to the pos order
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="accountNumber"></param>
        /// <param name="maskedCardNumber"></param>
        /// <exception cref="ClientException"></exception>
        /// <exception cref="PatronCommunicationException"></exception>
        public void AssignCustomer(long orderId, string accountNumber, string maskedCardNumber)
        {
            // Exceptions from the client interface are not caught here and reach the caller.
            _clientInterface.AssignCustomer(orderId, accountNumber, maskedCardNumber,
                CustomerIdentificationMethod.Unknown);
        }
    }
}
