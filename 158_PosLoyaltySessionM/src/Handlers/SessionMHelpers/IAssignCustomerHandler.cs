/*
 * Declares attaching a SessionM user to an order.
 */
using Pos.Loyalty.SessionM.Client;
using Pos.State;

namespace Pos.Loyalty.SessionM.Handlers.SessionMHelpers
{
  public interface IAssignCustomerHandler
  {
    void AssignCustomerToOrder(Order order, User user);
  }
}
