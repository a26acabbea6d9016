/*
 * Declares modifying an order and voiding rewards identified by order discount ids.
 */
using Pos.State;
using System.Collections.Generic;

namespace Pos.Loyalty.SessionM.Handlers.Void
{
  public interface IVoidHandler
  {
    bool ModifyOrder(Order order);
    void VoidRewards(Order order, IEnumerable<int> orderDiscountIds);
  }
}
