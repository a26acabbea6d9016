/*
 * Passes an order and a looked-up user to the client interface so that user is recorded as the
 * order's customer, marked as identified manually.
 */
using Pos.Loyalty.SessionM.Client;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Microsoft.Extensions.Logging;

namespace Pos.Loyalty.SessionM.Handlers.SessionMHelpers
{
    public class AssignCustomerHandler: IAssignCustomerHandler
    {
        private ClientInterface _clientInterface;
        public AssignCustomerHandler(IClientInterface clientInterface)
        {
            // The constructor needs the concrete ClientInterface, because a cast to any other
            // IClientInterface implementation throws InvalidCastException.
            _clientInterface = (ClientInterface)clientInterface;
        }

        public void AssignCustomerToOrder(Order order, User user)
        {
            _clientInterface.AssignCustomer(order.Id ,user.user_reference_id, user.FullName, CustomerIdentificationMethod.Manual);
        }
    }
}
