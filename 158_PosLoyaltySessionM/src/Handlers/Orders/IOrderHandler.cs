/*
 * Declares closing and reopening an order and removing its customer.
 */
using Pos.State;
namespace Pos.Loyalty.SessionM.Handlers.Orders
{
  public interface IOrderHandler
  {
    void CloseOrder(Order order);
    void RemoveCustomerFromOrder(Order order);
    void ReopenOrder(Order order);
  }
}
